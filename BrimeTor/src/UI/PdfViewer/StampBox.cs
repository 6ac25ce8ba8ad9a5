/*
 * Shows a stamp or signature image as a movable child of a page view and keeps a stamp data object
 * (PDU) in step with it. Setting PDU loads the image and sets visibility. Dragging (a native
 * caption drag on Windows) and resizing raise LocationChanged and SizeChanged, which clamp the box
 * inside the page and store position and size divided by the page zoom, so the stored values stay
 * in unzoomed page units. BoxType decides which right-click items EnableRightClick shows and what
 * a click opens: a link, a detail dialog for a personal or date signature, or the verification
 * details of a named PDF signature. Menu items set the shared sign mode and hand signing to the
 * parent page, rotate the stamp image, drop the box, or remove the named signature from the PDF
 * once the logged-in certificate matches the signer's.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using BrimeTor.UI.Dialog;
using System.Text;
using BrimeTor.Signer;
using BrimeTor.Token;
using BrimeTor.Util;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.security;
using Resources = BrimeTor.Properties.Resources;

namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// Derives from PictureBox, and the designer setup turns on StretchImage, so the stamp image
    /// always fills the box whatever its size or rotation.
    /// </summary>
    public class StampBox : PictureBox
    {
        /// <summary>
        /// Backing field for IsFocused; writing it directly skips the repaint that the property
        /// setter asks for.
        /// </summary>
        public  bool _isFocused;
       
        public bool IsFocused
        {
            get
            {
                return _isFocused; 
            }
            // Invalidate makes OnPaint run again, so the corner handles and outline appear or
            // vanish as soon as the focus changes.
            set { _isFocused = value; Invalidate(); }
        }

        public string key { get; set; }

        private StampPDU _PDU;
        public StampPDU PDU
        {
            get
            {
                return _PDU;

            }
            // Assigning a PDU also loads its picture and shows the box; assigning null hides the
            // box but keeps the last image.
            set
            {
                _PDU = value;
                if (_PDU!=null)
                {
                    if (_PDU.Image!=null)
                    {
                        // Clone gives the box its own bitmap, so RotaStampBox rotating this Image
                        // in place leaves the PDU's image untouched; the rotate handlers copy the
                        // result back by hand.
                        Image = (Image)_PDU.Image.Clone();
                    } 
                    else
                    {
                        // Without a ready Image, the stored bytes are decoded into a fresh image
                        // instead.
                        Image=ImageUtil.byteArrayToImage(_PDU.ImageBinary);
                    }
                }
                else
                {
                    // Only clearing the PDU resets degree; assigning a new PDU leaves it as it
                    // was.
                    this.degree = 0;
                }
                Visible = _PDU != null;
            }
        }
        public byte[] imageData = null;

        //标签类型
        private string _BoxType;

        //标签类型:("signature","数字签名"),("printtime","打印时间"),("username","打印人"), ("watermark","单页签章")
        public string BoxType
        {
            get { return _BoxType; }
            set {
                    _BoxType = value;
                    // This box type gets a 1×1 blank bitmap instead of a stamp picture; clicking
                    // it opens the URL given to SetUrl (see StampBox_MouseClick).
                    if (_BoxType==Resources.StampBoxTypeDraraZo)
                    {
                        Image = new Bitmap(1, 1);
                    }
                }
        }
        public int degree = 0;


        /// <summary>
        /// Raw PKCS#7 signature bytes that ShowDateStampDetail and ShowPersonalSignatureDetail
        /// parse as a detached signature.
        /// </summary>
        public byte[] signData
        {
            get { return _signData; }
            set { _signData = value; }
        }
        [DllImport("User32.dll")]
        static extern int ReleaseCapture();

        /// <summary>
        /// Used by StampBox_MouseDown to post the caption-drag message to the box's own window
        /// handle.
        /// </summary>
        [DllImport("User32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr PostMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);


        #region 构造函数

        public StampBox()
        {
            // IsMouseEnter starts true, so hover highlighting works until EnableMouseEnter(false)
            // turns it off.
            IsMouseEnter = true;
            InitializeComponent();


            this.MouseEnter += new EventHandler(StampBox_MouseEnter);
            this.MouseLeave += new EventHandler(StampBox_MouseLeave);
        }

        void StampBox_MouseLeave(object sender, EventArgs e)
        {
            // Leaving always drops the focus, even when hover handling is disabled, so handles
            // never stay drawn after the pointer goes.
            IsFocused = false;
            this.Cursor = Cursors.Hand;
        }

        void StampBox_MouseEnter(object sender, EventArgs e)
        {
            if (IsMouseEnter)
            {
                IsFocused = true;
                this.Cursor = Cursors.Hand;
                // For a signature box, hovering also decides the right-click menu, because the
                // delete item depends on whether this is the file's last signature.
                if (BoxType == Resources.StampBoxTypeSignature)
                {
                    if (iTextSharpUtil.IsLastSignature(_signtureName) ==true)
                    { 
                        // A menu that is already attached is kept; only a box with none gets the
                        // shared contextMenu.
                        this.ContextMenuStrip = (this.ContextMenuStrip == null ? contextMenu : this.ContextMenuStrip);
                        dele_sign_item.Visible = true;
                    }
                    else
                    {
                        // Detaching the menu removes every right-click item from a signature box
                        // that is not the last one, not just the delete item.
                        this.ContextMenuStrip = null;
                        dele_sign_item.Visible = false;
                    }
                }
            }

        }


        #region 组件设计器生成的代码
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A single menu holds every item. EnableRightClick, UpdateContextMenu and the hover
        /// handler only toggle item visibility and attach or detach the menu through
        /// ContextMenuStrip.
        /// </summary>
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem dele_sign_item;
        private ToolStripMenuItem cancel_sign_item;
        private ToolStripMenuItem stamp_one_item;
        private ToolStripMenuItem stamp_all_item;
        private ToolStripMenuItem stamp_location_item;
        private ToolStripMenuItem stamp_page_rotate90;
        private ToolStripMenuItem stamp_page_rotate270;
        private ToolStripMenuItem del_item;

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenu = new ContextMenuStrip(this.components);

            this.dele_sign_item = new ToolStripMenuItem();
            this.cancel_sign_item = new ToolStripMenuItem();
            this.stamp_one_item = new ToolStripMenuItem();
            this.stamp_all_item = new ToolStripMenuItem();
            this.stamp_location_item = new ToolStripMenuItem();
            this.stamp_page_rotate90 = new System.Windows.Forms.ToolStripMenuItem();
            this.stamp_page_rotate270 = new System.Windows.Forms.ToolStripMenuItem();
            this.del_item = new ToolStripMenuItem();
            this.contextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // cm
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dele_sign_item,
            this.cancel_sign_item,
            this.stamp_one_item,
            this.stamp_all_item,
            this.stamp_location_item,
            this.stamp_page_rotate90,
            this.stamp_page_rotate270,
            this.del_item});
            this.contextMenu.Name = "cm";
            this.contextMenu.Size = new System.Drawing.Size(125, 70);
            // 
            // dele_sign_item
            // 
 
            this.dele_sign_item.Name = "dele_sign_item";
            this.dele_sign_item.Size = new System.Drawing.Size(124, 22);
            this.dele_sign_item.Text = "序列化签章";
            this.dele_sign_item.Visible = false;
            this.dele_sign_item.Click += new EventHandler(DeleteSignItem_Click);
            // 
            // cancel_sign_item
            // 
            this.cancel_sign_item.Name = "stamp_one_item";
            this.cancel_sign_item.Size = new System.Drawing.Size(124, 22);
            this.cancel_sign_item.Text = "仅签署本页";
            this.cancel_sign_item.Click += new EventHandler(CancelSignItem_Click);
            // 
            // stamp_one_item
            // 
            this.stamp_one_item.Name = "stamp_one_item";
            this.stamp_one_item.Size = new System.Drawing.Size(124, 22);
            this.stamp_one_item.Text = "签署一次";
            this.stamp_one_item.Click += new EventHandler(StampOneItem_Click);
            // 
            // stamp_all_item
            // 
            this.stamp_all_item.Name = "stamp_all_item";
            this.stamp_all_item.Size = new System.Drawing.Size(124, 22);
            this.stamp_all_item.Text = "全部签署";
            this.stamp_all_item.Click += new EventHandler(StampAllItem_Click);
            // 
            // stamp_location_item
            // 
            this.stamp_location_item.Name = "stamp_location_item";
            this.stamp_location_item.Size = new System.Drawing.Size(124, 22);
            this.stamp_location_item.Text = "指定位置签署";
            this.stamp_location_item.Click += new EventHandler(StampLocationItem_Click);
            // 
            // stamp_page_rotate90
            // 
            this.stamp_page_rotate90.Name = "stamp_page_rotate90";
            this.stamp_page_rotate90.Size = new System.Drawing.Size(124, 22);
            this.stamp_page_rotate90.Text = "向右旋转";
            this.stamp_page_rotate90.Click += new System.EventHandler(StampPageRotate90_Click);
            // 
            // stamp_page_rotate270
            // 
            this.stamp_page_rotate270.Name = "stamp_page_rotate270";
            this.stamp_page_rotate270.Size = new System.Drawing.Size(124, 22);
            this.stamp_page_rotate270.Text = "向左旋转";
            this.stamp_page_rotate270.Click += new System.EventHandler(StampPageRotate270_Click);
            // 
            // del_item
            // 
            this.del_item.Name = "del_item";
            this.del_item.Size = new System.Drawing.Size(124, 22);
            this.del_item.Text = "删除";
            this.del_item.Click += new EventHandler(DelItem_Click);
            // 
            // StampBox
            // 
            this.BackColor = Color.Transparent;
            
            this.Size = new System.Drawing.Size(50, 50);
            this.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.LocationChanged += new EventHandler(StampBox_LocationChanged);
            this.SizeChanged += new EventHandler(StampBox_SizeChanged);
            this.MouseClick += new MouseEventHandler(StampBox_MouseClick);
            this.MouseDoubleClick += new MouseEventHandler(StampBox_MouseDoubleClick);
            this.MouseDown += new MouseEventHandler(StampBox_MouseDown);
            this.contextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// True only when a user is logged in, the signer certificate can be pulled from this box's
        /// named signature, and the two match. Any failure along the way returns false, which the
        /// delete handler reports as not the user's own stamp.
        /// </summary>
        private bool DestState()
        {
            X509Certificate2 loginCert = UserInfo.cert;
            if (loginCert == null)
            {
                return false;
            }

            int revison = 0;
            // The revision that GetCert returns is not needed for this check.
            X509Certificate2 signCert = GetCert(ref revison);
            if (signCert == null)
            {
                return false;
            }

            bool b = false;
            // Certificate type "0" is compared through StampReader.IsSameCert; every other type
            // uses X509Certificate2.Equals, which compares issuer and serial number.
            if (UserInfo.GetCertType() == "0")
            {
                b = (bool)BrimeTor.Token.StampReader.IsSameCert(signCert);
            }
            else
            {
                b = signCert.Equals(loginCert);
            }

            return b;
        }
        /// <summary>
        /// 删除印章
        /// </summary>
        private void DeleteSignItem_Click(object sender, EventArgs e)
        {
            // The guards run in a fixed order: verification must be finished, a user must be
            // logged in, and the signature must be that user's. Each failed guard shows its own
            // message and stops.
            if (!PdfViewControl.Instance.IsVerifyFinish)
            {
                MessageBox.Show("文件校验中，请校验完毕后，再执行本操作！");
                return;
            }
            if (UserInfo.cert == null)
            {
                MessageBox.Show(Resources.VerifyAccountNoLogin);
                return;
            }
            if (!DestState())
            {
                MessageBox.Show("只能删除本用户签署的印章！");
                return;
            }
            try
            {
                string fileName = PdfViewControl.Instance.M_OriginalFileName;
                string tempFile = fileName;
                string password = PdfViewControl.Instance.M_Password;
                int currentPage = PdfViewControl.Instance.Current_PageNum;
                // In buffer mode the PDF is edited in memory; otherwise the file on disk is
                // rewritten and reopened.
                if (PdfViewControl.Instance.BufferMode)
                {
                    byte[] newData = null;
                    // RemoveStamp fills newData through the ref parameter with the document minus
                    // this signature.
                    iTextSharpUtil.RemoveStamp(_signtureName, ref newData);

                    // Reopening at the current page with the saved password keeps the reader where
                    // the user was.
                    PdfViewControl.Instance.OpenBuffer2(newData, fileName, currentPage, password);

                    if (File.Exists(tempFile))
                    {
                        // The disk copy is rewritten only if the file already exists, and only
                        // after the reload, so the bytes written are DocData as it stands once
                        // OpenBuffer2 has run.
                        File.WriteAllBytes(tempFile, PdfViewControl.Instance.DocData);
                    }
                }
                else
                {
                    // The tip is hidden both here and in finally, so an exception from RemoveStamp
                    // cannot leave it on screen.
                    TipsBox2.Instance.ShowTipCenter("正在删除签章图片...");
                    PDFSigner.RemoveStamp(_signtureName, tempFile);
                    TipsBox2.Instance.HideTip();
                    PdfViewControl.Instance.ReOpenFile(currentPage);
                }

                // The after-delete event is raised only when the configured event list names it.
                if (AppPreferences.Instance.EventType.Contains("AfterDelSignature"))
                {
                    NewForm.Instance.OnAfterDelSignature();
                }
            }
            catch (LocalException lex)
            {
                // A LocalException is shown to the user and logged; any other exception is only
                // logged.
                ExceptionBox.Show(lex);
                SystemLogger.Log("删除印章出错.", lex);
            }
            catch (Exception er)
            {
                SystemLogger.Log("删除印章出错.", er);
            }
            finally
            {
                TipsBox2.Instance.HideTip();
            }
        }

        /// <summary>
        /// 删除印章
        /// </summary>
        private void DelItem_Click(object sender, EventArgs e)
        {
            // The box removes itself from its page before it is disposed, so the page does not
            // keep a disposed child.
            PageView pageview = Parent as PageView;
            pageview.RemoveStampBox(this);

            garnorixButton.bWaterMaskSave = false;
            // Clearing the document's single StampPDU, together with the save flag, drops the
            // pending stamp along with the box.
            BookContainer.DocumentPDU.StampPDU = null;
            this.Dispose();
        }

        /// <summary>
        /// 仅签署本页
        /// </summary>
        private void CancelSignItem_Click(object sender, EventArgs e)
        {
            // Each signing item only stores its mode in the shared UserInfo.SignMode and then
            // hands off to the parent page, so the mode is in place before PageView.SignStamp
            // runs.
            UserInfo.SignMode = UserInfo.SignModeEnum.SignOnce;
            SignStamp();
        }

        /// <summary>
        /// 签署一次
        /// </summary>
        private void StampOneItem_Click(object sender, EventArgs e)
        {
            UserInfo.SignMode = UserInfo.SignModeEnum.SignMany;
            SignStamp();
        }

        /// <summary>
        /// 全部签署
        /// </summary>
        private void StampAllItem_Click(object sender, EventArgs e)
        {
            UserInfo.SignMode = UserInfo.SignModeEnum.SignPageSeal;
            SignStamp();
        }

        /// <summary>
        /// 指定位置签署
        /// </summary>
        private void StampLocationItem_Click(object sender, EventArgs e)
        {
            UserInfo.SignMode = UserInfo.SignModeEnum.SignLocation;
            SignStamp();
        }

        //旋转
        private void StampPageRotate90_Click(object sender, EventArgs e)
        {
            // The rotated Image is written back as both the image and its encoded bytes, because
            // the box holds a clone and the document's stamp would otherwise keep its old
            // orientation.
            RotaStampBox(RotateFlipType.Rotate90FlipNone);
            BookContainer.DocumentPDU.StampPDU.Image = Image;
            BookContainer.DocumentPDU.StampPDU.ImageBinary = ImageUtil.ImageToBytes(Image);
        }

        private void StampPageRotate270_Click(object sender, EventArgs e)
        {
            RotaStampBox(RotateFlipType.Rotate270FlipNone);
            BookContainer.DocumentPDU.StampPDU.Image = Image;
            BookContainer.DocumentPDU.StampPDU.ImageBinary = ImageUtil.ImageToBytes(Image);
        }

        private void SignStamp()
        {
            // Without a parent there is nothing to sign. A parent that is not a PageView yields
            // null, and the resulting exception ends in the empty catch, as does any failure
            // inside PageView.SignStamp.
            if (this.Parent != null)
            {
                try
                {
                    PageView pageView = this.Parent as PageView;
                    pageView.SignStamp();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Mouse Down
        /// </summary>
        private void StampBox_MouseDown(object sender, MouseEventArgs e)
        {
            // A locked box cannot be dragged, and only the left button starts a drag.
            if (!IsLockPositionFlag)
            {
                if (e.Button == MouseButtons.Left)
                {
                    Capture = false;
                    // Starts a native title-bar drag of the control. 0xA1 is WM_NCLBUTTONDOWN and
                    // wParam 2 is HTCAPTION, so Windows moves the control as if its caption were
                    // grabbed. The releasing of mouse capture just before must come first, or the
                    // posted message is ignored while the control still holds capture. lParam
                    // packs the point as X in the high word and Y in the low word, e.g. X=30, Y=12
                    // gives 0x001E000C.
                    // Off Windows there is no user32; the stand-in (stubs/User32Drag) moves the control instead.
                    if (Environment.OSVersion.Platform == PlatformID.Win32NT) PostMessage((sender as Control).Handle, 0xA1, (IntPtr)(int)2, (IntPtr)(e.X << 16 | e.Y));
                    else ControlDrag.Begin(sender as Control, e.Location);
                }
            }
        }


        /// <summary>
        /// With isUseSelect true the logged-in user's certificate is used; otherwise the CSP
        /// selection is asked for one. Every failure, the null case included, passes through a
        /// catch-all and leaves as LocalException 2000 with a message for that source, so code 2002
        /// never reaches the caller.
        /// </summary>
        private X509Certificate2 GetCertItem(bool isUseSelect)
        {
            X509Certificate2 cert = null;
            if (isUseSelect)
            {
                try
                {
                    cert = UserInfo.cert;
                    if (cert == null)
                    {
                        LocalException lex = new LocalException(2002);
                        throw lex;
                    }
                }
                catch
                {
                    LocalException lex = new LocalException(2000, "当前签章类型的证书信息获取失败。");
                    throw lex;
                }
            }
            else
            {
                try
                {
                    cert = CSPSigner.GetSelectCert();
                    if (cert == null)
                    {
                        LocalException lex = new LocalException(2002);
                        throw lex;
                    }
                }
                catch
                {
                    LocalException lex = new LocalException(2000, "证书获取失败。");
                    throw lex;
                }
            }
            return cert;
        }

        /// <summary>
        /// Mouse Double Click
        /// </summary>
        private void StampBox_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-click signing runs only after EnableDoubleClick(true).
            if (IsDoubleClick)
            {
                try
                {
                    // The logged-in certificate is set as the user's certificate again before the
                    // stamps are loaded from it.
                    X509Certificate2 cert = GetCertItem(true);
                    UserInfo.SetUserCert(cert);

                    // BlankSignatureName points PdfViewControl at this box's empty signature field
                    // while the stamp is placed and signed; it is cleared again at the end of a
                    // successful run.
                    PdfViewControl.Instance.BlankSignatureName = _signtureName;
                    BrimeTor.Token.StampReader.LoadStampListFromCert(cert);
                    TokenInfo useTokenInfo = BrimeTor.Token.StampReader.GetTokenInfo();
                    List<OBVAVANStamp> list = BrimeTor.Token.StampReader.GetStampList();
                    // The first stamp read from the certificate is used; an empty list throws here
                    // and ends in the silent catch.
                    OBVAVANStamp SealItem = list[0];

                //用户空白签章首次处理
                    if (BookContainer.DocumentPDU.ListStampPDU.Count == 0)
                    {
                        // Only one pending stamp is kept: with none yet it is appended, otherwise
                        // the existing one is deleted first and then the new one appended.
                        PdfViewControl.Instance.AppendStamp(useTokenInfo, SealItem);
                    }
                    else
                    {
                        PdfViewControl.Instance.DeleteStamp();
                        PdfViewControl.Instance.AppendStamp(useTokenInfo, SealItem);
                    }
                    
                    // Signing happens right after the stamp is placed, with no further user step.
                    PdfViewControl.Instance.SignStamp();

                    BookContainer.Instance.Focus();
                    PdfViewControl.Instance.BlankSignatureName = null;
                }
                catch (LocalException lex)
                {
                    // Known errors are shown at ERROR level and focus goes back to the book; any
                    // other exception is swallowed.
                    ExceptionBox.Show(ErrorLevel.ERROR, lex);
                    BookContainer.Instance.Focus();
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// EnableRightClick
        /// </summary>
        public void EnableRightClick(bool enable)
        {
            // Every item is hidden first, so each call starts from a clean menu and only the items
            // for the current BoxType become visible.
            this.cancel_sign_item.Visible = false;
            this.stamp_one_item.Visible = false;
            this.stamp_all_item.Visible = false;
            this.stamp_page_rotate90.Visible = false;
            this.stamp_page_rotate270.Visible = false;
            this.del_item.Visible = false;
            this.dele_sign_item.Visible = false;
            this.stamp_location_item.Visible = false;
            // With no BoxType set, all items stay hidden and the menu is not attached even when
            // enable is true.
            if (BoxType == null)
                return;
            switch (BoxType)
            {
                case Resources.StampBoxTypeSignature:
                case Resources.PersonalSignatureType:
                    this.del_item.Visible = true;
                    break;
                // This box type gets the full set: the three sign modes, both rotations and
                // delete.
                case Resources.StampBoxTypeSpacingSignature:
                    this.cancel_sign_item.Visible = true;
                    this.stamp_one_item.Visible = true;
                    this.stamp_all_item.Visible = true;
                    this.stamp_page_rotate90.Visible = true;
                    this.stamp_page_rotate270.Visible = true;
                    this.del_item.Visible = true;
                    break;
                // This type offers delete and signing at a given position.
                case Resources.YSYT_StampType:
                    this.del_item.Visible = true;
                    this.stamp_location_item.Visible = true;
                    break;
                case Resources.StampBoxTypeDraraZo:
                    break;
                default:
                    break;
            }

            // Passing false only leaves items hidden; a menu already attached stays attached.
            if (enable)
                this.ContextMenuStrip = contextMenu;
        }


        /// <summary>
        /// EnableDoubleClick
        /// </summary>
        public void EnableDoubleClick(bool enable)
        {
            IsDoubleClick = enable;
        }

        /// <summary>
        /// EnableMouseClick
        /// </summary>
        public void EnableMouseClick(bool enable)
        {
            IsMouseClick = enable;
        }

        public void LockPosition()
        {
            // Locking stops dragging and also stops location and size changes from being saved
            // into the PDU.
            IsLockPositionFlag = true;
        }

        public void UnLockPosition()
        {
            IsLockPositionFlag = false;
        }

        /// <summary>
        ///锁定位置
        /// </summary>
        public bool IsLockPosition()
        {
            return IsLockPositionFlag;
        }

        /// <summary>
        /// The signature field name links the box to a PDF signature for GetCert, deletion, hover
        /// checks and verification lookup.
        /// </summary>
        public void SetSigntureName(string signtureName)
        {
            _signtureName = signtureName;
        }

        public string GetSigntureName()
        {

            return _signtureName;
        }
        //设置链接
        public void SetUrl(string _url)
        {
            // The link opened when a box of the blank-image type is clicked.
            _itonglian = _url;
        }
        public string GetUrl()
        {

            return _itonglian;
        }

        public void EnableMouseEnter(bool enable)
        {
            IsMouseEnter = enable;
        }
        #endregion

        #region 方法重载

        /// <summary>
        ///显示边框线
        /// </summary>
        public void ShowBoxLine()
        {
            try
            {
                // Drawing through CreateGraphics is outside the paint cycle, so the next repaint
                // erases it unless IsFocused is set, in which case OnPaint draws the same handles.
                Graphics g = CreateGraphics();
                Rectangle rectangle = ClientRectangle;

                // 填充每个控制点。
                g.FillRectangles(SquareBrush, new Rectangle[] {
                    new Rectangle(0, 0, 5, 5),
                    new Rectangle(rectangle.Width - 5, 0, 5, 5),
                    new Rectangle(0, rectangle.Height - 5, 5, 5),
                    new Rectangle(rectangle.Width - 5, rectangle.Height - 5, 5, 5)
                });

                // The handles and outline match OnPaint: on a 50×50 box the 5×5 squares sit at
                // (0,0), (45,0), (0,45) and (45,45), and the outline spans (2,2) to (47,47).
                g.DrawRectangle(SquarePen, new Rectangle(2, 2, rectangle.Width - 5, rectangle.Height - 5));

                g.Dispose();
                g = null;
            }
            catch (Exception ex)
            {
                SystemLogger.DebugLog("" + ex.Message);
            }
        }

        private Pen _squarePen;
        private SolidBrush _squareBrush;

        /// <summary>
        /// 选择点用的画笔
        /// </summary>
        protected Pen SquarePen
        {
            get
            {
                // Pen and brush are created lazily on first use and then reused for every paint.
                if (_squarePen == null)
                {      // 创建黑色画笔。
                    _squarePen = new Pen(Color.Black, 1);
                }
                return _squarePen;
            }
        }

        /// <summary>
        /// 选择点用的画笔
        /// </summary>
        protected SolidBrush SquareBrush
        {
            get
            {
                if (_squareBrush == null)
                {      // 创建黑色画刷。
                    _squareBrush = new SolidBrush(Color.Black);
                }
                return _squareBrush;
            }
        }

        /// <summary>
        /// The transparent box shows the page under it. Mono's own painting of a transparent
        /// background through the parents leaves the box undrawn over a page, so the page's image
        /// (drawn centred) is drawn here, and flushed, as PageView.OnPaint does (cairo holds a large
        /// image back until the flush, and the box stayed black after a zoom).
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            PictureBox page = this.Parent as PictureBox;
            if (page == null || page.Image == null)
            {
                base.OnPaintBackground(e);
                return;
            }
            // The page image is drawn offset so the part under the box shows through: page width
            // 800, image 600 and Left 150 give x = (800−600)/2 − 150 = −50, so image column 50,
            // the one under the box, lands at the box's left edge.
            e.Graphics.DrawImageUnscaled(page.Image, (page.Width - page.Image.Width) / 2 - Left, (page.Height - page.Image.Height) / 2 - Top);
            // The flush makes the background reach the screen before the stamp image is drawn over
            // it.
            e.Graphics.Flush();
        }

        /// <summary>
        /// OnPaint
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The base paint draws the stretched stamp first; the handles go on top only while the
            // box is focused.
            if (IsFocused)
            {
                Graphics g = e.Graphics;
                Rectangle rectangle = ClientRectangle;
                // 填充每个控制点。
                g.FillRectangles(SquareBrush, new Rectangle[] {
                    new Rectangle(0, 0, 5, 5),
                    new Rectangle(rectangle.Width - 5, 0, 5, 5),
                    new Rectangle(0, rectangle.Height - 5, 5, 5),
                    new Rectangle(rectangle.Width - 5, rectangle.Height - 5, 5, 5)
                });

                g.DrawRectangle(SquarePen, new Rectangle(2, 2, rectangle.Width - 5, rectangle.Height - 5));
            }
        }

        #endregion

        /// <summary>
        /// Location Changed Event
        /// </summary>
        private void StampBox_LocationChanged(object sender, EventArgs e)
        {

            PageView pageview = this.Parent as PageView;//StampBox为PageView的子控件
            // Without a PageView parent or a PDU there is nothing to clamp or store, so a box not
            // yet placed moves freely.
            if (pageview != null && PDU != null)
            {

                this.PerformLayout();
                //保存当前印章相对页面或当前视图左上角的坐标，非坐标系原点。缩放是保持原坐标。
                Left = (int)(Left > pageview.Width - PDU.Width * pageview.ZoomLevel ? pageview.Width - PDU.Width * pageview.ZoomLevel : Left);
                Top = (int)(Top > pageview.Height - PDU.Height * pageview.ZoomLevel ? pageview.Height - PDU.Height * pageview.ZoomLevel : Top);
                // The zero floor is applied after the upper cap, so a stamp wider than the page
                // ends at 0 instead of a negative Left.
                Left = Left > 0 ?Left: 0 ;
                Top = Top > 0 ? Top  : 0;
                
                float zm=pageview.ZoomLevel;
                if (!IsLockPositionFlag)
                {
                    // Dividing by the zoom stores unzoomed page coordinates: Left 650 at zoom 1.5
                    // gives X ≈ 433.3, which stays valid after the zoom changes.
                    double tempX = Left / zm;
                    double tempY = Top / zm;

                    this.PDU.SetPosition((float)tempX,  (float)tempY);
                }

                // The centre is recomputed from the stored PDU position even when locked, so a
                // locked box keeps its saved centre whatever Left and Top show.
                this.PDU.centerX = PDU.X + PDU.Width / 2;
                this.PDU.centerY = PDU.Y + PDU.Height / 2;

                // The zoom used for this conversion is kept with the PDU.
                PDU.ZoomLevel = pageview.ZoomLevel;
                this.ResumeLayout();



            }
        }

        /// <summary>
        /// Size Changed Event
        /// </summary>
        private void StampBox_SizeChanged(object sender, EventArgs e)
        {

            PageView pageview = this.Parent as PageView;
            // Like the position, the size is stored unzoomed and not saved while locked: Width 150
            // at zoom 1.5 is stored as 100.
            if (pageview != null && PDU != null && !IsLockPositionFlag)
            {
                float zmpdu = (float)(Width / pageview.ZoomLevel);
                float zmpdu2 = (float)(Height / pageview.ZoomLevel);
                PDU.SetSize(zmpdu, zmpdu2);
            }
        }

        /// <summary>
        /// 印章12点方向顺时针旋转
        /// </summary>
        /// <param name="type">旋转类型</param>
        public void RotaStampBox(RotateFlipType type)
        {
            // The bitmap is rotated in place; the box keeps its size, so StretchImage fits the
            // turned picture into the old rectangle.
            this.Image.RotateFlip(type);
        }

        /// <summary>
        /// Interaction flags all start false except IsMouseEnter, which the constructor sets; the
        /// Enable* and Lock methods are the only writers.
        /// </summary>
        private bool IsLockPositionFlag = false;
        private bool IsDoubleClick = false;
        private bool IsMouseClick = false;
        private bool IsMouseEnter = false;
        private string _signtureName = null;
        private byte[] _signData;
        private string _itonglian = null;
        private void ContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        /// <summary>
        /// Finds the signer certificate of this box's named signature from the signature
        /// dictionary's SubFilter. Any exception, including a missing field or an undecodable
        /// signature, returns null, which callers treat as "not the user's signature".
        /// </summary>
        private X509Certificate2 GetCert(ref int revison)
        {
            PdfReader reader = null;
            if (PdfViewControl.Instance.BufferMode)
            {
                reader = PDFSigner.pdfReader;
            }
            else 
            {
                reader = PDFSigner.pdfReader;
            }         
            AcroFields acroFields = reader.AcroFields;
            X509Certificate2 signCert = null;
            try
            {
                // The signature dictionary for this field supplies both the SubFilter name and the
                // raw Contents bytes that the decoders read.
                PdfDictionary dic = acroFields.GetSignatureDictionary(this._signtureName);
                //获取印章的类型
                PdfName pn = (PdfName)dic.GetAsName(PdfName.SUBFILTER);
                string type = pn.ToString();

                PdfString signData = dic.GetAsString(PdfName.CONTENTS);
                byte[] bytedata = signData.GetOriginalBytes();
                //国密PDF签名,国密PDF
                if (type == "/GMPDF" || type == "/adbe.pkcs7.sgd2")
                {
                    // Both SubFilter names of this group go to the same decoder, and the signer
                    // certificate is read from it after decoding.
                    BrimeTor.Token.TelsaNix.GMSignDecoder gc = new BrimeTor.Token.TelsaNix.GMSignDecoder();
                    gc.Decode_GMSign(bytedata);
                    signCert = gc.GetSignCert();
                }
                //国标PDF签名
                else if (type == "/GBTSPDF")
                {
                    BrimeTor.Token.TelsaNix.GBSignDecoder gc = new BrimeTor.Token.TelsaNix.GBSignDecoder();
                    gc.Decode_GBSign(bytedata);
                    signCert = gc.GetSignCert();
                }
                else
                {
                    // Any other SubFilter is checked with iText's PKCS#7 handling, and the
                    // BouncyCastle certificate is converted to X509Certificate2 through its DER
                    // encoding.
                    PdfPKCS7 pk = acroFields.VerifyPKCS7(this._signtureName);
                    Org.BouncyCastle.X509.X509Certificate c = pk.SigningCertificate;
                    byte[] cert = c.GetEncoded();
                    signCert = new X509Certificate2(cert);
                }

                // The revision is written to the ref parameter only on success; after a failure
                // the caller's value is left unchanged.
                revison = acroFields.GetRevision(this._signtureName);
                return signCert;
                
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// 印章右键菜单按钮控制
        /// </summary>
        private void UpdateContextMenu()
        {
            // The shared menu is attached when missing, then it and the delete item are hidden, so
            // every early return below leaves delete unavailable.
            if (this.ContextMenuStrip == null)
            {  
                this.ContextMenuStrip = contextMenu;
            }
            this.ContextMenuStrip.Visible = false;
            dele_sign_item.Visible = false;

            /* 删除印章权限控制:
             * 1 只有签署方表证者自己可以删除自己的印章
             * 2 本用户签署的印章必须是最后一个印章才允许删除，否则将失去后面的印章
             */
            X509Certificate2 loginCert = UserInfo.cert;
            // Without a logged-in user, or without a readable signer certificate, the delete item
            // stays hidden.
            if (loginCert == null)
                return;

            int revison = 0;
            X509Certificate2 signCert = GetCert(ref revison);
            if (signCert == null)
            {
                return;
            }

            //判断印章是否是最后一个印章
            bool isLastStamp = iTextSharpUtil.IsLastSignature(_signtureName);
            try
            {
                bool b = false;
                if (UserInfo.GetCertType() == "0")
                {
                    b = (bool)BrimeTor.Token.StampReader.IsSameCert(signCert);
                }
                else
                {
                    b = signCert.Equals(loginCert);
                }

                // Delete is shown only when both rules of the comment above hold; if the
                // comparison throws, the item stays hidden and the error is logged.
                if (b && isLastStamp == true)
                {
                    dele_sign_item.Visible = true;
                }
                else
                {
                    dele_sign_item.Visible = false;
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("用户证书比对失败.", ex);   
            }
        }

        private void ShowVerifyDetail()
        {
            // The verification list is built on demand; if it is still null afterwards, nothing is
            // shown.
            if (BrimeTor.Verifier.VerifySigner.listVerify == null)
            {
                VerifySign.Instance.InitVerifySign();
            }
            if (BrimeTor.Verifier.VerifySigner.listVerify == null)
                return;
            // Find returns the first entry whose field name equals this box's signature name, or
            // null, which ends the method quietly.
            BrimeTor.Verifier.VerifySignObject verifyResult = BrimeTor.Verifier.VerifySigner.listVerify.Find(IsCurrentSignature);

            if (verifyResult == null) return;

            StringBuilder sb = new StringBuilder();
            string content = string.Concat(Resources.VerifyRevision, verifyResult.Revision, "\n", Resources.VerifyCertName, verifyResult.SignCertificateName, Resources.OBVAVANCert);

            string status1 = verifyResult.IsValid ? Resources.VerifyIsValid : Resources.VerifyIsNotValid;
            string status2 = verifyResult.IsTrust ?  Resources.VeriyIsTrust:Resources.VeriyIsNotTrust;
            sb.Append(content);
            sb.Append(status1 + status2 + "\n");
            sb.Append(verifyResult.IsTamper + "\n");
            sb.Append(Resources.VerifyNoTamperNote);
            sb.Append(Resources.VerifyYourDetailInfo + verifyResult.Reason + "\n");
            sb.Append(Resources.VerifyLocationInfo + verifyResult.Location + "\n");
            sb.Append(Resources.VerifyDateTimeInfo + verifyResult.SignDate.ToString() + "\n");

            if (verifyResult.TimeStamp == null)
            {
                sb.Append(Resources.NoTimeStamp);
            }
            else
            {
                DateTime dt = verifyResult.TimeStamp.TimeStampInfo.GenTime;
                sb.Append(Resources.VerifyDateTimeInfo);
                sb.Append(dt.ToString());
            }

            content = sb.ToString();
            // The dialog is built from the verified signature's certificate and result object and
            // shown modally.
            VerifyDetailForm vdForm = new VerifyDetailForm(verifyResult.GetSignCert());
            vdForm.SetVerifyObj(verifyResult);
            vdForm.ShowDialog();
        }

        /**
         * 获取界面印签名数据并解析
         * type为validate时数据与后台获取的数据进行比对
         * type为show时获取的数据会在界面显示
         * */
        private void ShowDateStampDetail()
        {
            // The signature bytes are read as a detached PKCS#7 and turned into a verification
            // result.
            PdfPKCS7 pk = new PdfPKCS7(_signData, PdfName.ADBE_PKCS7_DETACHED);

            BrimeTor.Verifier.VerifySignObject verifyResult = BrimeTor.Verifier.PKCS7Verifier.GetVerifyObjByPkcs7(pk);
            if (verifyResult == null)
                return;

            StringBuilder sb = new StringBuilder();
            string content = string.Concat(Resources.VerifyRevision, verifyResult.Revision, "\n", Resources.VerifyCertName, verifyResult.SignCertificateName, Resources.OBVAVANCert); ;
            string status1 = verifyResult.IsValid?Resources.VerifyIsValid:Resources.VerifyIsNotValid;
            string status2 = verifyResult.IsTrust ? Resources.VeriyIsTrust : Resources.VeriyIsNotTrust;
            /*20150610获取印章时间start*/
            string timeString;
            // The signing time is taken from the last 50 bytes of the signature data, decoded with
            // the system default encoding; data shorter than 50 bytes makes Array.Copy throw,
            // which the click handler's catch absorbs.
            byte[] timeBytes = new byte[50];
            Array.Copy(_signData, _signData.Length - timeBytes.Length, timeBytes, 0, timeBytes.Length);
            string timeBytesText = Encoding.Default.GetString(timeBytes);
            string timeByteBegin = "otspSigningTime>";
            // The marker is 16 characters long, so a marker found at index 10 puts the time at
            // characters 26 to 39. A missing marker makes IndexOf return -1, so the read starts at
            // index 15.
            int timeIndex = timeBytesText.IndexOf("otspSigningTime>");
            timeIndex = timeIndex + timeByteBegin.Length;
            // Exactly 14 characters are taken, which is the width of the yyyyMMddHHmmss layout
            // parsed next.
            timeString = timeBytesText.Substring(timeIndex, 14);

            try
            {
                // When parsing succeeds, the result's SignDate is overwritten and the text is
                // reformatted; when it fails, the raw 14 characters are kept for display.
                DateTime signtime = DateTime.ParseExact(timeString, "yyyyMMddHHmmss", System.Globalization.CultureInfo.CurrentCulture);
                verifyResult.SignDate = signtime;
                /*20150610获取印章时间end*/
                timeString = signtime.ToString();

            }
            catch
            {
 
            }



            sb.Append(content);
            sb.Append(status1 + status2 + "\n");
            sb.Append(verifyResult.IsTamper + "\n");
            sb.Append(Resources.VerifyNoTamperNote);
            sb.Append(Resources.VerifyDateTimeInfo + timeString + "\n");

            if (verifyResult.TimeStamp == null)
            {
                sb.Append(Resources.NoTimeStamp);
            }
            else
            {
                DateTime dt = verifyResult.TimeStamp.TimeStampInfo.GenTime;
                sb.Append(Resources.VerifyDateTimeInfo);
                sb.Append(dt.ToString());
            }

            content = sb.ToString();
            X509Certificate2 cert = new X509Certificate2(pk.SigningCertificate.GetEncoded());
            VerifyDetailForm vdForm = new VerifyDetailForm(cert);
            vdForm.SetVerifyObj(verifyResult);
            vdForm.ShowDialog();
        }


        /**
         * 获取界面印签名数据并解析
         * type为validate时数据与后台获取的数据进行比对
         * type为show时获取的数据会在界面显示
         * */
        private void ShowPersonalSignatureDetail()
        {
            // Same steps as the date stamp view, except that the signing time comes from the
            // PKCS#7 object itself rather than from the trailing bytes.
            PdfPKCS7 pk = new PdfPKCS7(_signData, PdfName.ADBE_PKCS7_DETACHED);

            BrimeTor.Verifier.VerifySignObject verifyResult = BrimeTor.Verifier.PKCS7Verifier.GetVerifyObjByPkcs7(pk);
            if (verifyResult == null)
                return;

            StringBuilder sb = new StringBuilder();
            string content = string.Concat(Resources.VerifyRevision, verifyResult.Revision, "\n", Resources.VerifyCertName, verifyResult.SignCertificateName, Resources.OBVAVANCert);
            string status1 = verifyResult.IsValid ? Resources.VerifyIsValid : Resources.VerifyIsNotValid;
            string status2 = verifyResult.IsTrust ? Resources.VeriyIsTrust : Resources.VeriyIsNotTrust;
            sb.Append(content);
            sb.Append(status1 + status2 + "\n");
            sb.Append(verifyResult.IsTamper + "\n");

            if (verifyResult.TimeStamp == null)
            {
                sb.Append(Resources.NoTimeStamp);
            }
            else
            {
                DateTime dt = verifyResult.TimeStamp.TimeStampInfo.GenTime;
                sb.Append(Resources.VerifyDateTimeInfo);
                sb.Append(dt.ToString());
            }


            // This sets SignDate to the signing time read from the signature before the dialog
            // is shown.
            verifyResult.SignDate = (pk.SignDate);
            content = sb.ToString();
            // The dialog certificate is the PKCS#7 signer certificate, converted through its DER
            // encoding.
            X509Certificate2 cert = new X509Certificate2(pk.SigningCertificate.GetEncoded());
            VerifyDetailForm vdForm = new VerifyDetailForm(cert);
            vdForm.SetVerifyObj(verifyResult);
            vdForm.ShowDialog();
        }

        private void StampBox_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // The verification check runs before the IsMouseClick test, so even a box with
                // clicks disabled shows this message while checking is in progress.
                if (!PdfViewControl.Instance.IsVerifyFinish)
                {
                    MessageBox.Show("文件校验中，请校验完毕后，再执行本操作！");
                    return;
                }
                if (!IsMouseClick)
                    return;
                // Dispatch follows BoxType: link box, then personal signature, then date stamp;
                // any other type needs a signature name.
                if (this.BoxType == Resources.StampBoxTypeDraraZo)
                {
                    Uri linkUri;
                    // Only a URL that parses as absolute is opened; a null or relative link does
                    // nothing.
                    if (!Uri.TryCreate(_itonglian, UriKind.Absolute, out linkUri))
                        return;
                    // The resource value serves as the program started, with the quoted absolute
                    // URL as its argument.
                    System.Diagnostics.Process.Start(Resources.StampBoxTypeDraraZo, "\"" + linkUri.AbsoluteUri + "\"");
                    return;
                }
                if (this.BoxType == Resources.PersonalSignatureType)
                {
                    ShowPersonalSignatureDetail();
                    return;
                }
                if (this.BoxType == Resources.StampBoxTypeDate)
                {
                    ShowDateStampDetail();
                    return;
                }
                if (_signtureName == null)
                    return;
                // The right button is left to the context menu, so only other buttons open the
                // verification details.
                if (e.Button != MouseButtons.Right)
                {
                    ShowVerifyDetail();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Predicate for List.Find in ShowVerifyDetail, matching a verification entry to this box
        /// by field name.
        /// </summary>
        private bool IsCurrentSignature(BrimeTor.Verifier.VerifySignObject item)
        { return item.FieldName == _signtureName; }
    }
}
