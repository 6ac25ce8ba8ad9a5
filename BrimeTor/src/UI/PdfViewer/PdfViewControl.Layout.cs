using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrimeTor.Token;
using BrimeTor.UI.ImageProduct;

namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// The pieces the other parts call but no file of this control held: building the controls,
    /// the open sequence steps, the worker completions and the toolbar actions.
    /// </summary>
    public partial class PdfViewControl : UserControl
    {
        /// <summary>
        /// Open dialog filter. Files that are not PDF are converted to PDF after they are chosen.
        /// </summary>
        private const string PDF_FILTER = "文件类型(*.pdf;*.jpg,*.jpeg,*.gif,*.png,*.bmp,*.doc,*.docx,*.xls,*.xlsx,*.ppt,*.pptx)|*.pdf;*.jpg;*.jpeg;*.gif;*.png;*.bmp;*.doc;*.docx;*.xls;*.xlsx;*.ppt;*.pptx|所有文件(*.*)|*.*";

        /// <summary>
        /// Builds the viewer: the left strip (bookmark, attachment and verify buttons), the split
        /// panel (side panels left, pages right) and the control's own toolbar, which stays hidden
        /// because the hosting form brings its own. Ends with AssemblyUI.
        /// </summary>
        private void InitializeUI()
        {
            this.components = new Container();
            this.toolTip1 = new ToolTip(this.components);
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.AssPanel = new Panel();
            this.splitContainer1 = new SplitContainer();
            this.BtnMarkBook = new PictureBox();
            this.BtnAttachment = new PictureBox();
            this.BtnVerifySign = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.pictureBox2 = new PictureBox();
            this.pictureBox3 = new PictureBox();
            this.pictureBox4 = new PictureBox();
            this.pictureBox5 = new PictureBox();
            this.pictureBox6 = new PictureBox();
            this.pictureBox7 = new PictureBox();
            this.pictureBox8 = new PictureBox();
            this.textBox1 = new TextBox();
            this.label2 = new Label();
            this.comboBox1 = new ComboBox();
            this.button1 = new Button();
            this.button2 = new Button();
            this.LabStamperName = new Label();
            this.listBox1 = new ListBox();
            this.customComboBox1 = new CustomComboBox.CustomComboBox();
            this.SuspendLayout();

            // left strip
            this.AssPanel.BackColor = Color.White;
            this.AssPanel.Dock = DockStyle.Left;
            this.AssPanel.Name = "AssPanel";
            this.AssPanel.Size = new Size(56, 610);
            AddStripButton(this.BtnMarkBook, "BtnMarkBook", 33, "书签");
            AddStripButton(this.BtnAttachment, "BtnAttachment", 86, "附件");
            AddStripButton(this.BtnVerifySign, "BtnVerifySign", 139, "签章说明");
            this.BtnMarkBook.MouseDown += new MouseEventHandler(BtnMarkBook_MouseDown);
            this.BtnMarkBook.MouseHover += new EventHandler(BtnMarkBook_MouseHover);
            this.BtnMarkBook.MouseLeave += new EventHandler(BtnMarkBook_MouseLeave);
            this.BtnAttachment.MouseDown += new MouseEventHandler(BtnAttachment_MouseDown);
            this.BtnAttachment.MouseUp += new MouseEventHandler(BtnAttachment_MouseUp);
            this.BtnAttachment.MouseHover += new EventHandler(BtnAttachment_MouseHover);
            this.BtnAttachment.MouseLeave += new EventHandler(BtnAttachment_MouseLeave);
            this.BtnVerifySign.MouseDown += new MouseEventHandler(BtnVerifySign_MouseDown);
            this.BtnVerifySign.MouseUp += new MouseEventHandler(BtnVerifySign_MouseUp);
            this.BtnVerifySign.MouseHover += new EventHandler(BtnVerifySign_MouseHover);
            this.BtnVerifySign.MouseLeave += new EventHandler(BtnVerifySign_MouseLeave);
            this.BtnAttachment.Image = global::BrimeTor.Properties.Resources.attachment_off;
            this.picArrow.Click += new EventHandler(picArrow_Click);

            // side panels (bookmarks, verify, attachments add themselves to Panel1) and pages
            this.splitContainer1.BackColor = Color.FromArgb(253, 253, 253);
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel1;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.BackColor = Color.White;
            this.splitContainer1.Panel2.BackColor = Color.White;
            this.splitContainer1.Size = new Size(837, 610);
            this.splitContainer1.SplitterDistance = 296;
            this.splitContainer1.SplitterWidth = 8;

            // toolbar: open, close, save | previous, next, first, last, page box | zoom, fit | stamp
            this.panel2.Dock = DockStyle.Top;
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(893, 38);
            this.panel2.Visible = false;
            int x = 8;
            x = AddToolButton(this.pictureBox1, "pictureBox1", x, "打开", new EventHandler(tsbOpen_Click));
            x = AddToolButton(this.pictureBox2, "pictureBox2", x, "关闭", new EventHandler(tsbClose_Click));
            x = AddToolButton(this.pictureBox3, "pictureBox3", x, "另存为", new EventHandler(tsbFileSaveAs_Click));
            x = AddToolButton(this.pictureBox4, "pictureBox4", x + 8, "上一页", new EventHandler(OnSecondAction));
            x = AddToolButton(this.pictureBox5, "pictureBox5", x, "下一页", new EventHandler(OnThirdAction));
            x = AddToolButton(this.pictureBox6, "pictureBox6", x, "首页", new EventHandler(OnFirstAction));
            x = AddToolButton(this.pictureBox7, "pictureBox7", x, "末页", new EventHandler(OnFourthAction));
            this.textBox1.Location = new Point(x, 9);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(36, 21);
            this.textBox1.KeyDown += new KeyEventHandler(PageNumberBox_KeyDown);
            this.label2.AutoSize = true;
            this.label2.BackColor = Color.Transparent;
            this.label2.Location = new Point(x + 44, 13);
            this.label2.Name = "label2";
            this.label2.Text = "缩放";
            this.comboBox1.Items.AddRange(new object[] { "10%", "25%", "50%", "75%", "100%", "125%", "150%", "200%", "300%" });
            this.comboBox1.Location = new Point(x + 76, 8);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(64, 20);
            this.comboBox1.Text = "100%";
            this.comboBox1.KeyDown += new KeyEventHandler(tscbZoom_KeyDown);
            this.comboBox1.SelectedIndexChanged += new EventHandler(tscbZoom_SelectedIndexChanged);
            this.comboBox1.SelectionChangeCommitted += new EventHandler(OnZoomSelected);
            x += 148;
            x = AddToolTextButton(this.button1, "button1", x, "适合宽度", new EventHandler(FitToPageButton_Click));
            x = AddToolTextButton(this.button2, "button2", x, "适合页面", new EventHandler(FitToScreenButton_Click));
            this.customComboBox1.Location = new Point(x + 8, 8);
            this.customComboBox1.Name = "customComboBox1";
            this.customComboBox1.Size = new Size(160, 20);
            this.toolTip1.SetToolTip(this.customComboBox1, "印章切换");
            this.LabStamperName.BorderStyle = BorderStyle.FixedSingle;
            this.LabStamperName.Cursor = Cursors.Hand;
            this.LabStamperName.Location = new Point(x + 176, 7);
            this.LabStamperName.Name = "LabStamperName";
            this.LabStamperName.Size = new Size(136, 26);
            this.LabStamperName.TextAlign = ContentAlignment.MiddleLeft;
            this.LabStamperName.Visible = false;
            this.LabStamperName.Click += new EventHandler(OnStamperNameClick);
            AddToolButton(this.pictureBox8, "pictureBox8", x + 316, "盖章", new EventHandler(toolStripLabel6_Click));
            this.pictureBox1.BackgroundImage = global::BrimeTor.Properties.Resources.openfile_nav;
            this.pictureBox8.Image = global::BrimeTor.Properties.Resources.stamp;
            this.listBox1.Name = "listBox1";
            this.panel2.Controls.AddRange(new Control[] { this.textBox1, this.label2, this.comboBox1, this.customComboBox1, this.LabStamperName });

            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(893, 648);
            this.panel1.Controls.Add(this.splitContainer1);
            this.panel1.Controls.Add(this.AssPanel);
            this.panel1.Controls.Add(this.panel2);

            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.panel1);
            this.Name = "PdfViewControl";
            this.Size = new Size(893, 648);
            this.ResumeLayout(false);

            AssemblyUI();
        }

        private void AddStripButton(PictureBox button, string name, int top, string tip)
        {
            button.BackColor = Color.Transparent;
            button.Cursor = Cursors.Hand;
            button.Location = new Point(8, top);
            button.Name = name;
            button.Size = new Size(30, 30);
            button.SizeMode = PictureBoxSizeMode.CenterImage;
            button.TabStop = false;
            this.toolTip1.SetToolTip(button, tip);
            this.AssPanel.Controls.Add(button);
        }

        private int AddToolButton(PictureBox button, string name, int left, string tip, EventHandler click)
        {
            button.BackColor = Color.Transparent;
            button.BackgroundImageLayout = ImageLayout.Center;
            button.Cursor = Cursors.Hand;
            button.Location = new Point(left, 7);
            button.Name = name;
            button.Size = new Size(24, 24);
            button.SizeMode = PictureBoxSizeMode.CenterImage;
            button.TabStop = false;
            button.Click += click;
            this.toolTip1.SetToolTip(button, tip);
            this.panel2.Controls.Add(button);
            return left + 30;
        }

        private int AddToolTextButton(Button button, string name, int left, string text, EventHandler click)
        {
            button.Location = new Point(left, 7);
            button.Name = name;
            button.Size = new Size(64, 24);
            button.Text = text;
            button.Click += click;
            this.panel2.Controls.Add(button);
            return left + 68;
        }

        private void OnZoomSelected(object sender, EventArgs e)
        {
            SelectedIndexChanged(comboBox1.SelectedItem.ToString());
        }

        private void OnStamperNameClick(object sender, EventArgs e)
        {
            ShowStamperListControl();
        }

        /// <summary>
        /// Puts the side panels in their closed state once they exist: no bookmarks yet, the right
        /// strip shows the shadow button and hides the arrow.
        /// </summary>
        private void Init()
        {
            Bookmarks.Instance.InitBookmarks(false);
            SetPicRightVisible(true);
        }

        /// <summary>
        /// Refreshes the page count, page number or zoom shown by the toolbars, on the UI thread.
        /// The property setters call it, also while no toolbar exists yet, so failures are only
        /// logged.
        /// </summary>
        private void InvokeUpdate(string type)
        {
            string zoomText;
            switch (type)
            {
                case "UpdatePageCount":
                    zoomText = "页面缩放";
                    break;
                case "UpdatePageText":
                    zoomText = "宽屏缩放";
                    break;
                case "UpdateZoomText":
                    zoomText = "适合宽度";
                    break;
                default:
                    return;
            }
            try
            {
                if (this.InvokeRequired && this.IsHandleCreated)
                {
                    this.Invoke(new Action<string>(DisplayCurrentZoom), zoomText);
                }
                else
                {
                    DisplayCurrentZoom(zoomText);
                }
            }
            catch (Exception ex)
            {
                SystemLogger.DebugLog("InvokeUpdate " + type + ": " + ex.Message);
            }
        }

        /// <summary>
        /// Opens a PDF file from a path: checks it is free, asks for its password when it has one,
        /// and opens it at page 1. False when it was not opened.
        /// </summary>
        private bool OpenSpecifyFile(string filepath)
        {
            return Open(filepath);
        }

        /// <summary>
        /// Builds the outline of the open document and fills the bookmark panel from it.
        /// </summary>
        private void CreateCatalog()
        {
            if (!PDFRenderer.BuildTocXmlDocument(""))
            {
                PDFRenderer.ReBuildXmlDocument();
            }
            Bookmarks.Instance.InitBookmarks(false);
        }

        /// <summary>
        /// Brings the current page into view.
        /// </summary>
        private void DisplayPage()
        {
            GotoPage(Current_PageNum);
        }

        /// <summary>
        /// The synchronous open's counterpart of the sign worker: reads the signature boxes and
        /// verifies the signatures, then shows them (SignVerify also ends the open). The signer's
        /// reader is loaded first when the open path has not done so (OpenFileSynchronous).
        /// </summary>
        private void FinishPageRender()
        {
            if (!BrimeTor.Signer.PDFSigner.IsReady())
            {
                BrimeTor.Signer.PDFSigner.InitPdfReader();
            }
            AddTwoStampAsync();
            VerifyPDF();
            SignVerify();
        }

        /// <summary>
        /// Runs on the UI thread once the previous document's workers are idle: starts the sign and
        /// verify workers for the document just opened.
        /// </summary>
        private void LoadStamperAfter(object sender, EventArgs e)
        {
            StartSignVerify();
        }

        /// <summary>
        /// Sign worker finished (posted to the UI thread): show the signatures.
        /// </summary>
        private void Registry_Invoke(object sender, EventArgs e)
        {
            SignVerify();
        }

        /// <summary>
        /// Verify worker, on its own thread: creates the page views of the document.
        /// </summary>
        private void LoadVerifyData()
        {
            CreatePageView();
        }

        /// <summary>
        /// Verify worker finished (posted to the UI thread): lays out and shows the pages.
        /// </summary>
        private void Worker_Verify_DWork(object sender, EventArgs e)
        {
            LoadPage();
            CreateCatalog();
            DisplayPage();
        }

        /// <summary>
        /// The signer's reader was reloaded after a reopen (posted to the UI thread): brings the
        /// signature boxes and the verify panel up to date with the file.
        /// </summary>
        private void POST(object sender, EventArgs e)
        {
            VerifySignData();
        }

        /// <summary>
        /// Fills the stamp drop-down with the stamps of the current token.
        /// </summary>
        private void LoadSignerStamps()
        {
            if (CurrentTokenInfo == null)
            {
                return;
            }
            listBox1.Items.Clear();
            foreach (OBVAVANStamp stamp in CurrentTokenInfo.Values)
            {
                listBox1.Items.Add(stamp);
            }
        }

        private void ZoomInFunction()
        {
            AddZoomLevel();
        }

        /// <summary>First page.</summary>
        private void DoFirstAction()
        {
            GotoPage(1);
        }

        /// <summary>Previous page.</summary>
        private void DoSecondAction()
        {
            GotoPrePage();
        }

        /// <summary>Next page.</summary>
        private void DoThirdAction()
        {
            GotoNextPage();
        }

        /// <summary>Last page.</summary>
        private void DoFourthAction()
        {
            GotoPage(Current_PageCount);
        }
    }
}
