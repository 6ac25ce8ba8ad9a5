using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using e5d1OZESgxkHKTAiuF;

namespace BrimeTor.UI.Dialog
{
	public class AboutWindow : Form
	{
		private string infoFilePath;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel separatorPanel;
		private System.Windows.Forms.Panel bottomPanel;
		private System.Windows.Forms.Button launchButton;
		private System.Windows.Forms.Label valueLabel5;
		private System.Windows.Forms.Label valueLabel3;
		private System.Windows.Forms.Label valueLabel2;
		private System.Windows.Forms.Label valueLabel1;
		private System.Windows.Forms.Label captionLabel5;
		private System.Windows.Forms.Label captionLabel4;
		private System.Windows.Forms.Label captionLabel3;
		private System.Windows.Forms.Label captionLabel2;
		private System.Windows.Forms.Label captionLabel1;
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.PictureBox logoPictureBox;
		private System.Windows.Forms.LinkLabel valueLinkLabel;
		private System.Windows.Forms.Label machineCodeCaptionLabel;
		private System.Windows.Forms.Label machineCodeLabel;

	    [MethodImpl(MethodImplOptions.NoInlining)]
		public AboutWindow()
		{eIQAJ3BrGWBNhiB9AM.edJcH9OrQ64WNrbZRf.BkiSYsqzlisWi();
			infoFilePath = Application.StartupPath +
				eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43128);
			InitializeComponent();
			LoadInfo();
		}

	    [MethodImpl(MethodImplOptions.NoInlining)]
		private void LoadInfo()
		{
			try
			{
				valueLabel1.Text =
					ReadValue(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43156));
				valueLabel2.Text =
					ReadValue(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43174));
				valueLabel3.Text =
					ReadValue(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43188));
				valueLinkLabel.Text =
					ReadValue(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43198));
				valueLabel5.Text =
					ReadValue(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43208));
				
				string machineCode =
					BrimeTor.Util.ComputerInfoUtil.GetDiskGuid();
				
				if (string.IsNullOrEmpty(machineCode))
				{
					BrimeTor.Util.ComputerInfoUtil.CreateDiskGuid();
					machineCode = BrimeTor.Util.ComputerInfoUtil
						.GetDiskGuid();	
				}
				
				machineCodeLabel.Text = machineCode;
				
				if (AppPreferences.Instance.Title != eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43222))
				{
					logoPictureBox.Visible = false;
					
					int titleY = titleLabel.Location.Y;
					
					titleLabel.Location = new
						Point(45, titleY);
				}
			}
			catch (Exception ex)
			{
				SystemLogger.Log(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43232), ex);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private string ReadValue(string key)
		{
			string result = "";
			if (!System.IO.File.Exists(infoFilePath))
			{
					return "";
			}

			try
			{
				System.IO.StreamReader reader =
					new System.IO.StreamReader(infoFilePath,
					System.Text.Encoding.Default);
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					int index = line
						.IndexOf(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(16694));
					if (index >= 0)
					{
						string name = line
							.Substring(0,
								index);
						string value =
							line.Substring(index +
								1, line.Length -
									index - 1);
						if (name == key)
						{
							result =
								value;
							break;
						}
					}
				}

				reader.Close();
			}
			catch
			{
				result = "";
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void closeButton_Click(object sender, EventArgs e)
		{
			Close();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void AboutWindow_Load(object sender, EventArgs e)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
	    private void launchButton_Click(object sender, EventArgs e)
		{
			System.Diagnostics.Process process =
				new System.Diagnostics.Process();
			process.StartInfo.FileName =
				Application.StartupPath +
				eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43258);
			process.Start();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void valueLinkLabel_LinkClicked(object sender,
			LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43286));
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
			System.ComponentModel.ComponentResourceManager resources = new
				System.ComponentModel.ComponentResourceManager(typeof(BrimeTor.UI.Dialog.AboutWindow));
			closeButton = new System.Windows.Forms.Button();
			titleLabel = new System.Windows.Forms.Label();
			captionLabel1 = new System.Windows.Forms.Label();
			captionLabel2 = new System.Windows.Forms.Label();
			captionLabel3 = new System.Windows.Forms.Label();
			captionLabel4 = new System.Windows.Forms.Label();
			captionLabel5 = new System.Windows.Forms.Label();
			valueLabel1 = new System.Windows.Forms.Label();
			valueLabel2 = new System.Windows.Forms.Label();
			valueLabel3 = new System.Windows.Forms.Label();
			valueLabel5 = new System.Windows.Forms.Label();
			launchButton = new System.Windows.Forms.Button();
			bottomPanel = new System.Windows.Forms.Panel();
			separatorPanel = new System.Windows.Forms.Panel();
			logoPictureBox = new System.Windows.Forms.PictureBox();
			valueLinkLabel = new System.Windows.Forms.LinkLabel();
			machineCodeCaptionLabel = new System.Windows.Forms.Label();
			machineCodeLabel = new System.Windows.Forms.Label();
			bottomPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(logoPictureBox)).BeginInit();
			this.SuspendLayout();
			// 
			// closeButton
			// 
			this.closeButton.Font = new System.Drawing.Font(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.closeButton.Location = new System.Drawing.Point(393, 9);
			this.closeButton.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43348);
			this.closeButton.Size = new System.Drawing.Size(75, 24);
			this.closeButton.TabIndex = 0;
			this.closeButton.Text = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43366);
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click +=
				new System.EventHandler(closeButton_Click);
			// 
			// titleLabel
			// 
			this.titleLabel.AutoSize = true;
			this.titleLabel.Font = new System.Drawing.Font(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
			this.titleLabel.Location = new System.Drawing.Point(143, 23);
			this.titleLabel.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43376);
			this.titleLabel.Size = new System.Drawing.Size(112 + 10, 17 + 5);
			this.titleLabel.TabIndex = 1;
			this.titleLabel.Text = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43394);
			// 
			// captionLabel1
			// 
			this.captionLabel1.AutoSize = true;
			this.captionLabel1.Font = new System.Drawing.Font(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.captionLabel1.Location = new System.Drawing.Point(45, 55);
			this.captionLabel1.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(33852);
			this.captionLabel1.Size = new System.Drawing.Size(60, 17);
			this.captionLabel1.TabIndex = 2;
			this.captionLabel1.Text = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43412);
			// 
			// captionLabel2
			// 
			this.captionLabel2.AutoSize = true;
			this.captionLabel2.Font = new System.Drawing.Font(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.captionLabel2.Location = new System.Drawing.Point(45, 77);
			this.captionLabel2.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(30744);
			this.captionLabel2.Size = new System.Drawing.Size(57 + 11, 17);
			this.captionLabel2.TabIndex = 3;
			this.captionLabel2.Text = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43430);
			// 
			// captionLabel3
			// 
			this.captionLabel3.AutoSize = true;
			this.captionLabel3.Font = new System.Drawing.Font(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.captionLabel3.Location = new System.Drawing.Point(45, 100);
			this.captionLabel3.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(42478);
			this.captionLabel3.Size = new System.Drawing.Size(68, 17);
			this.captionLabel3.TabIndex = 4;
			this.captionLabel3.Text = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43444);
			// 
			// captionLabel4
			// 
			this.captionLabel4.AutoSize = true;
			this.captionLabel4.Font = new System.Drawing.Font(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.captionLabel4.Location = new System.Drawing.Point(45, 122);
			this.captionLabel4.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(42082);
			this.captionLabel4.Size = new System.Drawing.Size(54 + 14, 17);
			this.captionLabel4.TabIndex = 5;
			this.captionLabel4.Text = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43458);
			// 
			// captionLabel5
			// 
			this.captionLabel5.AutoSize = true;
			this.captionLabel5.Font = new System.Drawing.Font(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.captionLabel5.Location = new System.Drawing.Point(45, 145);
			this.captionLabel5.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(36134);
			this.captionLabel5.Size = new System.Drawing.Size(55 + 13, 17);
			this.captionLabel5.TabIndex = 6;
			this.captionLabel5.Text = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43472);
			// 
			// valueLabel1
			// 
			this.valueLabel1.AutoSize = true;
			this.valueLabel1.Font = new System.Drawing.Font(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.valueLabel1.Location = new System.Drawing.Point(116, 55);
			this.valueLabel1.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43486);
			this.valueLabel1.Size = new System.Drawing.Size(32, 17);
			this.valueLabel1.TabIndex = 7;
			this.valueLabel1.Text = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43510);
			// 
			// valueLabel2
			// 
			this.valueLabel2.AutoSize = true;
			this.valueLabel2.Font = new System.Drawing.Font(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.valueLabel2.Location = new System.Drawing.Point(116, 77);
			this.valueLabel2.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43520);
			this.valueLabel2.Size = new System.Drawing.Size(32, 17);
			this.valueLabel2.TabIndex = 8;
			this.valueLabel2.Text = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43510);
			// 
			// valueLabel3
			// 
			this.valueLabel3.AutoSize = true;
			this.valueLabel3.Font = new System.Drawing.Font(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.valueLabel3.Location = new System.Drawing.Point(116, 100);
			this.valueLabel3.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43540);
			this.valueLabel3.Size = new System.Drawing.Size(32, 17);
			this.valueLabel3.TabIndex = 9;
			this.valueLabel3.Text = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43510);
			// 
			// valueLabel5
			// 
			this.valueLabel5.AutoSize = true;
			this.valueLabel5.Font = new System.Drawing.Font(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.valueLabel5.Location = new System.Drawing.Point(116, 145);
			this.valueLabel5.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43556);
			this.valueLabel5.Size = new System.Drawing.Size(32, 17);
			this.valueLabel5.TabIndex = 11;
			this.valueLabel5.Text = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43510);
			// 
			// launchButton
			// 
			this.launchButton.Font = new System.Drawing.Font(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.launchButton.Location = new System.Drawing.Point(47, 9);
			this.launchButton.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43576);
			this.launchButton.Size = new System.Drawing.Size(75, 24);
			this.launchButton.TabIndex = 12;
			this.launchButton.Text = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43594);
			this.launchButton.UseVisualStyleBackColor = true;
			this.launchButton.Click +=
				new System.EventHandler(launchButton_Click);
			// 
			// bottomPanel
			// 
			this.bottomPanel.Controls.Add(this.separatorPanel);
			this.bottomPanel.Controls.Add(this.closeButton);
			this.bottomPanel.Controls.Add(this.launchButton);
			this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bottomPanel.Location = new System.Drawing.Point(0, 212);
			this.bottomPanel.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(35550);
			this.bottomPanel.Size = new System.Drawing.Size(509, 40);
			this.bottomPanel.TabIndex = 14;
			// 
			// separatorPanel
			// 
			this.separatorPanel.BackColor = System.Drawing.SystemColors.ControlDark;
			this.separatorPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.separatorPanel.Location = new System.Drawing.Point(0, 0);
			this.separatorPanel.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(35592);
			this.separatorPanel.Size = new System.Drawing.Size(509, 1);
			this.separatorPanel.TabIndex = 1;
			// 
			// logoPictureBox
			// 
			this.logoPictureBox.Image = (System.Drawing.Image)resources.GetObject(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43606));
			this.logoPictureBox.Location = new System.Drawing.Point(40, 17);
			this.logoPictureBox.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43644);
			this.logoPictureBox.Size = new System.Drawing.Size(100, 32);
			this.logoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.logoPictureBox.TabIndex = 15;
			this.logoPictureBox.TabStop = false;
			// 
			// valueLinkLabel
			// 
			this.valueLinkLabel.AutoSize = true;
			this.valueLinkLabel.Font = new System.Drawing.Font(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.valueLinkLabel.Location = new System.Drawing.Point(116, 122);
			this.valueLinkLabel.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43670);
			this.valueLinkLabel.Size = new System.Drawing.Size(32, 17);
			this.valueLinkLabel.TabIndex = 16;
			this.valueLinkLabel.TabStop = true;
			this.valueLinkLabel.Text = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43510);
			this.valueLinkLabel.LinkClicked +=
				new LinkLabelLinkClickedEventHandler(valueLinkLabel_LinkClicked);
			// 
			// machineCodeCaptionLabel
			// 
			this.machineCodeCaptionLabel.AutoSize = true;
			this.machineCodeCaptionLabel.Font = new System.Drawing.Font(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.machineCodeCaptionLabel.Location = new System.Drawing.Point(44, 169);
			this.machineCodeCaptionLabel.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(39872);
			this.machineCodeCaptionLabel.Size = new System.Drawing.Size(55 + 13, 17);
			this.machineCodeCaptionLabel.TabIndex = 17;
			this.machineCodeCaptionLabel.Text = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43686);
			// 
			// machineCodeLabel
			// 
			this.machineCodeLabel.AutoSize = true;
			this.machineCodeLabel.Font = new System.Drawing.Font(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.machineCodeLabel.Location = new System.Drawing.Point(116, 169);
			this.machineCodeLabel.MaximumSize = new System.Drawing.Size(400, 0);
			this.machineCodeLabel.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43704);
			this.machineCodeLabel.Size = new System.Drawing.Size(32, 17);
			this.machineCodeLabel.TabIndex = 18;
			this.machineCodeLabel.Text = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43510);
			// 
			// AboutWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(509, 252);
			this.Controls.Add(this.machineCodeLabel);
			this.Controls.Add(this.machineCodeCaptionLabel);
			this.Controls.Add(this.valueLinkLabel);
			this.Controls.Add(this.logoPictureBox);
			this.Controls.Add(this.bottomPanel);
			this.Controls.Add(this.valueLabel5);
			this.Controls.Add(this.valueLabel3);
			this.Controls.Add(this.valueLabel2);
			this.Controls.Add(this.valueLabel1);
			this.Controls.Add(this.captionLabel5);
			this.Controls.Add(this.captionLabel4);
			this.Controls.Add(this.captionLabel3);
			this.Controls.Add(this.captionLabel2);
			this.Controls.Add(this.captionLabel1);
			this.Controls.Add(this.titleLabel);
			this.Font = new System.Drawing.Font(eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(21140), 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43232);
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(39652);
			this.Load +=
				new System.EventHandler(AboutWindow_Load);
			this.bottomPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(logoPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
