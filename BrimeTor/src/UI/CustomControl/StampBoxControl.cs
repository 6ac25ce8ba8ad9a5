using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BrimeTor.Token;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Util;

namespace BrimeTor.UI.CustomControl
{
    /// <summary>
    /// 印章预览框：显示一个印章（按其旋转角度），双击或 SignStamp 把它盖到打开的文档上。
    /// StampPreviewControl keeps one per stamp; StampSetupControl.SignStamp signs the one
    /// MyStampControl handed it.
    /// </summary>
    public class StampBoxControl : UserControl
    {
        private IContainer components;

        private PictureBox picStamp;

        private ToolTip toolTip1;

        /// <summary>
        /// 当前显示的印章
        /// </summary>
        private OBVAVANStamp stamp;

        public StampBoxControl()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The stamp's picture turned by its RotaDegree (a multiple of 90); null when it has none.
        /// </summary>
        internal static Image TurnedImage(OBVAVANStamp stamp)
        {
            // A null image is returned unchanged, and the box then shows nothing.
            Image img = ImageUtil.byteArrayToImage(stamp.ImageBinary);
            if (img != null)
            {
                // Brings any int, negative ones included, into 0..359. -90 becomes 270 and 450
                // becomes 90. Any other remainder leaves the image unturned.
                int degree = ((stamp.RotaDegree % 360) + 360) % 360;
                if (degree == 90)
                {
                    img.RotateFlip(RotateFlipType.Rotate90FlipNone);
                }
                else if (degree == 180)
                {
                    img.RotateFlip(RotateFlipType.Rotate180FlipNone);
                }
                else if (degree == 270)
                {
                    img.RotateFlip(RotateFlipType.Rotate270FlipNone);
                }
            }
            return img;
        }

        /// <summary>
        /// 设置显示的印章；图片按印章的旋转角度（90 度的倍数）转好再显示
        /// </summary>
        public void SetStampData(OBVAVANStamp stamp)
        {
            // The stamp is stored before the null check, so clearing the box also makes SignStamp
            // do nothing.
            this.stamp = stamp;
            if (stamp == null)
            {
                this.picStamp.Image = null;
                return;
            }
            this.picStamp.Image = TurnedImage(stamp);
            this.toolTip1.SetToolTip(this.picStamp, stamp.Name);
        }

        /// <summary>
        /// 把显示的印章追加到打开的文档上（与印章列表的“修改”按钮相同的做法）
        /// </summary>
        public void SignStamp()
        {
            if (this.stamp == null)
            {
                return;
            }
            try
            {
                TokenInfo tokenInfo = StampReader.GetTokenInfo();
                // The token info is stored on PdfViewControl before AppendStamp runs with the same
                // value.
                PdfViewControl.CurrentTokenInfo = tokenInfo;
                PdfViewControl.Instance.AppendStamp(tokenInfo, this.stamp);
                BookContainer.Instance.Focus();
            }
            catch (LocalException localx)
            {
                ExceptionBox.Show(ErrorLevel.WARNING, localx);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("StampBoxControl.SignStamp", ex);
                ExceptionBox.Show(ErrorLevel.WARNING, new LocalException(1001, "打开印章失败!"));
            }
        }

        private void picStamp_DoubleClick(object sender, EventArgs e)
        {
            this.SignStamp();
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
            this.picStamp = new PictureBox();
            this.toolTip1 = new ToolTip(this.components);
            ((ISupportInitialize)this.picStamp).BeginInit();
            base.SuspendLayout();
            this.picStamp.Cursor = Cursors.Hand;
            this.picStamp.Dock = DockStyle.Fill;
            this.picStamp.Location = new Point(0, 0);
            this.picStamp.Name = "picStamp";
            this.picStamp.Size = new Size(200, 200);
            this.picStamp.SizeMode = PictureBoxSizeMode.Zoom;
            this.picStamp.TabIndex = 0;
            this.picStamp.TabStop = false;
            this.picStamp.DoubleClick += new EventHandler(this.picStamp_DoubleClick);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            base.Controls.Add(this.picStamp);
            base.Name = "StampBoxControl";
            base.Size = new Size(200, 200);
            ((ISupportInitialize)this.picStamp).EndInit();
            base.ResumeLayout(false);
        }
    }
}
