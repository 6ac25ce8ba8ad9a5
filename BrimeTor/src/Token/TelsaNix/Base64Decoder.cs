using System;
using System.IO;

namespace BrimeTor.Token.TelsaNix
{
    /// <summary>
    /// Base64 decoding with a replaceable alphabet: the Kinggrid stamp data is Base64 written
    /// with the stamp's own 64-letter table. Letters outside the table (line breaks, padding)
    /// are skipped.
    /// </summary>
    public class Base64Decoder
    {
        private const string StandardTable = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";

        private int[] values;

        public Base64Decoder()
        {
            SetMTable(StandardTable);
        }

        /// <summary>
        /// Sets the alphabet: its first 64 letters stand for the values 0 to 63.
        /// </summary>
        public void SetMTable(string mTable)
        {
            if (mTable == null || mTable.Length < 64)
            {
                throw new ArgumentException("The table needs 64 letters.");
            }
            values = new int[char.MaxValue + 1];
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = -1;
            }
            for (int i = 0; i < 64; i++)
            {
                values[mTable[i]] = i;
            }
        }

        public byte[] GetDecoded(string cipher)
        {
            MemoryStream output = new MemoryStream();
            int buffer = 0;
            int bits = 0;
            foreach (char c in cipher ?? "")
            {
                int v = values[c];
                if (v < 0)
                {
                    continue;
                }
                buffer = (buffer << 6) | v;
                bits += 6;
                if (bits >= 8)
                {
                    bits -= 8;
                    output.WriteByte((byte)(buffer >> bits));
                    buffer &= (1 << bits) - 1;
                }
            }
            return output.ToArray();
        }
    }
}
