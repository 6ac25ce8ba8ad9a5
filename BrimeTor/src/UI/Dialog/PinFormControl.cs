/*
 * A PIN entry panel that logs into a certificate device and then reloads stamps of the type set by
 * SetStampType. When the panel becomes visible, the AppPreferences cert type decides what it
 * shows. For "UKEY" it shows the certificate combo, which starts a one-shot timer to run InitUkey
 * off the UI thread and then fills the combo on the UI thread. For any other type it shows only a
 * device prompt. OK checks the PIN, records the certificate and PIN in TokenReader, reads stamps,
 * and refreshes StampForm.
 */
using BrimeTor.Token;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

namespace BrimeTor.UI.Dialog
{
	public class PinFormControl : UserControl
	{
		private string StampType;
		private IContainer components;
		private Label labelPin;
		private TextBox txtPin;
		private Button buttonOK;
		private Button buttonCancel;
		private Label labelCert;
		private ComboBox comCert;
		private Label labelUkey;

		/// <summary>
		/// Placed over the PIN box by the constructor and hidden by stampsLoaded once a stamp read
		/// ends.
		/// </summary>
		private TipsBox2 tipBox = new TipsBox2("Loading...");

		private BackgroundWorker bwGetStamps = new BackgroundWorker();

		/// <summary>
		/// When set, OK clicks return at once; every path that reaches the end of a login or stamp
		/// read clears it.
		/// </summary>
		private bool bRunning;

		/// <summary>
		/// Keeps the previous list when a stamp read throws, because the assignment then never
		/// runs.
		/// </summary>
		private List<OBVAVANStamp> cachedStamps = new List<OBVAVANStamp>();

		/// <summary>
		/// Static, so InitUkey calls from every instance of this control are serialized.
		/// </summary>
		private static object objLocker = new object();

		#region Construct and UI

		public PinFormControl()
		{
			this.InitializeComponent();
			this.bwGetStamps.DoWork += new DoWorkEventHandler(this.bwGetStamps_DoWork);
			this.bwGetStamps.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.bwGetStamps_RunWorkerCompleted);
			base.Controls.Add(this.tipBox);
			// Same location as txtPin, so the loading tip covers the PIN box until it is hidden.
			this.tipBox.Location = this.txtPin.Location;
			this.tipBox.BringToFront();
		}

		public void SetStampType(string stampType)
		{
			this.StampType = stampType;
		}

		private void bwGetStamps_DoWork(object sender, DoWorkEventArgs e)
		{
			this.refreshStamps();
		}

		private void refreshStamps()
		{
			try
			{
				// Passes true along with the stamp type set by SetStampType; a null StampType is
				// passed through unchanged.
				this.cachedStamps = StampReader.GetStamps(this.StampType, true);
			}
			catch (LocalException ex)
			{
				SystemLogger.Log("更新印章出错", ex);
			}
			catch (Exception ex2)
			{
				SystemLogger.Log("更新印章出错", ex2);
			}
			finally
			{
				this.bRunning = false;
			}
		}

		private void bwGetStamps_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this.stampsLoaded();
		}

		private void stampsLoaded()
		{
			try
			{
				this.tipBox.Visible = false;
				// Errors from hiding the tip or updating StampForm are swallowed, so a failed
				// refresh gives no message.
				StampForm.Instance.UpdateData(this.StampType);
			}
			catch
			{
			}
			finally
			{
				this.bRunning = false;
			}
		}

		private void buttonOK_Click(object sender, EventArgs e)
		{
			this.buttonOK_Click();
		}

		private void buttonOK_Click()
		{
			try
			{
				if (this.bRunning)
				{
					return;
				}
				string text = this.txtPin.Text;
				// An empty PIN or no selected certificate stops here with a message and no device
				// login.
				if (text == string.Empty)
				{
					MessageBox.Show("请输入安全认证口令。");
					this.bRunning = false;
				}
				else if (TokenReader.getCertTrustID() == null)
				{
					MessageBox.Show("请选择数字证书。");
					this.bRunning = false;
				}
				else
				{
					// A failed PIN check only clears the flag here; any message for it has to come
					// from LoginKeyCheck.
					if (TokenReader.LoginKeyCheck(text))
					{
						UserInfo.SetUserCert(TokenReader.GetX509Certificate2(0));
						TokenReader.PIN = text;
						TipsBox2.Instance.ShowTipCenter("正在读取印章，请稍候......");
						// Runs refreshStamps and stampsLoaded directly on the UI thread rather
						// than through bwGetStamps, so the OK handler blocks until the stamps are
						// read.
						this.refreshStamps();
						this.stampsLoaded();
						this.bRunning = false;
						TipsBox2.Instance.HideTip();
					}
					else
					{
						this.bRunning = false;
					}
				}
			}
			catch (LocalException ex)
			{
				ExceptionBox.Show(ErrorLevel.ERROR, ex);
			}
			catch (Exception e)
			{
				SystemLogger.Log("登录SKF或者TDSKEY设备时发生异常", e);
				MessageBox.Show("登录过程中发生错误，请重试，错误代码[1001]！");
			}
			finally
			{
				// Runs on every exit, including the early return, so the tip is always hidden and
				// the flag is always cleared.
				this.bRunning = false;
				TipsBox2.Instance.HideTip();
			}
		}

		public void DoButtonOK()
		{
			this.buttonOK_Click();
		}

		public void EnableButtons(bool enable)
		{
			this.buttonOK.Enabled = enable;
			this.buttonCancel.Enabled = enable;
		}

		public void ClearPin()
		{
			this.txtPin.Text = "";
		}

		private void buttonCancel_Click(object sender, EventArgs e)
		{
			StampForm.Instance.Close();
		}

		private void UKeyCertControl()
		{
			this.labelCert.Visible = true;
			this.comCert.Visible = true;
			this.labelUkey.Visible = false;
		}

		private void OBVAVANCertControl()
		{
			try
			{
				string[] certNameList = OBVAVANClientUtil.GetCertNameList(false);
				if (certNameList == null)
				{
					this.comCert.Items.Clear();
				}
				else
				{
					this.comCert.Items.Clear();
					string[] array = certNameList;
					for (int i = 0; i < array.Length; i++)
					{
						string item = array[i];
						this.comCert.Items.Add(item);
					}
					// Selects the first certificate and sets CertIndex to 0 to match it. With a
					// null or empty list, the combo stays empty and CertIndex keeps its earlier
					// value.
					if (this.comCert.Items.Count > 0)
					{
						this.comCert.SelectedItem = this.comCert.Items[0];
						TokenReader.CertIndex = 0;
					}
				}
			}
			catch (Exception ex)
			{
				SystemLogger.Log("获取证书失败", ex);
			}
		}

		private void OBVAVANUkeyControl()
		{
			try
			{
				this.labelCert.Visible = false;
				this.comCert.Visible = false;
				this.labelUkey.Visible = true;
				// Puts the device prompt where the combo was, so it fills the gap left by the
				// hidden combo.
				System.Drawing.Point location = this.comCert.Location;
				this.labelUkey.Location = location;
			}
			catch
			{
			}
		}

		private void PinControl_VisibleChanged(object sender, EventArgs e)
		{
			if (this.Visible)
			{
				if (AppPreferences.Instance.CertType == "UKEY")
				{
					this.UKeyCertControl();
				}
				else
				{
					this.OBVAVANUkeyControl();
				}
			}
		}

		private void SelectCert_SelectionChangeCommitted(object sender, EventArgs e)
		{
			try
			{
				ComboBox comboBox = (ComboBox)sender;
				// The combo holds names in GetCertNameList order, so the selected index is used
				// directly as the token's certificate index.
				TokenReader.CertIndex = comboBox.SelectedIndex;
			}
			catch (Exception)
			{
			}
		}

		private void comCert_VisibleChanged(object sender, EventArgs e)
		{
			if (this.comCert.Visible)
			{
				// Each time the combo is shown again, the devices are initialized and the list is
				// reloaded.
				this.startInit();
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
			this.labelCert = new Label();
			this.comCert = new ComboBox();
			this.labelUkey = new Label();
			base.SuspendLayout();
			this.labelPin.AutoSize = true;
			this.labelPin.Font = new System.Drawing.Font("宋体", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.labelPin.Location = new System.Drawing.Point(71, 123);
			this.labelPin.Name = "labelPin";
			this.labelPin.Size = new System.Drawing.Size(56, 16);
			this.labelPin.TabIndex = 1;
			this.labelPin.Text = "安全口令:";
			this.txtPin.Location = new System.Drawing.Point(134, 118);
			this.txtPin.Name = "txtPin";
			this.txtPin.PasswordChar = '*';
			this.txtPin.Size = new System.Drawing.Size(221, 21);
			this.txtPin.TabIndex = 2;
			this.buttonOK.BackColor = System.Drawing.Color.Transparent;
			this.buttonOK.FlatStyle = FlatStyle.Flat;
			this.buttonOK.Location = new System.Drawing.Point(138, 165);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 25);
			this.buttonOK.TabIndex = 3;
			this.buttonOK.Text = "确认";
			this.buttonOK.UseVisualStyleBackColor = false;
			this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.FlatStyle = FlatStyle.Flat;
			this.buttonCancel.Location = new System.Drawing.Point(237, 165);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 25);
			this.buttonCancel.TabIndex = 4;
			this.buttonCancel.Text = "取消";
			this.buttonCancel.UseVisualStyleBackColor = true;
			this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
			this.labelCert.AutoSize = true;
			this.labelCert.Font = new System.Drawing.Font("宋体", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.labelCert.Location = new System.Drawing.Point(48, 64);
			this.labelCert.Name = "labelCert";
			this.labelCert.Size = new System.Drawing.Size(80, 16);
			this.labelCert.TabIndex = 6;
			this.labelCert.Text = "数字证书:";
			this.comCert.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comCert.FormattingEnabled = true;
			this.comCert.Location = new System.Drawing.Point(134, 65);
			this.comCert.Name = "comCert";
			this.comCert.Size = new System.Drawing.Size(221, 20);
			this.comCert.TabIndex = 7;
			this.comCert.SelectionChangeCommitted += new EventHandler(this.SelectCert_SelectionChangeCommitted);
			this.comCert.VisibleChanged += new EventHandler(this.comCert_VisibleChanged);
			this.labelUkey.AutoSize = true;
			this.labelUkey.Font = new System.Drawing.Font("宋体", 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
			this.labelUkey.Location = new System.Drawing.Point(48, 34);
			this.labelUkey.Name = "labelUkey";
			this.labelUkey.Size = new System.Drawing.Size(176, 16);
			this.labelUkey.TabIndex = 8;
			this.labelUkey.Text = "请确认已插入证书设备";
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.Controls.Add(this.labelUkey);
			base.Controls.Add(this.comCert);
			base.Controls.Add(this.labelCert);
			base.Controls.Add(this.buttonCancel);
			base.Controls.Add(this.buttonOK);
			base.Controls.Add(this.txtPin);
			base.Controls.Add(this.labelPin);
			base.Name = "PinFormControl";
			base.Size = new System.Drawing.Size(437, 250);
			base.VisibleChanged += new EventHandler(this.PinControl_VisibleChanged);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		#endregion

		#region OBVAVAN UKEY init
		private void startInit()
		{
			System.Timers.Timer timer = new System.Timers.Timer();
			timer.Elapsed += new ElapsedEventHandler(this.timer_Elapsed);
			// Uses the default System.Timers.Timer interval of 100 ms; with AutoReset off, it
			// fires once on a thread-pool thread.
			timer.AutoReset = false;
			timer.Enabled = true;
			timer.Start();
		}

		private void timer_Elapsed(object source, ElapsedEventArgs e)
		{
			try
			{
				System.Timers.Timer timer = (System.Timers.Timer)source;
				timer.Enabled = false;
				timer.Stop();
				lock (objLocker)
				{
					OBVAVANClientUtil.InitUkey();
				}
				// Elapsed runs off the UI thread, so filling the combo is marshalled back to the
				// UI thread with BeginInvoke.
				this.BeginInvoke(new EventHandler(this.DoOBVAVANWork));
			}
			catch
			{
			}
		}

		private void DoOBVAVANWork(object sender, EventArgs e)
		{
			this.OBVAVANCertControl();
		}
		#endregion
	}
}
