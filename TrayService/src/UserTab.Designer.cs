namespace TrayService
{
    partial class UserTab
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lineRed = new System.Windows.Forms.Label();
            this.textName = new System.Windows.Forms.Label();
            this.picIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lineRed
            // 
            this.lineRed.BackColor = System.Drawing.Color.FromArgb(249, 108, 87);
            this.lineRed.Location = new System.Drawing.Point(1, 33);
            this.lineRed.Name = "lineRed";
            this.lineRed.Size = new System.Drawing.Size(165, 2);
            this.lineRed.TabIndex = 34;
            // 
            // textName
            // 
            this.textName.AutoSize = true;
            this.textName.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textName.ForeColor = System.Drawing.Color.Black;
            this.textName.Location = new System.Drawing.Point(55, 3);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(72, 27);
            this.textName.TabIndex = 36;
            this.textName.Text = "印章管理";
            this.textName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.textName.UseCompatibleTextRendering = true;
            this.textName.MouseClick += new System.Windows.Forms.MouseEventHandler(this.textName_MouseClick);
            // 
            // picIcon
            // 
            this.picIcon.ErrorImage = global::TrayService.Properties.Resources.stamp_off;
            this.picIcon.Image = global::TrayService.Properties.Resources.stamp_off;
            this.picIcon.InitialImage = global::TrayService.Properties.Resources.stamp_off;
            this.picIcon.Location = new System.Drawing.Point(31, 5);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(20, 20);
            this.picIcon.TabIndex = 35;
            this.picIcon.TabStop = false;
            this.picIcon.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picIcon_MouseClick);
            // 
            // UserTab
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(251, 251, 251);
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.textName);
            this.Controls.Add(this.lineRed);
            this.Name = "UserTab";
            this.Size = new System.Drawing.Size(166, 38);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.UserTab_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.UserTab_MouseClick);
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lineRed;
        private System.Windows.Forms.PictureBox picIcon;
        private System.Windows.Forms.Label textName;
    }
}
