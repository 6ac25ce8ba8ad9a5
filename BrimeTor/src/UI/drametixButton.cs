/*
 * A toolbar control whose buttons drive one stamping workflow on a shared PDF viewer: read a
 * certificate from a token and place its stamp, sign the stamped document, save it, and jump to
 * the stamp. Handlers hold no document state of their own; they act through the static
 * PdfViewControl.Instance and BookContainer objects and check
 * BookContainer.DocumentPDU.ListStampPDU to decide what is allowed. Select Cert must run before
 * Sign, because signing is refused while the document carries no stamp. Most handlers return
 * keyboard focus to BookContainer.Instance once they finish.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using BrimeTor.Util;
using BrimeTor.Token;
using BrimeTor.UI.PdfViewer;
using BrimeTor.UI.Dialog;

namespace BrimeTor.UI
{
    /// <summary>
    /// The combo box and the Go To Stamp button start hidden, so at first only the Select Cert,
    /// Sign and Save As buttons show.
    /// </summary>
    public class drametixButton : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Panel panel_Tools;
        private Button Button_SelectCert;
        private Button Button_SaveAsFile;
        private Button Button_SignStamp;
        private ComboBox cb_Stamp;
        private Button Button_StampTo;

        /// <summary>
        /// Holds the most recently constructed toolbar, so a second instance replaces the first.
        /// </summary>
        public static drametixButton Instance { get; private set; }

        public drametixButton()
        {
            InitializeComponent();
            // Instance is set only after InitializeComponent returns, so other code never sees a
            // toolbar whose buttons are not yet built.
            Instance = this;
        }

        private void SelectCert_Click(object sender, EventArgs e)
        {
            X509Certificate2 cert = null;
            try
            {
                // Index 0 reads only the first certificate on the token; any exception while
                // reading is reported as a token read error instead of reaching the caller.
                cert = TokenReader.GetX509Certificate2(0);
            }
            catch
            {
                LocalException certEx = new LocalException(2000, Strings.Ex_READ_TOKEN_CERT_ERROR);
                BrimeTor.UI.Dialog.ExceptionBox.Show(ErrorLevel.ERROR, certEx);
                // Focus goes back to the book container on error exits too, not only after a stamp
                // is placed.
                BookContainer.Instance.Focus();
                return;
            }

            // A read that succeeds but finds no certificate is reported separately, with its own
            // error code.
            if (cert == null)
            {
                LocalException certEx = new LocalException(2002);
                BrimeTor.UI.Dialog.ExceptionBox.Show(ErrorLevel.ERROR, certEx);
                BookContainer.Instance.Focus();
                return;
            }

            // The user certificate is stored before the stamp list is read from it, so later
            // signing uses this same certificate.
            UserInfo.SetUserCert(cert);
            StampReader.LoadStampListFromCert(cert);
            TokenInfo tokenInfo = StampReader.GetTokenInfo();
            List<OBVAVANStamp> list = StampReader.GetStampList();
            // Only the first stamp from the token's list is placed; an empty list throws here,
            // since nothing above checks the count.
            OBVAVANStamp stamp = list[0];

            // At most one stamp is kept on the document: any existing stamp is removed before the
            // new one is appended.
            if (BookContainer.DocumentPDU.ListStampPDU.Count > 0)
            {
                PdfViewControl.Instance.DeleteStamp();
            }

            PdfViewControl.Instance.AppendStamp(tokenInfo, stamp);
            BookContainer.Instance.Focus();
        }
        private void SaveAsFile_Click(object sender, EventArgs e)
        {
            // Saving is refused while the viewer holds no document data. A message is shown and no
            // file dialog opens.
            if (PdfViewControl.Instance.DocData == null)
            {
                MessageBox.Show(@"未找到待保存数据");
                return;
            }
            PdfViewControl.Instance.SelectAndSaveAsFile();
        }
        private void SignStamp_Click(object sender, EventArgs e)
        {
            // Signing needs a stamp already on the document; with none the user is told to add one
            // first.
            if (BookContainer.DocumentPDU.ListStampPDU.Count == 0)
            {
                MessageBox.Show(@"未在文档中盖章，暂无法完成此操作。请先增加印章。");
                return;
            }
            // With a stamp confirmed present, the signing itself is left to the viewer.
            PdfViewControl.Instance.SignStamp();
            BookContainer.Instance.Focus();
        }
        private void cb_Stamp_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler is wired to SelectionChangeCommitted, so it runs only on a user's
            // choice, not when the selection is set in code.
            ComboBox cb = (ComboBox)sender;
            // The chosen entry's text is passed on as the stamp person name, so the viewer is
            // given a name rather than an index.
            string stampPersonName = cb.SelectedItem.ToString();
            PdfViewControl.Instance.SelectedIndexChanged(stampPersonName);
        }

        private void Button_StampTo_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.GoToStampPage();
        }

        /// <summary>
        /// The designer's component container is disposed only on an explicit dispose, not during
        /// finalization. The base call then releases the control itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Button images are loaded by name from this control's resources. Suspending layout while
        /// the controls are added and sized means they are laid out once, at the final
        /// ResumeLayout.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(drametixButton));
            this.panel_Tools = new Panel();
            this.Button_StampTo = new Button();
            this.cb_Stamp = new ComboBox();
            this.Button_SignStamp = new Button();
            this.Button_SaveAsFile = new Button();
            this.Button_SelectCert = new Button();
            this.panel_Tools.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel_Tools
            // 
            this.panel_Tools.BackColor = SystemColors.ButtonHighlight;
            this.panel_Tools.Controls.Add(this.Button_StampTo);
            this.panel_Tools.Controls.Add(this.cb_Stamp);
            this.panel_Tools.Controls.Add(this.Button_SignStamp);
            this.panel_Tools.Controls.Add(this.Button_SaveAsFile);
            this.panel_Tools.Controls.Add(this.Button_SelectCert);
            this.panel_Tools.Dock = DockStyle.Top;
            this.panel_Tools.Location = new Point(0, 0);
            this.panel_Tools.Name = "panel_Tools";
            this.panel_Tools.Size = new Size(912, 56);
            this.panel_Tools.TabIndex = 2;
            // 
            // Button_StampTo
            // 
            this.Button_StampTo.BackgroundImageLayout = ImageLayout.None;
            this.Button_StampTo.Cursor = Cursors.Default;
            this.Button_StampTo.FlatAppearance.BorderColor = SystemColors.ActiveBorder;
            this.Button_StampTo.FlatAppearance.BorderSize = 0;
            this.Button_StampTo.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.Button_StampTo.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.Button_StampTo.FlatStyle = FlatStyle.Flat;
            this.Button_StampTo.Image = (Image)resources.GetObject("Button_StampTo.Image");
            this.Button_StampTo.ImageAlign = ContentAlignment.TopCenter;
            this.Button_StampTo.Location = new Point(189, 2);
            this.Button_StampTo.Name = "Button_StampTo";
            this.Button_StampTo.Size = new Size(79, 51);
            this.Button_StampTo.TabIndex = 34;
            this.Button_StampTo.Text = "Go To Stamp";
            this.Button_StampTo.TextAlign = ContentAlignment.BottomCenter;
            this.Button_StampTo.UseVisualStyleBackColor = true;
            this.Button_StampTo.Visible = false;
            this.Button_StampTo.Click += new EventHandler(this.Button_StampTo_Click);
            // 
            // cb_Stamp
            // 
            this.cb_Stamp.FormattingEnabled = true;
            this.cb_Stamp.Items.AddRange(new object[] {
                "Item 1",
                "Item 2",
                "Item 3",
                "Item 4",
                "Item 5",
                "Item 6",
                "Item 7",
                "Item 8",
                "Item 9",
                "Item 10",
                "Item 11",
                "Item 12",
                "Item 13",
                "Item 14",
                "Item 15"});
            this.cb_Stamp.Location = new Point(284, 19);
            this.cb_Stamp.Name = "cb_Stamp";
            this.cb_Stamp.Size = new Size(121, 20);
            this.cb_Stamp.TabIndex = 33;
            this.cb_Stamp.Text = "Item 6";
            this.cb_Stamp.Visible = false;
            this.cb_Stamp.SelectionChangeCommitted += new EventHandler(this.cb_Stamp_SelectedIndexChanged);
            // 
            // Button_SignStamp
            // 
            this.Button_SignStamp.BackgroundImageLayout = ImageLayout.None;
            this.Button_SignStamp.Cursor = Cursors.Default;
            this.Button_SignStamp.FlatAppearance.BorderColor = SystemColors.ActiveBorder;
            this.Button_SignStamp.FlatAppearance.BorderSize = 0;
            this.Button_SignStamp.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.Button_SignStamp.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.Button_SignStamp.FlatStyle = FlatStyle.Flat;
            this.Button_SignStamp.Image = (Image)resources.GetObject("Button_SignStamp.Image");
            this.Button_SignStamp.ImageAlign = ContentAlignment.TopCenter;
            this.Button_SignStamp.Location = new Point(61, 3);
            this.Button_SignStamp.Name = "Button_SignStamp";
            this.Button_SignStamp.Size = new Size(63, 51);
            this.Button_SignStamp.TabIndex = 31;
            this.Button_SignStamp.Text = "Sign";
            this.Button_SignStamp.TextAlign = ContentAlignment.BottomCenter;
            this.Button_SignStamp.UseVisualStyleBackColor = true;
            this.Button_SignStamp.Click += new EventHandler(this.SignStamp_Click);
            // 
            // Button_SaveAsFile
            // 
            this.Button_SaveAsFile.BackgroundImageLayout = ImageLayout.None;
            this.Button_SaveAsFile.Cursor = Cursors.Default;
            this.Button_SaveAsFile.FlatAppearance.BorderColor = SystemColors.ActiveBorder;
            this.Button_SaveAsFile.FlatAppearance.BorderSize = 0;
            this.Button_SaveAsFile.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.Button_SaveAsFile.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.Button_SaveAsFile.FlatStyle = FlatStyle.Flat;
            this.Button_SaveAsFile.Image = (Image)resources.GetObject("Button_SaveAsFile.Image");
            this.Button_SaveAsFile.ImageAlign = ContentAlignment.TopCenter;
            this.Button_SaveAsFile.Location = new Point(130, 3);
            this.Button_SaveAsFile.Name = "Button_SaveAsFile";
            this.Button_SaveAsFile.Size = new Size(53, 51);
            this.Button_SaveAsFile.TabIndex = 30;
            this.Button_SaveAsFile.Text = "Save As";
            this.Button_SaveAsFile.TextAlign = ContentAlignment.BottomCenter;
            this.Button_SaveAsFile.UseVisualStyleBackColor = true;
            this.Button_SaveAsFile.Click += new EventHandler(this.SaveAsFile_Click);
            // 
            // Button_SelectCert
            // 
            this.Button_SelectCert.BackgroundImageLayout = ImageLayout.None;
            this.Button_SelectCert.Cursor = Cursors.Default;
            this.Button_SelectCert.FlatAppearance.BorderColor = SystemColors.ActiveBorder;
            this.Button_SelectCert.FlatAppearance.BorderSize = 0;
            this.Button_SelectCert.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.Button_SelectCert.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.Button_SelectCert.FlatStyle = FlatStyle.Flat;
            this.Button_SelectCert.Image = (Image)resources.GetObject("Button_SelectCert.Image");
            this.Button_SelectCert.ImageAlign = ContentAlignment.TopCenter;
            this.Button_SelectCert.Location = new Point(3, 3);
            this.Button_SelectCert.Name = "Button_SelectCert";
            this.Button_SelectCert.Size = new Size(52, 51);
            this.Button_SelectCert.TabIndex = 9;
            this.Button_SelectCert.Text = "Select Cert";
            this.Button_SelectCert.TextAlign = ContentAlignment.BottomCenter;
            this.Button_SelectCert.UseVisualStyleBackColor = true;
            this.Button_SelectCert.Click += new EventHandler(this.SelectCert_Click);
            // 
            // drametixButton
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panel_Tools);
            this.Name = "drametixButton";
            this.Size = new Size(912, 57);
            this.panel_Tools.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
