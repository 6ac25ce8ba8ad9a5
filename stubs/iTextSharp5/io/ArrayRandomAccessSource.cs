// Stands in for iTextSharp 5's ArrayRandomAccessSource: a byte array read by position.
using System;

namespace iTextSharp.text.io
{
    internal class ArrayRandomAccessSource : IRandomAccessSource
    {
        private readonly byte[] array;

        public ArrayRandomAccessSource(byte[] array)
        {
            this.array = array;
        }

        public long Length
        {
            get { return array.Length; }
        }

        public int Get(long position, byte[] bytes, int off, int len)
        {
            if (position >= array.Length)
            {
                return -1;
            }
            int n = (int)Math.Min(len, array.Length - position);
            Array.Copy(array, position, bytes, off, n);
            return n;
        }

        public void Close()
        {
        }
    }
}
