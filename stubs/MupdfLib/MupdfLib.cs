// Stand-in for MupdfLib, the native MuPDF wrapper the renderer (PDFRenderer, PdfParseHelper,
// AuthenticatePassWordUtil, TrustWebPdfUtil, PageView) called; the wrapper DLL is not in the repo.
// It holds one open document at a time, as the wrapper did, and hands the work to Docnet.Core 2.6.0
// (PDFium): page count and sizes, password check, text for the copy tool. Docnet has no outline
// API, so PrintOutlineToXml reads the bookmarks through PDFium's own FPDFBookmark_* exports of the
// same "pdfium" library, and Pixels draws the page images with their annotations through them too. Under Mono "pdfium" needs a dllmap to the
// pdfium.so of the machine's architecture, for Docnet.Core.dll and for this assembly.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using Docnet.Core;
using Docnet.Core.Exceptions;
using Docnet.Core.Models;
using Docnet.Core.Readers;

namespace BrimeTor.Util
{
    public static class MupdfLib
    {
        // PDFium's FPDF_ERR_PASSWORD: the document is encrypted and the password is missing or wrong.
        private const uint ERR_PASSWORD = 4;
        // PDFium's FPDF_ANNOT render flag and FPDFBitmap_BGRA format.
        private const int FPDF_ANNOT = 1;
        private const int FPDFBitmap_BGRA = 4;

        private static readonly object sync = new object();

        private static byte[] docBytes;
        private static string docPassword;
        private static bool docInit;
        private static bool docNeedsPassword;
        private static IDocReader pointReader;      // scale 1: sizes in PDF points
        private static IDocReader scaledReader;     // the scale of the last render
        private static double scaledFactor;

        private static IntPtr samples = IntPtr.Zero;
        private static ImageSize imageSize;

        // text copy: points picked on one page, in pixels at the page's dpi
        private static readonly List<Point> copyPoints = new List<Point>();
        private static int copyPage;
        private static float copyDpi;

        /// <summary>1 when a document has been handed in (by file or buffer), else 0.</summary>
        public static int IsPdfFileInit()
        {
            lock (sync)
            {
                return docInit ? 1 : 0;
            }
        }

        /// <summary>
        /// Opens the file as the current document. A document that needs a password still counts as
        /// initialised (PdfNeedPassword then answers 1); any other load failure throws. Pages are
        /// rendered at the dpi each InitImageSize asks for, so dpi is not kept.
        /// </summary>
        public static void InitPdfFile(string fileName, string password, float dpi)
        {
            byte[] data = File.ReadAllBytes(fileName);
            lock (sync)
            {
                Load(data, password);
            }
        }

        /// <summary>Opens a document held in memory as the current document.</summary>
        public static void InitBuffData(byte[] data, int length)
        {
            byte[] copy = new byte[length];
            Array.Copy(data, copy, length);
            lock (sync)
            {
                Load(copy, null);
            }
        }

        public static void FreePdfFile()
        {
            lock (sync)
            {
                CloseReaders();
                FreeSamples();
                docBytes = null;
                docPassword = null;
                docInit = false;
                docNeedsPassword = false;
                copyPoints.Clear();
            }
        }

        /// <summary>1 when the current document cannot be read without a (right) password.</summary>
        public static int PdfNeedPassword()
        {
            lock (sync)
            {
                return docNeedsPassword ? 1 : 0;
            }
        }

        /// <summary>1 when the password opens the current document (it is then kept), else 0.</summary>
        public static int IsPassWordOK(string password)
        {
            lock (sync)
            {
                if (docBytes == null)
                {
                    return 0;
                }
                Load(docBytes, password);
                return docNeedsPassword ? 0 : 1;
            }
        }

        public static int GetPageCount()
        {
            lock (sync)
            {
                return PointReader().GetPageCount();
            }
        }

        /// <summary>Box of a page (0-based) in PDF points; throws for a page the document lacks.</summary>
        public static RectF GetPageSize(int pageIndex)
        {
            lock (sync)
            {
                using (IPageReader page = PointReader().GetPageReader(pageIndex))
                {
                    RectF rect = new RectF();
                    rect.Right = page.GetPageWidth();
                    rect.Bottom = page.GetPageHeight();
                    return rect;
                }
            }
        }

        /// <summary>
        /// Renders a page (1-based) at the dpi into the sample buffer GetSamples returns: RGBx, 4
        /// bytes a pixel, rows packed, GetImageSize() pixels.
        /// </summary>
        public static void InitImageSize(int pageNumber, float dpi)
        {
            lock (sync)
            {
                int width, height;
                byte[] rgbx = Render(pageNumber - 1, dpi, out width, out height);
                FreeSamples();
                samples = Marshal.AllocHGlobal(rgbx.Length);
                Marshal.Copy(rgbx, 0, samples, rgbx.Length);
                imageSize.Width = width;
                imageSize.Height = height;
            }
        }

        public static ImageSize GetImageSize()
        {
            lock (sync)
            {
                return imageSize;
            }
        }

        public static IntPtr GetSamples()
        {
            lock (sync)
            {
                return samples;
            }
        }

        /// <summary>
        /// Writes the outline of the current document to the file as a toc element whose outline
        /// children carry title and page (1-based; 0 when the entry points nowhere), nested as in
        /// the document. A document without bookmarks gives an empty toc.
        /// </summary>
        public static void PrintOutlineToXml(string xmlPath)
        {
            lock (sync)
            {
                PointReader();
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.OmitXmlDeclaration = true;
                settings.Indent = true;
                settings.Encoding = new UTF8Encoding(false);
                settings.ConformanceLevel = ConformanceLevel.Fragment;
                GCHandle pin = GCHandle.Alloc(docBytes, GCHandleType.Pinned);
                IntPtr doc = IntPtr.Zero;
                try
                {
                    doc = FPDF_LoadMemDocument(pin.AddrOfPinnedObject(), docBytes.Length, docPassword);
                    if (doc == IntPtr.Zero)
                    {
                        throw new IOException("pdfium cannot read the document, error " + FPDF_GetLastError());
                    }
                    using (XmlWriter writer = XmlWriter.Create(xmlPath, settings))
                    {
                        writer.WriteStartElement("toc");
                        WriteOutline(writer, doc, FPDFBookmark_GetFirstChild(doc, IntPtr.Zero), 0);
                        writer.WriteEndElement();
                    }
                }
                finally
                {
                    if (doc != IntPtr.Zero)
                    {
                        FPDF_CloseDocument(doc);
                    }
                    pin.Free();
                }
            }
        }

        /// <summary>Renders a page (1-based) of a PDF file at the dpi and saves it as PNG.</summary>
        public static void WriteToPng(string pdfFile, int pageNumber, int dpi, string pngPath)
        {
            byte[] data = File.ReadAllBytes(pdfFile);
            lock (sync)
            {
                using (IDocReader reader = DocLib.Instance.GetDocReader(data, new PageDimensions(dpi / 72.0)))
                using (IPageReader page = reader.GetPageReader(pageNumber - 1))
                {
                    int width, height;
                    byte[] rgbx = Pixels(page, data, null, pageNumber - 1, out width, out height);
                    using (Bitmap bitmap = ToBitmap(rgbx, width, height))
                    {
                        bitmap.Save(pngPath, System.Drawing.Imaging.ImageFormat.Png);
                    }
                }
            }
        }

        /// <summary>
        /// Text copy: picks a point (pixels at dpi) on a page (1-based). The first point after
        /// ResetIndex(0) starts the selection, later points move its other corner.
        /// </summary>
        public static void HandleMouse(int x, int y, int button, int state, int page, float dpi)
        {
            lock (sync)
            {
                if (page != copyPage || dpi != copyDpi)
                {
                    copyPoints.Clear();
                    copyPage = page;
                    copyDpi = dpi;
                }
                copyPoints.Add(new Point(x, y));
            }
        }

        /// <summary>Keeps only the first index points of the selection (0 starts a new one).</summary>
        public static void ResetIndex(int index)
        {
            lock (sync)
            {
                if (index < copyPoints.Count)
                {
                    copyPoints.RemoveRange(index, copyPoints.Count - index);
                }
            }
        }

        /// <summary>Puts the text inside the selected box on the clipboard.</summary>
        public static void SaveCopyBuff()
        {
            string text;
            lock (sync)
            {
                if (copyPoints.Count == 0 || docBytes == null)
                {
                    return;
                }
                Point a = copyPoints[0];
                Point b = copyPoints[copyPoints.Count - 1];
                Rectangle box = Rectangle.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X) + 1, Math.Max(a.Y, b.Y) + 1);
                StringBuilder sb = new StringBuilder();
                using (IPageReader page = ScaledReader(copyDpi / 72.0).GetPageReader(copyPage - 1))
                {
                    foreach (Character c in page.GetCharacters())
                    {
                        Rectangle cb = Rectangle.FromLTRB(c.Box.Left, c.Box.Top, c.Box.Right, c.Box.Bottom);
                        if (box.IntersectsWith(cb) || box.Contains(cb.Location))
                        {
                            sb.Append(c.Char);
                        }
                    }
                }
                text = sb.ToString();
            }
            if (text.Length > 0)
            {
                Clipboard.SetText(text);
            }
        }

        private static void Load(byte[] data, string password)
        {
            CloseReaders();
            FreeSamples();
            docBytes = data;
            docPassword = string.IsNullOrEmpty(password) ? null : password;
            docInit = true;
            docNeedsPassword = false;
            try
            {
                PointReader();
            }
            catch (DocnetLoadDocumentException ex)
            {
                if (ex.ErrorCode != ERR_PASSWORD)
                {
                    FreePdfFile();
                    throw;
                }
                docNeedsPassword = true;
            }
        }

        private static IDocReader Open(double scale)
        {
            if (!docInit)
            {
                throw new InvalidOperationException("no PDF document is open");
            }
            PageDimensions dims = new PageDimensions(scale);
            return docPassword == null
                ? DocLib.Instance.GetDocReader(docBytes, dims)
                : DocLib.Instance.GetDocReader(docBytes, docPassword, dims);
        }

        private static IDocReader PointReader()
        {
            if (pointReader == null)
            {
                pointReader = Open(1.0);
            }
            return pointReader;
        }

        private static IDocReader ScaledReader(double scale)
        {
            if (scaledReader == null || scaledFactor != scale)
            {
                if (scaledReader != null)
                {
                    scaledReader.Dispose();
                    scaledReader = null;
                }
                scaledReader = Open(scale);
                scaledFactor = scale;
            }
            return scaledReader;
        }

        private static void CloseReaders()
        {
            if (pointReader != null)
            {
                pointReader.Dispose();
                pointReader = null;
            }
            if (scaledReader != null)
            {
                scaledReader.Dispose();
                scaledReader = null;
            }
        }

        private static void FreeSamples()
        {
            if (samples != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(samples);
                samples = IntPtr.Zero;
            }
            imageSize = new ImageSize();
        }

        /// <summary>Page pixels at the dpi as RGBx (4 bytes a pixel, rows packed), on white.</summary>
        private static byte[] Render(int pageIndex, float dpi, out int width, out int height)
        {
            using (IPageReader page = ScaledReader(dpi / 72.0).GetPageReader(pageIndex))
            {
                return Pixels(page, docBytes, docPassword, pageIndex, out width, out height);
            }
        }

        /// <summary>
        /// PDFium draws the page (0-based) of the data with its annotations and its form fields (a
        /// signature's seal is its field's appearance), as MuPDF draws them, in BGRA on a transparent
        /// background: each pixel is laid over white and its bytes are put in R, G, B order. Docnet's
        /// RenderFlags.RenderAnnotations hands PDFium a managed FPDF_FORMFILLINFO, whose address PDFium
        /// keeps; once Mono's GC has moved it, closing the document calls through the stale copy
        /// (SIGSEGV in FPDF_ExitFormFillEnvironment). So the page is drawn here, the info pinned.
        /// </summary>
        private static byte[] Pixels(IPageReader page, byte[] data, string password, int pageIndex, out int width, out int height)
        {
            width = page.GetPageWidth();
            height = page.GetPageHeight();
            byte[] pixels = new byte[width * height * 4];
            int[] formInfo = new int[64]; // FPDF_FORMFILLINFO version 1, no callbacks
            formInfo[0] = 1;
            GCHandle[] pins = { GCHandle.Alloc(data, GCHandleType.Pinned), GCHandle.Alloc(pixels, GCHandleType.Pinned), GCHandle.Alloc(formInfo, GCHandleType.Pinned) };
            IntPtr doc = FPDF_LoadMemDocument(pins[0].AddrOfPinnedObject(), data.Length, password);
            IntPtr form = FPDFDOC_InitFormFillEnvironment(doc, pins[2].AddrOfPinnedObject());
            IntPtr pdfPage = FPDF_LoadPage(doc, pageIndex);
            IntPtr bitmap = FPDFBitmap_CreateEx(width, height, FPDFBitmap_BGRA, pins[1].AddrOfPinnedObject(), width * 4);
            FPDF_RenderPageBitmap(bitmap, pdfPage, 0, 0, width, height, 0, FPDF_ANNOT);
            FPDF_FFLDraw(form, bitmap, pdfPage, 0, 0, width, height, 0, FPDF_ANNOT);
            FPDFBitmap_Destroy(bitmap);
            FPDF_ClosePage(pdfPage);
            FPDFDOC_ExitFormFillEnvironment(form);
            FPDF_CloseDocument(doc);
            foreach (GCHandle pin in pins)
            {
                pin.Free();
            }
            for (int i = 0; i + 3 < pixels.Length; i += 4)
            {
                int alpha = pixels[i + 3];
                int white = 255 * (255 - alpha) + 127;
                byte blue = (byte)((pixels[i] * alpha + white) / 255);
                pixels[i + 1] = (byte)((pixels[i + 1] * alpha + white) / 255);
                pixels[i] = (byte)((pixels[i + 2] * alpha + white) / 255);
                pixels[i + 2] = blue;
                pixels[i + 3] = 255;
            }
            return pixels;
        }

        private static Bitmap ToBitmap(byte[] rgbx, int width, int height)
        {
            Bitmap bitmap = new Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            System.Drawing.Imaging.BitmapData data = bitmap.LockBits(new Rectangle(0, 0, width, height), System.Drawing.Imaging.ImageLockMode.WriteOnly, bitmap.PixelFormat);
            byte[] row = new byte[width * 3];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int from = (y * width + x) * 4;
                    row[x * 3] = rgbx[from + 2];
                    row[x * 3 + 1] = rgbx[from + 1];
                    row[x * 3 + 2] = rgbx[from];
                }
                Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
            }
            bitmap.UnlockBits(data);
            return bitmap;
        }

        private static void WriteOutline(XmlWriter writer, IntPtr doc, IntPtr bookmark, int depth)
        {
            // The depth limit guards against outlines whose entries point back at their parents.
            while (bookmark != IntPtr.Zero && depth < 64)
            {
                writer.WriteStartElement("outline");
                writer.WriteAttributeString("title", BookmarkTitle(bookmark));
                writer.WriteAttributeString("page", (BookmarkPage(doc, bookmark) + 1).ToString());
                WriteOutline(writer, doc, FPDFBookmark_GetFirstChild(doc, bookmark), depth + 1);
                writer.WriteEndElement();
                bookmark = FPDFBookmark_GetNextSibling(doc, bookmark);
            }
        }

        private static string BookmarkTitle(IntPtr bookmark)
        {
            uint size = FPDFBookmark_GetTitle(bookmark, null, 0);
            if (size <= 2)
            {
                return string.Empty;
            }
            byte[] buffer = new byte[size];
            FPDFBookmark_GetTitle(bookmark, buffer, size);
            // UTF-16LE with a two-byte terminator
            return Encoding.Unicode.GetString(buffer, 0, (int)size - 2);
        }

        /// <summary>0-based page the bookmark points at, -1 when it points nowhere in the document.</summary>
        private static int BookmarkPage(IntPtr doc, IntPtr bookmark)
        {
            IntPtr dest = FPDFBookmark_GetDest(doc, bookmark);
            if (dest == IntPtr.Zero)
            {
                IntPtr action = FPDFBookmark_GetAction(bookmark);
                if (action != IntPtr.Zero)
                {
                    dest = FPDFAction_GetDest(doc, action);
                }
            }
            return dest == IntPtr.Zero ? -1 : FPDFDest_GetDestPageIndex(doc, dest);
        }

        // PDFium exports (public/fpdfview.h, fpdf_doc.h). "unsigned long" lengths are passed as
        // 64 bits, the size of that type on Linux.
        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr FPDF_LoadMemDocument(IntPtr data, int size, [MarshalAs(UnmanagedType.LPStr)] string password);

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FPDF_CloseDocument(IntPtr doc);

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint FPDF_GetLastError();

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr FPDFDOC_InitFormFillEnvironment(IntPtr doc, IntPtr formInfo);

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FPDFDOC_ExitFormFillEnvironment(IntPtr form);

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr FPDF_LoadPage(IntPtr doc, int pageIndex);

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FPDF_ClosePage(IntPtr page);

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr FPDFBitmap_CreateEx(int width, int height, int format, IntPtr firstScan, int stride);

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FPDFBitmap_Destroy(IntPtr bitmap);

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FPDF_RenderPageBitmap(IntPtr bitmap, IntPtr page, int x, int y, int width, int height, int rotate, int flags);

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern void FPDF_FFLDraw(IntPtr form, IntPtr bitmap, IntPtr page, int x, int y, int width, int height, int rotate, int flags);

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr FPDFBookmark_GetFirstChild(IntPtr doc, IntPtr bookmark);

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr FPDFBookmark_GetNextSibling(IntPtr doc, IntPtr bookmark);

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern uint FPDFBookmark_GetTitle(IntPtr bookmark, byte[] buffer, ulong length);

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr FPDFBookmark_GetDest(IntPtr doc, IntPtr bookmark);

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr FPDFBookmark_GetAction(IntPtr bookmark);

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr FPDFAction_GetDest(IntPtr doc, IntPtr action);

        [DllImport("pdfium", CallingConvention = CallingConvention.Cdecl)]
        private static extern int FPDFDest_GetDestPageIndex(IntPtr doc, IntPtr dest);
    }
}
