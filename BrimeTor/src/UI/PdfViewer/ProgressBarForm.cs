/*
 * A user control that shows a progress bar and a text label, placed over PdfViewControl.Instance.
 * It moves forward in one of two ways. A System.Timers.Timer can raise a counter that is
 * marshalled onto the UI thread and capped at 90, or callers can set the value directly through
 * SetNotifyInfo. ShowTipCenter and ShowTipRightBottom store the title that later label text starts
 * with, then position and show the control. HideTip hides it and stops the timer. Every
 * constructor creates the timer before anything else, because InitTimer and the Elapsed
 * subscription both need it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;

namespace BrimeTor.UI.PdfViewer
{
    public class ProgressBarForm : UserControl
    {
        #region Construct
        /// <summary>
        /// Each constructor overwrites this, so Instance returns the most recently constructed
        /// control.
        /// </summary>
        private static ProgressBarForm instance;
        public ProgressBarForm()
        {
            // A new System.Timers.Timer starts disabled, so this constructor does not tick until
            // InitTimer is called.
            timer1 = new System.Timers.Timer();
            InitializeComponent();
            progressBar1.Maximum = 100;
            progressBar1.Style = ProgressBarStyle.Continuous;
            this.timer1.Elapsed += new ElapsedEventHandler(timer1_Tick);
            ProgressBarForm.instance = this;
        }

        public ProgressBarForm(string title, int interval)
        {
            timer1 = new System.Timers.Timer();
            this.InitializeComponent();
            this.progressBar1.Maximum = 100;
            // The title goes only to the label. progressBarTitle stays null until a ShowTip method
            // runs, so early tick text has no prefix.
            this.labelPercent.Text = title;
            InitTimer(interval);
            this.progressBar1.Style = ProgressBarStyle.Continuous;
            this.timer1.Elapsed += new ElapsedEventHandler(timer1_Tick);
            ProgressBarForm.instance = this;
        }

        public ProgressBarForm(string title)
        {
            timer1 = new System.Timers.Timer();
            this.InitializeComponent();
            this.progressBar1.Maximum = 100;
            this.labelPercent.Text = title;
            this.progressBar1.Style = ProgressBarStyle.Continuous;
            this.timer1.Elapsed += new ElapsedEventHandler(timer1_Tick);
            ProgressBarForm.instance = this;
        }
        #endregion

        #region Field
        /// <summary>
        /// Tick count shown as the percentage. InitTimer resets it to 0, and ChangeProBarValue caps
        /// it at 90.
        /// </summary>
        private int elapsedNumber = 0;
        public static ProgressBarForm Instance
        {
            get
            {
                return instance;
            }
        }
        //计时器，控制进度停止
        private System.Timers.Timer timer1;

        /// <summary>
        /// Prefix for the label text built in ChangeProBarValue and SetNotifyInfo(int). Only the
        /// ShowTip methods set it.
        /// </summary>
        string progressBarTitle;
        #endregion

        #region 设置时钟间隔
        /// <summary>
        /// 设置时钟间隔
        /// </summary>
        /// <param name="interval"></param>
        public void InitTimer(int interval)
        {
            this.elapsedNumber = 0;
            try
            {
                // A non-positive interval becomes 10 ms. For example, InitTimer(0) ticks every 10
                // ms and reaches the 90 cap after 90 ticks, about 0.9 s.
                if (interval <= 0)
                {
                    interval = 10;//毫秒。时间间隔
                }
                this.timer1.Interval = interval;
                // AutoReset keeps Elapsed firing repeatedly until CloseTimer disables the timer.
                this.timer1.AutoReset = true;
                this.timer1.Enabled = true;
            }
            catch
            {
            }
        }
        #endregion

        #region 关闭时钟
        /// <summary>
        /// 关闭时钟
        /// </summary>
        public void CloseTimer()
        {
            try
            {
                //停止计时器工作
                timer1.Enabled = false;
            }
            catch
            {
            }
        }
        #endregion

        #region Timer响应
        /// <summary>
        /// Timer关联一个方法，就是时钟启动后该做的工作
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void timer1_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // Elapsed runs on a thread-pool thread, so Invoke runs the update on the control's
                // UI thread. Failures, such as a tick after the handle is gone, are swallowed.
                this.Invoke(new EventHandler(ChangeProBarValue));
            }
            catch
            {
            }
        }
        #endregion

        private void ChangeProBar(object sender, EventArgs e)
        {
            
        }

        #region 改变进度条位置并使提示框消失
        /// <summary>
        /// 改变进度条位置并使提示框消失
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void ChangeProBarValue(object sender, EventArgs e)
        {
            try
            {
                this.elapsedNumber++;
                // The cap keeps timer-driven progress from looking complete. The 95th tick still
                // shows 90 %, and only SetNotifyInfo can go higher.
                this.elapsedNumber = this.elapsedNumber > 90 ? 90 : this.elapsedNumber;
                this.progressBar1.Value = this.elapsedNumber;
                string labeltext = progressBarTitle;
                labeltext += "进行中 ... " + this.elapsedNumber.ToString() + " %";
                this.labelPercent.Text = labeltext;
            }
            catch
            {
            }
        }
        #endregion

        #region 获取进度
        /// <summary>
        /// Setting Value outside the bar's 0 to 100 range throws ArgumentOutOfRangeException, and
        /// nothing here catches it.
        /// </summary>
        public void SetNotifyInfo(int percent, string message)
        {
            this.labelPercent.Text = message;
            this.progressBar1.Value = percent;
        }

        public void SetNotifyInfo(int percent)
        {
            this.labelPercent.Text = progressBarTitle + "进行中 ... ";
            this.progressBar1.Value = percent;
            // Blocks the calling thread for 100 ms after each update.
            System.Threading.Thread.Sleep(100);
        }

        public void SetTitle(string message)
        {
            this.labelPercent.Text = message;
        }
        #endregion

        #region 线程的进度条显示
        /// <summary>
        /// 线程的进度条显示
        /// </summary>
        public void ShowProgressAuto()
        {
            // Steps the bar from 1 to 99, sleeping 10 ms per step, about one second on the calling
            // thread. It never reaches 100.
            for (int i = 1; i < 100; i++)
            {
                this.progressBar1.Value = i;
                System.Threading.Thread.Sleep(10);
            }
        }
        #endregion

        private void ProgressBarForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.CloseTimer();
        }

        #region 显示提示窗口
        /// <summary>
        /// 显示提示窗口
        /// </summary>
        /// <param name="title"></param>
        public void ShowTipCenter(string title)
        {
            this.Visible = true;
            // The label shows the bare title until a tick or SetNotifyInfo adds the progress
            // suffix.
            progressBarTitle = title;
            this.BringToFront();
            this.labelPercent.Text = title;
            SyncProBarPosition();
            this.Show();
        }

        public void ShowTipRightBottom(string title)
        {
            this.Visible = true;
            progressBarTitle = title;
            this.BringToFront();
            this.labelPercent.Text = title;
            SyncProBarPositionRightBottom();
            this.Show();
        }
        #endregion

        #region 进度条要保持的位置
        /// <summary>
        /// 控制进度条控件物理位置
        /// </summary>
        private void SyncProBarPosition()
        {
            // Centres the control within PdfViewControl.Instance. For a 1000×600 viewer and this
            // 450×80 control: x = (1000−450)×0.5 = 275 and y = (600−80)×0.5 = 260.
            int x = PdfViewControl.Instance.Width;
            int y = PdfViewControl.Instance.Height;
            int ww = this.Width;
            int wh = this.Height;
            int n1 = Convert.ToInt32((x - ww) * 0.5);
            int n2 = Convert.ToInt32((y - wh) * 0.5);
            Point p = new Point(n1, n2);
            this.Location = p;
            this.Refresh();
        }

        private void SyncProBarPositionRightBottom()
        {
            int x = PdfViewControl.Instance.Width;
            int y = PdfViewControl.Instance.Height;
            int ww = this.Width;
            int wh = this.Height;
            int n1 = Convert.ToInt32((x - ww) * 0.5);
            // Horizontally this still centres. Vertically the factor 0.8 places the control lower:
            // with a 600-high viewer, y = (600−80)×0.8 = 416.
            int n2 = Convert.ToInt32((y - wh) * 0.8);
            Point p = new Point(n1, n2);
            this.Location = p;
            this.Refresh();
        }
        #endregion

        #region 隐藏进度条
        /// <summary>
        /// 隐藏进度条
        /// </summary>
        public void HideTip()
        {
            try
            {
                // Hides the control first, then stops the timer so no further ticks update it. Any
                // exception is ignored.
                this.Hide();
                this.CloseTimer();
            }
            catch
            {
            }
        }
        #endregion

        #region 释放资源
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Disabling the timer before disposing it stops further Elapsed callbacks from
            // invoking onto a control being disposed.
            if (disposing && (timer1 != null))
            {
                timer1.Enabled = false;
                timer1.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.labelPercent = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBar1
            // 
            this.progressBar1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.progressBar1.Location = new System.Drawing.Point(28, 43);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(400, 20);
            this.progressBar1.TabIndex = 1;
            // 
            // labelPercent
            // 
            this.labelPercent.AutoSize = true;
            this.labelPercent.Location = new System.Drawing.Point(26, 17);
            this.labelPercent.Name = "label1";
            this.labelPercent.Size = new System.Drawing.Size(41, 12);
            this.labelPercent.TabIndex = 0;
            this.labelPercent.Text = "label1";
            // 
            // ProgressBarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.labelPercent);
            this.Name = "ProgressBarForm";
            this.Size = new System.Drawing.Size(450, 80);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region UI Control

        private IContainer components;


        private ProgressBar progressBar1;

        private Label labelPercent;



        #endregion

    }
}
