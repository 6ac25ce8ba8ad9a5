using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BrimeTor.Properties;

namespace BrimeTor.UI.CustomControl
{
    /// <summary>
    /// 文件标题栏：一个打开文件的标题，带签章验证状态图标。
    /// The toolbars (normalButton, ButtonControl) keep the full path in Name and show the title
    /// given to SetTitle.
    /// </summary>
    public class TabTitleControl : UserControl
    {
        /// <summary>
        /// 签章验证状态
        /// </summary>
        public enum StampState
        {
            none,
            invalid,
            valid,
            warning
        }

        /// <summary>
        /// 文件是否为当前显示的文件
        /// </summary>
        public enum ActiveState
        {
            current,
            other
        }

        private IContainer components;

        private PictureBox picStampState;

        private Label lblTitle;

        private ToolTip toolTip1;

        public TabTitleControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// 设置显示的标题；完整文字另放在提示里
        /// </summary>
        public void SetTitle(string title)
        {
            this.lblTitle.Text = title;
            // The tooltip repeats the full title, since AutoEllipsis cuts a long one short in the
            // label.
            this.toolTip1.SetToolTip(this.lblTitle, title);
        }

        /// <summary>
        /// 设置签章验证状态图标；none 不显示图标
        /// </summary>
        public void SetStampState(StampState state)
        {
            // A state with no icon of its own, none included, clears the image. Visibility then
            // follows the image, so with no icon the left-docked picture hides and the title takes
            // the full width.
            switch (state)
            {
                case StampState.valid:
                    this.picStampState.Image = Resources.valid;
                    break;
                case StampState.invalid:
                    this.picStampState.Image = Resources.invalid;
                    break;
                case StampState.warning:
                    this.picStampState.Image = Resources.warning;
                    break;
                default:
                    this.picStampState.Image = null;
                    break;
            }
            this.picStampState.Visible = this.picStampState.Image != null;
        }

        /// <summary>
        /// 设置文件状态：当前文件白底，其他文件灰底
        /// </summary>
        public void SetFileState(ActiveState state)
        {
            // Only current gets the white background and dark text; any other value gets the grey
            // look.
            if (state == ActiveState.current)
            {
                this.BackColor = Color.White;
                this.lblTitle.ForeColor = Color.FromArgb(75, 75, 75);
            }
            else
            {
                this.BackColor = Color.Gainsboro;
                this.lblTitle.ForeColor = Color.Gray;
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

        /// <summary>
        /// lblTitle is added before picStampState, so the picture docks left first and the label
        /// fills what is left. Swapping the two Add calls would let the filling label lie under the
        /// icon.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.picStampState = new PictureBox();
            this.lblTitle = new Label();
            this.toolTip1 = new ToolTip(this.components);
            ((ISupportInitialize)this.picStampState).BeginInit();
            base.SuspendLayout();
            this.picStampState.Dock = DockStyle.Left;
            this.picStampState.Location = new Point(0, 0);
            this.picStampState.Name = "picStampState";
            this.picStampState.Size = new Size(24, 30);
            this.picStampState.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picStampState.TabIndex = 0;
            this.picStampState.TabStop = false;
            this.picStampState.Visible = false;
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.ForeColor = Color.FromArgb(75, 75, 75);
            this.lblTitle.Location = new Point(24, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(156, 30);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.Controls.Add(this.lblTitle);
            base.Controls.Add(this.picStampState);
            base.Margin = new Padding(2);
            base.Name = "TabTitleControl";
            base.Size = new Size(180, 30);
            ((ISupportInitialize)this.picStampState).EndInit();
            base.ResumeLayout(false);
        }
    }
}
