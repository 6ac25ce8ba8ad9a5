// Stands in for the source iTextSharp 5's RandomAccessFileOrArray.CreateSourceView() returned: a
// private view (its own file pointer) of the port's RandomAccessFileOrArray.
using iTextSharp.text.pdf;

namespace iTextSharp.text.io
{
    internal class RandomAccessFileOrArraySource : IRandomAccessSource
    {
        private readonly RandomAccessFileOrArray file;

        public RandomAccessFileOrArraySource(RandomAccessFileOrArray source)
        {
            file = new RandomAccessFileOrArray(source);
            file.ReOpen();
        }

        public long Length
        {
            get { return file.Length; }
        }

        public int Get(long position, byte[] bytes, int off, int len)
        {
            if (position >= file.Length)
            {
                return -1;
            }
            file.Seek(position);
            return file.Read(bytes, off, len);
        }

        public void Close()
        {
            file.Close();
        }
    }
}
