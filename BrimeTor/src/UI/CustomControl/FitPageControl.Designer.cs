using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BrimeTor.Properties;

namespace BrimeTor.UI.CustomControl
{
	partial class FitPageControl
	{
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrimeTor.UI.CustomControl.FitPageControl));
			toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.btnFitOne = new System.Windows.Forms.Button();
			this.btnFitPage = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnFitOne
			// 
			this.btnFitOne.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btnFitOne.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnFitOne.Cursor = System.Windows.Forms.Cursors.Default;
			this.btnFitOne.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.btnFitOne.FlatAppearance.BorderSize = 0;
			this.btnFitOne.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.btnFitOne.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.btnFitOne.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnFitOne.Image = ((System.Drawing.Image)(resources.GetObject("at1OiM3wkO.Image")));
			this.btnFitOne.Location = new System.Drawing.Point(43, 10);
			this.btnFitOne.Name = "at1OiM3wkO";
			this.btnFitOne.Size = new System.Drawing.Size(30, 30);
			this.btnFitOne.TabIndex = 30;
			this.btnFitOne.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip.SetToolTip(this.btnFitOne, "按屏幕适宜尺寸调整");
			this.btnFitOne.UseVisualStyleBackColor = true;
			this.btnFitOne.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnFitOne_MouseDown);
			this.btnFitOne.MouseEnter += new System.EventHandler(this.btnFitOne_MouseEnter);
			this.btnFitOne.MouseLeave += new System.EventHandler(this.btnFitOne_MouseLeave);
			this.btnFitOne.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnFitOne_MouseUp);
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
			this.btnFitPage.Image = ((System.Drawing.Image)(resources.GetObject("q0MOxaQqet.Image")));
			this.btnFitPage.Location = new System.Drawing.Point(3, 10);
			this.btnFitPage.Name = "q0MOxaQqet";
			this.btnFitPage.Size = new System.Drawing.Size(30, 30);
			this.btnFitPage.TabIndex = 29;
			this.btnFitPage.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip.SetToolTip(this.btnFitPage, "按页宽调整");
			this.btnFitPage.UseVisualStyleBackColor = true;
			this.btnFitPage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnFitPage_MouseDown);
			this.btnFitPage.MouseEnter += new System.EventHandler(this.btnFitPage_MouseEnter);
			this.btnFitPage.MouseLeave += new System.EventHandler(this.btnFitPage_MouseLeave);
			this.btnFitPage.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnFitPage_MouseUp);
			// 
			// FitPageControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnFitOne);
			this.Controls.Add(this.btnFitPage);
			this.Name = "FitPageControl";
			this.Size = new System.Drawing.Size(75, 50);
			this.ResumeLayout(false);

		}

		#endregion

        private ToolTip toolTip;
        private Button btnFitOne;
        private Button btnFitPage;
        private IContainer components = null;
	}
}
