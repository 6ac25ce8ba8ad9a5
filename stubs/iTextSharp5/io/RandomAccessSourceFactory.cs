// Stands in for iTextSharp 5's iTextSharp.text.io.RandomAccessSourceFactory (missing from the LGPL
// port), with the one member the code calls.
namespace iTextSharp.text.io
{
    public class RandomAccessSourceFactory
    {
        // A source that reads the given (offset, length) pairs of source one after another.
        public IRandomAccessSource CreateRanged(IRandomAccessSource source, long[] ranges)
        {
            return new RangedRandomAccessSource(source, ranges);
        }
    }
}
