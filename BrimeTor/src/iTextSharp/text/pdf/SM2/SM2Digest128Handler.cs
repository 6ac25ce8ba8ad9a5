/*
 * Turns a 128-byte signature, with r and s each in a 64-byte field, into a 64-byte r||s. When the
 * first 32 bytes are all zero, r and s are read from bytes 32–63 and 96–127; otherwise they come
 * from bytes 0–31 and 64–95.
 */
using System;

using System.Runtime.CompilerServices;
namespace iTextSharp.text.pdf.SM2
{
    public class SM2Digest128Handler : SM2DigestAHandler
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSupport(byte[] digest)
        {
            return digest.Length == 128;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] doHandle(byte[] signData)
        {
            try
            {
                // Counts the zero bytes in the first 32; only a count of exactly 32 selects the
                // right-aligned halves.
                int count = 0;
                for (int i = 0; i < 32; i++)
                {
                    byte b = signData[i];
                    if (b == 0)
                    {
                        count++;
                    }
                }
                byte[] sign = new byte[64];
                if (count == 32)
                {
                    Array.Copy(signData, 32, sign, 0, 32);
                    Array.Copy(signData, 96, sign, 32, 32);
                }
                else
                {
                    Array.Copy(signData, 0, sign, 0, 32);
                    Array.Copy(signData, 64, sign, 32, 32);
                }
                return sign;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
