/*
 * A toolbar control over a PDF viewer: it fills a certificate list on Load, lets the user pick a
 * certificate and then a stamp, zooms and rotates the page, and places text or image watermarks
 * and QR codes. It works almost entirely through shared singletons (PdfViewControl.Instance,
 * BookContainer.Instance, BookView.Instance, MainForm.RotaDegree) and exposes itself through the
 * static Instance. Watermark and QR buttons render PNG files into the temp folder, which
 * StampReader then loads into the viewer. The sign-and-save button burns any watermark, then any
 * QR code, then any placed stamps into the PDF bytes in that order, writes the result and reopens
 * it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using BrimeTor.Signer;
using BrimeTor.Util;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;
using iTextSharp.text.pdf;
using ThoughtWorks.QRCode.Codec;


namespace BrimeTor.UI
{
    /// <summary>
    /// 工具栏
    /// </summary>
    public partial class garnorixButton : UserControl
    {
        /// <summary>
        /// Backing field for Instance; it is written only by the constructor.
        /// </summary>
        private static garnorixButton _Instance;
        /// <summary>
        /// Points to the most recently constructed toolbar, so other classes can reach it without
        /// holding a reference.
        /// </summary>
        public static garnorixButton Instance
        {
            get { return garnorixButton._Instance; }
            private set { garnorixButton._Instance = value; }
        }

        /// <summary>
        /// Filled by InitMyCertBox from CSPSigner.GetCertList; each key is split on '_' and its
        /// second piece is shown in cB_MyCert.
        /// </summary>
        private System.Collections.Generic.Dictionary<string, X509Certificate2> m_dicCert = null;
        /// <summary>
        /// Holds the certificate from the last committed cB_MyCert selection and is handed to
        /// UserInfo.SetUserCert.
        /// </summary>
        private X509Certificate2 m_cert = null;
        /// <summary>
        /// Dictionary keys in the order they were added to cB_MyCert, so combo index i maps to
        /// entry i here.
        /// </summary>
        private List<string> m_listCertThumbprint = null;

        public static bool bWaterMaskSave = false;

        /// <summary>
        /// Stamp boxes for a spread-out watermark; AddWaterMark applies each one when there are
        /// more than one, and an overspread render clears the list first.
        /// </summary>
        public List<BrimeTor.UI.PdfViewer.StampBox> listStampBox;

        public garnorixButton()
        {
            InitializeComponent();
            listStampBox = new List<BrimeTor.UI.PdfViewer.StampBox>();
            // The certificate list is filled in the Load handler rather than here, so it is read
            // when the control first loads.
            this.Load += new EventHandler(garnorixButton_Load);

            //隐藏不用的按钮
            this.cB_MyStamp.Visible = false;
            this.label4.Visible = false;
            this.btnOpen.Visible = false;
            this.btnSave.Visible = false;

            // Assigned last, after every control is built, so code that reads Instance sees a
            // fully set-up toolbar.
            Instance = this;
        }

        /// <summary>
        /// 保存
        /// </summary>
        void btnSave_Click(object sender, EventArgs e)
        {
            // An empty original file name means no document is open, so there is nothing to save.
            if (PdfViewControl.Instance.M_OriginalFileName == string.Empty)
            {
                MessageBox.Show("请先打开文档");
                return;
            }
            PdfViewControl.Instance.SelectAndSaveAsFile();
        }

        /// <summary>
        /// 缩放比例
        /// </summary>
        void cBZoom_SelectionChangeCommitted(object sender, EventArgs e)
        {
            string zoom = "";
            ComboBox combo = (ComboBox)sender;
            // The item text, such as "125%" or the fit-page entry, is passed unchanged; this event
            // fires only when the user picks from the list, so typed text never reaches the
            // viewer.
            zoom = combo.SelectedItem.ToString();
            PdfViewControl.Instance.SelectedIndexChanged(zoom);
        }

        /// <summary>
        /// 盖章位置
        /// </summary>
        void btnStampPosition_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.GoToStampPage();
        }

        private void InitMyCertBox()
        {
            try
            {
                // A fresh list is created on each call; its positions must match the combo items
                // added in the same loop below.
                m_listCertThumbprint = new List<string>();

                m_dicCert = CSPSigner.GetCertList(StoreName.My, StoreLocation.CurrentUser);

                foreach (string thumbprint in m_dicCert.Keys)
                {
                    // A key of the form "X_Y" shows "Y"; a key with no '_' yields one piece, so
                    // index 1 throws and control jumps to the catch.
                    string[] strSubject = thumbprint.Split('_');
                    cB_MyCert.Items.Add(strSubject[1]);
                    m_listCertThumbprint.Add(thumbprint);
                }
                // Placeholder text shown until the user picks a certificate.
                cB_MyCert.Text = "选择证书";
            }
            catch (Exception ex)
            {
                // Any failure while enumerating the store is logged and then reported to the user
                // with code 5000.
                SystemLogger.Log(
                    SR.MySelectCert, SystemLogger.LogLevel.ERROR, ex);
                BrimeTor.UI.Dialog.ExceptionBox.Show(
                    ErrorLevel.ERROR, new LocalException(5000, SR.MyPhysicalSign));
            }


        }

        /// <summary>
        /// 选择证书
        /// </summary>
        void btnSelectCert_Click(object sender, EventArgs e)
        {
            X509Certificate2 cert = null;
            try
            {
                // Opens the certificate selection dialog; an exception from it is reported as code
                // 2000 and focus goes back to the PDF view.
                cert = CSPSigner.SelectCert(
                    StoreName.My,
                    StoreLocation.CurrentUser,
                     SR.MySelectCert,
                    SR.SelectMyDigitalCert);
            }
            catch
            {
                LocalException le = new LocalException(2000, SR.OpenCSPFail);
                ExceptionBox.Show(ErrorLevel.ERROR, le);
                //策略修改，控制权交回给pdf
                BookContainer.Instance.Focus();
                return;
            }
            // A null result means no certificate was chosen, which is reported as code 2002.
            if (cert == null)
            {
                LocalException le = new LocalException(2002);
                ExceptionBox.Show(ErrorLevel.ERROR, le);
                //策略修改，控制权交回给pdf
                BookContainer.Instance.Focus();
                return;
            }
            else
            {
                // The chosen certificate becomes the user certificate, and a tip stays on screen
                // while the stamps are read synchronously.
                UserInfo.SetUserCert(cert);
                TipsBox2.Instance.ShowTipCenter(SR.MySelectStampName);
                BrimeTor.Token.TokenReader.ReadStampByPfx();
                TipsBox2.Instance.HideTip();
            }                    
        }

        void btnSignSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Trace: the bytes come from memory or disk, pass through watermark, QR and
                // signing stages, and are then written back and reopened.
                string fileName = PdfViewControl.Instance.M_OriginalFileName;
                string newFileName = "";
                // When another file name is set, output goes beside it with a .pdf extension, e.g.
                // "a.ofd" becomes "a.pdf".
                if (PdfViewControl.Instance.M_OtherFileName != "")
                {
                    newFileName = System.IO.Path.ChangeExtension(PdfViewControl.Instance.M_OtherFileName, ".pdf");
                }
                string password = PdfViewControl.Instance.M_Password;
                byte[] bytes = null;
                // A name starting with "Native" in any case marks a document held in memory
                // (DocData) rather than on disk.
                if (fileName.StartsWith("Native", StringComparison.OrdinalIgnoreCase))
                {
                    bytes = PdfViewControl.Instance.DocData;
                }
                else
                {
                    bytes = System.IO.File.ReadAllBytes(fileName);
                }
                byte[] newBytes = null;

                // Each stage returns true only when it wrote newBytes, and that output then
                // becomes the input to the next stage.
                if (AddWaterMark(bytes, ref newBytes))
                {
                    bytes = newBytes;
                }
                if (SavePreview(bytes, ref newBytes))
                {
                    bytes = newBytes;
                }
                // Signing runs only when stamps have been placed; Sign writes its output into
                // newBytes.
                if (BookContainer.DocumentPDU.ListStampPDU.Count != 0)
                {
                    PdfViewControl.Instance.Sign(PdfViewControl.CurrentTokenInfo, bytes, ref newBytes);
                }
  
                // Null newBytes means no stage produced output, so nothing is written or reopened.
                if (newBytes != null)
                {
                    // The open document is closed before its bytes are rewritten, then reopened at
                    // page 1 with the same password.
                    PdfViewControl.Instance.CloseFile();
                    if (newFileName != "")
                    {
                        FileStream fw = new FileStream(newFileName, FileMode.Create, FileAccess.Write);
                        fw.Write(newBytes, 0, newBytes.Length);
                        fw.Flush();
                        fw.Close();
                        PdfViewControl.Instance.OpenFile(newFileName, 1 ,password);
                    }
                    else if (fileName.StartsWith("Native", StringComparison.OrdinalIgnoreCase))
                    {
                        // An in-memory document is reopened from the buffer under its original
                        // name with an empty password.
                        PdfViewControl.Instance.OpenBuffer2(newBytes, fileName, 1, "");
                    }
                    else
                    {
                        FileStream fw = new FileStream(fileName, FileMode.Create, FileAccess.Write);
                        fw.Write(newBytes, 0, newBytes.Length);
                        fw.Flush();
                        fw.Close();
                        PdfViewControl.Instance.OpenFile(fileName, 1, password);
                    }
                }
            }
            catch (Exception ex) 
            {
                // Any failure while reading, signing or writing is shown as code 2000 with the
                // exception text.
                ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(2000, ex.Message));
            }
        }

        void btnSign_Click(object sender, EventArgs e)
        {
            // A token must have been chosen before stamping; otherwise the user gets error 3005.
            if (PdfViewControl.CurrentTokenInfo == null)
            {
                ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3005, SR.MyNoSelectCert));
                return;
            }
             BrimeTor.Signer.PDFSigner.SignStamp("SIGNATURE_3S9YuNa87UPdDijB");
        }

        /// <summary>
        /// 打开
        /// </summary>
        void btnOpen_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SelectAndOpenFile();
        }

        /// <summary>
        /// 您自己通过动态加载生成的定制下拉列表。
        /// </summary>
        public void SetStampBoxDropDown(ListBox stampList)
        {
            // InitMyStampBox casts this control back to ListBox, so this must be called before it.
            cB_MyStamp.DropDownControl = stampList;
        }

        public void InitMyStampBox(System.Collections.Generic.List<BrimeTor.Token.OBVAVANStamp> list)
        {
            try
            {
                // If SetStampBoxDropDown was never called, dropdown is null and the exception is
                // swallowed below.
                ListBox dropdown = (ListBox)cB_MyStamp.DropDownControl;
                dropdown.Items.Clear();

                cB_MyStamp.Text = "";

                // Stamps already placed are removed when the stamp list is replaced.
                if (BookContainer.DocumentPDU.ListStampPDU.Count != 0)
                {
                    PdfViewControl.Instance.DeleteStamp();
                }

                foreach (BrimeTor.Token.OBVAVANStamp item in list)
                {
                    dropdown.Items.Add(item);
                }
                // The first stamp is selected automatically; the combo text gets a suffix chosen
                // by VersionType "1" or "3", and otherwise just the name.
                if (dropdown.Items.Count > 0)
                {
                    dropdown.SelectedIndex = 0;

                    BrimeTor.Token.OBVAVANStamp stamp = (BrimeTor.Token.OBVAVANStamp)dropdown.SelectedItem;
                    if (stamp.VersionType == "1")
                    {
                        cB_MyStamp.Text = stamp.Name + "(电子印鉴V2)";

                    }
                    else if (stamp.VersionType == "3")
                    {
                        cB_MyStamp.Text = stamp.Name + "(手写签名印章V1)";
                    }
                    else
                    {
                        cB_MyStamp.Text = stamp.Name;
                    }
                    // Sizes the list to show every item without scrolling, e.g. 4 items at
                    // ItemHeight 13 give 52 pixels, and the drop-down area is set to match.
                    dropdown.Height = (dropdown.Items.Count) * dropdown.ItemHeight;
                    cB_MyStamp.ControlSize = new Size(dropdown.Width, dropdown.Height);
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are swallowed, so the combo can be left with empty text.
                string exMsg = ex.Message;
            }

        }

        /// <summary>
        /// 设置当前选中的签章名称
        /// </summary>
        public void SetStampBoxText(string text)
        {
            cB_MyStamp.Text = text;
            // Closes the drop-down once a stamp name has been chosen elsewhere.
            cB_MyStamp.HideDropDown();
        }


        /// <summary>
        /// 高级印章定制
        /// </summary>
        void btnAppStamp_Click(object sender, EventArgs e)
        {
            BrimeTor.UI.Dialog.AppStampBox old = new BrimeTor.UI.Dialog.AppStampBox();

            // Modal, so the toolbar waits until the dialog closes.
            old.ShowDialog();
        }

        /// <summary>
        /// 左旋转
        /// </summary>
        void btnRotateLeft_Click(object sender, EventArgs e)
        {
            // With no document open there is nothing to rotate.
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                return;
            }
            // C# % keeps the sign, so 0 becomes -90 and -270 becomes -360 % 360 = 0; the shared
            // angle stays between -270 and 270 before BookView.Instance.Rotation is called.
            MainForm.RotaDegree = (MainForm.RotaDegree - 90) % 360;
            BookView.Instance.Rotation();
        }

        /// <summary>
        /// 右旋转
        /// </summary>
        void btnRotateRight_Click(object sender, EventArgs e)
        {
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                return;
            }
            // E.g. 270 + 90 = 360, and 360 % 360 resets to 0.
            MainForm.RotaDegree = (MainForm.RotaDegree + 90) % 360;
            BookView.Instance.Rotation();
        }

        private void cB_MyCert_MouseMove(object sender, MouseEventArgs e)
        {
            int cnt = cB_MyCert.Items.Count;            
        }

        void cB_MyCert_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                ComboBox cbo = (ComboBox)sender;
                // SelectedIndex is valid here because combo items and m_listCertThumbprint were
                // filled in the same order.
                string thumbprint = m_listCertThumbprint[cbo.SelectedIndex];
                if (m_dicCert.ContainsKey(thumbprint))
                {
                    m_dicCert.TryGetValue(thumbprint, out m_cert);
                }
                if (m_cert == null)
                {
                    LocalException le = new LocalException(2002);
                    ExceptionBox.Show(ErrorLevel.ERROR, le);
                    BookContainer.Instance.Focus();
                    return;
                }
                // Same steps as btnSelectCert_Click, but stamps are read for the listed
                // certificate using the ID from CertificateUtil.GetCertOnlyID.
                UserInfo.SetUserCert(m_cert);
                TipsBox2.Instance.ShowTipCenter(SR.MySelectStampName);
                String strCertThumbprint = CertificateUtil.GetCertOnlyID(m_cert); 
                BrimeTor.Token.TokenReader.GetStampDataByPfx(m_cert,strCertThumbprint);

                List<BrimeTor.Token.OBVAVANStamp> list = BrimeTor.Token.TokenReader.GetStampList();
                // With no stamps for this certificate the tip is hidden and no stamp form opens.
                if (list.Count == 0)
                {
                    TipsBox2.Instance.HideTip();
                    return;
                }
                TipsBox2.Instance.HideTip();
                // The stamp picker opens modally only after the tip has been hidden.
                BrimeTor.UI.Dialog.StampForm form = new Dialog.StampForm();
                form.ShowDialog();                 
            }
            catch (Exception ex)
            {
                // The tip is hidden first so it does not stay over the error, which is logged and
                // shown as code 3000.
                TipsBox2.Instance.HideTip();
                SystemLogger.Log(
                     SR.MySelectCert, SystemLogger.LogLevel.ERROR, ex);
                ExceptionBox.Show(ErrorLevel.ERROR,
                    new LocalException(3000, SR.MyNoFindCert));
            }
        }


        private void garnorixButton_Load(object sender, EventArgs e)
        {
            // Runs once the control loads, filling cB_MyCert and the thumbprint list.
            InitMyCertBox();
        }

        void btnHand_Click(object sender, EventArgs e)
        {
            // Changes only the cursor shape over the viewer.
            PdfViewControl.Instance.Cursor = Cursors.Hand;
        }

        void btnArrow_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.Cursor = Cursors.Arrow;
        }

        void btnWaterMark_Click(object sender, EventArgs e)
        {
            try
            {
                // Preferences are reloaded on every click, so recent settings changes take effect.
                UserPreference.ReadUserConfig();
                // The whole action is skipped silently when the document already has a signature.
                if (!PdfViewControl.Instance.HasSignature())
                {
                    //如果需要添加图片水印时，躲开签章添加
                    if (UserPreference.CreatWaterMask)
                    {
                        try
                        {
                            if (UserPreference.WaterMaskText == "")
                            {
                                MessageBox.Show("水印文字不能为空，请重新设置无签名水印！");
                            }
                            else
                            {
                                if (UserPreference.IsOverSpread)
                                {
                                    // An overspread watermark clears the stamp box list before the
                                    // new image is rendered.
                                    listStampBox.Clear();
                                    WaterMarkImage(true, UserPreference.WaterMaskText, UserPreference.WaterMaskFont, UserPreference.WaterMaskFontSize,
                            UserPreference.WaterMaskFontColor);

                                }
                                else
                                {
                                    WaterMarkImage(UserPreference.WaterMaskText, UserPreference.WaterMaskFont, UserPreference.WaterMaskFontSize,
                                                       UserPreference.WaterMaskFontColor);
                                }
                                // Both WaterMarkImage overloads write this temp file, which is
                                // then loaded into the viewer as the watermark.
                                string imagePath = BrimeTor.UI.Dialog.AppPreferences.TempFolder + "\\WaterMaskImage1.png";
                                BrimeTor.Token.StampReader.LoadWaterMaskImg(imagePath);
                                BookContainer.Instance.Focus();
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                    else
                    {
                        try
                        {
                            // In image mode a missing file at WaterMaskPath gives a message and
                            // nothing is loaded.
                            if (!File.Exists(UserPreference.WaterMaskPath))
                            {
                                MessageBox.Show("图片不存在，请重新设置无签名水印！");
                            }
                            else
                            {
                                string imagePath = UserPreference.WaterMaskPath;
                                BrimeTor.Token.StampReader.LoadWaterMaskImg(imagePath);
                                BookContainer.Instance.Focus();
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }                   
                }
            }
            catch (Exception ex) 
            {
                MessageBox.Show(ex.Message);
            }           
        }

        public void WaterMarkImage(bool overSpread, string message, string FontName,
            int FontSize, string FontColor)
        {
            try
            {
                // Bitmap size is estimated from the text length: 4 characters at size 20 give
                // 4*20*1.5 = 120 by 30. An empty message gives width 0, so the Bitmap constructor
                // throws and the error is logged.
                double width = Math.Ceiling(message.Length * FontSize * 1.5);
                double height = Math.Ceiling(FontSize * 1.5);
                Bitmap bitmap = new Bitmap((int)width, (int)height);
                Graphics g = Graphics.FromImage(bitmap);
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.TextRenderingHint = TextRenderingHint.AntiAlias;
                g.Clear(System.Drawing.ColorTranslator.FromHtml("#00000000"));
                string fontName = FontName;
                Font font = null;
                int fontSize = FontSize;
                font = new Font(fontName, fontSize, FontStyle.Regular, GraphicsUnit.Point);
                SizeF size = g.MeasureString(message, font);
                // Centres the measured text; if the text is larger than the estimate, the offset
                // goes negative and the text is clipped.
                float x = ((int)width - size.Width) / 2;
                float y = ((int)height - size.Height) / 2;

                // FontColor is parsed as an HTML colour string, e.g. "#FF0000" or a named colour.
                Color cr = System.Drawing.ColorTranslator.FromHtml(FontColor);
                SolidBrush brush = new SolidBrush(cr);
                g.DrawString(message, font, brush, new PointF(x, y));

                string path = BrimeTor.UI.Dialog.AppPreferences.TempFolder + "\\WaterMaskImage1.png";
                // Any earlier image is deleted first so a stale watermark is not loaded.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                //根据旋转角度旋转图片
                Bitmap newBitmap;
                // The angle comes from preferences; RotateBMP also saves to this path, and the
                // save below overwrites it with the returned bitmap. A null result makes Save
                // throw, which lands in the catch.
                int i = BrimeTor.UI.Dialog.UserPreference.WaterMaskAngel;
                newBitmap = RotateBMP(bitmap, i);
                newBitmap.Save(path, ImageFormat.Png);
                newBitmap.Dispose();
                g.Dispose();
                newBitmap = null;
            }
            catch (Exception ex)
            {
                // Failures are only logged, and the caller still loads whatever file is at the
                // temp path.
                SystemLogger.Log(SR.GerSignatureData, ex);
            }
        }

        /// <summary>
        /// 将基本文字信息，生成能够放入到签章的图片信息中来
        /// </summary>
        public void WaterMarkImage(string message, string FontName,
            int FontSize, string FontColor)
        {
            try
            {
                // Same sizing, centring and rotation as the overload above, except that errors are
                // shown in a message box instead of being logged.
                double width = Math.Ceiling(message.Length * FontSize * 1.5);
                double height = Math.Ceiling(FontSize * 1.5);
                Bitmap bitmap = new Bitmap((int)width, (int)height);
                Graphics g = Graphics.FromImage(bitmap);
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.TextRenderingHint = TextRenderingHint.AntiAlias;
                g.Clear(System.Drawing.ColorTranslator.FromHtml("#00000000"));
                string fontName = FontName;
                Font font = null;
                int fontSize = FontSize;
                font = new Font(fontName, fontSize, FontStyle.Regular, GraphicsUnit.Point);
                SizeF size = g.MeasureString(message, font);
                float x = ((int)width - size.Width) / 2;
                float y = ((int)height - size.Height) / 2;

                Color cr = System.Drawing.ColorTranslator.FromHtml(FontColor);
                SolidBrush brush = new SolidBrush(cr);
                g.DrawString(message, font, brush, new PointF(x, y));

                string path = BrimeTor.UI.Dialog.AppPreferences.TempFolder + "\\WaterMaskImage1.png";

                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                //根据旋转角度旋转图片
                Bitmap newBitmap;
                int i = BrimeTor.UI.Dialog.UserPreference.WaterMaskAngel;
                newBitmap = RotateBMP(bitmap, i);
                newBitmap.Save(path, ImageFormat.Png);
                newBitmap.Dispose();
                newBitmap = null;
            }
            catch (Exception ex) 
            {
                MessageBox.Show(ex.Message);
            }
        }

        //
        //       bmp pic that you want to rotate 
        //       angle degrees
        //
        //returns rotated bmp
        public static Bitmap RotateBMP(Bitmap b, int angle)
        {
            try
            {
                // Keeps the sign: 450 becomes 90 and -30 stays -30; cos and sin handle negative
                // angles.
                angle = angle % 360;

                //图片旋转后的宽高
                double radian = angle * Math.PI / 180.0;
                double cos = Math.Cos(radian);
                double sin = Math.Sin(radian);
                int oldW = b.Width;
                int oldH = b.Height;
                // Bounding box of the rotated image, truncated to int: 100x30 at 90 degrees gives
                // 30x100, and at 45 degrees gives about 91x91.
                int newW = (int)(Math.Max(Math.Abs(oldW * cos - oldH * sin), Math.Abs(oldW * cos + oldH * sin)));
                int newH = (int)(Math.Max(Math.Abs(oldW * sin - oldH * cos), Math.Abs(oldW * sin + oldH * cos)));

                Bitmap bp = new Bitmap(newW, newH);
                Graphics g = System.Drawing.Graphics.FromImage(bp);
                g.InterpolationMode = InterpolationMode.Bilinear;
                g.SmoothingMode = SmoothingMode.HighQuality;

                //开始创建图像
                Point origin = new Point((newW - oldW) / 2, (newH - oldH) / 2);
                Rectangle drawRect = new Rectangle(origin.X, origin.Y, oldW, oldH);
                //绕中心旋转图像
                Point center = new Point(drawRect.X + drawRect.Width / 2, drawRect.Y + drawRect.Height / 2);
                // Translating to the centre, rotating by 360 - angle and translating back turns
                // the image about its own middle, opposite to a plain RotateTransform(angle).
                g.TranslateTransform(center.X, center.Y);
                g.RotateTransform(360 - angle);

                g.TranslateTransform(-center.X, -center.Y);
                g.DrawImage(b, drawRect);
                g.ResetTransform();

                //保存
                string path = BrimeTor.UI.Dialog.AppPreferences.TempFolder + "\\WaterMaskImage1.png";
                // The rotated image is also written to the watermark temp path, and the bitmap is
                // returned for the caller to save again.
                bp.Save(path, ImageFormat.Png);
                g.Save();                
                g.Dispose();

                return bp;
            }
            catch (Exception ex)
            {
                SystemLogger.Log(SR.MyWaterMaskNoRotate, ex);
                // Returns null after logging, so callers must handle a null bitmap.
                return null;
            } 
        }

        /// <summary>
        /// 此判断函数认为预览章不认为是签章
        /// </summary>
        private bool CheckPDFSignatures()
        {
            // No document open, so there is nothing to check.
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                System.Windows.Forms.MessageBox.Show("请打开正确的PDF文档");
                return false;
            }
            PdfReader reader = null;

            // Reads the file from disk with the document's password, so this check needs a
            // file-backed document.
            byte[] bytes = System.IO.File.ReadAllBytes(
                PdfViewControl.Instance.M_OriginalFileName);
            reader = BrimeTor.Signer.PDFSigner.CreatePDFReader(bytes, PdfViewControl.Instance.M_Password);
            //获取签章列表
            List<string> list = reader.AcroFields.GetSignatureNames().ToList();

            // Any signature field name in the PDF blocks adding a preview stamp.
            if (list != null && list.Count > 0)
            {
                ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3000, "当前PDF文档含有印章，不能添加预览印章!"));
                return false;
            }

            return true;
        }

        private void button1_Click_1(object sender, EventArgs e)
        {

        }

        void btnQRCode_Click(object sender, EventArgs e)
        {
            try
            {
                // Only one QR code per document; a second click just shows a message.
                if (PdfViewControl.Instance.QRCode!=null)
                {
                    MessageBox.Show("当前文档已经包含二维码签章");
                    return;    
                } 
                else
                {
                    UserPreference.ReadUserConfig();
                    // Skipped silently when the document already has a signature, as with the
                    // watermark.
                    if (!PdfViewControl.Instance.HasSignature())
                    {
                        if (UserPreference.QRcodeText.Equals(""))
                        {
                            MessageBox.Show("二维码文本不能为空！");
                        }
                        else
                        {
                            // Renders the preference text to the QRCode.png temp file, then loads
                            // it into the viewer as a placeable image.
                            QRcodeImage(UserPreference.QRcodeText);
                            string imagePath = BrimeTor.UI.Dialog.AppPreferences.TempFolder + "\\QRCode.png";
                            BrimeTor.Token.StampReader.LoadQRCodeImg(imagePath);
                            BookContainer.Instance.Focus();
                        }
                    }
                }                               
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// 将基本文字信息，生成能够放入到签章的图片信息中来
        /// </summary>
        public static void QRcodeImage(string message)
        {
            try
            {
                QRCodeEncoder encode = new QRCodeEncoder();
                // Byte mode together with UTF-8 below lets any text, including Chinese, be
                // encoded.
                encode.QRCodeBackgroundColor = Color.White;  
                encode.QRCodeEncodeMode = QRCodeEncoder.ENCODE_MODE.BYTE;
                string i = BrimeTor.UI.Dialog.UserPreference.QRcodeSize;
                // The size preference picks pixels per module: 4 for one value, 2 for "小", and 3
                // for anything else.
                if (i == "超大   ")
                {
                    encode.QRCodeScale = 4;
                }
                else if (i == "小")
                {
                    encode.QRCodeScale = 2; 
                }
                else
                {
                    encode.QRCodeScale = 3;
                }
                encode.QRCodeVersion = 0;
                // Level M lets a reader recover about 15% of damaged codewords under the QR
                // standard.
                encode.QRCodeErrorCorrect = QRCodeEncoder.ERROR_CORRECTION.M;
                Image img = encode.Encode(message, Encoding.UTF8);

                string path = BrimeTor.UI.Dialog.AppPreferences.TempFolder + "\\QRCode.png";
                // Any earlier image is removed before the new one is saved.
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
                img.Save(path, ImageFormat.Png);
                
                img.Dispose();
                img = null;
            }
            catch (Exception ex)
            {
                // Errors appear in a message box; the caller still tries to load the temp path
                // afterwards.
                MessageBox.Show(ex.Message);
            }
        }

        //添加无签名水印到文档
        private bool AddWaterMark(byte[] src, ref byte[] dest)
        {
            bool result = false;
            try
            {
                // With no watermark placed, the method returns false and the caller keeps its
                // current bytes.
                if (PdfViewControl.Instance.WaterMask == null)
                {
                    return false;
                }

                // With more than one stamp box, each is applied in turn and each output becomes
                // the next input; with zero or one, the viewer's single WaterMask is used.
                if (listStampBox.Count > 1)
                {
                    for (int i = 0; i < listStampBox.Count; i++)
                    {
                        iTextSharpUtil.AddWaterMark(src, ref dest, listStampBox[i], false, 1);
                        src = dest;
                    }
                }
                else
                {
                    iTextSharpUtil.AddWaterMark(src, ref dest, PdfViewControl.Instance.WaterMask, false, 1);
                }

                // Focus goes back to the document view after the watermark is burned in.
                BookContainer.Instance.Focus();
                return true;
            }
            catch
            {
                // Any exception yields false, so btnSignSave_Click keeps the bytes from before
                // this stage.
                result = false;
            }
            return result;
        }

        //添加二维码到文档
        private bool SavePreview(byte[] src, ref byte[] dest)
        {
            bool result = false;
            try
            {
                // With no QR code placed, the method returns false and the bytes pass through
                // unchanged.
                if (PdfViewControl.Instance.QRCode == null)
                {
                    return false;
                }
                // Uses the same helper as the watermark stage, differing only in the final
                // argument.
                iTextSharpUtil.AddWaterMark(src, ref dest, PdfViewControl.Instance.QRCode, false, 2);
                BookContainer.Instance.Focus();
                return true;
            }
            catch
            {
                result = false;
            }
            return result;
        }

        void cB_MyCert_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
    }
}
