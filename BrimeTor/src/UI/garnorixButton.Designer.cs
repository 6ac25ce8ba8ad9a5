namespace BrimeTor.UI
{
    partial class garnorixButton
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(garnorixButton));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnWaterMark = new System.Windows.Forms.Button();
            this.btnQRCode = new System.Windows.Forms.Button();
            this.btnHand = new System.Windows.Forms.Button();
            this.btnArrow = new System.Windows.Forms.Button();
            this.cB_MyCert = new System.Windows.Forms.ComboBox();
            this.lblMyCert = new System.Windows.Forms.Label();
            this.btnRotateRight = new System.Windows.Forms.Button();
            this.btnRotateLeft = new System.Windows.Forms.Button();
            this.btnAppStamp = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.cB_MyStamp = new CustomComboBox.CustomComboBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnSignSave = new System.Windows.Forms.Button();
            this.cBZoom = new System.Windows.Forms.ComboBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.panel1.Controls.Add(this.btnWaterMark);
            this.panel1.Controls.Add(this.btnQRCode);
            this.panel1.Controls.Add(this.btnHand);
            this.panel1.Controls.Add(this.btnArrow);
            this.panel1.Controls.Add(this.cB_MyCert);
            this.panel1.Controls.Add(this.lblMyCert);
            this.panel1.Controls.Add(this.btnRotateRight);
            this.panel1.Controls.Add(this.btnRotateLeft);
            this.panel1.Controls.Add(this.btnAppStamp);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.cB_MyStamp);
            this.panel1.Controls.Add(this.btnOpen);
            this.panel1.Controls.Add(this.btnSignSave);
            this.panel1.Controls.Add(this.cBZoom);
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(912, 57);
            this.panel1.TabIndex = 2;
            // 
            // btnWaterMark
            // 
            this.btnWaterMark.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnWaterMark.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnWaterMark.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnWaterMark.FlatAppearance.BorderSize = 0;
            this.btnWaterMark.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnWaterMark.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnWaterMark.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnWaterMark.Image = ((System.Drawing.Image)(resources.GetObject("btnWaterMark.Image")));
            this.btnWaterMark.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnWaterMark.Location = new System.Drawing.Point(99, 3);
            this.btnWaterMark.Name = "btnWaterMark";
            this.btnWaterMark.Size = new System.Drawing.Size(65, 51);
            this.btnWaterMark.TabIndex = 51;
            this.btnWaterMark.Text = "水印";
            this.btnWaterMark.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnWaterMark.UseVisualStyleBackColor = true;
            this.btnWaterMark.Click += new System.EventHandler(this.btnWaterMark_Click);
            // 
            // btnQRCode
            // 
            this.btnQRCode.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnQRCode.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnQRCode.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnQRCode.FlatAppearance.BorderSize = 0;
            this.btnQRCode.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnQRCode.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnQRCode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnQRCode.Image = ((System.Drawing.Image)(resources.GetObject("btnQRCode.Image")));
            this.btnQRCode.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnQRCode.Location = new System.Drawing.Point(159, 3);
            this.btnQRCode.Name = "btnQRCode";
            this.btnQRCode.Size = new System.Drawing.Size(63, 51);
            this.btnQRCode.TabIndex = 50;
            this.btnQRCode.Text = "二维码";
            this.btnQRCode.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnQRCode.UseVisualStyleBackColor = true;
            this.btnQRCode.Click += new System.EventHandler(this.btnQRCode_Click);
            // 
            // btnHand
            // 
            this.btnHand.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnHand.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnHand.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnHand.FlatAppearance.BorderSize = 0;
            this.btnHand.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnHand.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnHand.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHand.Image = ((System.Drawing.Image)(resources.GetObject("btnHand.Image")));
            this.btnHand.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnHand.Location = new System.Drawing.Point(396, 1);
            this.btnHand.Name = "btnHand";
            this.btnHand.Size = new System.Drawing.Size(79, 27);
            this.btnHand.TabIndex = 47;
            this.btnHand.Text = "手形";
            this.btnHand.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnHand.UseVisualStyleBackColor = true;
            this.btnHand.Click += new System.EventHandler(this.btnHand_Click);
            // 
            // btnArrow
            // 
            this.btnArrow.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnArrow.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnArrow.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnArrow.FlatAppearance.BorderSize = 0;
            this.btnArrow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnArrow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnArrow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnArrow.Image = ((System.Drawing.Image)(resources.GetObject("btnArrow.Image")));
            this.btnArrow.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnArrow.Location = new System.Drawing.Point(396, 29);
            this.btnArrow.Name = "btnArrow";
            this.btnArrow.Size = new System.Drawing.Size(79, 27);
            this.btnArrow.TabIndex = 48;
            this.btnArrow.Text = "箭头";
            this.btnArrow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnArrow.UseVisualStyleBackColor = true;
            this.btnArrow.Click += new System.EventHandler(this.btnArrow_Click);
            // 
            // cB_MyCert
            // 
            this.cB_MyCert.FormattingEnabled = true;
            this.cB_MyCert.Location = new System.Drawing.Point(505, 9);
            this.cB_MyCert.Name = "cB_MyCert";
            this.cB_MyCert.Size = new System.Drawing.Size(121, 20);
            this.cB_MyCert.TabIndex = 46;
            this.cB_MyCert.SelectedIndexChanged += new System.EventHandler(this.cB_MyCert_SelectedIndexChanged);
            this.cB_MyCert.SelectionChangeCommitted += new System.EventHandler(this.cB_MyCert_SelectionChangeCommitted);
            this.cB_MyCert.MouseMove += new System.Windows.Forms.MouseEventHandler(this.cB_MyCert_MouseMove);
            // 
            // lblMyCert
            // 
            this.lblMyCert.AutoSize = true;
            this.lblMyCert.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMyCert.Location = new System.Drawing.Point(532, 36);
            this.lblMyCert.Name = "lblMyCert";
            this.lblMyCert.Size = new System.Drawing.Size(65, 12);
            this.lblMyCert.TabIndex = 45;
            this.lblMyCert.Text = SR.MySelectCert;
            // 
            // btnRotateRight
            // 
            this.btnRotateRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnRotateRight.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnRotateRight.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnRotateRight.FlatAppearance.BorderSize = 0;
            this.btnRotateRight.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnRotateRight.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnRotateRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRotateRight.Image = ((System.Drawing.Image)(resources.GetObject("btnRotateRight.Image")));
            this.btnRotateRight.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnRotateRight.Location = new System.Drawing.Point(321, 28);
            this.btnRotateRight.Name = "btnRotateRight";
            this.btnRotateRight.Size = new System.Drawing.Size(68, 27);
            this.btnRotateRight.TabIndex = 43;
            this.btnRotateRight.Text = "右旋转";
            this.btnRotateRight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRotateRight.UseVisualStyleBackColor = true;
            this.btnRotateRight.Click += new System.EventHandler(this.btnRotateRight_Click);
            // 
            // btnRotateLeft
            // 
            this.btnRotateLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnRotateLeft.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnRotateLeft.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnRotateLeft.FlatAppearance.BorderSize = 0;
            this.btnRotateLeft.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnRotateLeft.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnRotateLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRotateLeft.Image = ((System.Drawing.Image)(resources.GetObject("btnRotateLeft.Image")));
            this.btnRotateLeft.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.btnRotateLeft.Location = new System.Drawing.Point(321, 3);
            this.btnRotateLeft.Name = "btnRotateLeft";
            this.btnRotateLeft.Size = new System.Drawing.Size(68, 27);
            this.btnRotateLeft.TabIndex = 42;
            this.btnRotateLeft.Text = "左旋转";
            this.btnRotateLeft.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRotateLeft.UseVisualStyleBackColor = true;
            this.btnRotateLeft.Click += new System.EventHandler(this.btnRotateLeft_Click);
            // 
            // btnAppStamp
            // 
            this.btnAppStamp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnAppStamp.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnAppStamp.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnAppStamp.FlatAppearance.BorderSize = 0;
            this.btnAppStamp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnAppStamp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnAppStamp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAppStamp.Image = ((System.Drawing.Image)(resources.GetObject("btnAppStamp.Image")));
            this.btnAppStamp.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnAppStamp.Location = new System.Drawing.Point(262, 3);
            this.btnAppStamp.Name = "btnAppStamp";
            this.btnAppStamp.Size = new System.Drawing.Size(52, 51);
            this.btnAppStamp.TabIndex = 41;
            this.btnAppStamp.Text = "印章定制";
            this.btnAppStamp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnAppStamp.UseVisualStyleBackColor = true;
            this.btnAppStamp.Click += new System.EventHandler(this.btnAppStamp_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(939, 36);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(65, 12);
            this.label4.TabIndex = 40;
            this.label4.Text = "我的印章";
            // 
            // cB_MyStamp
            // 
            this.cB_MyStamp.AllowResizeDropDown = false;
            this.cB_MyStamp.ControlSize = new System.Drawing.Size(1, 1);
            this.cB_MyStamp.DropDownControl = null;
            this.cB_MyStamp.DropDownSizeMode = CustomComboBox.CustomComboBox.SizeMode.UseControlSize;
            this.cB_MyStamp.DropSize = new System.Drawing.Size(121, 106);
            this.cB_MyStamp.Location = new System.Drawing.Point(916, 9);
            this.cB_MyStamp.Name = "cB_MyStamp";
            this.cB_MyStamp.Size = new System.Drawing.Size(121, 20);
            this.cB_MyStamp.TabIndex = 39;
            this.cB_MyStamp.TabStop = false;
            // 
            // btnOpen
            // 
            this.btnOpen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnOpen.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnOpen.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnOpen.FlatAppearance.BorderSize = 0;
            this.btnOpen.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOpen.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpen.Image = ((System.Drawing.Image)(resources.GetObject("btnOpen.Image")));
            this.btnOpen.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnOpen.Location = new System.Drawing.Point(3, 3);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(48, 51);
            this.btnOpen.TabIndex = 38;
            this.btnOpen.Text = "打开";
            this.btnOpen.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnSignSave
            // 
            this.btnSignSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnSignSave.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSignSave.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnSignSave.FlatAppearance.BorderSize = 0;
            this.btnSignSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSignSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSignSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSignSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSignSave.Image")));
            this.btnSignSave.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnSignSave.Location = new System.Drawing.Point(211, 2);
            this.btnSignSave.Name = "btnSignSave";
            this.btnSignSave.Size = new System.Drawing.Size(61, 51);
            this.btnSignSave.TabIndex = 36;
            this.btnSignSave.Text = "保存";
            this.btnSignSave.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnSignSave.UseVisualStyleBackColor = true;
            this.btnSignSave.Click += new System.EventHandler(this.btnSignSave_Click);
            // 
            // cBZoom
            // 
            this.cBZoom.FormattingEnabled = true;
            this.cBZoom.Items.AddRange(new object[] {
            "10%",
            "25%",
            "50%",
            "75%",
            "90%",
            "100%",
            "125%",
            "150%",
            "适合页面",
            "200%",
            "300%",
            "400%",
            "500%",
            "600%",
            "800%"});
            this.cBZoom.Location = new System.Drawing.Point(657, 10);
            this.cBZoom.Name = "cBZoom";
            this.cBZoom.Size = new System.Drawing.Size(121, 20);
            this.cBZoom.TabIndex = 33;
            this.cBZoom.Text = "100%";
            this.cBZoom.SelectionChangeCommitted += new System.EventHandler(this.cBZoom_SelectionChangeCommitted);
            // 
            // btnSave
            // 
            this.btnSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnSave.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSave.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
            this.btnSave.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnSave.Location = new System.Drawing.Point(50, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(53, 51);
            this.btnSave.TabIndex = 30;
            this.btnSave.Text = "另存为";
            this.btnSave.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // garnorixButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "garnorixButton";
            this.Size = new System.Drawing.Size(912, 57);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.ComboBox cBZoom;
        private System.Windows.Forms.Button btnSignSave;
        private System.Windows.Forms.Button btnOpen;
        private CustomComboBox.CustomComboBox cB_MyStamp;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnAppStamp;
        private System.Windows.Forms.Button btnRotateLeft;
        private System.Windows.Forms.Button btnRotateRight;
        private System.Windows.Forms.Label lblMyCert;
        private System.Windows.Forms.ComboBox cB_MyCert;
        private System.Windows.Forms.Button btnHand;
        private System.Windows.Forms.Button btnArrow;
        private System.Windows.Forms.Button btnWaterMark;
        public System.Windows.Forms.Button btnQRCode;
    }
}
