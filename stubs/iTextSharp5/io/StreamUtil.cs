// Stands in for iTextSharp 5's iTextSharp.text.io.StreamUtil (missing from the LGPL port): the
// resource search list for fonts/CMaps is kept by the port's BaseFont, so this hands on to it.
using iTextSharp.text.pdf;

namespace iTextSharp.text.io
{
    public static class StreamUtil
    {
        // obj: an Assembly, or the path of an assembly or folder holding font resources.
        public static void AddToResourceSearch(object obj)
        {
            BaseFont.AddToResourceSearch(obj);
        }
    }
}
