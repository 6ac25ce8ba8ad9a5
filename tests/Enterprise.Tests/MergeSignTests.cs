using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using BrimeTor.Signer;
using BrimeTor.Util;
using BrimeTor.Util.Cryptography;
using BrimeTor.Verifier;
using Enterprise.Tests.TestData;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// MergeSignUtil's job (NewForm.Ep_GetSignInfoFromFile / Ep_MergeSign): the signature data taken out of a
    /// signed PDF, merged into the unsigned original, gives a PDF whose signatures verify; data of another
    /// document is refused. The PDFs are signed as PDFSigner does it (the whole file rewritten for the first
    /// signature, an incremental update for the next), the PKCS#7 made by CSPSigner.SignByPfx from the test
    /// token's RSA PKCS#12.
    /// </summary>
    public class MergeSignTests
    {
        static readonly Lazy<X509Certificate2> Signer = new Lazy<X509Certificate2>(() =>
        {
            string token = TestTokenMaker.Make(TestEnvironment.NewFolder("merge"));
            return new X509Certificate2(Path.Combine(token, TestTokenMaker.RsaContainer + ".p12"), TestTokenMaker.DefaultPin,
                X509KeyStorageFlags.Exportable);
        });

        static byte[] MakePdf(string text)
        {
            var ms = new MemoryStream();
            var doc = new Document(PageSize.A4);
            PdfWriter.GetInstance(doc, ms);
            doc.Open();
            doc.Add(new Paragraph(text));
            doc.NewPage();
            doc.Add(new Paragraph(text + ", page 2"));
            doc.Close();
            return ms.ToArray();
        }

        /// <summary>
        /// Signs as PDFSigner's CreatePDFStamper opens the file: a signed file (or, with append, one with
        /// usage rights or a special signature) gets an incremental update, any other is rewritten.
        /// </summary>
        static byte[] Sign(byte[] pdf, string field, bool append = false)
        {
            var reader = new PdfReader(pdf);
            bool signed = append || reader.AcroFields.GetSignatureNames().Any();
            var ms = new MemoryStream();
            PdfStamper stamper = signed ? PdfStamper.CreateSignature(reader, ms, '\0', null, true) : PdfStamper.CreateSignature(reader, ms, '\0');
            PdfSignatureAppearance sap = stamper.SignatureAppearance;
            sap.SetVisibleSignature(new Rectangle(100, 100, 200, 160), 1, field);
            sap.Layer2Text = "";
            sap.Layer4Text = "";
            var dic = new PdfDictionary();
            dic.Put(PdfName.FT, PdfName.SIG);
            dic.Put(PdfName.FILTER, PdfName.ADOBE_PPKLITE);
            dic.Put(PdfName.SUBFILTER, PdfName.ADBE_PKCS7_DETACHED);
            dic.Put(PdfName.M, new PdfDate(DateTime.Now));
            sap.CryptoDictionary = dic;
            const int size = 8192;
            sap.PreClose(new Dictionary<PdfName, int> { { PdfName.CONTENTS, size * 2 + 2 } });
            byte[] hash;
            using (Stream range = sap.GetRangeStream())
            {
                hash = new HashUtil(AlgorithmKey.SHA1).ComputeHash(range);
            }
            byte[] p7 = new CSPSigner(Signer.Value, false, true).SignByPfx(hash, true);
            byte[] padded = new byte[size];
            Array.Copy(p7, padded, p7.Length);
            var update = new PdfDictionary();
            update.Put(PdfName.CONTENTS, new PdfString(padded).SetHexWriting(true));
            sap.Close(update);
            return ms.ToArray();
        }

        static void AssertAllVerify(byte[] pdf, params string[] fields)
        {
            var reader = new PdfReader(pdf);
            try
            {
                Assert.Equal(fields.OrderBy(f => f), reader.AcroFields.GetSignatureNames().OrderBy(f => f));
                foreach (string f in fields)
                {
                    Assert.True(new VerifySigner().VerifySignature(reader, f), f + " does not verify");
                }
            }
            finally
            {
                reader.Close();
            }
        }

        [Fact]
        public void SignatureDataMergedIntoTheUnsignedOriginalVerifies()
        {
            _ = TestEnvironment.Root;
            byte[] original = MakePdf("Contract 0042");
            var util = new MergeSignUtil();
            Assert.Equal("", util.GetSignDataFromPdf(original));

            // First signature rewrote the file: the data is the signed file, matched by its pages.
            byte[] merged = null;
            Assert.True(util.MergeSignatrue_Ep(util.GetSignDataFromPdf(Sign(original, "sig1")), original, "", ref merged));
            AssertAllVerify(merged, "sig1");

            // First signature appended: the data is the signed revisions, spliced after the original's bytes,
            // into the original and into the once-signed revision.
            byte[] once = Sign(original, "sig1", true);
            string data = util.GetSignDataFromPdf(Sign(once, "sig2"));
            merged = null;
            Assert.True(util.MergeSignatrue_Ep(data, original, "", ref merged));
            AssertAllVerify(merged, "sig1", "sig2");
            merged = null;
            Assert.True(util.MergeSignatrue_Ep(data, once, "", ref merged));
            AssertAllVerify(merged, "sig1", "sig2");
        }

        [Fact]
        public void SignatureDataOfAnotherDocumentIsRefused()
        {
            _ = TestEnvironment.Root;
            byte[] original = MakePdf("Contract 0042");
            byte[] other = MakePdf("Contract 0043");
            var util = new MergeSignUtil();
            foreach (bool append in new[] { false, true })
            {
                byte[] merged = null;
                Assert.False(util.MergeSignatrue_Ep(util.GetSignDataFromPdf(Sign(original, "sig1", append)), other, "", ref merged));
                Assert.Null(merged);
            }
        }
    }
}
