/*
 * Decodes signatures of 70 to 72 bytes that hold a DER SEQUENCE of two INTEGERs r and s, possibly
 * behind one or two leading bytes. doHandle finds the 0x30 tag at offset 0, 1 or 2, cuts off what
 * comes before it and passes the rest to DecodeDerSignature, which yields a 64-byte r||s.
 */
using System;

using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Utilities.IO;

using System.Runtime.CompilerServices;



namespace iTextSharp.text.pdf.SM2
{
    public class SM2Digest70Handler : SM2DigestAHandler
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSupport(byte[] digest)
        {
            try
            {
                // A 2-byte SEQUENCE header plus two INTEGERs of 2+32 or 2+33 bytes gives 70, 71 or
                // 72 bytes. The 33-byte form carries a 00 sign byte when the top bit of the value
                // is set.
                if (digest.Length == 70 || digest.Length == 71 || digest.Length == 72)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] DecodeSequence(byte[] signature)
        {

            Asn1Sequence seq = Asn1Sequence.GetInstance(signature);

            DerInteger intR = (DerInteger)seq[0];
            DerInteger intS = (DerInteger)seq[1];//BigInteger
            byte[] prefixR = BigIntegers.AsUnsignedByteArray(32, intR.PositiveValue);
            byte[] prefixS = BigIntegers.AsUnsignedByteArray(32, intS.PositiveValue);
            byte[] signData = Arrays.Concatenate(prefixR, prefixS);
            return signData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] DecodeDerSignature(byte[] _sign)
        {
            try
            {
                Asn1InputStream aInputStream = new Asn1InputStream(_sign);
                Asn1Sequence seq = (Asn1Sequence)aInputStream.ReadObject();
                DerInteger intR = (DerInteger)seq[0];
                DerInteger intS = (DerInteger)seq[1];//BigInteger

                // AsUnsignedByteArray drops any sign byte and left-pads to 32 bytes, so r and s
                // each fill exactly 32 bytes of the result.
                byte[] prefixR = BigIntegers.AsUnsignedByteArray(32, intR.PositiveValue);
                byte[] prefixS = BigIntegers.AsUnsignedByteArray(32, intS.PositiveValue);
                byte[] signData = Arrays.Concatenate(prefixR, prefixS);
                aInputStream.Close();
                return signData;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] doHandle(byte[] signData)
        {
            if (signData[0] == 0x30)
            {
                return DecodeDerSignature(signData);
            }
            else if (signData[1] == 0x30)
            {
                byte[] der = new byte[signData.Length - 1];
                Array.Copy(signData, 1, der, 0, der.Length);
                return DecodeDerSignature(der);
            }
            else if (signData[2] == 0x30)
            {
                byte[] der = new byte[signData.Length - 2];
                Array.Copy(signData, 2, der, 0, der.Length);
                return DecodeDerSignature(der);
            }
            // With no 0x30 in the first three bytes, the input is returned as it is, still 70–72
            // bytes long, and handed to the verifier unchanged.
            return signData;
        }
    }
}
