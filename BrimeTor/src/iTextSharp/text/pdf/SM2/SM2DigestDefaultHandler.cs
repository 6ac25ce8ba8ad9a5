/*
 * Accepts signatures of 64 to 69 bytes and keeps only their last 64, treating any earlier bytes as
 * a prefix. A 64-byte input comes back as the same array, and a 66-byte one is copied from offset
 * 2.
 */
using System;

namespace iTextSharp.text.pdf.SM2
{
    public class SM2DigestDefaultHandler : SM2DigestAHandler
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsSupport(byte[] digest)
        {
            return digest.Length >= 64 && digest.Length < 70;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public byte[] doHandle(byte[] signData)
        {
            byte[] signdata = new byte[64];
            if (signData.Length == 64)
            {
                return signData;
            }
            else if (signData.Length > 64)
            {
                int sublength = signData.Length - 64;
                Array.Copy(signData, sublength, signdata, 0, 64);
                return signdata;
            }
            return signData;
        }
    }
}
