/*
 * Lays out the PDF viewer control: a full-size panel stacks a toolbar strip, hidden at start,
 * above a 56-pixel icon column and a split view whose left pane keeps its 235-pixel width on
 * resize. Picture boxes act as buttons through this class's click and hover handlers, with
 * tooltips naming their actions.
 */
namespace BrimeTor.UI.PdfViewer
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Runtime.CompilerServices;
	using System.Windows.Forms;

	public partial class PdfViewControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Docking leaves its fill child 893 − 56 = 837 by 648 − 38 = 610 pixels, matching the size
		/// set on that child.
		/// </summary>
		private System.Windows.Forms.Panel panel1;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem DBClickToolStripMenuItem;
        private SaveFileDialog saveFileDialog;
        private Button flatBtn;
        private Button openOrCloseBtn;
        private ListBox graphicListBox;
        private ToolTip toolTip1;
        /// <summary>
        /// Shows 60% at start; its choices run from 10% to 200%.
        /// </summary>
        private ComboBox zoomComboBox;
        private Panel panel2;
        private Panel panel3;
        private TextBox pageCountTextBox;
        private CustomComboBox.CustomComboBox StampTempList;
        private PictureBox lastPageBtn;
        private PictureBox nextPageBtn;
        private Panel panel4;
        private PictureBox pictureBox5;
        private Label label2;
        private Panel panel6;
        private PictureBox pictureBox7;
        private PictureBox pictureBox6;
        private PictureBox BtnVerifySign;
        private PictureBox BtnAttachment;
        private PictureBox BtnMarkBook;
        private Label LabStamperName;
        private PictureBox LockPagebtn;
        private Panel panel5;
        private Panel panel8;
        private PictureBox switchoverBtn;
        private PictureBox switchBtn;
        private PictureBox fullScreenBtn;
        private PictureBox InitSignatureBtn;
        private PictureBox SignBtn;
        private PictureBox SaveAsBtn;
        private BrimeTor.Token.EventReceiver eventReceiver1;
        private PictureBox userControlCloseBtn;
        private PictureBox rightToolBtn;
        private Label UCLabel;
        private Panel panel7;

        /// <summary>
        /// Suspends layout and begins init on the controls before setting their properties, then
        /// resumes them once all are set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PdfViewControl));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.AssPanel = new System.Windows.Forms.Panel();
            this.BtnAttachment = new System.Windows.Forms.PictureBox();
            this.BtnVerifySign = new System.Windows.Forms.PictureBox();
            this.BtnMarkBook = new System.Windows.Forms.PictureBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.LockPagebtn = new System.Windows.Forms.PictureBox();
            this.rightToolBtn = new System.Windows.Forms.PictureBox();
            this.userControlCloseBtn = new System.Windows.Forms.PictureBox();
            this.LabStamperName = new System.Windows.Forms.Label();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.UCLabel = new System.Windows.Forms.Label();
            this.panel7 = new System.Windows.Forms.Panel();
            this.switchBtn = new System.Windows.Forms.PictureBox();
            this.switchoverBtn = new System.Windows.Forms.PictureBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.SaveAsBtn = new System.Windows.Forms.PictureBox();
            this.SignBtn = new System.Windows.Forms.PictureBox();
            this.panel8 = new System.Windows.Forms.Panel();
            this.zoomComboBox = new System.Windows.Forms.ComboBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pageCountTextBox = new System.Windows.Forms.TextBox();
            this.fullScreenBtn = new System.Windows.Forms.PictureBox();
            this.nextPageBtn = new System.Windows.Forms.PictureBox();
            this.lastPageBtn = new System.Windows.Forms.PictureBox();
            this.InitSignatureBtn = new System.Windows.Forms.PictureBox();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.DBClickToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.flatBtn = new System.Windows.Forms.Button();
            this.openOrCloseBtn = new System.Windows.Forms.Button();
            this.graphicListBox = new System.Windows.Forms.ListBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.eventReceiver1 = new BrimeTor.Token.EventReceiver();
            this.StampTempList = new CustomComboBox.CustomComboBox();
            this.panel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.AssPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BtnAttachment)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BtnVerifySign)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BtnMarkBook)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LockPagebtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rightToolBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userControlCloseBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.switchBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.switchoverBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SaveAsBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SignBtn)).BeginInit();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fullScreenBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextPageBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lastPageBtn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.InitSignatureBtn)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.AssPanel);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(893, 648);
            this.panel1.TabIndex = 1;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.splitContainer1);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel5.Location = new System.Drawing.Point(56, 38);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(837, 610);
            this.panel5.TabIndex = 6;
            // 
            // splitContainer1
            // 
            this.splitContainer1.BackColor = System.Drawing.Color.FromArgb(253, 253, 253);
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.BackColor = System.Drawing.Color.White;
            this.splitContainer1.Panel2.BackColor = System.Drawing.Color.White;
            this.splitContainer1.Size = new System.Drawing.Size(837, 610);
            this.splitContainer1.SplitterDistance = 235;
            this.splitContainer1.SplitterWidth = 8;
            this.splitContainer1.TabIndex = 4;
            // 
            // AssPanel
            // 
            this.AssPanel.BackColor = System.Drawing.Color.White;
            this.AssPanel.Controls.Add(this.BtnAttachment);
            this.AssPanel.Controls.Add(this.BtnVerifySign);
            this.AssPanel.Controls.Add(this.BtnMarkBook);
            this.AssPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.AssPanel.Location = new System.Drawing.Point(0, 38);
            this.AssPanel.Name = "AssPanel";
            this.AssPanel.Size = new System.Drawing.Size(56, 610);
            this.AssPanel.TabIndex = 5;
            // 
            // BtnAttachment
            // 
            this.BtnAttachment.BackColor = System.Drawing.Color.Transparent;
            this.BtnAttachment.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BtnAttachment.Image = global::BrimeTor.Properties.Resources.attachment_off;
            this.BtnAttachment.Location = new System.Drawing.Point(8, 86);
            this.BtnAttachment.Name = "BtnAttachment";
            this.BtnAttachment.Size = new System.Drawing.Size(30, 30);
            this.BtnAttachment.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.BtnAttachment.TabIndex = 2;
            this.BtnAttachment.TabStop = false;
            this.toolTip1.SetToolTip(this.BtnAttachment, "附件");
            this.BtnAttachment.MouseDown += new System.Windows.Forms.MouseEventHandler(this.AttachMarkbtn_MouseDown);
            this.BtnAttachment.MouseEnter += new System.EventHandler(this.AttachMarkbtn_MouseEnter);
            this.BtnAttachment.MouseLeave += new System.EventHandler(this.AttachMarkbtn_MouseLeave);
            // 
            // BtnVerifySign
            // 
            this.BtnVerifySign.BackColor = System.Drawing.Color.Transparent;
            this.BtnVerifySign.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BtnVerifySign.Image = global::BrimeTor.Properties.Resources.verify_off;
            this.BtnVerifySign.Location = new System.Drawing.Point(8, 139);
            this.BtnVerifySign.Name = "BtnVerifySign";
            this.BtnVerifySign.Size = new System.Drawing.Size(30, 30);
            this.BtnVerifySign.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.BtnVerifySign.TabIndex = 1;
            this.BtnVerifySign.TabStop = false;
            this.toolTip1.SetToolTip(this.BtnVerifySign, "签章说明");
            this.BtnVerifySign.Click += new System.EventHandler(this.SignMarkbtn_Click);
            this.BtnVerifySign.MouseDown += new System.Windows.Forms.MouseEventHandler(this.SignMarkbtn_MouseDown);
            this.BtnVerifySign.MouseEnter += new System.EventHandler(this.SignMarkbtn_MouseEnter);
            this.BtnVerifySign.MouseLeave += new System.EventHandler(this.SignMarkbtn_MouseLeave);
            // 
            // BtnMarkBook
            // 
            this.BtnMarkBook.BackColor = System.Drawing.Color.Transparent;
            this.BtnMarkBook.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BtnMarkBook.Image = global::BrimeTor.Properties.Resources.bookmark_off;
            this.BtnMarkBook.Location = new System.Drawing.Point(8, 33);
            this.BtnMarkBook.Name = "BtnMarkBook";
            this.BtnMarkBook.Size = new System.Drawing.Size(30, 30);
            this.BtnMarkBook.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.BtnMarkBook.TabIndex = 0;
            this.BtnMarkBook.TabStop = false;
            this.toolTip1.SetToolTip(this.BtnMarkBook, "书签");
            this.BtnMarkBook.Click += new System.EventHandler(this.BookMarkBtn_Click);
            this.BtnMarkBook.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BookMarkbtn_MouseDown);
            this.BtnMarkBook.MouseEnter += new System.EventHandler(this.BookMarkbtn_MouseEnter);
            this.BtnMarkBook.MouseLeave += new System.EventHandler(this.BookMarkbtn_MouseLeave);
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = global::BrimeTor.Properties.Resources.TopButtonBgImage;
            this.panel2.Controls.Add(this.LockPagebtn);
            this.panel2.Controls.Add(this.StampTempList);
            this.panel2.Controls.Add(this.rightToolBtn);
            this.panel2.Controls.Add(this.userControlCloseBtn);
            this.panel2.Controls.Add(this.LabStamperName);
            this.panel2.Controls.Add(this.pictureBox7);
            this.panel2.Controls.Add(this.UCLabel);
            this.panel2.Controls.Add(this.panel7);
            this.panel2.Controls.Add(this.switchBtn);
            this.panel2.Controls.Add(this.switchoverBtn);
            this.panel2.Controls.Add(this.panel6);
            this.panel2.Controls.Add(this.pictureBox6);
            this.panel2.Controls.Add(this.pictureBox5);
            this.panel2.Controls.Add(this.SaveAsBtn);
            this.panel2.Controls.Add(this.SignBtn);
            this.panel2.Controls.Add(this.panel8);
            this.panel2.Controls.Add(this.zoomComboBox);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Controls.Add(this.fullScreenBtn);
            this.panel2.Controls.Add(this.nextPageBtn);
            this.panel2.Controls.Add(this.lastPageBtn);
            this.panel2.Controls.Add(this.InitSignatureBtn);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(893, 38);
            this.panel2.TabIndex = 0;
            this.panel2.Visible = false;
            // 
            // LockPagebtn
            // 
            this.LockPagebtn.BackColor = System.Drawing.Color.Transparent;
            this.LockPagebtn.BackgroundImage = global::BrimeTor.Properties.Resources.Lock;
            this.LockPagebtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.LockPagebtn.Location = new System.Drawing.Point(71, 8);
            this.LockPagebtn.Name = "LockPagebtn";
            this.LockPagebtn.Size = new System.Drawing.Size(24, 24);
            this.LockPagebtn.TabIndex = 0;
            this.LockPagebtn.TabStop = false;
            this.toolTip1.SetToolTip(this.LockPagebtn, "文档智能分批打印");
            this.LockPagebtn.Click += new System.EventHandler(this.LockPagebtn_Click);
            // 
            // rightToolBtn
            // 
            this.rightToolBtn.BackColor = System.Drawing.Color.Transparent;
            this.rightToolBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rightToolBtn.BackgroundImage")));
            this.rightToolBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rightToolBtn.Location = new System.Drawing.Point(780, 9);
            this.rightToolBtn.Name = "rightToolBtn";
            this.rightToolBtn.Size = new System.Drawing.Size(24, 24);
            this.rightToolBtn.TabIndex = 25;
            this.rightToolBtn.TabStop = false;
            this.toolTip1.SetToolTip(this.rightToolBtn, "");
            this.rightToolBtn.Click += new System.EventHandler(this.rightToolBtn_Click);
            // 
            // userControlCloseBtn
            // 
            this.userControlCloseBtn.BackColor = System.Drawing.Color.Transparent;
            this.userControlCloseBtn.BackgroundImage = global::BrimeTor.Properties.Resources.CloseButtonForDoc;
            this.userControlCloseBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.userControlCloseBtn.Location = new System.Drawing.Point(750, 9);
            this.userControlCloseBtn.Name = "userControlCloseBtn";
            this.userControlCloseBtn.Size = new System.Drawing.Size(24, 24);
            this.userControlCloseBtn.TabIndex = 24;
            this.userControlCloseBtn.TabStop = false;
            this.toolTip1.SetToolTip(this.userControlCloseBtn, "关闭");
            this.userControlCloseBtn.Click += new System.EventHandler(this.userControlCloseBtn_Click);
            // 
            // LabStamperName
            // 
            this.LabStamperName.BackColor = System.Drawing.Color.White;
            this.LabStamperName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LabStamperName.Cursor = System.Windows.Forms.Cursors.Hand;
            this.LabStamperName.ForeColor = System.Drawing.Color.Black;
            this.LabStamperName.Location = new System.Drawing.Point(545, 7);
            this.LabStamperName.Name = "LabStamperName";
            this.LabStamperName.Size = new System.Drawing.Size(136, 26);
            this.LabStamperName.TabIndex = 23;
            this.LabStamperName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LabStamperName.Visible = false;
            this.LabStamperName.Click += new System.EventHandler(this.StamperName_Click);
            // 
            // pictureBox7
            // 
            this.pictureBox7.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox7.Location = new System.Drawing.Point(681, 7);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(22, 26);
            this.pictureBox7.TabIndex = 22;
            this.pictureBox7.TabStop = false;
            this.pictureBox7.Visible = false;
            this.pictureBox7.Click += new System.EventHandler(this.pictureBox7_Click);
            // 
            // UCLabel
            // 
            this.UCLabel.AutoSize = true;
            this.UCLabel.BackColor = System.Drawing.Color.Transparent;
            this.UCLabel.Location = new System.Drawing.Point(480, 14);
            this.UCLabel.Name = "UCLabel";
            this.UCLabel.Size = new System.Drawing.Size(59, 12);
            this.UCLabel.TabIndex = 20;
            this.UCLabel.Text = "当前印章:";
            // 
            // panel7
            // 
            this.panel7.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel7.BackgroundImage")));
            this.panel7.Location = new System.Drawing.Point(709, 4);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(5, 31);
            this.panel7.TabIndex = 18;
            // 
            // switchBtn
            // 
            this.switchBtn.BackColor = System.Drawing.Color.Transparent;
            this.switchBtn.BackgroundImage = global::BrimeTor.Properties.Resources.SealAndTrunListOff;
            this.switchBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.switchBtn.Location = new System.Drawing.Point(720, 9);
            this.switchBtn.Name = "switchBtn";
            this.switchBtn.Size = new System.Drawing.Size(24, 24);
            this.switchBtn.TabIndex = 17;
            this.switchBtn.TabStop = false;
            this.toolTip1.SetToolTip(this.switchBtn, "印章翻页切换");
            this.switchBtn.Click += new System.EventHandler(this.switchBtn_Click);
            // 
            // switchoverBtn
            // 
            this.switchoverBtn.BackColor = System.Drawing.Color.Transparent;
            this.switchoverBtn.BackgroundImage = global::BrimeTor.Properties.Resources.SpecialSizeSealDisplayOff;
            this.switchoverBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.switchoverBtn.Location = new System.Drawing.Point(866, 8);
            this.switchoverBtn.Name = "switchoverBtn";
            this.switchoverBtn.Size = new System.Drawing.Size(24, 24);
            this.switchoverBtn.TabIndex = 16;
            this.switchoverBtn.TabStop = false;
            this.switchoverBtn.Visible = false;
            // 
            // panel6
            // 
            this.panel6.BackgroundImage = global::BrimeTor.Properties.Resources.line;
            this.panel6.Location = new System.Drawing.Point(104, 4);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(5, 31);
            this.panel6.TabIndex = 15;
            // 
            // pictureBox6
            // 
            this.pictureBox6.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox6.BackgroundImage = global::BrimeTor.Properties.Resources.back;
            this.pictureBox6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox6.Location = new System.Drawing.Point(41, 8);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(24, 24);
            this.pictureBox6.TabIndex = 14;
            this.pictureBox6.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox6, "后退");
            this.pictureBox6.Click += new System.EventHandler(this.pictureBox6_Click);
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox5.BackgroundImage = global::BrimeTor.Properties.Resources.forward;
            this.pictureBox5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox5.Location = new System.Drawing.Point(11, 8);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(24, 24);
            this.pictureBox5.TabIndex = 13;
            this.pictureBox5.TabStop = false;
            this.toolTip1.SetToolTip(this.pictureBox5, "前进");
            this.pictureBox5.Click += new System.EventHandler(this.pictureBox5_Click);
            // 
            // SaveAsBtn
            // 
            this.SaveAsBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.SaveAsBtn.Image = global::BrimeTor.Properties.Resources.saveas;
            this.SaveAsBtn.Location = new System.Drawing.Point(440, 8);
            this.SaveAsBtn.Name = "SaveAsBtn";
            this.SaveAsBtn.Size = new System.Drawing.Size(23, 24);
            this.SaveAsBtn.TabIndex = 12;
            this.SaveAsBtn.TabStop = false;
            this.toolTip1.SetToolTip(this.SaveAsBtn, "文件另存为");
            this.SaveAsBtn.Click += new System.EventHandler(this.SaveAsBtn_Click);
            // 
            // SignBtn
            // 
            this.SignBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.SignBtn.Image = global::BrimeTor.Properties.Resources.signature;
            this.SignBtn.Location = new System.Drawing.Point(411, 9);
            this.SignBtn.Name = "SignBtn";
            this.SignBtn.Size = new System.Drawing.Size(23, 24);
            this.SignBtn.TabIndex = 11;
            this.SignBtn.TabStop = false;
            this.toolTip1.SetToolTip(this.SignBtn, "录入手写签名");
            this.SignBtn.Click += new System.EventHandler(this.SignHandBtn_Click);
            // 
            // panel8
            // 
            this.panel8.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel8.BackgroundImage")));
            this.panel8.Location = new System.Drawing.Point(469, 5);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(5, 31);
            this.panel8.TabIndex = 8;
            // 
            // zoomComboBox
            // 
            this.zoomComboBox.FormattingEnabled = true;
            this.zoomComboBox.Items.AddRange(new object[] {
            "10%",
            "20%",
            "30%",
            "40%",
            "50%",
            "60%",
            "70%",
            "80%",
            "90%",
            "100%",
            "120%",
            "140%",
            "160%",
            "180%",
            "200%"});
            this.zoomComboBox.Location = new System.Drawing.Point(325, 10);
            this.zoomComboBox.Name = "zoomComboBox";
            this.zoomComboBox.Size = new System.Drawing.Size(80, 20);
            this.zoomComboBox.TabIndex = 7;
            this.zoomComboBox.Text = "60%";
            this.toolTip1.SetToolTip(this.zoomComboBox, "缩放");
            this.zoomComboBox.SelectedIndexChanged += new System.EventHandler(this.zoomComboBox_SelectedIndexChanged);
            this.zoomComboBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.zoomComboBox_KeyDown);
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = global::BrimeTor.Properties.Resources.line;
            this.panel3.Location = new System.Drawing.Point(253, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(5, 31);
            this.panel3.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(205, 13);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 12);
            this.label2.TabIndex = 5;
            this.label2.Text = "缩放";
            // 
            // panel4
            // 
            this.panel4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel4.BackgroundImage")));
            this.panel4.Controls.Add(this.pageCountTextBox);
            this.panel4.Location = new System.Drawing.Point(173, 7);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(26, 26);
            this.panel4.TabIndex = 4;
            // 
            // pageCountTextBox
            // 
            this.pageCountTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.pageCountTextBox.Location = new System.Drawing.Point(1, 6);
            this.pageCountTextBox.Name = "pageCountTextBox";
            this.pageCountTextBox.Size = new System.Drawing.Size(24, 14);
            this.pageCountTextBox.TabIndex = 5;
            this.pageCountTextBox.Text = "0";
            this.pageCountTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.pageCountTextBox.TextChanged += new System.EventHandler(this.pageCountTextBox_TextChanged);
            this.pageCountTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pageCountTextBox_TextKeyDown);
            // 
            // fullScreenBtn
            // 
            this.fullScreenBtn.BackColor = System.Drawing.Color.Transparent;
            this.fullScreenBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.fullScreenBtn.Image = global::BrimeTor.Properties.Resources.circumfluence;
            this.fullScreenBtn.Location = new System.Drawing.Point(293, 8);
            this.fullScreenBtn.Name = "fullScreenBtn";
            this.fullScreenBtn.Size = new System.Drawing.Size(23, 24);
            this.fullScreenBtn.TabIndex = 3;
            this.fullScreenBtn.TabStop = false;
            this.toolTip1.SetToolTip(this.fullScreenBtn, "全屏");
            this.fullScreenBtn.Click += new System.EventHandler(this.fullScreenBtn_Click);
            // 
            // nextPageBtn
            // 
            this.nextPageBtn.BackColor = System.Drawing.Color.Transparent;
            this.nextPageBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.nextPageBtn.Image = global::BrimeTor.Properties.Resources.next;
            this.nextPageBtn.Location = new System.Drawing.Point(264, 8);
            this.nextPageBtn.Name = "nextPageBtn";
            this.nextPageBtn.Size = new System.Drawing.Size(23, 24);
            this.nextPageBtn.TabIndex = 2;
            this.nextPageBtn.TabStop = false;
            this.toolTip1.SetToolTip(this.nextPageBtn, "下一页");
            this.nextPageBtn.Click += new System.EventHandler(this.nextPageBtn_Click);
            // 
            // lastPageBtn
            // 
            this.lastPageBtn.BackColor = System.Drawing.Color.Transparent;
            this.lastPageBtn.BackgroundImage = global::BrimeTor.Properties.Resources.last;
            this.lastPageBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lastPageBtn.Location = new System.Drawing.Point(144, 8);
            this.lastPageBtn.Name = "lastPageBtn";
            this.lastPageBtn.Size = new System.Drawing.Size(23, 24);
            this.lastPageBtn.TabIndex = 1;
            this.lastPageBtn.TabStop = false;
            this.toolTip1.SetToolTip(this.lastPageBtn, "上一页");
            this.lastPageBtn.Click += new System.EventHandler(this.PrevPageBtn_Click);
            // 
            // InitSignatureBtn
            // 
            this.InitSignatureBtn.BackColor = System.Drawing.Color.Transparent;
            this.InitSignatureBtn.BackgroundImage = global::BrimeTor.Properties.Resources.InitialsMark;
            this.InitSignatureBtn.Cursor = System.Windows.Forms.Cursors.Hand;
            this.InitSignatureBtn.Location = new System.Drawing.Point(115, 8);
            this.InitSignatureBtn.Name = "InitSignatureBtn";
            this.InitSignatureBtn.Size = new System.Drawing.Size(23, 24);
            this.InitSignatureBtn.TabIndex = 0;
            this.InitSignatureBtn.TabStop = false;
            this.toolTip1.SetToolTip(this.InitSignatureBtn, "添加签名章");
            this.InitSignatureBtn.Click += new System.EventHandler(this.InitSignatureBtn_Click);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.DBClickToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(125, 26);
            // 
            // DBClickToolStripMenuItem
            // 
            this.DBClickToolStripMenuItem.Name = "DBClickToolStripMenuItem";
            this.DBClickToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.DBClickToolStripMenuItem.Text = "";
            this.DBClickToolStripMenuItem.Click += new System.EventHandler(this.DBClickToolStripMenuItem_Click);
            // 
            // flatBtn
            // 
            this.flatBtn.Location = new System.Drawing.Point(101, 108);
            this.flatBtn.Name = "flatBtn";
            this.flatBtn.Size = new System.Drawing.Size(75, 23);
            this.flatBtn.TabIndex = 0;
            this.flatBtn.Text = "flatBtn";
            this.flatBtn.UseVisualStyleBackColor = true;
            // 
            // openOrCloseBtn
            // 
            this.openOrCloseBtn.Location = new System.Drawing.Point(151, 107);
            this.openOrCloseBtn.Name = "openOrCloseBtn";
            this.openOrCloseBtn.Size = new System.Drawing.Size(75, 23);
            this.openOrCloseBtn.TabIndex = 0;
            this.openOrCloseBtn.Text = "openOrCloseBtn";
            this.openOrCloseBtn.UseVisualStyleBackColor = true;
            // 
            // graphicListBox
            // 
            this.graphicListBox.ItemHeight = 12;
            this.graphicListBox.Location = new System.Drawing.Point(0, 0);
            this.graphicListBox.Name = "graphicListBox";
            this.graphicListBox.Size = new System.Drawing.Size(120, 88);
            this.graphicListBox.TabIndex = 0;
            // 
            // eventReceiver1
            // 
            this.eventReceiver1.Location = new System.Drawing.Point(0, 0);
            this.eventReceiver1.Name = "eventReceiver1";
            this.eventReceiver1.Size = new System.Drawing.Size(10, 10);
            this.eventReceiver1.TabIndex = 0;
            this.eventReceiver1.Visible = false;
            // 
            // StampTempList
            // 
            this.StampTempList.AllowResizeDropDown = false;
            this.StampTempList.ControlSize = new System.Drawing.Size(1, 1);
            this.StampTempList.DropDownControl = null;
            this.StampTempList.DropDownSizeMode = CustomComboBox.CustomComboBox.SizeMode.UseControlSize;
            this.StampTempList.DropSize = new System.Drawing.Size(121, 106);
            this.StampTempList.Location = new System.Drawing.Point(546, 9);
            this.StampTempList.Name = "StampTempList";
            this.StampTempList.Size = new System.Drawing.Size(157, 20);
            this.StampTempList.TabIndex = 26;
            this.StampTempList.TabStop = false;
            this.toolTip1.SetToolTip(this.StampTempList, "印章切换");
            this.StampTempList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.StampList_Click);
            // 
            // PdfViewControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.eventReceiver1);
            this.Controls.Add(this.panel1);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Name = "PdfViewControl";
            this.Size = new System.Drawing.Size(893, 648);
            this.panel1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.AssPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BtnAttachment)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BtnVerifySign)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BtnMarkBook)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LockPagebtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rightToolBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userControlCloseBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.switchBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.switchoverBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SaveAsBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SignBtn)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.fullScreenBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nextPageBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lastPageBtn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.InitSignatureBtn)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

		}
	}
}
