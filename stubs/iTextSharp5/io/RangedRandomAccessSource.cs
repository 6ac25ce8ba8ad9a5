// Stands in for what iTextSharp 5's RandomAccessSourceFactory.CreateRanged built: the byte ranges
// (offset, length pairs, as in a signature's /ByteRange) of another source, read as one run.
using System;

namespace iTextSharp.text.io
{
    internal class RangedRandomAccessSource : IRandomAccessSource
    {
        private readonly IRandomAccessSource source;
        private readonly long[] ranges;
        private readonly long length;

        public RangedRandomAccessSource(IRandomAccessSource source, long[] ranges)
        {
            this.source = source;
            this.ranges = ranges;
            for (int i = 0; i + 1 < ranges.Length; i += 2)
            {
                length += ranges[i + 1];
            }
        }

        public long Length
        {
            get { return length; }
        }

        public int Get(long position, byte[] bytes, int off, int len)
        {
            if (position >= length)
            {
                return -1;
            }
            int total = 0;
            long start = 0;
            for (int i = 0; i + 1 < ranges.Length && len > 0; i += 2)
            {
                long rangeLength = ranges[i + 1];
                if (position < start + rangeLength)
                {
                    long inRange = position - start;
                    int want = (int)Math.Min(len, rangeLength - inRange);
                    int got = source.Get(ranges[i] + inRange, bytes, off, want);
                    if (got <= 0)
                    {
                        break;
                    }
                    total += got;
                    off += got;
                    len -= got;
                    position += got;
                    if (got < want)
                    {
                        break;
                    }
                }
                start += rangeLength;
            }
            return total == 0 ? -1 : total;
        }

        public void Close()
        {
            source.Close();
        }
    }
}
