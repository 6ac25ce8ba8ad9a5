using System;
using System.Windows.Forms;
using BrimeTor.Token;

namespace BrimeTor.UI.Dialog
{
	/// <summary>
	/// The login to the key before its seals are read (StampModeControl.AddSeal): OK only when the
	/// PIN logs in (TokenReader.LoginIn, as NewForm.UKeyLogin does, which also sets the user certificate).
	/// </summary>
	public class StampLogin : Form
	{
		private TextBox txtPin;
		private Button buttonOK;
		private Button buttonCancel;
		private Label labelPin;

		public StampLogin()
		{
			this.InitializeComponent();
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			string txtPIN = this.txtPin.Text;
			// An empty PIN is refused before it reaches the key.
			if (txtPIN == string.Empty)
			{
				MessageBox.Show("密码不能为空！");
				return;
			}
			// Only a successful login closes with OK; a wrong PIN keeps the dialog open for
			// another try.
			if (TokenReader.LoginIn(txtPIN))
			{
				this.DialogResult = DialogResult.OK;
				this.Close();
			}
			else
			{
				MessageBox.Show(ResMgr.GetString("pin_error"));
			}
		}

		/// <summary>
		/// Enter runs buttonOK_Click through AcceptButton; Esc closes with Cancel through
		/// CancelButton.
		/// </summary>
		private void InitializeComponent()
		{
			this.labelPin = new Label();
			this.txtPin = new TextBox();
			this.buttonOK = new Button();
			this.buttonCancel = new Button();
			base.SuspendLayout();
			this.labelPin.AutoSize = true;
			this.labelPin.Location = new System.Drawing.Point(57, 29);
			this.labelPin.Name = "labelPin";
			this.labelPin.Text = "用户密码:";
			this.txtPin.Location = new System.Drawing.Point(110, 25);
			this.txtPin.MaxLength = 32;
			this.txtPin.Name = "txtPin";
			this.txtPin.PasswordChar = '*';
			this.txtPin.Size = new System.Drawing.Size(171, 21);
			this.txtPin.TabIndex = 1;
			this.buttonOK.Location = new System.Drawing.Point(98, 69);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "确认";
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(179, 69);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "取消";
			base.AcceptButton = this.buttonOK;
			base.CancelButton = this.buttonCancel;
			base.ClientSize = new System.Drawing.Size(346, 103);
			base.Controls.Add(this.buttonCancel);
			base.Controls.Add(this.buttonOK);
			base.Controls.Add(this.txtPin);
			base.Controls.Add(this.labelPin);
			base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "StampLogin";
			base.ShowIcon = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "印章登录";
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
