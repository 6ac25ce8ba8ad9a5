/*
 * One clickable row showing a stamp's image and name. The constructor decodes the stamp's image
 * bytes into the picture box and fills the name label. Hovering turns the background silver and
 * leaving restores white. A click hands the row's stamp to the parent list's SelectStamper.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using BrimeTor.Token;

namespace BrimeTor.UI.PdfViewer
{
	/// <summary>
	/// 单个印章选择框
	/// </summary>
	public class StamperPan : UserControl
	{

		/// <summary>
		/// 印章
		/// </summary>
		private OBVAVANStamp m_Stamp;
		/// <summary>
		/// The list controls read this to know which stamp a clicked row stands for.
		/// </summary>
		public OBVAVANStamp Stamp { get { return this.m_Stamp; } }

        #region ----------Designer func
        #region ----------Designer variable
        private System.ComponentModel.IContainer components = null;//设计器变量
        private System.Windows.Forms.Label lab_StampName;
        private System.Windows.Forms.PictureBox pic_StampImage;
        private System.Windows.Forms.Label lab_TokenID;
        #endregion

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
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
            this.pic_StampImage = new System.Windows.Forms.PictureBox();
            this.lab_TokenID = new System.Windows.Forms.Label();
            this.lab_StampName = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pic_StampImage)).BeginInit();
            this.SuspendLayout();
            // 
            // pic_StampImage
            // 
            this.pic_StampImage.Enabled = false;
            this.pic_StampImage.Location = new System.Drawing.Point(7, 5);
            this.pic_StampImage.Name = "pic_StampImage";
            this.pic_StampImage.Size = new System.Drawing.Size(50, 50);
            this.pic_StampImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pic_StampImage.TabIndex = 0;
            this.pic_StampImage.TabStop = false;
            // 
            // lab_TokenID
            // 
            this.lab_TokenID.AutoSize = true;
            this.lab_TokenID.Enabled = false;
            this.lab_TokenID.Location = new System.Drawing.Point(68, 9);
            this.lab_TokenID.Name = "lab_TokenID";
            this.lab_TokenID.Size = new System.Drawing.Size(59, 12);
            this.lab_TokenID.TabIndex = 1;
            this.lab_TokenID.Text = "锟剿猴拷锟斤拷";
            // 
            // lab_StampName
            // 
            this.lab_StampName.Enabled = false;
            this.lab_StampName.Location = new System.Drawing.Point(133, 9);
            this.lab_StampName.Name = "lab_StampName";
            this.lab_StampName.Size = new System.Drawing.Size(105, 46);
            this.lab_StampName.TabIndex = 2;
            this.lab_StampName.Text = "印章名称";
            // 
            // StamperPan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.lab_StampName);
            this.Controls.Add(this.lab_TokenID);
            this.Controls.Add(this.pic_StampImage);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Name = "StamperPan";
            this.Size = new System.Drawing.Size(250, 60);
            ((System.ComponentModel.ISupportInitialize)(this.pic_StampImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }	
        #endregion
        #endregion

        /// <summary>
		/// 构造方法
		/// </summary>
		/// <param name="stamp"></param>
		public StamperPan(OBVAVANStamp stamp)
		{
			InitializeComponent();

			this.m_Stamp = stamp;
			// The picture box uses StretchImage, so an image of any size is drawn into the 50 by
			// 50 box.
			this.pic_StampImage.Image = ImageUtil.byteArrayToImage(stamp.ImageBinary);
			this.lab_StampName.Text = stamp.Name;

			//添加鼠标特效
			this.MouseEnter += new EventHandler(StampPan_MouseEnter);
			this.MouseLeave += new EventHandler(StampPan_MouseLeave);
            // The click handler casts Parent to StamperListControl, so this handler expects the
            // row to sit directly inside that control.
            this.MouseClick += new MouseEventHandler(StampPan_MouseClick);
		}

		/// <summary>
		/// 添加鼠标进入特效
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void StampPan_MouseEnter(object sender, EventArgs e)
		{
			this.BackColor = Color.Silver;
		}
		/// <summary>
		/// 添加鼠标离开特效
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void StampPan_MouseLeave(object sender, EventArgs e)
		{
			// White matches the row's designer background, so leaving restores the default look.
			this.BackColor = Color.White;
		}

		/// <summary>
		/// 选择该印章
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void StampPan_MouseClick(object sender, MouseEventArgs e)
		{
			((StamperListControl)this.Parent).SelectStamper(this.m_Stamp);
		}
	}
}
