/*
 * Shows an icon and a text label in a tinted strip. Clicking the icon or the strip's background
 * hides the parent, or the control itself when it has no parent, then calls
 * VerifySign.Instance.ShowVerifySign and hides the PdfViewControl right-side picture.
 */
using BrimeTor.UI.PdfViewer;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace BrimeTor.UI.CustomControl
{
	public class TamperTipControl : UserControl
	{
		private IContainer components;

		private PictureBox pictureBox1;

		private Label label2;

		public TamperTipControl()
		{
			this.InitializeComponent();
			// Runs after InitializeComponent, so it replaces the label text the designer set.
			this.label2.Text = StringsUtils.GetString(42870);
		}

		private void pictureBox1_Click(object sender, EventArgs e)
		{
			this.showVerifySign();
		}

		private void BaseControl_MouseClick(object sender, MouseEventArgs e)
		{
			this.showVerifySign();
		}

		private void showVerifySign()
		{
			if (base.Parent != null)
			{
				base.Parent.Hide();
			}
			else
			{
				base.Hide();
			}
			VerifySign.Instance.ShowVerifySign();
			PdfViewControl.Instance.SetPicRightVisible(false);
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(TamperTipControl));
			this.pictureBox1 = new PictureBox();
			this.label2 = new Label();


			((ISupportInitialize)this.pictureBox1).BeginInit();
			base.SuspendLayout();
			this.pictureBox1.Dock = DockStyle.Left;
			this.pictureBox1.Image = (Image)componentResourceManager.GetObject(StringsUtils.GetString(42892));
			this.pictureBox1.Location = new Point(0, 0);
			this.pictureBox1.Name = StringsUtils.GetString(42708);
			this.pictureBox1.Size = new Size(18, 40);
			this.pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
			this.pictureBox1.TabIndex = 6;
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Click += new EventHandler(this.pictureBox1_Click);

			this.label2.AutoSize = true;
			this.label2.BackColor = Color.Transparent;
			this.label2.Font = new Font(StringsUtils.GetString(21140), 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.label2.Location = new Point(34, 13);
			this.label2.Name = StringsUtils.GetString(42682);
			this.label2.Size = new Size(49, 14);
			this.label2.TabIndex = 7;
			this.label2.Text = StringsUtils.GetString(33852);


			this.AutoScaleDimensions = new SizeF(6f, 12f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.FromArgb(255, 235, 227);

			this.Controls.Add(this.label2);
			this.Controls.Add(this.pictureBox1);

			this.Name = StringsUtils.GetString(42926);
			this.Size = new Size(175, 40);
			this.MouseClick += new MouseEventHandler(this.BaseControl_MouseClick);

			((ISupportInitialize)this.pictureBox1).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
