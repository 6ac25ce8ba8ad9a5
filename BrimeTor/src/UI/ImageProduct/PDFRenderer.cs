using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Text;
using System.Threading;
using System.Web;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Util;

namespace BrimeTor.UI.ImageProduct
{
    /// <summary>
    /// This library renders pdf pages as .NET bitmaps and is meant to 
    /// be a high performance and memory-efficient path from a pdf to
    /// a bitmap.
    /// </summary>
    public class PDFRenderer
    {
        public enum ErrorCode
        {
            ERR_OK = 0,
            ERR_INVALID_PARM = 1,
            ERR_INIT_CTX = 2,
            ERR_GET_PAGE = 3,
        }

        /// <summary>
        /// Outline as an XML document, rebuilt by BuildTocXmlDocument; null until a build has
        /// succeeded and after Free_PDF.
        /// </summary>
        public static XmlDocument TOC
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_xmlTOC; }
        }

        /// <summary>
        /// True only when a file name is set and context, stream and document handles are all
        /// non-zero. The MupdfLib open path sets none of these handles, so a file opened through it
        /// does not count as valid here.
        /// </summary>
        public static bool VALID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_fileName != null && m_fileName != string.Empty
                && !m_hMuPDF.Equals(IntPtr.Zero) && !m_hStream.Equals(IntPtr.Zero) && !m_hContext.Equals(IntPtr.Zero);
            }
        }

        /// <summary>
        /// Reopening is skipped when the name matches the remembered one, even if the library was
        /// freed in between. Close clears the name, so Open after Close always reaches Open_File.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Open(string filename, string password)
        {
            // no need to re-open an already opened same file
            if (m_fileName.Equals(filename))
            {
                return true;
            }

            // open the file (for this a new content stream is created)
            return Open_File(filename, password);
        }

        /// <summary>
        /// The byte overload also requires VALID before skipping the reopen, and it passes on to
        /// the path-based open, so the buffer is never read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Open(byte[] date, string filename , string password)
        {
            // no need to re-open an already opened same file
            if (m_fileName.Equals(filename) && VALID)
            {
                return true;
            }

            // open the file (for this a new content stream is created)
            return Open_File(date, filename, password);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Close()
        {
            // Nothing to release when the library reports no open file; the remembered name and
            // password are then left unchanged.
            if (MupdfLib.IsPdfFileInit() == 0)
            {
                return;
            }
            
            // Name and password are cleared before the lock is taken, so a concurrent Open that
            // compares names will reopen instead of reusing the file being freed.
            m_fileName = string.Empty;
            m_password = string.Empty;
            // this finalizes the MuPDF lib for the opened file

            lock (locker)
            {
                //用于防止被截断
                Thread.Sleep(100);
                // Freed under locker, the same lock the page renderer holds, so the native file is
                // not released in the middle of a render.
                MupdfLib.FreePdfFile();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool Open_File(string pStampFile, string userPassword)
        {
            // When the library already has a file open, only the new name and password are
            // remembered and the loaded file is not replaced. Callers that switch files free the
            // library first, as GetImageFromPDF does.
            int init = MupdfLib.IsPdfFileInit();
            // the PDF library is already initialized: just remember the file
            if (init == 1)
            {
                m_fileName = pStampFile;
                m_password = userPassword;
                return true;
            }

            // (re-)open the new file
            try
            {
                // Name and password are stored only after a successful init, so a failed open
                // leaves the cached name unchanged and the next call tries again.
                MupdfLib.InitPdfFile(pStampFile, userPassword, UserInfo.DefaultDPI);

                m_fileName = pStampFile;
                m_password = userPassword;
            }
            catch (Exception er)
            {
                SystemLogger.Log("Open pdf file failed: ", SystemLogger.LogLevel.ERROR, er);
                // The file is freed after a failed init so that the next call finds the library
                // uninitialised and runs the init again.
                MupdfLib.FreePdfFile();
                return false;
            }
            
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool Open_File(byte[] filebuf, string pStampFile, string userPassword)
        {
            return Open_File(pStampFile, userPassword);
        }

        // free the structures
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void Free_PDF()
        {
            // close and release the TOC tree
            if (m_xmlTOC != null)
            {
                m_xmlTOC = null;
            }

            // free document
            if (m_hMuPDF != IntPtr.Zero)
            {
                NativePDFRenderer.CloseDocument(m_hMuPDF);
                m_hMuPDF = IntPtr.Zero;
            }

            // free stream
            if (m_hStream != IntPtr.Zero)
            {
                NativePDFRenderer.CloseStream(m_hStream);
                m_hStream = IntPtr.Zero;
            }

            // free context
            if (m_hContext != IntPtr.Zero)
            {
                NativePDFRenderer.FreeContext(m_hContext);
                m_hContext = IntPtr.Zero;
            }

            // make non (filename)-specific, so reloads are triggered
            m_fileName = string.Empty;
            m_password = string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReBuildXmlDocument()
        {
            try
            {
                // The temp name is built from the current tick count, so repeated rebuilds
                // normally write to different files.
                var destPath = string.Format("{0}{1}.xml", AppPreferences.TempFolder, DateTime.Now.Ticks);
                MupdfLib.PrintOutlineToXml(destPath);
                // Bad title entities must be repaired before parsing, or LoadXml in
                // BuildTocXmlDocument throws and the outline stays unchanged.
                FixXmlForXSIN(destPath);
                BuildTocXmlDocument(destPath);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("ReBuildXmlDocument failed: ", ex);
            }
        }
        //处理书签中&符号导出时没有被转义
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FixXmlForXSIN(string destPath)
        {
            // The count of title lines is never read after the loop.
            int count = 0;
            try
            {
                if (!File.Exists(destPath))
                {
                    return;
                }
                string[] tmp = File.ReadAllLines(destPath, Encoding.UTF8);

                string title_start = "<title>";
                string title_end = "</title>";
                string Orignal = "&xsin;";
                bool fix = false;
                for (int i = 0; i < tmp.Length; i++)
                {
                    int start = tmp[i].IndexOf(title_start);
                    if (start != -1)
                    {
                        // 7 is the length of "<title>", so start points at the first character of
                        // the title text.
                        start += 7;
                        int end = tmp[i].IndexOf(title_end);
                        // Assumes the closing tag is on the same line. If it is missing, end is
                        // -1, Substring throws, and the catch leaves the file as it was.
                        string title_str = tmp[i].Substring(start, end - start);
                        if (title_str.Contains(Orignal))
                        {
                            fix = true;
                            string title_fix = title_str.Replace(Orignal, "&amp;");
                            // The replacement is a plain text replace on the whole line, so every
                            // copy of the title text on that line is changed.
                            tmp[i] = tmp[i].Replace(title_str, title_fix);
                        }
                        count++;
                    }
                }
                if (fix)
                {
                    // Written back only when something changed, which avoids rewriting files that
                    // are already correct.
                    File.WriteAllLines(destPath, tmp);
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("Fix XML for '&' failed: ", ex);
            }
        }

        /// <summary>
        /// 建立标识头
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool BuildTocXmlDocument(string tmpXml)
        {
            try
            {
                if (!Directory.Exists(AppPreferences.TempFolder))
                {
                    Directory.CreateDirectory(AppPreferences.TempFolder);
                }

                // With no path given, the outline is first exported to a new temp file.
                if (string.IsNullOrEmpty(tmpXml))
                {
                    tmpXml = string.Format("{0}{1}.xml", AppPreferences.TempFolder, DateTime.Now.Ticks);
                    MupdfLib.PrintOutlineToXml(tmpXml);
                }

                StringBuilder sb = new StringBuilder();
                using (TextReader tr = new StreamReader(File.OpenRead(tmpXml)))
                {
                    // The export is wrapped in table and list elements. This gives one root
                    // element even when the outline has several top-level entries, and declares
                    // the xsin prefix the export uses.
                    sb.Append("<table xmlns:xsin=\"http://www.w3.org/2001/XMLSchema-instance\">");
                    sb.AppendLine();
                    sb.Append("<list>");
                    sb.AppendLine();
                    sb.Append(tr.ReadToEnd());
                    sb.AppendLine();
                    sb.Append("</list></table>");
                    sb.AppendLine();
                }

                string strPat = sb.ToString();
                m_xmlTOC = new XmlDocument();
                m_xmlTOC.LoadXml(strPat);

                return true;
            }
            catch (Exception ex) 
            {
                SystemLogger.Log("Build Outline Doc failed: ", SystemLogger.LogLevel.ERROR, ex);
                return false;
            }
            finally
            {
                // The temp file is always deleted, on success or failure, including one passed in
                // by the caller.
                FileConvertUtil.DeleteFile(tmpXml);
            }
        }

        // read the pdf content and create the table of content from it
        // the standardized XML doc will be held in TOC for later use
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void BuildTocXmlDocument()
        {
            try
            {
                // get the outline structure for the table of content
                IntPtr outline = NativePDFRenderer.NewOutline(m_hMuPDF);

                // try to pick the table of content
                if (outline != IntPtr.Zero)
                {
                    // file writing
                    string filePath = AppPreferences.TempFolder + Path.DirectorySeparatorChar + DateTime.Now.Ticks + ".xml";
                    // Uses the native fopen/fclose pair because the native exporter writes through
                    // a C FILE handle.
                    IntPtr handle = NativePDFRenderer.fopen(filePath, "w");

                    // write the TOC as a standard XML stream
                    NativePDFRenderer.ExportOutlineToXML(m_hContext, handle, outline);

                    // free the outline structure (important!)
                    NativePDFRenderer.FreeOutline(m_hContext, outline);

                    // close the streams and flush all to the buffer
                    NativePDFRenderer.fclose(handle);

                    StringBuilder sb = new StringBuilder();
                    using (TextReader tr = new StreamReader(File.OpenRead(filePath)))
                    {
                        sb.Append("<table xmlns:xsin=\"http://www.w3.org/2001/XMLSchema-instance\">");
                        sb.AppendLine();
                        sb.Append("<list>");
                        sb.AppendLine();
                        sb.Append(tr.ReadToEnd());
                        sb.AppendLine();
                        sb.Append("</list></table>");
                        sb.AppendLine();
                    }

                    string strPat = sb.ToString();
                    m_xmlTOC = new XmlDocument();
                    m_xmlTOC.LoadXml(strPat);

                    if (File.Exists(filePath))
                    {
                        try
                        {
                            File.Delete(filePath);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch
            {
                // Every failure in this method, whether native or from XML parsing, becomes the
                // same LocalException.
                throw new LocalException(4002);
            }
        }

        // returns the number of pages in the pdf database, or -1 on failure
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetPDFPageCount(string filename, string userPassword)
        {

            // check sanity of input parms
            if (filename == null || filename.Length == 0)
            {
                // Empty names throw instead of returning -1; only failures after this check return
                // -1.
                throw new Exception("");
            }

            try
            {
                // open the file (if not already open)
                Open(filename, userPassword);

                // return the count
                pageCount = MupdfLib.GetPageCount();
                return pageCount;
            }
            catch
            {
                return -1;
            }
        }

        // returns the number of pages in the pdf database, or -1 on failure
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetPDFPageCount(byte[] date, string filename, string userPassword)
        {
            return GetPDFPageCount(filename, userPassword);
        }

        // returns the sizes of the first pageTotal pages of the pdf (page margin included)
        // result: the list of sizes (=ok), null (=failure)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Size> GetPDFPageSizes(string filename, string password, int pageTotal)
        {
            List<Size> pageSizes = new List<Size>();

            // check sanity of input parms
            if (filename == null || filename.Length == 0)
            {
                throw new Exception("");
            }

            try
            {
                // open the file (if not already open)
                Open(filename, password);
                // The margin is added once to each dimension. For example, a 612×792 box with a
                // margin of 20 gives 632×812.
                int pageSize = DocumentPDU.PageMargin;
                // Asks for exactly pageTotal pages. A count beyond the document makes the size
                // query fail, so the whole list comes back null.
                for (int n = 0; n < pageTotal; n++)
                {
                    RectF rect = MupdfLib.GetPageSize(n);
                    
                    // calculate the size from bbox
                    int pageHeight = (int)(rect.Bottom - rect.Top) + pageSize;
                    int pageWidth = (int)(rect.Right - rect.Left) + pageSize;

                    Size size = new Size(pageWidth, pageHeight);
                    pageSizes.Add(size);
                }
            }
            catch (Exception ex)
            {
                return null;
            }

            return pageSizes;
        }

        // returns the sizes of the first pageTotal pages of the pdf (page margin included)
        // result: the list of sizes (=ok), null (=failure)
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Size> GetPDFPageSizes(byte[] date, string filename, string password, int pageTotal)
        {
            return GetPDFPageSizes(filename, password, pageTotal);
        }

        // fetches the needed page of the pdf file and returns it as a .NET Bitmap, pageNumber is a 0 based index of the pdf database
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Image GetImageFromPDF(string Filename, int PageNumber, float DPI, string Password, int PageCount)
        {
            try
            {
                if (string.IsNullOrEmpty(Filename)) 
                {
                    return null;
                }

                // A different file means the loaded one is freed first, because Open_File only
                // remembers the name while a file is still loaded. The short sleep matches the one
                // in Close.
                if (!m_fileName.Equals(Filename))
                {
                    lock (locker)
                    {
                        Thread.Sleep(100);
                        MupdfLib.FreePdfFile();
                    }
                }

                Bitmap bitmap = null;
                // open the file (if not already open)
                Open(Filename, Password);

                // The range check uses the caller's PageCount rather than the cached count. An
                // out-of-range page returns null, not an exception.
                if (PageNumber >= 0 && PageNumber < PageCount)
                {
                    bitmap = GetImageFromFitz(PageNumber, DPI, 1);
                }
                return bitmap;
            }
            catch (Exception er)
            {
                SystemLogger.Log("Fetch page from pdf failed: ", er);
                return null;
            }
        }

        // fetches the needed page of the pdf file and returns it as a .NET Bitmap, pageNumber is a 0 based index of the pdf database
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Image GetPageFromPDF(string filename, int PageNumber, float DPI, string Password)
        {
            // check sanity of input parms
            if (filename == null || filename.Length == 0 ||
            PageNumber < 0)
            {
                throw new Exception("");
            }

            Bitmap bitmap = null;
            try
            {
                // open the file (if not already open)
                Open(filename, Password);

                // Checks against the cached pageCount, which is -1 until GetPDFPageCount or
                // SetPdfCount sets it; until then every page returns null.
                if (PageNumber >= 0 && PageNumber < pageCount)
                {
                    bitmap = GetImageFromFitz(PageNumber, DPI, 1);
                }
            }
            catch (Exception er)
            {
                SystemLogger.Log("GetPageFromPDF Exception: ", er);

                return null;
            }

            return bitmap;
        }

        // fetches the needed page of the pdf file and returns it as a .NET Bitmap, pageNumber is a 0 based index of the pdf database
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Image GetPageFromPDF(string filename, int PageNumber, float DPI, string Password, int loadPage)
        {
            // check sanity of input parms
            if (filename == null || filename.Length == 0 ||
            PageNumber < 0)
            {
                throw new Exception("");
            }

            Bitmap bitmap = null;
            try
            {
                // open the file (if not already open)
                Open(filename, Password);

                if (PageNumber >= 0 && PageNumber < pageCount)
                {
                    bitmap = GetImageFromFitz(PageNumber, DPI, loadPage);
                }
            }
            catch (Exception er)
            {
                SystemLogger.Log("GetPageFromPDF Exception: ", er);

                return null;
            }

            return bitmap;
        }
        
        // fetches the needed page of the pdf file and returns it as a .NET Bitmap, pageNumber is a 0 based index of the pdf database
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Image GetPageFromPDF(byte[] date, string filename, int PageNumber, float DPI, string Password)
        {
            // Goes to the locked render path. The buffer is ignored and the file name is used.
            return GetPageFromPDF(filename, PageNumber, DPI, Password, 1);
        }

        // helper function for the packed bitmap loading functions
        // renders a pdf page into a .NET bitmap object
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static unsafe Bitmap GetImageFromDevice(IntPtr ctx, IntPtr document, IntPtr page, Rectangle bbox, int dpi)
        {
            Matrix ctm = new Matrix();

            // prepare the pixmap
            IntPtr pixmap = IntPtr.Zero;
            // create device independent pixmap
            IntPtr device = IntPtr.Zero;

            // setup zoom and size for the requested DPI
            float zoomX = (float)(dpi / 72d);
            float zoomY = (float)(dpi / 72d);

            // calculate resulting pixmap size
            int pixmapWidth = (int)(zoomX * (bbox.Right - bbox.Left));
            int pixmapHeight = (int)(zoomY * (bbox.Bottom - bbox.Top));

            // setup the transformation matrix (and matching scaling)
            ctm.A = zoomX;
            ctm.D = zoomY;
            
            // create a RGB colorspace for the pixmap
            pixmap = NativePDFRenderer.NewPixmap(ctx, NativePDFRenderer.FindDeviceColorSpace(ctx, "DeviceRGB"), pixmapWidth, pixmapHeight);
            // The pixmap is cleared to white so that transparent page areas come out white instead
            // of undefined.
            NativePDFRenderer.ClearPixmap(ctx, pixmap, 255);

            // create a new device object for the page
            device = NativePDFRenderer.NewDrawDevice(ctx, pixmap);

            // render the page content
            NativePDFRenderer.RunPage(document, page, device, ctm, IntPtr.Zero);

            // free the device (the page itself is owned by the caller)
            NativePDFRenderer.FreeDevice(device);
            device = IntPtr.Zero;

            // transform to .NET Image container (packed RGB pixel structure)
            Bitmap PageBitmap = new Bitmap(pixmapWidth, pixmapHeight, PixelFormat.Format24bppRgb);

            // Image Copy Data
            BitmapData PageData = PageBitmap.LockBits(new System.Drawing.Rectangle(0, 0, pixmapWidth, pixmapHeight), ImageLockMode.ReadWrite, PageBitmap.PixelFormat);
            byte* pixel = (byte*)NativePDFRenderer.GetSamples(ctx, pixmap);
            byte* pixelPart = (byte*)PageData.Scan0;

            // The source rows are tightly packed at 4 bytes per pixel, in RGB plus one more byte.
            // The GDI+ rows are 3 bytes per pixel in BGR order, padded to Stride, so each row
            // pointer advances on its own.
            for (int nHeight = 0; nHeight < pixmapHeight; nHeight++)
            {
                byte* _pixelPart = pixelPart;
                byte* _pixel = pixel;

                for (int nWidth = 0; nWidth < pixmapWidth; nWidth++)
                {
                    *(_pixelPart + 2) = *(_pixel + 0);
                    *(_pixelPart + 1) = *(_pixel + 1);
                    *(_pixelPart + 0) = *(_pixel + 2);

                    _pixelPart += 3;
                    _pixel += 4;
                }

                pixelPart += PageData.Stride;
                pixel += pixmapWidth * 4;
            }

            // unlock the .NET bitmap object
            PageBitmap.UnlockBits(PageData);

            // The pixmap is dropped only after the copy, because pixel points into its samples.
            NativePDFRenderer.DropPixmap(ctx, pixmap);

            // return the completed .NET bitmap page
            return PageBitmap;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static unsafe Bitmap GetImageFromFitz(int pageNumber, float DPI)
        {
            RectF rect = MupdfLib.GetPageSize(pageNumber);

            int pageHeight = (int)(rect.Bottom - rect.Top);
            int pageWidth = (int)(rect.Right - rect.Left);
            // Pages above 20480×20480 units in area are rejected before a bitmap is allocated.
            // This test is on the unscaled page size, not the rendered pixels.
            if (pageWidth * pageHeight > 20480 * 20480)
            {
                return null;
            }

            // The native call takes 1-based page numbers, while pageNumber is 0-based.
            MupdfLib.InitImageSize(pageNumber + 1, DPI);

            ImageSize size = MupdfLib.GetImageSize();

            // The bitmap uses the size the library rendered at this DPI, not the page box, so it
            // matches the sample buffer.
            pageWidth = size.Width;
            pageHeight = size.Height;

            // transform to .NET Image container (packed RGB pixel structure)
            Bitmap PageBitmap = new Bitmap(pageWidth, pageHeight, PixelFormat.Format24bppRgb);

            // Image Copy Data
            BitmapData PageData = PageBitmap.LockBits(new System.Drawing.Rectangle(0, 0, pageWidth, pageHeight), ImageLockMode.ReadWrite, PageBitmap.PixelFormat);
            byte* pixel = (byte*)MupdfLib.GetSamples();
            byte* pixelPart = (byte*)PageData.Scan0;

            for (int nHeight = 0; nHeight < pageHeight; nHeight++)
            {
                byte* _pixelPart = pixelPart;
                byte* _pixel = pixel;

                for (int nWidth = 0; nWidth < pageWidth; nWidth++)
                {
                    *(_pixelPart + 2) = *(_pixel + 0);
                    *(_pixelPart + 1) = *(_pixel + 1);
                    *(_pixelPart + 0) = *(_pixel + 2);

                    _pixelPart += 3;
                    _pixel += 4;
                }

                pixelPart += PageData.Stride;
                pixel += pageWidth * 4;
            }

            // unlock the .NET bitmap object
            PageBitmap.UnlockBits(PageData);

            // return the completed .NET bitmap page
            return PageBitmap;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static unsafe Bitmap GetImageFromFitz(int pageNumber, float DPI, int loadPage)
        {
            // The whole render and copy runs under locker, so Close cannot free the file while
            // samples are being read.
            lock (locker)
            {
                RectF rect = MupdfLib.GetPageSize(pageNumber);

                int pageHeight = (int)(rect.Bottom - rect.Top);
                int pageWidth = (int)(rect.Right - rect.Left);
                if (pageWidth * pageHeight > 20480 * 20480)
                {
                    return null;
                }

                MupdfLib.InitImageSize(pageNumber + 1, DPI);

                ImageSize size = MupdfLib.GetImageSize();

                pageWidth = size.Width;
                pageHeight = size.Height;

                // transform to .NET Image container (packed RGB pixel structure)
                Bitmap PageBitmap = new Bitmap(pageWidth, pageHeight, PixelFormat.Format24bppRgb);

                // Image Copy Data
                BitmapData PageData = PageBitmap.LockBits(new System.Drawing.Rectangle(0, 0, pageWidth, pageHeight), ImageLockMode.ReadWrite, PageBitmap.PixelFormat);
                byte* pixel = (byte*)MupdfLib.GetSamples();
                byte* pixelPart = (byte*)PageData.Scan0;

                for (int nHeight = 0; nHeight < pageHeight; nHeight++)
                {
                    byte* _pixelPart = pixelPart;
                    byte* _pixel = pixel;

                    for (int nWidth = 0; nWidth < pageWidth; nWidth++)
                    {
                        *(_pixelPart + 2) = *(_pixel + 0);
                        *(_pixelPart + 1) = *(_pixel + 1);
                        *(_pixelPart + 0) = *(_pixel + 2);

                        _pixelPart += 3;
                        _pixel += 4;
                    }

                    pixelPart += PageData.Stride;
                    pixel += pageWidth * 4;
                }

                // unlock the .NET bitmap object
                PageBitmap.UnlockBits(PageData);

                // return the completed .NET bitmap page
                return PageBitmap;
            }
            
        }

        // fetches the needed page of the pdf file and returns it as a .NET Bitmap, pageNumber is a 0 based index of the pdf database
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Bitmap GetPdfPage(int pageNum, float DPI)
        {
            // The 1 only selects the locked overload; callers of this method get rendering
            // serialised with Close.
            return GetImageFromFitz(pageNum, DPI, 1);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetPdfCount()
        {
            return pageCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetPdfCount(int num)
        {
            // Overrides the cached count that GetPageFromPDF checks page numbers against.
            pageCount = num;
        }

        //用于标志是否该锁PDU
        public static object locker = new object();

        private static string m_fileName = string.Empty;

        // MuPDF resource handles
        private static IntPtr m_hContext = IntPtr.Zero; // MuPDF context for the currently opened file
        private static IntPtr m_hStream = IntPtr.Zero; // file to read from docu (C-type FILE*)
        private static IntPtr m_hMuPDF = IntPtr.Zero; // document structure for the currently opened file

        private static string m_password = string.Empty;
        private static int pageCount = -1;

        // the standardized XML doc container of the pdf
        private static XmlDocument m_xmlTOC = null;
    }
}
