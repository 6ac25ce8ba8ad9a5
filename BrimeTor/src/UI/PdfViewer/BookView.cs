/*
 * Lays out one PageView control per document page in a vertical stack, sizes and centres it inside
 * BookContainer, and keeps BookScrollBar, BookHScrollBar and PdfViewControl in step.
 * CreatePageViews builds the hidden views from a DocumentPDU. InitPaveViewInfo, ZoomPageViews or
 * ResizeBookView then assign vertical positions and widths, and ClearPageViews tears everything
 * down. A background thread drains a lock-guarded queue filled by AddImage and calls
 * PageViewNewImg on each queued page outside the lock. The last constructed instance is published
 * through the static Instance, and several methods work through Instance rather than this. WndProc
 * converts the coordinates of some messages to screen space and posts them to the parent window.
 */
using System;
using System.Collections.Generic;
using BrimeTor.Util;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// 文档视图容器的视图绘制区域
    /// </summary>
    public class BookView : UserControl
    {
        /// <summary>
        /// Index i holds the view for page i + 1, matching the curPage set in CreatePageViews.
        /// </summary>
        protected List<PageView> pageViews;
        private System.Timers.Timer reFreshCountTimer;
        private Thread initImgThread;
        /// <summary>
        /// Every access goes through lock(pageViewQue), because the UI thread enqueues and clears
        /// while the image thread dequeues.
        /// </summary>
        private Queue<PageView> pageViewQue;
        /// <summary>
        /// Set by StopImgThread and polled by DequeueImgThread on each pass of its loop.
        /// </summary>
        private bool isStopImgThread;
        private int bookPageCount;
        static private BookView bookView;
        /// <summary>
        /// The rotation degree last applied by ResizeBookView; ClearPageViews resets it to 0.
        /// </summary>
        private int mAngle;
        private int mouseIndex;
        private System.ComponentModel.IContainer components = null;
        #region 鼠标发送到父容器---WindowsAPI
        /// <summary>
        /// Used by WndProc to queue the rewritten message to the parent without waiting for it to
        /// be handled.
        /// </summary>
        [DllImport("User32.dll", SetLastError = true)]
        private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
        [DllImport("User32.dll", SetLastError = true)]
        public static extern IntPtr SetFocus(IntPtr hWnd);
        #endregion
        /// <summary>
        /// 文档视图继承类实例
        /// </summary>
        public static BookView Instance
        {
            get { return BookView.bookView; }
        }
        private ContextMenuStrip mouseToolMenu;
        /// <summary>
        /// 判断页是否初始化完成
        /// </summary>
        public bool PageInitDone
        {
            // True once CreatePageViews has added at least one view; false again after
            // ClearPageViews.
            get { return pageViews.Count > 0; }
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        public BookView()
        {
            InitializeComponent();
            this.pageViews = new List<PageView>();
            this.pageViewQue = new Queue<PageView>();
            this.mouseIndex = -1;
            // A later BookView replaces this one as Instance, and methods that go through Instance
            // then act on that newer control.
            BookView.bookView = this;
            this.Top = 0;
            this.Left = 0;//设置坐标位置
            // Each resize re-checks whether the horizontal scrollbar is needed.
            this.Resize += new System.EventHandler(this.ResizeToFixLeft);
            this.DoubleBuffered = true;//防止按下鼠标重置图片位置
            //创建鼠标右击菜单
            this.CreateMouseToolMenu();
            //使LittleView中的图片可以透明
            this.BackColor = System.Drawing.Color.Transparent;
        }
        private void CreateMouseToolMenu()
        {
        }
        private void ResizeBook(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 视图宽度大于父容器时显示水平拖动条
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ResizeToFixLeft(object sender, EventArgs e)
        {
            // Skipped until the container exists. Example: a view 900 wide in an 800-wide
            // container shows the bar, and at 800 or less it is hidden.
            if (BookContainer.Instance != null)
            {
                int containerWidth = BookContainer.Instance.Width;
                if (this.Width > containerWidth)
                {
                    BookHScrollBar.Instance.Visible = true;
                }
                else
                {
                    BookHScrollBar.Instance.Visible = false;
                }
            }
        }
        /// <summary>
        /// 添加水印
        /// </summary>
        /// <returns></returns>
        public void AddWaterMask()
        {
            // Exceptions are swallowed, and the first one ends the loop at that page.
            try
            {
                for (int i = 0; i < pageViews.Count; i++)
                {
                    pageViews[i].AddWaterMaskImg();
                }
            }
            catch { }
        }
        #region 图片申请内存后台线程相关方法
        /// <summary>
        /// 启动异步线程
        /// </summary>
        /// <returns></returns>
        public void StartImgThread()
        {
            // The flag is reset before the thread starts; a value left true by StopImgThread would
            // make the new loop exit at once.
            this.isStopImgThread = false;
            this.initImgThread = new Thread(this.DequeueImgThread);
            // As a background thread it does not keep the process alive after the UI closes.
            this.initImgThread.IsBackground = true;
            this.initImgThread.Start();
        }
        /// <summary>
        /// 停止异步线程
        /// </summary>
        /// <returns></returns>
        public void StopImgThread()
        {
            // Pending pages are dropped first. A page already dequeued may still finish
            // PageViewNewImg before the loop sees the flag.
            lock (this.pageViewQue)
            {
                this.pageViewQue.Clear();
            }
            this.isStopImgThread = true;
        }
        /// <summary>
        /// 异步线程方法-循环初始化图片
        /// </summary>
        /// <returns></returns>
        private void DequeueImgThread()
        {
            while (!this.isStopImgThread)
            {
                PageView pageView = null;
                // The lock covers only the dequeue. PageViewNewImg runs outside it on this thread,
                // so AddImage is not blocked while an image is built.
                lock (this.pageViewQue)
                {
                    if (this.pageViewQue.Count > 0)
                    {
                        pageView = this.pageViewQue.Dequeue();
                    }
                }
                if (pageView != null)
                {
                    pageView.PageViewNewImg();
                }
                else
                {
                    // Sleeping 10 ms when the queue is empty keeps the loop from spinning at full
                    // CPU.
                    System.Threading.Thread.Sleep(10);
                }
            }
        }
        /// <summary>
        /// 向异步线程添加文档视图绘制视图
        /// </summary>
        /// <returns></returns>
        public void AddImage(PageView pv)
        {
            lock (this.pageViewQue)
            {
                // First in, first out: pages are prepared in the order they were queued.
                this.pageViewQue.Enqueue(pv);
            }
        }
        /// <summary>
        /// 视图改变处理方法
        /// </summary>
        private void BookView_Scroll(object sender, EventArgs e)
        {
            if (BookContainer.Instance == null)
            {
                return;
            }
            // The thresholds are screen Y values. For a container at Y 100 and 800 high: top 100,
            // half 500, bottom 700, end 900.
            System.Drawing.Point containerP = BookContainer.Instance.PointToScreen(BookContainer.Instance.Location);
            int currentTop = containerP.Y; //容器顶部高度
            int half = containerP.Y + (int)(BookContainer.Instance.Height * 0.5);//容器中部高度
            int bottom = containerP.Y + (int)(BookContainer.Instance.Height * 0.75);//容器下部高度
            int end = containerP.Y + BookContainer.Instance.Height;
            for (int i = 0; i < pageViews.Count; i++)
            {
                System.Drawing.Point p = BookView.Instance.PointToScreen(pageViews[i].Location);
                int pageTop = p.Y;
                int pageBottom = p.Y + pageViews[i].Height;
                // The first page whose top lies in the upper half of the container, or whose
                // bottom lies in the last quarter, becomes the 1-based current page. Example: a
                // page top at 350 selects that page.
                if (pageTop >= currentTop && pageTop <= half)
                {
                    PdfViewControl.Instance.Current_PageNum = i + 1;
                    return;
                }
                else if (pageBottom >= bottom && pageBottom <= end)
                {
                    PdfViewControl.Instance.Current_PageNum = i + 1;
                    return;
                }
            }
        }
        /// <summary>
        /// 清除PageViews
        /// </summary>
        public void ClearPageViews()
        {
            // Each view releases its image, leaves the Controls collection and is closed before
            // its slot is nulled and the list is emptied.
            for (int i = 0; i < pageViews.Count; i++)
            {
                pageViews[i].ClearImage();
                if (this.Controls.Contains(pageViews[i]))
                {
                    this.Controls.Remove(pageViews[i]);
                }
                pageViews[i].Close();
                pageViews[i] = null;
            }
            pageViews.Clear();
            // Resetting the angle makes the next ResizeBookView with a nonzero degree apply its
            // swap again.
            mAngle = 0;
            MemoryManage.ClearMemory();
        }

        /// <summary>
        /// 页面视图添加到BookView
        /// </summary>
        /// <returns></returns>
        public void AddPageView(PageView pv)
        {
            try
            {
                // The Contains check makes repeated adds of the same view harmless.
                if (this.Controls.Contains(pv))
                {
                    return;
                }
                this.Controls.Add(pv);
            }
            catch (Exception e)
            {
                SystemLogger.Log("添加:快速加载的实际图像页面时出错！" + e);
            }
        }
        /// <summary>
        /// 从BookView移除页面视图
        /// </summary>
        /// <returns></returns>
        public void RemovePageView(PageView pv)
        {
            try
            {
                if (this.Controls.Contains(pv))
                {
                    this.Controls.Remove(pv);
                }
            }
            catch(Exception e)
            {
                SystemLogger.Log("移除:快速加载的实际图像页面时出错！"+e);
            }
        }
        /// <summary>
        /// 初始化PageViews
        /// </summary>
        /// <param name="pdu"></param>
        public void InitPageViews(DocumentPDU pdu)
        {
        }
        /// <summary>
        /// 初始化PageViews
        /// </summary>
        /// <param name="pdu"></param>
        public void CreatePageViews(DocumentPDU pdu)
        {
            // x, y and viewHeight are computed but not used by the rest of this method.
            int x = (int)Math.Floor(pdu.BookWidth * PdfViewControl.Instance.Current_ZoomLevel);
            int y = (int)Math.Floor(pdu.BookHeight * PdfViewControl.Instance.Current_ZoomLevel);
            int viewHeight = BookContainer.Instance.Height;
            this.bookPageCount = pdu.PagePDUs.Length;
            // Views are appended hidden and without images, and the list is not cleared first, so
            // ClearPageViews must run before building another document.
            for (int i = 0; i < this.bookPageCount; i++)
            {
                PageView pageView = new PageView();
                pageView.Visible = false;
                pageView.Image = null;
                pageView.curPage = i + 1;
                pageView.PDU = pdu.PagePDUs[i];
                pageViews.Add(pageView);
            }
        }
        /// <summary>
        /// 初始化PageViews信息
        /// </summary>
        public void InitPaveViewInfo()
        {
            this.SuspendLayout();
            long posicountY = 0;

            int biggest = 0;
            foreach (PageView pageView in this.pageViews)
            {
                // PageY accumulates each page's PDU height scaled by zoom, floored, plus
                // PageSpace. Example: zoom 1.5 and height 842 give 1263, so the next page starts
                // at 1263 + PageSpace.
                pageView.PageY = posicountY;
                posicountY += (long)Math.Floor(pageView.PDU.PageHeight * PdfViewControl.Instance.Current_ZoomLevel) + DocumentPDU.PageSpace;
                // The view's width tracks the widest page seen so far.
                if (biggest < pageView.Width) { biggest = pageView.Width; this.Width = biggest; }

            }
            // Passing false resumes layout without forcing an immediate layout pass.
            this.ResumeLayout(false);
            // A lone page shorter than the container is centred vertically. Example: a container
            // 900 high and a page 600 high give PageY 150.
            if (this.pageViews.Count == 1 && this.pageViews[0].Height < BookContainer.Instance.Height)
            {
                int offset = (int)((BookContainer.Instance.Height - this.pageViews[0].Height) * 0.5);
                this.pageViews[0].PageY = offset;
            }
            BookContainer.Instance.CenterBookView();
            BookScrollBar.Instance.RefreshBar();
        }
        /// <summary>
        /// 图片缩放
        /// </summary>
        /// <returns></returns>
        public void ZoomPageViews()
        {
            var pdu = BookContainer.DocumentPDU;
            long posicountY = 0;
            int biggest=0;
            foreach (PageView pageView in this.pageViews)
            {
                // Unlike InitPaveViewInfo, the step uses each view's current Height, so the views
                // must already be sized for the new zoom.
                pageView.AdjustPosition(posicountY);
                posicountY += pageView.Height + DocumentPDU.PageSpace;
                if (biggest < pageView.Width) { biggest = pageView.Width; }
            }
            Width = biggest;
            CenterPages();
            BookScrollBar.Instance.RefreshBar();
            BookHScrollBar.Instance.RefreshBar();
            BookHScrollBar.Instance.CenterPostion();
        }
        #region 页面摆放相关方法
        /// <summary>
        /// 当前页面摆放到中间
        /// </summary>
        public void CenterPages()
        {
            int biggest = 0;
            // The widest page sets the view width, then the view is centred in the container.
            for (int i = 0; i < Instance.Count; i++)
            {
                if (biggest < Instance[i].Width) { biggest = Instance[i].Width; }
            }
            Width = biggest;
            int containerWidth = BookContainer.Instance.Width;
            if (containerWidth > Width)
            {
                // Example: container 1000 and view 700 give Left (300 * 0.5) - 10 = 140; a
                // container no wider than the view gives Left 0.
                int offset = (int)((containerWidth - Width) * 0.5) - 10;
                Left = offset;
            }
            else
            {
                Left = 0;
            }

            for (int i = 0; i < Instance.Count; i++)
            {
                // Each page is centred inside the view. Example: view 700 and page 600 give Left
                // 50.
                int offset = (int)((Width - Instance[i].Width) * 0.5);
                Instance[i].Left =offset;
            }
            if (Instance.Count == 1 && Instance[0].Height < BookContainer.Instance.Height)
            {
                int offset = (int)((BookContainer.Instance.Height - Instance[0].Height) * 0.5);
                Instance[0].PageY = offset;
            }
        }
        #endregion
        #region 页面视图相关方法
        /// <summary>
        /// 页面右旋转
        /// </summary>
        public void Rotation()
        {
            for (int i = 0; i < Instance.Count; i++)
            {  
                Instance[i].Rotation();
            }
            // Focus returns to the view after the pages rotate.
            this.Focus();
        }
        /// <summary>
        /// 鼠标事件传递到父组件
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            try
            {

                switch (m.Msg)
                {
                    // For this code and the next, LParam holds x in its low 16 bits and y above
                    // them. Example: 0x00640032 gives x 50 and y 100. The point is converted to
                    // screen coordinates and reposted to the parent.
                    case 0x0201:
                        System.IntPtr param = m.LParam;
                        long nindexMsg = param.ToInt64();
                        int yPosition = (int)(nindexMsg >> 16);
                        int xPosition = (int)(nindexMsg & 0x0000ffff);
                        Point newPoint = this.PointToScreen(new Point(xPosition, yPosition));
                        // The parent receives screen coordinates, not its own client coordinates,
                        // so its handler must convert them back.
                        PostMessage(this.Parent.Handle, m.Msg, m.WParam, GetlParam((ushort)newPoint.X, (ushort)newPoint.Y));
                        break;
                    case 0x0202:
                        System.IntPtr param2 = m.LParam;
                        long nindexMsg2 = param2.ToInt64();
                        int yPosition2 = (int)(nindexMsg2 >> 16);
                        int xPosition2 = (int)(nindexMsg2 & 0x0000ffff);
                        Point newPoint2 = this.PointToScreen(new Point(xPosition2, yPosition2));
                        PostMessage(this.Parent.Handle, m.Msg, m.WParam, GetlParam((ushort)newPoint2.X, (ushort)newPoint2.Y));
                        break;
                    case 0x0204:
                        System.IntPtr param3 = m.LParam;
                        long nindexMsg3 = param3.ToInt64();
                        int yPosition3 = (int)(nindexMsg3 >> 16);
                        int xPosition3 = (int)(nindexMsg3 & 0x0000ffff);
                        // The context menu opens only while the viewer cursor is Arrow, at the
                        // client coordinates taken from LParam.
                        if (PdfViewControl.Instance.Cursor == Cursors.Arrow)
                        {
                            this.mouseToolMenu.Show(xPosition3, yPosition3);
                        }
                        break;
                    case 0x0205:

                        System.IntPtr param4 = m.LParam;
                        long nindexMsg4 = param4.ToInt64();
                        break;
                    case 0x0200:
                        long param5 = m.LParam.ToInt64();
                        break;
                }
                // Every message still goes to the base handler after any forwarding, and
                // exceptions from either step are swallowed.
                base.WndProc(ref m);
            }
            catch 
            {
            }
        }
        /// <summary>
        /// 根据鼠标事件获取鼠标所在页码
        /// </summary>
        /// <param name="p">鼠标当前坐标</param>
        /// <returns>页码</returns>
        private int GetMouseLocatedPage(Point p)
        {
            // Returns the 1-based number of the first page whose IsContainPt accepts the point, or
            // -1 when none does.
            int pageNum = 1;
            foreach (PageView pv in pageViews)
            {
                if (pv.IsContainPt(p))
                {
                    return pageNum;
                }
                pageNum++;
            }
            return -1;
        }
        /// <summary>
        /// 根据鼠标事件获取鼠标所在页码
        /// </summary>
        /// <param name="p">鼠标当前坐标</param>
        /// <returns>页码</returns>
        private int getMouseLocatedPageB(Point p)
        {
            for (int i = 0; i < pageViews.Count; i++)
            {
                Point _p = BookView.Instance.PointToScreen(pageViews[i].Location);
                int pageTop = _p.Y;
                int pageBottom = _p.Y + pageViews[i].Height;
                // Only screen Y is compared, with strict bounds, so a point exactly on a page's
                // top or bottom edge matches no page and returns -1.
                if (p.Y > pageTop && p.Y < pageBottom)
                {
                    return i + 1;
                }
            }
            return -1;
        }
        /// <summary>
        /// 鼠标移动处理方法
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public void OnMouseMove(int x, int y, int n)
        {
        }
        #endregion
        /// <summary>
        /// 调整PageViews大小
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="RotaDegree"></param>
        public void ResizeBookView(int width, int height, int RotaDegree)
        {
            // Nothing happens unless the degree differs from the last applied one, and the next
            // line then simply stores the new degree.
            bool changeDegree = mAngle != RotaDegree;
            mAngle = mAngle != RotaDegree ? RotaDegree : mAngle;
            if (changeDegree)
            {
                this.SuspendLayout();
                this.Width = width;
                for (int i = 0; i < pageViews.Count; i++)
                {
                    PagePDU temp = pageViews[i].PDU;
                    float oriHeight = temp.PageHeight;
                    float oriWidth = temp.PageWidth;
                    // Both ratios are rounded to one decimal. Example: 842×595 gives 1.4 and a
                    // 595×842 page gives 0.7, so that page's height and width are swapped; pages
                    // already at 1.4 stay as they are.
                    double curPageRatio = Math.Round((float)width / (float)height, 1);
                    double oriPageRatio = Math.Round(oriWidth / oriHeight, 1);
                    if (curPageRatio != oriPageRatio)
                    {
                        temp.PageHeight = oriWidth;
                        temp.PageWidth = oriHeight;
                        pageViews[i].PDU = temp;
                    }
                }
                this.resetPosition(width, height);
                this.ResumeLayout(false);
                // Refresh repaints the view immediately after the new layout.
                this.Refresh();  
            }

        }
        /// <summary>
        /// 调整PageViews位置
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        private void resetPosition(int width, int height)
        {

            // Every page steps by the same height argument, starting at Y 10. Example: height 595
            // gives 10, 605 + PageSpace, and so on.
            long Y = 10;
            foreach (PageView pageView in pageViews)
            {
                pageView.AdjustPosition(Y);
                Y = Y + height + DocumentPDU.PageSpace;
            }
            this.Width = width;
            // CenterPages resets Width to the widest page, replacing the width set just above.
            CenterPages();
            BookHScrollBar.Instance.RefreshBar();
            BookScrollBar.Instance.RefreshBar();
        }
        /// <summary>
        /// 刷新图片
        /// </summary>
        /// <returns />
        public void RefreshPageViews(int pageNum)
        {
            try
            {

            // Refreshes a window of up to six pages before and six after pageNum. Example: pageNum
            // 3 with 20 pages covers indices 0–8, and pageNum 18 covers 12–19.
            int sub = 6;
            int startPage = (pageNum - sub) >= 0 ? pageNum - sub : 0;
            int endPage = (pageNum + sub) > PdfViewControl.Instance.Current_PageCount ? (int)PdfViewControl.Instance.Current_PageCount : pageNum + sub;
            for (int i = startPage; i < endPage; i++)
            {
                if (pageViews[i] != null)
                {
                    pageViews[i].RefreshPageView();
                }
            }
            }
            catch { }
        }
        /// <summary>
        /// 画视图
        /// </summary>
        /// <returns></returns>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            
        }
        /// <summary>
        /// 构建参数
        /// 解决技术难题--在十进制下的数字，通过WPARAM,LPARAM发送消息时会变形成负数。通过此方法正常显示。
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private IntPtr GetlParam(ushort x, ushort y)
        {
            // Puts y in the high word and x in the low word. The uint cast keeps the value
            // positive even when y is 0x8000 or more. Example: x 50 and y 100 give 0x00640032.
            return new IntPtr((long)(uint)(y << 16 | x));
        }
        #endregion
        #region 属性(减少组件修改代码)
        /// <summary>
        /// 指定索引页面
        /// </summary>
        /// <returns>索引页面</returns>
        public PageView this[int index]
        {
            get
            {
                PageView pv = null;
                // An out-of-range index returns null instead of throwing.
                if (index >= 0 && index < pageViews.Count)
                {
                    pv = pageViews[index];
                }
                return pv; 
            }
        }
        /// <summary>
        /// 获取总页数
        /// </summary>
        /// <returns>显示页面数量</returns>
        public int Count
        {
            get { return pageViews.Count; }
        }
        #endregion

        /// <summary>
        /// 资源回收
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose(); 
            } 
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Size = new System.Drawing.Size(700, 1500);
            this.ResumeLayout(false);
        }
         
    }
}
