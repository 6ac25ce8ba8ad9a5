// Part of the stand-in servers (stubs/servers/StandInServers): the keys, certificates and seals the
// stand-ins answer with. They are read from the test-data files named on the command line (PKCS#12
// tokens with their PINs, seal files, the test CA); nothing here is built in. It also holds the
// cryptography the servers share (sign, verify, CMS envelopes, issuing certificates), done with
// BouncyCastle.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;

namespace StandInServers
{
    /// <summary>One software token: a PKCS#12 file, its PIN, its key and certificate chain.</summary>
    public class TokenEntry
    {
        public string Path;
        public string Pin;
        public string Container;
        public AsymmetricKeyParameter Key;
        public X509Certificate Cert;
        public X509Certificate[] Chain;
        public List<string> Ids;

        public bool IsSm2
        {
            get { return Key is ECPrivateKeyParameters; }
        }

        public string CertBase64
        {
            get { return Convert.ToBase64String(Cert.GetEncoded()); }
        }

        /// <summary>The id the client code shows for a certificate (CertificateUtil.GetCertOnlyID's sources).</summary>
        public string MainId
        {
            get { return Ids[0]; }
        }
    }

    public class TestMaterial
    {
        public static readonly SecureRandom Random = new SecureRandom();

        public readonly List<TokenEntry> Tokens = new List<TokenEntry>();
        public readonly List<byte[]> Seals = new List<byte[]>();
        public TokenEntry Ca;
        /// <summary>Public key of the application key RSASigner signs with (and DecryptDataOSS opens envelopes with).</summary>
        public AsymmetricKeyParameter AppPublicKey;

        public void AddToken(string path, string pin)
        {
            Pkcs12Store store = new Pkcs12StoreBuilder().Build();
            using (FileStream fs = File.OpenRead(path))
            {
                store.Load(fs, (pin ?? "").ToCharArray());
            }
            foreach (string alias in store.Aliases)
            {
                if (!store.IsKeyEntry(alias))
                {
                    continue;
                }
                TokenEntry t = new TokenEntry();
                t.Path = path;
                t.Pin = pin ?? "";
                t.Key = store.GetKey(alias).Key;
                t.Chain = store.GetCertificateChain(alias).Select(e => e.Certificate).ToArray();
                t.Cert = t.Chain.Length > 0 ? t.Chain[0] : store.GetCertificate(alias).Certificate;
                t.Ids = IdsOf(t.Cert);
                t.Container = LooksLikeName(alias) ? alias : t.Cert.SerialNumber.ToString(16).ToUpperInvariant();
                Tokens.Add(t);
            }
        }

        public void SetCa(string path, string pin)
        {
            int before = Tokens.Count;
            AddToken(path, pin);
            Ca = Tokens[before];
            Tokens.RemoveRange(before, Tokens.Count - before);
        }

        public void AddSeal(string path)
        {
            Seals.Add(File.ReadAllBytes(path));
        }

        /// <summary>
        /// A fresh application key: its private half goes to path as RSAKeyValue XML (the file the
        /// reader's AppKeyFile setting names, which RSASigner signs with), its public half is kept to check requests and encrypt replies.
        /// </summary>
        public void MakeAppKey(string path)
        {
            using (System.Security.Cryptography.RSACryptoServiceProvider rsa = new System.Security.Cryptography.RSACryptoServiceProvider(1024))
            {
                File.WriteAllText(path, rsa.ToXmlString(true));
                AppPublicKey = DotNetUtilities.GetRsaPublicKey(rsa.ExportParameters(false));
            }
        }

        private static bool LooksLikeName(string alias)
        {
            return !string.IsNullOrEmpty(alias) && alias.Length < 64 && alias.All(c => c > ' ' && c < 127);
        }

        /// <summary>
        /// The ids a client may name a certificate by: the trust id extension
        /// (1.2.156.10260.4.1.1), the user id extension (1.2.86.11.7.1, last 20 bytes in hex), the
        /// serial number in hex, the SHA-1 thumbprint and the subject CN.
        /// </summary>
        public static List<string> IdsOf(X509Certificate cert)
        {
            List<string> ids = new List<string>();
            Asn1OctetString trust = cert.GetExtensionValue(new DerObjectIdentifier("1.2.156.10260.4.1.1"));
            if (trust != null)
            {
                string s = Encoding.ASCII.GetString(trust.GetOctets());
                ids.Add(s.Length == 20 ? s.Substring(2) : s);
            }
            Asn1OctetString user = cert.GetExtensionValue(new DerObjectIdentifier("1.2.86.11.7.1"));
            if (user != null && user.GetOctets().Length >= 20)
            {
                byte[] o = user.GetOctets();
                ids.Add(BitConverter.ToString(o, o.Length - 20, 20).Replace("-", ""));
            }
            ids.Add(BitConverter.ToString(cert.SerialNumber.ToByteArrayUnsigned()).Replace("-", ""));
            ids.Add(BitConverter.ToString(DigestUtilities.CalculateDigest("SHA1", cert.GetEncoded())).Replace("-", ""));
            IList<string> cn = cert.SubjectDN.GetValueList(X509Name.CN);
            if (cn.Count > 0)
            {
                ids.Add(cn[0]);
            }
            return ids;
        }

        private static string Norm(string id)
        {
            return (id ?? "").Replace(" ", "").TrimStart('0').ToUpperInvariant();
        }

        /// <summary>The token a client names by any of its ids, its container name, or its certificate (base64).</summary>
        public TokenEntry FindToken(string idOrCert)
        {
            if (string.IsNullOrEmpty(idOrCert))
            {
                return null;
            }
            string n = Norm(idOrCert);
            foreach (TokenEntry t in Tokens)
            {
                if (Norm(t.Container) == n || t.Ids.Any(i => Norm(i) == n))
                {
                    return t;
                }
            }
            X509Certificate c = ParseCert(idOrCert);
            return c == null ? null : Tokens.FirstOrDefault(t => t.Cert.Equals(c));
        }

        public static X509Certificate ParseCert(string base64)
        {
            try
            {
                return new X509CertificateParser().ReadCertificate(Convert.FromBase64String(base64.Trim()));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The seals that carry the token's certificate (a GM/T 0031 seal lists its signer
        /// certificates); when no seal carries any token's certificate, every seal belongs to every
        /// token.
        /// </summary>
        public List<byte[]> SealsOf(TokenEntry t)
        {
            bool anyBound = Seals.Any(s => Tokens.Any(k => Contains(s, k.Cert.GetEncoded())));
            if (!anyBound || t == null)
            {
                return Seals;
            }
            byte[] der = t.Cert.GetEncoded();
            return Seals.Where(s => Contains(s, der)).ToList();
        }

        private static bool Contains(byte[] hay, byte[] needle)
        {
            for (int i = 0; i + needle.Length <= hay.Length; i++)
            {
                int j = 0;
                while (j < needle.Length && hay[i + j] == needle[j])
                {
                    j++;
                }
                if (j == needle.Length)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Signs with the token's key: RSA PKCS#1 v1.5 over the named digest, or SM3withSM2 (DER).</summary>
        public static byte[] Sign(AsymmetricKeyParameter key, byte[] data, string rsaDigest = "SHA256")
        {
            ISigner signer = SignerUtilities.GetSigner(key is ECPrivateKeyParameters ? "SM3WITHSM2" : rsaDigest + "WITHRSA");
            signer.Init(true, new ParametersWithRandom(key, Random));
            signer.BlockUpdate(data, 0, data.Length);
            return signer.GenerateSignature();
        }

        /// <summary>
        /// Checks a signature the client made with a certificate's key, in the forms the client
        /// code produces (PKCS#1 v1.5 over SHA-1/SHA-256; SM2 as DER or r‖s). Returns the algorithm
        /// that verified, or null.
        /// </summary>
        public static string Verify(AsymmetricKeyParameter pub, byte[] data, byte[] sig)
        {
            if (pub == null || sig == null || data == null)
            {
                return null;
            }
            List<KeyValuePair<string, byte[]>> tries = new List<KeyValuePair<string, byte[]>>();
            if (pub is ECPublicKeyParameters)
            {
                tries.Add(new KeyValuePair<string, byte[]>("SM3WITHSM2", sig));
                if (sig.Length == 64)
                {
                    byte[] der = new DerSequence(new DerInteger(new BigInteger(1, sig, 0, 32)),
                        new DerInteger(new BigInteger(1, sig, 32, 32))).GetEncoded();
                    tries.Add(new KeyValuePair<string, byte[]>("SM3WITHSM2", der));
                }
            }
            else
            {
                foreach (string d in new[] { "SHA1", "SHA256", "SHA384", "SHA512", "MD5" })
                {
                    tries.Add(new KeyValuePair<string, byte[]>(d + "WITHRSA", sig));
                }
            }
            foreach (var t in tries)
            {
                try
                {
                    ISigner v = SignerUtilities.GetSigner(t.Key);
                    v.Init(false, pub);
                    v.BlockUpdate(data, 0, data.Length);
                    if (v.VerifySignature(t.Value))
                    {
                        return t.Key;
                    }
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        public static byte[] FromBase64OrNull(string s)
        {
            try
            {
                return s == null ? null : Convert.FromBase64String(s.Trim());
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Encryption for a USB key's SES_DecryptData: RSA PKCS#1 v1.5 block after block (as
        /// RSASigner.DecryptData reads it) or SM2 (C1C3C2), base64.
        /// </summary>
        public static string EncryptRaw(AsymmetricKeyParameter pub, byte[] content)
        {
            if (pub is ECPublicKeyParameters)
            {
                SM2Engine sm2 = new SM2Engine(SM2Engine.Mode.C1C3C2);
                sm2.Init(true, new ParametersWithRandom(pub, Random));
                return Convert.ToBase64String(sm2.ProcessBlock(content, 0, content.Length));
            }
            Pkcs1Encoding rsa = new Pkcs1Encoding(new RsaEngine());
            rsa.Init(true, new ParametersWithRandom(pub, Random));
            int block = rsa.GetInputBlockSize();
            MemoryStream ms = new MemoryStream();
            for (int off = 0; off < content.Length; off += block)
            {
                byte[] c = rsa.ProcessBlock(content, off, Math.Min(block, content.Length - off));
                ms.Write(c, 0, c.Length);
            }
            return Convert.ToBase64String(ms.ToArray());
        }

        /// <summary>A CMS EnvelopedData (AES-128-CBC, RSA key transport) for a certificate, base64.</summary>
        public static string EnvelopeFor(X509Certificate cert, byte[] content)
        {
            CmsEnvelopedDataGenerator gen = new CmsEnvelopedDataGenerator();
            gen.AddKeyTransRecipient(cert);
            return Convert.ToBase64String(gen.Generate(new CmsProcessableByteArray(content), CmsEnvelopedGenerator.Aes128Cbc).GetEncoded());
        }

        /// <summary>A CMS EnvelopedData for a bare RSA public key (recipient named by the key's SHA-1 id), base64.</summary>
        public static string EnvelopeFor(AsymmetricKeyParameter pub, byte[] content)
        {
            CmsEnvelopedDataGenerator gen = new CmsEnvelopedDataGenerator();
            byte[] keyId = DigestUtilities.CalculateDigest("SHA1",
                SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(pub).PublicKey.GetBytes());
            gen.AddKeyTransRecipient(pub, keyId);
            return Convert.ToBase64String(gen.Generate(new CmsProcessableByteArray(content), CmsEnvelopedGenerator.Aes128Cbc).GetEncoded());
        }

        public static AsymmetricCipherKeyPair NewRsaKey(int bits = 2048)
        {
            RsaKeyPairGenerator g = new RsaKeyPairGenerator();
            g.Init(new KeyGenerationParameters(Random, bits));
            return g.GenerateKeyPair();
        }

        /// <summary>
        /// Issues a certificate for a public key, signed by the test CA when one was given, else
        /// self-signed by issuerKey (which must then be the subject's own key).
        /// </summary>
        public X509Certificate Issue(X509Name subject, AsymmetricKeyParameter subjectPublic, AsymmetricKeyParameter ownPrivate,
            TimeSpan validity, Action<X509V3CertificateGenerator> extensions)
        {
            X509V3CertificateGenerator gen = new X509V3CertificateGenerator();
            gen.SetSerialNumber(new BigInteger(64, Random).Add(BigInteger.One));
            gen.SetSubjectDN(subject);
            gen.SetIssuerDN(Ca != null ? Ca.Cert.SubjectDN : subject);
            gen.SetNotBefore(DateTime.UtcNow.AddMinutes(-10));
            gen.SetNotAfter(DateTime.UtcNow.Add(validity));
            gen.SetPublicKey(subjectPublic);
            if (extensions != null)
            {
                extensions(gen);
            }
            AsymmetricKeyParameter signKey = Ca != null ? Ca.Key : ownPrivate;
            string alg = signKey is ECPrivateKeyParameters ? "SM3WITHSM2" : "SHA256WITHRSA";
            return gen.Generate(new Asn1SignatureFactory(alg, signKey, Random));
        }

        /// <summary>The CA's chain (the CA certificate and what its PKCS#12 holds above it).</summary>
        public IEnumerable<X509Certificate> CaChain
        {
            get { return Ca == null ? Enumerable.Empty<X509Certificate>() : Ca.Chain; }
        }

        /// <summary>A degenerate CMS SignedData (.p7b) holding the certificates.</summary>
        public static byte[] P7b(IEnumerable<X509Certificate> certs)
        {
            Asn1EncodableVector v = new Asn1EncodableVector();
            foreach (X509Certificate c in certs)
            {
                v.Add(c.CertificateStructure);
            }
            Org.BouncyCastle.Asn1.Cms.SignedData sd = new Org.BouncyCastle.Asn1.Cms.SignedData(new DerSet(), new Org.BouncyCastle.Asn1.Cms.ContentInfo(
                    Org.BouncyCastle.Asn1.Cms.CmsObjectIdentifiers.Data, null),
                new DerSet(v), null, new DerSet());
            return new Org.BouncyCastle.Asn1.Cms.ContentInfo(Org.BouncyCastle.Asn1.Cms.CmsObjectIdentifiers.SignedData, sd).GetEncoded();
        }
    }
}
