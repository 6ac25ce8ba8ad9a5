// Stands in for iTextSharp 5's iTextSharp.text.pdf.parser.ImageRenderInfo, which the LGPL port
// lacks: one image drawn by a content stream. The image is decoded only when GetImage is called.
using System;

namespace iTextSharp.text.pdf.parser
{
    public class ImageRenderInfo
    {
        private readonly Func<PdfImageObject> source;
        private PdfImageObject image;

        internal ImageRenderInfo(Func<PdfImageObject> source)
        {
            this.source = source;
        }

        public PdfImageObject GetImage()
        {
            if (image == null)
            {
                image = source();
            }
            return image;
        }
    }
}
