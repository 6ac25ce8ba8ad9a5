using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BrimeTor.Properties;

namespace BrimeTor.UI.CustomControl
{
	partial class CursorControl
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrimeTor.UI.CustomControl.CursorControl));
			toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.btnCursor = new System.Windows.Forms.Button();
			this.btnSelectMode = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// btnCursor
			// 
			this.btnCursor.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btnCursor.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnCursor.Cursor = System.Windows.Forms.Cursors.Default;
			this.btnCursor.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.btnCursor.FlatAppearance.BorderSize = 0;
			this.btnCursor.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.btnCursor.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.btnCursor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnCursor.Image = ((System.Drawing.Image)(resources.GetObject("Ba7OWUCJhH.Image")));
			this.btnCursor.Location = new System.Drawing.Point(38, 2);
			this.btnCursor.Name = "Ba7OWUCJhH";
			this.btnCursor.Size = new System.Drawing.Size(30, 44);
			this.btnCursor.TabIndex = 31;
			this.btnCursor.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip.SetToolTip(this.btnCursor, "移动图片");
			this.btnCursor.UseVisualStyleBackColor = true;
			this.btnCursor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnCursor_MouseDown);
			this.btnCursor.MouseEnter += new System.EventHandler(this.btnCursor_MouseEnter);
			this.btnCursor.MouseLeave += new System.EventHandler(this.btnCursor_MouseLeave);
			// 
			// btnSelectMode
			// 
			this.btnSelectMode.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.btnSelectMode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.btnSelectMode.Cursor = System.Windows.Forms.Cursors.Default;
			this.btnSelectMode.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
			this.btnSelectMode.FlatAppearance.BorderSize = 0;
			this.btnSelectMode.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.btnSelectMode.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.btnSelectMode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSelectMode.Image = ((System.Drawing.Image)(resources.GetObject("uDNOsioJKa.Image")));
			this.btnSelectMode.Location = new System.Drawing.Point(2, 2);
			this.btnSelectMode.Name = "uDNOsioJKa";
			this.btnSelectMode.Size = new System.Drawing.Size(30, 44);
			this.btnSelectMode.TabIndex = 30;
			this.btnSelectMode.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			this.toolTip.SetToolTip(this.btnSelectMode, "选择图片");
			this.btnSelectMode.UseVisualStyleBackColor = true;
			this.btnSelectMode.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnSelectMode_MouseDown);
			this.btnSelectMode.MouseEnter += new System.EventHandler(this.btnSelectMode_MouseEnter);
			this.btnSelectMode.MouseLeave += new System.EventHandler(this.btnSelectMode_MouseLeave);
			// 
			// CursorControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnCursor);
			this.Controls.Add(this.btnSelectMode);
			this.Name = "CursorControl";
			this.Size = new System.Drawing.Size(70, 50);
			this.ResumeLayout(false);
			
		}

		#endregion

        private ToolTip toolTip;
        private Button btnCursor;
        private Button btnSelectMode;
        private IContainer components = null;
	}
}
