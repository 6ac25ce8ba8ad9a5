/*
 * Prompts for a token password and stores it once the token reader accepts it. The OK button runs
 * the event handler, which calls the parameterless check method and turns any exception it throws
 * into an Abort result. In "Single" mode the check first needs a loaded token whose TrustID
 * matches the first seal before it tries the password. A wrong password leaves the dialog open,
 * and Cancel closes it with Cancel.
 */
using System;
using System.Windows.Forms;

namespace BrimeTor.UI.Dialog
{
	public class PinForm : Form
	{
		/// <summary>
		/// Only the exact value "Single" turns on the token and seal checks and the extra copy of
		/// the password; any other value skips them.
		/// </summary>
		private string SignerType;
		private System.ComponentModel.IContainer components;
		private TextBox txtPin;
		private Button buttonOK;
		private Button buttonCancel;
		private Label labelPin;

		#region Construct and UI
		public PinForm(string type)
		{
			this.InitializeComponent();
			this.SignerType = type;
		}

		private void PinForm_Load(object sender, EventArgs e)
		{
		}

		private void buttonOK_Click()
		{
			string txtPIN = this.txtPin.Text;
			// Empty input shows a message and returns without touching the token, so the dialog
			// stays open, but input made only of spaces passes this check.
			if (txtPIN == string.Empty)
			{
				MessageBox.Show("密码不能为空！");
				return;
			}
			// In single-signer mode a token must already be read and the document must carry at
			// least one seal; the key's TrustID has to equal that of the first seal, otherwise the
			// dialog cancels before the password is checked.
			if (this.SignerType.Equals("Single"))
			{
				if (PdfViewer.PdfViewControl.CurrentTokenInfo == null)
				{
					ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3006));
					this.DialogResult = DialogResult.Cancel;
					return;
				}
				if (PdfViewer.BookContainer.DocumentPDU.ListStampPDU.Count > 0)
				{
					PdfViewer.StampPDU stampPDU = PdfViewer.BookContainer.DocumentPDU.ListStampPDU[0];
					if (stampPDU.TrustID != PdfViewer.PdfViewControl.CurrentTokenInfo.TrustID)
					{
						ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3007));
						this.DialogResult = DialogResult.Cancel;
						return;
					}
				}
				else
				{
					ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(3009));
					this.DialogResult = DialogResult.Cancel;
					return;
				}
			}
			// The password is stored only after LoginKeyCheck returns true; single-signer mode
			// also copies it to SignerParamWindow.
			try
			{
				if (Token.TokenReader.LoginKeyCheck(txtPIN))
				{
					if (this.SignerType.Equals("Single"))
					{
						Token.TokenReader.PIN = txtPIN;
						SignerParamWindow.PIN = txtPIN;
					}
					else
					{
						Token.TokenReader.PIN = txtPIN;
					}
					this.DialogResult = DialogResult.OK;
					this.Close();
				}
				else
				{
					// None leaves the dialog open so the user can enter the password again.
					this.DialogResult = DialogResult.None;
				}
			}
			catch (LocalException ex)
			{
				throw ex;
			}
			catch (Exception e2)
			{
				SystemLogger.Log("输入口令", SystemLogger.LogLevel.ERROR, e2);
				throw new LocalException(1002);
			}
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Any exception from the check, including a rethrown LocalException, ends the dialog with
		/// Abort, so callers must treat Abort as a failed login.
		/// </summary>
		private void buttonOK_Click(object sender, EventArgs e)
		{
			try
			{
				this.buttonOK_Click();
			}
			catch
			{
				this.DialogResult = DialogResult.Abort;
				this.Close();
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
			this.labelPin.Size = new System.Drawing.Size(47, 12);
			this.labelPin.TabIndex = 0;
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
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(179, 69);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 3;
			this.buttonCancel.Text = "取消";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			base.AcceptButton = this.buttonOK;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.buttonCancel;
			base.ClientSize = new System.Drawing.Size(346, 103);
			base.Controls.Add(this.buttonCancel);
			base.Controls.Add(this.buttonOK);
			base.Controls.Add(this.txtPin);
			base.Controls.Add(this.labelPin);
			base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "PinForm";
			base.ShowIcon = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "用户登录";
			base.Load += new EventHandler(this.PinForm_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
		#endregion
	}
}
