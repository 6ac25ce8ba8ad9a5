// Stands in for iTextSharp 5's iTextSharp.text.io.IRandomAccessSource (the LGPL port has no
// iTextSharp.text.io namespace): bytes read by absolute position.
namespace iTextSharp.text.io
{
    public interface IRandomAccessSource
    {
        long Length { get; }

        // Copies up to len bytes from position into bytes at off; returns the count, or -1 at the end.
        int Get(long position, byte[] bytes, int off, int len);

        void Close();
    }
}
