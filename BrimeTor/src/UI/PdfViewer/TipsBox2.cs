/*
 * A small bordered progress tip with a title label and a loading picture. It is shown centred over
 * PdfViewControl, or shown in place for BatchSignControl, and it switches that control's cursor
 * between wait and default. The parameterless constructor registers the object as the shared
 * Instance; both constructors start hidden and hook the timer. InitTimer starts a repeating
 * System.Timers.Timer whose ticks append a percentage to the title stored by ShowTipCenter; the
 * percentage counts up by one and is capped at 100. CloseTimer stops the timer, and HideTip clears
 * the title.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrimeTor.Properties;

namespace BrimeTor.UI.PdfViewer
{
	/// <summary>
	/// 进度提示框
	/// </summary>
	public class TipsBox2:UserControl
	{
		/// <summary>
		/// 提示框
		/// </summary>
		private static TipsBox2 m_This;

		/// <summary>
		/// 提示框实例
		/// </summary>
		public static TipsBox2 Instance { get { return m_This; } }

		/// <summary>
		/// Base text that each timer tick appends the percentage to. ShowTipCenter sets it, and
		/// HideTip and HideBox empty it.
		/// </summary>
		private string m_Title;
		/// <summary>
		/// Tick count shown as the percentage; InitTimer resets it to zero.
		/// </summary>
		private int m_Ticker;
		private System.Timers.Timer m_Timer = new System.Timers.Timer();
		#region ---------Designer variable
		private System.ComponentModel.IContainer components = null;
		private PictureBox pictureBox1;
		private Label lab_Title;
		#endregion

		#region ---------Designer func
		/// <summary>
		/// 释放所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.lab_Title = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// lab_Title
			// 
			this.lab_Title.Location = new System.Drawing.Point(3, 0);
			this.lab_Title.Name = "lab_Title";
			this.lab_Title.Size = new System.Drawing.Size(194, 23);
			this.lab_Title.TabIndex = 0;
			this.lab_Title.Text = ". . . . . .";
			this.lab_Title.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = global::BrimeTor.Properties.Resources.loading6;
			this.pictureBox1.InitialImage = null;
			this.pictureBox1.Location = new System.Drawing.Point(43, 26);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(105, 16);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox1.TabIndex = 1;
			this.pictureBox1.TabStop = false;
			// 
			// TipsBox2
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lab_Title);
			this.Name = "TipsBox2";
			this.Size = new System.Drawing.Size(200, 50);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}	
		#endregion
		#endregion

		/// <summary>
		/// 构造方法
		/// </summary>
		public TipsBox2()
		{
			InitializeComponent();
			// Only this constructor sets the static Instance; objects made with the title
			// constructor cannot be reached through it.
			m_This = this;
			this.Visible = false;
			this.BorderStyle = BorderStyle.FixedSingle;
			m_Timer.Elapsed += new System.Timers.ElapsedEventHandler(m_Timer_Elapsed);
		}

		/// <summary>
		/// 构造方法
		/// </summary>
		/// <param name="title"></param>
		public TipsBox2(string title)
		{
			InitializeComponent();
			this.Visible = false;
			this.lab_Title.Text = title;
			this.lab_Title.Font = new Font("Vrinda", 9);
			this.Size = new System.Drawing.Size(200, 50);
			this.BorderStyle = BorderStyle.FixedSingle;
			m_Timer.Elapsed += new System.Timers.ElapsedEventHandler(m_Timer_Elapsed);
		}

		/// <summary>
		/// 更新文字
		/// </summary>
		/// <param name="text"></param>
		public void UpdateText(string text)
		{
			this.Visible = true;
			this.lab_Title.Text = text;
		}
		/// <summary>
		/// 显示文字在中央
		/// </summary>
		/// <param name="title"></param>
		public void ShowTipCenter(string title)
		{
			this.Visible = true;
			m_Title = title;
			PdfViewControl.Instance.Cursor = Cursors.WaitCursor;
			this.BringToFront();
			this.lab_Title.Text = title;
            // Titles longer than 12 characters widen the box to 15 pixels per character, so 20
            // characters give 300. Shorter titles keep the current width.
            if (title.Length > 12)
            {
                this.Width = 15 * title.Length;
            }
			int pageViewWidth = PdfViewControl.Instance.Width;
			int pageViewHeight = PdfViewControl.Instance.Height;

			int titleWidth = this.Width;
			int titleHeight = this.Height;

			// Centres the box within PdfViewControl: an 800 by 600 view and a 200 by 50 box give
			// left 300 and top 275. A box wider than the view gets a negative left.
			int left = Convert.ToInt32((pageViewWidth - titleWidth) * 0.5);
			int top = Convert.ToInt32((pageViewHeight - titleHeight) * 0.5);
			Point p = new Point(left, top);
			this.Location = p;
			// Refresh repaints at once, so the text appears before the caller goes on with its
			// work.
			this.Refresh();
		}

        /// <summary>
        /// 显示文字在中央
        /// </summary>
        /// <param name="title"></param>
        /// <param name="visible"></param>
        public void ShowTipCenter(string title,bool visible)
        {
            // This works like the one-argument overload, except that visibility is the caller's
            // choice and the width is not changed for long titles.
            this.Visible = visible;
            m_Title = title;
            PdfViewControl.Instance.Cursor = Cursors.WaitCursor;
            this.BringToFront();
            this.lab_Title.Text = title;
            int pageViewWidth = PdfViewControl.Instance.Width;
            int pageViewHeight = PdfViewControl.Instance.Height;

            int titleWidth = this.Width;
            int titleHeight = this.Height;

            int left = Convert.ToInt32((pageViewWidth - titleWidth) * 0.5);
            int top = Convert.ToInt32((pageViewHeight - titleHeight) * 0.5);
            Point p = new Point(left, top);
            this.Location = p;
            this.Refresh();
        }

		/// <summary>
		/// 隐藏
		/// </summary>
		public void HideTip()
		{
			this.Visible = false;
			m_Title = "";
			// The cursor is reset only if it is still the wait cursor, so a cursor set by other
			// code is left as it is.
			if (PdfViewControl.Instance.Cursor == Cursors.WaitCursor)
			{
				PdfViewControl.Instance.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// 显示文字在中央
		/// </summary>
		/// <param name="title"></param>
		public void ShowBox(string title)
		{
			this.Visible = true;
			this.lab_Title.Text = title;
			this.Refresh();
			// ShowBox and HideBox act on BatchSignControl instead of PdfViewControl and do not
			// move the box.
			BatchSignControl.Instance.Cursor = Cursors.WaitCursor;
		}

		/// <summary>
		/// 隐藏
		/// </summary>
		public void HideBox()
		{
			this.Visible = false;
			m_Title = "";
			this.Refresh();
			BatchSignControl.Instance.Cursor = Cursors.Default;
		}

		/// <summary>
		/// 初始化定时器
		/// </summary>
		/// <param name="interval"></param>
		public void InitTimer(int interval)
		{
			m_Ticker = 0;
			try
			{
				// A zero or negative interval falls back to 10 ms, because System.Timers.Timer
				// rejects intervals that are not positive.
				if (interval <= 0)
				{
					interval = 10;
				}
				m_Timer.Interval = interval;
				// AutoReset makes Elapsed fire repeatedly until CloseTimer disables the timer.
				m_Timer.AutoReset = true;
				m_Timer.Enabled = true;
			}
			catch { }

		}

		/// <summary>
		/// 关闭定时器
		/// </summary>
		public void CloseTimer()
		{
			try
			{
				m_Timer.Enabled = false;
			}
			catch { }
		}

		/// <summary>
		/// 计时器
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			try
			{
				m_Ticker++;
				// The count is capped at 100, so after 150 ticks the text still ends in (100%).
				m_Ticker = (m_Ticker > 100 ? 100 : m_Ticker);
				// The text is built in a local, so the queued delegate shows the text built for
				// this tick.
				string s = m_Title;
				s += "(" + m_Ticker.ToString() + "%)";
				// Elapsed runs on a thread-pool thread because no synchronizing object is set, so
				// when needed the label is updated through BeginInvoke on its own thread.
				if (this.lab_Title.InvokeRequired)
				{
					this.lab_Title.BeginInvoke(new MethodInvoker(delegate { this.lab_Title.Text = s; }));
				}
				else
				{
					this.lab_Title.Text = s;
				}
			}
			catch { }
		}
	}
}
