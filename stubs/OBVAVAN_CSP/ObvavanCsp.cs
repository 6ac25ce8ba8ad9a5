// Stand-in for OBVAVAN_CSP.dll, the vendor's library CSPSigner reached the Windows CSP key store
// through (its externs now forward here). Keys and certificates are the ones in the runtime's
// store (CurrentUser\My; under Mono, imported with certmgr -importKey), found by serial number.
// That store holds keys without a PIN, so a PIN is checked against the software token container
// (stubs/SoftToken) that holds the same certificate. There is one provider, this one. The file
// signature check (Authenticode) is a Windows service: it answers "no signature" here, so the
// check CSPSigner.VertifySignDLL makes stays in force. Signing and decryption are BouncyCastle's.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Utilities.Collections;
using BcCertParser = Org.BouncyCastle.X509.X509CertificateParser;

namespace BrimeTor.Signer
{
    public static class ObvavanCsp
    {
        /// <summary>The one provider this library offers.</summary>
        public const string PROVIDER_NAME = "OBVAVAN Software CSP";
        private const int OK = 0;
        private const int ERR_FAIL = -1;
        private const int ERR_WRONG_PIN = -2;
        /// <summary>TRUST_E_NOSIGNATURE: no Authenticode signature can be checked here.</summary>
        private const int TRUST_E_NOSIGNATURE = unchecked((int)0x800B0100);

        private static X509Certificate2 FindBySerial(string serial)
        {
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                return store.Certificates.Cast<X509Certificate2>()
                    .FirstOrDefault(c => c.HasPrivateKey && string.Equals(c.SerialNumber, (serial ?? "").Trim('\0'), StringComparison.OrdinalIgnoreCase));
            }
            finally
            {
                store.Close();
            }
        }

        private static AsymmetricKeyParameter PrivateKeyOf(X509Certificate2 cert)
        {
            return DotNetUtilities.GetKeyPair(cert.PrivateKey).Private;
        }

        private static int Put(byte[] src, byte[] dst, out int len)
        {
            len = src.Length;
            if (dst == null || dst.Length < src.Length)
            {
                len = 0;
                return ERR_FAIL;
            }
            Array.Copy(src, dst, src.Length);
            return OK;
        }

        /// <summary>
        /// A CMS SignedData whose one signer signs the data itself (no signed attributes), with the
        /// named digest (SHA256 or SHA1), by the key of the certificate with that serial. size is 0
        /// when there is no such key.
        /// </summary>
        public static void GetSignResult(string certSeri, string signType, byte[] data, int dataLen, byte[] signData, out int signSize)
        {
            signSize = 0;
            X509Certificate2 cert = FindBySerial(certSeri);
            if (cert == null)
            {
                return;
            }
            byte[] content = new byte[Math.Min(dataLen, data.Length)];
            Array.Copy(data, content, content.Length);
            string alg = (signType == "SHA256" ? "SHA256" : "SHA1") + "WITHRSA";
            Org.BouncyCastle.X509.X509Certificate bcCert = new BcCertParser().ReadCertificate(cert.RawData);
            CmsSignedDataGenerator gen = new CmsSignedDataGenerator();
            gen.AddSignerInfoGenerator(new SignerInfoGeneratorBuilder().SetDirectSignature(true)
                .Build(new Asn1SignatureFactory(alg, PrivateKeyOf(cert)), bcCert));
            gen.AddCertificates(CollectionUtilities.CreateStore(new[] { bcCert }));
            Put(gen.Generate(new CmsProcessableByteArray(content), false).GetEncoded(), signData, out signSize);
        }

        public static int VerifyEmbeddedSignature(string file)
        {
            return TRUST_E_NOSIGNATURE;
        }

        /// <summary>Opens a hex-encoded CMS EnvelopedData with the store's key it was made for.</summary>
        public static int DecryptMessage(string hexMessage, int hexLength, byte[] pbDecrypted, out int pcbDecrypted)
        {
            pcbDecrypted = 0;
            try
            {
                byte[] message = Org.BouncyCastle.Utilities.Encoders.Hex.Decode(hexMessage.Substring(0, Math.Min(hexLength, hexMessage.Length)));
                CmsEnvelopedData env = new CmsEnvelopedData(message);
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.ReadOnly);
                try
                {
                    foreach (RecipientInformation ri in env.GetRecipientInfos().GetRecipients())
                    {
                        KeyTransRecipientInformation kt = ri as KeyTransRecipientInformation;
                        if (kt == null)
                        {
                            continue;
                        }
                        foreach (X509Certificate2 c in store.Certificates)
                        {
                            if (c.HasPrivateKey && kt.RecipientID.Match(new BcCertParser().ReadCertificate(c.RawData)))
                            {
                                return Put(ri.GetContent(PrivateKeyOf(c)), pbDecrypted, out pcbDecrypted);
                            }
                        }
                    }
                }
                finally
                {
                    store.Close();
                }
                return ERR_FAIL;
            }
            catch (Exception)
            {
                return ERR_FAIL;
            }
        }

        /// <summary>0 for the right PIN, -2 for a wrong one, -1 when no token container holds the certificate.</summary>
        public static int CSPCheckPin(string pin, string csp, string container)
        {
            int retry;
            int ret = BrimeTor.Util.NativeTokenReader.checkUserPin_saf(ContainerOf(container), -1, pin, -1, out retry);
            if (ret == (int)BrimeTor.Token.TokenReader.ErrCode.ERR_OK)
            {
                return OK;
            }
            return ret == (int)BrimeTor.Token.TokenReader.ErrCode.ERR_KEY_LOGIN || ret == (int)BrimeTor.Token.TokenReader.ErrCode.ERR_KEY_INIT
                ? ERR_WRONG_PIN : ERR_FAIL;
        }

        /// <summary>The software token container holding the certificate whose serial names this CSP container.</summary>
        private static string ContainerOf(string container)
        {
            X509Certificate2 cert = FindBySerial(container);
            if (cert == null)
            {
                return "";
            }
            foreach (KeyValuePair<string, byte[]> pair in BrimeTor.Util.SoftUKeyDevice.ReadToken())
            {
                if (pair.Value.SequenceEqual(cert.RawData))
                {
                    return pair.Key;
                }
            }
            return "";
        }

        /// <summary>Provider names, from index 1, as NUL-terminated text.</summary>
        public static int GetCSPName(int index, byte[] csp, out int length_)
        {
            length_ = 0;
            if (index != 1)
            {
                return ERR_FAIL;
            }
            return Put(Encoding.UTF8.GetBytes(PROVIDER_NAME + "\0"), csp, out length_);
        }

        /// <summary>The provider and container (the serial) of a certificate with a key in the store, as NUL-terminated UTF-16.</summary>
        public static int GetCSPNameByCert(string serial, byte[] csp, out int length_, byte[] container, out int length_2)
        {
            length_ = 0;
            length_2 = 0;
            X509Certificate2 cert = FindBySerial(serial);
            if (cert == null)
            {
                return ERR_FAIL;
            }
            int r = Put(Encoding.Unicode.GetBytes(PROVIDER_NAME + "\0"), csp, out length_);
            return r != OK ? r : Put(Encoding.Unicode.GetBytes(cert.SerialNumber.ToLowerInvariant() + "\0"), container, out length_2);
        }
    }
}
