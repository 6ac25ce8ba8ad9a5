/*
 * Horizontal scroll bar that shifts the static BookView sideways by changing its Left.
 * Programmatic scrolls pass old and new positions through the public MyScrollHandle delegate,
 * whose handler clamps the target to the overflow width and moves the view. User scroll events set
 * Left directly from the new value. Both paths read the most recently built BookView and
 * BookContainer through their static Instance properties.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace BrimeTor.UI.PdfViewer
{
    public class BookHScrollBar : HScrollBar
    {
        public delegate void ScrollHandler(int oldVal, int newVal);

        /// <summary>
        /// A public multicast delegate field: the constructor adds this bar's own handler, and
        /// other code may add more or invoke it directly.
        /// </summary>
        public ScrollHandler MyScrollHandle;
        private static BookHScrollBar m_Instance;
        public static BookHScrollBar Instance
        {
            get { return m_Instance; }
        }
        public BookHScrollBar()
        {
            InitializeComponent();
            m_Instance = this;
            this.VisibleChanged += new EventHandler(BookHScrollBar_VisibleChanged);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(BookHScrollBar_Scroll);

            MyScrollHandle += new ScrollHandler(BookHScrollBar_ScrollHandler);
        }

        private void BookHScrollBar_ScrollHandler(int oldVal, int newVal)
        {
            try
            {
                // With no pages there is nothing to scroll, so the request is dropped; any
                // exception in this handler is also swallowed.
                if (BookView.Instance.Count == 0) return;

                int m = newVal;
                if (m <= 0)
                    m = 0;
                // The target is clamped to 0..(view width - container width). For example, with an
                // 800-wide view in a 366 container, a request of 500 becomes 434.
                if (m >= BookView.Instance.Width - BookContainer.Instance.Width)
                    m = BookView.Instance.Width - BookContainer.Instance.Width;

                if (BookView.Instance.Width > BookContainer.Instance.Width)
                {
                    // The view moves by the difference from oldVal, so oldVal must equal the
                    // current offset -Left or the view drifts. The bar's Value is then re-read
                    // from the new Left and floored at Minimum.
                    int distance = (m - oldVal );
                    BookView.Instance.Left -= distance;
                    int s = -BookView.Instance.Left;
                    s = s < this.Minimum ? this.Minimum : s;
                    this.Value = s;
                }
            }
            catch
            {
                
            }
        }

        private void BookHScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            BookView.Instance.Left = -e.NewValue;
        }

        private void BookHScrollBar_VisibleChanged(object sender, EventArgs e)
        {
            // Each time the bar is shown, its range is rebuilt from the current widths and the
            // position is reset to the left edge.
            if (this.Visible)
            {
                RefreshBar();
                this.Value = 0;
            }
        }


        public void RefreshBar()
        {
            try
            {
                this.Minimum = 0;
                int iMax = BookView.Instance.Width;
                this.Maximum = iMax;
                // SmallChange is a tenth of the view width; for example, an 800-wide view scrolls
                // 80 per small step. LargeChange is one container width.
                int iStep = (int)(this.Maximum / 10);
                this.SmallChange = iStep;
                this.LargeChange = BookContainer.Instance.Width;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Kx79YcM4eMR0TLw|vP4|" + ex.Message);
                Trace.WriteLine(ex.StackTrace);
            }
        }

        private void InitializeComponent()
        {
            // 
            // BookHScrollBar
            // 
            this.Name = "BookVScrollBar";

        }

        public void CenterPostion()
        {

            // The absolute difference keeps the target non-negative. For example, an 800-wide view
            // in a 366 container gives (434) / 2 = 217.
            int centerPos = Math.Abs(BookContainer.Instance.Width - BookView.Instance.Width) / 2;           
            // The current offset -Left is passed as the old value, so the handler moves the view
            // by exactly the distance needed to reach the center.
            MyScrollHandle(-BookView.Instance.Left, centerPos);

        }
    }
}
