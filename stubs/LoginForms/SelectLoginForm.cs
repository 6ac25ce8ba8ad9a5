// Stand-in for the seal-server login chooser of another version of the product (SimpleButton's
// "register" button opens it). The sign-in services behind it are not rebuilt: this plain form
// only says so and closes, so the calling code runs on.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrimeTor.UI.Dialog
{
    public class SelectLoginForm : Form
    {
        public SelectLoginForm()
        {
            Label lblNotice = new Label();
            lblNotice.Dock = DockStyle.Fill;
            lblNotice.Padding = new Padding(12);
            lblNotice.Text = "盖章服务器登录在此版本中不可用。\nSeal server sign-in is not available in this build.";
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
            this.Text = "盖章服务器";
        }
    }
}
