// Test data for the software token (stubs/SoftToken) and the stand-in servers, made fresh on each
// run; no key is ever committed. It writes:
//   <out>/SoftToken/RSA_SIGN.p12 .cer .seal   RSA-2048 signing key (PKCS#12, password = PIN), its
//                                             certificate (SHA256withRSA from the RSA test CA) and
//                                             a GM/T 0031 seal carrying a stamp image
//   <out>/SoftToken/SM2_SIGN.p12 .cer .seal   the same for an SM2 key (SM3withSM2 from the SM2 test CA)
//   <out>/ca/TestCA_RSA.p12 .cer, TestCA_SM2.p12 .cer   the test CA (one RSA, one SM2 key); the SM2
//                                             CA also makes (signs) the seals
// No certificate carries the issuer mark CSPSigner.IsPermissionCert looks for.
// Tests call TestTokenMaker.Make(folder). For tries, the same file builds a console program:
//   mcs -define:TOKEN_MAKER_MAIN -r:BouncyCastle.Cryptography.dll -r:System.Drawing TestTokenMaker.cs
//   mono TestTokenMaker.exe OUT_FOLDER [PIN]
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.GM;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Extension;

namespace Enterprise.Tests.TestData
{
    public static class TestTokenMaker
    {
        public const string DefaultPin = "123456";
        public const string RsaContainer = "RSA_SIGN";
        public const string Sm2Container = "SM2_SIGN";
        /// <summary>Name of the stamp (seal) of each container: "Test Seal RSA_SIGN", "Test Seal SM2_SIGN".</summary>
        public const string SealNamePrefix = "Test Seal ";

        private static readonly SecureRandom Random = new SecureRandom();

#if TOKEN_MAKER_MAIN
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: TestTokenMaker OUT_FOLDER [PIN]");
                return 2;
            }
            Console.WriteLine(Make(args[0], args.Length > 1 ? args[1] : DefaultPin));
            return 0;
        }
#endif

        /// <summary>Writes a fresh token, seals and test CA under outDir; returns the token folder (outDir/SoftToken).</summary>
        public static string Make(string outDir, string pin = DefaultPin)
        {
            string tokenDir = Path.Combine(outDir, "SoftToken");
            string caDir = Path.Combine(outDir, "ca");
            Directory.CreateDirectory(tokenDir);
            Directory.CreateDirectory(caDir);
            DateTime from = DateTime.UtcNow.Date.AddDays(-1);
            DateTime to = from.AddYears(3);

            AsymmetricCipherKeyPair rsaCaKey = RsaKey();
            X509Certificate rsaCa = Issue("C=CN, O=Soft Token Test, CN=Soft Token Test CA", rsaCaKey.Public, null, rsaCaKey.Private,
                "SHA256WITHRSA", from, to.AddYears(1), true);
            AsymmetricCipherKeyPair sm2CaKey = Sm2Key();
            X509Certificate sm2Ca = Issue("C=CN, O=Soft Token Test, CN=Soft Token Test SM2 CA", sm2CaKey.Public, null, sm2CaKey.Private,
                "SM3WITHSM2", from, to.AddYears(1), true);
            WritePkcs12(Path.Combine(caDir, "TestCA_RSA"), "TestCA_RSA", rsaCaKey.Private, new[] { rsaCa }, pin);
            WritePkcs12(Path.Combine(caDir, "TestCA_SM2"), "TestCA_SM2", sm2CaKey.Private, new[] { sm2Ca }, pin);

            AsymmetricCipherKeyPair rsaKey = RsaKey();
            X509Certificate rsaCert = Issue("C=CN, O=Soft Token Test, CN=Test RSA Signer", rsaKey.Public, rsaCa, rsaCaKey.Private,
                "SHA256WITHRSA", from, to, false);
            WritePkcs12(Path.Combine(tokenDir, RsaContainer), RsaContainer, rsaKey.Private, new[] { rsaCert, rsaCa }, pin);

            AsymmetricCipherKeyPair sm2Key = Sm2Key();
            X509Certificate sm2Cert = Issue("C=CN, O=Soft Token Test, CN=Test SM2 Signer", sm2Key.Public, sm2Ca, sm2CaKey.Private,
                "SM3WITHSM2", from, to, false);
            WritePkcs12(Path.Combine(tokenDir, Sm2Container), Sm2Container, sm2Key.Private, new[] { sm2Cert, sm2Ca }, pin);

            byte[] image = StampImage();
            File.WriteAllBytes(Path.Combine(tokenDir, RsaContainer + ".seal"),
                MakeSeal("TESTSEAL" + RsaContainer, SealNamePrefix + RsaContainer, rsaCert, image, from, to, sm2Ca, sm2CaKey.Private));
            File.WriteAllBytes(Path.Combine(tokenDir, Sm2Container + ".seal"),
                MakeSeal("TESTSEAL" + Sm2Container, SealNamePrefix + Sm2Container, sm2Cert, image, from, to, sm2Ca, sm2CaKey.Private));
            return tokenDir;
        }

        internal static AsymmetricCipherKeyPair RsaKey()
        {
            RsaKeyPairGenerator g = new RsaKeyPairGenerator();
            g.Init(new KeyGenerationParameters(Random, 2048));
            return g.GenerateKeyPair();
        }

        internal static AsymmetricCipherKeyPair Sm2Key()
        {
            ECKeyPairGenerator g = new ECKeyPairGenerator();
            g.Init(new ECKeyGenerationParameters(GMObjectIdentifiers.sm2p256v1, Random));
            return g.GenerateKeyPair();
        }

        internal static X509Certificate Issue(string subject, AsymmetricKeyParameter pub, X509Certificate issuer, AsymmetricKeyParameter issuerKey,
            string alg, DateTime from, DateTime to, bool ca)
        {
            X509V3CertificateGenerator g = new X509V3CertificateGenerator();
            g.SetSerialNumber(new BigInteger(64, Random).Add(BigInteger.One));
            g.SetSubjectDN(new X509Name(subject));
            g.SetIssuerDN(issuer == null ? new X509Name(subject) : issuer.SubjectDN);
            g.SetNotBefore(from);
            g.SetNotAfter(to);
            g.SetPublicKey(pub);
            g.AddExtension(X509Extensions.SubjectKeyIdentifier, false, X509ExtensionUtilities.CreateSubjectKeyIdentifier(pub));
            if (ca)
            {
                g.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(true));
                g.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.KeyCertSign | KeyUsage.CrlSign | KeyUsage.DigitalSignature));
            }
            else
            {
                g.AddExtension(X509Extensions.BasicConstraints, true, new BasicConstraints(false));
                g.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature | KeyUsage.NonRepudiation));
                g.AddExtension(X509Extensions.AuthorityKeyIdentifier, false, X509ExtensionUtilities.CreateAuthorityKeyIdentifier(issuer));
                // The user id extension CertificateUtil.GetCertUserID reads (20 bytes, shown in hex).
                g.AddExtension(new DerObjectIdentifier("1.2.86.11.7.1"), false,
                    new DerOctetString(DigestUtilities.CalculateDigest("SHA1", SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(pub).GetEncoded())));
            }
            return g.Generate(new Asn1SignatureFactory(alg, issuerKey, Random));
        }

        private static void WritePkcs12(string pathNoExt, string alias, AsymmetricKeyParameter key, X509Certificate[] chain, string pin)
        {
            // DER, so Mono's own PKCS#12 reader (certmgr -importKey, X509Certificate2) opens it too.
            Pkcs12Store store = new Pkcs12StoreBuilder().SetUseDerEncoding(true).Build();
            X509CertificateEntry[] entries = Array.ConvertAll(chain, c => new X509CertificateEntry(c));
            store.SetKeyEntry(alias, new AsymmetricKeyEntry(key), entries);
            using (FileStream fs = File.Create(pathNoExt + ".p12"))
            {
                store.Save(fs, pin.ToCharArray(), Random);
            }
            File.WriteAllBytes(pathNoExt + ".cer", chain[0].GetEncoded());
        }

        /// <summary>A round red stamp, 240 px square, PNG.</summary>
        public static byte[] StampImage()
        {
            using (Bitmap bmp = new Bitmap(240, 240, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                using (Pen pen = new Pen(Color.Red, 10))
                using (Brush brush = new SolidBrush(Color.Red))
                using (Font font = new Font(FontFamily.GenericSansSerif, 20, FontStyle.Bold))
                {
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.Clear(Color.Transparent);
                    g.DrawEllipse(pen, 8, 8, 224, 224);
                    g.FillPolygon(brush, Star(120, 100, 36, 15));
                    StringFormat center = new StringFormat { Alignment = StringAlignment.Center };
                    g.DrawString("TEST SEAL", font, brush, new RectangleF(20, 150, 200, 40), center);
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    bmp.Save(ms, ImageFormat.Png);
                    return ms.ToArray();
                }
            }
        }

        private static PointF[] Star(float cx, float cy, float outer, float inner)
        {
            PointF[] p = new PointF[10];
            for (int i = 0; i < 10; i++)
            {
                double a = -Math.PI / 2 + i * Math.PI / 5;
                float r = i % 2 == 0 ? outer : inner;
                p[i] = new PointF(cx + (float)(r * Math.Cos(a)), cy + (float)(r * Math.Sin(a)));
            }
            return p;
        }

        /// <summary>
        /// A GM/T 0031 (2014) seal, SES_Seal: SEQUENCE { sealInfo { header { "ES", 1, vid }, esID,
        /// property { type, name, certList { signer cert }, created, validStart, validEnd },
        /// picture { "png", data, width mm, height mm } }, signInfo { maker cert, SM3withSM2 OID,
        /// signature } }, the signature by the maker over SEQUENCE { sealInfo, maker cert, OID }.
        /// </summary>
        public static byte[] MakeSeal(string id, string name, X509Certificate signer, byte[] png, DateTime from, DateTime to,
            X509Certificate maker, AsymmetricKeyParameter makerKey)
        {
            DerSequence header = new DerSequence(new DerIA5String("ES"), new DerInteger(1), new DerIA5String("SoftTokenTest"));
            DerSequence property = new DerSequence(new DerInteger(1), new DerUtf8String(name),
                new DerSequence(new DerOctetString(signer.GetEncoded())),
                new DerUtcTime(DateTime.UtcNow, 2049), new DerUtcTime(from, 2049), new DerUtcTime(to, 2049));
            DerSequence picture = new DerSequence(new DerIA5String("png"), new DerOctetString(png), new DerInteger(40), new DerInteger(40));
            DerSequence sealInfo = new DerSequence(header, new DerIA5String(id), property, picture);
            DerOctetString makerCert = new DerOctetString(maker.GetEncoded());
            DerObjectIdentifier alg = GMObjectIdentifiers.sm2sign_with_sm3;
            byte[] tbs = new DerSequence(sealInfo, makerCert, alg).GetEncoded();
            SM2Signer s = new SM2Signer();
            s.Init(true, new ParametersWithRandom(makerKey, Random));
            s.BlockUpdate(tbs, 0, tbs.Length);
            byte[] sign = s.GenerateSignature();
            return new DerSequence(sealInfo, new DerSequence(makerCert, alg, new DerBitString(sign))).GetEncoded();
        }
    }
}
