// Part of the iTextSharp 5 parser stand-in (iTextSharp.text.pdf.parser): hands a PdfReader's pages
// to PdfPig 0.1.16, which reads their text with positions and their images. PdfPig's document is
// also called PdfDocument (so is the port's), hence the qualified names. One PdfPig document is
// kept per reader while the reader lives.
using System.Runtime.CompilerServices;
using System.Text;
using TransformationMatrix = UglyToad.PdfPig.Core.TransformationMatrix;
using PigDocument = UglyToad.PdfPig.PdfDocument;
using PigPage = UglyToad.PdfPig.Content.Page;

namespace iTextSharp.text.pdf.parser
{
    internal static class PdfPigPages
    {
        private sealed class PageOf
        {
            internal PdfReader Reader;
            internal int Page;
        }

        private static readonly ConditionalWeakTable<byte[], PageOf> pageBytes = new ConditionalWeakTable<byte[], PageOf>();
        private static readonly ConditionalWeakTable<PdfReader, PigDocument> documents = new ConditionalWeakTable<PdfReader, PigDocument>();

        internal static void RememberPageBytes(byte[] bytes, PdfReader reader, int page)
        {
            pageBytes.Remove(bytes);
            pageBytes.Add(bytes, new PageOf { Reader = reader, Page = page });
        }

        internal static bool TryGetPageOf(byte[] bytes, out PdfReader reader, out int page)
        {
            PageOf of;
            if (bytes != null && pageBytes.TryGetValue(bytes, out of))
            {
                reader = of.Reader;
                page = of.Page;
                return true;
            }
            reader = null;
            page = 0;
            return false;
        }

        internal static PigPage GetPage(PdfReader reader, int page)
        {
            PigDocument document;
            lock (documents)
            {
                if (!documents.TryGetValue(reader, out document))
                {
                    document = Open(reader);
                    documents.Add(reader, document);
                }
            }
            return document.GetPage(page);
        }

        /// <summary>
        /// Takes PdfPig's positions back to the page's user space (iTextSharp 5's): PdfPig moves the crop
        /// box's corner to 0,0 and then turns the page by its /Rotate.
        /// </summary>
        internal static TransformationMatrix ToUserSpace(PigPage page)
        {
            UglyToad.PdfPig.Core.PdfRectangle crop = page.CropBox.Bounds;
            int rotation = page.Rotation.Value;
            double tx = rotation == 180 ? crop.Width : rotation == 270 ? crop.Height : 0;
            double ty = rotation == 90 ? crop.Width : rotation == 180 ? crop.Height : 0;
            return TransformationMatrix.GetTranslationMatrix(-crop.Left, -crop.Bottom)
                .Multiply(TransformationMatrix.GetRotationMatrix(-rotation))
                .Multiply(TransformationMatrix.GetTranslationMatrix(tx, ty)).Inverse();
        }

        private static PigDocument Open(PdfReader reader)
        {
            byte[] file;
            RandomAccessFileOrArray raf = reader.SafeFile;
            try
            {
                raf.ReOpen();
                raf.Seek(0);
                file = new byte[raf.Length];
                raf.ReadFully(file);
            }
            finally
            {
                try
                {
                    raf.Close();
                }
                catch
                {
                }
            }
            UglyToad.PdfPig.ParsingOptions options = new UglyToad.PdfPig.ParsingOptions { UseLenientParsing = true, SkipMissingFonts = true };
            if (reader.IsEncrypted())
            {
                // A reader opened with the owner password can tell the user password PdfPig needs.
                byte[] user = null;
                try
                {
                    user = reader.ComputeUserPassword();
                }
                catch
                {
                }
                options.Password = user == null ? "" : Encoding.GetEncoding(28591).GetString(user);
            }
            return PigDocument.Open(file, options);
        }
    }
}
