/*
 * Zoom toolbar: the two buttons step the zoom on PdfViewControl.Instance, and the combo box
 * forwards a picked preset or a typed number as a string to SelectedIndexChanged. After button
 * steps and whenever the control becomes visible, RefreshZooomLevel writes the view's current
 * level back into the combo text. The mouse enter, down and leave handlers only swap button
 * background images.
 */
using BrimeTor.Properties;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrimeTor.UI.CustomControl
{
	public class ZoomPageControl : UserControl
	{
		/// <summary>
		/// Assigned in the constructor, so Instance is null until a control is built and then
		/// returns the most recent one.
		/// </summary>
		private static ZoomPageControl instace;

		private IContainer components;

		private Button btnZoomIn;

		private Button btnZoomOut;

		private ComboBox cboZoomLevel;

		private ToolTip toolTip1;

		private Panel panel1;

		public static ZoomPageControl Instance
		{
			get
			{
				return ZoomPageControl.instace;
			}
		}

		public ZoomPageControl()
		{
			this.InitializeComponent();
			this.InitSkin();
			ZoomPageControl.instace = this;
		}

		private void InitSkin()
		{
			this.cboZoomLevel.AutoSize = false;
			this.cboZoomLevel.Size = new Size(60, 30);
			this.cboZoomLevel.BackColor = Color.White;
			if (AppPreferences.Instance == null)
			{
				return;
			}
			string key;
			// Only one specific UserButton value swaps in the blue icons; null or any other value
			// keeps the designer images.
			if ((key = AppPreferences.Instance.UserButton) != null)
			{
				if (key == StringsUtils.GetString(36074))
				{
					this.btnZoomIn.Image = Resources.zoomIn_blue;
					this.btnZoomOut.Image = Resources.zoomOut_blue;
				}
			}
		}

		private void cboZoomLevel_SelectionChangeCommitted(object sender, EventArgs e)
		{
			ComboBox comboBox = (ComboBox)sender;
			string zoom = comboBox.SelectedItem.ToString();
			// The preset is passed as its display text, the same string form the Enter handler
			// builds from a typed number.
			PdfViewControl.Instance.SelectedIndexChanged(zoom);
		}

		public void RefreshZooomLevel()
		{
			double value = PdfViewControl.Instance.Current_ZoomLevel;
			// Rounds before scaling, so only two decimals of the fraction survive; for example,
			// 1.5 stays 1.5 and becomes 150 before the suffix and prefix strings are added.
			value = System.Math.Round(value, 2);
			value *= 100.0;
			string text = value + StringsUtils.GetString(31540);
			this.cboZoomLevel.Text = StringsUtils.GetString(24686) + text;
		}

		private void btnZoomIn_MouseLeave(object sender, EventArgs e)
		{
			this.btnZoomIn.BackgroundImage = null;
		}

		private void btnZoomIn_MouseDown(object sender, MouseEventArgs e)
		{
			this.btnZoomIn.BackgroundImage = Resources.button_On;
		}

		private void btnZoomIn_MouseEnter(object sender, EventArgs e)
		{
			this.btnZoomIn.BackgroundImage = Resources.button_Over;
		}

		private void btnZoomOut_MouseEnter(object sender, EventArgs e)
		{
			this.btnZoomOut.BackgroundImage = Resources.button_Over;
		}

		private void btnZoomOut_MouseLeave(object sender, EventArgs e)
		{
			this.btnZoomOut.BackgroundImage = null;
		}

		private void btnZoomOut_MouseDown(object sender, MouseEventArgs e)
		{
			this.btnZoomOut.BackgroundImage = Resources.button_On;
		}


		private void cboZoomLevel_DrawItem(object sender, DrawItemEventArgs e)
		{
		}

		private void btnZoomOut_MouseUp(object sender, MouseEventArgs e)
		{
			// The view changes its zoom first so that the refresh reads the new level.
			PdfViewControl.Instance.SubZoomLevel();
			this.RefreshZooomLevel();
		}

		private void btnZoomIn_MouseUp(object sender, MouseEventArgs e)
		{
			PdfViewControl.Instance.AddZoomLevel();
			this.RefreshZooomLevel();
		}

		private void cboZoomLevel_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				try
				{
					ComboBox comboBox = (ComboBox)sender;
					string zoom = comboBox.Text;
					// NumberStyles.Number allows a sign, whitespace and thousands separators, so
					// "1,200" becomes 1200; text such as "12.5" or any non-numeric input throws,
					// and the empty catch leaves the zoom unchanged.
					zoom = int.Parse(zoom, System.Globalization.NumberStyles.Number).ToString() + StringsUtils.GetString(31540);
					PdfViewControl.Instance.SelectedIndexChanged(zoom);
				}
				catch
				{
				}
			}
		}

		private void ZoomPageControl_VisibleChanged(object sender, EventArgs e)
		{
			// Refreshes only on becoming visible, so zoom changes made while hidden show up once
			// it reappears.
			if (base.Visible)
			{
				this.RefreshZooomLevel();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ZoomPageControl));
			this.cboZoomLevel = new ComboBox();
			this.btnZoomOut = new Button();
			this.btnZoomIn = new Button();
			this.toolTip1 = new ToolTip(this.components);
			this.panel1 = new Panel();
			this.panel1.SuspendLayout();
			base.SuspendLayout();
			this.cboZoomLevel.DropDownHeight = 120;
			this.cboZoomLevel.Font = new Font(StringsUtils.GetString(20564), 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.cboZoomLevel.ForeColor = Color.FromArgb(75, 75, 75);
			this.cboZoomLevel.FormattingEnabled = true;
			this.cboZoomLevel.ImeMode = ImeMode.NoControl;
			this.cboZoomLevel.IntegralHeight = false;
			this.cboZoomLevel.ItemHeight = 17;
			this.cboZoomLevel.Items.AddRange(new object[]
			{
				StringsUtils.GetString(42962),
				StringsUtils.GetString(42974),
				StringsUtils.GetString(42986),
				StringsUtils.GetString(43000),
				StringsUtils.GetString(43014),
				StringsUtils.GetString(43028),
				StringsUtils.GetString(43042),
				StringsUtils.GetString(43056)
			});
			this.cboZoomLevel.Location = new Point(82, 8);
			this.cboZoomLevel.Margin = new Padding(2);
			this.cboZoomLevel.MinimumSize = new Size(70, 0);
			this.cboZoomLevel.Name = StringsUtils.GetString(32296);
			this.cboZoomLevel.RightToLeft = RightToLeft.No;
			this.cboZoomLevel.Size = new Size(70, 25);
			this.cboZoomLevel.TabIndex = 29;
			this.cboZoomLevel.Text = StringsUtils.GetString(42986);
			this.cboZoomLevel.DrawItem += new DrawItemEventHandler(this.cboZoomLevel_DrawItem);
			this.cboZoomLevel.SelectionChangeCommitted += new EventHandler(this.cboZoomLevel_SelectionChangeCommitted);
			this.cboZoomLevel.KeyDown += new KeyEventHandler(this.cboZoomLevel_KeyDown);
			this.btnZoomOut.BackgroundImageLayout = ImageLayout.Center;
			this.btnZoomOut.Cursor = Cursors.Default;
			this.btnZoomOut.FlatAppearance.BorderColor = SystemColors.ActiveBorder;
			this.btnZoomOut.FlatAppearance.BorderSize = 0;
			this.btnZoomOut.FlatAppearance.MouseDownBackColor = Color.Transparent;
			this.btnZoomOut.FlatAppearance.MouseOverBackColor = Color.Transparent;
			this.btnZoomOut.FlatStyle = FlatStyle.Flat;
			this.btnZoomOut.Image = (Image)componentResourceManager.GetObject(StringsUtils.GetString(35408));
			this.btnZoomOut.Location = new Point(38, 3);
			this.btnZoomOut.Margin = new Padding(2);
			this.btnZoomOut.Name = StringsUtils.GetString(32314);
			this.btnZoomOut.Size = new Size(30, 32);
			this.btnZoomOut.TabIndex = 28;
			this.btnZoomOut.TextAlign = ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip(this.btnZoomOut, StringsUtils.GetString(43070));
			this.btnZoomOut.UseVisualStyleBackColor = true;
			this.btnZoomOut.MouseDown += new MouseEventHandler(this.btnZoomOut_MouseDown);
			this.btnZoomOut.MouseEnter += new EventHandler(btnZoomOut_MouseEnter);
			this.btnZoomOut.MouseLeave += new EventHandler(btnZoomOut_MouseLeave);
			this.btnZoomOut.MouseUp += new MouseEventHandler(btnZoomOut_MouseUp);
			this.btnZoomIn.BackgroundImageLayout = ImageLayout.Center;
			this.btnZoomIn.Cursor = Cursors.Default;
			this.btnZoomIn.FlatAppearance.BorderColor = SystemColors.ActiveBorder;
			this.btnZoomIn.FlatAppearance.BorderSize = 0;
			this.btnZoomIn.FlatAppearance.MouseDownBackColor = Color.Transparent;
			this.btnZoomIn.FlatAppearance.MouseOverBackColor = Color.Transparent;
			this.btnZoomIn.FlatStyle = FlatStyle.Flat;
			this.btnZoomIn.Image = (Image)componentResourceManager.GetObject(StringsUtils.GetString(35444));
			this.btnZoomIn.Location = new Point(2, 3);
			this.btnZoomIn.Margin = new Padding(2);
			this.btnZoomIn.Name = StringsUtils.GetString(32338);
			this.btnZoomIn.Size = new Size(30, 32);
			this.btnZoomIn.TabIndex = 27;
			this.btnZoomIn.TextAlign = ContentAlignment.BottomCenter;
			this.toolTip1.SetToolTip(this.btnZoomIn, StringsUtils.GetString(43082));
			this.btnZoomIn.UseVisualStyleBackColor = true;
			this.btnZoomIn.MouseDown += new MouseEventHandler(this.btnZoomIn_MouseDown);
			this.btnZoomIn.MouseEnter += new EventHandler(btnZoomIn_MouseEnter);
			this.btnZoomIn.MouseLeave += new EventHandler(btnZoomIn_MouseLeave);
			this.btnZoomIn.MouseUp += new MouseEventHandler(this.btnZoomIn_MouseUp);
			this.panel1.Controls.Add(this.btnZoomIn);
			this.panel1.Controls.Add(this.btnZoomOut);
			this.panel1.Controls.Add(this.cboZoomLevel);
			this.panel1.Font = new Font(StringsUtils.GetString(21140), 15f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.panel1.Location = new Point(4, 4);
			this.panel1.Margin = new Padding(2);
			this.panel1.Name = StringsUtils.GetString(35550);
			this.panel1.Size = new Size(161, 40);
			this.panel1.TabIndex = 30;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.panel1);
			this.Font = new Font(StringsUtils.GetString(21140), 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			base.Margin = new Padding(2);
			this.Name = StringsUtils.GetString(43094);
			base.Size = new Size(172, 46);
			base.VisibleChanged += new EventHandler(ZoomPageControl_VisibleChanged);
			this.panel1.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
