/*
 * Captures a PDF image through iTextSharp's content parser: each RenderImage callback overwrites
 * the public image field, so after parsing it holds the last image seen, while the text callbacks
 * do nothing.
 */
using iTextSharp.text.pdf.parser;
using System;

namespace BrimeTor.Token
{
    class ImageRenderListener : IRenderListener
    {
        public PdfImageObject image;

        public void BeginTextBlock() {}

        public void EndTextBlock() {}

        public void RenderImage(ImageRenderInfo renderInfo)
        {
            try
            {
                image = renderInfo.GetImage();
            }
            catch (Exception e)
            {
                throw new Exception("can't get image from pdf ", e);
            }
        }

        public void RenderText(TextRenderInfo renderInfo)
        {
        }
    }
}
