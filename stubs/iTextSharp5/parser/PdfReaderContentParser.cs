// Stands in for iTextSharp 5's iTextSharp.text.pdf.parser.PdfReaderContentParser, which the LGPL
// port lacks: runs a page of a reader through PdfContentStreamProcessor.
namespace iTextSharp.text.pdf.parser
{
    public class PdfReaderContentParser
    {
        private readonly PdfReader reader;

        public PdfReaderContentParser(PdfReader reader)
        {
            this.reader = reader;
        }

        public E ProcessContent<E>(int pageNumber, E renderListener) where E : IRenderListener
        {
            PdfDictionary pageDic = reader.GetPageN(pageNumber);
            PdfDictionary resourcesDic = pageDic.GetAsDict(PdfName.Resources);
            PdfContentStreamProcessor processor = new PdfContentStreamProcessor(renderListener);
            processor.ProcessContent(ContentByteUtils.GetContentBytesForPage(reader, pageNumber), resourcesDic);
            return renderListener;
        }
    }
}
