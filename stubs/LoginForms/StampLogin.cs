// Stand-in for the seal login form of another version of the product (StampModeControl opens it
// for the token seal types before stamping). Its sign-in service is not rebuilt: this plain form
// asks only whether to go on. OK lets the caller reload the seals from the key (StampReader) and
// place the first one; Cancel stops there.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrimeTor.UI.Dialog
{
    public class StampLogin : Form
    {
        public StampLogin()
        {
            Label lblNotice = new Label();
            lblNotice.Dock = DockStyle.Fill;
            lblNotice.Padding = new Padding(12);
            lblNotice.Text = "印章登录服务在此版本中不可用，将直接读取令牌中的印章。\nSeal sign-in is not available in this build; the seals are read from the key.";
            lblNotice.TextAlign = ContentAlignment.MiddleCenter;

            Button btnOK = new Button();
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Size = new Size(75, 25);
            btnOK.Text = "确定";

            Button btnCancel = new Button();
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Size = new Size(75, 25);
            btnCancel.Text = "取消";

            Panel buttons = new Panel();
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 40;
            btnOK.Location = new Point(190, 8);
            btnCancel.Location = new Point(273, 8);
            buttons.Controls.Add(btnOK);
            buttons.Controls.Add(btnCancel);

            this.Controls.Add(lblNotice);
            this.Controls.Add(buttons);
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.ClientSize = new Size(360, 150);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "印章登录";
        }
    }
}
