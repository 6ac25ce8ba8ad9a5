/*
 * Renders PDF pages to bitmaps on one background thread, driven by a request queue. Callers push
 * RequestIE jobs into ReqQueue, which is a Fifo that signals an AutoResetEvent on every push. The
 * Daemon thread started by Start waits on that event and drains the queue in order. For each job
 * it renders the page through ParsPage and PdfParseHelper, hands the image to
 * PdfViewControl.Instance.UpdatePageViewImage, and stores it in PageCacheQueue.Instance. Stop
 * clears the queue, clears the Running flag and sets the event so a waiting Daemon wakes up and
 * returns. GetImageFromPDF and Render call NativePDFRenderer directly and do not use the queue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using BrimeTor.Util;

namespace BrimeTor.UI.ImageProduct
{
    /// <summary>
    /// One render job. AtPage, dpi, FileName and Password describe the page to render, and Image is
    /// filled in by Daemon once rendering finishes.
    /// </summary>
    public class RequestIE
    {
        public string FileName;

        public Image  Image;

        public string Password;

        /// <summary>
        /// A 1-based page number; Fifo uses it as the identity of a request when removing or
        /// replacing duplicates.
        /// </summary>
        public int AtPage;

        public int dpi;
    }

    /// <summary>
    /// A request list with page-number de-duplication; every mutation holds lock(list), and every
    /// push sets RequestEvent so a waiting consumer wakes up.
    /// </summary>
    public class Fifo
    {
        private List<RequestIE> list = null;

        public Fifo()
        {
            list = new List<RequestIE>();
            RequestEvent = new System.Threading.AutoResetEvent(false);
        }

        /// <summary>
        /// Auto-resetting and initially unsignaled, so a single WaitOne consumes one Set.
        /// </summary>
        public AutoResetEvent RequestEvent;

        /// <summary>
        /// Read without taking the lock, so the value can change right after it is returned.
        /// </summary>
        public int Count
        {
            get { return list.Count; }
        }

        /// <summary>
        /// Returns the index of the first entry whose AtPage equals a, or -1 when there is none;
        /// the callers already hold lock(list).
        /// </summary>
        private int findKey(int a)
        { 
            int ret=-1;
            for (int i=0;i<this.list.Count;i++)
            {
                RequestIE q = this.list[i];
                if (a.Equals(q.AtPage))
                {
                    return i;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the first entry for page a, or null when there is none, so callers can test for
        /// a duplicate before they insert.
        /// </summary>
        private RequestIE findValue(int a)
        {
            RequestIE ret = null;
            foreach (RequestIE q in this.list)
            {
                if (a.Equals(q.AtPage))
                { return q; }
            }

            return ret; 
        }

        public void Push(RequestIE ie)
        {
            Push(ie, true, false);
        }

        /// <summary>
        /// When prior is true, any older request for the same page is removed and the new one goes
        /// to the front, so Pop returns it next. Otherwise an existing request is overwritten at
        /// its current position, or the new one is appended at the end.
        /// </summary>
        public void Push(RequestIE ie, bool check_exists, bool prior)
        {
            lock (list)
            {
                if (prior)
                {
                    RequestIE key = findValue(ie.AtPage);
                    if (key != null) list.Remove(key);
                    list.Insert(0, ie);
                    System.Diagnostics.Trace.WriteLine("PUSH" + ie.AtPage);
                }
                else 
                {
                    RequestIE key = findValue(ie.AtPage);
                    // findValue has just shown the page exists, so findKey cannot return -1 here.
                    if (key!=null) list[findKey(ie.AtPage)]=ie;
                    else list.Add(ie);
                }       

                lock (RequestEvent) { 
                    RequestEvent.Set(); 
                }
            }
        }

        /// <summary>
        /// Queues the requested page together with up to four neighbours, all ahead of older
        /// requests.
        /// </summary>
        public void PushRange(RequestIE qie, int total)
        {
            List<RequestIE> range = generateRange(qie,total);
            PushRange(range);
        }

        public void PushRange(List<RequestIE> range)
        {
            lock (list)
            {
                // Old entries for these pages are dropped first, so each page appears only once
                // after the insert.
                foreach (RequestIE q in range)
                {
                    RequestIE key = findValue(q.AtPage);
                    if (key != null) list.Remove(key);
                }
                // Inserting at index 0 keeps the range's own order at the front, so the requested
                // page is popped first and its nearest neighbours follow.
                list.InsertRange(0, range);

                lock (RequestEvent)
                {
                    RequestEvent.Set();
                }
            }
        }

        /// <summary>
        /// Builds the list in the order a, a+1, a-1, a+2, a-2, keeping only pages within 1..total.
        /// With AtPage 1 and total 5 the result is 1, 2, 3; with AtPage 5 and total 5 it is 5, 4,
        /// 3. Neighbour requests copy the file, password and dpi, but not the image.
        /// </summary>
        private List<RequestIE> generateRange(RequestIE a, int total)
        {
            List<RequestIE> range = new List<RequestIE>();
            range.Add(a);

            if (a.AtPage + 1 <= total)
            {
                RequestIE t1 = new RequestIE();
                t1.AtPage = a.AtPage + 1;
                t1.dpi = a.dpi;
                t1.FileName = a.FileName;
                t1.Password = a.Password;
                range.Add(t1);
            }

            if (a.AtPage - 1 >= 1)
            {
                RequestIE t2 = new RequestIE();
                t2.AtPage = a.AtPage - 1;
                t2.dpi = a.dpi;
                t2.FileName = a.FileName;
                t2.Password = a.Password;
                range.Add(t2);
            }

            if (a.AtPage + 2 <= total)
            {
                RequestIE t1 = new RequestIE();
                t1.AtPage = a.AtPage + 2;
                t1.dpi = a.dpi;
                t1.FileName = a.FileName;
                t1.Password = a.Password;
                range.Add(t1);
            }

            if (a.AtPage - 2 >= 1)
            {
                RequestIE t2 = new RequestIE();
                t2.AtPage = a.AtPage - 2;
                t2.dpi = a.dpi;
                t2.FileName = a.FileName;
                t2.Password = a.Password;
                range.Add(t2);
            }

           
            return range;
        }
        
        /// <summary>
        /// Removes and returns the front entry, or null when the list is empty; Daemon uses the
        /// null to end a drain.
        /// </summary>
        public RequestIE Pop()
        {
           RequestIE ret = null;
            lock (list)
            { 
               if (list.Count > 0)
               {
                    ret = list[0];
                    list.RemoveAt(0);
               }
            }
            return ret;
        }

        public void Clear()
        {
            lock (list)
            {
                list.Clear();
            }
        }
    }

    /// <summary>
    /// Holds static state shared between the UI callers and the single rendering thread.
    /// </summary>
    public static class ImageProducer
    {
        static int workerSize = 1;

        static ThreadContext tc = new ThreadContext();

        public delegate void ParsCompleteHandle(int pagenum, Image image, int currentDPI);

        /// <summary>
        /// Callers push requests here and Daemon consumes them.
        /// </summary>
        public static Fifo ReqQueue = new Fifo();

        public static Fifo RspQueue = new Fifo();

        /// <summary>
        /// Daemon is registered as the thread's procedure and the task is then spawned; Forever
        /// mode is set before spawning.
        /// </summary>
        public static void Start()
        {
            tc.Name = "ImageProducer";
            tc.Mode = ThreadMode.Forever;
            tc.ThreadProc += new ThreadContext.ThreadHandler(Daemon);
            tc.SpawnTask();

            SystemLogger.Log(SystemLogger.LogLevel.INFO, "Start Image Producer");      
        }      

        /// <summary>
        /// The mode is switched to Once and Running is cleared before the event is set, so a Daemon
        /// blocked in WaitOne sees !Running when it wakes and returns.
        /// </summary>
        public static void Stop()
        {
            tc.Mode= ThreadMode.Once;

            ReqQueue.Clear();
            tc.Running=false ;
            // Without this Set, a Daemon waiting on an empty queue would never check Running
            // again.
            ReqQueue.RequestEvent.Set();
            SystemLogger.Log(SystemLogger.LogLevel.INFO, "Send Stop Event ");

            tc.Abort();

        }

        /// <summary>
        /// Each pass resets the event, blocks only when the queue is empty and the producer is
        /// still running, and then pops until the queue is empty.
        /// </summary>
        public static void Daemon(object param)
        {
            ThreadContext tc=(ThreadContext)param;

            while (true)
            {
                // Reset then wait only when the queue is empty and no stop was asked, so requests
                // pushed, or a Stop sent, between the previous drain and this Reset are still handled.
                ReqQueue.RequestEvent.Reset();
                if (ReqQueue.Count == 0 && tc.Running)
                    ReqQueue.RequestEvent.WaitOne();

                if (!tc.Running) 
                    return;
                try { 
                    while (true)
                    {
                        // Requests pushed while the drain runs are picked up in this same loop,
                        // because Pop is called again until it returns null.
                        RequestIE qie = ReqQueue.Pop();
                        if (qie == null)
                            break;

                        SystemLogger.Log(SystemLogger.LogLevel.INFO, string.Format(Global.Properties.GlobalResource.strCode2023, qie.FileName, qie.AtPage));

                        try {
                            // AtPage is 1-based and ParsPage adds 1 back. For page 3 the call is
                            // ParsPage(…, 2, …), which asks PdfParseHelper for page 3, and that
                            // helper passes 2 to PDFRenderer.
                            qie.Image = ParsPage(qie.FileName, qie.AtPage - 1, qie.dpi, qie.Password);
                        }
                        catch { 
                            // A failed render is not retried; it is reported to the viewer and the
                            // cache as a null image.
                            qie.Image=null ; 
                        }

                        // The viewer is updated on this worker thread, through a delegate bound to
                        // the PdfViewControl singleton.
                        ParsCompleteHandle dispatcher = new ParsCompleteHandle(BrimeTor.UI.PdfViewer.PdfViewControl.Instance.UpdatePageViewImage );
                        dispatcher(qie.AtPage, qie.Image, qie.dpi);

                        PdfImage pi = new PdfImage(qie.AtPage, qie.dpi, qie.Image);
                        // The result is cached at the requested dpi, even when it is null.
                        PageCacheQueue.Instance.Push(pi);
                    }
                    // Runs after each full drain. Any exception in the drain is swallowed by the
                    // catch below and the outer loop waits again.
                    Thread.Sleep(500);
                }
                catch
                { 
                }
            }   
        } 

        private static void pdfRenderComplete(int pagenum, Image img)
        {
            Trace.WriteLine("render page");

        } 

        /// <summary>
        /// pagenum is 0-based here and is turned back into a 1-based number for PdfParseHelper.
        /// Files that FileConvertUtil does not recognise as PDF return null.
        /// </summary>
        private static Image ParsPage(string filename, int pagenum, int dpi, string password)
        {           
            DateTime dt = System.DateTime.Now;
            Image ret = null;
            try
            {
                if (FileConvertUtil.IsPdf(filename))
                  ret=PdfParseHelper.GetPageFromPDF(filename, pagenum + 1, dpi, password);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("ImageProducer", SystemLogger.LogLevel.ERROR, "Parse Page:" + pagenum + ":" + ex.Message);
                // Parser errors are logged with the page number and rethrown as LocalException
                // 3011, which Daemon turns into a null image.
                throw new LocalException(3011);
            }
            dt = System.DateTime.Now;
     
            return ret;
        }


        /// <summary>
        /// Renders a 1-based page from an in-memory PDF. A page outside 1..page count returns null
        /// after the native handles are released.
        /// </summary>
        public static Bitmap GetImageFromPDF(byte[] data, int PageNumber, int DPI, string password)
        {
            try
            {
                PageNumber--;
                // 1024*1024*256 = 268435456 is passed as the context's third argument.
                IntPtr ctx = NativePDFRenderer.NewContext(IntPtr.Zero, IntPtr.Zero, 1024 * 1024 * 256);
                IntPtr buf = NativePDFRenderer.OpenMemory(ctx, data, data.Length);
                IntPtr doc = NativePDFRenderer.OpenDocumentStream(ctx, "pdf", buf);

                // Authentication is attempted only when the document reports that it needs a
                // password.
                if (NativePDFRenderer.NeedsPassword(doc) != 0)
                    NativePDFRenderer.AuthenticatePassword(doc, password);

                int total = NativePDFRenderer.CountPages(doc);

                Bitmap bitmap = null;
                if (PageNumber >= 0 && PageNumber < total)
                {
                    IntPtr page = NativePDFRenderer.LoadPage(doc, PageNumber);
                    Rectangle r = NativePDFRenderer.BoundPage(doc, page);
                    bitmap = Render(ctx, doc, page, r, DPI);
                    NativePDFRenderer.FreePage(doc, page);
                }

                // Handles are released in the reverse order of opening: page, document, stream,
                // context.
                NativePDFRenderer.CloseDocument(doc);
                NativePDFRenderer.CloseStream(buf);
                NativePDFRenderer.FreeContext(ctx);
                return bitmap;
            }
            catch (LocalException ex)
            {
                // LocalExceptions pass through; any other failure becomes LocalException 4001.
                throw ex;
            }
            catch (Exception)
            {
                throw new LocalException(4001);
            }
        } 

        /// <summary>
        /// Works like the byte-array overload, but opens the PDF from a file path.
        /// </summary>
        public static Bitmap GetImageFromPDF(string filename, int PageNumber, int DPI, string password)
        {
            try
            {
                PageNumber--;
                IntPtr ctx = NativePDFRenderer.NewContext(IntPtr.Zero, IntPtr.Zero, 1024 * 1024 * 256);
                IntPtr buf = NativePDFRenderer.OpenFile(ctx, filename);
                IntPtr doc = NativePDFRenderer.OpenDocumentStream(ctx, "pdf", buf);

                if (NativePDFRenderer.NeedsPassword(doc) != 0)
                    NativePDFRenderer.AuthenticatePassword(doc, password);

                int total = NativePDFRenderer.CountPages(doc);

                Bitmap bitmap = null;
                if (PageNumber >= 0 && PageNumber < total)
                {
                    IntPtr page = NativePDFRenderer.LoadPage(doc, PageNumber);
                    Rectangle r = NativePDFRenderer.BoundPage(doc, page);
                    bitmap = Render(ctx, doc, page, r, DPI);
                    NativePDFRenderer.FreePage(doc, page);
                }
                NativePDFRenderer.CloseDocument(doc);
                NativePDFRenderer.CloseStream(buf);
                NativePDFRenderer.FreeContext(ctx);
                return bitmap;
            }
            catch (LocalException ex)                
            {
                throw ex;
            }
            catch (Exception)
            {
                throw new LocalException(4001);
            }
        }

        /// <summary>
        /// Renders page into an RGB pixmap scaled by DPI/72, then copies it into a 24bpp GDI+
        /// bitmap; the pixmap is dropped afterwards, and the caller owns the returned Bitmap.
        /// </summary>
        private static unsafe Bitmap Render(IntPtr ctx, IntPtr doc, IntPtr page, Rectangle r, int DPI)
        {
            Matrix ctm = new Matrix();
            IntPtr pix = IntPtr.Zero;
            IntPtr dev = IntPtr.Zero;
            float zoom;

            // PDF units are 1/72 inch. At DPI 144, zoom is 2 and a 612×792 page box becomes
            // 1224×1584 pixels.
            zoom = (float)(((float)DPI) / 72.0);

            int w = (int)(zoom * (r.Right - r.Left));
            int h = (int)(zoom * (r.Bottom - r.Top));

            // A and D scale x and y equally, so the aspect ratio is kept.
            ctm.A = zoom;
            ctm.D = zoom;

            pix = NativePDFRenderer.NewPixmap(ctx, NativePDFRenderer.FindDeviceColorSpace(ctx, "DeviceRGB"), w, h);

            // The pixmap is filled with 0xff before drawing, so areas the page leaves unpainted
            // come out white.
            NativePDFRenderer.ClearPixmap(ctx, pix, 0xff);

            dev = NativePDFRenderer.NewDrawDevice(ctx, pix);
            NativePDFRenderer.RunPage(doc, page, dev, ctm, IntPtr.Zero);
            NativePDFRenderer.FreeDevice(dev);
            dev = IntPtr.Zero;

            Bitmap ret = new Bitmap(w, h, PixelFormat.Format24bppRgb);
            BitmapData data = ret.LockBits(new System.Drawing.Rectangle(0, 0, w, h), ImageLockMode.ReadWrite, ret.PixelFormat);

            byte* bits = (byte*)(void*)NativePDFRenderer.GetSamples(ctx, pix);
            byte* bits_data = (byte*)(void*)data.Scan0;

            // The source has 4 bytes per pixel and rows of exactly w*4 bytes; the destination has
            // 3 bytes per pixel and rows of data.Stride bytes, which can include padding.
            for (int y = 0; y < h; y++)
            {
                byte* rgb = bits_data;
                byte* abgr = bits;
                for (int i = 0; i < w; i++)
                {
                    // The first three source bytes are written in reverse order, because a 24bpp
                    // GDI+ bitmap stores blue first; the fourth source byte is skipped.
                    rgb[2] = abgr[0];
                    rgb[1] = abgr[1];
                    rgb[0] = abgr[2];

                    rgb += 3;
                    abgr += 4;
                }
                // Stepping by Stride rather than w*3 keeps each row aligned when GDI+ pads it.
                bits_data += data.Stride;
                bits += w * 4;
            } 

            ret.UnlockBits(data);
            // The bitmap is unlocked before the native pixmap is dropped, so no pointer into
            // either buffer outlives this call.
            NativePDFRenderer.DropPixmap(ctx, pix);

            return ret;
        }
    }
}
