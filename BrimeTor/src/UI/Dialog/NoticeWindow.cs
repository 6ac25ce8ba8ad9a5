/*
 * Shows a fixed notice with a warning, a link and a close button, and reports the user's choice
 * through DialogResult. The close button gives Cancel, and the link gives OK after it has launched
 * an external process.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace BrimeTor.UI.Dialog;

public class NoticeWindow : Form
{
	private IContainer components;

	private LinkLabel downloadLinkLabel;

	private Label warningLabel;

	private Button closeButton;

	private Label firstHintLabel;

	private Label secondHintLabel;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public NoticeWindow()
	{
		eIQAJ3BrGWBNhiB9AM.edJcH9OrQ64WNrbZRf.BkiSYsqzlisWi();
		InitializeComponent();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void closeButton_Click(object sender, EventArgs e)
	{
		// Cancel lets the caller tell a plain close apart from a followed link.
		DialogResult = DialogResult.Cancel;
		Close();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void downloadLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		Process.Start(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51748), e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51776));
		// OK is set only after Process.Start has returned.
		DialogResult = DialogResult.OK;
		Close();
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
		downloadLinkLabel = new LinkLabel();
		warningLabel = new Label();
		closeButton = new Button();
		firstHintLabel = new Label();
		secondHintLabel = new Label();
		SuspendLayout();
		downloadLinkLabel.AutoSize = true;
		downloadLinkLabel.Location = new Point(16, 47);
		downloadLinkLabel.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51896);
		downloadLinkLabel.Size = new Size(149, 12);
		downloadLinkLabel.TabIndex = 0;
		downloadLinkLabel.TabStop = true;
		downloadLinkLabel.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51908);
		downloadLinkLabel.LinkClicked += downloadLinkLabel_LinkClicked;
		warningLabel.AutoSize = true;
		warningLabel.ForeColor = Color.Red;
		warningLabel.Location = new Point(16, 9);
		warningLabel.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51936);
		warningLabel.Size = new Size(317, 24);
		warningLabel.TabIndex = 1;
		warningLabel.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51952);
		closeButton.Location = new Point(141, 123);
		closeButton.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(42762);
		closeButton.Size = new Size(75, 23);
		closeButton.TabIndex = 2;
		closeButton.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49534);
		closeButton.UseVisualStyleBackColor = true;
		closeButton.Click += closeButton_Click;
		firstHintLabel.AutoSize = true;
		firstHintLabel.ForeColor = Color.Red;
		firstHintLabel.Location = new Point(220, 76);
		firstHintLabel.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43188);
		firstHintLabel.Size = new Size(113, 12);
		firstHintLabel.TabIndex = 3;
		firstHintLabel.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(52036);
		secondHintLabel.AutoSize = true;
		secondHintLabel.ForeColor = Color.Red;
		secondHintLabel.Location = new Point(220, 100);
		secondHintLabel.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(52066);
		secondHintLabel.Size = new Size(113, 12);
		secondHintLabel.TabIndex = 4;
		secondHintLabel.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(52074);
		AutoScaleDimensions = new SizeF(6f, 12f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(354, 158);
		Controls.Add(secondHintLabel);
		Controls.Add(firstHintLabel);
		Controls.Add(closeButton);
		Controls.Add(warningLabel);
		Controls.Add(downloadLinkLabel);
		FormBorderStyle = FormBorderStyle.FixedToolWindow;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(26446);
		StartPosition = FormStartPosition.CenterScreen;
		Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(41246);
		ResumeLayout(performLayout: false);
		PerformLayout();
	}
}
