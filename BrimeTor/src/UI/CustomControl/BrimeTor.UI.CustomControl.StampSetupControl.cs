/*
 * Shows and edits the settings of one stamp: its name, which of three signing-type panels is
 * visible, size presets, width and height in millimetres, rotation, and a switch back to the
 * stamp's default size. RefreshStampInfo binds a stamp object and fills the fields. After that,
 * the text box, size and rotation handlers write user edits straight into that same stamp, and a
 * rotation change also refreshes the preview and list controls when they are visible. The type
 * panels follow UserInfo.SignMode through RefreshView. A static instance and a static stamp box
 * let other code reach the panel and trigger signing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using BrimeTor.Util;
using BrimeTor.Token;
using BrimeTor.UI.Dialog;

namespace BrimeTor.UI.CustomControl {
	/// <summary>
	/// 图章设置显示界面
	/// </summary>
	public class StampSetupControl : UserControl {
		/// <summary>
		/// 当前显示的图章设置面板
		/// </summary>
		static private StampSetupControl instance;

		/// <summary>
		/// 单次签章图章类型面板
		/// </summary>
		private StampTypeControl stampType_SignOnce;
		/// <summary>
		/// 多次签章图章类型面板
		/// </summary>
		private StampTypeControl stampType_SignMany;
		/// <summary>
		/// 页面签章图章类型面板
		/// </summary>
		private StampTypeControl stampType_SignPage;
		/// <summary>
		/// 当前签章类型的缓存
		/// </summary>
		private string bufSignMode;
		/// <summary>
		/// 当前显示图章的图章对象
		/// </summary>
		private OBVAVANStamp stamp;
		/// <summary>
		/// 图章设置面板对象
		/// </summary>
		static private StampBoxControl stampBox;
		/// <summary>
		/// 大小设置
		/// </summary>
		private string[] sizes = new string[] { "170*100", "200*100", "200*130", "200*150", "100*100" };

		/// <summary>
		/// Designer-created controls; components owns the name tooltip.
		/// </summary>
		private IContainer components;
		private Panel pa_Info;
		private SplitContainer sc_Setup;
		private Label lb_SizeType;
		private Label lb_StampSize;
		private Label lb_Rota;
		private TextBox tx_stampheight;
		private TextBox tx_stampWidth;
		private ComboBox cb_Size;
		private ComboBox cb_RotaDegree;
		private Label lb_HeightUnit;
		private Label lb_WidthUnit;
		private Panel pa_StampName;
		private Label lb_StampName;
		private Panel pl_StampType;
		private Label lb_LineTop;
		private Label lb_LineBottom;
		private Label ll_StampInitParam;
		private CheckBox cbUseRealHigh;
		private Label lb_RealSize;
		private Label lb_DegreeUnit;
		private PictureBox pb_SizeLink;
		private ToolTip tp_StampName;

		/// <summary>
		/// The three type panels are built before InitializeComponent and InitView because InitView
		/// places them into pl_StampType, which InitializeComponent creates. Only this overload
		/// attaches the control to the PDF viewer, draws the edge shadows and becomes Instance.
		/// </summary>
		public StampSetupControl() {
			stampType_SignOnce = new StampTypeControl();
			stampType_SignMany = new StampTypeControl();
			stampType_SignPage = new StampTypeControl();
			InitializeComponent();
			PdfViewer.PdfViewControl.Instance.Controls.Add(this);
			InitView();
			InitOther();
			instance = this;
		}

		/// <summary>
		/// Builds a detached panel: it is not added to the viewer, gets no shadow edges and leaves
		/// Instance unchanged; hideTop hides the name strip.
		/// </summary>
		public StampSetupControl(bool hideTop) {
			stampType_SignOnce = new StampTypeControl();
			stampType_SignMany = new StampTypeControl();
			stampType_SignPage = new StampTypeControl();
			InitializeComponent();
			InitView();
			if (hideTop) {
				SetNameVisible(false);
			}
		}

		/// <summary>
		/// Returns the last panel built with the parameterless constructor, or null before one
		/// exists.
		/// </summary>
		public static StampSetupControl Instance {
			get {
				return instance;
			}
		}


		/// <summary>
		/// Places the three type panels side by side at x = 0, 108 and 216, picks the visible one
		/// from the current sign mode, then hooks the lost-focus handlers; any exception is
		/// swallowed, so the steps after a failure are skipped.
		/// </summary>
		public void InitView() {
			try {
				this.Visible = true;
				stampType_SignOnce.SetStampSetup(this);
				stampType_SignMany.SetStampSetup(this);
				stampType_SignPage.SetStampSetup(this);
				pl_StampType.Controls.Add(stampType_SignOnce);
				stampType_SignOnce.Location = new Point(0, 0);
				pl_StampType.Controls.Add(stampType_SignMany);
				stampType_SignMany.Location = new Point(108, 0);
				pl_StampType.Controls.Add(stampType_SignPage);
				stampType_SignPage.Location = new Point(216, 0);
				// For SignOnce the type is passed directly; every other mode goes through the
				// parameterless overload, which maps it or falls back to single signing.
				if (UserInfo.SignMode == UserInfo.SignModeEnum.SignOnce) {
					RefreshView(OBVAVANStamp.StampTypeEnum.StampType_SignatureOnce);
				} else {
					RefreshView();
				}
				ExtendCustomMethod();
			} catch {
			}
		}

	

		/// <summary>
		/// Docks a 3-pixel shadow image on the left and bottom edges of pa_Info and a Gainsboro
		/// line along its top.
		/// </summary>
		private void InitOther() {
			try {
				PictureBox shadowLeft = new PictureBox();
				PictureBox shadowBottom = new PictureBox();
				shadowLeft.Image = Properties.Resources.shadow_l;
				shadowBottom.Image = Properties.Resources.shadow_l;
				shadowLeft.Size = new Size(3, 200);
				shadowBottom.Size = new Size(200, 3);
				pa_Info.Controls.Add(shadowLeft);
				pa_Info.Controls.Add(shadowBottom);
				shadowLeft.Dock = DockStyle.Left;
				shadowBottom.Dock = DockStyle.Bottom;

				Label lineLeft = new Label();
				lineLeft.Size = new Size(200, 3);
				lineLeft.BackColor = Color.Gainsboro;
				Label lineRight = new Label();
				lineRight.Size = new Size(3, 200);
				lineRight.BackColor = Color.Gainsboro;
				
				pa_Info.Controls.Add(lineLeft);
				lineLeft.Dock = DockStyle.Top;
				lineRight.Dock = DockStyle.Right;

			} catch {
			}
		}


		/// <summary>
		/// 注册文字框事件
		/// </summary>
		private void ExtendCustomMethod() {
			//文字框失去焦点激活方法
			try {
				// The width box's LostFocus goes to StampHeight_LostFocus and the height box's to
				// StampWidth_LostFocus; each handler appends "mm" to the box it is wired to.
				tx_stampWidth.LostFocus += new EventHandler(StampHeight_LostFocus);
				tx_stampheight.LostFocus += new EventHandler(StampWidth_LostFocus);
			} catch {
			}
		}

		/// <summary>
		/// 失去焦点方法
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void StampWidth_LostFocus(object sender, EventArgs e) {
			// Appending "mm" fires TextChanged, where "100mm" is read as 100 again, so the stamp
			// keeps the height typed and a later edit such as "120mm" is taken.
			if (!tx_stampheight.Text.Contains("mm")) {
				tx_stampheight.Text = tx_stampheight.Text + "mm";
			}
		}

		/// <summary>
		/// 失去焦点方法
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void StampHeight_LostFocus(object sender, EventArgs e) {
			// Appends the unit once; text already holding "mm" is left alone.
			if (!tx_stampWidth.Text.Contains("mm")) {
				tx_stampWidth.Text = tx_stampWidth.Text + "mm";
			}
		}

		/// <summary>
		/// 刷新当前显示的设置面板
		/// </summary>
		public void RefreshView(string stampType) {
			// The requested type is cached before the switch, even when it matches none of the
			// cases.
			bufSignMode = stampType;
			try {
				// Exactly one of the three panels is made visible; an unknown type falls to
				// default and leaves all panels as they were.
				switch (stampType) {
					case OBVAVANStamp.StampTypeEnum.StampType_SignatureOnce:
						stampType_SignOnce.SetStampType(OBVAVANStamp.StampTypeEnum.StampType_SignatureOnce, Visibility.Visible);
						stampType_SignMany.SetStampType(OBVAVANStamp.StampTypeEnum.StampType_SignatureMany, Visibility.Hidden);
						stampType_SignPage.SetStampType(OBVAVANStamp.StampTypeEnum.StampType_SignatureYmz, Visibility.Hidden);
						break;
					case OBVAVANStamp.StampTypeEnum.StampType_SignatureMany:
						stampType_SignOnce.SetStampType(OBVAVANStamp.StampTypeEnum.StampType_SignatureOnce, Visibility.Hidden);
						stampType_SignMany.SetStampType(OBVAVANStamp.StampTypeEnum.StampType_SignatureMany, Visibility.Visible);
						stampType_SignPage.SetStampType(OBVAVANStamp.StampTypeEnum.StampType_SignatureYmz, Visibility.Hidden);
						break;
					case OBVAVANStamp.StampTypeEnum.StampType_SignatureYmz:
						stampType_SignOnce.SetStampType(OBVAVANStamp.StampTypeEnum.StampType_SignatureOnce, Visibility.Hidden);
						stampType_SignMany.SetStampType(OBVAVANStamp.StampTypeEnum.StampType_SignatureMany, Visibility.Hidden);
						stampType_SignPage.SetStampType(OBVAVANStamp.StampTypeEnum.StampType_SignatureYmz, Visibility.Visible);
						break;
					default:
						break;
				}
			} catch {
			}
		}

		/// <summary>
		/// 刷新当前显示的设置面板
		/// </summary>
		public void RefreshView() {
			// Maps the global sign mode to a stamp type; any mode other than the three known ones
			// falls back to single signing.
			string mode = "";
			if (UserInfo.SignMode == UserInfo.SignModeEnum.SignOnce) {
				mode = OBVAVANStamp.StampTypeEnum.StampType_SignatureOnce;
			} else if (UserInfo.SignMode == UserInfo.SignModeEnum.SignMany) {
				mode = OBVAVANStamp.StampTypeEnum.StampType_SignatureMany;
			} else if (UserInfo.SignMode == UserInfo.SignModeEnum.SignPageSeal) {
				mode = OBVAVANStamp.StampTypeEnum.StampType_SignatureYmz;
			} else {
				mode = OBVAVANStamp.StampTypeEnum.StampType_SignatureOnce;
			}
			RefreshView(mode);
		}

		public void SetNameVisible(bool bVisible) {
			pa_StampName.Visible = bVisible;
		}

		/// <summary>
		/// 刷新设置界面信息
		/// </summary>
		/// <param name="stamp"></param>
		public void RefreshStampInfo(OBVAVANStamp stamp) {
			// The stamp is stored before the boxes are filled, so the TextChanged handlers that
			// fire when the text changes write the rounded values into this new stamp and mark the
			// size choice as custom.
			try {
				this.stamp = stamp;
				lb_StampName.Text = stamp.Name;
				cb_RotaDegree.Text = stamp.RotaDegree.ToString();
				// Sizes are rounded to whole millimetres with Math.Round's default to-even rule:
				// 169.6 becomes 170 and 99.5 becomes 100, while 98.5 becomes 98.
				int width = (int)Math.Round((double)stamp.Width);
				int height = (int)Math.Round((double)stamp.Height);
				int dWidth = (int)Math.Round((double)this.stamp.DefaultWidth);
				int dHeight = (int)Math.Round((double)this.stamp.DefaultHeight);
				tx_stampWidth.Text = width.ToString();
				tx_stampheight.Text = height.ToString();
				// Shows the default size as width*height plus the unit, for example 170*100mm.
				StringBuilder sb = new StringBuilder();
				sb.Append(dWidth.ToString());
				sb.Append("*");
				sb.Append(dHeight.ToString());
				sb.Append("mm");
				ll_StampInitParam.Text = sb.ToString();
			} catch {
			}
		}

		/// <summary>
		/// Shared by every instance; SignStamp does nothing until this has been called.
		/// </summary>
		public static void SetStampBoxControl(StampBoxControl stampBox) {
			StampSetupControl.stampBox = stampBox;
		}

		public static void SignStamp() {
			if (stampBox == null) {
				return;
			}
			stampBox.SignStamp();
		}


		/// <summary>
		/// 设置显示图章的尺寸大小
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void sizeChanged(object sender, EventArgs e) {
			ComboBox cb = (ComboBox)sender;
			// sizes is read by the combo's selected index, so its order must match cb_Size's
			// items. Choosing "200*130" splits on '*' to width 200 and height 130, fills both
			// boxes (whose TextChanged handlers also set the stamp) and then assigns the stamp
			// directly.
			string size = sizes[cb.SelectedIndex];
			if (size != null) {
				String[] sarr = size.Split(new char[] { '*' });
				int width = int.Parse(sarr[0]);
				int height = int.Parse(sarr[1]);
				tx_stampWidth.Text = width.ToString();
				tx_stampheight.Text = height.ToString();
				stamp.Width = width;
				stamp.Height = height;
			}
		}

		/// <summary>
		/// 设置图章旋转角度
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void rotaChanged(object sender, EventArgs e) {
			// Parses the chosen item (0, 90, 180 or 270) into the stamp's rotation and pushes the
			// changed stamp to the preview and list controls only when they are visible; parse
			// errors or a missing stamp are swallowed.
			try {
				ComboBox cb = (ComboBox)sender;
				string cs = cb.SelectedItem.ToString();
				int rot;
				rot = Int32.Parse(cs);

				stamp.RotaDegree = rot;
				if (StampPreviewControl.Instance.Visible) {
					StampPreviewControl.Instance.RefreshView(stamp);
				}
				if (StampListControl.Instance.Visible) {
					StampListControl.Instance.RotaStampBox(stamp);
				}
			} catch {
			}
		}

		/// <summary>
		/// 隐藏显示
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void pl_right_Click(object sender, EventArgs e) {
			// Only hides the panel; the bound stamp and field values are kept.
			this.Visible = false;
		}

		private void textBox1_TextChanged(object sender, EventArgs e) {
			TextBox tb = (TextBox)sender;
			try {
				if (!string.IsNullOrEmpty(tb.Text)) {
					// Only whole numbers, with or without the "mm" the box gets when it loses
					// focus, update the stamp; any other text is ignored by the empty catch and
					// leaves the width unchanged.
					int width = Int32.Parse(tb.Text.Replace("mm", ""));
					this.stamp.Width = width;
					//修改尺寸选择框为自定义尺寸
					cb_Size.Text = "自定义尺寸";
				}
			} catch {
			}
		}

		private void textBox2_TextChanged(object sender, EventArgs e) {
			TextBox tb = (TextBox)sender;
			try {
				if (!string.IsNullOrEmpty(tb.Text)) {
					// Mirrors the width handler: "120mm" or "120" sets height 120, and unparsable
					// text leaves the stamp's height unchanged.
					int height = Int32.Parse(tb.Text.Replace("mm", ""));
					this.stamp.Height = height;
					//修改尺寸选择框为自定义尺寸
					cb_Size.Text = "自定义尺寸";
				}
			} catch {
			}
		}


		/// <summary>
		/// When checked, copies the stamp's rounded default size into both boxes. Their TextChanged
		/// handlers update the stamp and set the custom-size label, so the original-size label is
		/// assigned afterwards to be the text that remains. Unchecking only clears the combo text
		/// and keeps the current size.
		/// </summary>
		private void cbUseRealHigh_CheckedChanged(object sender, EventArgs e) {
			CheckBox cbUseRealHigh = (CheckBox)sender;
			if (cbUseRealHigh.Checked) {
				int dWidth = (int)Math.Round((double)this.stamp.DefaultWidth);
				int dHeight = (int)Math.Round((double)this.stamp.DefaultHeight);
				tx_stampWidth.Text = dWidth.ToString();
				tx_stampheight.Text = dHeight.ToString();
				//修改尺寸选择框为原始尺寸
				cb_Size.Text = "原始尺寸";
			} else {
				cb_Size.Text = "";
			}
		}

		/// <summary>
		/// 鼠标进入名称标签显示名称
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void lb_name_MouseHover(object sender, EventArgs e) {
			// Shows the stamp name in a tooltip anchored to the name label.
			tp_StampName.Show(lb_StampName.Text, lb_StampName);
		}

		/// <summary>
		/// Disposes components, and with it the name tooltip, before the base control.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout. The size and rotation combos react through SelectionChangeCommitted,
		/// which fires only on a user choice, so setting their Text from code never runs
		/// sizeChanged or rotaChanged. The size items must stay in the same order as the sizes
		/// field.
		/// </summary>
		private void InitializeComponent() {
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(StampSetupControl));
			this.pa_Info = new Panel();
			this.sc_Setup = new SplitContainer();
			this.pl_StampType = new Panel();
			this.lb_LineBottom = new Label();
			this.lb_LineTop = new Label();
			this.pb_SizeLink = new PictureBox();
			this.lb_DegreeUnit = new Label();
			this.lb_RealSize = new Label();
			this.cbUseRealHigh = new CheckBox();
			this.ll_StampInitParam = new Label();
			this.lb_HeightUnit = new Label();
			this.lb_WidthUnit = new Label();
			this.cb_RotaDegree = new ComboBox();
			this.tx_stampheight = new TextBox();
			this.tx_stampWidth = new TextBox();
			this.cb_Size = new ComboBox();
			this.lb_Rota = new Label();
			this.lb_StampSize = new Label();
			this.lb_SizeType = new Label();
			this.pa_StampName = new Panel();
			this.lb_StampName = new Label();
			this.tp_StampName = new ToolTip(this.components);
			this.pa_Info.SuspendLayout();
			this.sc_Setup.Panel1.SuspendLayout();
			this.sc_Setup.Panel2.SuspendLayout();
			this.sc_Setup.SuspendLayout();
			this.pl_StampType.SuspendLayout();
			((ISupportInitialize)(this.pb_SizeLink)).BeginInit();
			this.pa_StampName.SuspendLayout();
			this.SuspendLayout();
			// 
			// pa_Info
			// 
			this.pa_Info.Controls.Add(this.sc_Setup);
			this.pa_Info.Controls.Add(this.pa_StampName);
			this.pa_Info.Dock = DockStyle.Fill;
			this.pa_Info.Location = new Point(0, 0);
			this.pa_Info.Name = "pa_Info";
			this.pa_Info.Size = new Size(330, 340);
			this.pa_Info.TabIndex = 0;
			// 
			// sc_Setup
			// 
			this.sc_Setup.BackColor = Color.White;
			this.sc_Setup.Dock = DockStyle.Fill;
			this.sc_Setup.IsSplitterFixed = true;
			this.sc_Setup.Location = new Point(0, 40);
			this.sc_Setup.Name = "sc_Setup";
			this.sc_Setup.Orientation = Orientation.Horizontal;
			// 
			// sc_Setup.Panel1
			// 
			this.sc_Setup.Panel1.Controls.Add(this.pl_StampType);
			// 
			// sc_Setup.Panel2
			// 
			this.sc_Setup.Panel2.Controls.Add(this.pb_SizeLink);
			this.sc_Setup.Panel2.Controls.Add(this.lb_DegreeUnit);
			this.sc_Setup.Panel2.Controls.Add(this.lb_RealSize);
			this.sc_Setup.Panel2.Controls.Add(this.cbUseRealHigh);
			this.sc_Setup.Panel2.Controls.Add(this.ll_StampInitParam);
			this.sc_Setup.Panel2.Controls.Add(this.lb_HeightUnit);
			this.sc_Setup.Panel2.Controls.Add(this.lb_WidthUnit);
			this.sc_Setup.Panel2.Controls.Add(this.cb_RotaDegree);
			this.sc_Setup.Panel2.Controls.Add(this.tx_stampheight);
			this.sc_Setup.Panel2.Controls.Add(this.tx_stampWidth);
			this.sc_Setup.Panel2.Controls.Add(this.cb_Size);
			this.sc_Setup.Panel2.Controls.Add(this.lb_Rota);
			this.sc_Setup.Panel2.Controls.Add(this.lb_StampSize);
			this.sc_Setup.Panel2.Controls.Add(this.lb_SizeType);
			this.sc_Setup.Size = new Size(330, 300);
			this.sc_Setup.SplitterDistance = 110;
			this.sc_Setup.SplitterWidth = 1;
			this.sc_Setup.TabIndex = 1;
			// 
			// pl_StampType
			// 
			this.pl_StampType.Controls.Add(this.lb_LineBottom);
			this.pl_StampType.Controls.Add(this.lb_LineTop);
			this.pl_StampType.Location = new Point(2, 0);
			this.pl_StampType.Name = "pl_StampType";
			this.pl_StampType.Size = new Size(324, 110);
			this.pl_StampType.TabIndex = 0;
			// 
			// lb_LineBottom
			// 
			this.lb_LineBottom.BackColor = Color.FromArgb(215, 219, 221);
			this.lb_LineBottom.Dock = DockStyle.Bottom;
			this.lb_LineBottom.Location = new Point(0, 108);
			this.lb_LineBottom.Name = "lb_LineBottom";
			this.lb_LineBottom.Size = new Size(324, 2);
			this.lb_LineBottom.TabIndex = 38;
			// 
			// lb_LineTop
			// 
			this.lb_LineTop.BackColor = Color.LightGray;
			this.lb_LineTop.Dock = DockStyle.Top;
			this.lb_LineTop.Location = new Point(0, 0);
			this.lb_LineTop.Name = "lb_LineTop";
			this.lb_LineTop.Size = new Size(324, 2);
			this.lb_LineTop.TabIndex = 37;
			// 
			// pb_SizeLink
			// 
			this.pb_SizeLink.Image = ((Image)(resources.GetObject("pb_SizeLink.Image")));
			this.pb_SizeLink.Location = new Point(201, 86);
			this.pb_SizeLink.Name = "pb_SizeLink";
			this.pb_SizeLink.Size = new Size(15, 15);
			this.pb_SizeLink.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pb_SizeLink.TabIndex = 17;
			this.pb_SizeLink.TabStop = false;
			// 
			// lb_DegreeUnit
			// 
			this.lb_DegreeUnit.AutoSize = true;
			this.lb_DegreeUnit.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.lb_DegreeUnit.Location = new Point(180, 128);
			this.lb_DegreeUnit.Name = "lb_DegreeUnit";
			this.lb_DegreeUnit.Size = new Size(20, 17);
			this.lb_DegreeUnit.TabIndex = 16;
			this.lb_DegreeUnit.Text = "度";
			// 
			// lb_RealSize
			// 
			this.lb_RealSize.AutoSize = true;
			this.lb_RealSize.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.lb_RealSize.Location = new Point(14, 10);
			this.lb_RealSize.Name = "lb_RealSize";
			this.lb_RealSize.Size = new Size(65, 20);
			this.lb_RealSize.TabIndex = 15;
			this.lb_RealSize.Text = "原始尺寸";
			// 
			// cbUseRealHigh
			// 
			this.cbUseRealHigh.AutoSize = true;
			this.cbUseRealHigh.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.cbUseRealHigh.Location = new Point(127, 14);
			this.cbUseRealHigh.Name = "cbUseRealHigh";
			this.cbUseRealHigh.Size = new Size(15, 14);
			this.cbUseRealHigh.TabIndex = 14;
			this.cbUseRealHigh.UseVisualStyleBackColor = true;
			this.cbUseRealHigh.CheckedChanged += new EventHandler(this.cbUseRealHigh_CheckedChanged);
			// 
			// ll_StampInitParam
			// 
			this.ll_StampInitParam.AutoSize = true;
			this.ll_StampInitParam.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.ll_StampInitParam.Location = new Point(148, 10);
			this.ll_StampInitParam.Name = "ll_StampInitParam";
			this.ll_StampInitParam.Size = new Size(48, 20);
			this.ll_StampInitParam.TabIndex = 13;
			this.ll_StampInitParam.Text = "0*0mm";
			// 
			// lb_HeightUnit
			// 
			this.lb_HeightUnit.AutoSize = true;
			this.lb_HeightUnit.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.lb_HeightUnit.Location = new Point(277, 85);
			this.lb_HeightUnit.Name = "lb_HeightUnit";
			this.lb_HeightUnit.Size = new Size(20, 17);
			this.lb_HeightUnit.TabIndex = 9;
			this.lb_HeightUnit.Text = "高";
			// 
			// lb_WidthUnit
			// 
			this.lb_WidthUnit.AutoSize = true;
			this.lb_WidthUnit.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.lb_WidthUnit.Location = new Point(180, 85);
			this.lb_WidthUnit.Name = "lb_WidthUnit";
			this.lb_WidthUnit.Size = new Size(20, 17);
			this.lb_WidthUnit.TabIndex = 8;
			this.lb_WidthUnit.Text = "宽";
			// 
			// cb_RotaDegree
			// 
			this.cb_RotaDegree.FormattingEnabled = true;
			this.cb_RotaDegree.Items.AddRange(new object[] {
			"0",
			"90",
			"180",
			"270"});
			this.cb_RotaDegree.Location = new Point(124, 125);
			this.cb_RotaDegree.Name = "cb_RotaDegree";
			this.cb_RotaDegree.Size = new Size(50, 20);
			this.cb_RotaDegree.TabIndex = 6;
			this.cb_RotaDegree.SelectionChangeCommitted += new EventHandler(this.rotaChanged);
			// 
			// tx_stampheight
			// 
			this.tx_stampheight.Location = new Point(222, 83);
			this.tx_stampheight.Name = "tx_stampheight";
			this.tx_stampheight.Size = new Size(50, 21);
			this.tx_stampheight.TabIndex = 5;
			this.tx_stampheight.TextChanged += new EventHandler(this.textBox2_TextChanged);
			// 
			// tx_stampWidth
			// 
			this.tx_stampWidth.Location = new Point(124, 83);
			this.tx_stampWidth.Name = "tx_stampWidth";
			this.tx_stampWidth.Size = new Size(50, 21);
			this.tx_stampWidth.TabIndex = 4;
			this.tx_stampWidth.TextChanged += new EventHandler(this.textBox1_TextChanged);
			// 
			// cb_Size
			// 
			this.cb_Size.BackColor = Color.White;
			this.cb_Size.ForeColor = Color.Black;
			this.cb_Size.FormattingEnabled = true;
			this.cb_Size.Items.AddRange(new object[] {
			"170*100",
			"200*100",
			"200*130",
			"200*150",
			"100*100"});
			this.cb_Size.Location = new Point(124, 46);
			this.cb_Size.Name = "cb_Size";
			this.cb_Size.Size = new Size(173, 20);
			this.cb_Size.TabIndex = 3;
			this.cb_Size.SelectionChangeCommitted += new EventHandler(this.sizeChanged);
			// 
			// lb_Rota
			// 
			this.lb_Rota.AutoSize = true;
			this.lb_Rota.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.lb_Rota.Location = new Point(14, 125);
			this.lb_Rota.Name = "lb_Rota";
			this.lb_Rota.Size = new Size(65, 20);
			this.lb_Rota.TabIndex = 2;
			this.lb_Rota.Text = "旋转角度";
			// 
			// lb_StampSize
			// 
			this.lb_StampSize.AutoSize = true;
			this.lb_StampSize.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.lb_StampSize.Location = new Point(14, 84);
			this.lb_StampSize.Name = "lb_StampSize";
			this.lb_StampSize.Size = new Size(79, 20);
			this.lb_StampSize.TabIndex = 1;
			this.lb_StampSize.Text = "尺寸(mm)";
			// 
			// lb_SizeType
			// 
			this.lb_SizeType.AutoSize = true;
			this.lb_SizeType.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.lb_SizeType.Location = new Point(14, 46);
			this.lb_SizeType.Name = "lb_SizeType";
			this.lb_SizeType.Size = new Size(93, 20);
			this.lb_SizeType.TabIndex = 0;
			this.lb_SizeType.Text = "图章尺寸选择";
			// 
			// pa_StampName
			// 
			this.pa_StampName.BackColor = Color.White;
			this.pa_StampName.Controls.Add(this.lb_StampName);
			this.pa_StampName.Dock = DockStyle.Top;
			this.pa_StampName.Location = new Point(0, 0);
			this.pa_StampName.Name = "pa_StampName";
			this.pa_StampName.Size = new Size(330, 40);
			this.pa_StampName.TabIndex = 2;
			// 
			// lb_StampName
			// 
			this.lb_StampName.AutoSize = true;
			this.lb_StampName.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.lb_StampName.Location = new Point(6, 9);
			this.lb_StampName.Name = "lb_StampName";
			this.lb_StampName.Size = new Size(65, 20);
			this.lb_StampName.TabIndex = 1;
			this.lb_StampName.Text = "图章名称";
			this.lb_StampName.MouseHover += new EventHandler(this.lb_name_MouseHover);
			// 
			// StampSetupControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.pa_Info);
			this.Name = "StampSetupControl";
			this.Size = new Size(330, 340);
			this.pa_Info.ResumeLayout(false);
			this.sc_Setup.Panel1.ResumeLayout(false);
			this.sc_Setup.Panel2.ResumeLayout(false);
			this.sc_Setup.Panel2.PerformLayout();
			this.sc_Setup.ResumeLayout(false);
			this.pl_StampType.ResumeLayout(false);
			((ISupportInitialize)(this.pb_SizeLink)).EndInit();
			this.pa_StampName.ResumeLayout(false);
			this.pa_StampName.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
