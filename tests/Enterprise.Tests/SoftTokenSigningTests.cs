using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using BrimeTor.Signer;
using BrimeTor.Token;
using BrimeTor.Token.TelsaNix;
using BrimeTor.UI.Dialog;
using BrimeTor.Util;
using BrimeTor.Verifier;
using Enterprise.Tests.TestData;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// The USB key's jobs with the software token (stubs/SoftToken) in a fresh test folder: the PIN check as
    /// NewForm.UKeyLogin makes it, a PDF signed as NewForm.SignFileWithPosition signs it and verified as the
    /// viewer verifies it, the SM2 key's signature checked by the project's verifier, the seal decoded, and the
    /// CSP certificate list refusing a certificate without the issuer mark.
    /// </summary>
    public class SoftTokenSigningTests : IDisposable
    {
        static readonly Lazy<string> Token = new Lazy<string>(() => TestTokenMaker.Make(TestEnvironment.NewFolder("softtoken")));

        /// <summary>The reader's PDFSigner (an internal class).</summary>
        static readonly Type PdfSignerType = typeof(TokenReader).Assembly.GetType("BrimeTor.Signer.PDFSigner");

        /// <summary>Points the settings at the test token, as a run with CertType OBVAVAN does, and forgets the last key.</summary>
        static string UseToken()
        {
            TestEnvironment.UseToken(Token.Value);
            return Token.Value;
        }

        /// <summary>Logs the key out as NewForm.UKeyLogout does, so the next test reads its own token afresh.</summary>
        public void Dispose()
        {
            TokenReader.LoginOut();
            StampReader.ClearStampList();
            UserInfo.SetUserCert(null);
        }

        static X509Certificate2 Cert(string container)
        {
            return new X509Certificate2(File.ReadAllBytes(Path.Combine(Token.Value, container + ".cer")));
        }

        static string MakePdf() => TestEnvironment.OnePagePdf(TestEnvironment.NewFolder("sign"), "a.pdf", "Soft token signing test");

        static bool SignFileWithPosition(string pdf, string pin)
        {
            return (bool)PdfSignerType.GetMethod("SignFileWithPosition",
                    new[] { typeof(string), typeof(string), typeof(int), typeof(float), typeof(float), typeof(int) })
                .Invoke(null, new object[] { pdf, pin, 1, 100f, 100f, 0 });
        }

        [Fact]
        public void PinCheckAcceptsTheRightPinAndRefusesAWrongOne()
        {
            UseToken();
            Assert.True(TokenReader.LoginIn(TestTokenMaker.DefaultPin));
            int retry = 0;
            Assert.False(TokenReader.CheckIn(Cert(TestTokenMaker.RsaContainer), "000000", ref retry));
            Assert.Equal(5, retry); // one try used of the key's six
            Assert.False(TokenReader.LoginIn("000000"));
            Assert.True(TokenReader.LoginIn(TestTokenMaker.DefaultPin));
            Assert.Equal(Cert(TestTokenMaker.RsaContainer).Thumbprint, UserInfo.cert.Thumbprint);

            // Signing with a wrong PIN is refused before the file is touched.
            string pdf = MakePdf();
            byte[] before = File.ReadAllBytes(pdf);
            Assert.False(SignFileWithPosition(pdf, "000000"));
            Assert.Equal(before, File.ReadAllBytes(pdf));
        }

        [Fact]
        public void SignFileWithPositionSignsWithTheTokensRsaKeyAndTheSignatureVerifies()
        {
            UseToken();
            string pdf = MakePdf();
            Assert.True(SignFileWithPosition(pdf, TestTokenMaker.DefaultPin));

            var reader = new PdfReader(pdf);
            try
            {
                string name = Assert.Single(reader.AcroFields.GetSignatureNames());
                Assert.Equal(1, (int)reader.AcroFields.GetFieldPositions(name)[0]);
                VerifySignObject verify = StampReader.GetVerifyInfoByName(name, reader, reader.AcroFields);
                Assert.True(verify.IsValid);
                Assert.Equal(Cert(TestTokenMaker.RsaContainer).Thumbprint, verify.GetSignCert().Thumbprint);
            }
            finally
            {
                reader.Close();
            }
        }

        [Fact]
        public void Sm2KeySignatureFromTheTokenVerifiesWithTheProjectsVerifier()
        {
            UseToken();
            X509Certificate2 sm2 = Cert(TestTokenMaker.Sm2Container);
            int retry = 0;
            Assert.True(TokenReader.CheckIn(sm2, TestTokenMaker.DefaultPin, ref retry));
            // As HardSign picks the signer for an SM2 certificate (it sets the token's sign method), then
            // SESSigner's own check of the key's signature.
            Assert.IsType<SESSigner>(SignerFactory.NewInstance(DateTime.Now, sm2, false, "", "", ""));
            byte[] data = Encoding.UTF8.GetBytes("SM2 signed data");
            string signature = TokenReader.SESSignData(TestTokenMaker.DefaultPin, data);
            Assert.Equal(64, Convert.FromBase64String(signature).Length);
            Assert.True(VerifySigner.VerifySignValue(sm2, data, signature));
            Assert.False(VerifySigner.VerifySignValue(sm2, Encoding.UTF8.GetBytes("other data"), signature));
        }

        [Fact]
        public void SealOnTheTokenDecodesToItsNameAndStampImage()
        {
            UseToken();
            var decoder = new OBVAVANStampDecoder();
            decoder.Read(File.ReadAllBytes(Path.Combine(Token.Value, TestTokenMaker.RsaContainer + ".seal")));
            OBVAVANStamp stamp = Assert.Single(decoder.GetStampList());
            Assert.Equal(TestTokenMaker.SealNamePrefix + TestTokenMaker.RsaContainer, stamp.Name);
            using (var image = new Bitmap(new MemoryStream(stamp.ImageBinary)))
            {
                Assert.Equal(240, image.Width);
            }
            Assert.True(stamp.StartTime < DateTime.UtcNow && DateTime.UtcNow < stamp.EndTime);

            // The same stamp as the reader lists it from the logged-in key.
            Assert.True(TokenReader.LoginIn(TestTokenMaker.DefaultPin));
            Assert.Equal(stamp.Name, Assert.Single(StampReader.GetStamps("", true)).Name);
        }

        [Fact]
        public void CspCertificateListRefusesACertificateWithoutTheIssuerMark()
        {
            X509Certificate2 cert = Cert(TestTokenMaker.RsaContainer);
            Assert.True(CSPSigner.IsSignCert(cert));
            Assert.False(CSPSigner.IsPermissionCert(cert, "E9CA44BF40000814510FEC8F"));

            var store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadWrite);
            store.Add(cert);
            try
            {
                Assert.DoesNotContain(CSPSigner.GetCertList(), c => c.Thumbprint == cert.Thumbprint);
            }
            finally
            {
                store.Remove(cert);
                store.Close();
            }
        }

        [Fact]
        public void Sm2TokenStampSignsAsAGmSealSignatureAsHardSignJoinsIt()
        {
            // A key holding only the SM2 container and its seal (LoginIn takes the key's first certificate).
            UseToken();
            string sm2Token = TestEnvironment.NewFolder("sm2token");
            foreach (string file in Directory.GetFiles(Token.Value, TestTokenMaker.Sm2Container + ".*"))
            {
                File.Copy(file, Path.Combine(sm2Token, Path.GetFileName(file)));
            }
            TestEnvironment.PutToken(sm2Token);
            Assert.True(TokenReader.LoginIn(TestTokenMaker.DefaultPin));
            X509Certificate2 sm2 = Cert(TestTokenMaker.Sm2Container);
            Assert.Equal(sm2.Thumbprint, UserInfo.cert.Thumbprint);

            // The token's GM/T 0031 seal carries the version type that makes PDFSigner write the GM SubFilter
            // (GetNormalSignSpecialType) and SESSigner build the GM seal signature. PDFSigner.SignFileWithPosition
            // itself stops after the signer: HardSign's GetPkcs1FromPkcs7 -> GMSignDecoder.Decode_GMSign reads the
            // sign time through StringUtil.StringToDateTime, whose date formats are hidden strings.
            OBVAVANStamp stamp = Assert.Single(StampReader.GetStamps("", true));
            Assert.Equal(BrimeTor.UI.PdfViewer.DocumentPDU.SIGN_TYPE_SIGN_SM2, stamp.VersionType);
            UserInfo.CurrentStamp = stamp;
            ISigner signer = SignerFactory.NewInstance(DateTime.Now, UserInfo.cert, false, "", "", "");
            byte[] hash = Org.BouncyCastle.Security.DigestUtilities.CalculateDigest("SM3", Encoding.UTF8.GetBytes("range"));
            byte[] signed = signer.SignByKey(stamp.RawData, TestTokenMaker.DefaultPin, hash, stamp.VersionType);

            // SEQUENCE { toSign { version, seal, time, hash, field, cert, alg }, r||s }
            var sign = (Org.BouncyCastle.Asn1.Asn1Sequence)Org.BouncyCastle.Asn1.Asn1Object.FromByteArray(signed);
            var toSign = (Org.BouncyCastle.Asn1.Asn1Sequence)sign[0];
            Assert.Equal(stamp.RawData, toSign[1].GetEncoded());
            Assert.Equal(hash, ((Org.BouncyCastle.Asn1.DerBitString)toSign[3]).GetBytes());
            Assert.Equal(sm2.RawData, ((Org.BouncyCastle.Asn1.Asn1OctetString)toSign[5]).GetOctets());
            Assert.True(VerifySigner.VerifySignValue(sm2, toSign.GetEncoded(),
                Convert.ToBase64String(((Org.BouncyCastle.Asn1.DerBitString)sign[1]).GetBytes())));
        }
    }
}
