/*
 * Shows one rendered PDF page as a picture box and carries the boxes drawn over it (signature
 * seals, link boxes, blank signature boxes, watermark, QR code and keyword masks) as child
 * controls. Setting PageY or calling AdjustPosition sizes and places the page and decides whether
 * it is visible. Visibility and size changes then post PageViewNewImg, which renders the page at
 * 72 DPI times the zoom, turns it to MainForm.RotaDegree, rebuilds boxes from listBoxInfo and
 * scales every box to the zoom. Left clicks in WndProc either pass the click to the parent, start
 * a text copy, or place a stamp and call SignStamp, which runs DoWork on a BackgroundWorker. The
 * static bSigned and error fields carry the worker's result to CompleteWork, which reopens the
 * file or shows the error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.Zip;
using System.Threading;
using System.IO;
using BrimeTor.Util;
using BrimeTor.UI.Dialog;
using BrimeTor.Signer;
using BrimeTor.UI.PdfViewer;
using BrimeTor.UI.ImageProduct;
using BrimeTor.UI.Notification;
using Rectangle = System.Drawing.Rectangle;


#pragma warning disable 1591
namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// pictureBox填框批注类
    /// </summary>
    public class PageView : System.Windows.Forms.PictureBox
    {
        #region 变量区

        /// <summary>
        /// Single box that RefreshPageImgInPageView places from its PDU scaled by the zoom, without
        /// the half-margin shift the listed boxes get, and that Rotation turns with bStamp set to
        /// true.
        /// </summary>
        public StampBox StampBox;

        /// <summary>
        /// 签名框列表
        /// </summary>
        public List<StampBox> listStampBox = new List<StampBox>();

        /// <summary>
        /// 非签名框类型的列表（目前有水印和二维码 2种）
        /// </summary>
        public List<StampBox> listOtherBox = new List<StampBox>();
        /// <summary>
        /// 保存的BoxInfo
        /// </summary>
        public List<BoxInfo> listBoxInfo = new List<BoxInfo>();

        /// <summary>
        /// Lock object for the shared instance reference.
        /// </summary>
        private static readonly object singleton_locker = new object();
        /// <summary>
        /// Assigned by every constructor call, so Instance returns the PageView created most
        /// recently, which need not be the page on screen.
        /// </summary>
        private static PageView instance;

        /// <summary>
        /// Angle in degrees that the current Image has been turned to. ClearImage and every fresh
        /// render reset it to 0, so Rotation turns a new render through the full
        /// MainForm.RotaDegree.
        /// </summary>
        private int nPageImageRotation = 0;
        /// <summary>
        /// Starts at -1 so that the first assignment of a real position differs from the stored
        /// value and runs the layout in the setter.
        /// </summary>
        private long _PageY = -1;   //控件在 List中的Y轴坐标
        private DateTime _time;
        /// <summary>
        /// Page number used for a newly placed stamp's AtPage, for PdfViewControl.SignPage and for
        /// ReOpenFile after signing. It is -1 until the caller sets it.
        /// </summary>
        private int _curPage = -1;
        private PagePDU pdu;

        /// <summary>
        /// DPI of the bitmap now in Image. PageViewNewImg compares it with the wanted DPI to decide
        /// whether to render again, and the copy code renders at this same DPI so the highlights
        /// line up.
        /// </summary>
        public float PageCurrentDPI;

        private IContainer components;

        /// <summary>
        /// 是否已经签章
        /// </summary>
        private static bool bSigned = false;
        #region 错误对话框
        /// <summary>
        /// The four error fields are static, so every page shares them. DoWork fills them on the
        /// worker thread, and CompleteWork reads them on the UI thread and sets errorId back to 0.
        /// </summary>
        private static int errorId = 0;
        private static string errorTips = "";
        private static string errorReason = "";
        private static string errorSolution = "";
        #endregion

        /// <summary>
        /// Runs DoWork for signing. SignStamp starts it only when it is idle, so only one signing
        /// runs at a time for each page.
        /// </summary>
        private BackgroundWorker backgroundWorker = new BackgroundWorker();

        /// <summary>
        /// Client coordinates of the last left or right press, taken from LPARAM in WndProc.
        /// </summary>
        private int lastX;
        private int lastY;
        /// <summary>
        /// Client coordinates where the last left button release happened in arrow-cursor mode.
        /// </summary>
        private int nowX;
        private int nowY;
        /// <summary>
        /// Static flag that is true while a copy drag is in progress. Button release clears it, and
        /// so does an attempt to copy on a rotated page.
        /// </summary>
        private static bool ISCopy;

        /// <summary>
        /// Drag rectangle in client coordinates. A new drag starts it at zero size on the press
        /// point, and ZoomCopy stretches it to the current point.
        /// </summary>
        private Rectangle copyRect = Rectangle.Empty;
        private Graphics screenGraphics;
        private Graphics imageGraphics;
        /// <summary>
        /// Union of the selected text rectangles. Winding fill mode fills areas where rectangles
        /// overlap instead of leaving them as holes.
        /// </summary>
        private GraphicsPath selectionPath;
        /// <summary>
        /// Clone of the page image with a highlight drawn on it. It is disposed after it is
        /// painted, except in DrawPoligon(true), where SetImage still needs it.
        /// </summary>
        private Image copyImage;
        /// <summary>
        /// A PDF has 72 points per inch, so rendering at 72 times the zoom gives one pixel per
        /// point at zoom 1. For example, zoom 1.5 renders at 108 DPI.
        /// </summary>
        private int DOC_PageDPI = 72;
        /// <summary>
        /// When false, StartCopy resets MupdfLib's selection index to 0 before a new copy.
        /// StartCopy sets it back to false after each press.
        /// </summary>
        private static bool bContinueCopy;

        #endregion

        #region 属性区

        public static PageView Instance
        {
            get { return PageView.instance; }
        }

        /// <summary>
        /// 控件从BookContainer的顶部与BookContainer的距离
        /// </summary>
        public long PageY
        {
            get { return _PageY; }
            set
            {

                // The old value is kept so that assigning the same position again does no layout,
                // no page selection and no visibility work.
                long height = this._PageY;
                _PageY = value;
                if (height != _PageY)
                {
                    // Page size in points times the zoom, rounded. For example, a 612×792 page at
                    // zoom 1.25 becomes 765×990.
                    this.Height = (int)Math.Round(PDU.PageHeight * PdfViewControl.Instance.Current_ZoomLevel);
                    this.Width = (int)Math.Round(PDU.PageWidth * PdfViewControl.Instance.Current_ZoomLevel);

                    // The band of interest reaches 1000 pixels beyond the page on both sides and
                    // is scaled by the zoom. With Height 990 and zoom 1.25, minY =
                    // (int)(-1990×1.25) = -2487 and maxY = 2487.
                    int upView = 1000;//计算的时候视口上下扩展1000
                    int minY = (int)(0f - (upView + this.Height) * PdfViewControl.Instance.Current_ZoomLevel);
                    int maxY = (int)((this.Height + upView) * PdfViewControl.Instance.Current_ZoomLevel);

                    //在可见区域，只取得当前页和下一页的坐标
                    long sTopY = this._PageY;
                    long sBottonY = sTopY + this.Height;
                    // A page is inside the band when its top or its bottom falls in the band, or
                    // when it covers the whole band.
                    if ((sTopY >= minY && sTopY <= maxY) || (sBottonY >= minY && sBottonY <= maxY) || (sTopY < minY && sBottonY > maxY))
                    {
                        float zoom = PdfViewControl.Instance.Current_ZoomLevel;
                        this.Top = (int)_PageY;
                        int ncy = 0;
                        // nOneThird is half the container height. The page becomes current when
                        // its top is in [0, half], when its bottom is in [half, full], or when it
                        // covers the whole viewport. With a container of 800: a top of 300
                        // matches, a top of -500 with a bottom of 490 matches, and a top of -100
                        // with a bottom of 890 matches. When several pages match, the last one to
                        // be set wins.
                        int nOneThird = (int)(BookContainer.Instance.Height * 0.5);
                        int nMax = BookContainer.Instance.Height;
                        int viewRy = BookContainer.Instance.Height;
                        int neaY = (int)this.PageY;
                        int neaPage = neaY + this.Height;

                        if (neaY >= ncy && neaY <= nOneThird)
                        {
                            PdfViewControl.Instance.Current_PageNum = PDU.AtPage;
                        }
                        //如果自身的底边y坐标，再0.5*height和height之前的范围，那么，而且过半就进入第二个页面了
                        if (neaPage >= nOneThird && neaPage <= nMax)
                        {
                            PdfViewControl.Instance.Current_PageNum = PDU.AtPage;
                        }

                        if (neaY <= ncy && neaPage >= nMax)
                        {
                            PdfViewControl.Instance.Current_PageNum = PDU.AtPage;
                        }
                    }

                    // Pages within five of the current page stay visible and registered with
                    // BookView. All other pages drop their bitmap, hide and leave BookView. With
                    // current page 10, pages 5 to 15 are kept.
                    int disValue = Math.Abs(PDU.AtPage - PdfViewControl.Instance.Current_PageNum);
                    if (disValue <= 5 && disValue >= 0)
                    {
                        this.Visible = true;
                        BookView.Instance.AddPageView(this);
                        this.BackColor = Color.Transparent;
                        return;
                    }
                    else
                    {
                        ClearImage();
                        this.Visible = false;
                        BookView.Instance.RemovePageView(this);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the position without any sizing, page selection or visibility change. A later
        /// PageY assignment of the same value then does nothing.
        /// </summary>
        public void SetPageY(long val)
        {
            this._PageY = val;
        }

        public DateTime time
        {
            get { return _time; }
            set { _time = value; }
        }

        public int curPage
        {
            get { return _curPage; }
            set { _curPage = value; }
        }

        public PagePDU PDU
        {
            get
            {
                return this.pdu;
            }
            set
            {
                this.pdu = value;
            }
        }
        /// <summary>
        /// Falls back to 1.0 when there is no PdfViewControl. The box creation methods read the
        /// zoom from here, while the layout methods read Current_ZoomLevel directly.
        /// </summary>
        public float ZoomLevel
        {
            get
            {
                if (PdfViewControl.Instance != null)
                {
                    return PdfViewControl.Instance.Current_ZoomLevel;
                }
                else
                {
                    return 1.0f;
                }
            }
        }
        #endregion
        #region PageView方法
        /// <summary>
        /// 构造方法
        /// </summary>
        public PageView()
        {
            InitializeComponent();
            // User painting with optimized double buffering draws the page without flicker. Opaque
            // is turned off so that the transparent BackColor set in the PageY setter lets the
            // parent show through.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.Opaque, false);
            this.UpdateStyles();
            this.BorderStyle = BorderStyle.None;
            // Every new page replaces the static instance.
            instance = this;
            // A DPI of 0 never matches 72 times a positive zoom, so the first PageViewNewImg
            // always renders.
            PageCurrentDPI = 0;
            this.StampBox = new StampBox();
            this.StampBox.BorderStyle = BorderStyle.None;
            // CenterImage shows the bitmap at its rendered size. PageViewNewImg switches to Zoom
            // only when it keeps an oversized bitmap.
            this.SizeMode = PictureBoxSizeMode.CenterImage;
            this.LocationChanged += new EventHandler(PageView_LocationChanged);
            this.VisibleChanged += new EventHandler(PageView_VisibleChanged);
            this.SizeChanged += new EventHandler(PageView_SizeChanged);

            // Progress reports and completion arrive on the UI thread through ProgressChanged and
            // CompleteWork, while DoWork runs on a pool thread.
            this.backgroundWorker.WorkerReportsProgress = true;
            this.backgroundWorker.WorkerSupportsCancellation = true;
            this.backgroundWorker.DoWork += new DoWorkEventHandler(DoWork);
            this.backgroundWorker.ProgressChanged += new ProgressChangedEventHandler(ProgressChanged);
            this.backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(CompleteWork);
        }

        private void AddShadow()
        {
            // The shadow resource is stretched to fill the whole control as its background.
            this.BackgroundImage = global::BrimeTor.Properties.Resources.pageShadow;
            this.BackgroundImageLayout = ImageLayout.Stretch;
        }

        private void RemoveShadow()
        {
            this.BackgroundImage = null;
        }

        /// <summary>
        /// 调整控件大小时，画面处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PageView_SizeChanged(object sender, EventArgs e)
        {
            // BeginInvoke puts the render after the current message, so resizing finishes first.
            // Before the handle exists BeginInvoke would throw, so the render runs directly
            // instead.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new EventHandler(sizeChange_UI));
            }
            else
            {
                PageViewNewImg();
            }

        }

        private void sizeChange_UI(object sender, EventArgs e)
        {
            PageViewNewImg();
        }

        /// <summary>
        /// 用于页面切换时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PageView_VisibleChanged(object sender, EventArgs e)
        {
            // Same deferral as for size changes. A page that becomes visible gets its bitmap once
            // the current message has been handled.
            if (this.IsHandleCreated)
            {
                this.BeginInvoke(new EventHandler(VisibleChange_UI));
            }
            else
            {
                PageViewNewImg();
            }
        }

        private void VisibleChange_UI(object sender, EventArgs e)
        {
            PageViewNewImg();
        }
        #endregion

        /// <summary>
        /// Renders the page only when the wanted DPI changed or there is no bitmap, then re-adds
        /// and repositions the boxes. A hidden page instead takes its signature-seal boxes off.
        /// </summary>
        public void PageViewNewImg()
        {
            try
            {
                if (this.Visible == true)
                {
                    this.SuspendLayout();
                    float currentDPI = PageCurrentDPI;
                    this.SizeMode = PictureBoxSizeMode.CenterImage;

                    //isBigger 判定时不能进行缩放处理
                    if (getLargerThanMaxSize())
                    {
                        this.SizeMode = PictureBoxSizeMode.Zoom;
                    }
                    else
                    {
                        currentDPI = DOC_PageDPI * PdfViewControl.Instance.Current_ZoomLevel;
                    }

                    //判定当前内存中的图片缩放比例与当前设定比例是否一直，不一直则重新生成
                    if (this.Image == null || currentDPI != PageCurrentDPI)
                    {
                        float newDPI = currentDPI;
                        PageCurrentDPI = newDPI;
                        // BufferMode renders from the document bytes held in memory, identified by
                        // DocDataGuid. Otherwise it renders from the file path. A null result
                        // leaves the old bitmap in place.
                        if (PdfViewControl.Instance.BufferMode == true)
                        {
                            System.Drawing.Image tmpImg = PdfParseHelper.GetPageFromPDF(PdfViewControl.Instance.DocData, PdfViewControl.Instance.DocDataGuid, PDU.AtPage, PageCurrentDPI, PdfViewControl.Instance.M_Password);
                            if (tmpImg != null)
                            {
                                ClearImage();
                                this.Image = tmpImg;
                            }
                        }
                        else
                        {
                            System.Drawing.Image tmpImg = PdfParseHelper.GetPageFromPDF(PdfViewControl.Instance.M_OriginalFileName, PDU.AtPage, PageCurrentDPI, PdfViewControl.Instance.M_Password, 1);
                            if (tmpImg != null)
                            {
                                ClearImage();
                                this.Image = tmpImg;
                            }
                        }
                        // A fresh render is unrotated, so the angle is reset before Rotation turns
                        // the bitmap to MainForm.RotaDegree.
                        nPageImageRotation = 0;
                        Rotation();
                    }
                    // Boxes are rebuilt from the saved BoxInfo entries first, so the repositioning
                    // below covers them too.
                    this.RefreshAllBox(true);
                    this.RefreshPageImgInPageView();

                    this.ResumeLayout(false);
                    Size size = this.Size;
                }
                else
                {
                    // A hidden page takes off and disposes its signature-seal controls to free
                    // memory. RefreshAllBox(true) recreates them when the page shows again.
                    this.RefreshAllBox(false);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 判定页面是否是超出的最大的尺寸
        /// </summary>
        private bool getLargerThanMaxSize()
        {
            // Returns false when there is no bitmap and also when any step throws, for example
            // when PdfViewControl.Instance is null.
            try
            {
                if (this.Image == null)
                {
                    return false;
                }
                System.Drawing.Size af = this.Image.Size;
                float fWidthZoom = af.Width * PdfViewControl.Instance.Current_ZoomLevel;
                float fHeightZoom = this.Image.Size.Height * PdfViewControl.Instance.Current_ZoomLevel;
                int maxSize = 8192;
                if (fWidthZoom > maxSize || fHeightZoom > maxSize)
                {
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 添加签名框时而添加的关于PageView里的方法
        /// </summary>
        public void RefreshPageView()
        {
            // Always renders again at 72 times the zoom, even when the DPI has not changed. This
            // differs from PageViewNewImg, which renders only when needed. The box for the
            // document's pending StampPDU is then taken off whether or not the page is visible.
            try
            {
                if (this.Visible == true)
                {
                    this.SuspendLayout();
                    float newDPI = DOC_PageDPI * PdfViewControl.Instance.Current_ZoomLevel;
                    PageCurrentDPI = newDPI;
                    this.SizeMode = PictureBoxSizeMode.CenterImage;
                    if (PdfViewControl.Instance.BufferMode)
                    {
                        ClearImage();

                        this.Image = PdfParseHelper.GetPageFromPDF(PdfViewControl.Instance.DocData, PdfViewControl.Instance.DocDataGuid, PDU.AtPage, PageCurrentDPI, PdfViewControl.Instance.M_Password);
                    }
                    else
                    {
                        ClearImage();
                        this.Image = PdfParseHelper.GetPageFromPDF(PdfViewControl.Instance.M_OriginalFileName, PDU.AtPage, PageCurrentDPI, PdfViewControl.Instance.M_Password, 1);
                    }

                    nPageImageRotation = 0;
                    this.RefreshAllBox(true);
                    this.RefreshPageImgInPageView();
                    // Here the boxes are placed before the page is turned, the reverse of the
                    // order in PageViewNewImg.
                    Rotation();
                    this.ResumeLayout(false);
                }
                else
                {
                    this.RefreshAllBox(false);
                }
                // Takes the pending stamp box off by its Guid from the controls, from listStampBox
                // and from the document's ListStampPDU.
                this.RemoveStampBox(BookContainer.DocumentPDU.StampPDU);
            }
            catch
            { }
        }

        #region private 控件位置变化
        private void PageView_LocationChanged(object sender, EventArgs e)
        {
        }
        #endregion
        #region void RefreshPageImgInPageView()
        /// <summary>
        /// 按当前缩放比例重新设置各个框的位置和大小
        /// </summary>
        private void RefreshPageImgInPageView()
        {
            // This may hide the page and move it to the top when its Top has grown past
            // short.MaxValue.
            AdjustBoxYPosition();
            float zoom = PdfViewControl.Instance.Current_ZoomLevel;
            if (this.StampBox.PDU != null)
            {
                int stampWidth = (int)Math.Round(this.StampBox.PDU.Width * zoom);
                int stampHeight = (int)Math.Round(this.StampBox.PDU.Height * zoom);
                int stampX = (int)Math.Round(this.StampBox.PDU.X * zoom);
                int stampY = (int)Math.Round(this.StampBox.PDU.Y * zoom);
                this.StampBox.SetBounds(stampX, stampY, stampWidth, stampHeight);
                this.StampBox.Location = new Point(stampX, stampY);
            }

            // Listed boxes are moved right and up by half the page margin before scaling. With a
            // margin of 20, zoom 2, X 100 and Y 50, the box lands at (220, 80).
            int halfMargin = DocumentPDU.PageMargin / 2;
            // Signature boxes and the other boxes share one loop by iterating over an array of
            // both lists.
            foreach (List<StampBox> boxList in new List<StampBox>[] { listStampBox, listOtherBox })
            {
                foreach (StampBox box in boxList)
                {
                    int boxWidth = (int)Math.Round(box.PDU.Width * zoom);
                    int boxHeight = (int)Math.Round(box.PDU.Height * zoom);
                    int boxX = (int)Math.Round((box.PDU.X + halfMargin) * zoom);
                    int boxY = (int)Math.Round((box.PDU.Y - halfMargin) * zoom);
                    box.SetBounds(boxX, boxY, boxWidth, boxHeight);
                    box.Location = new Point(boxX, boxY);
                }
            }
        }
        #endregion
        #region public void AdjustPosition(int x, int y)
        /// <summary>
        /// 滚动窗口时
        /// </summary>
        public void AdjustPosition()
        {
            // Centers the page horizontally in its parent and stacks it vertically: y = PageSpace
            // × (AtPage − 1) + pdu.Y × zoom, each part rounded down. With a parent 1000 wide and a
            // page 612 wide at zoom 1, x = 194.
            int dWidth = (int)Math.Floor(this.pdu.PageWidth * PdfViewControl.Instance.Current_ZoomLevel);
            int dHeight = (int)Math.Floor(this.pdu.PageHeight * PdfViewControl.Instance.Current_ZoomLevel);
            int x = (int)Math.Floor((this.Parent.Width - dWidth) * 0.5);
            int pageSpace = DocumentPDU.PageSpace * (this.pdu.AtPage - 1);
            int y = pageSpace + (int)Math.Floor(this.pdu.Y * PdfViewControl.Instance.Current_ZoomLevel);
            this.SetBounds(x, y, dWidth, dHeight);
            this.Location = new Point(x, y);
            this.RefreshPageImgInPageView();

        }
        #endregion

        public void AdjustPosition(long pageY)
        {
            int dWidth = (int)Math.Round(pdu.PageWidth * PdfViewControl.Instance.Current_ZoomLevel);
            int dHeight = (int)Math.Round(pdu.PageHeight * PdfViewControl.Instance.Current_ZoomLevel);
            // Centers the page in BookView. A page wider than the view is pinned to x = 0 instead
            // of getting a negative offset.
            int x = (int)Math.Round((BookView.Instance.Width - dWidth) * 0.5);
            if (x < 0)
            {
                x = 0;
            }

            int y = (int)pageY;
            this.SetBounds(x, y, dWidth, dHeight);

            //只有一页且高度小于容器时，居中显示
            if (BookView.Instance.Count == 1 && BookView.Instance[0].Height < BookContainer.Instance.Height)
            {
                int tmpY = (int)((BookContainer.Instance.Height - BookView.Instance[0].Height) * 0.5);
                PageY = tmpY;
            }
            else
            {
                PageY = pageY;
            }

            long ncpPageY = PageY;
            long ncpBottom = ncpPageY + this.Height;
            int viewY = BookContainer.Instance.Height;
            int upView = 1000;//计算的时候视口上下扩展1000
            // This band is not scaled by the zoom. It covers the viewport plus 1000 pixels above
            // and below it.
            int minY = upView * (-1);
            int maxY = upView + viewY;

            // A page is shown when its top or bottom falls in the band or it spans the band.
            // Changing Visible fires VisibleChanged, which queues the render.
            if ((ncpPageY >= minY && ncpPageY <= maxY) || (ncpBottom >= minY && ncpBottom <= maxY) || (ncpPageY <= minY && ncpBottom >= maxY))
            {
                this.Visible = true;
                this.Top = (int)PageY;
            }
            else
            {
                this.Visible = false;
            }
            this.RefreshPageImgInPageView();
        }


        #region protected override void Dispose(bool disposing)
        /// <summary>
        /// 释放资源。
        /// </summary>
        /// <param name="disposing">么有元素表示放内存空间，否则为真。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            this.Controls.Clear();
        }
        #endregion

        #region private void InitializeComponent()
        /// <summary>
        /// 初始化Window控件
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.BorderStyle = BorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PageView";
            this.Size = new System.Drawing.Size(50, 50);
            this.ResumeLayout(false);
        }
        #endregion
        #region 请求签名之前需要的动作
        #region 关键字操作
        /// <summary>
        /// 
        /// </summary>
        /// <param name="pdu"></param>
        /// <returns></returns>
        private StampBox CreateStampBox(StampPDU pdu)
        {
            // The box takes its Name from the PDU's Guid. That lets Controls.ContainsKey,
            // RemoveByKey and the name searches in listStampBox find it later.
            StampBox box = new StampBox();
            int x = (int)Math.Floor((pdu.X) * this.ZoomLevel);
            int y = (int)Math.Floor((pdu.Y) * this.ZoomLevel);
            int width = (int)Math.Floor(pdu.Width * this.ZoomLevel);
            int height = (int)Math.Floor(pdu.Height * this.ZoomLevel);
            box.BorderStyle = BorderStyle.None;
            box.PDU = pdu;
            box.SetBounds(x, y, width, height);
            box.Location = new Point(x, y);
            box.Name = box.PDU.Guid;
            this.Controls.Add(box);
            this.listStampBox.Add(box);
            box.BringToFront();
            return box;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="point"></param>
        /// <param name="pdu"></param>
        private void CreateStampBox(Point point, StampPDU pdu)
        {
            try
            {
                // A box that already exists for this Guid is reused, so a second placement moves
                // the box instead of adding another one.
                var box = this.listStampBox.Find(box1 => box1.Name == pdu.Guid);
                if (box == null)
                {
                    // An empty Guid gets a new one, and the box's page becomes the current page.
                    pdu.Guid = string.IsNullOrEmpty(pdu.Guid) ? Guid.NewGuid().ToString() : pdu.Guid;

                    pdu.AtPage = curPage;//得到当前的页数作为标签页的开始
                    box = this.CreateStampBox(pdu);
                }
                box.BoxType = Consts.StampBox_SignSeal;
                box.EnableRightClick(true);
                // Centers the box on the click point: location = point − half the box size. A
                // 120×60 box clicked at (300, 200) lands at (240, 170).
                int width = box.Width / 2;
                int height = box.Height / 2;
                point = new Point(point.X - width, point.Y - height);
                box.Location = point;

            }
            catch (Exception exp)
            {
                SystemLogger.Log("添加签名框时发生错误", exp);
            }
        }

        /// <summary>
        /// 专门用于创造带数字外面的框，如二维码和水印
        /// </summary>
        /// <param name="point">鼠标点</param>
        /// <param name="boxName">框的名称</param>
        /// <param name="img">图片</param>
        private void CreateStampBox(Point point, string boxName, Image img)
        {
            // Turns the image into bytes for the byte-array overload, which places the box with y
            // counted from the page bottom. The box is then moved to center it on the click. The
            // box name goes in Tag. A QR-code box also becomes PdfViewControl's QRCode.
            try
            {
                int width = img.Width;
                int height = img.Height;

                byte[] imgData = ImageUtil.ImageToBytes(img);

                int x = point.X - width / 2;
                int y = point.Y - height / 2;

                var box = this.CreateStampBox(x, y, width, height, imgData);
                this.Controls.Add(box);
                this.listOtherBox.Add(box);
                box.BringToFront();
                box.Tag = boxName;
                box.EnableRightClick(true);

                width = box.Width / 2;
                height = box.Height / 2;
                point = new Point(point.X - width, point.Y - height);
                box.Location = point;

                if (boxName.Equals(Consts.StampBox_QRCode))
                {
                    PdfViewControl.Instance.QRCode = box;
                }
            }
            catch (Exception exp)
            {
                SystemLogger.Log("添加框时发生错误", exp);
            }
        }

        /// <summary>
        /// 添加关键字
        /// </summary>
        /// <param name="pdu"></param>
        public void AddStampBox(StampPDU pdu)
        {
            try
            {
                // The PDU's own X and Y, truncated, serve as the click point, so the box is
                // centered on that position.
                Point point = new Point((int)pdu.X, (int)pdu.Y);
                this.CreateStampBox(point, pdu);//写到StampBox
            }
            catch (Exception exp)
            {
                SystemLogger.Log("PageView 添加签名框时出现异常", exp);
            }
        }
        #endregion
        #region public void SignStamp() 请求签名
        /// <summary>
        /// 请求签名
        /// </summary>
        public void SignStamp()
        {
            // Runs its checks in order. A modified document only gets a message. Any cursor tag
            // other than the seal flag returns, while a null tag passes. An unfinished
            // verification shows a tip. Otherwise the worker starts if it is idle, IsVerifyFinish
            // goes false so that new placements are refused until CompleteWork sets it back, and
            // the progress timer starts.
            try
            {
                if (VerifySign.VerifyResult == VerifyResultModel.Modified)
                {
                    MessageBox.Show("当前文件已发现经过修改，您永远无法签署它。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (PdfViewControl.Instance.Cursor.Tag != null && !PdfViewControl.Instance.Cursor.Tag.Equals(Consts.SignSealFlag))
                {
                    return;
                }

                if (!PdfViewControl.Instance.IsVerifyFinish)
                {
                    TipsBox2.Instance.ShowTipCenter("当前尚未完成操作签署或验证，无法继续签署。");
                    return;
                }
                if (!this.backgroundWorker.IsBusy)
                {
                    this.backgroundWorker.RunWorkerAsync();
                }
                PdfViewControl.Instance.IsVerifyFinish = false;

                int timeInterval = PdfViewControl.Instance.GetTimerInterval(5f);
                ProgressBarForm.Instance.InitTimer(timeInterval);
                ProgressBarForm.Instance.ShowTipCenter("正在签名...");
            }
            catch (LocalException ex)
            {
                SystemLogger.Log("请求签名出现异常", ex);
                BrimeTor.UI.Dialog.ExceptionBox.Show(ErrorLevel.ERROR, ex);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("请求签名出现异常", ex);
                BrimeTor.UI.Dialog.ExceptionBox.Show(ErrorLevel.ERROR, ex);
            }
        }
        #endregion
        #endregion
        #region 删除SignatureBox
        /// <summary>
        /// 删除签名框
        /// </summary>
        /// <param name="pdu">签名框标示</param>
        public void RemoveStampBox(StampPDU pdu)
        {

            try
            {
                // Each later step also accepts that the key, box or model may be missing and skips
                // it.
                if (pdu == null)
                {
                    return;
                }
                if (this.Controls.ContainsKey(pdu.Guid))
                {
                    this.Controls.RemoveByKey(pdu.Guid);//把控件移到控制器中
                }
                StampBox box = this.listStampBox.Find(box1 => box1.Name == pdu.Guid);
                if (box != null)
                {
                    this.listStampBox.Remove(box);//把签名框移除
                }

                // The matching model is also taken out of the document's stamp list, so it is not
                // signed or restored later.
                StampPDU model = BookContainer.DocumentPDU.ListStampPDU.Find(PDU => PDU.Guid == pdu.Guid);
                if (model != null)
                {
                    BookContainer.DocumentPDU.ListStampPDU.Remove(model);
                }
            }
            catch (Exception exp)
            {
                SystemLogger.Log("删除关键字时发生异常", exp);
            }
        }

        public void RemoveStampBox(StampBox box)
        {
            // Takes the box out of the controls and out of both lists. The box is not disposed
            // here.
            if (this.Controls.Contains(box))
            {
                this.Controls.Remove(box);
            }
            if (this.listStampBox.Contains(box))
            {
                this.listStampBox.Remove(box);
            }
            if (this.listOtherBox.Contains(box))
            {
                this.listOtherBox.Remove(box);
            }


            // Compares by Name and clears PdfViewControl's reference to the QR code or the
            // watermark.
            if (box.Name.Equals(Consts.StampBox_QRCode))
            {
                PdfViewControl.Instance.QRCode = null;
            }
            else if (box.Name.Equals(Consts.StampBox_WaterMask))
            {
                PdfViewControl.Instance.WaterMask = null;
            }

        }


        /// <summary>
        /// 用于删除二维码和水印
        /// </summary>
        /// <param name="boxType"></param>
        public void RemoveStampBox(string boxType)
        {
            // Matches are collected first and removed afterwards, because removing from a list
            // inside its own foreach would throw. The break stops each list after its first match.
            List<StampBox> lstRemove = new List<StampBox>();
            foreach (StampBox box in this.listStampBox)
            {
                if (box.BoxType == boxType)
                {
                    lstRemove.Add(box);
                    break;
                }
            }
            foreach (StampBox box in this.listOtherBox)
            {
                if (box.BoxType == boxType)
                {
                    lstRemove.Add(box);
                    break;
                }
            }
            foreach (StampBox box in lstRemove)
            {
                this.RemoveStampBox(box);
            }
        }
        #endregion
        #region 创建StampBox
        public StampBox CreateStampBox(int x, int y, int width, int height, float zoom, Color buttomColor, Brush fontBrush, string text)
        {
            Graphics g = null;
            try
            {
                StampBox box = new StampBox();

                // cloneServerPDU is the page's own PDU object, not a copy, so the page's Rotation
                // is set to MainForm.RotaDegree as well.
                PagePDU cloneServerPDU = this.pdu;
                cloneServerPDU.Rotation = MainForm.RotaDegree;
                box.PDU = new StampPDU(x, y, width, height, cloneServerPDU);
                // The PDU keeps point values, while the control gets pixel values: each one times
                // ZoomLevel, rounded down.
                width = (int)Math.Floor(width * this.ZoomLevel);
                height = (int)Math.Floor(height * this.ZoomLevel);
                x = (int)Math.Floor(x * ZoomLevel);
                y = (int)Math.Floor(y * ZoomLevel);
                // Bitmap rejects zero sizes, so each side is at least 1. For example, a width of 1
                // at zoom 0.5 floors to 0 and is raised to 1.
                width = width < 1 ? 1 : width;
                height = height < 1 ? 1 : height;
                Bitmap bitmap = new Bitmap(width, height);
                g = Graphics.FromImage(bitmap);
                g.Clear(buttomColor);
                Image img = null;
                // Picks the icon. A failed verification shows the error icon with no text.
                // Timestamp verify mode shows the OK icon. Any other case uses a blank 1×1 image.
                if (text.Equals(Consts.Verify_Failed))
                {

                    img = Properties.Resources.error20;
                    text = "";
                }
                else if (AppPreferences.Instance.VerifyMode.Contains(Consts.SignTimestampTagName))
                {
                    img = Properties.Resources.ok20;
                }
                else
                {
                    img = new Bitmap(1, 1);
                }
                string fontName = SystemFonts.DefaultFont.Name;
                Font font = null;
                try
                {
                    // The font size is 10 pt times the zoom argument, not the view zoom. Link and
                    // seal boxes pass 2.0, which gives 20 pt, and blank boxes pass 1.6, which
                    // gives 16 pt.
                    font = new Font(fontName, 10f * zoom, FontStyle.Regular, GraphicsUnit.Point);
                }
                catch
                {
                    font = new Font(fontName, 10f * zoom, FontStyle.Regular, GraphicsUnit.Point);
                }
                // The text is drawn first and the icon is drawn unscaled over the top-left corner.
                g.DrawString(text, font, fontBrush, new PointF() { X = 0, Y = 0 });
                g.DrawImageUnscaled(img, new System.Drawing.Point(0, 0));

                // Turns y from a distance above the page bottom into a top offset: top =
                // PageHeight × zoom − y × zoom. With a height of 792, zoom 1.5 and y 700, the top
                // is 1188 − 1050 = 138.
                float dHeight = this.PDU.PageHeight * this.ZoomLevel;
                y = (int)(dHeight - y);
                box.Visible = true;
                box.Size = new Size(width, height);
                box.BorderStyle = System.Windows.Forms.BorderStyle.None;
                box.Image = bitmap;
                box.SetBounds(x, y, width, height);
                box.Location = new Point(x, y);
                return box;
            }
            catch
            {
                // Any failure returns null instead of a box.
                return null;
            }
            finally
            {
                // Only the Graphics is disposed. The box keeps the bitmap as its Image.
                if (g != null)
                {
                    g.Dispose();
                }
                g = null;
            }
        }
        public StampBox CreateStampBox(int x, int y, int width, int height, Brush fontBrush, string text, byte[] imgData)
        {
            try
            {
                StampBox box = new StampBox();
                // The PDU stores y as PageHeight − y in points. The control's top becomes
                // PageHeight × zoom − y × zoom. With 792, zoom 2 and y 100, the PDU y is 692 and
                // the top is 1584 − 200 = 1384.
                box.PDU = new StampPDU(x, this.pdu.PageHeight - y, width, height);
                width = (int)Math.Floor(width * ZoomLevel);
                height = (int)Math.Floor(height * ZoomLevel);
                x = (int)Math.Floor(x * ZoomLevel);
                y = (int)Math.Floor(y * ZoomLevel);

                // GDI+ needs the source stream to stay open for as long as a Bitmap built from it
                // is alive, so the stream is left open.
                MemoryStream ms = new MemoryStream(imgData);
                Bitmap bitmap = new Bitmap(ms);

                // When text is given, it is drawn at 10 pt bold onto a copy made 50% transparent
                // by ImageUtil. If the bold font cannot be created, regular is used. The shown
                // callers pass null, so they skip this step.
                if (text != null) //若存在水印文件，那么就把这一段写上去
                {
                    Image transparenceImg = ImageUtil.TransparentImage(bitmap, 0.5f);
                    Graphics gWater = Graphics.FromImage(transparenceImg);
                    string fontName = SystemFonts.DefaultFont.Name;
                    Font wartFont = null;
                    float zoom = 1.0f;
                    try
                    {
                        wartFont = new Font(fontName, 10f * zoom, FontStyle.Bold, GraphicsUnit.Point);
                    }
                    catch
                    {
                        wartFont = new Font(fontName, 10f * zoom, FontStyle.Regular, GraphicsUnit.Point);
                    }
                    gWater.DrawString(text, wartFont, fontBrush, new PointF() { X = 0, Y = 0 });
                }

                float dHeight = (float)(this.pdu.PageHeight * ZoomLevel);
                y = (int)(dHeight - y);
                box.Visible = true;
                box.Size = new Size(width, height);
                box.BorderStyle = BorderStyle.None;
                box.Image = bitmap;
                box.SetBounds(x, y, width, height);
                box.Location = new Point(x, y);

                return box;
            }
            catch (Exception)
            {
                return null;
            }
        }

        public StampBox CreateStampBox(int x, int y, int width, int height, byte[] imgData)
        {
            try
            {
                StampBox box = new StampBox();
                // y is turned the same way for the PDU and for the control: top = (PageHeight − y)
                // × zoom, truncated. With 792, y 100 and zoom 1.5, the PDU y is 692 and the top is
                // 1038.
                box.PDU = new StampPDU(x, PDU.PageHeight - y, width, height);

                float dHeight = (float)(this.pdu.PageHeight);
                y = (int)(dHeight - y);
                int w = (int)(width * ZoomLevel);
                int h = (int)(height * ZoomLevel);
                int myX = (int)(x * ZoomLevel);
                int myY = (int)(y * ZoomLevel);

                MemoryStream ms = new MemoryStream(imgData);
                Bitmap bitmap = new Bitmap(ms);
                //图片框按比例缩放
                box.Visible = true;
                box.Image = bitmap;
                // StretchImage fits the image to the box whatever the image's own pixel size.
                box.SizeMode = PictureBoxSizeMode.StretchImage;
                box.Size = new Size(w, h);
                box.BorderStyle = BorderStyle.None;
                box.SetBounds(myX, myY, w, h);
                box.Location = new Point(myX, myY);
                // Each box gets a fresh key.
                box.key = Guid.NewGuid().ToString();
                return box;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
        #region 签名框操作
        /// <summary>
        /// 删除指定签名的签名框
        /// </summary>
        /// <param name="signatureName">签名名称</param>
        public void RemoveSigntureBox(string signatureName)
        {
            // Takes out the saved BoxInfo entries for the name first. When none matched, it
            // returns early and leaves the boxes untouched.
            bool b = false;
            for (int i = 0; i < listBoxInfo.Count; i++)
            {
                BoxInfo box = listBoxInfo[i];
                if (box.signatureName == signatureName)
                {
                    listBoxInfo.Remove(box);
                    b = true;
                }
            }
            if (!b) { return; }
            // Visible boxes whose signature name matches come out of listStampBox and out of the
            // controls.
            for (int i = 0; i < listStampBox.Count; i++)
            {
                StampBox box = listStampBox[i];
                if (box.GetSigntureName() == signatureName)
                {
                    listStampBox.Remove(box);
                    if (this.Controls.Contains(box))
                    {
                        this.Controls.Remove(box);
                    }
                }
            }
        }
        #endregion
        /// <summary>
        /// 清除保存的BoxInfo,在关闭文件时需清除
        /// </summary>
        public void ClearBoxInfo()
        {
            // Must be called when a file closes, or RefreshAllBox would rebuild boxes from the
            // previous document.
            listBoxInfo.Clear();
        }
        /// <summary>
        /// 保存页面的BoxInfo
        /// </summary>
        public void SetBoxInfo(int x, int y, int width, int height, string signatureName, string key, string text)
        {
            // Saves a signature box. Entries with an empty boxType are rebuilt by AddSigntureBox,
            // and the others by AddLinkNodeBox.
            BoxInfo info = new BoxInfo(x, y, width, height, signatureName, key, text);
            listBoxInfo.Add(info);
        }
        public void SetBoxInfo(int x, int y, int width, int height, string url, string boxType, string key, byte[] data)
        {
            BoxInfo info = new BoxInfo(x, y, width, height, url, boxType, key, data);
            listBoxInfo.Add(info);

        }

        #region RefreshAllBox 刷新标签
        /// <summary>
        /// 刷新标签 && 指定是否显示
        /// </summary>
        /// <param name="bAdd">true显示，false 隐藏</param>
        public void RefreshAllBox(bool bAdd)
        {
            if (bAdd)
            {
                // Rebuilding happens only when there are fewer boxes than saved entries. With 3
                // entries and 3 boxes nothing happens. With 3 entries and 1 box, all three are
                // offered again, and the key check in each add method skips the box that is
                // already there.
                if (listStampBox.Count >= listBoxInfo.Count)
                {//添加签名用
                    return;
                }
                foreach (BoxInfo box in this.listBoxInfo)
                {
                    if (string.IsNullOrEmpty(box.boxType))
                    {
                        this.AddSigntureBox(box.x, box.y, box.width, box.height, box.signatureName, box.key, box.text);
                    }
                    else
                    {
                        this.AddLinkNodeBox(box.x, box.y, box.width, box.height, box.url, box.boxType, box.key, box.data);
                    }
                }
            }
            else
            {
                if (listStampBox.Count == 0)
                {
                    return;
                }
                foreach (BoxInfo box in this.listBoxInfo)
                {
                    // Controls are looked up by the BoxInfo key, which the add methods set as the
                    // control's Name. Each control found is removed and disposed.
                    if (this.Controls.ContainsKey(box.key))
                    {
                        Control ctl = this.Controls[box.key];
                        this.Controls.RemoveByKey(box.key);
                        ctl.Dispose();
                        ctl = null;
                    }
                }
                List<StampBox> lstBox = new List<StampBox>();
                foreach (StampBox box in listStampBox)
                {
                    // Signature-seal boxes and boxes disposed above are dropped from the list.
                    // Other boxes stay in it.
                    if (box.BoxType != Consts.StampBox_SignSeal && !box.IsDisposed)

                        lstBox.Add(box);
                }
                listStampBox.Clear();//签名框
                listStampBox.AddRange(lstBox);
                MemoryManage.ClearMemory();
            }
        }
        #endregion
        #region boxInfo
        /// <summary>
        /// 添加链接节点区域的框
        /// </summary>
        public void AddLinkNodeBox(int x, int y, int width, int height, string url, string boxType, string key, byte[] data)
        {
            // A key that is already among the controls means the box exists, so adding again has
            // no effect.
            this.AdjustBoxYPosition();
            if (this.Controls.ContainsKey(key))
            {
                return;
            }
            int alpha = 0;
            // Alpha 0 makes the fill fully transparent, so only the clickable area remains over
            // the page.
            Color bd_color = Color.FromArgb(alpha, 255, 0, 0);
            StampBox box = CreateStampBox(x, y, width, height, 2.0f, bd_color, Brushes.Black, "");
            box.LockPosition();
            box.EnableMouseClick(true);
            box.SetUrl(url);
            box.Name = key;
            // The two special URLs replace the given boxType and attach the data to the box.
            if (url.Equals(Consts.StampBoxUri_Arc))
            {
                boxType = Consts.StampBoxUri_Arc;
                box.signData = data;
            }
            else if (url.Equals(Consts.StampBoxUri_SignDetail))
            {
                boxType = Consts.StampBoxUri_SignDetail;
                box.signData = data;
            }
            box.BoxType = boxType;
            this.Controls.Add(box);
            listStampBox.Add(box);
            // The location is saved, the box is brought to the front at the origin, and then the
            // location is put back.
            Point p = box.Location;
            box.Location = new Point(0, 0);
            box.BringToFront();
            box.Location = p;
        }

        /// <summary>
        /// 添加签名框
        /// </summary>
        public void AddSigntureBox(int x, int y, int width, int height, string signatureName, string key, string text)
        {
            try
            {

                this.AdjustBoxYPosition();
                if (this.Controls.ContainsKey(key))
                {
                    return;
                }
                int alpha = text.Equals("") ? 0 : 120;
                alpha = 0;
                Color bd_color = Color.FromArgb(alpha, 255, 0, 0);

                // Seal boxes are locked in place and open on click. The right-click menu is turned
                // off here, unlike for boxes placed with the mouse.
                StampBox box = CreateStampBox(x, y, width, height, 2.0f, bd_color, Brushes.Black, text);
                box.LockPosition();
                box.BoxType = Consts.StampBox_SignSeal;
                box.SetSigntureName(signatureName);
                box.Name = key;
                box.EnableMouseClick(true);
                box.EnableRightClick(false);
                listStampBox.Add(box);
                this.Controls.Add(box);
                Point p = box.Location;
                box.Location = new Point(0, 0);
                box.BringToFront();
                box.Location = p;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 添加不含文字的签名框
        /// </summary>
        public void AddBlankSigntureBox(int x, int y, int width, int height, string signatureName)
        {
            this.AdjustBoxYPosition();
            // Only fixed-sign mode adds a blank box. It has a 120-alpha grey fill, a double-click
            // prompt, and a box type that RefreshAllBox(false) does not take off.
            if (AppPreferences.Instance.IsFixedSign)
            {
                Color bd_color = Color.FromArgb(120, 96, 96, 96);
                StampBox box = CreateStampBox(x, y, width, height, 1.6f, bd_color, Brushes.Black, "双击进行签名");
                box.EnableDoubleClick(true);
                box.LockPosition();
                box.BoxType = Consts.SignatureBox_StampBox;
                box.SetSigntureName(signatureName);
                listStampBox.Add(box);
                this.Controls.Add(box);
                Point p = box.Location;
                box.Location = new Point(0, 0);
                box.BringToFront();
                box.Location = p;
            }
        }
        #endregion
        #region 水印
        public void AddWaterMaskImg()
        {
            // The box sits at a third of the page width and half the page height. The values named
            // rotation (270) and pic_height (50) are passed as the box's width and height.
            int width = (int)this.pdu.PageWidth / 3; ;
            int height = (int)this.pdu.PageHeight / 2;
            int rotation = 270;
            int pic_height = 50;

            Color bd_color = Color.FromArgb(0, 96, 96, 96);
            string logoFile = AppPreferences.StampFolder + @"\watermask.png";
            // File.ReadAllBytes throws when the file is missing. This method does not catch that.
            byte[] filedata = File.ReadAllBytes(logoFile);
            StampBox waterMask = CreateStampBox(width, height, rotation, pic_height, Brushes.Black, null, filedata);
            waterMask.Name = "WaterMask";
            waterMask.LockPosition();//不允许移动
            waterMask.EnableMouseEnter(false);
            waterMask.BringToFront();

            // The new box is created before the name check. If a box named WaterMask already
            // exists, the new one is never added.
            StampBox mask = this.listOtherBox.Find(box => box.Name == "WaterMask");
            if (mask != null) { return; }
            this.listOtherBox.Add(waterMask);
            this.Controls.Add(waterMask);
        }
        public void AddWaterMaskImg(int x, int y, int width, int height, byte[] imgData)
        {
            Color bd_color = Color.FromArgb(0, 96, 96, 96);
            // The box is recorded in four places: listOtherBox, garnorixButton's list, the page's
            // controls and PdfViewControl.WaterMask.
            StampBox waterMask = CreateStampBox(x, y, width, height, Brushes.Black, null, imgData);
            waterMask.BoxType = Consts.StampBox_WaterMask;
            waterMask.EnableRightClick(true);
            listOtherBox.Add(waterMask);//添加到列表中
            // The watermark box is also handed to garnorixButton, which reads its data from there.
            garnorixButton.Instance.listStampBox.Add(waterMask);//放在garnorixButton类中是为了得到水印框的数据
            this.Controls.Add(waterMask);
            PdfViewControl.Instance.WaterMask = waterMask;
        }
        #endregion
        #region 二维码
        public void AddQRCodeImg(int x, int y, int width, int height, byte[] imgData)
        {
            // The given x and y are replaced, so the QR code always lands at a third of the page
            // width and half the page height. Only width, height and image data come from the
            // caller.
            x = (int)this.pdu.PageWidth / 3; ;
            y = (int)this.pdu.PageHeight / 2;
            Color bd_color = Color.FromArgb(0, 96, 96, 96);
            StampBox qrCode = CreateStampBox(x, y, width, height, Brushes.Black, null, imgData);
            qrCode.BoxType = Consts.StampBox_QRCode;
            qrCode.EnableRightClick(true);
            listOtherBox.Add(qrCode);//添加到列表中
            this.Controls.Add(qrCode);
            qrCode.BringToFront();
            PdfViewControl.Instance.QRCode = qrCode;
        }
        #endregion

        #region 添加关键字遮罩
        /// <summary>
        /// 添加关键字遮罩
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="alpha"></param>
        public void AddKeyWordMask(int x, int y, int width, int height, int alpha)
        {
            // The fill is yellow with the given alpha. The bitmap goes through bytes into the
            // byte-array overload, and Bitmap throws for a zero width or height.
            Color bd_color = Color.FromArgb(alpha, 238, 238, 0);
            Bitmap bitmap = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bitmap);
            g.Clear(bd_color);
            byte[] imgData = ImageUtil.ImageToBytes(bitmap);
            g.Dispose();
            g = null;
            StampBox box = CreateStampBox(x, y, width, height, imgData);
            // All masks share one Name, so GetKeyWordMask finds every one of them with FindAll.
            box.Name = Consts.StampBox_KeyMask;
            box.LockPosition();
            listOtherBox.Add(box);//添加到列表中
            this.Controls.Add(box);
            Point p = box.Location;
            box.Location = new Point(0, 0);
            box.BringToFront();
            box.Location = p;
        }

        /// <summary>
        /// 删除关键字遮罩
        /// </summary>
        public void RemoveKeyWordMask()
        {
            // FindAll returns a separate list, so removing boxes from listOtherBox inside this
            // loop is allowed.
            List<StampBox> lstBox = this.GetKeyWordMask();
            if (lstBox == null)
            {
                return;
            }
            foreach (StampBox box in lstBox)
            {
                RemoveStampBox(box);
            }
        }
        /// <summary>
        /// 获取关键字遮罩
        /// </summary>
        /// <returns>关键字遮罩</returns>
        public List<StampBox> GetKeyWordMask()
        {
            List<StampBox> keyMask = findListStampBox(Consts.StampBox_KeyMask);
            return keyMask;
        }
        #endregion
        #region FindBox
        /// <summary>
        /// 获取水印框
        /// </summary>
        /// <returns></returns>
        public StampBox GetWaterMask()
        {
            StampBox waterMask = findStampBox(Consts.StampBox_WaterMask);
            return waterMask;
        }
        private StampBox findStampBox(string name)
        {
            // Returns the first box in listOtherBox whose Name or BoxType equals the given string.
            StampBox stampBox = this.listOtherBox.Find(box => box.Name == name || box.BoxType == name);
            if (stampBox == null)
            {
                return null;
            }
            return stampBox;
        }
        private List<StampBox> findListStampBox(string name)
        {
            List<StampBox> lstStampBox = this.listOtherBox.FindAll(box => box.Name == name);
            if (lstStampBox == null)
            {
                return null;
            }
            return lstStampBox;
        }
        #endregion
        #region 释放
        /// <summary>
        /// 清理装载的缓存
        /// </summary>
        public void ClearImage()
        {
            if (this.Image != null)
            {
                // The bitmap is disposed before the reference is cleared, which frees GDI+ memory
                // at once instead of leaving it to the garbage collector.
                this.Image.Dispose();
                this.Image = null;
                nPageImageRotation = 0;
            }
        }

        /// <summary>
        /// 释放资源，关闭文件
        /// </summary>
        public void Close()
        {
            // The lists are cleared first. Dispose then takes the child controls off.
            this.listStampBox.Clear();
            this.listOtherBox.Clear();
            this.Dispose(true);
        }
        #endregion
        #region public void Rotation()
        public void Rotation()
        {
            try
            {
                if (this.Image == null)
                {
                    return;
                }
                // Computes the turn still needed: RotaDegree − nPageImageRotation, plus 360 if
                // negative. With RotaDegree 90 and the image at 270, that is -180, then 180, so
                // Rotate180.
                int degress = MainForm.RotaDegree - nPageImageRotation;
                degress = degress < 0 ? degress + 360 : degress;
                RotateFlipType type = this.RotaByDegree(degress);
                // Only 90, 180 and 270 map to a turn. Any other value leaves the bitmap as it is.
                if (type == RotateFlipType.RotateNoneFlipNone)
                {
                    return;
                }
                // Mono's libgdiplus aborts when a 24bpp bitmap that has been drawn is turned in
                // place, so a copy is turned and shown instead.
                Image rotated = (Image)this.Image.Clone();
                rotated.RotateFlip(type);
                this.Image = rotated;
                // The control takes the turned bitmap's size, so a quarter turn swaps width and
                // height. BookView and all boxes are then adjusted to match.
                this.Height = this.Image.Height;
                this.Width = this.Image.Width;
                BookView.Instance.ResizeBookView(this.Image.Width, this.Image.Height, nPageImageRotation);
                this.RotaStampBox(this.StampBox, true);
                this.RotaSignatureBox();
                this.Refresh();
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region RotaByDegree
        /// <summary>
        /// 旋转对相应的角度
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public RotateFlipType RotaByDegree(int num)
        {
            // Also records MainForm.RotaDegree as the image angle on every call, even when no turn
            // is returned.
            RotateFlipType type = RotateFlipType.RotateNoneFlipNone;
            switch (num)
            {
                case 90:
                    type = RotateFlipType.Rotate90FlipNone;
                    break;
                case 180:
                    type = RotateFlipType.Rotate180FlipNone;
                    break;
                case 270:
                    type = RotateFlipType.Rotate270FlipNone;
                    break;
            }
            nPageImageRotation = MainForm.RotaDegree; ;
            return type;
        }
        #endregion
        #region RotaSignatureBox
        /// <summary>
        /// 旋转签名框
        /// </summary>
        public void RotaSignatureBox()
        {
            // Turns each listed box as a non-stamp box, so each uses its own difference from
            // MainForm.RotaDegree.
            if (listStampBox.Count > 0)
            {
                for (int i = 0; i < listStampBox.Count; i++)
                {
                    StampBox box = listStampBox[i];
                    this.RotaStampBox(box, false);
                }
            }
        }
        #endregion
        #region public void RotaStampBox(StampBox StampBox, bool bStamp)
        private void AdjustBoxYPosition()
        {
            // Any Top beyond short.MaxValue sends the page back to the top and hides it.
            if (this.Top > short.MaxValue)
            {
                this.Top = 0;
                this.Visible = false;
            }
        }
        /// <summary>
        /// 旋转
        /// </summary>
        /// <param name="StampBox"></param>
        /// <param name="bStamp"></param>
        public void RotaStampBox(StampBox StampBox, bool bStamp)
        {
            if (StampBox.PDU == null)
            {
                return;
            }
            float x = 0;
            float y = 0;

            // The difference between the global angle and the box's own angle, with zero or
            // negatives raised by 360. From 0 to 270 the difference is 270. From 90 to 90 it is
            // 360, which takes the else branch.
            int dRotate = MainForm.RotaDegree - StampBox.degree;
            dRotate = dRotate > 0 ? dRotate : dRotate + 360;

            // Only quarter turns move a box. At 90° the new center is (PageWidth − centerY,
            // centerX), so a 612-wide page with center (100, 200) gives (412, 100). At 270° it is
            // (centerY, PageHeight − centerX), so on a 792-high page that gives (200, 692).
            if (dRotate == 90)
            {
                x = PDU.PageWidth - StampBox.PDU.centerY;
                y = StampBox.PDU.centerX;
            }
            else if (dRotate == 270)
            {
                x = StampBox.PDU.centerY;
                y = PDU.PageHeight - StampBox.PDU.centerX;
            }
            else
            {
                StampBox.degree = MainForm.RotaDegree;
                return;
            }

            // A locked box is unlocked so it can be moved. After the move it is locked again,
            // whatever its state was before.
            bool isLock = StampBox.IsLockPosition();
            if (isLock)
            {
                StampBox.UnLockPosition();
            }

            int rotaAngle = 0;
            if (bStamp)
            {
                // The main stamp turns by the page image angle, where 0 becomes 360 and so maps to
                // no turn. Other boxes turn by their own difference. RotaByDegree also sets the
                // page angle again.
                rotaAngle = (nPageImageRotation > 0) ? nPageImageRotation : nPageImageRotation + 360;
            }
            else
            {
                rotaAngle = dRotate;
            }
            RotateFlipType flipType = this.RotaByDegree(rotaAngle);
            //旋转批注图像
            StampBox.Image.RotateFlip(flipType);

            StampBox.degree = MainForm.RotaDegree;
            int width = StampBox.Width;
            int height = StampBox.Height;
            // A quarter turn swaps the box's width and height.
            StampBox.Size = new System.Drawing.Size(height, width);

            //重新设置批注位置
            int myX = (int)Math.Round((x - StampBox.PDU.Width / 2.0f));
            int myY = (int)Math.Round((y - StampBox.PDU.Height / 2.0f));
            myX = (int)Math.Round(myX * ZoomLevel);
            myY = (int)Math.Round(myY * ZoomLevel);
            StampBox.Location = new System.Drawing.Point(myX, myY);
            isLock = StampBox.IsLockPosition();
            if (!isLock)
            {
                StampBox.LockPosition();
            }
            StampBox.Refresh();

            //旋转的时候用于书签的
            for (int i = 0; i < BookContainer.DocumentPDU.ListStampPDU.Count; i++)
            {
                BookContainer.DocumentPDU.ListStampPDU[i].Rotation = nPageImageRotation;
            }

        }
        #endregion
        #region COPY
        private void CrateRectangle(Rectangle rect)
        {
            // Paints an 80-alpha green rectangle on a clone straight to the screen. Image is not
            // changed, so the next repaint removes it.
            Brush brush = new SolidBrush(Color.FromArgb(80, Color.Green));
            copyImage = (Bitmap)this.Image.Clone();
            imageGraphics = Graphics.FromImage(copyImage);

            imageGraphics.FillRectangle(brush, rect);
            screenGraphics = this.CreateGraphics();
            screenGraphics.DrawImage(copyImage, new Point(0, 0));
            screenGraphics.Dispose();
            brush.Dispose();
            copyImage.Dispose();
            imageGraphics.Dispose();
        }

        private void DrawPoligon(bool continuously)
        {
            // The selection is filled in 80-alpha yellow on a clone of the page.
            Brush brush1 = new SolidBrush(Color.FromArgb(80, Color.Yellow));
            copyImage = (Bitmap)this.Image.Clone();
            imageGraphics = Graphics.FromImage(copyImage);
            if (selectionPath != null)
            {
                imageGraphics.FillPath(brush1, selectionPath);
            }
            screenGraphics = this.CreateGraphics();
            // Offsets the drawing by half the size difference, to match CenterImage. An 800×1000
            // control showing a 700×900 bitmap draws at (50, 50).
            int dx = this.Size.Width - this.Image.Size.Width;
            int dy = this.Size.Height - this.Image.Size.Height;

            screenGraphics.DrawImage(copyImage, new Point(dx / 2, dy / 2));
            screenGraphics.Dispose();
            brush1.Dispose();
            imageGraphics.Dispose();
            // With continuously set, copyImage is kept so that SetImage can make the highlight
            // part of the page.
            if (!continuously)
            {
                copyImage.Dispose();
            }
        }
        private void SetImage()
        {
            // Replaces the page bitmap with a copy of the highlighted clone, so the highlight
            // stays until the page is rendered again.
            this.Image.Dispose();
            this.Image = (Bitmap)copyImage.Clone();
            copyImage.Dispose();
        }

        private void CropImage(RectI[] lee)
        {
            RectI texti;
            Rectangle rect = new Rectangle();
            selectionPath = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Winding);
            // Each RectI gives corners (x0, y0) and (x1, y1), which become a rectangle x1 − x0
            // wide and y1 − y0 high.
            for (int a = 0; a < lee.Length; a++)
            {
                texti = lee[a];
                rect.X = texti.x0;
                rect.Y = texti.y0;
                rect.Width = texti.x1 - texti.x0;
                rect.Height = texti.y1 - texti.y0;

                selectionPath.AddRectangle(rect);
            }
            DrawPoligon(false);
            imageGraphics.Dispose();
        }

        private void ZoomCopy(Point point)
        {
            // Width and height are measured from the drag start, so a drag up or left gives
            // negative values.
            copyRect.Width = point.X - copyRect.Left;
            copyRect.Height = point.Y - copyRect.Top;
            CrateRectangle(copyRect);
        }

        private void DrawScreenRectangle()
        {
            // A reversible fill inverts the pixels, so filling the same rectangle a second time
            // restores them.
            Rectangle screenRect = this.RectangleToScreen(copyRect);
            ControlPaint.FillReversibleRectangle(screenRect, Color.White);
        }

        private void DrawScreenPolygon(Point lastPt)
        {

            // Copying works only on an unrotated page. A rotated page ends the copy.
            if (nPageImageRotation != 0)
            {
                ISCopy = false;
                return;
            }
            // The drag starts as a zero-size rectangle at the press point.
            copyRect = new Rectangle(lastPt.X, lastPt.Y, 0, 0);
            this.Image.Dispose();
            // The page is re-rendered from the document at the current DPI to drop earlier
            // highlight drawing.
            if (PdfViewControl.Instance.BufferMode)
            {
                this.Image = PdfParseHelper.GetPageFromPDF(PdfViewControl.Instance.DocData, PdfViewControl.Instance.DocDataGuid, PDU.AtPage, PageCurrentDPI, PdfViewControl.Instance.M_Password);
            }
            else
            {
                this.Image = PdfParseHelper.GetPageFromPDF(PdfViewControl.Instance.M_OriginalFileName, PDU.AtPage, PageCurrentDPI, PdfViewControl.Instance.M_Password, 1);
            }

        }

        private void DrawScreenPolygon()
        {
            // Also skipped on a rotated page, because the text rectangles match only the unrotated
            // render.
            if (nPageImageRotation != 0)
            {
                ISCopy = false;
                return;
            }
            copyRect = Rectangle.Empty;
            // Draws the selection, makes it part of Image, then frees the path so the next copy
            // starts empty.
            DrawPoligon(true);
            SetImage();
            if (selectionPath != null)
            {
                selectionPath.Dispose();
                selectionPath = null;
            }

        }

        /// <summary>
        /// Under Mono a page image as large as the page is drawn into the double buffer only when its
        /// Graphics is flushed, which Mono does after copying the buffer to the window, so the page
        /// stayed blank. Flushing here puts the image into the buffer before that copy.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            pe.Graphics.Flush();
        }

        /// <summary>
        /// 针对原有的WndProc的拓展
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            try
            {
                // LPARAM holds the client x in its low 16 bits and y in the bits above them.
                switch (m.Msg)
                {
                    //鼠标左击事件 
                    case 0x0201:
                        this.Capture = true;
                        var position = m.LParam.ToInt64();
                        // With the hand cursor, the press is changed to screen coordinates and
                        // posted to the parent, so the container handles dragging.
                        if (PdfViewControl.Instance.Cursor == Cursors.Hand)
                        {
                            //鼠标的xy坐标
                            var point_y = (int)(position >> 16);
                            var point_x = (int)(position & 0xFFFF);
                            var point = this.PointToScreen(new Point(point_x, point_y));
                            PostMessage(this.Parent.Handle, m.Msg, m.WParam, MakeLPARAM((ushort)point.X, (ushort)point.Y));
                            
                        }
                        else if (PdfViewControl.Instance.Cursor == Cursors.Arrow)
                        {
                            //开始复制
                            this.Capture = true;
                            ISCopy = true;
                            lastY = (int)(position >> 16);
                            lastX = (int)(position & 0xFFFF);
                        }
                        if (Consts.SignSealFlag.Equals(PdfViewControl.Instance.Cursor.Tag))
                        {
                            //签名可以在任意位置上
                            this.Capture = true;
                            lastY = (int)(position >> 16);
                            lastX = (int)(position & 0xFFFF);


                            Point point = new Point(lastX, lastY);

                            bool isVerifyFinish = PdfViewControl.Instance.IsVerifyFinish;
                            bool isWorkerDone = PdfViewControl.Instance.IsWorkerDone;
                            // A placement while verification or a worker is still running is
                            // refused. The cursor goes back to the hand, and the method returns
                            // before base.WndProc, so the control never sees this press.
                            if (!isVerifyFinish || !isWorkerDone)
                            {
                                MessageBox.Show("当前正在操作中，请等操作完毕之后，再签名");
                                PdfViewControl.Instance.Cursor = Cursors.Hand;
                                return;
                            }
                            // Puts the pending stamp centered at the press point, then starts
                            // signing.
                            this.CreateStampBox(point, BookContainer.DocumentPDU.StampPDU);//写到StampBox
                            this.SignStamp();


                        }
                        else if (Consts.StampBox_QRCode.Equals(PdfViewControl.Instance.Cursor.Tag))
                        {
                            //二维码可以在任意位置上
                            this.Capture = true;
                            lastY = (int)(position >> 16);
                            lastX = (int)(position & 0xFFFF);


                            Point point = new Point(lastX, lastY);

                            // Places a copy of the current QR image at the press point. That new
                            // box becomes PdfViewControl.QRCode, which the LocalException handler
                            // removes again if AddQRCode fails.
                            this.CreateStampBox(point, Consts.StampBox_QRCode, PdfViewControl.Instance.QRCode.Image);
                            try
                            {
                                BrimeTor.Signer.PDFSigner.AddQRCode();
                            }
                            catch (LocalException le)
                            {
                                BrimeTor.UI.Dialog.ExceptionBox.Show(le);
                                this.RemoveStampBox(PdfViewControl.Instance.QRCode);
                            }
                            catch
                            {

                            }
                            // Each QR placement is a single action, so the cursor goes back to the
                            // hand afterwards.
                            PdfViewControl.Instance.Cursor = Cursors.Hand;
                        }
                        // Focus goes back to the container after every left press.
                        BookContainer.Instance.Focus();
                        break;
                    case 0x0202://WM_LBUTTONUP 鼠标弹起事件
                        var lParam1 = m.LParam.ToInt64();

                        if (PdfViewControl.Instance.Cursor == Cursors.Hand)
                        {
                            var y1 = (int)(lParam1 >> 16);
                            var x1 = (int)(lParam1 & 0xFFFF);
                            var point1 = this.PointToScreen(new Point(x1, y1));
                            PostMessage(this.Parent.Handle, m.Msg, m.WParam, MakeLPARAM((ushort)point1.X, (ushort)point1.Y));

                        }
                        else if (PdfViewControl.Instance.Cursor == Cursors.Arrow)
                        {
                            // Releasing in arrow mode ends the copy drag and records the release
                            // point.
                            this.Capture = false;
                            ISCopy = false;
                            nowY = (int)(lParam1 >> 16);
                            nowX = (int)(lParam1 & 0xFFFF);

                        }
                        BookContainer.Instance.Focus();
                        break;
                    case 0X0204://WM_RBUTTONDOWN
                        this.Capture = true;
                        var param = m.LParam.ToInt64();
                        var y = (int)(param >> 16);
                        var x = (int)(param & 0xFFFF);
                        // A right press cancels a pending seal or QR placement by setting the hand
                        // cursor. The press is then forwarded to the parent.
                        if (Consts.SignSealFlag.Equals(PdfViewControl.Instance.Cursor.Tag))
                        {
                            PdfViewControl.Instance.Cursor = Cursors.Hand;
                        }
                        else if (Consts.StampBox_QRCode.Equals(PdfViewControl.Instance.Cursor.Tag))
                        {
                            PdfViewControl.Instance.Cursor = Cursors.Hand;
                        }

                        var point3 = this.PointToScreen(new Point(x, y));
                        PostMessage(this.Parent.Handle, m.Msg, m.WParam, MakeLPARAM((ushort)point3.X, (ushort)point3.Y));
                        break;
                    case 0X0205: //WM_RBUTTONUP
                        this.Capture = false;
                        // A right release also ends any copy drag before it is forwarded.
                        ISCopy = false;
                        long param205 = m.LParam.ToInt64();
                        int y205 = (int)(param205 >> 16);
                        int x205 = (int)(param205 & 0xFFFF);
                        var point205 = this.PointToScreen(new Point(x205, y205));
                        PostMessage(this.Parent.Handle, m.Msg, m.WParam, MakeLPARAM((ushort)point205.X, (ushort)point205.Y));
                        break;
                    case 0X0200://WM_MOUSEMOVE
                        //复制鼠标移动事件
                        long param200 = m.LParam.ToInt64();
                        break;
                    default:
                        break;
                }
                // Every message reaches the default handler, except a refused seal placement,
                // which returned above.
                base.WndProc(ref m);

            }
            catch (Exception tyc)
            {
                string message = tyc.Message;
            }
        }

        //把传过来的坐标组合成LPARAM
        private IntPtr MakeLPARAM(ushort x, ushort y)
        {
            // Packs y into the high 16 bits and x into the low 16 bits. Point (300, 200) gives 200
            // × 65536 + 300 = 13107500. The ushort casts at the callers wrap negative values, so
            // -10 becomes 65526.
            return new IntPtr((long)(uint)((y << 16) | x));
        }

        /// <summary>
        /// PostMessage only queues the message, so the parent handles it after this WndProc
        /// returns.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "PostMessage", SetLastError = true)]
        private static extern bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
        [DllImport("User32.dll", EntryPoint = "SetFocus", SetLastError = true)]
        public static extern IntPtr SetFocus(IntPtr hWnd);
        #endregion
        #region IsContainPt判定光标是否在该PAGE内
        /// <summary>
        /// 判定光标是否在该PAGE内
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public bool IsContainPt(System.Drawing.Point pt)
        {
            // Converting the point to the screen and back gives the point itself. The test is Y −
            // 100 × (DPI / 72) < Bottom and Y > Top. At 108 DPI the allowance is 150.
            int curPage = PDU.AtPage;
            float pageScale = DOC_PageDPI;
            float doc_dpiFix = 100 * (PageCurrentDPI / pageScale);
            Point newPoint = PointToClient(PointToScreen(pt));
            if (newPoint.Y - doc_dpiFix < Bottom && newPoint.Y > Top)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        #endregion

        #region 页面文字复制功能

        /// <summary>                                                
        /// 鼠标按下动作                                             
        /// </summary>                                               
        /// <param name="x"></param>                                 
        /// <param name="y"></param>                                 
        public void StartCopy(int x, int y)
        {
            this.Capture = true;
            ISCopy = true;

            // Passes the press to MupdfLib together with the page and the render DPI, so its hit
            // test uses the same scale as the bitmap.
            MupdfLib.HandleMouse(x, y, 1, 1, PDU.AtPage, PageCurrentDPI);
            if (!bContinueCopy)
            {
                MupdfLib.ResetIndex(0);
            }
            // Renders the page again, clean, so earlier highlights are gone before the new
            // selection.
            DrawScreenPolygon(new Point(x, y));
            bContinueCopy = false;
        }
        /// <summary>
        /// 保存抓图                                             
        /// </summary>                                               
        public void SaveCopy()
        {
            this.Capture = false;
            ISCopy = false;
            //保存抓图业务逻辑
            MupdfLib.SaveCopyBuff();
            //成功保存后，画面复位
            DrawScreenPolygon();
        }

        /// <summary>
        /// 交换父控件的宽和高
        /// </summary>
        public void FlipDimensions()
        {
            // Swaps the parent's width and height, as needed after a quarter turn.
            int parentHeight = this.Parent.Height;
            int parentWidth = this.Parent.Width;
            this.Parent.Height = parentWidth;
            this.Parent.Width = parentHeight;
        }

        /// <summary>
        /// 根据父容器的大小和滚动位置重新计算页面的位置
        /// </summary>
        public void RecalcPageLocation()
        {
            System.Drawing.Size size = this.Size;
            System.Drawing.Size parentSize = this.Parent.ClientSize;
            Point myLocation = this.Location;
            // The grandparent must be a Panel. Its scroll values shift the page along any axis on
            // which it overflows.
            int hScrollValue = ((Panel)this.Parent.Parent).HorizontalScroll.Value;
            int vScrollValue = ((Panel)this.Parent.Parent).VerticalScroll.Value;
            int x; int y;
            x = this.Parent.Margin.Left;
            y = this.Parent.Margin.Top;

            // Centers along each axis on which the page is smaller than the parent's client area.
            // Otherwise it offsets by the margin minus the scroll. With a client width of 1000, a
            // page of 800 and a left margin of 5, x = 105. Equal sizes fall to the last case.
            if (size.Width < parentSize.Width && size.Height > parentSize.Height)
            {
                myLocation = new Point((parentSize.Width - size.Width) / 2 + x, y - vScrollValue);
            }
            else if (size.Width > parentSize.Width && size.Height < parentSize.Height)
            {
                myLocation = new Point(x - hScrollValue, (parentSize.Height - size.Height) / 2 + y);
            }
            else if (size.Width < parentSize.Width && size.Height < parentSize.Height)
            {
                myLocation = new Point((parentSize.Width - size.Width) / 2 + x, (parentSize.Height - size.Height) / 2 + y);
            }
            else
            {
                myLocation = new Point(x - hScrollValue, y - vScrollValue);
            }
            this.Location = myLocation;
            this.Bounds = new Rectangle(myLocation, size);
        }

        /// <summary>
        /// 按签名名称查找签名框
        /// </summary>
        public void FouceBox(string fieldName)
        {
            try
            {
                if (this.listStampBox.Count == 0)
                {
                    return;
                }
                StampBox box = this.listStampBox.Find(stampBox1 => stampBox1.GetSigntureName() == fieldName);
            }
            catch
            {
            }
        }
        #endregion


        #region 读取签名结果方法
        /// <summary>
        /// 工作流处理内容
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void DoWork(object sender, DoWorkEventArgs e)
        {
            //记录请求签名开始时间
            SystemLogger.Log("签章开始时间:" + DateTime.Now.ToString(NoticeContent._Notic_DateFormat));
            // userOpearte and oper_result are sent to the log upload after signing ends, whether
            // it succeeded or failed.
            string userOpearte = "";//用户操作类型
            string oper_result = Consts.OperateResult_True;
            try
            {
                int _progressMin = 70;
                int _progressMax = 90;

                #region 【1】准备签章前的准备动作
                
                // Progress goes to 20 first, then 70 before the signing call and 90 after it. The
                // finally block always reports 100, which closes the progress form.
                this.backgroundWorker.ReportProgress(20);
                // Runs on the worker thread, so every cursor change and list change goes through
                // RunOnUi onto the UI thread.
                RunOnUi(delegate { MainForm.BookViewCursor = PdfViewControl.Instance.Cursor; });
                PdfViewControl.SignPage = this.curPage;//保存签名时所在的页数
                #endregion

                #region 【2】触发不同类型签名时的响应动作
                
                //序时签名 0
                if (BrimeTor.Util.UserInfo.SignMode == BrimeTor.Util.UserInfo.SignModeEnum.SignOnce)
                {
                    userOpearte = Consts.OperateType_Sign;
                    this.backgroundWorker.ReportProgress(_progressMin);
                    RunOnUi(delegate { PdfViewControl.Instance.Cursor = Cursors.Arrow; });
                    bSigned = PDFSigner.SignStamp(SignAPI.SignOnce);
                    RunOnUi(delegate { PdfViewControl.Instance.Cursor = Cursors.Arrow; });
                    this.backgroundWorker.ReportProgress(_progressMax);
                }
                //多次签名
                else if (BrimeTor.Util.UserInfo.SignMode == BrimeTor.Util.UserInfo.SignModeEnum.SignMore)
                {
                    userOpearte = Consts.OperateType_Sign;
                    this.backgroundWorker.ReportProgress(_progressMin);
                    RunOnUi(delegate { PdfViewControl.Instance.Cursor = Cursors.Arrow; });
                    // Multi-sign mode first makes the current pending stamp the only stamp in the
                    // document list, on the UI thread, and then signs it as a single signature.
                    StampPDU tmpPdu = BookContainer.DocumentPDU.StampPDU;
                    RunOnUi(delegate
                    {
                        BookContainer.DocumentPDU.ListStampPDU.Clear();
                        BookContainer.DocumentPDU.ListStampPDU.Add(tmpPdu);
                    });
                    bSigned = PDFSigner.SignStamp(SignAPI.SignOnce);
                    this.backgroundWorker.ReportProgress(_progressMax);
                }
                //只进行签名
                else if (BrimeTor.Util.UserInfo.SignMode == BrimeTor.Util.UserInfo.SignModeEnum.SignPageSeal)
                {
                    userOpearte = Consts.OperateType_SignFormal;
                    this.backgroundWorker.ReportProgress(_progressMin);
                    RunOnUi(delegate { PdfViewControl.Instance.Cursor = Cursors.Arrow; });
                    bSigned = PDFSigner.SignStamp(SignAPI.SignPage);
                    RunOnUi(delegate { PdfViewControl.Instance.Cursor = Cursors.Arrow; });
                    this.backgroundWorker.ReportProgress(_progressMax);
                }
                //一次签完所有的位置
                else if (BrimeTor.Util.UserInfo.SignMode == BrimeTor.Util.UserInfo.SignModeEnum.SignMany)
                {
                    userOpearte = Consts.OperateType_SignFormal;
                    this.backgroundWorker.ReportProgress(_progressMin);
                    RunOnUi(delegate { PdfViewControl.Instance.Cursor = Cursors.Arrow; });
                    bSigned = PDFSigner.SignStamp(SignAPI.SignFormal);
                    RunOnUi(delegate { PdfViewControl.Instance.Cursor = Cursors.Arrow; });
                    this.backgroundWorker.ReportProgress(_progressMax);
                }
                //在指定位置进行签署
                else if (BrimeTor.Util.UserInfo.SignMode == BrimeTor.Util.UserInfo.SignModeEnum.SignLocation)
                {
                    userOpearte = Consts.OperateType_SignFormal;
                    this.backgroundWorker.ReportProgress(_progressMin);
                    RunOnUi(delegate { PdfViewControl.Instance.Cursor = Cursors.Arrow; });
                    bSigned = PDFSigner.SignStamp(SignAPI.SignLocation);
                    RunOnUi(delegate { PdfViewControl.Instance.Cursor = Cursors.Arrow; });
                    this.backgroundWorker.ReportProgress(_progressMax);
                }
                RunOnUi(delegate { BookContainer.Instance.Focus(); });

                #endregion

                if (!bSigned)
                {
                    // A false result becomes a LocalException, so the catch below fills the shared
                    // error fields.
                    throw new LocalException(1024, SignCode.SignFailure);
                }
            }
            catch (LocalException ex)
            {
                bSigned = false;
                errorId = ex.Error.ID;
                errorTips = ex.Error.Issue;
                errorReason = ex.Error.Reason;
                errorSolution = ex.Error.Solution;
                oper_result = ex.Error.Issue;//日志接口记录异常信息
                SystemLogger.Log("OnDoPageSignWork: " + ex);
            }
            catch (OutOfMemoryException ex)
            {
                bSigned = false;
                errorId = 2010;
                oper_result = ex.Message;
                SystemLogger.Log("OnDoPageSignWork: " + ex);
            }
            catch (Exception ex)
            {
                bSigned = false;
                oper_result = ex.Message;
                SystemLogger.Log("OnDoPageSignWork: " + ex);
            }
            finally
            {
                this.backgroundWorker.ReportProgress(100);
                Thread.Sleep(10);//内存回收之前的一个延时
            }
            // Runs after the finally block. The upload sends either the success value or the
            // message of the caught error.
            if (BrimeTor.Util.UserInfo.IsUploadLog())
            {
                BrimeTor.Util.UpdateLogUtil.UploadLogInf(userOpearte, oper_result);//日志接口记录
            }
        }

        private void RunOnUi(MethodInvoker action)
        {
            // Invoke blocks the worker until the UI thread has run the action, so each step
            // finishes before signing goes on.
            if (this.InvokeRequired)
            {
                this.Invoke(action);
            }
            else
            {
                action();
            }
        }

        public void ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Only the final 100% report is acted on. It closes the progress display.
            if (e.ProgressPercentage.Equals(100))
            {
                ProgressBarForm.Instance.SetNotifyInfo(100);
                ProgressBarForm.Instance.HideTip();
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork. Setting IsVerifyFinish back to true lets SignStamp
        /// and mouse placement work again. The pending stamp box is always taken off.
        /// </summary>
        public void CompleteWork(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                SystemLogger.Log("签章成功时间:" + DateTime.Now.ToString(NoticeContent._Notic_DateFormat));
                PdfViewControl.Instance.IsVerifyFinish = true;
                ProgressBarForm.Instance.HideTip();

                this.RemoveStampBox(BookContainer.DocumentPDU.StampPDU);
                if (!bSigned)
                {
                    // After a failure, the PDF reader is set up again when PDFSigner asks for it.
                    // The error is then rebuilt from the shared fields, or 2006 is used when no id
                    // was set. errorId is reset so the next run starts at 0.
                    if (PDFSigner.IsNeedInit(errorId))
                    {
                        PDFSigner.InitPdfReader();
                    }
                    LocalException ex = null;
                    if (errorId != 0)
                    {
                        ex = new LocalException(errorId, errorTips, errorReason, errorSolution);
                    }
                    else
                    {
                        ex = new LocalException(2006);
                    }
                    errorId = 0;
                    BrimeTor.UI.Dialog.ExceptionBox.Show(ex);
                }
                else
                {
                    // After success, the signed file is reopened at the signing page. In
                    // multi-sign mode the cursor saved in DoWork is restored, so the user can
                    // place the next stamp.
                    PdfViewControl.Instance.ReOpenFile(curPage);
                    PdfViewControl.Instance.M_SignatureMark = true;

                    //多次，连续签名完成的时候恢复光标
                    if (BrimeTor.Util.UserInfo.SignMode == BrimeTor.Util.UserInfo.SignModeEnum.SignMore)
                    {
                        PdfViewControl.Instance.Cursor = MainForm.BookViewCursor;
                    }
                }
            }
            catch (Exception exp)
            {
                SystemLogger.Log("CompleteWork", exp);
            }
            finally
            {
                MemoryManage.ClearMemory();
                // The after-sign event runs only when the preference lists it and signing
                // succeeded.
                if (UI.Dialog.AppPreferences.Instance.EventType.Contains(UI.Notification.NoticeContent.Event_AfterSignPDF) && bSigned)
                {
                    NewForm.Instance.OnAfterSignPDF();
                }
            }
        }
        #endregion
    }
}
