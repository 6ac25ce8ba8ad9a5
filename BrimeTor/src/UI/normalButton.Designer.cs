namespace BrimeTor.UI
{
    partial class normalButton
    {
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

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(normalButton));
            this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
            this.panelOpen = new System.Windows.Forms.Panel();
            this.btnOpen = new System.Windows.Forms.Button();
            this.panelSave = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.panelPrint = new System.Windows.Forms.Panel();
            this.btnPrint = new System.Windows.Forms.Button();
            this.panelJumpPage = new System.Windows.Forms.Panel();
            this.jumpPageControl = new BrimeTor.UI.CustomControl.JumpPageControl();
            this.panelRotate = new System.Windows.Forms.Panel();
            this.lblSeparator = new System.Windows.Forms.Label();
            this.btnRotateRight = new System.Windows.Forms.Button();
            this.btnRotateLeft = new System.Windows.Forms.Button();
            this.panelCursor = new System.Windows.Forms.Panel();
            this.btnHand = new System.Windows.Forms.Button();
            this.btnArrow = new System.Windows.Forms.Button();
            this.panelZoom = new System.Windows.Forms.Panel();
            this.zoomPageControl = new BrimeTor.UI.CustomControl.ZoomPageControl();
            this.panelView = new System.Windows.Forms.Panel();
            this.btnFitScreen = new System.Windows.Forms.Button();
            this.btnFitPage = new System.Windows.Forms.Button();
            this.panelStampMode = new System.Windows.Forms.Panel();
            this.stampModeControl = new BrimeTor.UI.CustomControl.StampModeControl();
            this.panelMark = new System.Windows.Forms.Panel();
            this.btnQRCode = new System.Windows.Forms.Button();
            this.btnWaterMask = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.tableLayoutPanelMain.SuspendLayout();
            this.panelOpen.SuspendLayout();
            this.panelSave.SuspendLayout();
            this.panelPrint.SuspendLayout();
            this.panelJumpPage.SuspendLayout();
            this.panelRotate.SuspendLayout();
            this.panelCursor.SuspendLayout();
            this.panelZoom.SuspendLayout();
            this.panelView.SuspendLayout();
            this.panelStampMode.SuspendLayout();
            this.panelMark.SuspendLayout();
            this.SuspendLayout();
            //
            // tableLayoutPanelMain
            //
            this.tableLayoutPanelMain.ColumnCount = 11;
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelMain.Controls.Add(this.panelOpen, 0, 0);
            this.tableLayoutPanelMain.Controls.Add(this.panelSave, 1, 0);
            this.tableLayoutPanelMain.Controls.Add(this.panelPrint, 2, 0);
            this.tableLayoutPanelMain.Controls.Add(this.panelJumpPage, 3, 0);
            this.tableLayoutPanelMain.Controls.Add(this.panelRotate, 4, 0);
            this.tableLayoutPanelMain.Controls.Add(this.panelCursor, 5, 0);
            this.tableLayoutPanelMain.Controls.Add(this.panelZoom, 6, 0);
            this.tableLayoutPanelMain.Controls.Add(this.panelView, 7, 0);
            this.tableLayoutPanelMain.Controls.Add(this.panelStampMode, 8, 0);
            this.tableLayoutPanelMain.Controls.Add(this.panelMark, 9, 0);
            this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanelMain.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
            this.tableLayoutPanelMain.RowCount = 1;
            this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanelMain.Size = new System.Drawing.Size(1200, 50);
            this.tableLayoutPanelMain.TabIndex = 0;
            //
            // panelOpen
            //
            this.panelOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.panelOpen.Controls.Add(this.btnOpen);
            this.panelOpen.Location = new System.Drawing.Point(2, 2);
            this.panelOpen.Margin = new System.Windows.Forms.Padding(2);
            this.panelOpen.Name = "panelOpen";
            this.panelOpen.Size = new System.Drawing.Size(40, 46);
            this.panelOpen.TabIndex = 0;
            //
            // btnOpen
            //
            this.btnOpen.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnOpen.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOpen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnOpen.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnOpen.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnOpen.FlatAppearance.BorderSize = 0;
            this.btnOpen.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOpen.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpen.Image = ((System.Drawing.Image)(resources.GetObject("p57hFJrw9i.Image")));
            this.btnOpen.Location = new System.Drawing.Point(4, 8);
            this.btnOpen.Margin = new System.Windows.Forms.Padding(2);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(30, 30);
            this.btnOpen.TabIndex = 32;
            this.btnOpen.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnOpen, "打开文档");
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnOpen_MouseDown);
            this.btnOpen.MouseEnter += new System.EventHandler(this.btnOpen_MouseEnter);
            this.btnOpen.MouseLeave += new System.EventHandler(this.btnOpen_MouseLeave);
            //
            // panelSave
            //
            this.panelSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.panelSave.Controls.Add(this.btnSave);
            this.panelSave.Location = new System.Drawing.Point(46, 2);
            this.panelSave.Margin = new System.Windows.Forms.Padding(2);
            this.panelSave.Name = "panelSave";
            this.panelSave.Size = new System.Drawing.Size(40, 46);
            this.panelSave.TabIndex = 1;
            //
            // btnSave
            //
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(243)))), ((int)(((byte)(243)))));
            this.btnSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnSave.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSave.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("gIDhw2JQIn.Image")));
            this.btnSave.Location = new System.Drawing.Point(4, 8);
            this.btnSave.Margin = new System.Windows.Forms.Padding(2);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(30, 30);
            this.btnSave.TabIndex = 33;
            this.btnSave.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnSave, "保存文档");
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnSave_MouseDown);
            this.btnSave.MouseEnter += new System.EventHandler(this.btnSave_MouseEnter);
            this.btnSave.MouseLeave += new System.EventHandler(this.btnSave_MouseLeave);
            //
            // panelPrint
            //
            this.panelPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.panelPrint.Controls.Add(this.btnPrint);
            this.panelPrint.Location = new System.Drawing.Point(90, 2);
            this.panelPrint.Margin = new System.Windows.Forms.Padding(2);
            this.panelPrint.Name = "panelPrint";
            this.panelPrint.Size = new System.Drawing.Size(40, 46);
            this.panelPrint.TabIndex = 2;
            //
            // btnPrint
            //
            this.btnPrint.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnPrint.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnPrint.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnPrint.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnPrint.FlatAppearance.BorderSize = 0;
            this.btnPrint.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnPrint.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("RV2hbL567C.Image")));
            this.btnPrint.Location = new System.Drawing.Point(4, 8);
            this.btnPrint.Margin = new System.Windows.Forms.Padding(2);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(30, 30);
            this.btnPrint.TabIndex = 34;
            this.btnPrint.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnPrint, "打印");
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnPrint_MouseDown);
            this.btnPrint.MouseEnter += new System.EventHandler(this.btnPrint_MouseEnter);
            this.btnPrint.MouseLeave += new System.EventHandler(this.btnPrint_MouseLeave);
            //
            // panelJumpPage
            //
            this.panelJumpPage.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelJumpPage.Controls.Add(this.jumpPageControl);
            this.panelJumpPage.Location = new System.Drawing.Point(134, 2);
            this.panelJumpPage.Margin = new System.Windows.Forms.Padding(2);
            this.panelJumpPage.Name = "panelJumpPage";
            this.panelJumpPage.Size = new System.Drawing.Size(180, 45);
            this.panelJumpPage.TabIndex = 10;
            //
            // jumpPageControl
            //
            this.jumpPageControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jumpPageControl.Location = new System.Drawing.Point(0, 0);
            this.jumpPageControl.Name = "jumpPageControl";
            this.jumpPageControl.Size = new System.Drawing.Size(180, 45);
            this.jumpPageControl.TabIndex = 16;
            //
            // panelRotate
            //
            this.panelRotate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.panelRotate.Controls.Add(this.lblSeparator);
            this.panelRotate.Controls.Add(this.btnRotateRight);
            this.panelRotate.Controls.Add(this.btnRotateLeft);
            this.panelRotate.Location = new System.Drawing.Point(318, 2);
            this.panelRotate.Margin = new System.Windows.Forms.Padding(2);
            this.panelRotate.Name = "panelRotate";
            this.panelRotate.Size = new System.Drawing.Size(90, 46);
            this.panelRotate.TabIndex = 11;
            //
            // lblSeparator
            //
            this.lblSeparator.BackColor = System.Drawing.Color.LightGray;
            this.lblSeparator.Location = new System.Drawing.Point(84, 2);
            this.lblSeparator.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSeparator.Name = "lblSeparator";
            this.lblSeparator.Size = new System.Drawing.Size(1, 40);
            this.lblSeparator.TabIndex = 36;
            //
            // btnRotateRight
            //
            this.btnRotateRight.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom;
            this.btnRotateRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnRotateRight.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnRotateRight.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnRotateRight.FlatAppearance.BorderSize = 0;
            this.btnRotateRight.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnRotateRight.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnRotateRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRotateRight.Image = ((System.Drawing.Image)(resources.GetObject("C31hTISPER.Image")));
            this.btnRotateRight.Location = new System.Drawing.Point(46, 8);
            this.btnRotateRight.Margin = new System.Windows.Forms.Padding(2);
            this.btnRotateRight.Name = "btnRotateRight";
            this.btnRotateRight.Size = new System.Drawing.Size(30, 32);
            this.btnRotateRight.TabIndex = 31;
            this.btnRotateRight.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnRotateRight, "翻转");
            this.btnRotateRight.UseVisualStyleBackColor = true;
            this.btnRotateRight.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnRotateRight_MouseDown);
            this.btnRotateRight.MouseEnter += new System.EventHandler(this.btnRotateRight_MouseEnter);
            this.btnRotateRight.MouseLeave += new System.EventHandler(this.btnRotateRight_MouseLeave);
            //
            // btnRotateLeft
            //
            this.btnRotateLeft.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom;
            this.btnRotateLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnRotateLeft.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnRotateLeft.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnRotateLeft.FlatAppearance.BorderSize = 0;
            this.btnRotateLeft.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnRotateLeft.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnRotateLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRotateLeft.Image = ((System.Drawing.Image)(resources.GetObject("iuUhq4ctki.Image")));
            this.btnRotateLeft.Location = new System.Drawing.Point(8, 8);
            this.btnRotateLeft.Margin = new System.Windows.Forms.Padding(2);
            this.btnRotateLeft.Name = "btnRotateLeft";
            this.btnRotateLeft.Size = new System.Drawing.Size(30, 32);
            this.btnRotateLeft.TabIndex = 30;
            this.btnRotateLeft.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnRotateLeft, "旋转");
            this.btnRotateLeft.UseVisualStyleBackColor = true;
            this.btnRotateLeft.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnRotateLeft_MouseDown);
            this.btnRotateLeft.MouseEnter += new System.EventHandler(this.btnRotateLeft_MouseEnter);
            this.btnRotateLeft.MouseLeave += new System.EventHandler(this.btnRotateLeft_MouseLeave);
            //
            // panelCursor
            //
            this.panelCursor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.panelCursor.Controls.Add(this.btnHand);
            this.panelCursor.Controls.Add(this.btnArrow);
            this.panelCursor.Location = new System.Drawing.Point(412, 2);
            this.panelCursor.Margin = new System.Windows.Forms.Padding(2);
            this.panelCursor.Name = "panelCursor";
            this.panelCursor.Size = new System.Drawing.Size(70, 46);
            this.panelCursor.TabIndex = 12;
            //
            // btnHand
            //
            this.btnHand.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnHand.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnHand.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnHand.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnHand.FlatAppearance.BorderSize = 0;
            this.btnHand.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnHand.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnHand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHand.Image = ((System.Drawing.Image)(resources.GetObject("Pckh6JCnq7.Image")));
            this.btnHand.Location = new System.Drawing.Point(38, 8);
            this.btnHand.Margin = new System.Windows.Forms.Padding(2);
            this.btnHand.Name = "btnHand";
            this.btnHand.Size = new System.Drawing.Size(30, 30);
            this.btnHand.TabIndex = 33;
            this.btnHand.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnHand, "手掌工具");
            this.btnHand.UseVisualStyleBackColor = true;
            this.btnHand.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnHand_MouseDown);
            this.btnHand.MouseEnter += new System.EventHandler(this.btnHand_MouseEnter);
            this.btnHand.MouseLeave += new System.EventHandler(this.btnHand_MouseLeave);
            //
            // btnArrow
            //
            this.btnArrow.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnArrow.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnArrow.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnArrow.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnArrow.FlatAppearance.BorderSize = 0;
            this.btnArrow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnArrow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnArrow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnArrow.Image = ((System.Drawing.Image)(resources.GetObject("TSsh4roLbr.Image")));
            this.btnArrow.Location = new System.Drawing.Point(2, 8);
            this.btnArrow.Margin = new System.Windows.Forms.Padding(2);
            this.btnArrow.Name = "btnArrow";
            this.btnArrow.Size = new System.Drawing.Size(30, 30);
            this.btnArrow.TabIndex = 32;
            this.btnArrow.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnArrow, "箭头");
            this.btnArrow.UseVisualStyleBackColor = true;
            this.btnArrow.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnArrow_MouseDown);
            this.btnArrow.MouseEnter += new System.EventHandler(this.btnArrow_MouseEnter);
            this.btnArrow.MouseLeave += new System.EventHandler(this.btnArrow_MouseLeave);
            //
            // panelZoom
            //
            this.panelZoom.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelZoom.Controls.Add(this.zoomPageControl);
            this.panelZoom.Location = new System.Drawing.Point(486, 2);
            this.panelZoom.Margin = new System.Windows.Forms.Padding(2);
            this.panelZoom.Name = "panelZoom";
            this.panelZoom.Size = new System.Drawing.Size(172, 45);
            this.panelZoom.TabIndex = 13;
            //
            // zoomPageControl
            //
            this.zoomPageControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zoomPageControl.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.zoomPageControl.Location = new System.Drawing.Point(0, 0);
            this.zoomPageControl.Margin = new System.Windows.Forms.Padding(2);
            this.zoomPageControl.Name = "zoomPageControl";
            this.zoomPageControl.Size = new System.Drawing.Size(172, 45);
            this.zoomPageControl.TabIndex = 0;
            //
            // panelView
            //
            this.panelView.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.panelView.Controls.Add(this.btnFitScreen);
            this.panelView.Controls.Add(this.btnFitPage);
            this.panelView.Location = new System.Drawing.Point(662, 2);
            this.panelView.Margin = new System.Windows.Forms.Padding(2);
            this.panelView.Name = "panelView";
            this.panelView.Size = new System.Drawing.Size(74, 46);
            this.panelView.TabIndex = 14;
            //
            // btnFitScreen
            //
            this.btnFitScreen.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnFitScreen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnFitScreen.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnFitScreen.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnFitScreen.FlatAppearance.BorderSize = 0;
            this.btnFitScreen.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnFitScreen.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnFitScreen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFitScreen.Image = ((System.Drawing.Image)(resources.GetObject("kwMhhad1Ya.Image")));
            this.btnFitScreen.Location = new System.Drawing.Point(38, 8);
            this.btnFitScreen.Margin = new System.Windows.Forms.Padding(2);
            this.btnFitScreen.Name = "btnFitScreen";
            this.btnFitScreen.Size = new System.Drawing.Size(30, 30);
            this.btnFitScreen.TabIndex = 32;
            this.btnFitScreen.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnFitScreen, "高清视图");
            this.btnFitScreen.UseVisualStyleBackColor = true;
            this.btnFitScreen.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnFitScreen_MouseDown);
            this.btnFitScreen.MouseEnter += new System.EventHandler(this.btnFitScreen_MouseEnter);
            this.btnFitScreen.MouseLeave += new System.EventHandler(this.btnFitScreen_MouseLeave);
            //
            // btnFitPage
            //
            this.btnFitPage.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnFitPage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnFitPage.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnFitPage.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnFitPage.FlatAppearance.BorderSize = 0;
            this.btnFitPage.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnFitPage.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnFitPage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnFitPage.Image = ((System.Drawing.Image)(resources.GetObject("eMvhSCUwWi.Image")));
            this.btnFitPage.Location = new System.Drawing.Point(4, 8);
            this.btnFitPage.Margin = new System.Windows.Forms.Padding(2);
            this.btnFitPage.Name = "btnFitPage";
            this.btnFitPage.Size = new System.Drawing.Size(30, 30);
            this.btnFitPage.TabIndex = 31;
            this.btnFitPage.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnFitPage, "页宽模式");
            this.btnFitPage.UseVisualStyleBackColor = true;
            this.btnFitPage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnFitPage_MouseDown);
            this.btnFitPage.MouseEnter += new System.EventHandler(this.btnFitPage_MouseEnter);
            this.btnFitPage.MouseLeave += new System.EventHandler(this.btnFitPage_MouseLeave);
            //
            // panelStampMode
            //
            this.panelStampMode.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.panelStampMode.Controls.Add(this.stampModeControl);
            this.panelStampMode.Location = new System.Drawing.Point(740, 2);
            this.panelStampMode.Margin = new System.Windows.Forms.Padding(2);
            this.panelStampMode.Name = "panelStampMode";
            this.panelStampMode.Size = new System.Drawing.Size(60, 46);
            this.panelStampMode.TabIndex = 15;
            //
            // stampModeControl
            //
            this.stampModeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stampModeControl.Location = new System.Drawing.Point(0, 0);
            this.stampModeControl.Name = "stampModeControl";
            this.stampModeControl.Size = new System.Drawing.Size(60, 46);
            this.stampModeControl.TabIndex = 0;
            this.toolTip.SetToolTip(this.stampModeControl, "标准模式");
            //
            // panelMark
            //
            this.panelMark.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.panelMark.Controls.Add(this.btnQRCode);
            this.panelMark.Controls.Add(this.btnWaterMask);
            this.panelMark.Location = new System.Drawing.Point(804, 2);
            this.panelMark.Margin = new System.Windows.Forms.Padding(2);
            this.panelMark.Name = "panelMark";
            this.panelMark.Size = new System.Drawing.Size(72, 46);
            this.panelMark.TabIndex = 16;
            //
            // btnQRCode
            //
            this.btnQRCode.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnQRCode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnQRCode.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnQRCode.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnQRCode.FlatAppearance.BorderSize = 0;
            this.btnQRCode.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnQRCode.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnQRCode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnQRCode.Image = global::BrimeTor.Properties.Resources.qrcode_red;
            this.btnQRCode.Location = new System.Drawing.Point(37, 8);
            this.btnQRCode.Margin = new System.Windows.Forms.Padding(2);
            this.btnQRCode.Name = "btnQRCode";
            this.btnQRCode.Size = new System.Drawing.Size(30, 30);
            this.btnQRCode.TabIndex = 32;
            this.btnQRCode.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnQRCode, "添加二维码");
            this.btnQRCode.UseVisualStyleBackColor = true;
            this.btnQRCode.Click += new System.EventHandler(this.btnQRCode_Click);
            this.btnQRCode.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnQRCode_MouseDown);
            this.btnQRCode.MouseEnter += new System.EventHandler(this.btnQRCode_MouseEnter);
            this.btnQRCode.MouseLeave += new System.EventHandler(this.btnQRCode_MouseLeave);
            //
            // btnWaterMask
            //
            this.btnWaterMask.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnWaterMask.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnWaterMask.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnWaterMask.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnWaterMask.FlatAppearance.BorderSize = 0;
            this.btnWaterMask.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnWaterMask.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnWaterMask.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnWaterMask.Image = global::BrimeTor.Properties.Resources.watermask_red;
            this.btnWaterMask.Location = new System.Drawing.Point(3, 8);
            this.btnWaterMask.Margin = new System.Windows.Forms.Padding(2);
            this.btnWaterMask.Name = "btnWaterMask";
            this.btnWaterMask.Size = new System.Drawing.Size(30, 30);
            this.btnWaterMask.TabIndex = 31;
            this.btnWaterMask.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnWaterMask, "添加水印");
            this.btnWaterMask.UseVisualStyleBackColor = true;
            this.btnWaterMask.Click += new System.EventHandler(this.btnWaterMask_Click);
            this.btnWaterMask.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnWaterMask_MouseDown);
            this.btnWaterMask.MouseEnter += new System.EventHandler(this.btnWaterMask_MouseEnter);
            this.btnWaterMask.MouseLeave += new System.EventHandler(this.btnWaterMask_MouseLeave);
            //
            // normalButton
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanelMain);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "normalButton";
            this.Size = new System.Drawing.Size(1200, 50);
            this.tableLayoutPanelMain.ResumeLayout(false);
            this.panelOpen.ResumeLayout(false);
            this.panelSave.ResumeLayout(false);
            this.panelPrint.ResumeLayout(false);
            this.panelJumpPage.ResumeLayout(false);
            this.panelRotate.ResumeLayout(false);
            this.panelCursor.ResumeLayout(false);
            this.panelZoom.ResumeLayout(false);
            this.panelView.ResumeLayout(false);
            this.panelStampMode.ResumeLayout(false);
            this.panelMark.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
        private System.Windows.Forms.Panel panelOpen;
        private System.Windows.Forms.Panel panelSave;
        private System.Windows.Forms.Panel panelPrint;
        private System.Windows.Forms.Panel panelStampMode;
        private System.Windows.Forms.Panel panelView;
        private System.Windows.Forms.Panel panelZoom;
        private System.Windows.Forms.Panel panelCursor;
        private System.Windows.Forms.Panel panelRotate;
        private System.Windows.Forms.Panel panelJumpPage;
        private System.Windows.Forms.Panel panelMark;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button btnRotateRight;
        private System.Windows.Forms.Button btnRotateLeft;
        private System.Windows.Forms.Button btnHand;
        private System.Windows.Forms.Button btnArrow;
        private System.Windows.Forms.Button btnFitScreen;
        private System.Windows.Forms.Button btnFitPage;
        private BrimeTor.UI.CustomControl.TabTitleControl tabTitleControl;
        private BrimeTor.UI.CustomControl.StampModeControl stampModeControl;
        private System.Windows.Forms.Label lblSeparator;
        private BrimeTor.UI.CustomControl.JumpPageControl jumpPageControl;
        private BrimeTor.UI.CustomControl.ZoomPageControl zoomPageControl;
        private System.Windows.Forms.Button btnQRCode;
        private System.Windows.Forms.Button btnWaterMask;
        private System.Windows.Forms.ToolTip toolTip;

    }
}
