// Stands in for iTextSharp 5's iTextSharp.text.pdf.parser.ContentByteUtils, which the LGPL port
// lacks: the decoded bytes of a page's or a form's content. The bytes given out for a page are
// remembered with their reader and page, so PdfContentStreamProcessor can read that page's text
// through PdfPig.
using System.IO;

namespace iTextSharp.text.pdf.parser
{
    public static class ContentByteUtils
    {
        public static byte[] GetContentBytesFromContentObject(PdfObject contentObject)
        {
            if (contentObject == null)
            {
                return new byte[0];
            }
            if (contentObject is PdfIndirectReference)
            {
                return GetContentBytesFromContentObject(PdfReader.GetPdfObject(contentObject));
            }
            if (contentObject.IsStream())
            {
                return PdfReader.GetStreamBytes((PrStream)contentObject);
            }
            if (contentObject.IsArray())
            {
                // The streams of a content array are joined with a space between them.
                MemoryStream all = new MemoryStream();
                PdfArray array = (PdfArray)contentObject;
                for (int i = 0; i < array.Size; i++)
                {
                    byte[] part = GetContentBytesFromContentObject(array[i]);
                    all.Write(part, 0, part.Length);
                    all.WriteByte((byte)' ');
                }
                return all.ToArray();
            }
            PdfObject direct = PdfReader.GetPdfObject(contentObject);
            if (direct != null && direct != contentObject)
            {
                return GetContentBytesFromContentObject(direct);
            }
            throw new System.InvalidOperationException("Unable to handle content of type " + contentObject.GetType());
        }

        public static byte[] GetContentBytesForPage(PdfReader reader, int pageNum)
        {
            PdfDictionary pageDictionary = reader.GetPageN(pageNum);
            PdfObject contentObject = pageDictionary.Get(PdfName.Contents);
            byte[] bytes = contentObject == null ? new byte[0] : GetContentBytesFromContentObject(contentObject);
            PdfPigPages.RememberPageBytes(bytes, reader, pageNum);
            return bytes;
        }
    }
}
