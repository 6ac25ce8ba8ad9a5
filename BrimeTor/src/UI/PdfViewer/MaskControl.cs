using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// 页面遮罩：BookContainer docks it at the top of the book view and shows it with
    /// SetMaskVisible(true) to cover the pages while they are not ready to be used; it takes the
    /// mouse so nothing under it is clicked.
    /// </summary>
    public class MaskControl : UserControl
    {
        private IContainer components;

        private Label lblMask;

        public MaskControl()
        {
            this.InitializeComponent();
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
            this.lblMask = new Label();
            base.SuspendLayout();
            this.lblMask.Dock = DockStyle.Fill;
            this.lblMask.ForeColor = Color.White;
            this.lblMask.Location = new Point(0, 0);
            this.lblMask.Name = "lblMask";
            this.lblMask.Size = new Size(600, 40);
            this.lblMask.TabIndex = 0;
            this.lblMask.Text = "请稍候...";
            this.lblMask.TextAlign = ContentAlignment.MiddleCenter;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(128, 128, 128);
            base.Controls.Add(this.lblMask);
            base.Name = "MaskControl";
            base.Size = new Size(600, 40);
            base.ResumeLayout(false);
        }
    }
}
