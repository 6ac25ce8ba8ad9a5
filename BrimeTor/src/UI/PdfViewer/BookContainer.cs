/*
 * Hosts one BookView in a panel, with a vertical BookScrollBar docked right and a hidden
 * BookHScrollBar docked bottom, and turns mouse-wheel and left-button drags into scroll requests.
 * AutoScroll is off. Each input handler works out a new bar value, clamps it, and passes the old
 * and new values to the bar's MyScrollHandle delegate. The most recently built container, its
 * vertical bar and one shared DocumentPDU are exposed as static properties. Page-view setup calls
 * are forwarded to the BookView along with that shared document. A mask control docked at the top
 * of the view can be shown or hidden on request.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrimeTor.UI.CustomControl;

namespace BrimeTor.UI.PdfViewer
{
    public class BookContainer : Panel
    {
        /// <summary>
        /// Static, so constructing a second container replaces the bar that MyScrollBar returns.
        /// </summary>
        private static BookScrollBar m_MyScrollBar;
        private static BookContainer m_Instance;
        /// <summary>
        /// Created once per process and handed to every InitPageViews and CreatePageViews call, so
        /// all containers share the same document.
        /// </summary>
        private static DocumentPDU m_DocumentPDU = new DocumentPDU();

        public static BookScrollBar MyScrollBar
        {
            get { return m_MyScrollBar; }
        }

        public static BookContainer Instance
        {
            get { return m_Instance; }
        }

        public static DocumentPDU DocumentPDU
        {
            get { return m_DocumentPDU; }
        }

        public BookView BookView
        {
            get { return m_BookView; }
        }
        private bool IsPageInitDone() { return m_BookView.PageInitDone; }

        private MaskControl m_MaskControl;

        /// <summary>
        /// The mask must exist before AddMaskControl runs, and InitializeComponent must create
        /// m_BookView before CenterBookView and AddMaskControl use it.
        /// </summary>
        public BookContainer()
        {
            m_MaskControl = new MaskControl();
            InitializeComponent();

            this.CenterBookView();
            this.AddMaskControl();
            m_Instance = this;
            // Scroll and Resize each get a second handler here, on top of the ones
            // InitializeComponent attaches, so both handlers run on every such event.
            this.Scroll += new ScrollEventHandler(OnScrollIgnored);
            this.MouseWheel += new MouseEventHandler(OnMouseWheelScroll);
            this.Resize += new EventHandler(OnResizeBookView);

            this.BackColor = System.Drawing.Color.Transparent;
        }

        private void AddMaskControl()
        {
            m_BookView.Controls.Add(m_MaskControl);
            m_MaskControl.Dock = DockStyle.Top;
            m_MaskControl.Visible = false;
        }

        /// <summary>
        /// Bringing the mask to the front when it is shown keeps it above any page views added to
        /// the BookView after it.
        /// </summary>
        public void SetMaskVisible(bool bVisible)
        {
            if (bVisible)
            {
                m_MaskControl.Visible = true;
                m_MaskControl.BringToFront();
            }
            else
            {
                m_MaskControl.Visible = false;
            }
        }

        /// <summary>
        /// Stretches the static BookView to the size of the most recently built container, then
        /// re-centers its pages.
        /// </summary>
        private void OnResizeBookView(object sender, EventArgs e)
        {
            if (BrimeTor.UI.PdfViewer.BookView.Instance != null)
            {
                BrimeTor.UI.PdfViewer.BookView.Instance.Width = Instance.Width;
                BrimeTor.UI.PdfViewer.BookView.Instance.Height = Instance.Height;
            }

            BrimeTor.UI.PdfViewer.BookView.Instance.CenterPages();

        }

        /// <summary>
        /// Toggles between 0 and 1, so only every second wheel event scrolls; the first one of each
        /// pair just arms the flag.
        /// </summary>
        int iWheelFlag = 0;
        private void OnMouseWheelScroll(object sender, MouseEventArgs e)
        {
            if (iWheelFlag == 0)
            {
                iWheelFlag = 1;
                return;
            }

            iWheelFlag = 0;
            int iOldValue = BookScrollBar.Instance.Value;
            int iNewValue = 0;
            // SmallChange is forced to 120 just below, so the step always ends up as 120 per
            // handled wheel event.
            int iStep = 120; //from system default
            // A negative Delta (wheel pulled toward the user) increases the bar value, which
            // scrolls further down the book.
            if (e.Delta < 0)
            {
                BookScrollBar.Instance.SmallChange = 120;
                if (iStep < BookScrollBar.Instance.SmallChange)
                {
                    iStep = BookScrollBar.Instance.SmallChange;
                }
                iNewValue = iOldValue + iStep;

                
            }
            else
            {

                BookScrollBar.Instance.SmallChange = 120;

                if (iStep < BookScrollBar.Instance.SmallChange)
                {
                    iStep = BookScrollBar.Instance.SmallChange;
                }

                iNewValue = iOldValue - iStep;

            }


            if (iNewValue < 0)
            {
                iNewValue = 0;
            }

            // The upper limit is Maximum minus the container height. For example, with Maximum
            // 2000 and height 221, any request above 1779 becomes 1779.
            if (iNewValue > BookScrollBar.Instance.Maximum - BookContainer.Instance.Height)
            {
                iNewValue = BookScrollBar.Instance.Maximum - BookContainer.Instance.Height;
            }

            BookScrollBar.Instance.MyScrollHandle(iOldValue, iNewValue);
            // Takes focus back so that later wheel events keep reaching this panel.
            this.Focus();

        }

        private void OnScrollIgnored(object sender, ScrollEventArgs e)
        {
        }

        private void bookContainer_Resize(object sender, EventArgs e)
        {
            if (IsPageInitDone())
            {
                this.CenterBookView();
            }


        }

        public void InitPageViews()
        {
            this.BookView.InitPageViews(DocumentPDU);
        }

        public void CreatePageViews()
        {
            this.BookView.CreatePageViews(DocumentPDU);
        }

        public void InitPaveViewInfo()
        {
            this.BookView.InitPaveViewInfo();
        }

        /// <summary>
        /// A failure while clearing is logged and swallowed, so the caller carries on as if
        /// clearing had succeeded.
        /// </summary>
        public void ClearPageViews()
        {
            try
            {
                this.BookView.ClearPageViews();
            }
            catch (Exception ex)
            {
                SystemLogger.Log(ex);
                
            }


        }


        private Point m_mousedown_position;
        /// <summary>
        /// Only the horizontal position changes. For example, a 300-wide view in a 366-wide
        /// container gets Left = (366 - 300) * 0.5 = 33. A view as wide as the container or wider
        /// is pinned at Left 0.
        /// </summary>
        public void CenterBookView()
        {
            Point l = m_BookView.Location;
            Size containerSize = m_BookView.Size;
            Size s = this.ClientSize;
            int i = this.HorizontalScroll.Value;
            int i2 = this.VerticalScroll.Value;


            int m_l = this.Margin.Left;
            int m_t = this.Margin.Top;


            if (m_BookView.Width < this.Width)
            {
                // The width used here comes from the static BookView.Instance, while the
                // comparison above uses m_BookView.
                int x = (int)((this.Width - BrimeTor.UI.PdfViewer.BookView.Instance.Width) * 0.5);
                m_BookView.Left = x;
            }
            else
            {
                m_BookView.Left = 0;
            }
        }

        private void bookContainer_Scroll(object sender, ScrollEventArgs e)
        {
            m_BookView.Refresh();
        }

        /// <summary>
        /// Stores the cursor position in screen coordinates, so drag distances stay correct even
        /// when the view itself moves underneath the cursor.
        /// </summary>
        private void m_BookView_MouseDown(object sender, MouseEventArgs e)
        {
            Point p = Control.MousePosition;
            m_mousedown_position = new Point(p.X, p.Y);
        }

        /// <summary>
        /// These hold the drag offset already applied since the button went down; mouse-up resets
        /// them so the next drag starts fresh.
        /// </summary>
        static int iOldY = 0;
        static int iOldX = 0;
        private void m_BookView_MouseUp(object sender, MouseEventArgs e)
        {
            iOldY = 0;
            iOldX = 0;
        }

        private void m_BookView_MouseMove(object sender, MouseEventArgs e)
        {
            Control control = (Control)sender;
            if (e.Button == MouseButtons.Left)
            {
                Point p = Control.MousePosition;
                // passy is the horizontal drag distance and passx the vertical one, each measured
                // as press position minus current position.
                int passy = m_mousedown_position.X - p.X;
                int passx = m_mousedown_position.Y - p.Y;
                // Only the change since the last applied offset is scrolled. For example, pressing
                // at Y 300 and moving to 260 gives passx 40 and a step of 40; moving on to 250
                // gives passx 50 and a step of 10.
                if (iOldY != passx && passx != 0)
                {
                    int iStepY = passx - iOldY;
                    int iOldValueY = BookScrollBar.Instance.Value;
                    int iNewValueY = iOldValueY + iStepY;
                    // Unlike the wheel handler, this clamps to the bar's full Minimum..Maximum
                    // range.
                    if (iNewValueY < BookScrollBar.Instance.Minimum)
                        iNewValueY = BookScrollBar.Instance.Minimum;
                    else if (iNewValueY > BookScrollBar.Instance.Maximum)
                        iNewValueY = BookScrollBar.Instance.Maximum;

                    BookScrollBar.Instance.MyScrollHandle(iOldValueY, iNewValueY);
                    iOldY = passx;
                }
                // The horizontal bar is updated even while it is hidden.
                if (iOldX != passy && passy != 0)
                {
                    int iStepY = passy - iOldX;
                    int iOldValueY = BookHScrollBar.Instance.Value;
                    int iNewValueY = iOldValueY + iStepY;
                    if (iNewValueY < BookHScrollBar.Instance.Minimum)
                        iNewValueY = BookHScrollBar.Instance.Minimum;
                    else if (iNewValueY > BookHScrollBar.Instance.Maximum)
                        iNewValueY = BookHScrollBar.Instance.Maximum;

                    BookHScrollBar.Instance.MyScrollHandle(iOldValueY, iNewValueY);
                    iOldX = passy;
                }
            }
        }

        /// <summary>
        /// Pressing on the panel background also hides the stamp setup control; any exception from
        /// that lookup is ignored.
        /// </summary>
        private void Parent_MouseDown(object sender, MouseEventArgs e)
        {
            Point mp = Control.MousePosition;
            m_mousedown_position = new Point(mp.X, mp.Y);

            try
            {
                StampSetupControl.Instance.Visible = false;
            }
            catch { }
        }

        private void Parent_MouseUp(object sender, MouseEventArgs e)
        {
            iOldY = 0;
            iOldX = 0;
        }

        /// <summary>
        /// Counts skipped move events: with left button down, three events return early and the
        /// fourth scrolls, which thins out scroll updates during background drags.
        /// </summary>
        int iMaskDelayTime = 0;

        private void Parent_MouseMove(object sender, MouseEventArgs e)
        {
            Control control = (Control)sender;
            if (e.Button == MouseButtons.Left)
            {
                if (iMaskDelayTime < 3)
                {
                    iMaskDelayTime++;
                    return;
                }

                iMaskDelayTime = 0;
                Point p = Control.MousePosition;
                int passy = m_mousedown_position.X - p.X;
                int passx = m_mousedown_position.Y - p.Y;
                // Here the horizontal update sits inside the vertical-change branch, so it runs
                // only when the vertical offset has changed.
                if (iOldY != passx && passx != 0)
                {
                    int iStepY = passx - iOldY;
                    int iOldValueY = BookScrollBar.Instance.Value;
                    int iNewValueY = iOldValueY + iStepY;
                    if (iNewValueY < BookScrollBar.Instance.Minimum)
                        iNewValueY = BookScrollBar.Instance.Minimum;
                    else if (iNewValueY > BookScrollBar.Instance.Maximum)
                        iNewValueY = BookScrollBar.Instance.Maximum;

                    BookScrollBar.Instance.MyScrollHandle(iOldValueY, iNewValueY);
                    iOldY = passx;

                    int iStepX = passy - iOldX;
                    int iOldValueX = BookHScrollBar.Instance.Value;
                    int iNewValueX = iOldValueX + iStepX;
                    if (iNewValueX < BookHScrollBar.Instance.Minimum)
                        iNewValueX = BookHScrollBar.Instance.Minimum;
                    else if (iNewValueX > BookHScrollBar.Instance.Maximum)
                        iNewValueX = BookHScrollBar.Instance.Maximum;

                    BookHScrollBar.Instance.MyScrollHandle(iOldValueX, iNewValueX);
                    iOldX = passy;
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 組件設計器生成的代碼

        /// <summary> 
        /// 設計器支持所需的方法 - 不要
        /// 使用代碼編輯器修改此方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.m_BookView = new BookView();
            this.SuspendLayout();
            // 
            // refreshTimer
            // 
            this.refreshTimer.Interval = 250;
            // 
            // MyScrollBar
            // 
            m_MyScrollBar = new BookScrollBar();
            this.Controls.Add(m_MyScrollBar);
            m_MyScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            m_MyScrollBar.Minimum = 0;
            m_MyScrollBar.Maximum = this.m_BookView.Height;

            BookHScrollBar myhbar = new BookHScrollBar();
            this.Controls.Add(myhbar);
            myhbar.Dock = System.Windows.Forms.DockStyle.Bottom;
            myhbar.Minimum = 0;
            myhbar.Maximum = this.Width;
            myhbar.Visible = false;
            // 
            // m_BookView
            // 
            this.m_BookView.Location = new System.Drawing.Point(0, 0);
            this.m_BookView.Name = "m_BookView";
            this.m_BookView.Size = new System.Drawing.Size(this.Width, this.Height);
            this.m_BookView.TabIndex = 1;
            this.m_BookView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_BookView_MouseMove);
            this.m_BookView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_BookView_MouseDown);
            this.m_BookView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_BookView_MouseUp);
            // 
            // BookContainer
            // 
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Parent_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Parent_MouseUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Parent_MouseMove);

            this.AutoScroll = false;
            this.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.Controls.Add(this.m_BookView);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "bookContainer";
            this.Size = new System.Drawing.Size(366, 221);
            this.Scroll += new System.Windows.Forms.ScrollEventHandler(this.bookContainer_Scroll);
            this.Resize += new System.EventHandler(this.bookContainer_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// refreshTimer gets a 250 ms interval in InitializeComponent, and the timer and any other
        /// components in this container are disposed with the panel.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer refreshTimer;
        /// <summary>
        /// Created in InitializeComponent; the constructor and the mouse, resize and centering
        /// handlers all depend on it.
        /// </summary>
        BookView m_BookView;
    }
}
