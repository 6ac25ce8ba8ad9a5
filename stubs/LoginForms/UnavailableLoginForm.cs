// The body shared by the stand-ins for login forms whose sign-in service is not rebuilt
// (CloudLoginForm, SelectLoginForm): a plain form that only says so and closes, so the calling
// code runs on.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrimeTor.UI.Dialog
{
    public class UnavailableLoginForm : Form
    {
        public UnavailableLoginForm(string notice, string title)
        {
            Label lblNotice = new Label();
            lblNotice.Dock = DockStyle.Fill;
            lblNotice.Padding = new Padding(12);
            lblNotice.Text = notice;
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
            this.Text = title;
        }
    }
}
