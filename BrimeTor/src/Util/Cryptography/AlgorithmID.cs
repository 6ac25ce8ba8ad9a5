/*
 * Maps a certificate's signature algorithm OID to the integer SDG_* codes, which have fixed
 * values. GetSginMethod matches the OID against the SHA1/RSA, SHA256/RSA, SM3/RSA and SM3/SM2
 * identifiers. Any unmatched OID, and any exception, yields SDG_SM3_SM2.
 */
using System;
using System.Security.Cryptography.X509Certificates;

namespace BrimeTor.Util.Cryptography
{
    public class AlgorithmID
    {
        public static string sm3RSA = "1.2.156.10197.1.504";
        public static string sha1RSA = "1.2.840.113549.1.1.5";
        public static string sha256RSA = "1.2.840.113549.1.1.11";
        public static string sm3SM2 = "1.2.156.10197.1.503";
        public static string RSA = "1.2.840.113549.1.1.1";
        public static string ECC = "1.2.840.10045.2.1";

        public static int SDG_SM3_RSA => 65537;
        public static int SDG_SHA1_RSA => 65538;
        public static int SDG_SHA256_RSA => 65540;
        public static int SDG_SM3_SM2 => 131585;

        public static int GetSginMethod(X509Certificate2 cert)
        {
            try
            {
                string algName = cert.SignatureAlgorithm.Value;
                if (algName.Equals(sha1RSA))
                {
                    // The code depends on key size: a sha1RSA certificate with a 2048-bit key gets
                    // SDG_SHA256_RSA, while one with a 1024-bit key keeps SDG_SHA1_RSA.
                    if (cert.PublicKey.Key.KeySize > 1024)
                        return SDG_SHA256_RSA;
                    else
                        return SDG_SHA1_RSA;//SHA1 + RSA
                }
                else if (algName.Equals(sha256RSA))
                {
                    return SDG_SHA256_RSA;//SHA256 + RSA
                }
                else if (algName.Equals(sm3RSA))
                {
                    return SDG_SM3_RSA;
                }
                else if (algName.Equals(sm3SM2))
                {
                    return SDG_SM3_SM2;
                }
                else
                {
                    // Unrecognized OIDs, such as an ECC-signed certificate, fall through to the
                    // SM3/SM2 code, the same value the catch returns.
                    return SDG_SM3_SM2;
                }
            }
            catch
            {
                return SDG_SM3_SM2;
            }
        }

    }
}
