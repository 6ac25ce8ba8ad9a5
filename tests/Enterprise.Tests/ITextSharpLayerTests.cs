using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using BrimeTor.Token;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Util;
using Enterprise.Tests.TestData;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The iTextSharp 5 surface the reader's code runs on (the LGPL port plus stubs/iTextSharp5): signing with
    /// PdfPKCS7 and an external signature value, PreClose2 over several fields, the content parser behind the
    /// keyword locator and the stamp image reader. The signature is made once, by PDFSigner's location job
    /// (SignLocationStamp: two blank location fields, one signature shared with them through PreClose2), signed
    /// in TOKEN_MODE by Pkcs7Signer with the software token's RSA key.
    /// </summary>
    public class ITextSharpLayerTests
    {
        const string Keyword = "签章处";
        static readonly Type PdfSigner = typeof(KeyWordUtil).Assembly.GetType("BrimeTor.Signer.PDFSigner");
        static readonly Lazy<byte[]> Signed = new Lazy<byte[]>(SignByLocation);

        /// <summary>A4 pages with CJK text; page 2 has the keyword at (150, 400) in 14 pt, page 3 (shown turned 90°) at
        /// (100, 300) in 12 pt.</summary>
        static byte[] MakePdf()
        {
            var ms = new MemoryStream();
            var doc = new Document(PageSize.A4);
            PdfWriter w = PdfWriter.GetInstance(doc, ms);
            doc.Open();
            BaseFont bf = BaseFont.CreateFont("STSong-Light", "UniGB-UCS2-H", BaseFont.NOT_EMBEDDED);
            PdfContentByte cb = w.DirectContent;
            Text(cb, bf, 12, 100, 700, "合同首页");
            doc.NewPage();
            Text(cb, bf, 14, 150, 400, "甲方" + Keyword);
            doc.NewPage();
            Text(cb, bf, 12, 100, 300, Keyword);
            doc.Close();
            var reader = new PdfReader(ms.ToArray());
            reader.GetPageN(3).Put(PdfName.Rotate, new PdfNumber(90));
            var turned = new MemoryStream();
            new PdfStamper(reader, turned).Close();
            return turned.ToArray();
        }

        static void Text(PdfContentByte cb, BaseFont bf, float size, float x, float y, string text)
        {
            cb.BeginText(); cb.SetFontAndSize(bf, size); cb.SetTextMatrix(x, y); cb.ShowText(text); cb.EndText();
        }

        static object CallPdfSigner(string method, params object[] args) =>
            PdfSigner.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Single(m => m.Name == method && m.GetParameters().Length == args.Length
                    && m.GetParameters().Zip(args, (p, a) => p.ParameterType.IsInstanceOfType(a)).All(ok => ok))
                .Invoke(null, args);

        /// <summary>Logs in to a fresh software token and signs MakePdf() as the viewer's location job does.</summary>
        static byte[] SignByLocation()
        {
            _ = TestEnvironment.Root;
            TestEnvironment.PutToken(TestTokenMaker.Make(TestEnvironment.NewFolder("itext-token")));
            TokenReader.CertList.Clear();
            TokenReader.ContainerList.Clear();
            Assert.True(TokenReader.LoginIn(TestTokenMaker.DefaultPin));

            var stamp = new OBVAVANStamp("TESTSEAL", "Test Seal", 40, 40, TestTokenMaker.StampImage(), DateTime.Now.AddDays(-1), DateTime.Now.AddYears(1));
            UserInfo.CurrentStamp = stamp;
            var onPage1 = (StampPDU)CallPdfSigner("GenerateStampPDU", stamp, 1);
            var onPage2 = (StampPDU)CallPdfSigner("GenerateStampPDU", stamp, 2);
            BookContainer.DocumentPDU.StampPDU = onPage1;
            BookContainer.DocumentPDU.ListStampPDU = new List<StampPDU> { onPage1, onPage2 };
            PdfSigner.GetProperty("IsLock").SetValue(null, false);

            var ms = new MemoryStream();
            Assert.True((bool)CallPdfSigner("SignLocationStamp", new PdfReader(MakePdf()), TestTokenMaker.DefaultPin, ms));
            return ms.ToArray();
        }

        static List<BrimeTor.Verifier.VerifySignObject> Verify(byte[] pdf) => iTextSharpUtil.GetVerifySignObjectFromPDF(pdf, "");

        [Fact]
        public void LocationSignatureThroughPreClose2VerifiesInBothBlankFields()
        {
            var reader = new PdfReader(Signed.Value);
            List<string> names = reader.AcroFields.GetSignatureNames().ToList();
            List<string> blanks = names.Where(n => n.StartsWith("Trust_Blank_Location")).ToList();
            Assert.Equal(2, blanks.Count);
            Assert.Empty(reader.AcroFields.GetBlankSignatureNames());
            Assert.Equal(new[] { 1, 2 }, blanks.Select(n => (int)reader.AcroFields.GetFieldPositions(n)[0]).OrderBy(p => p));

            var results = Verify(Signed.Value);
            Assert.Equal(names.OrderBy(n => n), results.Select(v => v.FieldName).OrderBy(n => n));
            Assert.All(results, v => Assert.True(v.IsValid && v.VerifyHash, v.FieldName + ": " + v.Reason));
            Assert.All(results, v => Assert.Equal("Test RSA Signer", v.SignCertificateName));
        }

        [Fact]
        public void ChangedByteInTheSignedRangeFailsVerification()
        {
            byte[] pdf = (byte[])Signed.Value.Clone();
            AcroFields fields = new PdfReader(pdf).AcroFields;
            PdfArray range = fields.GetSignatureDictionary(fields.GetSignatureNames()[0]).GetAsArray(PdfName.Byterange);
            string text = Encoding.ASCII.GetString(pdf);
            int at = text.IndexOf("842", text.IndexOf("/MediaBox", StringComparison.Ordinal), StringComparison.Ordinal);
            Assert.True(at < range.GetAsNumber(1).IntValue || at >= range.GetAsNumber(2).IntValue, "outside the signed range");
            pdf[at] = (byte)'7';    // a page becomes 742 pt high

            var results = Verify(pdf);
            Assert.Equal(2, results.Count);
            Assert.All(results, v => Assert.False(v.IsValid || v.VerifyHash, v.FieldName));
        }

        [Fact]
        public void StampImageIsReadBackFromEachSignedField()
        {
            var reader = new PdfReader(Signed.Value);
            foreach (string name in reader.AcroFields.GetSignatureNames().Where(n => n.StartsWith("Trust_Blank_Location")))
            {
                var image = StampReader.extractImage(reader, name, false);
                Assert.NotNull(image);
                using (var bmp = new Bitmap(image.GetDrawingImage()))
                {
                    Assert.Equal(new Size(240, 240), bmp.Size);
                    Color c = bmp.GetPixel(120, 100);
                    Assert.True(c.R > 200 && c.G < 60 && c.B < 60, name + " centre " + c);
                }
            }
        }

        [Fact]
        public void KeywordLocatorFindsPageAndPositionOfEachHit()
        {
            _ = TestEnvironment.Root;
            List<SignaturePos> hits = KeyWordUtil.GetKeyWordLocationList(new PdfReader(MakePdf()), Keyword);

            Assert.Equal(new[] { 2, 3 }, hits.Select(h => h.atPage));
            // Page 2: two 14 pt characters before the keyword; y is the top of the glyphs, above the baseline.
            Assert.InRange(hits[0].lx, 150 + 28 - 1, 150 + 28 + 1);
            Assert.InRange(hits[0].ly, 400 + 1, 400 + 14);
            // Page 3 is shown turned 90° clockwise: a point (x, y) on the page is (y, page width - x) as shown.
            Assert.InRange(hits[1].lx, 300 + 1, 300 + 12);
            Assert.InRange(hits[1].ly, PageSize.A4.Width - 100 - 1, PageSize.A4.Width - 100 + 1);
        }
    }
}
