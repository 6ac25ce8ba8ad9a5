/*
 * A toolbar user control that forwards its buttons, zoom box and page box to the shared
 * PdfViewControl.Instance, and copies that viewer's zoom level, page number and page count back
 * into its own controls. The constructor stores itself in the static Instance so other code can
 * reach it. InitView reads the page count, then the zoom, then the current page, and writes them
 * into the label, combo box and page box. Handlers that need a document first compare
 * M_OriginalFileName with the empty string. A batch handler merges several chosen PDFs into one
 * saved file and opens it.
 */
using System.Windows.Forms;
namespace BrimeTor.UI
{
	
	public partial class EnterpriseButton: System.Windows.Forms.UserControl
	{
		#region 基本设置
		/// <summary>
		/// Each constructor run overwrites this, so it points to the most recently built control
		/// and stays null until one is built.
		/// </summary>
		public static EnterpriseButton Instance { get; private set; }
		public EnterpriseButton()
		{
			InitializeComponent();

			// Replaces the designer text until InitPageCount writes the real count.
			this.labelpagenum.Text = "/ 0";
			Instance = this;
		}
		#endregion
		#region 初始化
		public void InitView()
		{
			InitPageCount();
			RefreshZooomLevel();
			RefreshPageNum();
		}
		public void SetReadingMode()
		{			
			// Hides save-as, print, btn2 and btn3.
			this.btn_saveas.Visible = false;
			this.btnprint.Visible = false;
			this.btn2.Visible = false;
			this.btn3.Visible = false;
		}
		public void SetSigningMode()
		{	
			// btn_saveas is left untouched, so it stays hidden after SetReadingMode.
			this.btnprint.Visible = true;
			this.btn2.Visible = true;
			this.btn3.Visible = true;
			
		}
		public void RefreshZooomLevel()
		{
			float level = BrimeTor.UI.PdfViewer.PdfViewControl.Instance.Current_ZoomLevel;
			// Level is a fraction of full size, so 1.5 becomes "150%" using float's default
			// formatting.
			string levelstr = (level * 100) + "%";
			this.combZoom.Text = levelstr;
		}
		public void RefreshPageNum()
		{
			int num = BrimeTor.UI.PdfViewer.PdfViewControl.Instance.Current_PageNum;
			this.tb_childPage.Text = num.ToString();
		}
		public void InitPageCount()
		{
			int count = BrimeTor.UI.PdfViewer.PdfViewControl.Instance.Current_PageCount;
			this.labelpagenum.Text = "/ " + count.ToString();
			
			// With no pages the page box shows 0; otherwise its current text is kept.
			if (count == 0)
			{
				this.tb_childPage.Text = (0).ToString();
			}

			string cs = count.ToString();
			// sxc is the gap from the label's left edge to btn_pre. For counts of four or more
			// digits with a gap under 36, btn_pre moves right 5 px per digit beyond three. With
			// the designer positions 390 and 425 (gap 35), a 4-digit count moves it to 430, and
			// the new gap of 40 stops further shifts on later calls.
			int sxc = this.btn_pre.Location.X - this.labelpagenum.Location.X;
			if (cs.Length > 3 && sxc < 36)
			{
				this.btn_pre.Location = new System.Drawing.Point(this.btn_pre.Location.X + (cs.Length - 3) * 5, this.btn_pre.Location.Y);
			}
			
		}
		#endregion
		#region 点击事件

		private void btn_open_Click(object sender, System.EventArgs e)
		{

			BrimeTor.UI.PdfViewer.PdfViewControl.Instance.SelectAndOpenFile();
			
		}
		private void btn_saveas_Click(object sender, System.EventArgs e)
		{
			if (BrimeTor.UI.PdfViewer.PdfViewControl.Instance.M_OriginalFileName == string.Empty)
			{
				System.Windows.Forms.MessageBox.Show("尚未打开文件");
				return;
			}
			BrimeTor.UI.PdfViewer.PdfViewControl.Instance.SelectAndSaveAsFile();
		}
		private void btnprint_Click(object sender, System.EventArgs e)
		{
			if (BrimeTor.UI.PdfViewer.PdfViewControl.Instance.M_OriginalFileName == string.Empty)
			{
				System.Windows.Forms.MessageBox.Show("尚未打开文件");
				return;
			}
            var print = new BrimeTor.UI.PdfViewer.PagePrint();
            print.ShowPrintWin();
		}
		private void btn_hand_Click(object sender, System.EventArgs e)
		{
			BrimeTor.UI.PdfViewer.PdfViewControl.Instance.SetHand();
		}
		private void btn_arrow_Click(object sender, System.EventArgs e)
		{
			BrimeTor.UI.PdfViewer.PdfViewControl.Instance.SetArrow();
		}
		private void btn_zoom1_Click(object sender, System.EventArgs e)
		{
			BrimeTor.UI.PdfViewer.PdfViewControl.Instance.AddZoomLevel();
			// Re-reads the level so the combo box matches the viewer after the step.
			RefreshZooomLevel();
		}
		private void btn_zoom2_Click(object sender, System.EventArgs e)
		{
			BrimeTor.UI.PdfViewer.PdfViewControl.Instance.SubZoomLevel();
			RefreshZooomLevel();
		}
		private void combZoom_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			System.Windows.Forms.ComboBox cb = (System.Windows.Forms.ComboBox)sender;
			// The item text, such as "150%", goes to the viewer unparsed.
			string perNum = cb.SelectedItem.ToString();
			BrimeTor.UI.PdfViewer.PdfViewControl.Instance.SelectedIndexChanged(perNum);
		}
		private void btn_zoomfull_Click(object sender, System.EventArgs e)
		{
			BrimeTor.UI.PdfViewer.PdfViewControl.Instance.FitToScreen();
		}
		private void btn_zoompage_Click(object sender, System.EventArgs e)
		{
			BrimeTor.UI.PdfViewer.PdfViewControl.Instance.FitToPage();
		}
		
		
		private void btnsign_Click(object sender, System.EventArgs e)
		{
			
			if (BrimeTor.UI.PdfViewer.PdfViewControl.Instance.M_OriginalFileName.Equals(""))
			{
				System.Windows.Forms.MessageBox.Show("没有打开文件");
				return;
			}
			// The network time is refreshed before the modal stamp dialog opens, and focus returns
			// to BookContainer once the dialog closes.
			BrimeTor.Util.TimeUtil.UpdateNetTime();
			BrimeTor.UI.Dialog.StampForm stamper = new BrimeTor.UI.Dialog.StampForm();
			stamper.ShowDialog();
			BrimeTor.UI.PdfViewer.BookContainer.Instance.Focus();
		}
		void BtnpreviewClick(object sender, System.EventArgs e)
		{
			BrimeTor.UI.PdfViewer.PdfViewControl.Instance.GotoPrePage();
			RefreshPageNum();
		}

		void Btnpage_nextClick(object sender, System.EventArgs e)
		{
			BrimeTor.UI.PdfViewer.PdfViewControl.Instance.GotoNextPage();
			RefreshPageNum();
		}
		void Tb_childPageKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Only Enter navigates. Text that Convert.ToInt32 rejects throws and is swallowed by
			// the empty catch, so the view stays put.
			if (e.KeyCode == System.Windows.Forms.Keys.Enter)
			{
				try
				{
					int p = System.Convert.ToInt32(tb_childPage.Text);
					BrimeTor.UI.PdfViewer.PdfViewControl.Instance.GotoPage(p);
				}
				catch { }
			}
		}
		void Btn_zoomwidthClick(object sender, System.EventArgs e)
		{
			BrimeTor.UI.PdfViewer.PdfViewControl.Instance.FitToPage();
		}

		void Btn_zoomHeightClick(object sender, System.EventArgs e)
		{
			BrimeTor.UI.PdfViewer.PdfViewControl.Instance.FitToScreen();
		}
		void Btn4Click(object sender, System.EventArgs e)
		{
			try
			{
				// Several PDFs can be picked; they are merged into one file chosen next.
				OpenFileDialog ofd = new OpenFileDialog();
				ofd.Multiselect = true;
				ofd.Title = "Open PDF Files";
				ofd.Filter = "(*.PDF)|*.PDF|All files(*.*)|*.*";
				if (ofd.ShowDialog() == DialogResult.OK)
				{
					string[] fnames = ofd.FileNames;
					System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
					// Copies the selected names into a list for MergeSignUtil.
					for (int i = 0; i < fnames.Length; i++)
					{
						list.Add(fnames[i]);
					}
					SaveFileDialog dialog = new SaveFileDialog();
					dialog.Title = "Multi-Signature";
					dialog.DefaultExt = "pdf";
					dialog.Filter = "(*.pdf) | *.pdf";
					string file = null;
					// Cancelling leaves file null and returns, but the finally block still runs.
					if (dialog.ShowDialog(this) == DialogResult.OK)
						file = dialog.FileName;

					if (file == null)
					{
						return;
					}
					BrimeTor.UI.PdfViewer.TipsBox2.Instance.ShowTipCenter("正在合并文件，请稍候");
					BrimeTor.Util.MergeSignUtil merge = new BrimeTor.Util.MergeSignUtil();
					// On success the merged file is opened at page 1. On false nothing is opened,
					// and the tip is still hidden by finally.
					if (merge.MergeSignature(list, file))
					{
						BrimeTor.UI.PdfViewer.TipsBox2.Instance.HideTip();
						BrimeTor.UI.PdfViewer.PdfViewControl.Instance.OpenFile(file, 1, "");
					}
				}
			}
			catch (LocalException exp)
			{
				BrimeTor.UI.Dialog.ExceptionBox.Show(exp);
			}
			catch (System.Exception)
			{
				// Any other exception is reported as a LocalException with code 5000.
				BrimeTor.UI.Dialog.ExceptionBox.Show(new LocalException(5000, "未知错误，请联系客服"));
			}
			finally
			{
				// Runs on every exit path, including the early return and both catches.
				BrimeTor.UI.PdfViewer.TipsBox2.Instance.HideTip();
			}
		}
		private void nullBtn_Click(object sender, System.EventArgs e)
		{
			BrimeTor.UI.PdfViewer.PdfViewControl.Instance.SelectAndOpenFile();
		}
		#endregion
	}
	
	#region Designer
	partial class EnterpriseButton
	{
		/// <summary>
		/// Disposed in Dispose when disposing is true.
		/// </summary>
		private System.ComponentModel.IContainer components=null;
		private System.Windows.Forms.Panel ui_panel;
		private System.Windows.Forms.Button btnprint;
		private System.Windows.Forms.Button btn_saveas;
		private System.Windows.Forms.Button btn3;
		private System.Windows.Forms.Button btn_open;
		private System.Windows.Forms.Button btn_zoom1;
		private System.Windows.Forms.Button btn_zoom2;
		private System.Windows.Forms.ComboBox combZoom;
		private System.Windows.Forms.Button btn2;
		private System.Windows.Forms.Button btn_next;
		private System.Windows.Forms.Button btn_pre;
		private System.Windows.Forms.Label labelpagenum;
		private System.Windows.Forms.TextBox tb_childPage;
		private System.Windows.Forms.Button btn_zoomHeight;
		private System.Windows.Forms.Button btn_zoomwidth;
		private System.Windows.Forms.Button nullBtn;
		
		/// <summary>
		/// Disposes resources used by the control.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			// Managed components are released only when called with disposing true, not from a
			// finalizer path.
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterpriseButton));
            this.ui_panel = new System.Windows.Forms.Panel();
            this.nullBtn = new System.Windows.Forms.Button();
            this.btn_zoomHeight = new System.Windows.Forms.Button();
            this.btn_zoomwidth = new System.Windows.Forms.Button();
            this.tb_childPage = new System.Windows.Forms.TextBox();
            this.btn_next = new System.Windows.Forms.Button();
            this.btn_pre = new System.Windows.Forms.Button();
            this.labelpagenum = new System.Windows.Forms.Label();
            this.btn2 = new System.Windows.Forms.Button();
            this.combZoom = new System.Windows.Forms.ComboBox();
            this.btn_zoom2 = new System.Windows.Forms.Button();
            this.btn_zoom1 = new System.Windows.Forms.Button();
            this.btn_open = new System.Windows.Forms.Button();
            this.btn3 = new System.Windows.Forms.Button();
            this.btnprint = new System.Windows.Forms.Button();
            this.btn_saveas = new System.Windows.Forms.Button();
            this.ui_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ui_panel
            // 
            this.ui_panel.BackColor = System.Drawing.SystemColors.Control;
            this.ui_panel.Controls.Add(this.nullBtn);
            this.ui_panel.Controls.Add(this.btn_zoomHeight);
            this.ui_panel.Controls.Add(this.btn_zoomwidth);
            this.ui_panel.Controls.Add(this.tb_childPage);
            this.ui_panel.Controls.Add(this.btn_next);
            this.ui_panel.Controls.Add(this.btn_pre);
            this.ui_panel.Controls.Add(this.labelpagenum);
            this.ui_panel.Controls.Add(this.btn2);
            this.ui_panel.Controls.Add(this.combZoom);
            this.ui_panel.Controls.Add(this.btn_zoom2);
            this.ui_panel.Controls.Add(this.btn_zoom1);
            this.ui_panel.Controls.Add(this.btn_open);
            this.ui_panel.Controls.Add(this.btn3);
            this.ui_panel.Controls.Add(this.btnprint);
            this.ui_panel.Controls.Add(this.btn_saveas);
            this.ui_panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ui_panel.Location = new System.Drawing.Point(0, 0);
            this.ui_panel.Name = "ui_panel";
            this.ui_panel.Size = new System.Drawing.Size(912, 56);
            this.ui_panel.TabIndex = 2;
            // 
            // nullBtn
            // 
            this.nullBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.nullBtn.Cursor = System.Windows.Forms.Cursors.Default;
            this.nullBtn.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.nullBtn.FlatAppearance.BorderSize = 0;
            this.nullBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.nullBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.nullBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nullBtn.Image = ((System.Drawing.Image)(resources.GetObject("nullBtn.Image")));
            this.nullBtn.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.nullBtn.Location = new System.Drawing.Point(4, 3);
            this.nullBtn.Name = "nullBtn";
            this.nullBtn.Size = new System.Drawing.Size(48, 50);
            this.nullBtn.TabIndex = 25;
            this.nullBtn.Text = "打开PDF";
            this.nullBtn.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.nullBtn.UseVisualStyleBackColor = true;
            this.nullBtn.Click += new System.EventHandler(this.nullBtn_Click);
            // 
            // btn_zoomHeight
            // 
            this.btn_zoomHeight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_zoomHeight.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn_zoomHeight.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btn_zoomHeight.FlatAppearance.BorderSize = 0;
            this.btn_zoomHeight.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_zoomHeight.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_zoomHeight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_zoomHeight.Image = ((System.Drawing.Image)(resources.GetObject("btn_zoomHeight.Image")));
            this.btn_zoomHeight.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_zoomHeight.Location = new System.Drawing.Point(615, 31);
            this.btn_zoomHeight.Name = "btn_zoomHeight";
            this.btn_zoomHeight.Size = new System.Drawing.Size(82, 22);
            this.btn_zoomHeight.TabIndex = 24;
            this.btn_zoomHeight.Text = "适合屏幕";
            this.btn_zoomHeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_zoomHeight.UseVisualStyleBackColor = true;
            this.btn_zoomHeight.Click += new System.EventHandler(this.Btn_zoomHeightClick);
            // 
            // btn_zoomwidth
            // 
            this.btn_zoomwidth.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_zoomwidth.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn_zoomwidth.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btn_zoomwidth.FlatAppearance.BorderSize = 0;
            this.btn_zoomwidth.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_zoomwidth.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_zoomwidth.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_zoomwidth.Image = global::BrimeTor.Properties.Resources.icon_page08;
            this.btn_zoomwidth.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_zoomwidth.Location = new System.Drawing.Point(615, 4);
            this.btn_zoomwidth.Name = "btn_zoomwidth";
            this.btn_zoomwidth.Size = new System.Drawing.Size(82, 22);
            this.btn_zoomwidth.TabIndex = 23;
            this.btn_zoomwidth.Text = "适合页面";
            this.btn_zoomwidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btn_zoomwidth.UseVisualStyleBackColor = true;
            this.btn_zoomwidth.Click += new System.EventHandler(this.Btn_zoomwidthClick);
            // 
            // tb_childPage
            // 
            this.tb_childPage.Location = new System.Drawing.Point(339, 18);
            this.tb_childPage.Name = "tb_childPage";
            this.tb_childPage.Size = new System.Drawing.Size(45, 21);
            this.tb_childPage.TabIndex = 22;
            this.tb_childPage.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Tb_childPageKeyDown);
            // 
            // btn_next
            // 
            this.btn_next.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_next.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn_next.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btn_next.FlatAppearance.BorderSize = 0;
            this.btn_next.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_next.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_next.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_next.Image = ((System.Drawing.Image)(resources.GetObject("btn_next.Image")));
            this.btn_next.Location = new System.Drawing.Point(307, 17);
            this.btn_next.Name = "btn_next";
            this.btn_next.Size = new System.Drawing.Size(22, 22);
            this.btn_next.TabIndex = 21;
            this.btn_next.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.btn_next.UseVisualStyleBackColor = true;
            this.btn_next.Click += new System.EventHandler(this.BtnpreviewClick);
            // 
            // btn_pre
            // 
            this.btn_pre.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_pre.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn_pre.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btn_pre.FlatAppearance.BorderSize = 0;
            this.btn_pre.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_pre.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_pre.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_pre.Image = ((System.Drawing.Image)(resources.GetObject("btn_pre.Image")));
            this.btn_pre.Location = new System.Drawing.Point(425, 17);
            this.btn_pre.Name = "btn_pre";
            this.btn_pre.Size = new System.Drawing.Size(22, 22);
            this.btn_pre.TabIndex = 20;
            this.btn_pre.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.btn_pre.UseVisualStyleBackColor = true;
            this.btn_pre.Click += new System.EventHandler(this.Btnpage_nextClick);
            // 
            // labelpagenum
            // 
            this.labelpagenum.AutoSize = true;
            this.labelpagenum.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelpagenum.Location = new System.Drawing.Point(390, 22);
            this.labelpagenum.Name = "labelpagenum";
            this.labelpagenum.Size = new System.Drawing.Size(35, 14);
            this.labelpagenum.TabIndex = 19;
            this.labelpagenum.Text = "/ 100";
            // 
            // btn2
            // 
            this.btn2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn2.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn2.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btn2.FlatAppearance.BorderSize = 0;
            this.btn2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn2.Image = global::BrimeTor.Properties.Resources.yz;
            this.btn2.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btn2.Location = new System.Drawing.Point(707, 1);
            this.btn2.Name = "btn2";
            this.btn2.Size = new System.Drawing.Size(50, 52);
            this.btn2.TabIndex = 17;
            this.btn2.Text = "盖章";
            this.btn2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btn2.UseVisualStyleBackColor = true;
            this.btn2.Click += new System.EventHandler(this.btnsign_Click);
            // 
            // combZoom
            // 
            this.combZoom.FormattingEnabled = true;
            this.combZoom.Items.AddRange(new object[] {
            "50%",
            "80%",
            "100%",
            "150%",
            "200%",
            "300%"});
            this.combZoom.Location = new System.Drawing.Point(499, 21);
            this.combZoom.Name = "combZoom";
            this.combZoom.Size = new System.Drawing.Size(60, 20);
            this.combZoom.TabIndex = 14;
            this.combZoom.Text = "100%";
            this.combZoom.SelectionChangeCommitted += new System.EventHandler(this.combZoom_SelectionChangeCommitted);
            // 
            // btn_zoom2
            // 
            this.btn_zoom2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_zoom2.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn_zoom2.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btn_zoom2.FlatAppearance.BorderSize = 0;
            this.btn_zoom2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_zoom2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_zoom2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_zoom2.Image = global::BrimeTor.Properties.Resources.icon_del;
            this.btn_zoom2.Location = new System.Drawing.Point(468, 19);
            this.btn_zoom2.Name = "btn_zoom2";
            this.btn_zoom2.Size = new System.Drawing.Size(24, 24);
            this.btn_zoom2.TabIndex = 13;
            this.btn_zoom2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.btn_zoom2.UseVisualStyleBackColor = true;
            this.btn_zoom2.Click += new System.EventHandler(this.btn_zoom2_Click);
            // 
            // btn_zoom1
            // 
            this.btn_zoom1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_zoom1.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn_zoom1.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btn_zoom1.FlatAppearance.BorderSize = 0;
            this.btn_zoom1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_zoom1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_zoom1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_zoom1.Image = global::BrimeTor.Properties.Resources.icon_add;
            this.btn_zoom1.Location = new System.Drawing.Point(564, 18);
            this.btn_zoom1.Name = "btn_zoom1";
            this.btn_zoom1.Size = new System.Drawing.Size(24, 24);
            this.btn_zoom1.TabIndex = 12;
            this.btn_zoom1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.btn_zoom1.UseVisualStyleBackColor = true;
            this.btn_zoom1.Click += new System.EventHandler(this.btn_zoom1_Click);
            // 
            // btn_open
            // 
            this.btn_open.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_open.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn_open.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btn_open.FlatAppearance.BorderSize = 0;
            this.btn_open.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_open.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_open.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_open.Image = ((System.Drawing.Image)(resources.GetObject("btn_open.Image")));
            this.btn_open.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btn_open.Location = new System.Drawing.Point(123, 3);
            this.btn_open.Name = "btn_open";
            this.btn_open.Size = new System.Drawing.Size(48, 50);
            this.btn_open.TabIndex = 11;
            this.btn_open.Text = "保存";
            this.btn_open.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btn_open.UseVisualStyleBackColor = true;
            this.btn_open.Click += new System.EventHandler(this.btn_arrow_Click);
            // 
            // btn3
            // 
            this.btn3.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn3.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn3.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btn3.FlatAppearance.BorderSize = 0;
            this.btn3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn3.Image = ((System.Drawing.Image)(resources.GetObject("btn3.Image")));
            this.btn3.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btn3.Location = new System.Drawing.Point(181, 2);
            this.btn3.Name = "btn3";
            this.btn3.Size = new System.Drawing.Size(48, 50);
            this.btn3.TabIndex = 10;
            this.btn3.Text = "手型";
            this.btn3.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btn3.UseVisualStyleBackColor = true;
            this.btn3.Click += new System.EventHandler(this.btn_hand_Click);
            // 
            // btnprint
            // 
            this.btnprint.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnprint.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnprint.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnprint.FlatAppearance.BorderSize = 0;
            this.btnprint.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnprint.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnprint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnprint.Image = ((System.Drawing.Image)(resources.GetObject("btnprint.Image")));
            this.btnprint.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnprint.Location = new System.Drawing.Point(246, 3);
            this.btnprint.Name = "btnprint";
            this.btnprint.Size = new System.Drawing.Size(48, 50);
            this.btnprint.TabIndex = 9;
            this.btnprint.Text = "打印";
            this.btnprint.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnprint.UseVisualStyleBackColor = true;
            this.btnprint.Click += new System.EventHandler(this.btnprint_Click);
            // 
            // btn_saveas
            // 
            this.btn_saveas.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_saveas.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn_saveas.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btn_saveas.FlatAppearance.BorderSize = 0;
            this.btn_saveas.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_saveas.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_saveas.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_saveas.Image = ((System.Drawing.Image)(resources.GetObject("btn_saveas.Image")));
            this.btn_saveas.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btn_saveas.Location = new System.Drawing.Point(58, 3);
            this.btn_saveas.Name = "btn_saveas";
            this.btn_saveas.Size = new System.Drawing.Size(51, 50);
            this.btn_saveas.TabIndex = 8;
            this.btn_saveas.Text = "另存为";
            this.btn_saveas.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btn_saveas.UseVisualStyleBackColor = true;
            this.btn_saveas.Click += new System.EventHandler(this.btn_saveas_Click);
            // 
            // EnterpriseButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ui_panel);
            this.Name = "EnterpriseButton";
            this.Size = new System.Drawing.Size(912, 57);
            this.ui_panel.ResumeLayout(false);
            this.ui_panel.PerformLayout();
            this.ResumeLayout(false);

		}
	}
	#endregion
}
