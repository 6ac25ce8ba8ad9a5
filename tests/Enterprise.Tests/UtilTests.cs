using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using BrimeTor.Token;
using BrimeTor.UI.Dialog;
using BrimeTor.Util;
using BrimeTor.Util.Cryptography;
using Enterprise.Tests.TestData;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.parser;
using Xunit;
using ZXing;

namespace Enterprise.Tests
{
    /// <summary>
    /// BrimeTor's Util jobs: the digests the signers hash with, the QR code the QR-code job stamps on a
    /// PDF, and the XML the settings and the seal services' Map replies go through.
    /// </summary>
    public class UtilTests
    {
        static byte[] Abc => Encoding.ASCII.GetBytes("abc");

        /// <summary>
        /// Gives lowercase hex with no separators, e.g. { 0xBA, 0x78 } becomes "ba78".
        /// </summary>
        static string Hex(byte[] b) => BitConverter.ToString(b).Replace("-", "").ToLowerInvariant();

        [Fact]
        public void HashesMatchTheStandardVectorsAndTheCertificatePicksItsDigest()
        {
            const string md5 = "900150983cd24fb0d6963f7d28e17f72";
            const string sha256 = "ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad";
            const string sm3 = "66c7f0f462eeedd9d1f2d46bdc10e4e24167c4875cf2f7a2297da02b8f4ba8e0";
            Assert.Equal(md5, Hex(HashUtil.ComputeHash(AlgorithmKey.MD5, "abc")));
            Assert.Equal(sha256, Hex(HashUtil.ComputeHash(AlgorithmKey.SHA256, Abc)));
            Assert.Equal(sm3, Hex(new HashUtil(AlgorithmKey.SM3).ComputeHash(new MemoryStream(Abc))));

            // The range hash of a signature: SM3 for an SM2 certificate, SHA-256 for a SHA256withRSA one.
            string token = TestTokenMaker.Make(TestEnvironment.NewFolder("hash"));
            var sm2 = new X509Certificate2(Path.Combine(token, TestTokenMaker.Sm2Container + ".cer"));
            var rsa = new X509Certificate2(Path.Combine(token, TestTokenMaker.RsaContainer + ".cer"));
            // The expected digests match the direct calls above, which shows the factory chose the
            // algorithm from the certificate.
            Assert.Equal(sm3, Hex(HashFactory.NewInstance(sm2).ComputeHash(sm2, new MemoryStream(Abc))));
            Assert.Equal(sha256, Hex(HashFactory.NewInstance(rsa).ComputeHash(rsa, new MemoryStream(Abc))));
        }

        /// <summary>The last image drawn on a page, as the content parser hands it over.</summary>
        class LastImage : IRenderListener
        {
            public PdfImageObject Image;
            public void BeginTextBlock() { }
            public void EndTextBlock() { }
            public void RenderText(TextRenderInfo info) { }
            /// <summary>
            /// Each image overwrites the last, so with several images on a page only the final one
            /// is kept.
            /// </summary>
            public void RenderImage(ImageRenderInfo info) { Image = info.GetImage(); }
        }

        static string DecodeQr(Bitmap bmp)
        {
            // The stamp is drawn upright and is the only barcode expected, so rotation is off and
            // only QR is tried; TryHarder trades speed for finding a small or rescaled code.
            var reader = new BarcodeReader { AutoRotate = false };
            reader.Options.PossibleFormats = new List<BarcodeFormat> { BarcodeFormat.QR_CODE };
            reader.Options.TryHarder = true;
            // Decode gives null when no code is found, so a failed read shows up as an unequal
            // assertion rather than a NullReferenceException.
            return reader.Decode(bmp)?.Text;
        }

        [Fact]
        public void QrCodeStampedOnAPdfDecodesBackToItsText()
        {
            _ = TestEnvironment.Root;
            // Non-ASCII characters and a query string make sure multi-byte text survives encoding
            // into the code and back.
            string text = "http://127.0.0.1:8733/verify?doc=合同-0042&seal=TESTSEAL";
            string file = TestEnvironment.OnePagePdf(TestEnvironment.NewFolder("qr"), "doc.pdf", "QR code test");

            Assert.Equal(0, TrustWebPdfUtil.AddQRCode(file, text, new List<int> { 1 }, 100, 100, 4, 1));

            var found = new LastImage();
            var pdf = new PdfReader(file);
            new PdfReaderContentParser(pdf).ProcessContent(1, found);
            pdf.Close();
            Assert.NotNull(found.Image);
            using (var bmp = new Bitmap(found.Image.GetDrawingImage()))
            {
                Assert.Equal(text, DecodeQr(bmp));
            }
        }

        [Fact]
        public void MapRepliesReadEachEntryElementByItsName()
        {
            // The shape of the seal services' replies after TokenReader.sealResultFormat.
            string reply = "<?xml version=\"1.0\" encoding=\"GBK\"?><Map><InfoId>2136</InfoId><Entry>" +
                "<respCode>0000</respCode><respDesc>成功</respDesc><images>AAEC</images><empty/></Entry></Map>";
            Dictionary<string, string> entry = ObjectXMLSerializer<Map>.LoadString(reply).Entry;
            Assert.Equal("0000", entry["respCode"]);
            Assert.Equal("成功", entry["respDesc"]);
            Assert.Equal("AAEC", entry["images"]);
            // A self-closing element is read as an empty string, not as a missing key.
            Assert.Equal("", entry["empty"]);

            var map = new Map();
            map.Entry["errcode"] = "0";
            // A key with a space and a value with XML special characters must still come back
            // unchanged after saving and loading.
            map.Entry["Stamp List"] = "<a & b>";
            string file = Path.Combine(TestEnvironment.NewFolder("map"), "map.xml");
            ObjectXMLSerializer<Map>.Save(map, file);
            Assert.Contains("<Entry>", File.ReadAllText(file));
            Assert.Contains("<errcode>0</errcode>", File.ReadAllText(file));
            Dictionary<string, string> back = ObjectXMLSerializer<Map>.Load(file).Entry;
            // Sorting by key keeps the comparison independent of dictionary enumeration order.
            Assert.Equal(map.Entry.OrderBy(p => p.Key), back.OrderBy(p => p.Key));
        }
    }
}
