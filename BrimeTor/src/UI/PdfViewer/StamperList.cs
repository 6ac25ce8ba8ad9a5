/*
 * Shows the stamps held by a token as a borderless window of stacked StamperPan rows. Clicking a
 * row passes its stamp to PdfViewControl.Instance.SetStamper, and the window hides itself when the
 * mouse leaves it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrimeTor.Token;
using BrimeTor.UI.Dialog;

namespace BrimeTor.UI.PdfViewer
{
	/// <summary>
    /// 印章列表
    /// </summary>
    public class StamperList :Form
    {
        /// <summary>
        /// 令牌
        /// </summary>
        private TokenInfo m_TI;

        private System.ComponentModel.IContainer components = null;//设计器变量

        /// <summary>
        /// 依据令牌Info构造
        /// </summary>
        /// <param name="ti"></param>
        public StamperList( TokenInfo ti)
		{
			this.InitializeComponent();
			this.m_TI = ti;
			// ResetControls reads m_TI, so the token has to be stored before it runs.
			ResetControls();		
		}

        /// <summary>
        /// 重设控件
        /// </summary>
        private void ResetControls() {
            this.AutoSize = true;
            
            this.Controls.Clear();
            int num =0;
            // Rows are stacked top to bottom, with the row at index n placed at n times the row
            // height, and the window height grows to match; for example, three 60-pixel rows give
            // a height of 180.
            foreach (OBVAVANStamp st in m_TI.Values) {
                StamperPan pan = new StamperPan(st);
                pan.Top = num * pan.Height;
                this.Controls.Add(pan);

                pan.Click += new EventHandler(StamperSelect_Click);

                num++;
                // The width follows the last row built. With no stamps the loop never runs and the
                // designer size is kept.
                this.Width = pan.Width;
                this.Height = num*pan.Height;
            }
            this.MouseLeave += new EventHandler(StamperList_MouseLeave);	
        }

        #region 鼠标离开事件处理 StamperList_MouseLeave
        private void StamperList_MouseLeave(object sender, EventArgs e)
        {
            // Hiding keeps the form and its rows, so it can be shown again without rebuilding.
            this.Hide();
        } 
        #endregion

        #region 选择印章事件处理
        private void StamperSelect_Click(object sender, System.EventArgs e)
        {
            // The sender is a StamperPan because this handler is attached only to the rows built
            // in ResetControls.
            StamperPan pan = (StamperPan)sender;
            PdfViewControl.Instance.SetStamper(pan.Stamp);
        } 
        #endregion

        #region Dispose
        /// <summary>清理所有正在使用的资源。</summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        } 
        #endregion

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Designer 支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // StamperList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "StamperList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "StamperList";
            this.ResumeLayout(false);

        }
        #endregion


    }
}
