// Stand-in for the cloud-seal login form of another version of the product (StampModeControl
// opens it when the stamp type is the cloud seal). The cloud sign-in service is not rebuilt: this
// plain form only says so and closes, so the calling code runs on.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrimeTor.UI.Dialog
{
    public class CloudLoginForm : Form
    {
        public CloudLoginForm()
        {
            Label lblNotice = new Label();
            lblNotice.Dock = DockStyle.Fill;
            lblNotice.Padding = new Padding(12);
            lblNotice.Text = "云印章登录在此版本中不可用。\nCloud seal sign-in is not available in this build.";
            lblNotice.TextAlign = ContentAlignment.MiddleCenter;

            Button btnClose = new Button();
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Dock = DockStyle.Bottom;
            btnClose.Text = "关闭";

            this.Controls.Add(lblNotice);
            this.Controls.Add(btnClose);
            this.AcceptButton = btnClose;
            this.CancelButton = btnClose;
            this.ClientSize = new Size(360, 140);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "云印章";
        }
    }
}
