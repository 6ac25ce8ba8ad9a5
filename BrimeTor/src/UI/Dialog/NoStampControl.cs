/*
 * Shows a small topmost message box whose text and single button depend on a stamp type and on the
 * saved certificate type. Callers choose the message with SetText after the form is built. A click
 * on the button either launches an external process and closes the form, or only closes it,
 * depending on the caption SetText left on the button.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace BrimeTor.UI.Dialog;

public class NoStampControl : Form
{
	private IContainer components;

	private Label messageLabel;

	private Button actionButton;

	private PictureBox iconPictureBox;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public NoStampControl()
	{
		eIQAJ3BrGWBNhiB9AM.edJcH9OrQ64WNrbZRf.BkiSYsqzlisWi();
		InitializeComponent();
	}

	/// <summary>
	/// The stampType is compared with four lookup strings in turn, and an unmatched value keeps the
	/// default text. The first and fourth cases replace the button caption. No branch restores that
	/// caption, so one set by an earlier call carries over to later calls.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetText(string stampType)
	{
		string text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(24065);
		actionButton.Visible = true;
		string certType = AppPreferences.Instance.CertType;
		if (stampType == e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(18376))
		{
			text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51278);
			// The saved certificate type changes the message only for the first stamp type.
			if (certType == e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(8826))
			{
				text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51310);
			}
			actionButton.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(40572);
		}
		else if (stampType == e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(18060))
		{
			text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51354);
		}
		else if (stampType == e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(24062))
		{
			text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51406);
		}
		else if (stampType == e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(23766))
		{
			text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51460);
			actionButton.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(40572);
		}
		messageLabel.Text = text;
	}

	/// <summary>
	/// A non-empty tip replaces the chosen message, but the button's caption and visibility still
	/// come from SetText(stampType).
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public void SetText(string stampType, string tip)
	{
		SetText(stampType);
		if (!string.IsNullOrEmpty(tip))
		{
			messageLabel.Text = tip;
		}
	}

	/// <summary>
	/// Only the caption that InitializeComponent sets launches the process, so after the first or
	/// fourth SetText case a click just closes the form. If Process.Start fails, the error is
	/// swallowed and the form still closes.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void actionButton_Click(object sender, EventArgs e)
	{
		try
		{
			string text = actionButton.Text;
			if (text.Equals(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51510)))
			{
				Process.Start(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51524), e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51552));
				Close();
			}
			else
			{
				Close();
			}
		}
		catch
		{
			Close();
		}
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
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(NoStampControl));
		messageLabel = new Label();
		actionButton = new Button();
		iconPictureBox = new PictureBox();
		((ISupportInitialize)(iconPictureBox)).BeginInit();
		SuspendLayout();
		messageLabel.AutoEllipsis = true;
		messageLabel.Font = new Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(21140), 12f, FontStyle.Regular, GraphicsUnit.Point, 134);
		messageLabel.Location = new Point(61, 23);
		messageLabel.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51624);
		messageLabel.Size = new Size(252, 41);
		messageLabel.TabIndex = 1;
		messageLabel.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51640);
		actionButton.Location = new Point(129, 84);
		actionButton.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(40558);
		actionButton.Size = new Size(75, 23);
		actionButton.TabIndex = 4;
		actionButton.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51510);
		actionButton.UseVisualStyleBackColor = true;
		actionButton.Click += actionButton_Click;
		iconPictureBox.Image = (Image)componentResourceManager.GetObject(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(42012));
		iconPictureBox.Location = new Point(16, 23);
		iconPictureBox.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(42050);
		iconPictureBox.Size = new Size(30, 32);
		iconPictureBox.TabIndex = 5;
		iconPictureBox.TabStop = false;
		AutoScaleDimensions = new SizeF(6f, 12f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(329, 125);
		Controls.Add(iconPictureBox);
		Controls.Add(actionButton);
		Controls.Add(messageLabel);
		Icon = (Icon)componentResourceManager.GetObject(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51692));
		Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51716);
		ShowIcon = false;
		StartPosition = FormStartPosition.CenterScreen;
		TopMost = true;
		((ISupportInitialize)(iconPictureBox)).EndInit();
		ResumeLayout(performLayout: false);
	}
}
