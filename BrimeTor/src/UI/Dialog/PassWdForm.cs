/*
 * Asks for a password, up to 32 characters, in a small topmost dialog and exposes it through
 * Password after the dialog ends. OK copies the text box into the field and Cancel clears it.
 * Password is empty on a fresh form and after Cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace BrimeTor.UI.Dialog;

public class PassWdForm : Form
{
	private string password;

	private IContainer components;

	private Label promptLabel;

	private Label infoLabel;

	private Label passwordLabel;

	private TextBox passwordTextBox;

	private Button okButton;

	private Button cancelButton;

	public string Password
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		get
		{
			return password;
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	public PassWdForm()
	{
		eIQAJ3BrGWBNhiB9AM.edJcH9OrQ64WNrbZRf.BkiSYsqzlisWi();
		InitializeComponent();
		password = string.Empty;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void okButton_Click(object sender, EventArgs e)
	{
		// Under ShowDialog, setting DialogResult closes the form. Pressing Enter runs this same
		// handler because okButton is the AcceptButton.
		password = passwordTextBox.Text;
		DialogResult = DialogResult.OK;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void cancelButton_Click(object sender, EventArgs e)
	{
		// Clearing the field keeps text typed before a cancel from reaching the caller.
		password = string.Empty;
		DialogResult = DialogResult.Cancel;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}

		base.Dispose(disposing);
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void InitializeComponent()
	{
		promptLabel = new Label();
		infoLabel = new Label();
		passwordLabel = new Label();
		passwordTextBox = new TextBox();
		okButton = new Button();
		cancelButton = new Button();
		SuspendLayout();
		promptLabel.AutoSize = true;
		promptLabel.Location = new Point(49, 21);
		promptLabel.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(33852);
		promptLabel.Size = new Size(35, 12);
		promptLabel.TabIndex = 3;
		promptLabel.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(52108);
		infoLabel.AutoSize = true;
		infoLabel.Location = new Point(90, 21);
		infoLabel.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(52118);
		infoLabel.Size = new Size(161, 12);
		infoLabel.TabIndex = 4;
		infoLabel.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(52130);
		passwordLabel.AutoSize = true;
		passwordLabel.Location = new Point(49, 50);
		passwordLabel.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(30744);
		passwordLabel.Size = new Size(35, 12);
		passwordLabel.TabIndex = 5;
		passwordLabel.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(52160);
		passwordTextBox.Location = new Point(90, 47);
		passwordTextBox.MaxLength = 32;
		passwordTextBox.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(52170);
		passwordTextBox.PasswordChar = '*';
		passwordTextBox.Size = new Size(149, 21);
		passwordTextBox.TabIndex = 0;
		okButton.Location = new Point(51, 89);
		okButton.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(40558);
		okButton.Size = new Size(75, 23);
		okButton.TabIndex = 1;
		okButton.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(52190);
		okButton.UseVisualStyleBackColor = true;
		okButton.Click += okButton_Click;
		cancelButton.DialogResult = DialogResult.Cancel;
		cancelButton.Location = new Point(164, 89);
		cancelButton.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49512);
		cancelButton.Size = new Size(75, 23);
		cancelButton.TabIndex = 2;
		cancelButton.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(52198);
		cancelButton.UseVisualStyleBackColor = true;
		cancelButton.Click += cancelButton_Click;
		AcceptButton = okButton;
		AutoScaleDimensions = new SizeF(6f, 12f);
		AutoScaleMode = AutoScaleMode.Font;
		CancelButton = cancelButton;
		ClientSize = new Size(288, 130);
		Controls.Add(cancelButton);
		Controls.Add(okButton);
		Controls.Add(passwordTextBox);
		Controls.Add(passwordLabel);
		Controls.Add(infoLabel);
		Controls.Add(promptLabel);
		FormBorderStyle = FormBorderStyle.FixedToolWindow;
		Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(52214);
		StartPosition = FormStartPosition.CenterScreen;
		Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(52238);
		TopMost = true;
		ResumeLayout(performLayout: false);
		PerformLayout();
	}
}
