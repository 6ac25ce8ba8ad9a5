namespace BrimeTor.UI.PdfViewer
{
    partial class BatchSignControl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchSignControl));
            this.btn_RefreshStamps = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.picStamp = new System.Windows.Forms.PictureBox();
            this.dropStamp = new CustomComboBox.CustomComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.picStamp)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_RefreshStamps
            // 
            this.btn_RefreshStamps.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btn_RefreshStamps.Cursor = System.Windows.Forms.Cursors.Default;
            this.btn_RefreshStamps.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btn_RefreshStamps.FlatAppearance.BorderSize = 0;
            this.btn_RefreshStamps.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btn_RefreshStamps.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btn_RefreshStamps.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btn_RefreshStamps.Image = ((System.Drawing.Image)(resources.GetObject("btn_RefreshStamps.Image")));
            this.btn_RefreshStamps.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btn_RefreshStamps.Location = new System.Drawing.Point(2, 138);
            this.btn_RefreshStamps.Name = "btn_RefreshStamps";
            this.btn_RefreshStamps.Size = new System.Drawing.Size(52, 51);
            this.btn_RefreshStamps.TabIndex = 36;
            this.btn_RefreshStamps.Text = "刷新";
            this.btn_RefreshStamps.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btn_RefreshStamps.UseVisualStyleBackColor = true;
            this.btn_RefreshStamps.Visible = false;
            this.btn_RefreshStamps.Click += new System.EventHandler(this.BtnCloudStamp_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(46, 269);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 43;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.AbortBtn_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(179, 269);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 44;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // picStamp
            // 
            this.picStamp.Location = new System.Drawing.Point(79, 82);
            this.picStamp.Name = "picStamp";
            this.picStamp.Size = new System.Drawing.Size(150, 150);
            this.picStamp.TabIndex = 45;
            this.picStamp.TabStop = false;
            // 
            // dropStamp
            // 
            this.dropStamp.AllowResizeDropDown = false;
            this.dropStamp.ControlSize = new System.Drawing.Size(1, 1);
            this.dropStamp.DropDownControl = null;
            this.dropStamp.DropDownSizeMode = CustomComboBox.CustomComboBox.SizeMode.UseControlSize;
            this.dropStamp.DropSize = new System.Drawing.Size(121, 106);
            this.dropStamp.Location = new System.Drawing.Point(96, 22);
            this.dropStamp.Name = "dropStamp";
            this.dropStamp.Size = new System.Drawing.Size(121, 20);
            this.dropStamp.TabIndex = 42;
            this.dropStamp.TabStop = false;
            this.dropStamp.SelectedIndexChanged += new System.EventHandler(this.BtnRefresh_Click);
            // 
            // BatchSignControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ClientSize = new System.Drawing.Size(309, 333);
            this.Controls.Add(this.picStamp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.dropStamp);
            this.Controls.Add(this.btn_RefreshStamps);
            this.Name = "BatchSignControl";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.Load += new System.EventHandler(this.BatchSignControl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picStamp)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button btn_RefreshStamps;
        private CustomComboBox.CustomComboBox dropStamp;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PictureBox picStamp;
    }
}
