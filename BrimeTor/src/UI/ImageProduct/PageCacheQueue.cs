/*
 * Caches rendered pages, keyed by 1-based page number, for the document set by InitQueue.
 * ImageProducer's Daemon pushes images in, and GetImage serves them when the DPI matches;
 * otherwise it renders directly. When more than MaxCount pages are held, pages more than three
 * away from the viewer's current page are disposed. Those pages are also released from BookView,
 * and RequestEvent is then signaled. The constructor publishes the newest instance through
 * Instance, and the document fields are static, so every instance shares them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BrimeTor.UI.PdfViewer;

namespace BrimeTor.UI.ImageProduct
{
    public class PageCacheQueue
    {
        private Dictionary<int,PdfImage> m_queue = null;

        public AutoResetEvent RequestEvent;

        private static PageCacheQueue m_PageCacheQueue;

        private static string m_filename;

        private static string m_password;

        private static int m_dpi;

        private static int m_pagecount;

        private static int m_currentpagenum;

        /// <summary>
        /// Each construction replaces the instance that Instance returns.
        /// </summary>
        public PageCacheQueue()
        {
            m_queue = new Dictionary<int, PdfImage>();
            RequestEvent = new System.Threading.AutoResetEvent(false);
            m_PageCacheQueue = this;
        }

        public static PageCacheQueue Instance
        {
            get
            {
                return m_PageCacheQueue;
            }
        }

        /// <summary>
        /// Seven pages matches the window of the current page ±3. With 8 distinct pages cached, at
        /// least one must lie outside that window.
        /// </summary>
        private static int m_MaxCount = 7;
        
        public static int MaxCount
        {
            get
            {
                return m_MaxCount;
            }
        }

        /// <summary>
        /// Empties the cache before recording the new document's file, password and DPI, so no page
        /// from the previous file survives.
        /// </summary>
        public void InitQueue(string filename, string password, int dpi, int pagecount, int pagenum)
        {
            clear();
            m_filename = filename;
            m_password = password;
            m_dpi = dpi;
            m_pagecount = pagecount;
            m_currentpagenum = pagenum;
        }

        /// <summary>
        /// A page already present is replaced, which keeps at most one image per page.
        /// </summary>
        public void Push(PdfImage obj)
        {
            lock (m_queue)
            {
                if (m_queue.ContainsKey(obj.AtPage))
                {
                    m_queue[obj.AtPage] = obj;
                }
                else
                {
                    m_queue.Add(obj.AtPage, obj);
                }

                // removeFartherPage locks m_queue again; this is allowed because C# locks are
                // re-entrant on the same thread.
                if (m_queue.Count > MaxCount)
                {
                    removeFartherPage();
                }
            }
        }

        /// <summary>
        /// Returns a cached image only when the DPI matches; otherwise it renders synchronously on
        /// the calling thread without caching. This lookup takes the lock.
        /// </summary>
        public System.Drawing.Image GetImage(int pagenum,int dpi)
        {
            System.Drawing.Image ret = null;

            PdfImage item = null;
            lock (m_queue)
            {
                if (m_queue.ContainsKey(pagenum))
                { item = m_queue[pagenum]; }
            }
            // A page cached at 96 DPI but requested at 144 counts as a miss and is rendered again.
            if (item != null && item.DPI == dpi)
            {
                System.Diagnostics.Trace.WriteLine("Hit Image Page");
                ret = item.PageImage;
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("Not Hit Image Page");
                ret = PdfParseHelper.GetPageFromPDF(m_filename, pagenum, dpi, m_password);
            }
            return ret;
        }

        private void clear()
        {
            lock (m_queue)
            {
                m_queue.Clear();
            }
        }

        /// <summary>
        /// Each pass walks the keys and removes the first page outside current ±3. It breaks right
        /// after Remove, because changing the dictionary would invalidate the enumerator. Once a
        /// pass has seen a page inside the window before removing one, the loop ends, so several
        /// far pages may stay cached.
        /// </summary>
        private void removeFartherPage()
        {
            bool done = false;

            lock (m_queue)
            {
                while (!done && m_queue.Count > 0)
                {
                    foreach (int k in m_queue.Keys)
                    {

                        if (k < PdfViewControl.Instance.Current_PageNum - 3 || k > PdfViewControl.Instance.Current_PageNum + 3)
                        {
                            m_queue[k].PageImage.Dispose();
                            // Page k is at index k-1 in BookView, and its image is disposed and
                            // cleared together with the cached one.
                            BookView.Instance[k-1].Image.Dispose();
                            BookView.Instance[k-1].Image=null;
                            m_queue.Remove(k);
                            System.Diagnostics.Trace.WriteLine("Remove Cache Page:" + k + " " );
                            break;
                        }
                        done = true;
                    }
                }
                // Signaled after every trim, even when nothing was removed.
                lock (RequestEvent)
                {
                    RequestEvent.Set();
                }

                System.Diagnostics.Trace.WriteLine("Cache Page rest:" + m_queue.Count);
            }
        }
    }
}
