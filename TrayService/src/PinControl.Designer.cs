namespace TrayService
{
    partial class PinControl
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            textName = new System.Windows.Forms.Label();
            panel1 = new System.Windows.Forms.Panel();
            pictureBox1 = new System.Windows.Forms.PictureBox();
            txtTip = new System.Windows.Forms.Label();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // textName
            // 
            textName.AutoSize = true;
            textName.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            textName.ForeColor = System.Drawing.Color.FromArgb(102, 102, 102);
            textName.Location = new System.Drawing.Point(17, 15);
            textName.Name = "textName";
            textName.Size = new System.Drawing.Size(72, 27);
            textName.TabIndex = 37;
            textName.Text = "印章信息";
            textName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            textName.UseCompatibleTextRendering = true;
            textName.Click += textName_Click;
            // 
            // panel1
            // 
            panel1.BackColor = System.Drawing.Color.White;
            panel1.Controls.Add(pictureBox1);
            panel1.Controls.Add(txtTip);
            panel1.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            panel1.Location = new System.Drawing.Point(9, 47);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(780, 360);
            panel1.TabIndex = 38;
            panel1.Paint += panel1_Paint;
            // 
            // pictureBox1
            // 
            pictureBox1.Image = global::TrayService.Properties.Resources.UnLogin;
            pictureBox1.Location = new System.Drawing.Point(289, 69);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(195, 130);
            pictureBox1.TabIndex = 43;
            pictureBox1.TabStop = false;
            pictureBox1.Click += pictureBox1_Click;
            pictureBox1.MouseClick += pictureBox1_MouseClick;
            // 
            // txtTip
            // 
            txtTip.AutoSize = true;
            txtTip.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            txtTip.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
            txtTip.Location = new System.Drawing.Point(261, 220);
            txtTip.Name = "txtTip";
            txtTip.Size = new System.Drawing.Size(261, 31);
            txtTip.TabIndex = 42;
            txtTip.Text = "请在印章客户端登陆获取印章";
            txtTip.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            txtTip.UseCompatibleTextRendering = true;
            // 
            // PinControl
            // 
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            BackColor = System.Drawing.Color.FromArgb(251, 251, 251);
            Controls.Add(panel1);
            Controls.Add(textName);
            Name = "PinControl";
            Size = new System.Drawing.Size(800, 450);
            Paint += PinControl_Paint;
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label textName;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label txtTip;
        private System.Windows.Forms.PictureBox pictureBox1;
    }
}
