// Part of the iTextSharp 5 security stand-in (stubs/iTextSharp5/security): maps the hash and
// signature algorithm names the code passes ("SHA-1", "SHA256", "SHA256WithRSA", "SM3WithSM2",
// OIDs such as 1.2.156.10197.1.401 for SM3 and 1.2.156.10197.1.501 for SM3withSM2) to OIDs and
// back, for PdfPKCS7 and TSAClientBouncyCastle.
using System;

namespace iTextSharp.text.pdf.security
{
    internal static class Its5Algorithms
    {
        public const string Sha1 = "1.3.14.3.2.26";
        public const string Sha224 = "2.16.840.1.101.3.4.2.4";
        public const string Sha256 = "2.16.840.1.101.3.4.2.1";
        public const string Sha384 = "2.16.840.1.101.3.4.2.2";
        public const string Sha512 = "2.16.840.1.101.3.4.2.3";
        public const string Md5 = "1.2.840.113549.2.5";
        public const string Ripemd160 = "1.3.36.3.2.1";
        public const string Sm3 = "1.2.156.10197.1.401";

        public const string Rsa = "1.2.840.113549.1.1.1";
        public const string Dsa = "1.2.840.10040.4.1";
        public const string Ecdsa = "1.2.840.10045.2.1";
        public const string Sm3WithSm2 = "1.2.156.10197.1.501";
        public const string Sm2Curve = "1.2.156.10197.1.301";

        // Digest OID for a hash or combined algorithm name/OID; null for none or unknown.
        public static string DigestOid(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string n = name.ToUpperInvariant().Replace("-", "");
            int with = n.IndexOf("WITH", StringComparison.Ordinal);
            if (with > 0)
            {
                n = n.Substring(0, with);
            }
            switch (n)
            {
                case "SHA1": case Sha1: case "1.2.840.113549.1.1.5": case "1.2.840.10045.4.1": return Sha1;
                case "SHA224": case Sha224: return Sha224;
                case "SHA256": case Sha256: case "1.2.840.113549.1.1.11": case "1.2.840.10045.4.3.2": return Sha256;
                case "SHA384": case Sha384: case "1.2.840.113549.1.1.12": return Sha384;
                case "SHA512": case Sha512: case "1.2.840.113549.1.1.13": return Sha512;
                case "MD5": case Md5: return Md5;
                case "RIPEMD160": case Ripemd160: return Ripemd160;
                case "SM3": case Sm3: case Sm3WithSm2: return Sm3;
                default: return null;
            }
        }

        // Signature (digest encryption) OID for a name/OID, or null when name names no
        // signature algorithm (a bare hash name, for instance).
        public static string EncryptionOid(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            string n = name.ToUpperInvariant().Replace("-", "");
            int with = n.IndexOf("WITH", StringComparison.Ordinal);
            if (with >= 0)
            {
                n = n.Substring(with + 4);
            }
            switch (n)
            {
                case "RSA": case "RSAENCRYPTION": case Rsa: case "1.2.840.113549.1.1.5": case "1.2.840.113549.1.1.11":
                case "1.2.840.113549.1.1.12": case "1.2.840.113549.1.1.13": return Rsa;
                case "DSA": case Dsa: return Dsa;
                case "ECDSA": case Ecdsa: case "1.2.840.10045.4.1": case "1.2.840.10045.4.3.2": return Ecdsa;
                case "SM2": case Sm3WithSm2: case "1.2.156.10197.1.301.1": return Sm3WithSm2;
                default: return null;
            }
        }

        public static string DigestName(string oid)
        {
            switch (oid)
            {
                case Sha1: return "SHA1";
                case Sha224: return "SHA224";
                case Sha256: return "SHA256";
                case Sha384: return "SHA384";
                case Sha512: return "SHA512";
                case Md5: return "MD5";
                case Ripemd160: return "RIPEMD160";
                case Sm3: return "SM3";
                default: return oid;
            }
        }

        public static string EncryptionName(string oid)
        {
            switch (EncryptionOid(oid))
            {
                case Rsa: return "RSA";
                case Dsa: return "DSA";
                case Ecdsa: return "ECDSA";
                case Sm3WithSm2: return "SM2";
                default: return oid;
            }
        }
    }
}
