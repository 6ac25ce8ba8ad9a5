/*
 * Reverses a 128-byte signature end to end and then splits it like the plain 128-byte handler, for
 * input whose whole byte order is flipped. The verifier tries it only after the plain form fails.
 */
using System;

using Org.BouncyCastle.Asn1;

using Org.BouncyCastle.Utilities;

using Org.BouncyCastle.Utilities.IO;

using System.Runtime.CompilerServices;


namespace iTextSharp.text.pdf.SM2
{
    public class SM2Digest128InverHandler : SM2DigestAHandler
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSupport(byte[] digest)
        {
            return digest.Length == 128;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] doHandle(byte[] _signData)
        {
            try
            {
                byte[] signdata = new byte[128];
                for (int i = 127; i >= 0; i--)
                {
                    // j is 127 - i, so input byte 127 lands at 0 and byte 0 lands at 127.
                    int j = Math.Abs(i - 127);
                    signdata[j] = _signData[i];
                }
                int count = 0;
                for (int i = 0; i < 32; i++)
                {
                    byte b = signdata[i];
                    if (b == 0)
                    {
                        count++;
                    }
                }
                byte[] signData2 = new byte[64];
                // If the first 32 bytes of the reversed array are all zero, each value sits in the
                // upper half of its 64-byte field, so bytes 32–63 and 96–127 are kept.
                if (count == 32)
                {
                    Array.Copy(signdata, 32, signData2, 0, 32);
                    Array.Copy(signdata, 96, signData2, 32, 32);
                }
                else
                {
                    Array.Copy(signdata, 0, signData2, 0, 32);
                    Array.Copy(signdata, 64, signData2, 32, 32);
                }
                return signData2;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
