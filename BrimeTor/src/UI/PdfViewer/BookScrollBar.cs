/*
 * Keeps a vertical scroll bar and a stack of book pages in step. The bar's range comes from the
 * summed page heights, and scrolling moves every page's PageY by the change in value, showing only
 * pages near the viewport. Pages move through three entry points: OnScroll for user drags, batched
 * over several events; ScrollTo, reached through the MyScrollHandle delegate; and ScrollToPage,
 * reached through ScrollPageHander, which lays out all pages around one chosen page. RefreshBar
 * recomputes the range and step sizes after pages change, and Restoration returns the bar to a
 * hidden, one-viewport state. The most recently built bar is kept in a static Instance that
 * RefreshBar itself reads.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
namespace BrimeTor.UI.PdfViewer
{
    public class BookScrollBar : VScrollBar
    {
        /// <summary>
        /// Most recently constructed bar. The constructor sets it before calling RefreshBar,
        /// because RefreshBar reads Instance.Height.
        /// </summary>
        private static BookScrollBar instance;
        /// <summary>
        /// Public delegate fields that the constructor wires to ScrollTo and ScrollToPage, so other
        /// code can scroll the pages by invoking them.
        /// </summary>
        public ScrollHandler MyScrollHandle;
        public ScrollPage ScrollPageHander;
        /// <summary>
        /// Sum of scroll deltas that OnScroll has received but not yet applied to the pages.
        /// </summary>
        private int pendingDelta;
        /// <summary>
        /// Events left before OnScroll flushes pendingDelta. It starts at 5 and is reset to 5 after
        /// each flush.
        /// </summary>
        private int scrollCountdown;
        private IContainer components;


        public static BookScrollBar Instance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return instance; 
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        public BookScrollBar()
        {
            scrollCountdown = 5;
            InitializeComponent();
            instance = this;
            RefreshBar();
            // RefreshBar sets SmallChange to a share of the total page height; this line replaces
            // that with 120 for the initial bar.
            SmallChange = 120;
            Scroll += new ScrollEventHandler(OnScroll);
            MyScrollHandle += new ScrollHandler(ScrollTo);
            ScrollPageHander += new ScrollPage(ScrollToPage);
            MouseEnter += new EventHandler(OnMouseEnterBar);
            Visible = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        private void OnMouseEnterBar(object sender, EventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        private void ScrollToPage(int pageNum)
        {
            try
            {
                // pageNum is 1-based. The chosen page goes 10 px below the top, unless it and the
                // pages after it are shorter than the container. In that case it is pushed down so
                // the last page ends at the container bottom: with a container of 800, two
                // remaining pages of 300 and PageSpace 10, restHeight is 620 and pageTop is 180.
                int pageTop = 10;
                long restHeight = 0L;
                for (int i = pageNum; i <= BookView.Instance.Count; i++)
                {
                    var page = BookView.Instance[i - 1];
                    restHeight = restHeight + page.Height + DocumentPDU.PageSpace;
                }
                if (restHeight < BookContainer.Instance.Height)
                    pageTop = (int)(BookContainer.Instance.Height - restHeight);
                BookView.Instance[pageNum - 1].PageY = pageTop;
                long stacked = 0L;
                // Pages above are stacked upward from pageTop, each lifted by the heights and gaps
                // between it and the chosen page. At the end, stacked holds the total height above
                // the chosen page, which becomes the scroll value.
                for (int i = pageNum - 1; i >= 1; i--)
                {
                    var page = BookView.Instance[i - 1];
                    var pDU = page.PDU;
                    int height = page.Height;
                    stacked = stacked + height + DocumentPDU.PageSpace;
                    page.PageY = pageTop - stacked;
                }
                // Clamping keeps Value at or below the start of the last full viewport, which is
                // Maximum minus the container height.
                if (stacked > Maximum - BookContainer.Instance.Height)
                    stacked = Maximum - BookContainer.Instance.Height;
                Value = (int)stacked;
                // Pages below start one page-plus-gap under pageTop. This method sets only PageY;
                // Top and Visible are set by ScrollTo and OnScroll.
                stacked = BookView.Instance[pageNum - 1].Height + DocumentPDU.PageSpace;
                for (int i = pageNum + 1; i <= BookView.Instance.Count; i++)
                {
                    var page = BookView.Instance[i - 1];
                    var pDU = page.PDU;
                    int height = page.Height;
                    page.PageY = pageTop + stacked;
                    stacked = stacked + height + DocumentPDU.PageSpace;
                }
            }
            catch (Exception e)
            {
                // An out-of-range pageNum shows up here as an indexing exception, which is only
                // logged.
                SystemLogger.Log("BookScrollBar.ScrollToPage", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        private void OnEmptyEvent(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        private void ScrollTo(int oldVal, int newVal)
        {
            if (BookView.Instance.Count == 0)
                return;
            // Maximum is raised to at least the container height, so maxValue below is not
            // negative.
            Maximum = Maximum < BookContainer.Instance.Height ? BookContainer.Instance.Height : Maximum;
            int maxValue = Maximum - BookContainer.Instance.Height;
            if (newVal > maxValue)
                newVal = maxValue;
            int delta = newVal - oldVal;
            try
            {
                for (int i = 0; i < BookView.Instance.Count; i++)
                {
                    var page = BookView.Instance[i];
                    var pDU = page.PDU;
                    // Pages move opposite to the value: scrolling down by 120 lifts every page by
                    // 120.
                    page.PageY -= delta;
                    long pageY = page.PageY;
                    long pageBottom = pageY + page.Height;
                    int height = BookContainer.Instance.Height;
                    // Pages stay visible within a band reaching 1000 px above and below the
                    // container. A page counts if its top or bottom lies in the band, or if it
                    // spans the band. With a container height of 800 the band runs from -1000 to
                    // 1800, so a page at PageY 2000 is hidden.
                    int bandTop = -1000;
                    int bandBottom = 1000 + height;
                    if (pageY >= bandTop && pageY <= bandBottom || pageBottom >= bandTop && pageBottom <= bandBottom || (pageY <= bandTop && pageBottom >= bandBottom))
                    {
                        page.Visible = true;
                        page.Top = (int)page.PageY;
                    }
                    else
                        page.Visible = false;
                }
                // Value is never set below Minimum.
                newVal = newVal > Minimum ? newVal : Minimum;
                Value = newVal;
            }
            catch (Exception e)
            {
                SystemLogger.Log("BookScrollBar.ScrollTo", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        private void OnScroll(object sender, ScrollEventArgs e)
        {
            try
            {
                // Deltas are buffered. The first four nonzero-delta events only add to
                // pendingDelta; the fifth event, or any event with zero delta, applies the
                // buffered sum plus its own delta. Five steps of 120 therefore move the pages 600
                // at once, and the pages trail the thumb in between.
                scrollCountdown--;
                int delta = e.NewValue - e.OldValue;
                if (scrollCountdown != 0 && delta != 0)
                {
                    pendingDelta += delta;
                    return;
                }

                delta += pendingDelta;
                pendingDelta = 0;
                scrollCountdown = 5;
                // Uses the same shift and visibility band as ScrollTo, but without clamping or
                // setting Value, since the event already carries the bar's own new value.
                for (int i = 0; i < BookView.Instance.Count; i++)
                {
                    var page = BookView.Instance[i];
                    var pDU = page.PDU;
                    page.PageY -= delta;
                    long pageY = page.PageY;
                    long pageBottom = pageY + page.Height;
                    int height = BookContainer.Instance.Height;
                    int bandTop = -1000;
                    int bandBottom = 1000 + height;
                    if (pageY >= bandTop && pageY <= bandBottom || pageBottom >= bandTop && pageBottom <= bandBottom || pageY <= bandTop && pageBottom >= bandBottom)
                    {
                        page.Visible = true;
                        page.Top = (int)page.PageY;
                    }
                    else
                        page.Visible = false;
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("BookScrollBar.OnScroll", ex);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        public void RefreshBar()
        {
            try
            {
                int value = Value;
                int oldMaximum = Maximum;
                // Maximum becomes the total page height, with one PageSpace per page. With no
                // pages it falls back to the BookView height, and it is at least the container
                // height when a container exists.
                Minimum = 0;
                int totalHeight = 0;
                for (int i = 0; i < BookView.Instance.Count; i++)
                {
                    int height = BookView.Instance[i].Height;
                    totalHeight += height + DocumentPDU.PageSpace;
                }

                if (totalHeight == 0)
                    totalHeight = BookView.Instance.Height;
                Maximum = totalHeight;
                if (BookContainer.Instance != null)
                {
                    if (totalHeight < BookContainer.Instance.Height)
                        Maximum = BookContainer.Instance.Height;
                }

                int newMaximum = Maximum;
                // The old value is scaled by the change in range to keep the relative position: a
                // value of 500, with Maximum going from 2000 to 4000, becomes 1000.
                double ratio = (double)newMaximum / (double)oldMaximum;
                int newValue = (int)(value * ratio);
                if (newValue > Maximum - Instance.Height)
                    newValue = Maximum - Instance.Height;
                Value = newValue;
                // LargeChange is one viewport: the container height when there is a container.
                LargeChange = Maximum;
                if (BookContainer.Instance != null)
                    LargeChange = BookContainer.Instance.Height;
                // When pages exist, SmallChange is 1% of the total height, so 30000 gives 300.
                int heightPerPage = BookView.Instance.Height;
                if (BookView.Instance.Count > 0)
                    heightPerPage = totalHeight / 100;
                SmallChange = heightPerPage;
                // With oldVal 0, ScrollTo shifts every page by the whole new value and refreshes
                // visibility.
                ScrollTo(0, newValue);
            }
            catch (Exception e)
            {
                SystemLogger.Log("BookScrollBar.RefreshBar", e);
            }
        }

        /// <summary>
        /// Resets the bar to a one-viewport range at value 0 and hides it. Page positions are left
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]        public void Restoration()
        {
            Minimum = 0;
            Maximum = BookContainer.Instance.Height;
            Value = 0;
            Visible = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// Signatures for MyScrollHandle and ScrollPageHander, matching ScrollTo and ScrollToPage.
        /// </summary>
        public delegate void ScrollHandler(int oldVal, int newVal);
        public delegate void ScrollPage(int pageNum);
    }
}
