// Plain stand-in for NativePDFRenderer (BrimeTor/src/UI/ImageProduct, a C++/CLI wrapper over MuPDF 1.x that C# cannot
// compile; it stays out of the build). Its callers (ImageProducer.GetImageFromPDF, PDFRenderer's
// private MuPDF path, AuthenticatePassWordUtil.initPassWordValue(byte[], ...)) are never reached:
// the viewer renders through MupdfLib. Here no MuPDF is linked, so every open or create call gives
// IntPtr.Zero (no handle), counts give 0, and the free/close calls accept any handle and do nothing.
using System;

namespace BrimeTor.UI.ImageProduct
{
    public class NativePDFRenderer
    {
        public static IntPtr NewContext(IntPtr alloc, IntPtr locks, uint max_store)
        {
            return IntPtr.Zero;
        }

        public static IntPtr FreeContext(IntPtr ctx)
        {
            return IntPtr.Zero;
        }

        public static IntPtr OpenFile(IntPtr ctx, string fileName)
        {
            return IntPtr.Zero;
        }

        public static IntPtr OpenMemory(IntPtr ctx, byte[] data, int length)
        {
            return IntPtr.Zero;
        }

        public static IntPtr OpenDocumentStream(IntPtr ctx, string magic, IntPtr stm)
        {
            return IntPtr.Zero;
        }

        public static IntPtr CloseStream(IntPtr stm)
        {
            return IntPtr.Zero;
        }

        public static IntPtr CloseDocument(IntPtr doc)
        {
            return IntPtr.Zero;
        }

        public static int CountPages(IntPtr doc)
        {
            return 0;
        }

        public static int NeedsPassword(IntPtr doc)
        {
            return 0;
        }

        /// <summary>0: no document, so no password can be accepted.</summary>
        public static int AuthenticatePassword(IntPtr doc, string password)
        {
            return 0;
        }

        public static IntPtr LoadPage(IntPtr doc, int pageNumber)
        {
            return IntPtr.Zero;
        }

        /// <summary>An empty box: there is no page to measure.</summary>
        public static Rectangle BoundPage(IntPtr doc, IntPtr page)
        {
            return new Rectangle();
        }

        public static void FreePage(IntPtr doc, IntPtr page)
        {
        }

        public static IntPtr FindDeviceColorSpace(IntPtr ctx, string colorspace)
        {
            return IntPtr.Zero;
        }

        public static IntPtr NewPixmap(IntPtr ctx, IntPtr colorspace, int width, int height)
        {
            return IntPtr.Zero;
        }

        public static void ClearPixmap(IntPtr ctx, IntPtr pix, int byteValue)
        {
        }

        public static IntPtr GetSamples(IntPtr ctx, IntPtr pix)
        {
            return IntPtr.Zero;
        }

        public static void DropPixmap(IntPtr ctx, IntPtr pix)
        {
        }

        public static IntPtr NewDrawDevice(IntPtr ctx, IntPtr pix)
        {
            return IntPtr.Zero;
        }

        public static void RunPage(IntPtr doc, IntPtr page, IntPtr device, Matrix ctm, IntPtr cookie)
        {
        }

        public static void FreeDevice(IntPtr dev)
        {
        }

        public static IntPtr NewOutline(IntPtr doc)
        {
            return IntPtr.Zero;
        }

        public static void FreeOutline(IntPtr ctx, IntPtr outline)
        {
        }

        public static void ExportOutlineToXML(IntPtr ctx, IntPtr stream, IntPtr outline)
        {
        }

        public static IntPtr fopen(string filename, string mode)
        {
            return IntPtr.Zero;
        }

        /// <summary>-1 (EOF): there is no stream to close.</summary>
        public static int fclose(IntPtr stream)
        {
            return -1;
        }
    }
}
