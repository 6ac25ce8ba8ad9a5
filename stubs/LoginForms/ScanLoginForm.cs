// Stand-in for the scan-to-sign login form of another version of the product (StampModeControl
// opens it for the smart-lock seal, ScanSigner.Sign_V1 to have a hash signed on a phone). The
// sign-in service is not rebuilt here: this plain form only drives the project's own ScanSigner
// client calls against the configured ScanSignURL. It asks for a QR code (getSignQrcode when sign
// parameters were set, else getLoginQrcode), shows it, and polls the result every two seconds.
// When the server answers "OK" for a signing ("success" for a sign-in), the signature value goes
// to ScanSigner.SetSignVal and the form closes with OK; Cancel, or any server error shown in the form, leaves it
// unsigned.
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using BrimeTor.Signer;

namespace BrimeTor.UI.Dialog
{
    public class ScanLoginForm : Form
    {
        private byte[] signData;
        private string certId;
        private string sealId;
        private string busId;

        private Label lblTitle;
        private PictureBox picQRCode;
        private Button btnCancel;
        private Timer timerPoll;

        public ScanLoginForm(string title)
        {
            lblTitle = new Label();
            lblTitle.Dock = DockStyle.Top;
            lblTitle.Height = 40;
            lblTitle.Text = "正在获取二维码...";
            lblTitle.TextAlign = ContentAlignment.MiddleCenter;

            picQRCode = new PictureBox();
            picQRCode.Dock = DockStyle.Fill;
            picQRCode.SizeMode = PictureBoxSizeMode.Zoom;

            btnCancel = new Button();
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Dock = DockStyle.Bottom;
            btnCancel.Text = "取消";

            timerPoll = new Timer();
            timerPoll.Interval = 2000;
            timerPoll.Tick += new EventHandler(timerPoll_Tick);

            this.Controls.Add(picQRCode);
            this.Controls.Add(lblTitle);
            this.Controls.Add(btnCancel);
            this.CancelButton = btnCancel;
            this.ClientSize = new Size(300, 340);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = title;
            this.Shown += new EventHandler(ScanLoginForm_Shown);
            this.FormClosed += new FormClosedEventHandler(ScanLoginForm_FormClosed);
        }

        /// <summary>
        /// 设置待签名的数据（签名模式）
        /// </summary>
        public void SetSignParam(byte[] signData, string certId, string sealId)
        {
            this.signData = signData;
            this.certId = certId;
            this.sealId = sealId;
        }

        private void ScanLoginForm_Shown(object sender, EventArgs e)
        {
            try
            {
                ScanSigner.LoginQrcode qrcode = signData != null
                    ? ScanSigner.GetSignQRCode(signData, certId, sealId)
                    : ScanSigner.GetLoginQRCode();
                busId = qrcode.busId;
                lblTitle.Text = string.IsNullOrEmpty(qrcode.title) ? "请扫描二维码" : qrcode.title;
                if (!string.IsNullOrEmpty(qrcode.imageData))
                {
                    byte[] img = Convert.FromBase64String(qrcode.imageData);
                    picQRCode.Image = Image.FromStream(new MemoryStream(img));
                }
                timerPoll.Start();
            }
            catch (Exception ex)
            {
                SystemLogger.Log("ScanLoginForm", ex);
                lblTitle.Text = "获取二维码失败: " + ex.Message;
            }
        }

        private void timerPoll_Tick(object sender, EventArgs e)
        {
            timerPoll.Stop();
            try
            {
                string result;
                string signValue = null;
                if (signData != null)
                {
                    ScanSigner.signResult sr = ScanSigner.GetSignResult(busId);
                    result = sr.result;
                    signValue = sr.signValue;
                }
                else
                {
                    result = ScanSigner.GetLoginResult(busId).result;
                }
                // A sign-in is confirmed with "success" (what TrustWebPdfUtil.GetLoginResult_V2 waits for),
                // a signing with "OK" (what ScanSigner.CloudKeySignData waits for).
                if ((signData != null ? "OK" : "success").Equals(result))
                {
                    if (signValue != null)
                    {
                        ScanSigner.SetSignVal(signValue);
                    }
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return;
                }
                timerPoll.Start();
            }
            catch (Exception ex)
            {
                SystemLogger.Log("ScanLoginForm", ex);
                lblTitle.Text = "扫码结果获取失败: " + ex.Message;
            }
        }

        private void ScanLoginForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            timerPoll.Stop();
            timerPoll.Dispose();
        }
    }
}
