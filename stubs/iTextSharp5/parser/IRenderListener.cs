// Stands in for iTextSharp 5's iTextSharp.text.pdf.parser.IRenderListener, which the LGPL port
// iTextSharp.LGPLv2.Core lacks (it has no content parser). PdfContentStreamProcessor calls it.
namespace iTextSharp.text.pdf.parser
{
    public interface IRenderListener
    {
        void BeginTextBlock();

        void RenderText(TextRenderInfo renderInfo);

        void EndTextBlock();

        void RenderImage(ImageRenderInfo renderInfo);
    }
}
