/*
 * Wraps PDFRenderer for page counts, page sizes and page images. When PDFRenderer returns a
 * non-positive count or null sizes, the methods fall back to iTextSharpUtil and then call
 * PDFRenderer.Close. Page renders take a 1-based page number and pass it as 0-based. When the
 * render yields null, PDFRenderer is closed and null is returned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace BrimeTor.UI.ImageProduct
{
    public class PdfParseHelper
    {
        /// <summary>
        /// A count of 0 or less from PDFRenderer counts as a failure, and the result then comes
        /// from iTextSharpUtil.
        /// </summary>
        public static int GetPDFPageCount(string filename,string password)
        {
            int pageCount = 0;
            DateTime dt = System.DateTime.Now;
            pageCount = PDFRenderer.GetPDFPageCount(filename, password);
            if (pageCount <= 0)
            {
                pageCount = iTextSharpUtil.GetPDFPageCount(filename, password);
                PDFRenderer.Close();
            }
            dt = System.DateTime.Now;
            return pageCount;
        }

        /// <summary>
        /// Same fallback as the path overload, using the in-memory data.
        /// </summary>
        public static int GetPDFPageCount(Byte[] data, string filename, string password)
        {
            int pageCount = 0;
            DateTime dt = System.DateTime.Now;
            pageCount = PDFRenderer.GetPDFPageCount(data, filename, password);
            if (pageCount <= 0)
            {
                pageCount = iTextSharpUtil.GetPDFPageCount(data, filename, password);
                PDFRenderer.Close();
            }
            dt = System.DateTime.Now;

            return pageCount;
        }

        /// <summary>
        /// Only a null list triggers the fallback; an empty list is returned as it is. pagetotal
        /// goes only to PDFRenderer.
        /// </summary>
        public static List<Size> GetPDFPageSizes(string filename, string password, int pagetotal)
        {
            List<Size> pageCount = new List<Size>();
            DateTime dt = System.DateTime.Now;

            pageCount = PDFRenderer.GetPDFPageSizes(filename, password, pagetotal);
            if (pageCount == null)
            {
                pageCount = iTextSharpUtil.GetPDFPageSizes(filename, password);
                PDFRenderer.Close();
            }
            dt = System.DateTime.Now;

            return pageCount;
        }

        /// <summary>
        /// The in-memory version of the size lookup, with the same null-only fallback.
        /// </summary>
        public static List<System.Drawing.Size> GetPDFPageSizes(byte[] data, string filename, string password, int pagetotal)
        {
            List<System.Drawing.Size> pageCount = new List<System.Drawing.Size>();
            DateTime dt = System.DateTime.Now;

            pageCount = PDFRenderer.GetPDFPageSizes(data, filename, password, pagetotal);
            if (pageCount == null)
            {
                pageCount = iTextSharpUtil.GetPDFPageSizes(data, filename, password);
                PDFRenderer.Close();
            }
            dt = System.DateTime.Now;

            return pageCount;
        }

        /// <summary>
        /// An empty filename returns null without calling the renderer. Page 1 is passed to
        /// PDFRenderer as 0.
        /// </summary>
        public static Image GetPageFromPDF(string filename, int pagenum, float dpi, string password)
        {
            Image ret = null;
            if ("" == filename)
                return null;
            DateTime dt = System.DateTime.Now;
            ret = PDFRenderer.GetPageFromPDF(filename, pagenum-1, dpi, password);
            // A failed render closes PDFRenderer before null goes back to the caller.
            if (ret == null)
            {
                PDFRenderer.Close();
                
            } 
            dt = System.DateTime.Now;
            return ret;
        }


        /// <summary>
        /// Behaves like the overload above but also forwards loadPage to PDFRenderer, and does not
        /// record timings.
        /// </summary>
        public static Image GetPageFromPDF(string filename, int pagenum, float dpi, string password,int loadPage)
        {
            Image ret = null;
            if ("" == filename)
                return null;
            ret = PDFRenderer.GetPageFromPDF(filename, pagenum - 1, dpi, password, loadPage);
            if (ret == null)
            {
                PDFRenderer.Close();

            } 
            return ret;
        }

        /// <summary>
        /// The filename is still checked for emptiness even though the pages are read from data.
        /// </summary>
        public static Image GetPageFromPDF(Byte[] data, string filename, int pagenum, float dpi, string password)
        {
            Image ret = null;
            if ("" == filename)
                return null;
            DateTime dt = System.DateTime.Now;
            ret = PDFRenderer.GetPageFromPDF(data, filename, pagenum-1, dpi, password);
            if (ret == null)
            {
                PDFRenderer.Close();

            } 
            dt = System.DateTime.Now;

            return ret;
        }
    }
}
