using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BrimeTor.Properties;
using BrimeTor.Token;
using BrimeTor.Util;

namespace BrimeTor.UI.CustomControl
{
    /// <summary>
    /// 图章类型面板：单次签章、多个印章或骑缝章中的一种。StampSetupControl puts three of them
    /// side by side and marks the chosen one; clicking a panel chooses its type.
    /// </summary>
    public class StampTypeControl : UserControl
    {
        private IContainer components;

        private PictureBox picStampType;

        private Label lblStampType;

        /// <summary>
        /// 所属的图章设置面板
        /// </summary>
        private StampSetupControl stampSetup;

        /// <summary>
        /// 本面板的图章类型（OBVAVANStamp.StampTypeEnum）
        /// </summary>
        private string stampType = OBVAVANStamp.StampTypeEnum.StampType_SignatureOnce;

        public StampTypeControl()
        {
            this.InitializeComponent();
        }

        public void SetStampSetup(StampSetupControl stampSetup)
        {
            this.stampSetup = stampSetup;
        }

        /// <summary>
        /// 设置图章类型及显示状态：Visible 为选中，Hidden 为未选中，Collapsed 不显示
        /// </summary>
        public void SetStampType(string stampType, Visibility visibility)
        {
            this.stampType = stampType;
            bool chosen = visibility == Visibility.Visible;
            // An unknown type leaves the previous text and picture, though colour and visibility
            // still change.
            switch (stampType)
            {
                case OBVAVANStamp.StampTypeEnum.StampType_SignatureOnce:
                    this.lblStampType.Text = "单次签章";
                    this.picStampType.Image = chosen ? Resources.OneStamp_on : Resources.OneStamp_off;
                    break;
                case OBVAVANStamp.StampTypeEnum.StampType_SignatureMany:
                    this.lblStampType.Text = "多个印章";
                    this.picStampType.Image = chosen ? Resources.PageStamp_on : Resources.PageStamp_off;
                    break;
                case OBVAVANStamp.StampTypeEnum.StampType_SignatureYmz:
                    this.lblStampType.Text = "骑缝章";
                    this.picStampType.Image = chosen ? Resources.PageSeal_on : Resources.PageSeal_off;
                    break;
            }
            this.lblStampType.ForeColor = chosen ? Color.FromArgb(0, 122, 204) : Color.FromArgb(75, 75, 75);
            // Hidden keeps the panel on screen, only unchosen. Only Collapsed hides it.
            base.Visible = visibility != Visibility.Collapsed;
        }

        /// <summary>
        /// 选择本面板的类型：写入签章模式并刷新设置面板
        /// </summary>
        private void StampType_Click(object sender, EventArgs e)
        {
            // Every type other than Many and Ymz, the default included, selects single signing.
            switch (this.stampType)
            {
                case OBVAVANStamp.StampTypeEnum.StampType_SignatureMany:
                    UserInfo.SignMode = UserInfo.SignModeEnum.SignMany;
                    break;
                case OBVAVANStamp.StampTypeEnum.StampType_SignatureYmz:
                    UserInfo.SignMode = UserInfo.SignModeEnum.SignPageSeal;
                    break;
                default:
                    UserInfo.SignMode = UserInfo.SignModeEnum.SignOnce;
                    break;
            }
            // Without SetStampSetup the sign mode is still written, but no panel is refreshed.
            if (this.stampSetup != null)
            {
                this.stampSetup.RefreshView(this.stampType);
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
        /// The picture, the label and the panel itself all take the same click, so any part of the
        /// panel chooses the type.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.picStampType = new PictureBox();
            this.lblStampType = new Label();
            ((ISupportInitialize)this.picStampType).BeginInit();
            base.SuspendLayout();
            this.picStampType.Cursor = Cursors.Hand;
            this.picStampType.Location = new Point(19, 8);
            this.picStampType.Name = "picStampType";
            this.picStampType.Size = new Size(70, 70);
            this.picStampType.SizeMode = PictureBoxSizeMode.Zoom;
            this.picStampType.TabIndex = 0;
            this.picStampType.TabStop = false;
            this.picStampType.Click += new EventHandler(this.StampType_Click);
            this.lblStampType.Cursor = Cursors.Hand;
            this.lblStampType.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lblStampType.Location = new Point(0, 82);
            this.lblStampType.Name = "lblStampType";
            this.lblStampType.Size = new Size(108, 20);
            this.lblStampType.TabIndex = 1;
            this.lblStampType.TextAlign = ContentAlignment.MiddleCenter;
            this.lblStampType.Click += new EventHandler(this.StampType_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.picStampType);
            base.Controls.Add(this.lblStampType);
            base.Name = "StampTypeControl";
            base.Size = new Size(108, 106);
            base.Click += new EventHandler(this.StampType_Click);
            ((ISupportInitialize)this.picStampType).EndInit();
            base.ResumeLayout(false);
        }
    }
}
