using System;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;

namespace BrimeTor.Util.Cryptography
{
    /// <summary>
    /// Turns PEM (or bare Base64 DER) RSA keys into RSAParameters for RSACryptoServiceProvider.
    /// </summary>
    public static class PemConverterUtil
    {
        /// <summary>
        /// A public key as SubjectPublicKeyInfo ("PUBLIC KEY") or PKCS#1 ("RSA PUBLIC KEY").
        /// </summary>
        public static RSAParameters ConvertFromPemPublicKey(string pemKey)
        {
            byte[] der = GetDer(pemKey);
            RsaKeyParameters key;
            try
            {
                // PublicKeyFactory reads only the SubjectPublicKeyInfo wrapper. A bare PKCS#1 key
                // makes it throw, and so does the cast when the key is not RSA. Either case goes
                // to the fallback below.
                key = (RsaKeyParameters)PublicKeyFactory.CreateKey(der);
            }
            catch (Exception)
            {
                // Second attempt, as a bare PKCS#1 RSAPublicKey. Input in neither format throws
                // from here to the caller.
                RsaPublicKeyStructure pkcs1 = RsaPublicKeyStructure.GetInstance(Asn1Object.FromByteArray(der));
                key = new RsaKeyParameters(false, pkcs1.Modulus, pkcs1.PublicExponent);
            }
            RSAParameters p = new RSAParameters();
            p.Modulus = ToBytes(key.Modulus);
            p.Exponent = ToBytes(key.Exponent);
            return p;
        }

        /// <summary>
        /// A private key as PKCS#8 ("PRIVATE KEY") or PKCS#1 ("RSA PRIVATE KEY").
        /// </summary>
        public static RSAParameters ConvertFromPemPrivateKey(string pemKey)
        {
            byte[] der = GetDer(pemKey);
            RsaPrivateCrtKeyParameters key;
            try
            {
                // PrivateKeyFactory reads PKCS#8. A PKCS#1 "RSA PRIVATE KEY" body, or a non-CRT
                // key, throws here and is retried as PKCS#1 below.
                key = (RsaPrivateCrtKeyParameters)PrivateKeyFactory.CreateKey(der);
            }
            catch (Exception)
            {
                RsaPrivateKeyStructure pkcs1 = RsaPrivateKeyStructure.GetInstance(Asn1Object.FromByteArray(der));
                key = new RsaPrivateCrtKeyParameters(pkcs1.Modulus, pkcs1.PublicExponent, pkcs1.PrivateExponent,
                    pkcs1.Prime1, pkcs1.Prime2, pkcs1.Exponent1, pkcs1.Exponent2, pkcs1.Coefficient);
            }
            // RSACryptoServiceProvider wants D as long as the modulus and the CRT parts half as
            // long.
            byte[] modulus = ToBytes(key.Modulus);
            // Rounds up for odd lengths. A 256-byte modulus gives 128; a 129-byte one gives 65.
            int half = (modulus.Length + 1) / 2;
            RSAParameters p = new RSAParameters();
            p.Modulus = modulus;
            p.Exponent = ToBytes(key.PublicExponent);
            // ToByteArrayUnsigned drops leading zero bytes, so D can come out short. For example,
            // 255 bytes are padded to 256 here.
            p.D = ToBytes(key.Exponent, modulus.Length);
            p.P = ToBytes(key.P, half);
            p.Q = ToBytes(key.Q, half);
            p.DP = ToBytes(key.DP, half);
            p.DQ = ToBytes(key.DQ, half);
            p.InverseQ = ToBytes(key.QInv, half);
            return p;
        }

        private static byte[] GetDer(string pemKey)
        {
            // Removes any "-----...-----" armour line, such as BEGIN/END markers of any label,
            // before whitespace is removed. Null input is treated as an empty string.
            string body = Regex.Replace(pemKey ?? "", "-----[^-]+-----", "");
            body = Regex.Replace(body, @"\s", "");
            return Convert.FromBase64String(body);
        }

        private static byte[] ToBytes(BigInteger value)
        {
            // Big-endian magnitude with no sign byte, which is the form RSAParameters expects.
            return value.ToByteArrayUnsigned();
        }

        private static byte[] ToBytes(BigInteger value, int length)
        {
            byte[] raw = value.ToByteArrayUnsigned();
            // Values already at or over the target length are returned unchanged and are never
            // truncated.
            if (raw.Length >= length)
            {
                return raw;
            }
            byte[] padded = new byte[length];
            Array.Copy(raw, 0, padded, length - raw.Length, raw.Length);
            return padded;
        }
    }
}
