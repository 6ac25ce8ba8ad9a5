/*
 * A toolbar user control for the PDF viewer: it places a stamp from a USB key, signs with it,
 * saves the document, switches view modes and edits preferences. All of this is done through
 * shared singletons such as PdfViewControl.Instance, BookContainer, TokenReader and StampReader.
 * DownLoadImage reads the key's trust ID, asks the server for image info, downloads the image,
 * loads it into StampReader and places the first stamp. Sign checks the key and then needs
 * BookContainer.DocumentPDU.ListStampPDU to be non-empty, so a stamp must already be placed before
 * signing proceeds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using BrimeTor.Util;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Token;
using BrimeTor.UI.Dialog;

namespace BrimeTor.UI
{
    public partial class hospitalButton : UserControl
    {
        /// <summary>
        /// Holds the most recently constructed toolbar. The constructor overwrites it, so with
        /// several instances only the last one is reachable through Instance.
        /// </summary>
        private static hospitalButton _instance;

        public hospitalButton()
        {
            // InitializeComponent has to run first because it creates the buttons and panel that
            // the handlers below rely on.
            InitializeComponent();
            // The toolbar starts hidden and must be made visible by its host.
            this.Visible = false;
            _instance = this;
        }

        /// <summary>
        /// Returns whichever toolbar was constructed last, and null if none has been built yet.
        /// </summary>
        public static hospitalButton Instance
        {
            get
            {
               return _instance;
            }
            private set
            {
                _instance = value;
            }
        }

        private void btnDownloadStamp_Click(object sender, EventArgs e)
        {
            DownLoadImage();
        }

        /// <summary>
        /// Works in two stages. The first reads the trust ID and exits early on failure. The second
        /// sends that ID to the server, downloads and parses the stamp, then places it in the
        /// viewer.
        /// </summary>
        public void DownLoadImage()
        {
            string certInfoText = "";
            try
            {
                // A null trust ID and any exception thrown while reading the key both end in the
                // same error box. The method then returns before the download tip is shown, so no
                // tip needs hiding.
                certInfoText = TokenReader.getCertTrustID();
                if (certInfoText == null)
                {
                    throw new LocalException(3000);
                }
            }
            catch
            {
                string _title = "获取印章失败";
                string _message = "未获取到印章信息";
                string _suggestion = "请重插USB-Key进行尝试，或联系USB-Key提供商。";
                ExceptionBox.Show(ErrorLevel.ERROR,
                    new LocalException(3000, _title, _message, _suggestion));
                return;
            }
            try
            {
                //提示正在下载印章
                UserInfo.SetUserCert(TokenReader.GetX509Certificate2(0));
                // The tip appears only once the key check has passed, and the finally block below
                // hides it on every path.
                TipsBox2.Instance.ShowTipCenter("正在向服务端下载印章...");
                HttpClient hpc = new HttpClient();
                byte[] StampByte = null;
                // The server reply is split on '#'. Field 0 is the image URL and field 1 the value
                // passed to LoadSignatureImg. A reply without '#' makes sArray[1] throw, and the
                // catch below reports it as a failed download.
                string _strResult = hpc.GetHttpImgInfo(certInfoText);
                string[] sArray = _strResult.Split('#');
                string getUrl = sArray[0];
                string certInfoNum = sArray[1];
                // HttpDownloadFile fills StampByte through the out parameter, and LoadSignatureImg
                // then parses those bytes.
                DownLoadFile.HttpDownloadFile(out StampByte, getUrl);
                StampReader.LoadSignatureImg(StampByte, certInfoNum);
                // GetTokenInfo and GetStampList read what LoadSignatureImg has just loaded, so
                // they must come after it.
                TokenInfo tokenInfo = StampReader.GetTokenInfo();
                List<OBVAVANStamp> stampList = StampReader.GetStampList();
                // Only the first stamp is used. An empty list throws here and is reported like any
                // other failure.
                OBVAVANStamp _OBVAVANStamp = stampList[0];

                // Any stamp already placed is deleted before the new one is appended, so a
                // repeated download replaces the stamp instead of adding a second one.
                if (BookContainer.DocumentPDU.ListStampPDU.Count == 0)
                    PdfViewControl.Instance.AppendStamp(tokenInfo, _OBVAVANStamp);
                else
                {
                    PdfViewControl.Instance.DeleteStamp();
                    PdfViewControl.Instance.AppendStamp(tokenInfo, _OBVAVANStamp);
                }
            }
            catch
            {
                string _title = "获取印章失败";
                string _message = "未获取到印章信息";
                string _suggestion = "请重插USB-Key进行尝试，或联系USB-Key提供商。";
                ExceptionBox.Show(ErrorLevel.ERROR,
                    new LocalException(3000, _title, _message, _suggestion));
            }
            finally
            {
                // This runs on success and on failure, so the progress tip never stays on screen
                // and focus always returns to the document.
                TipsBox2.Instance.HideTip();
                BookContainer.Instance.Focus();
            }
        }

        /// <summary>
        /// Handler for the button labelled "保存".
        /// </summary>
        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            // Saving is refused until a document is loaded.
            if (PdfViewControl.Instance.DocData == null)
            {
                MessageBox.Show("请选择一个文件");
                return;
            }
            // The viewer handles the file choice and the write itself.
            PdfViewControl.Instance.SelectAndSaveAsFile();
        }

        private void btnSign_Click(object sender, EventArgs e)
        {
            Sign();
        }

        /// <summary>
        /// The checks run in order: the key must yield a trust ID, then its certificate must be
        /// valid, then a stamp must already be placed. Only after all three does SignStamp run.
        /// </summary>
        public void Sign()
        {
           // Only the token checks sit inside this try block. Any exception from the stamp-count
           // check or from SignStamp further down is not caught in this method.
           try
            {
                String getCertTrustID = TokenReader.getCertTrustID();
                if (getCertTrustID == null)
                {
                    MessageBox.Show("当前USBKey无法进行作章操作");
                    return;
                }

                bool isCertValid = TokenReader.IsUKeyCertValid();
                if (!isCertValid)
                {
                    ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(2008));
                    return;
                }

            }
            catch
            {
                // Any exception from the token reader is reported as error 1002, whatever its
                // cause.
                ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(1002));
                BookContainer.Instance.Focus();
                return;
            }

            // This reads the same stamp list that DownLoadImage fills, so signing works only after
            // a stamp has been placed.
            if (BookContainer.DocumentPDU.ListStampPDU.Count == 0)
            {
                MessageBox.Show("尚未添加印章，请先加章");
                return;
            }
            PdfViewControl.Instance.SignStamp();
            BookContainer.Instance.Focus();
        }
        #region 下拉框选项被选定事件实现方法---选依次页码跳转
        /// <summary>
        /// SelectionChangeCommitted fires only when the user picks an item, not when the selection
        /// is changed in code.
        /// </summary>
        private void cbbPageSelect_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox cbb = (ComboBox)sender;
            // The selected item's text, such as "4页" or "缩略图", is passed as is to PdfViewControl
            // to interpret.
            string cbbPageSelect_Selected = cbb.SelectedItem.ToString();

            PdfViewControl.Instance.SelectedIndexChanged(cbbPageSelect_Selected);
        }
        #endregion

        /// <summary>
        /// Its button, pbbJumpToStampPage, starts hidden.
        /// </summary>
        private void pbbJumpToStampPage_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.GoToStampPage();
        }

        private void pbbAdjustWindow_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The string passed to the dialog is its title. With any result other than OK, nothing is
        /// written or saved.
        /// </summary>
        private void pbbPreferSetting_Click(object sender, EventArgs e)
        {
            AppPreferencesSetupDialog assd = new AppPreferencesSetupDialog("首选项");
            if (assd.ShowDialog() == DialogResult.OK)
            {
                // The dialog writes into the shared preferences object through ref, and the result
                // is saved only when the user confirms with OK.
                assd.SetAppPrefs(ref AppPreferences.Instance);
                // The shared instance is saved after SetAppPrefs has updated it.
                MainForm.Instance.AppPref.SaveAppPreferences(AppPreferences.Instance);
            }
        }

        private void pnlMenu_Paint(object sender, PaintEventArgs e)
        {
        }

        /// <summary>
        /// 资源释放
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false</param>
        protected override void Dispose(bool disposing)
        {
            // components is the designer container, and it is disposed only on an explicit
            // Dispose, not during finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region 界面初始化
        /// <summary>
        /// Click handlers are attached here, and the wiring does not follow the names.
        /// btnDownloadStamp ("查看印章") raises btnSign_Click, so it runs Sign. btnPageSelect raises
        /// btnDownloadStamp_Click, so it runs DownLoadImage. pbbKeyPress raises the empty
        /// pbbAdjustWindow_Click. pbbKeyPress, pbbJumpToStampPage and cbbPageSelect start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(hospitalButton));
            this.pnlMenu = new System.Windows.Forms.Panel();
            this.pbbPreferSetting = new System.Windows.Forms.Button();
            this.pbbKeyPress = new System.Windows.Forms.Button();
            this.pbbJumpToStampPage = new System.Windows.Forms.Button();
            this.cbbPageSelect = new System.Windows.Forms.ComboBox();
            this.btnDownloadStamp = new System.Windows.Forms.Button();
            this.btnSaveAs = new System.Windows.Forms.Button();
            this.btnPageSelect = new System.Windows.Forms.Button();
            this.pnlMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlMenu
            // 
            this.pnlMenu.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.pnlMenu.Controls.Add(this.pbbPreferSetting);
            this.pnlMenu.Controls.Add(this.pbbKeyPress);
            this.pnlMenu.Controls.Add(this.pbbJumpToStampPage);
            this.pnlMenu.Controls.Add(this.cbbPageSelect);
            this.pnlMenu.Controls.Add(this.btnDownloadStamp);
            this.pnlMenu.Controls.Add(this.btnSaveAs);
            this.pnlMenu.Controls.Add(this.btnPageSelect);
            this.pnlMenu.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlMenu.Location = new System.Drawing.Point(0, 0);
            this.pnlMenu.Name = "pnlMenu";
            this.pnlMenu.Size = new System.Drawing.Size(912, 56);
            this.pnlMenu.TabIndex = 2;
            this.pnlMenu.Paint += new System.Windows.Forms.PaintEventHandler(pnlMenu_Paint);
            // 
            // pbbPreferSetting
            // 
            this.pbbPreferSetting.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbbPreferSetting.Cursor = System.Windows.Forms.Cursors.Default;
            this.pbbPreferSetting.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.pbbPreferSetting.FlatAppearance.BorderSize = 0;
            this.pbbPreferSetting.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.pbbPreferSetting.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.pbbPreferSetting.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbbPreferSetting.Image = ((System.Drawing.Image)(resources.GetObject("pbbPreferSetting.Image")));
            this.pbbPreferSetting.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.pbbPreferSetting.Location = new System.Drawing.Point(189, 3);
            this.pbbPreferSetting.Name = "pbbPreferSetting";
            this.pbbPreferSetting.Size = new System.Drawing.Size(52, 51);
            this.pbbPreferSetting.TabIndex = 36;
            this.pbbPreferSetting.Text = "设置";
            this.pbbPreferSetting.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.pbbPreferSetting.UseVisualStyleBackColor = true;
            this.pbbPreferSetting.Click += new System.EventHandler(pbbPreferSetting_Click);
            // 
            // pbbKeyPress
            // 
            this.pbbKeyPress.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbbKeyPress.Cursor = System.Windows.Forms.Cursors.Default;
            this.pbbKeyPress.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.pbbKeyPress.FlatAppearance.BorderSize = 0;
            this.pbbKeyPress.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.pbbKeyPress.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.pbbKeyPress.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbbKeyPress.Image = ((System.Drawing.Image)(resources.GetObject("pbbKeyPress。.Image")));
            this.pbbKeyPress.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.pbbKeyPress.Location = new System.Drawing.Point(639, 3);
            this.pbbKeyPress.Name = "pbbKeyPress。";
            this.pbbKeyPress.Size = new System.Drawing.Size(48, 51);
            this.pbbKeyPress.TabIndex = 35;
            this.pbbKeyPress.Text = "执照";
            this.pbbKeyPress.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.pbbKeyPress.UseVisualStyleBackColor = true;
            this.pbbKeyPress.Visible = false;
            this.pbbKeyPress.Click += new System.EventHandler(pbbAdjustWindow_Click);
            // 
            // pbbJumpToStampPage
            // 
            this.pbbJumpToStampPage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pbbJumpToStampPage.Cursor = System.Windows.Forms.Cursors.Default;
            this.pbbJumpToStampPage.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.pbbJumpToStampPage.FlatAppearance.BorderSize = 0;
            this.pbbJumpToStampPage.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.pbbJumpToStampPage.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.pbbJumpToStampPage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pbbJumpToStampPage.Image = ((System.Drawing.Image)(resources.GetObject("pbbJumpToStampPage.Image")));
            this.pbbJumpToStampPage.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.pbbJumpToStampPage.Location = new System.Drawing.Point(693, 2);
            this.pbbJumpToStampPage.Name = "pbbJumpToStampPage";
            this.pbbJumpToStampPage.Size = new System.Drawing.Size(79, 51);
            this.pbbJumpToStampPage.TabIndex = 34;
            this.pbbJumpToStampPage.Text = "印章定位";
            this.pbbJumpToStampPage.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.pbbJumpToStampPage.UseVisualStyleBackColor = true;
            this.pbbJumpToStampPage.Visible = false;
            this.pbbJumpToStampPage.Click += new System.EventHandler(this.pbbJumpToStampPage_Click);
            // 
            // cbbPageSelect
            // 
            this.cbbPageSelect.FormattingEnabled = true;
            this.cbbPageSelect.Items.AddRange(new object[] {
            "直接跳转页面",
            "全文阅读模式",
            "缩略图",
            "1页",
            "2页",
            "3页",
            "4页",
            "5页",
            "6页",
            "8页",
            "10页",
            "12页",
            "16页",
            "18页",
            "20页"});
            this.cbbPageSelect.Location = new System.Drawing.Point(788, 19);
            this.cbbPageSelect.Name = "cbbPageSelect";
            this.cbbPageSelect.Size = new System.Drawing.Size(121, 20);
            this.cbbPageSelect.TabIndex = 33;
            this.cbbPageSelect.Text = "全文阅读模式";
            this.cbbPageSelect.Visible = false;
            this.cbbPageSelect.SelectionChangeCommitted += new System.EventHandler(this.cbbPageSelect_SelectionChangeCommitted);
            // 
            // btnDownloadStamp
            // 
            this.btnDownloadStamp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnDownloadStamp.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnDownloadStamp.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnDownloadStamp.FlatAppearance.BorderSize = 0;
            this.btnDownloadStamp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDownloadStamp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDownloadStamp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDownloadStamp.Image = ((System.Drawing.Image)(resources.GetObject("btnDownloadStamp.Image")));
            this.btnDownloadStamp.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnDownloadStamp.Location = new System.Drawing.Point(61, 3);
            this.btnDownloadStamp.Name = "btnDownloadStamp";
            this.btnDownloadStamp.Size = new System.Drawing.Size(63, 51);
            this.btnDownloadStamp.TabIndex = 31;
            this.btnDownloadStamp.Text = "查看印章";
            this.btnDownloadStamp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnDownloadStamp.UseVisualStyleBackColor = true;
            this.btnDownloadStamp.Click += new System.EventHandler(this.btnSign_Click);
            // 
            // btnSaveAs
            // 
            this.btnSaveAs.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnSaveAs.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSaveAs.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnSaveAs.FlatAppearance.BorderSize = 0;
            this.btnSaveAs.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSaveAs.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSaveAs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveAs.Image")));
            this.btnSaveAs.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnSaveAs.Location = new System.Drawing.Point(130, 3);
            this.btnSaveAs.Name = "btnSaveAs";
            this.btnSaveAs.Size = new System.Drawing.Size(53, 51);
            this.btnSaveAs.TabIndex = 30;
            this.btnSaveAs.Text = "保存";
            this.btnSaveAs.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnSaveAs.UseVisualStyleBackColor = true;
            this.btnSaveAs.Click += new System.EventHandler(this.btnSaveAs_Click);
            // 
            // btnPageSelect
            // 
            this.btnPageSelect.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnPageSelect.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnPageSelect.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnPageSelect.FlatAppearance.BorderSize = 0;
            this.btnPageSelect.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnPageSelect.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnPageSelect.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPageSelect.Image = ((System.Drawing.Image)(resources.GetObject("btnPageSelect.Image")));
            this.btnPageSelect.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnPageSelect.Location = new System.Drawing.Point(3, 3);
            this.btnPageSelect.Name = "btnPageSelect";
            this.btnPageSelect.Size = new System.Drawing.Size(52, 51);
            this.btnPageSelect.TabIndex = 9;
            this.btnPageSelect.Text = "页面选择";
            this.btnPageSelect.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnPageSelect.UseVisualStyleBackColor = true;
            this.btnPageSelect.Click += new System.EventHandler(this.btnDownloadStamp_Click);
            // 
            // hospitalButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlMenu);
            this.Name = "hospitalButton";
            this.Size = new System.Drawing.Size(912, 57);
            this.pnlMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
