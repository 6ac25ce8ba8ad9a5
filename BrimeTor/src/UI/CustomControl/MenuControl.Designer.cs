namespace BrimeTor.UI.CustomControl
{
    partial class MenuControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        	this.menuStrip1 = new System.Windows.Forms.MenuStrip();
        	this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
        	this.openFileItem1 = new System.Windows.Forms.ToolStripMenuItem();
        	this.saveFileAsItem1 = new System.Windows.Forms.ToolStripMenuItem();
        	this.closeFileItem1 = new System.Windows.Forms.ToolStripMenuItem();
        	this.printFileItem1 = new System.Windows.Forms.ToolStripMenuItem();
        	this.exitItem1 = new System.Windows.Forms.ToolStripMenuItem();
        	this.viewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.zoomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.ActualSizeItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.FitToScreenItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.FitToPageItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.ZoomInItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.ZoomOutItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.pageNavigationItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.FirstpageMenu = new System.Windows.Forms.ToolStripMenuItem();
        	this.prePageMenu = new System.Windows.Forms.ToolStripMenuItem();
        	this.nextPageMenu = new System.Windows.Forms.ToolStripMenuItem();
        	this.lastPageMenu = new System.Windows.Forms.ToolStripMenuItem();
        	this.rotateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.rotateRightItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.rotateLeftItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.SelectModeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.arrowItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.DragItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.navigationItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.showNavigationItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.hideNavigationItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.attachmentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.attachmentItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.secendAttachmentItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.verifySignatureMenu = new System.Windows.Forms.ToolStripMenuItem();
        	this.verifySignatureAllItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.verifySignatureItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.editMenu = new System.Windows.Forms.ToolStripMenuItem();
        	this.copyItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.pasteItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.toolsMenu = new System.Windows.Forms.ToolStripMenuItem();
        	this.certChainItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.appSetupItem1 = new System.Windows.Forms.ToolStripMenuItem();
        	this.qrCodeItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.waterMarkItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.helpMenu = new System.Windows.Forms.ToolStripMenuItem();
        	this.helpDocItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.websiteItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.aboutItem1 = new System.Windows.Forms.ToolStripMenuItem();
        	this.zipDocMenu = new System.Windows.Forms.ToolStripMenuItem();
        	this.importZipDocItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.exportZipDocItem = new System.Windows.Forms.ToolStripMenuItem();
        	this.openFileItem = new System.Windows.Forms.Label();
        	this.saveFileAsItem = new System.Windows.Forms.Label();
        	this.setupItem = new System.Windows.Forms.Label();
        	this.menuStrip1.SuspendLayout();
        	this.SuspendLayout();
        	// 
        	// menuStrip1
        	// 
        	this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
        	this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.fileMenu,
			this.viewMenuItem,
			this.editMenu,
			this.toolsMenu,
			this.helpMenu,
			this.zipDocMenu});
        	this.menuStrip1.Location = new System.Drawing.Point(3, 2);
        	this.menuStrip1.Name = "menuStrip1";
        	this.menuStrip1.Size = new System.Drawing.Size(428, 25);
        	this.menuStrip1.TabIndex = 2;
        	this.menuStrip1.Text = "menuStrip1";
        	// 
        	// fileMenu
        	// 
        	this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.openFileItem1,
			this.saveFileAsItem1,
			this.closeFileItem1,
			this.printFileItem1,
			this.exitItem1});
        	this.fileMenu.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.fileMenu.Name = "fileMenu";
        	this.fileMenu.Size = new System.Drawing.Size(52, 21);
        	this.fileMenu.Text = "文件";
        	// 
        	// openFileItem1
        	// 
        	this.openFileItem1.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.openFileItem1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
        	this.openFileItem1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.openFileItem1.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.openFileItem1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.openFileItem1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.openFileItem1.Name = "openFileItem1";
        	this.openFileItem1.Size = new System.Drawing.Size(117, 28);
        	this.openFileItem1.Text = "打开";
        	this.openFileItem1.Click += new System.EventHandler(this.openFileMenuItem_Click);
        	// 
        	// saveFileAsItem1
        	// 
        	this.saveFileAsItem1.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.saveFileAsItem1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.saveFileAsItem1.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.saveFileAsItem1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.saveFileAsItem1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.saveFileAsItem1.Name = "saveFileAsItem1";
        	this.saveFileAsItem1.Size = new System.Drawing.Size(117, 28);
        	this.saveFileAsItem1.Text = "另存为...";
        	this.saveFileAsItem1.Click += new System.EventHandler(this.saveFileMenuItem_Click);
        	// 
        	// closeFileItem1
        	// 
        	this.closeFileItem1.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.closeFileItem1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.closeFileItem1.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.closeFileItem1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.closeFileItem1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.closeFileItem1.Name = "closeFileItem1";
        	this.closeFileItem1.Size = new System.Drawing.Size(117, 28);
        	this.closeFileItem1.Text = "关闭";
        	this.closeFileItem1.Click += new System.EventHandler(this.closeFileMenuItem_Click);
        	// 
        	// printFileItem1
        	// 
        	this.printFileItem1.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.printFileItem1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.printFileItem1.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.printFileItem1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.printFileItem1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.printFileItem1.Name = "printFileItem1";
        	this.printFileItem1.Size = new System.Drawing.Size(117, 28);
        	this.printFileItem1.Text = "打印...";
        	this.printFileItem1.Click += new System.EventHandler(this.printFileMenuItem_Click);
        	// 
        	// exitItem1
        	// 
        	this.exitItem1.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.exitItem1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.exitItem1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.exitItem1.Name = "exitItem1";
        	this.exitItem1.Size = new System.Drawing.Size(117, 28);
        	this.exitItem1.Text = "退出";
        	this.exitItem1.Click += new System.EventHandler(this.exitMenuItem_Click);
        	// 
        	// viewMenuItem
        	// 
        	this.viewMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.zoomMenuItem,
			this.pageNavigationItem,
			this.rotateMenuItem,
			this.SelectModeMenuItem,
			this.navigationItem,
			this.attachmentMenuItem,
			this.verifySignatureMenu});
        	this.viewMenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.viewMenuItem.Name = "viewMenuItem";
        	this.viewMenuItem.Size = new System.Drawing.Size(52, 21);
        	this.viewMenuItem.Text = "视图";
        	// 
        	// zoomMenuItem
        	// 
        	this.zoomMenuItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.zoomMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.ActualSizeItem,
			this.FitToScreenItem,
			this.FitToPageItem,
			this.ZoomInItem,
			this.ZoomOutItem});
        	this.zoomMenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.zoomMenuItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.zoomMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.zoomMenuItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.zoomMenuItem.Name = "zoomMenuItem";
        	this.zoomMenuItem.Size = new System.Drawing.Size(129, 28);
        	this.zoomMenuItem.Text = "缩放";
        	// 
        	// ActualSizeItem
        	// 
        	this.ActualSizeItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.ActualSizeItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.ActualSizeItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.ActualSizeItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.ActualSizeItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.ActualSizeItem.Name = "ActualSizeItem";
        	this.ActualSizeItem.Size = new System.Drawing.Size(130, 28);
        	this.ActualSizeItem.Text = "原始大小";
        	this.ActualSizeItem.Click += new System.EventHandler(this.ActualSizeMenuItem_Click);
        	// 
        	// FitToScreenItem
        	// 
        	this.FitToScreenItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.FitToScreenItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.FitToScreenItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.FitToScreenItem.Name = "FitToScreenItem";
        	this.FitToScreenItem.Size = new System.Drawing.Size(130, 28);
        	this.FitToScreenItem.Text = "适应屏幕";
        	this.FitToScreenItem.Click += new System.EventHandler(this.FitInpageMenuItem_Click);
        	// 
        	// FitToPageItem
        	// 
        	this.FitToPageItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.FitToPageItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.FitToPageItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.FitToPageItem.Name = "FitToPageItem";
        	this.FitToPageItem.Size = new System.Drawing.Size(130, 28);
        	this.FitToPageItem.Text = "适应页面";
        	this.FitToPageItem.Click += new System.EventHandler(this.FitpageMenuItem_Click);
        	// 
        	// ZoomInItem
        	// 
        	this.ZoomInItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.ZoomInItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.ZoomInItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.ZoomInItem.Name = "ZoomInItem";
        	this.ZoomInItem.Size = new System.Drawing.Size(130, 28);
        	this.ZoomInItem.Text = "放大";
        	this.ZoomInItem.Click += new System.EventHandler(this.ZoomInMenuItem_Click);
        	// 
        	// ZoomOutItem
        	// 
        	this.ZoomOutItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.ZoomOutItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.ZoomOutItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.ZoomOutItem.Name = "ZoomOutItem";
        	this.ZoomOutItem.Size = new System.Drawing.Size(130, 28);
        	this.ZoomOutItem.Text = "缩小";
        	this.ZoomOutItem.Click += new System.EventHandler(this.ZoomOutMenuItem_Click);
        	// 
        	// pageNavigationItem
        	// 
        	this.pageNavigationItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.pageNavigationItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.FirstpageMenu,
			this.prePageMenu,
			this.nextPageMenu,
			this.lastPageMenu});
        	this.pageNavigationItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.pageNavigationItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.pageNavigationItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.pageNavigationItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.pageNavigationItem.Name = "pageNavigationItem";
        	this.pageNavigationItem.Size = new System.Drawing.Size(129, 28);
        	this.pageNavigationItem.Text = "页面导航";
        	// 
        	// FirstpageMenu
        	// 
        	this.FirstpageMenu.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.FirstpageMenu.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.FirstpageMenu.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.FirstpageMenu.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.FirstpageMenu.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.FirstpageMenu.Name = "FirstpageMenu";
        	this.FirstpageMenu.Size = new System.Drawing.Size(129, 28);
        	this.FirstpageMenu.Text = "首页";
        	this.FirstpageMenu.Click += new System.EventHandler(this.FirstpageMenu_Click);
        	// 
        	// prePageMenu
        	// 
        	this.prePageMenu.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.prePageMenu.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.prePageMenu.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.prePageMenu.Name = "prePageMenu";
        	this.prePageMenu.Size = new System.Drawing.Size(129, 28);
        	this.prePageMenu.Text = "前一页";
        	this.prePageMenu.Click += new System.EventHandler(this.prePageMenu_Click);
        	// 
        	// nextPageMenu
        	// 
        	this.nextPageMenu.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.nextPageMenu.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.nextPageMenu.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.nextPageMenu.Name = "nextPageMenu";
        	this.nextPageMenu.Size = new System.Drawing.Size(129, 28);
        	this.nextPageMenu.Text = "下一页";
        	this.nextPageMenu.Click += new System.EventHandler(this.nextPageMenu_Click);
        	// 
        	// lastPageMenu
        	// 
        	this.lastPageMenu.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.lastPageMenu.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.lastPageMenu.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.lastPageMenu.Name = "lastPageMenu";
        	this.lastPageMenu.Size = new System.Drawing.Size(129, 28);
        	this.lastPageMenu.Text = "末页";
        	this.lastPageMenu.Click += new System.EventHandler(this.lastPageMenu_Click);
        	// 
        	// rotateMenuItem
        	// 
        	this.rotateMenuItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.rotateMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.rotateRightItem,
			this.rotateLeftItem});
        	this.rotateMenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.rotateMenuItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.rotateMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.rotateMenuItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.rotateMenuItem.Name = "rotateMenuItem";
        	this.rotateMenuItem.Size = new System.Drawing.Size(129, 28);
        	this.rotateMenuItem.Text = "旋转";
        	// 
        	// rotateRightItem
        	// 
        	this.rotateRightItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.rotateRightItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.rotateRightItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.rotateRightItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.rotateRightItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.rotateRightItem.Name = "rotateRightItem";
        	this.rotateRightItem.Size = new System.Drawing.Size(117, 28);
        	this.rotateRightItem.Text = "向右旋转";
        	this.rotateRightItem.Click += new System.EventHandler(this.rotateRightItem_Click);
        	// 
        	// rotateLeftItem
        	// 
        	this.rotateLeftItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.rotateLeftItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.rotateLeftItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.rotateLeftItem.Name = "rotateLeftItem";
        	this.rotateLeftItem.Size = new System.Drawing.Size(117, 28);
        	this.rotateLeftItem.Text = "向左旋转";
        	this.rotateLeftItem.Click += new System.EventHandler(this.rotateLeftItem_Click);
        	// 
        	// SelectModeMenuItem
        	// 
        	this.SelectModeMenuItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.SelectModeMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.arrowItem,
			this.DragItem});
        	this.SelectModeMenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.SelectModeMenuItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.SelectModeMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.SelectModeMenuItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.SelectModeMenuItem.Name = "SelectModeMenuItem";
        	this.SelectModeMenuItem.Size = new System.Drawing.Size(129, 28);
        	this.SelectModeMenuItem.Text = "选择模式";
        	// 
        	// arrowItem
        	// 
        	this.arrowItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.arrowItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.arrowItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.arrowItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.arrowItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.arrowItem.Name = "arrowItem";
        	this.arrowItem.Size = new System.Drawing.Size(105, 28);
        	this.arrowItem.Text = "箭头";
        	this.arrowItem.Click += new System.EventHandler(this.SetArrow_Click);
        	// 
        	// DragItem
        	// 
        	this.DragItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.DragItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.DragItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.DragItem.Name = "DragItem";
        	this.DragItem.Size = new System.Drawing.Size(105, 28);
        	this.DragItem.Text = "手型";
        	this.DragItem.Click += new System.EventHandler(this.SetHand_Click);
        	// 
        	// navigationItem
        	// 
        	this.navigationItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.navigationItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.showNavigationItem,
			this.hideNavigationItem});
        	this.navigationItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.navigationItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.navigationItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.navigationItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.navigationItem.Name = "navigationItem";
        	this.navigationItem.Size = new System.Drawing.Size(129, 28);
        	this.navigationItem.Text = "导航栏";
        	// 
        	// showNavigationItem
        	// 
        	this.showNavigationItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.showNavigationItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.showNavigationItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.showNavigationItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.showNavigationItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.showNavigationItem.Name = "showNavigationItem";
        	this.showNavigationItem.Size = new System.Drawing.Size(129, 28);
        	this.showNavigationItem.Text = "显示导航栏";
        	this.showNavigationItem.Click += new System.EventHandler(this.showNavigationItem_Click);
        	// 
        	// hideNavigationItem
        	// 
        	this.hideNavigationItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.hideNavigationItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.hideNavigationItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.hideNavigationItem.Name = "hideNavigationItem";
        	this.hideNavigationItem.Size = new System.Drawing.Size(129, 28);
        	this.hideNavigationItem.Text = "隐藏导航栏";
        	this.hideNavigationItem.Click += new System.EventHandler(this.hideNavigationItem_Click);
        	// 
        	// attachmentMenuItem
        	// 
        	this.attachmentMenuItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.attachmentMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.attachmentItem,
			this.secendAttachmentItem});
        	this.attachmentMenuItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.attachmentMenuItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.attachmentMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.attachmentMenuItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.attachmentMenuItem.Name = "attachmentMenuItem";
        	this.attachmentMenuItem.Size = new System.Drawing.Size(129, 28);
        	this.attachmentMenuItem.Text = "附件...";
        	// 
        	// attachmentItem
        	// 
        	this.attachmentItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.attachmentItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.attachmentItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.attachmentItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.attachmentItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.attachmentItem.Name = "attachmentItem";
        	this.attachmentItem.Size = new System.Drawing.Size(129, 28);
        	this.attachmentItem.Text = "查看附件";
        	this.attachmentItem.Click += new System.EventHandler(this.attachmentItem_Click);
        	// 
        	// secendAttachmentItem
        	// 
        	this.secendAttachmentItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.secendAttachmentItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.secendAttachmentItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.secendAttachmentItem.Name = "secendAttachmentItem";
        	this.secendAttachmentItem.Size = new System.Drawing.Size(129, 28);
        	this.secendAttachmentItem.Text = "打开附件";
        	this.secendAttachmentItem.Click += new System.EventHandler(this.OpenAttachmentItem_Click);
        	// 
        	// verifySignatureMenu
        	// 
        	this.verifySignatureMenu.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.verifySignatureMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.verifySignatureAllItem,
			this.verifySignatureItem});
        	this.verifySignatureMenu.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.verifySignatureMenu.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.verifySignatureMenu.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.verifySignatureMenu.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.verifySignatureMenu.Name = "verifySignatureMenu";
        	this.verifySignatureMenu.Size = new System.Drawing.Size(129, 28);
        	this.verifySignatureMenu.Text = "签名验证...";
        	// 
        	// verifySignatureAllItem
        	// 
        	this.verifySignatureAllItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.verifySignatureAllItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.verifySignatureAllItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.verifySignatureAllItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.verifySignatureAllItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.verifySignatureAllItem.Name = "verifySignatureAllItem";
        	this.verifySignatureAllItem.Size = new System.Drawing.Size(153, 28);
        	this.verifySignatureAllItem.Text = "验证该文档";
        	this.verifySignatureAllItem.Click += new System.EventHandler(this.VerifySignatureAll_Click);
        	// 
        	// verifySignatureItem
        	// 
        	this.verifySignatureItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.verifySignatureItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.verifySignatureItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.verifySignatureItem.Name = "verifySignatureItem";
        	this.verifySignatureItem.Size = new System.Drawing.Size(153, 28);
        	this.verifySignatureItem.Text = "验证签名";
        	this.verifySignatureItem.Click += new System.EventHandler(this.verifySignatureItem_Click);
        	// 
        	// editMenu
        	// 
        	this.editMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.copyItem,
			this.pasteItem});
        	this.editMenu.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.editMenu.Name = "editMenu";
        	this.editMenu.Size = new System.Drawing.Size(52, 21);
        	this.editMenu.Text = "编辑";
        	// 
        	// copyItem
        	// 
        	this.copyItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.copyItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.copyItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.copyItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.copyItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.copyItem.Name = "copyItem";
        	this.copyItem.Size = new System.Drawing.Size(105, 28);
        	this.copyItem.Text = "复制";
        	this.copyItem.Click += new System.EventHandler(this.copyItem_Click);
        	// 
        	// pasteItem
        	// 
        	this.pasteItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.pasteItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.pasteItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.pasteItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.pasteItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.pasteItem.Name = "pasteItem";
        	this.pasteItem.Size = new System.Drawing.Size(105, 28);
        	this.pasteItem.Text = "粘贴";
        	this.pasteItem.Click += new System.EventHandler(this.pasteItem_Click);
        	// 
        	// toolsMenu
        	// 
        	this.toolsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.certChainItem,
			this.appSetupItem1,
			this.qrCodeItem,
			this.waterMarkItem});
        	this.toolsMenu.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.toolsMenu.Name = "toolsMenu";
        	this.toolsMenu.Size = new System.Drawing.Size(52, 21);
        	this.toolsMenu.Text = "工具";
        	// 
        	// certChainItem
        	// 
        	this.certChainItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.certChainItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.certChainItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.certChainItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.certChainItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.certChainItem.Name = "certChainItem";
        	this.certChainItem.Size = new System.Drawing.Size(141, 28);
        	this.certChainItem.Text = "校验证书链";
        	this.certChainItem.Click += new System.EventHandler(this.certChainItem_Click);
        	// 
        	// appSetupItem1
        	// 
        	this.appSetupItem1.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.appSetupItem1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.appSetupItem1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.appSetupItem1.Name = "appSetupItem1";
        	this.appSetupItem1.Size = new System.Drawing.Size(141, 28);
        	this.appSetupItem1.Text = "应用设置";
        	this.appSetupItem1.Click += new System.EventHandler(this.appSetupItem_Click);
        	// 
        	// qrCodeItem
        	// 
        	this.qrCodeItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.qrCodeItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.qrCodeItem.Name = "qrCodeItem";
        	this.qrCodeItem.Size = new System.Drawing.Size(141, 28);
        	this.qrCodeItem.Text = "生成二维码";
        	this.qrCodeItem.Click += new System.EventHandler(this.qrCodeItem_Click);
        	// 
        	// waterMarkItem
        	// 
        	this.waterMarkItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.waterMarkItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.waterMarkItem.Name = "waterMarkItem";
        	this.waterMarkItem.Size = new System.Drawing.Size(141, 28);
        	this.waterMarkItem.Text = "添加水印";
        	this.waterMarkItem.Click += new System.EventHandler(this.waterMarkItem_Click);
        	// 
        	// helpMenu
        	// 
        	this.helpMenu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(243)))), ((int)(((byte)(243)))));
        	this.helpMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.helpDocItem,
			this.websiteItem,
			this.aboutItem1});
        	this.helpMenu.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.helpMenu.Name = "helpMenu";
        	this.helpMenu.Size = new System.Drawing.Size(52, 21);
        	this.helpMenu.Text = "帮助";
        	// 
        	// helpDocItem
        	// 
        	this.helpDocItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.helpDocItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.helpDocItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.helpDocItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.helpDocItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.helpDocItem.Name = "helpDocItem";
        	this.helpDocItem.Size = new System.Drawing.Size(157, 28);
        	this.helpDocItem.Text = "帮助文档";
        	this.helpDocItem.Click += new System.EventHandler(this.helpDocItem_Click);
        	// 
        	// websiteItem
        	// 
        	this.websiteItem.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.websiteItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.websiteItem.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.websiteItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.websiteItem.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.websiteItem.Name = "websiteItem";
        	this.websiteItem.Size = new System.Drawing.Size(157, 28);
        	this.websiteItem.Text = "链接";
        	this.websiteItem.Click += new System.EventHandler(this.websiteItem_Click);
        	// 
        	// aboutItem1
        	// 
        	this.aboutItem1.BackColor = System.Drawing.Color.WhiteSmoke;
        	this.aboutItem1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.aboutItem1.Image = global::BrimeTor.Properties.Resources.transparent21;
        	this.aboutItem1.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
        	this.aboutItem1.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
        	this.aboutItem1.Name = "aboutItem1";
        	this.aboutItem1.Size = new System.Drawing.Size(157, 28);
        	this.aboutItem1.Text = "关于TrustReader";
        	this.aboutItem1.Click += new System.EventHandler(this.aboutItem_Click);
        	// 
        	// zipDocMenu
        	// 
        	this.zipDocMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.importZipDocItem,
			this.exportZipDocItem});
        	this.zipDocMenu.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.zipDocMenu.Name = "zipDocMenu";
        	this.zipDocMenu.Size = new System.Drawing.Size(68, 21);
        	this.zipDocMenu.Text = "签名文档";
        	// 
        	// importZipDocItem
        	// 
        	this.importZipDocItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.importZipDocItem.Name = "importZipDocItem";
        	this.importZipDocItem.Size = new System.Drawing.Size(160, 22);
        	this.importZipDocItem.Text = "导入ZIP签名文档";
        	this.importZipDocItem.Click += new System.EventHandler(this.ImportZIPDoc_Click);
        	// 
        	// exportZipDocItem
        	// 
        	this.exportZipDocItem.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
        	this.exportZipDocItem.Name = "exportZipDocItem";
        	this.exportZipDocItem.Size = new System.Drawing.Size(160, 22);
        	this.exportZipDocItem.Text = "导出ZIP签名文档";
        	this.exportZipDocItem.Click += new System.EventHandler(this.saveAllSignDocItem_Click);
        	// 
        	// openFileItem
        	// 
        	this.openFileItem.BackColor = System.Drawing.Color.Gainsboro;
        	this.openFileItem.Dock = System.Windows.Forms.DockStyle.Bottom;
        	this.openFileItem.Location = new System.Drawing.Point(0, 26);
        	this.openFileItem.Name = "openFileItem";
        	this.openFileItem.Size = new System.Drawing.Size(1000, 1);
        	this.openFileItem.TabIndex = 32;
        	// 
        	// saveFileAsItem
        	// 
        	this.saveFileAsItem.BackColor = System.Drawing.Color.White;
        	this.saveFileAsItem.Dock = System.Windows.Forms.DockStyle.Bottom;
        	this.saveFileAsItem.Location = new System.Drawing.Point(0, 27);
        	this.saveFileAsItem.Name = "saveFileAsItem";
        	this.saveFileAsItem.Size = new System.Drawing.Size(1000, 1);
        	this.saveFileAsItem.TabIndex = 33;
        	// 
        	// setupItem
        	// 
        	this.setupItem.BackColor = System.Drawing.Color.White;
        	this.setupItem.Dock = System.Windows.Forms.DockStyle.Top;
        	this.setupItem.Location = new System.Drawing.Point(0, 0);
        	this.setupItem.Name = "setupItem";
        	this.setupItem.Size = new System.Drawing.Size(1000, 1);
        	this.setupItem.TabIndex = 34;
        	// 
        	// MenuControl
        	// 
        	this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        	this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(243)))), ((int)(((byte)(243)))));
        	this.Controls.Add(this.openFileItem);
        	this.Controls.Add(this.saveFileAsItem);
        	this.Controls.Add(this.setupItem);
        	this.Controls.Add(this.menuStrip1);
        	this.Name = "MenuControl";
        	this.Size = new System.Drawing.Size(1000, 28);
        	this.menuStrip1.ResumeLayout(false);
        	this.menuStrip1.PerformLayout();
        	this.ResumeLayout(false);
        	this.PerformLayout();

        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		private System.Windows.Forms.MenuStrip menuStrip1;
    	
    	private System.Windows.Forms.ToolStripMenuItem fileMenu;
    	private System.Windows.Forms.ToolStripMenuItem openFileItem1;
    	private System.Windows.Forms.ToolStripMenuItem saveFileAsItem1;
    	private System.Windows.Forms.ToolStripMenuItem closeFileItem1;
    	private System.Windows.Forms.ToolStripMenuItem printFileItem1;
    	private System.Windows.Forms.ToolStripMenuItem exitItem1;
    	private System.Windows.Forms.ToolStripMenuItem viewMenuItem;
    	private System.Windows.Forms.ToolStripMenuItem editMenu;
    	private System.Windows.Forms.ToolStripMenuItem toolsMenu;
    	private System.Windows.Forms.ToolStripMenuItem helpMenu;
    	private System.Windows.Forms.ToolStripMenuItem zoomMenuItem;
    	private System.Windows.Forms.ToolStripMenuItem pageNavigationItem;
    	private System.Windows.Forms.ToolStripMenuItem rotateMenuItem;
    	private System.Windows.Forms.ToolStripMenuItem SelectModeMenuItem;
    	private System.Windows.Forms.ToolStripMenuItem navigationItem;
    	private System.Windows.Forms.ToolStripMenuItem attachmentMenuItem;
    	private System.Windows.Forms.ToolStripMenuItem verifySignatureMenu;
    	private System.Windows.Forms.ToolStripMenuItem copyItem;
    	private System.Windows.Forms.ToolStripMenuItem pasteItem;
    	private System.Windows.Forms.ToolStripMenuItem certChainItem;
    	private System.Windows.Forms.ToolStripMenuItem appSetupItem1;
    	private System.Windows.Forms.ToolStripMenuItem helpDocItem;
    	private System.Windows.Forms.ToolStripMenuItem websiteItem;
    	private System.Windows.Forms.ToolStripMenuItem aboutItem1;
    	private System.Windows.Forms.ToolStripMenuItem ActualSizeItem;
    	private System.Windows.Forms.ToolStripMenuItem FitToScreenItem;
    	private System.Windows.Forms.ToolStripMenuItem FitToPageItem;
    	private System.Windows.Forms.ToolStripMenuItem ZoomInItem;
    	private System.Windows.Forms.ToolStripMenuItem ZoomOutItem;
    	private System.Windows.Forms.ToolStripMenuItem FirstpageMenu;
    	private System.Windows.Forms.ToolStripMenuItem prePageMenu;
    	private System.Windows.Forms.ToolStripMenuItem nextPageMenu;
    	private System.Windows.Forms.ToolStripMenuItem lastPageMenu;
    	private System.Windows.Forms.ToolStripMenuItem rotateRightItem;
    	private System.Windows.Forms.ToolStripMenuItem rotateLeftItem;
    	private System.Windows.Forms.ToolStripMenuItem arrowItem;
    	private System.Windows.Forms.ToolStripMenuItem DragItem;
    	private System.Windows.Forms.ToolStripMenuItem showNavigationItem;
    	private System.Windows.Forms.ToolStripMenuItem hideNavigationItem;
    	private System.Windows.Forms.ToolStripMenuItem attachmentItem;
    	private System.Windows.Forms.ToolStripMenuItem secendAttachmentItem;
    	private System.Windows.Forms.ToolStripMenuItem verifySignatureAllItem;
    	private System.Windows.Forms.ToolStripMenuItem verifySignatureItem;
    	
    	private System.Windows.Forms.Label openFileItem;
    	private System.Windows.Forms.Label saveFileAsItem;
    	private System.Windows.Forms.Label setupItem;
    	private System.Windows.Forms.ToolStripMenuItem zipDocMenu;
    	private System.Windows.Forms.ToolStripMenuItem importZipDocItem;
    	private System.Windows.Forms.ToolStripMenuItem exportZipDocItem;
    	private System.Windows.Forms.ToolStripMenuItem qrCodeItem;
    	private System.Windows.Forms.ToolStripMenuItem waterMarkItem;

    }
}
