/*
 * A dialog that turns the text in tbContent into a QR code preview and then either writes the code
 * into the open PDF or attaches it to the viewer as a stamp and cursor. The fields rankResult,
 * size, text, theBitmap and verify are shared state: the charset radio buttons and the size combo
 * set the first two, and then UpdateImage renders from all of them. The Create button first
 * re-renders and checks preconditions. It then calls CreateQRCode to publish the page list, and
 * only after that success does it place the code and close. When the "-1" preference is set,
 * DoWork fills and locks the content from the token certificate during construction.
 */
namespace BrimeTor.UI.Dialog
{
    using BrimeTor.Signer;
    using BrimeTor.Token;
    using BrimeTor.UI;
    using BrimeTor.UI.PdfViewer;
    using BrimeTor.Util;
    using BrimeTor.Verifier;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography.X509Certificates;
    using System.Text;
    using System.Windows.Forms;

    public class QRCodeForm : Form
    {
        /// <summary>
        /// Example pattern shown in the read-only manual page box, and put back whenever manual
        /// mode is left.
        /// </summary>
        private const string ManualPagesHint = "1,3,5-8";

        /// <summary>
        /// Charset code handed to GetQRCodeImage. UpdateRankResult sets it to 0, 1 or 2 from the
        /// checked charset button.
        /// </summary>
        private int rankResult;
        /// <summary>
        /// Size argument handed to GetQRCodeImage. It is parsed from the size combo, whose items
        /// are 1, 2, 3 and 5.
        /// </summary>
        private float size;
        /// <summary>
        /// Copy of tbContent taken by UpdateImage. The Create button tests this copy, not the text
        /// box, for emptiness.
        /// </summary>
        private string text = "";
        /// <summary>
        /// Last rendered preview. It keeps the previous image when the content is empty, and the
        /// Create path scales it for the stamp and cursor.
        /// </summary>
        private Image theBitmap;
        /// <summary>
        /// True while the Word option is checked. It selects the verification stamp path instead of
        /// the plain QR stamp.
        /// </summary>
        private bool verify = false;
        private IContainer components;
        private Panel panel1;
        private Label label4;
        private TextBox tbContent;
        private ComboBox cbParamSize;
        private Label label10;
        private Panel panel2;
        private RadioButton rbForPage;
        private RadioButton rbForPageRange;
        private RadioButton rbForManual;
        private TextBox tbInputRange2;
        private Label label12;
        private TextBox tbInputRange1;
        private Label label11;
        private TextBox tbInputManual;
        private Label label9;
        private Panel panel3;
        private Label label18;
        private PictureBox pbQRCode;
        private Panel panel4;
        private Button btnCancel;
        private Button btnCreateQRCode;
        private Label label3;
        private RadioButton rbQRCacheWord;
        private RadioButton rbQRCacheUTF;
        private Label label2;
        private Panel panel5;
        private RadioButton rbQRCacheUtf8;
        private RadioButton rbQRCacheDefault;
        private RadioButton rbQRCacheGBK;
        private Label label5;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public QRCodeForm()
        {
            // The constructor sets size before the controls exist, and InitInterface later
            // overwrites it from the combo selection.
            this.size = 2f;
            this.text = "";
            this.InitializeComponent();
            // InitInterface must run after InitializeComponent because it reads and sets controls,
            // and it may call DoWork, which fills the content box.
            this.InitInterface();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitInterface()
        {
            // Items are "1","2","3","5", so index 1 gives a default size of 2. That matches the
            // value set in the constructor.
            this.cbParamSize.SelectedItem = this.cbParamSize.Items[1];
            // Setting Checked in code raises the charset handler, but tbContent is still empty
            // here, so UpdateImage returns without rendering.
            this.rbQRCacheDefault.Checked = true;
            this.rbQRCacheUTF.Checked = true;
            // Selecting an item in code does not raise SelectionChangeCommitted, so size is read
            // from the selection explicitly here.
            this.size = Convert.ToSingle(this.cbParamSize.SelectedItem.ToString());
            // This matches rbQRCacheDefault being checked on the line above.
            this.rankResult = 1;
            // The "-1" preference switches the dialog to a fixed mode. The content is built from
            // the token certificate and the inputs that could change it are locked.
            if (AppPreferences.Instance.QRCodeText == "-1")
            {
                // DoWork is called directly on the UI thread with empty event arguments, so the
                // content box is filled before the dialog is shown.
                this.DoWork(this, new DoWorkEventArgs(null));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            X509Certificate2 x509Certificate = TokenReader.GetX509Certificate2();
            string certUser = CertificateUtil.GetCertUser(x509Certificate);
            // The "T" format gives the long time pattern of the current culture, so the text
            // contains no date.
            string str2 = DateTime.Now.ToString("T");
            // The content is two lines joined by CRLF. The first holds a label and the certificate
            // user, and the second holds a label and the time string.
            StringBuilder builder = new StringBuilder();
            builder.Append("签章人：");
            builder.Append(certUser);
            builder.Append("\r\n");
            builder.Append("签章时间：");
            builder.Append(str2);
            string str3 = builder.ToString();
            this.tbContent.Text = str3;
            // The generated signer text must not be edited, and only the current-page option stays
            // enabled.
            this.tbContent.ReadOnly = true;
            // Size, page range, manual pages and the other two charsets are all locked, so only
            // the current page with UTF8 at the default size can be used.
            this.cbParamSize.Enabled = false;
            this.rbForPageRange.Enabled = false;
            this.rbForManual.Enabled = false;
            this.rbQRCacheWord.Visible = false;
            this.rbQRCacheDefault.Enabled = false;
            this.rbQRCacheGBK.Enabled = false;
            // UTF8 is forced here. Checking rbQRCacheUtf8 also raises its handler, which
            // recomputes rankResult and redraws.
            this.rankResult = 2;
            this.rbQRCacheUtf8.Checked = true;
            // The explicit call renders the preview even if checking the UTF8 button raised no
            // event, for example when it was already checked.
            this.UpdateImage();
        }

        /// <summary>
        /// Builds the list of pages to stamp from whichever page-mode radio button is checked. It
        /// returns false and publishes nothing if the selection is empty or out of range.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CreateQRCode()
        {
            try
            {
                // Page count and current page are read once. Every entry added below is checked
                // against this count.
                int current_PageCount = PdfViewControl.Instance.Current_PageCount;
                int current_PageNum = PdfViewControl.Instance.Current_PageNum;
                System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
                if (this.rbForPage.Checked)
                {
                    list.Add(current_PageNum);
                }
                else if (this.rbForPageRange.Checked)
                {
                    int begin;
                    int end;
                    bool beginParsed = int.TryParse(this.tbInputRange1.Text, out begin);
                    bool endParsed = int.TryParse(this.tbInputRange2.Text, out end);
                    if (!beginParsed || !endParsed)
                    {
                        // Each LocalException thrown here is caught by the handler at the end of
                        // the method. That handler logs it and returns false, so no message box
                        // shows and the dialog stays open.
                        throw new LocalException(-1, "添加印章页码范围不正确，请修改。");
                    }
                    // The range is inclusive on both ends. If start is greater than end the list
                    // stays empty, and the empty check below rejects it.
                    for (int i = begin; i <= end; i++)
                    {
                        list.Add(i);
                    }
                }
                else if (this.rbForManual.Checked)
                {
                    int number;
                    // Manual syntax is a comma list of single pages and inclusive ranges. For
                    // example, "1,3,5-8" yields 1,3,5,6,7,8. Tokens that are not numbers are
                    // skipped without error, and duplicates are kept.
                    string[] strArray = this.tbInputManual.Text.Split(new char[] { ',' });
                    for (int j = 0; j < strArray.Length; j++)
                    {
                        number = 0;
                        bool parsed = false;
                        // Tokens are not trimmed. int.TryParse still accepts surrounding spaces,
                        // so "1, 3" yields 1 and 3.
                        string str = strArray[j];
                        if (str.Contains("-"))
                        {
                            int rangeStart = 0;
                            int rangeEnd = 0;
                            // Only the first two parts are read. "5-8-9" is treated as 5-8, which
                            // adds 5, 6, 7 and 8.
                            string[] strArray2 = str.Split(new char[] { '-' });
                            parsed = int.TryParse(strArray2[0], out number);
                            if (parsed)
                            {
                                rangeStart = number;
                            }
                            // If a token is only "5", Split gives one element and indexing [1]
                            // throws. The catch below then turns that into a false return.
                            parsed = int.TryParse(strArray2[1], out number);
                            if (parsed)
                            {
                                rangeEnd = number;
                            }
                            // Bounds that fail to parse stay 0, so "-4" runs 0..4. Page 0 is then
                            // rejected by the bounds check below. A reversed pair such as "8-5"
                            // adds nothing.
                            for (int k = rangeStart; k <= rangeEnd; k++)
                            {
                                list.Add(k);
                            }
                        }
                        else
                        {
                            parsed = int.TryParse(str, out number);
                            if (parsed)
                            {
                                list.Add(number);
                            }
                        }
                    }
                }
                // An empty list arises from an unparsable range, a reversed range, or manual text
                // with no number in it.
                if (list.Count == 0)
                {
                    throw new LocalException(-1, "添加印章页码范围不正确，请修改。");
                }
                System.Collections.Generic.List<int> list2 = new System.Collections.Generic.List<int>();
                // Every page must lie in 1..page count. One bad page rejects the whole selection
                // instead of dropping just that page.
                for (int i = 0; i < list.Count; i++)
                {
                    int item = list[i];
                    if ((item <= current_PageCount) && (item > 0))
                    {
                        list2.Add(item);
                    }
                    else
                    {
                        throw new LocalException(-1, "添加印章页码超出文档范围。");
                    }
                }
                // The page list is handed to the signer only after every entry passed the check.
                // The order and any duplicates are kept as entered.
                PDFSigner.listPage = list2;
                return true;
            }
            catch (Exception exception)
            {
                // This catch also handles the IndexOutOfRangeException from a token that ends in
                // "-". It logs the error and reports failure to the caller.
                SystemLogger.Log("二维码区域检测出错。", exception);
                return false;
            }
        }

        /// <summary>
        /// Maps the charset radio buttons to the value passed to GetQRCodeImage: GBK is 0, ANSI is
        /// 1, UTF8 is 2. If none is checked, the previous value is kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateRankResult()
        {
            // The buttons are tested in order: GBK first, then ANSI, then UTF8.
            if (this.rbQRCacheGBK.Checked)
            {
                this.rankResult = 0;
                return;
            }
            if (this.rbQRCacheDefault.Checked)
            {
                this.rankResult = 1;
                return;
            }
            if (this.rbQRCacheUtf8.Checked)
            {
                this.rankResult = 2;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateImage()
        {
            this.text = this.tbContent.Text;
            // Empty content keeps the previous preview image and leaves the placeholder label as
            // it is.
            if (string.IsNullOrEmpty(this.text))
            {
                return;
            }
            Stream data = new MemoryStream();
            // GetQRCodeImage fills the stream by ref, and the preview image is then decoded from
            // that stream.
            ImageUtil.GetQRCodeImage(this.text, this.size, this.rankResult, ref data);
            // Each render replaces theBitmap with a newly decoded image, which the preview box
            // then shows.
            this.theBitmap = Image.FromStream(data);
            this.pbQRCode.Image = this.theBitmap;
            // The placeholder label under the preview is hidden once an image has been rendered.
            this.label18.Visible = false;
        }

        /// <summary>
        /// CheckedChanged fires both for the button becoming checked and for the one becoming
        /// unchecked, so one charset change can render twice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RbQRCacheGBK_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateRankResult();
            this.UpdateImage();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RbQRCacheDefault_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateRankResult();
            this.UpdateImage();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RbQRCacheUtf8_CheckedChanged(object sender, EventArgs e)
        {
            this.UpdateRankResult();
            this.UpdateImage();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RbForPage_CheckedChanged(object sender, EventArgs e)
        {
            // Only the newly checked page-mode button acts. Each handler locks the text boxes of
            // the other modes and unlocks its own.
            if (this.rbForPage.Checked)
            {
                this.tbInputRange1.ReadOnly = true;
                this.tbInputRange2.ReadOnly = true;
                this.tbInputManual.ReadOnly = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RbForPageRange_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbForPageRange.Checked)
            {
                this.tbInputRange1.ReadOnly = false;
                this.tbInputRange2.ReadOnly = false;
                // The manual box is locked, and its hint text is put back by the unchecked event
                // of rbForManual.
                this.tbInputManual.ReadOnly = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RbForManual_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbForManual.Checked)
            {
                this.tbInputRange1.ReadOnly = true;
                this.tbInputRange2.ReadOnly = true;
                this.tbInputManual.ReadOnly = false;
                // The field is cleared on entry to manual mode. When another mode is chosen it
                // gets the example pattern back.
                this.tbInputManual.Text = "";
                return;
            }
            // This branch runs when manual mode is unchecked, which restores the hint shown in the
            // read-only box.
            this.tbInputManual.Text = ManualPagesHint;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CbSize_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // This handler is wired only to cbParamSize, so the cast always sees that combo.
            ComboBox comboBox = (ComboBox)sender;
            // If parsing fails, TryParse sets size to 0. With the fixed list of numeric items it
            // always succeeds.
            float.TryParse(comboBox.SelectedItem.ToString(), out this.size);
            this.UpdateImage();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Btn_CreateQRCode_Click(object sender, EventArgs e)
        {
            try
            {
                // In the "-1" mode the content comes from the token certificate, so a missing
                // certificate is reported before anything else.
                if ((UserInfo.cert == null) && (AppPreferences.Instance.QRCodeText == "-1"))
                {
                    MessageBox.Show(StringResources.TokenNotInTip);
                }
                else
                {
                    // The image is regenerated first so this.text reflects the current text box.
                    // The empty-text check that follows depends on that.
                    this.UpdateImage();
                    if (string.IsNullOrEmpty(this.text))
                    {
                        MessageBox.Show(StringResources.MessageEmptyText);
                    }
                    else if (string.IsNullOrEmpty(PdfViewControl.Instance.M_OriginalFileName))
                    {
                        MessageBox.Show(StringResources.FileNotOpenTip);
                    }
                    else if ((VerifySigner.listVerify.Count > 0) && !this.verify)
                    {
                        // Existing signatures require the Word (verify) option. The message text
                        // depends on whether that option is visible.
                        string str = StringResources.ReqFormatInvalid;
                        if (this.rbQRCacheWord.Visible)
                        {
                            str = StringResources.CalculateWordFileFingerPrintFormatInvalid;
                        }
                        MessageBox.Show(str);
                    }
                    else if (this.verify && (UserInfo.cert == null))
                    {
                        MessageBox.Show(StringResources.TokenNotInHint);
                    }
                    else if (this.CreateQRCode())
                    {
                        // With the "-1" preference and no verify mode, the QR code is written
                        // straight into the PDF file. Otherwise it is attached to the viewer for
                        // placement with the cursor.
                        if ((AppPreferences.Instance.QRCodeText == "-1") && !this.verify)
                        {
                            string fileName = PdfViewControl.Instance.M_OriginalFileName;
                            // The output path is the temp folder plus the current tick count plus
                            // ".pdf".
                            string outFilename = AppPreferences.TempFolder + DateTime.Now.Ticks + ".pdf";
                            int result = iTextSharpUtil.AddQRCode(fileName, outFilename);
                            // The open document is replaced only when AddQRCode returns 0. On any
                            // other result the temp output is left and the dialog still closes.
                            if (result == 0)
                            {
                                // The password is read before CloseFile so the document can be
                                // reopened with it afterwards. The file is closed first so
                                // File.Copy can overwrite it.
                                string password = PdfViewControl.Instance.M_Password;
                                PdfViewControl.Instance.CloseFile();
                                File.Copy(outFilename, fileName, true);
                                FileConvertUtil.DeleteFile(outFilename);
                                // The document is reopened at page 1 with the password read before
                                // closing.
                                PdfViewControl.Instance.OpenFileSynchronous(fileName, 1, password);
                            }
                        }
                        else
                        {
                            // The sign mode is set to SignOnce before the cursor is handed to the
                            // viewer for placement.
                            UserInfo.SignMode = UserInfo.SignModeEnum.SignOnce;
                            float zoom = PdfViewControl.Instance.Current_ZoomLevel;
                            // The stamp is scaled by the viewer's current zoom so the cursor and
                            // stamp match the on-screen page. For example, a 200 px image at zoom
                            // 1.5 becomes 300 px. The cast truncates toward zero.
                            int width = (int)(this.theBitmap.Width * zoom);
                            int height = (int)(this.theBitmap.Height * zoom);
                            // The scaled copy img is used for the cursor and, in verify mode, for
                            // the stamp bytes.
                            Bitmap img = (Bitmap)ImageUtil.CloneImage(this.theBitmap, width, height);
                            // Plain mode reuses one StampBox on the viewer and only replaces its
                            // image. It uses the unscaled bitmap.
                            if (!this.verify)
                            {
                                if (PdfViewControl.Instance.QRCode == null)
                                {
                                    // The StampBox is created on first use and reused afterwards.
                                    PdfViewControl.Instance.QRCode = new StampBox();
                                }
                                PdfViewControl.Instance.QRCode.Image = this.theBitmap;
                            }
                            else
                            {
                                // Returning here keeps the dialog open so the user can save the
                                // document first and retry.
                                if (VerifySign.VerifyResult == VerifyResultModel.Modified)
                                {
                                    MessageBox.Show("请先保存文档。", "验证", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    return;
                                }
                                TokenInfo tokenInfo = StampReader.GetTokenInfo(UserInfo.cert);
                                // The stamp name and comment are fixed strings passed unchanged to
                                // the stamp.
                                string markName = "管理员讲话";
                                string markComment = "电子签章威力无穷。";
                                // Worked example of the stamp size: a 336 px wide scaled image
                                // gives 336 × 25.4 / 168 = 50.8 for signWidth. Height is computed
                                // the same way from the scaled height.
                                float signWidth = (float)((width * 25.4) / 168.0);
                                float signHeight = (float)((height * 25.4) / 168.0);
                                // The stamp bytes come from the scaled image, so the image matches
                                // the signWidth and signHeight computed above.
                                byte[] bitmapByte = ImageUtil.ImageToBytes(img);
                                // The stamp's two date arguments are both the current time.
                                OBVAVANStamp stamp = new OBVAVANStamp(markName, markComment, signWidth, signHeight, bitmapByte, DateTime.Now, DateTime.Now);
                                // Above the size limit, the stamp bytes are also written to a
                                // fixed temp file, overwriting any earlier copy.
                                if (UserInfo.CurrentFileSize > UserInfo.DefFileSize)
                                {
                                    string file = AppPreferences.TempFolder + @"_QRCodeform.png";
                                    File.WriteAllBytes(file, bitmapByte);
                                }
                                // The token info and stamp are passed to the viewer, which adds
                                // the stamp to the open document view.
                                PdfViewControl.Instance.AppendStamp(tokenInfo, stamp);
                            }
                            // The cursor name differs between the verification stamp and the plain
                            // QR stamp.
                            string str4 = this.verify ? "TrustSign_VerifyCode" : "TrustSign_QRCode";
                            // The cursor is built from the scaled image, so the pointer shows the
                            // stamp at its on-screen size.
                            PdfViewControl.Instance.Cursor = ImageUtil.GetCursor(img, str4);
                        }
                        // The dialog closes only after a successful placement or write. Every
                        // early message leaves it open.
                        base.Close();
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception in the flow is logged and reported with a generic failure message,
                // and the dialog stays open.
                SystemLogger.Log("生成二维码出错。", exception);
                MessageBox.Show(Messages.QRCode_CreateFailed);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Panel3_Click(object sender, EventArgs e)
        {
            // Typing in tbContent does not re-render because no TextChanged handler is wired.
            // Clicking the preview panel, image or label refreshes it instead.
            this.UpdateImage();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PBQRCode_Click(object sender, EventArgs e)
        {
            this.UpdateImage();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LabelSignEffect_Click(object sender, EventArgs e)
        {
            this.UpdateImage();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Btn_Cencel_Click(object sender, EventArgs e)
        {
            // Cancel closes without publishing a page list or touching the viewer.
            base.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Panel1_Paint(object sender, PaintEventArgs e)
        {
            // Draws a 1-pixel light gray border on all four sides of panel1.
            ControlPaint.DrawBorder(e.Graphics, this.panel1.ClientRectangle, Color.FromArgb(0xff, 0xd3, 0xd3, 0xd3), 1, ButtonBorderStyle.Solid, Color.FromArgb(0xff, 0xd3, 0xd3, 0xd3), 1, ButtonBorderStyle.Solid, Color.FromArgb(0xff, 0xd3, 0xd3, 0xd3), 1, ButtonBorderStyle.Solid, Color.FromArgb(0xff, 0xd3, 0xd3, 0xd3), 1, ButtonBorderStyle.Solid);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Panel3_Paint(object sender, PaintEventArgs e)
        {
            // Same border as panel1, drawn around the preview panel.
            ControlPaint.DrawBorder(e.Graphics, this.panel3.ClientRectangle, Color.FromArgb(0xff, 0xd3, 0xd3, 0xd3), 1, ButtonBorderStyle.Solid, Color.FromArgb(0xff, 0xd3, 0xd3, 0xd3), 1, ButtonBorderStyle.Solid, Color.FromArgb(0xff, 0xd3, 0xd3, 0xd3), 1, ButtonBorderStyle.Solid, Color.FromArgb(0xff, 0xd3, 0xd3, 0xd3), 1, ButtonBorderStyle.Solid);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RbQRCacheUTF_CheckedChanged(object sender, EventArgs e)
        {
            // rbQRCacheUTF and rbQRCacheWord share panel1, so they form one exclusive pair. Only
            // the checked one changes verify.
            if (this.rbQRCacheUTF.Checked)
            {
                this.verify = false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RbQRCacheWord_CheckedChanged(object sender, EventArgs e)
        {
            if (this.rbQRCacheWord.Checked)
            {
                this.verify = true;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void FrmDlg_Load(object sender, EventArgs e)
        {
            // Any failure while reading the signature list falls back to plain mode.
            try
            {
                // Verify mode is preselected only when signatures exist and the Word option is
                // visible. It is hidden in the "-1" mode.
                if ((VerifySigner.listVerify.Count > 0) && this.rbQRCacheWord.Visible)
                {
                    this.rbQRCacheWord.Checked = true;
                    this.verify = true;
                }
                else
                {
                    this.rbQRCacheUTF.Checked = true;
                    this.verify = false;
                }
            }
            catch
            {
                this.rbQRCacheUTF.Checked = true;
                this.verify = false;
            }
        }

        [DebuggerNonUserCode, MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing from code and only if it was created.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Radio buttons group by their parent container. panel5 holds the charset trio, panel1
        /// holds the UTF8/Word pair, and panel2 holds the page-mode trio.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.panel1 = new Panel();
            this.panel5 = new Panel();
            this.rbQRCacheUtf8 = new RadioButton();
            this.rbQRCacheDefault = new RadioButton();
            this.rbQRCacheGBK = new RadioButton();
            this.label5 = new Label();
            this.rbQRCacheWord = new RadioButton();
            this.rbQRCacheUTF = new RadioButton();
            this.label2 = new Label();
            this.label4 = new Label();
            this.tbContent = new TextBox();
            this.cbParamSize = new ComboBox();
            this.label10 = new Label();
            this.panel2 = new Panel();
            this.rbForPage = new RadioButton();
            this.rbForPageRange = new RadioButton();
            this.rbForManual = new RadioButton();
            this.tbInputRange2 = new TextBox();
            this.label12 = new Label();
            this.tbInputRange1 = new TextBox();
            this.label11 = new Label();
            this.tbInputManual = new TextBox();
            this.label9 = new Label();
            this.panel3 = new Panel();
            this.label18 = new Label();
            this.label3 = new Label();
            this.pbQRCode = new PictureBox();
            this.panel4 = new Panel();
            this.btnCancel = new Button();
            this.btnCreateQRCode = new Button();
            this.panel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            ((ISupportInitialize) this.pbQRCode).BeginInit();
            this.panel4.SuspendLayout();
            base.SuspendLayout();
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.rbQRCacheWord);
            this.panel1.Controls.Add(this.rbQRCacheUTF);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.cbParamSize);
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.tbContent);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Location = new Point(20, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(397, 411);
            this.panel1.TabIndex = 0;
            this.panel1.Paint += new PaintEventHandler(this.Panel1_Paint);
            this.panel5.Controls.Add(this.rbQRCacheUtf8);
            this.panel5.Controls.Add(this.rbQRCacheDefault);
            this.panel5.Controls.Add(this.rbQRCacheGBK);
            this.panel5.Controls.Add(this.label5);
            this.panel5.Location = new Point(28, 133);
            this.panel5.Name = "panel5";
            this.panel5.Size = new Size(327, 45);
            this.panel5.TabIndex = 34;
            this.rbQRCacheUtf8.AutoSize = true;
            this.rbQRCacheUtf8.Location = new Point(224, 15);
            this.rbQRCacheUtf8.Name = "rbQRCacheUtf8";
            this.rbQRCacheUtf8.Size = new Size(35, 16);
            this.rbQRCacheUtf8.TabIndex = 10;
            this.rbQRCacheUtf8.TabStop = true;
            this.rbQRCacheUtf8.Text = "UTF8";
            this.rbQRCacheUtf8.UseVisualStyleBackColor = true;
            this.rbQRCacheUtf8.CheckedChanged += new EventHandler(this.RbQRCacheUtf8_CheckedChanged);
            this.rbQRCacheDefault.AutoSize = true;
            this.rbQRCacheDefault.Location = new Point(156, 15);
            this.rbQRCacheDefault.Name = "rbQRCacheDefault";
            this.rbQRCacheDefault.Size = new Size(35, 16);
            this.rbQRCacheDefault.TabIndex = 9;
            this.rbQRCacheDefault.TabStop = true;
            this.rbQRCacheDefault.Text = "ANSI";
            this.rbQRCacheDefault.UseVisualStyleBackColor = true;
            this.rbQRCacheDefault.CheckedChanged += new EventHandler(this.RbQRCacheDefault_CheckedChanged);
            this.rbQRCacheGBK.AutoSize = true;
            this.rbQRCacheGBK.Location = new Point(87, 15);
            this.rbQRCacheGBK.Name = "rbQRCacheGBK";
            this.rbQRCacheGBK.Size = new Size(35, 16);
            this.rbQRCacheGBK.TabIndex = 8;
            this.rbQRCacheGBK.TabStop = true;
            this.rbQRCacheGBK.Text = "GBK";
            this.rbQRCacheGBK.UseVisualStyleBackColor = true;
            this.rbQRCacheGBK.CheckedChanged += new EventHandler(this.RbQRCacheGBK_CheckedChanged);
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font(Messages.FontFamily, 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.label5.ForeColor = Color.FromArgb(0x51, 0x51, 0x51);
            this.label5.Location = new Point(3, 10);
            this.label5.Name = "label5";
            this.label5.Size = new Size(0x3a, 0x15);
            this.label5.TabIndex = 7;
            this.label5.Text = "字符集";
            this.rbQRCacheWord.AutoSize = true;
            this.rbQRCacheWord.Location = new Point(221, 233);
            this.rbQRCacheWord.Name = "rbQRCacheWord";
            this.rbQRCacheWord.Size = new Size(0x47, 0x10);
            this.rbQRCacheWord.TabIndex = 33;
            this.rbQRCacheWord.TabStop = true;
            this.rbQRCacheWord.Text = "Word";
            this.rbQRCacheWord.UseVisualStyleBackColor = true;
            this.rbQRCacheWord.CheckedChanged += new EventHandler(this.RbQRCacheWord_CheckedChanged);
            this.rbQRCacheUTF.AutoSize = true;
            this.rbQRCacheUTF.Location = new Point(108, 233);
            this.rbQRCacheUTF.Name = "rbQRCacheUTF";
            this.rbQRCacheUTF.Size = new Size(0x47, 0x10);
            this.rbQRCacheUTF.TabIndex = 0x20;
            this.rbQRCacheUTF.TabStop = true;
            this.rbQRCacheUTF.Text = "UTF8";
            this.rbQRCacheUTF.UseVisualStyleBackColor = true;
            this.rbQRCacheUTF.CheckedChanged += new EventHandler(this.RbQRCacheUTF_CheckedChanged);
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font(Messages.FontFamily, 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.label2.ForeColor = Color.FromArgb(0x51, 0x51, 0x51);
            this.label2.Location = new Point(0x19, 0xe4);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x4a, 0x15);
            this.label2.TabIndex = 0x1f;
            this.label2.Text = "字符集";
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font(Messages.FontFamily, 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.label4.ForeColor = Color.FromArgb(0x51, 0x51, 0x51);
            this.label4.Location = new Point(24, 8);
            this.label4.Name = "label4";
            this.label4.Size = new Size(90, 21);
            this.label4.TabIndex = 1;
            this.label4.Text = "签章内容";
            this.tbContent.Location = new Point(28, 35);
            this.tbContent.Multiline = true;
            this.tbContent.Name = "tbContent";
            this.tbContent.Size = new Size(333, 0x5b);
            this.tbContent.TabIndex = 2;
            this.cbParamSize.BackColor = Color.White;
            this.cbParamSize.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbParamSize.FlatStyle = FlatStyle.Flat;
            this.cbParamSize.FormattingEnabled = true;
            this.cbParamSize.Items.AddRange(new object[] { "1", "2", "3", "5" });
            this.cbParamSize.Location = new Point(104, 188);
            this.cbParamSize.Name = "cbParamSize";
            this.cbParamSize.Size = new Size(0x2e, 20);
            this.cbParamSize.TabIndex = 8;
            this.cbParamSize.SelectionChangeCommitted += new EventHandler(this.CbSize_SelectionChangeCommitted);
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font(Messages.FontFamily, 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.label10.ForeColor = Color.FromArgb(0x51, 0x51, 0x51);
            this.label10.Location = new Point(24, 186);
            this.label10.Name = "label10";
            this.label10.Size = new Size(74, 21);
            this.label10.TabIndex = 7;
            this.label10.Text = "参数大小";
            this.panel2.Controls.Add(this.rbForManual);
            this.panel2.Controls.Add(this.rbForPageRange);
            this.panel2.Controls.Add(this.rbForPage);
            this.panel2.Controls.Add(this.tbInputManual);
            this.panel2.Controls.Add(this.label12);
            this.panel2.Controls.Add(this.tbInputRange2);
            this.panel2.Controls.Add(this.label11);
            this.panel2.Controls.Add(this.tbInputRange1);
            this.panel2.Controls.Add(this.label9);
            this.panel2.Location = new Point(22, 269);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(0x14d, 0x79);
            this.panel2.TabIndex = 30;
            this.rbForManual.AutoSize = true;
            this.rbForManual.Font = new System.Drawing.Font(Messages.FontFamily, 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.rbForManual.ForeColor = Color.FromArgb(0x51, 0x51, 0x51);
            this.rbForManual.Location = new Point(86, 84);
            this.rbForManual.Name = "rbForManual";
            this.rbForManual.Size = new Size(60, 25);
            this.rbForManual.TabIndex = 26;
            this.rbForManual.Text = "自定义：";
            this.rbForManual.UseVisualStyleBackColor = true;
            this.rbForManual.CheckedChanged += new EventHandler(this.RbForManual_CheckedChanged);
            this.rbForPageRange.AutoSize = true;
            this.rbForPageRange.Font = new System.Drawing.Font(Messages.FontFamily, 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.rbForPageRange.ForeColor = Color.FromArgb(0x51, 0x51, 0x51);
            this.rbForPageRange.Location = new Point(0x56, 0x2b);
            this.rbForPageRange.Name = "rbForPageRange";
            this.rbForPageRange.Size = new Size(60, 0x19);
            this.rbForPageRange.TabIndex = 0x19;
            this.rbForPageRange.Text = "范围：";
            this.rbForPageRange.UseVisualStyleBackColor = true;
            this.rbForPageRange.CheckedChanged += new EventHandler(this.RbForPageRange_CheckedChanged);
            this.rbForPage.AutoSize = true;
            this.rbForPage.Checked = true;
            this.rbForPage.Font = new System.Drawing.Font(Messages.FontFamily, 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.rbForPage.ForeColor = Color.FromArgb(0x51, 0x51, 0x51);
            this.rbForPage.Location = new Point(86, 6);
            this.rbForPage.Name = "rbForPage";
            this.rbForPage.Size = new Size(92, 25);
            this.rbForPage.TabIndex = 24;
            this.rbForPage.TabStop = true;
            this.rbForPage.Text = "当前页";
            this.rbForPage.UseVisualStyleBackColor = true;
            this.rbForPage.CheckedChanged += new EventHandler(this.RbForPage_CheckedChanged);
            this.tbInputManual.Font = new System.Drawing.Font(Messages.FontFamily, 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.tbInputManual.ForeColor = Color.FromArgb(0x51, 0x51, 0x51);
            this.tbInputManual.Location = new Point(149, 83);
            this.tbInputManual.Name = "tbInputManual";
            this.tbInputManual.ReadOnly = true;
            this.tbInputManual.Size = new Size(150, 26);
            this.tbInputManual.TabIndex = 22;
            this.tbInputManual.Text = ManualPagesHint;
            this.label12.AutoSize = true;
            this.label12.Font = new System.Drawing.Font(Messages.FontFamily, 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.label12.ForeColor = Color.FromArgb(0x51, 0x51, 0x51);
            this.label12.Location = new Point(302, 44);
            this.label12.Name = "label12";
            this.label12.Size = new Size(0x1a, 0x15);
            this.label12.TabIndex = 20;
            this.label12.Text = "至";
            this.tbInputRange2.Font = new System.Drawing.Font(Messages.FontFamily, 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.tbInputRange2.Location = new Point(254, 42);
            this.tbInputRange2.Name = "tbInputRange2";
            this.tbInputRange2.ReadOnly = true;
            this.tbInputRange2.Size = new Size(0x2d, 0x1a);
            this.tbInputRange2.TabIndex = 19;
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font(Messages.FontFamily, 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.label11.ForeColor = Color.FromArgb(0x51, 0x51, 0x51);
            this.label11.Location = new Point(195, 44);
            this.label11.Name = "label11";
            this.label11.Size = new Size(58, 21);
            this.label11.TabIndex = 0x12;
            this.label11.Text = "第1页";
            this.tbInputRange1.Font = new System.Drawing.Font(Messages.FontFamily, 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.tbInputRange1.Location = new Point(148, 42);
            this.tbInputRange1.Name = "tbInputRange1";
            this.tbInputRange1.ReadOnly = true;
            this.tbInputRange1.Size = new Size(0x2d, 0x1a);
            this.tbInputRange1.TabIndex = 0x11;
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font(Messages.FontFamily, 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.label9.ForeColor = Color.FromArgb(0x51, 0x51, 0x51);
            this.label9.Location = new Point(3, 7);
            this.label9.Name = "label9";
            this.label9.Size = new Size(0x4a, 0x15);
            this.label9.TabIndex = 14;
            this.label9.Text = "添加页面";
            this.panel3.Controls.Add(this.label18);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Controls.Add(this.pbQRCode);
            this.panel3.Location = new Point(0x1bc, 12);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(0x15c, 0x19b);
            this.panel3.TabIndex = 1;
            this.panel3.Paint += new PaintEventHandler(this.Panel3_Paint);
            this.panel3.Click += new EventHandler(this.Panel3_Click);
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font(Messages.FontFamily, 14.25f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.label18.ForeColor = Color.FromArgb(0x51, 0x51, 0x51);
            this.label18.Location = new Point(0x81, 0x16d);
            this.label18.Name = "label18";
            this.label18.Size = new Size(0x58, 0x19);
            this.label18.TabIndex = 0x23;
            this.label18.Text = "印章效果";
            this.label18.Click += new EventHandler(this.LabelSignEffect_Click);
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font(Messages.FontFamily, 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.label3.ForeColor = Color.FromArgb(0x51, 0x51, 0x51);
            this.label3.Location = new Point(127, 16);
            this.label3.Name = "label3";
            this.label3.Size = new Size(90, 21);
            this.label3.TabIndex = 16;
            this.label3.Text = "二维码预览";
            this.pbQRCode.Location = new Point(0x20, 0x33);
            this.pbQRCode.Name = "pbQRCode2";
            this.pbQRCode.Size = new Size(0x118, 0x118);
            this.pbQRCode.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pbQRCode.TabIndex = 15;
            this.pbQRCode.TabStop = false;
            this.pbQRCode.Click += new EventHandler(this.PBQRCode_Click);
            this.panel4.Controls.Add(this.btnCreateQRCode);
            this.panel4.Controls.Add(this.btnCancel);
            this.panel4.Location = new Point(0x11c, 0x1b0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(0x105, 50);
            this.panel4.TabIndex = 0x20;
            this.btnCancel.BackColor = Color.White;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font(Messages.FontFamily, 11.25f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.btnCancel.ForeColor = Color.Gray;
            this.btnCancel.Location = new Point(0xa1, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(0x58, 0x21);
            this.btnCancel.TabIndex = 0x17;
            this.btnCancel.Text = "关 闭";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.Btn_Cencel_Click);
            this.btnCreateQRCode.BackColor = Color.OrangeRed;
            this.btnCreateQRCode.FlatStyle = FlatStyle.Flat;
            this.btnCreateQRCode.Font = new System.Drawing.Font(Messages.FontFamily, 11.25f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.btnCreateQRCode.ForeColor = Color.White;
            this.btnCreateQRCode.Location = new Point(12, 7);
            this.btnCreateQRCode.Name = "btnCreateQRCode";
            this.btnCreateQRCode.Size = new Size(90, 0x23);
            this.btnCreateQRCode.TabIndex = 0x16;
            this.btnCreateQRCode.Text = "生 成";
            this.btnCreateQRCode.UseVisualStyleBackColor = false;
            this.btnCreateQRCode.Click += new EventHandler(this.Btn_CreateQRCode_Click);
            this.AutoScaleDimensions = new SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(812, 493);
            base.Controls.Add(this.panel4);
            base.Controls.Add(this.panel3);
            base.Controls.Add(this.panel1);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "QRCodeForm";
            base.ShowIcon = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "TrustSign-二维码生成器";
            base.Load += new EventHandler(this.FrmDlg_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((ISupportInitialize) this.pbQRCode).EndInit();
            this.panel4.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
