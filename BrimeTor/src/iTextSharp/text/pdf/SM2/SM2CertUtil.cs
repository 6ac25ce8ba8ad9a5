/*
 * Checks an SM2 signature over a byte array against the public key in an X.509 certificate, and
 * accepts the signature in several layouts. VerifySm2 asks a fixed, ordered list of handlers
 * whether each one supports the signature. Each handler that does rewrites it into a 64-byte r||s
 * value, which is checked with Verify_NZT and then with Verify. The loop stops at the first
 * success. getRawPub supplies the 64-byte key that both checks use.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using System.Security;

using Org.BouncyCastle.X509;
using Org.BouncyCastle.Asn1.X509;

using System.Runtime.CompilerServices;

namespace iTextSharp.text.pdf.SM2
{
    public class SM2CertUtil
    {
        private static List<SM2DigestAHandler> handlers = new List<SM2DigestAHandler>();

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool VerifySm2(X509Certificate certificate, byte[] sourceByte, byte[] signData)
        {
            if (sourceByte == null)
            {
                return false;
            }
            List<SM2DigestAHandler> handlers = new List<SM2DigestAHandler>();
            try
            {
                byte[] pkBytes = getRawPub(certificate);
                SM2Digest70Handler h1 = new SM2Digest70Handler();
                SM2DigestDerHandler h2 = new SM2DigestDerHandler();
                SM2Digest128Handler h3 = new SM2Digest128Handler();
                SM2Digest128InverHandler h4 = new SM2Digest128InverHandler();
                SM2DigestDefaultHandler h5 = new SM2DigestDefaultHandler();
                // The order decides which layout wins for a given length: DER parsing comes first,
                // then 70–72-byte input with a prefix, then 64–69 bytes, and last the two 128-byte
                // layouts, so the reversed one runs only if the plain one fails.
                handlers.Add(h2);
                handlers.Add(h1);
                handlers.Add(h5);
                handlers.Add(h3);
                handlers.Add(h4);
                bool bverify = false;
                foreach (SM2DigestAHandler handler in handlers)
                {
                    if (bverify == false && handler.IsSupport(signData))
                    {
                        byte[] sign = handler.doHandle(signData);
                        bverify = Com.Itrus.Crypto.SM2.Instance.Verify_NZT(sourceByte, sign, pkBytes);
                        if (bverify == false)
                        {
                            bverify = Com.Itrus.Crypto.SM2.Instance.Verify(sourceByte, sign, pkBytes);
                        }
                    }
                    if (bverify == true)
                    {
                        break;
                    }
                }
                // This is false when no handler accepts the length, for example a 100-byte
                // signature that does not start with 0x30, or when every accepted form fails both
                // checks.
                return bverify;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// 返回签名者的公钥 64 bytes
        /// </summary>
        /// <param name="signCert">签名证书对象</param>
        /// <returns>公钥字节</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] getRawPub(X509Certificate signCert)
        {
            try
            {
                byte[] derBytes = signCert.GetEncoded();


                Org.BouncyCastle.Asn1.Asn1Sequence seq = Org.BouncyCastle.Asn1.Asn1Sequence.GetInstance(derBytes);
                Org.BouncyCastle.Asn1.Asn1Sequence cert = (Org.BouncyCastle.Asn1.Asn1Sequence)seq[0];
                TbsCertificateStructure tbs = TbsCertificateStructure.GetInstance(cert);
                SubjectPublicKeyInfo pubInfo = tbs.SubjectPublicKeyInfo;
                // The code keeps the last 64 bytes of the key bit string. For a 65-byte
                // uncompressed point 04||X||Y this drops the 04 and leaves X||Y. A key shorter
                // than 64 bytes makes Array.Copy throw.
                byte[] pubkey = pubInfo.PublicKeyData.GetBytes();
                byte[] bPubkey = new byte[64];

                Array.Copy(pubkey, pubkey.Length - 64, bPubkey, 0, 64);

                return bPubkey;
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }
    }
}
