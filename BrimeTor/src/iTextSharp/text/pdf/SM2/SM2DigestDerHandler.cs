/*
 * Recognizes a DER-encoded signature, a SEQUENCE of INTEGERs r and s, and decodes it into a
 * 64-byte r||s with each value left-padded to 32 unsigned bytes. It is the first handler the
 * verifier consults.
 */
using System;


using Org.BouncyCastle.Asn1;

using Org.BouncyCastle.Utilities;

using Org.BouncyCastle.Utilities.IO;

using System.Runtime.CompilerServices;


namespace iTextSharp.text.pdf.SM2
{
    public class SM2DigestDerHandler : SM2DigestAHandler
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSupport(byte[] digest)
        {
            try
            {
                // Support needs more than 64 bytes, a leading 0x30 tag and a successful parse as a
                // sequence. Any parse or cast failure returns false, so in the verifier doHandle
                // runs only on input that parsed.
                if (digest.Length > 64 && digest[0] == 0x30)
                {
                    Asn1InputStream aInputStream = new Asn1InputStream(digest);
                    Asn1Sequence seq = (Asn1Sequence)aInputStream.ReadObject();
                    aInputStream.Close();
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] doHandle(byte[] signData)
        {
            try
            {
                Asn1InputStream aInputStream = new Asn1InputStream(signData);
                Asn1Sequence seq = (Asn1Sequence)aInputStream.ReadObject();
                DerInteger intR = (DerInteger)seq[0];
                DerInteger intS = (DerInteger)seq[1];//BigInteger
                // PositiveValue gives the unsigned value, and the 32-byte form pads shorter values
                // with leading zeros; for example, a 31-byte r gains one 00.
                byte[] prefixR = BigIntegers.AsUnsignedByteArray(32, intR.PositiveValue);
                byte[] prefixS = BigIntegers.AsUnsignedByteArray(32, intS.PositiveValue);
                byte[] newsign = Arrays.Concatenate(prefixR, prefixS);
                aInputStream.Close();
                return newsign;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
