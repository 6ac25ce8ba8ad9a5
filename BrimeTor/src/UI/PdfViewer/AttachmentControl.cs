using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using BrimeTor.Properties;
using BrimeTor.Signer;
using BrimeTor.UI.CustomControl;

namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// 正文附件面板：列出打开的PDF中嵌入的附件，双击一个附件把它另存到本地。
    /// Like Bookmarks and VerifySign it lives in the viewer's left split panel, and the viewer's
    /// attachment button (PdfViewControl.ShowAttachment) opens and closes it.
    /// </summary>
    public class AttachmentControl : UserControl
    {
        /// <summary>
        /// Holds the most recently constructed panel; Instance returns null until one has been
        /// created.
        /// </summary>
        private static AttachmentControl instance;

        private bool isOpen;

        private bool isAttachment;

        private IContainer components;

        private Panel titlePanel;

        private Label titleLabel;

        private Label btnClose;

        private Panel rightShadowPanel;

        private ListView lvAttachment;

        public AttachmentControl()
        {
            InitializeComponent();
            instance = this;
            // Attaches itself to the viewer's left split panel, so PdfViewControl.Instance must
            // exist when an AttachmentControl is created. It starts closed.
            PdfViewControl.Instance.splitContainer1.Panel1.Controls.Add(this);
            ShadowControl shadow = new ShadowControl("rightShadow");
            shadow.Dock = DockStyle.Fill;
            rightShadowPanel.Controls.Add(shadow);
            isOpen = false;
            Dock = DockStyle.None;
            Visible = false;
        }

        public static AttachmentControl Instance
        {
            get
            {
                return instance;
            }
        }

        /// <summary>
        /// 附件面板是否显示
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return isOpen;
            }
        }

        /// <summary>
        /// 当前文档的附件是否已读取
        /// </summary>
        public bool IsAttachment
        {
            get
            {
                return isAttachment;
            }
        }

        /// <summary>
        /// 读取当前文档的附件列表
        /// </summary>
        public void InitAttachment()
        {
            // Cleared first so that reading again for the same or a new document does not append
            // duplicates.
            lvAttachment.Items.Clear();
            try
            {
                // Reads from the shared PDFSigner.pdfReader, so a document must already be open
                // when this runs.
                List<string> names = iTextSharpUtil.GetAttachments(PDFSigner.pdfReader);
                foreach (string name in names)
                {
                    ListViewItem item = new ListViewItem(name);
                    item.ToolTipText = name;
                    lvAttachment.Items.Add(item);
                }
                titleLabel.Text = "附件(" + names.Count + ")";
            }
            catch (Exception ex)
            {
                // On failure the title shows no count. Items added before the exception stay in
                // the list.
                SystemLogger.Log("AttachmentControl.InitAttachment", ex);
                titleLabel.Text = "附件";
            }
            // Read once per open document; ClearAttachment resets it on close.
            isAttachment = true;
        }

        public void ShowAttachment()
        {
            // Collapsing or expanding Panel1 affects the whole left pane. BringToFront puts this
            // panel above the other panels docked there.
            lvAttachment.Visible = true;
            PdfViewControl.Instance.splitContainer1.Panel1Collapsed = false;
            isOpen = true;
            Dock = DockStyle.Fill;
            Visible = true;
            BringToFront();

            PdfViewControl.Instance.BtnAttachment.Image = Resources.attachment;
            Point loc = PdfViewControl.Instance.BtnAttachment.Location;
            // The arrow indicator sits 32 px right and 3 px below the button, e.g. a button at
            // (10, 50) puts the arrow at (42, 53).
            PdfViewControl.Instance.picArrow.Location = new Point(loc.X + 32, loc.Y + 3);
        }

        public void HideAttachment()
        {
            lvAttachment.Visible = false;
            PdfViewControl.Instance.splitContainer1.Panel1Collapsed = true;
            isOpen = false;
            Dock = DockStyle.None;
            Visible = false;
            PdfViewControl.Instance.BtnAttachment.Image = Resources.attachment_off;
        }

        /// <summary>
        /// 关闭文档时清空附件列表
        /// </summary>
        public void ClearAttachment()
        {
            lvAttachment.Items.Clear();
            titleLabel.Text = "附件";
            isAttachment = false;
            // Closing a document also closes the panel, so a stale list is never left on screen.
            HideAttachment();
        }

        /// <summary>
        /// 双击附件：选择保存位置并写出附件内容
        /// </summary>
        private void lvAttachment_DoubleClick(object sender, EventArgs e)
        {
            // A double-click on empty space raises DoubleClick with nothing selected.
            if (lvAttachment.SelectedItems.Count == 0)
            {
                return;
            }
            // MultiSelect is false, so index 0 is the only selected item.
            string name = lvAttachment.SelectedItems[0].Text;
            try
            {
                byte[] data = iTextSharpUtil.ExtractAttachments(PDFSigner.pdfReader, name);
                // A null result means nothing could be extracted, and no save dialog is offered.
                if (data == null)
                {
                    MessageBox.Show("读取附件失败!");
                    return;
                }
                SaveFileDialog dialog = new SaveFileDialog();
                // Only the last path segment of the embedded name is proposed, e.g. "docs/a.txt"
                // becomes "a.txt".
                dialog.FileName = Path.GetFileName(name);
                dialog.Filter = "*.*|*.*";
                // Cancelling the dialog writes nothing. WriteAllBytes replaces any existing file
                // at the chosen path.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    File.WriteAllBytes(dialog.FileName, data);
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("AttachmentControl.SaveAttachment", ex);
                MessageBox.Show("保存附件失败!");
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            HideAttachment();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            titlePanel = new Panel();
            titleLabel = new Label();
            btnClose = new Label();
            rightShadowPanel = new Panel();
            lvAttachment = new ListView();
            titlePanel.SuspendLayout();
            SuspendLayout();
            // 
            // titlePanel
            // 
            titlePanel.BackColor = Color.FromArgb(249, 249, 249);
            titlePanel.Controls.Add(titleLabel);
            titlePanel.Controls.Add(btnClose);
            titlePanel.Dock = DockStyle.Top;
            titlePanel.Location = new Point(0, 0);
            titlePanel.Name = "titlePanel";
            titlePanel.Size = new Size(200, 30);
            titlePanel.TabIndex = 0;
            // 
            // titleLabel
            // 
            titleLabel.Dock = DockStyle.Fill;
            titleLabel.ForeColor = Color.FromArgb(75, 75, 75);
            titleLabel.Name = "titleLabel";
            titleLabel.Padding = new Padding(8, 0, 0, 0);
            titleLabel.Text = "附件";
            titleLabel.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // btnClose
            // 
            btnClose.Cursor = Cursors.Hand;
            btnClose.Dock = DockStyle.Right;
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(24, 30);
            btnClose.Text = "×";
            btnClose.TextAlign = ContentAlignment.MiddleCenter;
            btnClose.Click += new EventHandler(btnClose_Click);
            // 
            // rightShadowPanel
            // 
            rightShadowPanel.Dock = DockStyle.Right;
            rightShadowPanel.Name = "rightShadowPanel";
            rightShadowPanel.Size = new Size(3, 300);
            rightShadowPanel.TabIndex = 1;
            // 
            // lvAttachment
            // 
            lvAttachment.BorderStyle = BorderStyle.None;
            lvAttachment.Dock = DockStyle.Fill;
            lvAttachment.FullRowSelect = true;
            lvAttachment.HeaderStyle = ColumnHeaderStyle.None;
            lvAttachment.Columns.Add("", 400, HorizontalAlignment.Left);
            lvAttachment.MultiSelect = false;
            lvAttachment.Name = "lvAttachment";
            lvAttachment.ShowItemToolTips = true;
            lvAttachment.TabIndex = 2;
            lvAttachment.View = View.Details;
            lvAttachment.DoubleClick += new EventHandler(lvAttachment_DoubleClick);
            // 
            // AttachmentControl
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            Controls.Add(lvAttachment);
            Controls.Add(titlePanel);
            Controls.Add(rightShadowPanel);
            Name = "AttachmentControl";
            Size = new Size(200, 300);
            titlePanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
