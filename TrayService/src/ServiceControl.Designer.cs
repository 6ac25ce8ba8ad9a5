namespace TrayService {
    partial class ServiceControl {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent() {
            this.textName = new System.Windows.Forms.Label();
            this.picRefresh = new System.Windows.Forms.PictureBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnRestart = new System.Windows.Forms.Button();
            this.panelCert = new System.Windows.Forms.Panel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cbIsTsa = new System.Windows.Forms.CheckBox();
            this.tbTsaUrl = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.cobFontLine = new System.Windows.Forms.ComboBox();
            this.label14 = new System.Windows.Forms.Label();
            this.cobFontSize = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cobFontType = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.cobCertMode = new System.Windows.Forms.ComboBox();
            this.cobSealType = new System.Windows.Forms.ComboBox();
            this.textSeal = new System.Windows.Forms.Label();
            this.cobStampType = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cobAlphaVal = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picRefresh)).BeginInit();
            this.panelCert.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // textName
            // 
            this.textName.AutoSize = true;
            this.textName.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.textName.Location = new System.Drawing.Point(16, 14);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(89, 32);
            this.textName.TabIndex = 42;
            this.textName.Text = "服务设置";
            this.textName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.textName.UseCompatibleTextRendering = true;
            // 
            // picRefresh
            // 
            this.picRefresh.Image = global::TrayService.Properties.Resources.Service;
            this.picRefresh.Location = new System.Drawing.Point(619, 19);
            this.picRefresh.Name = "picRefresh";
            this.picRefresh.Size = new System.Drawing.Size(154, 177);
            this.picRefresh.TabIndex = 42;
            this.picRefresh.TabStop = false;
            this.picRefresh.Click += new System.EventHandler(this.picRefresh_Click);
            // 
            // btnOk
            // 
            this.btnOk.BackColor = System.Drawing.Color.OrangeRed;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.Location = new System.Drawing.Point(321, 340);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(90, 35);
            this.btnOk.TabIndex = 47;
            this.btnOk.Text = "保存设置";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnRestart
            // 
            this.btnRestart.BackColor = System.Drawing.Color.OrangeRed;
            this.btnRestart.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRestart.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRestart.ForeColor = System.Drawing.Color.White;
            this.btnRestart.Location = new System.Drawing.Point(652, 228);
            this.btnRestart.Name = "btnRestart";
            this.btnRestart.Size = new System.Drawing.Size(90, 35);
            this.btnRestart.TabIndex = 48;
            this.btnRestart.Text = "重启服务";
            this.btnRestart.UseVisualStyleBackColor = false;
            this.btnRestart.Visible = false;
            this.btnRestart.Click += new System.EventHandler(this.btnRestart_Click);
            // 
            // panelCert
            // 
            this.panelCert.AutoScroll = true;
            this.panelCert.BackColor = System.Drawing.Color.White;
            this.panelCert.Controls.Add(this.groupBox4);
            this.panelCert.Controls.Add(this.groupBox2);
            this.panelCert.Controls.Add(this.groupBox1);
            this.panelCert.Controls.Add(this.btnRestart);
            this.panelCert.Controls.Add(this.btnOk);
            this.panelCert.Controls.Add(this.picRefresh);
            this.panelCert.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelCert.Location = new System.Drawing.Point(10, 45);
            this.panelCert.Name = "panelCert";
            this.panelCert.Size = new System.Drawing.Size(780, 392);
            this.panelCert.TabIndex = 41;
            this.panelCert.Paint += new System.Windows.Forms.PaintEventHandler(this.panelCert_Paint);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cbIsTsa);
            this.groupBox4.Controls.Add(this.tbTsaUrl);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Location = new System.Drawing.Point(6, 228);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(594, 90);
            this.groupBox4.TabIndex = 51;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "时间戳配置";
            // 
            // cbIsTsa
            // 
            this.cbIsTsa.AutoSize = true;
            this.cbIsTsa.Location = new System.Drawing.Point(13, 59);
            this.cbIsTsa.Name = "cbIsTsa";
            this.cbIsTsa.Size = new System.Drawing.Size(119, 28);
            this.cbIsTsa.TabIndex = 7;
            this.cbIsTsa.Text = "时间戳服务";
            this.cbIsTsa.UseVisualStyleBackColor = true;
            // 
            // tbTsaUrl
            // 
            this.tbTsaUrl.Location = new System.Drawing.Point(131, 27);
            this.tbTsaUrl.Name = "tbTsaUrl";
            this.tbTsaUrl.Size = new System.Drawing.Size(448, 30);
            this.tbTsaUrl.TabIndex = 3;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(9, 30);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(100, 24);
            this.label7.TabIndex = 0;
            this.label7.Text = "服务地址：";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cobFontLine);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Controls.Add(this.cobFontSize);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.cobFontType);
            this.groupBox2.Controls.Add(this.label15);
            this.groupBox2.Location = new System.Drawing.Point(6, 141);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(594, 68);
            this.groupBox2.TabIndex = 50;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "字体设置";
            // 
            // cobFontLine
            // 
            this.cobFontLine.FormattingEnabled = true;
            this.cobFontLine.Items.AddRange(new object[] {
            "style0",
            "style1",
            "style2",
            "style3"});
            this.cobFontLine.Location = new System.Drawing.Point(419, 24);
            this.cobFontLine.Name = "cobFontLine";
            this.cobFontLine.Size = new System.Drawing.Size(64, 31);
            this.cobFontLine.TabIndex = 18;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(376, 28);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(50, 24);
            this.label14.TabIndex = 17;
            this.label14.Text = "样式:";
            // 
            // cobFontSize
            // 
            this.cobFontSize.FormattingEnabled = true;
            this.cobFontSize.Items.AddRange(new object[] {
            "20",
            "22",
            "24",
            "26",
            "28",
            "30",
            "32"});
            this.cobFontSize.Location = new System.Drawing.Point(298, 24);
            this.cobFontSize.Name = "cobFontSize";
            this.cobFontSize.Size = new System.Drawing.Size(64, 31);
            this.cobFontSize.TabIndex = 16;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(261, 28);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(50, 24);
            this.label13.TabIndex = 15;
            this.label13.Text = "字号:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("微软雅黑", 10.5F);
            this.label6.Location = new System.Drawing.Point(7, 27);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(136, 24);
            this.label6.TabIndex = 14;
            this.label6.Text = "文字印章设置：";
            // 
            // cobFontType
            // 
            this.cobFontType.FormattingEnabled = true;
            this.cobFontType.Items.AddRange(new object[] {
            "宋体",
            "楷体"});
            this.cobFontType.Location = new System.Drawing.Point(172, 24);
            this.cobFontType.Name = "cobFontType";
            this.cobFontType.Size = new System.Drawing.Size(74, 31);
            this.cobFontType.TabIndex = 8;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(131, 27);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(50, 24);
            this.label15.TabIndex = 1;
            this.label15.Text = "字体:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.cobCertMode);
            this.groupBox1.Controls.Add(this.cobSealType);
            this.groupBox1.Controls.Add(this.textSeal);
            this.groupBox1.Controls.Add(this.cobStampType);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.cobAlphaVal);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new System.Drawing.Point(6, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(594, 117);
            this.groupBox1.TabIndex = 49;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "印章配置";
            // 
            // cobCertMode
            // 
            this.cobCertMode.BackColor = System.Drawing.SystemColors.Window;
            this.cobCertMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobCertMode.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cobCertMode.FormattingEnabled = true;
            this.cobCertMode.Items.AddRange(new object[] {
            "GDCA默认模式",
            "多CA兼容模式",
            "CSP证书模式"});
            this.cobCertMode.Location = new System.Drawing.Point(90, 36);
            this.cobCertMode.Name = "cobCertMode";
            this.cobCertMode.Size = new System.Drawing.Size(141, 31);
            this.cobCertMode.TabIndex = 18;
            // 
            // cobSealType
            // 
            this.cobSealType.BackColor = System.Drawing.SystemColors.Window;
            this.cobSealType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobSealType.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cobSealType.FormattingEnabled = true;
            this.cobSealType.Items.AddRange(new object[] {
            "默认印章",
            "GDCA印章",
            "金格印章",
            "翔晟印章"});
            this.cobSealType.Location = new System.Drawing.Point(330, 74);
            this.cobSealType.Name = "cobSealType";
            this.cobSealType.Size = new System.Drawing.Size(141, 31);
            this.cobSealType.TabIndex = 17;
            this.cobSealType.Visible = false;
            // 
            // textSeal
            // 
            this.textSeal.AutoSize = true;
            this.textSeal.Location = new System.Drawing.Point(251, 77);
            this.textSeal.Name = "textSeal";
            this.textSeal.Size = new System.Drawing.Size(100, 24);
            this.textSeal.TabIndex = 16;
            this.textSeal.Text = "印章类型：";
            this.textSeal.Visible = false;
            // 
            // cobStampType
            // 
            this.cobStampType.BackColor = System.Drawing.SystemColors.Window;
            this.cobStampType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobStampType.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cobStampType.FormattingEnabled = true;
            this.cobStampType.Items.AddRange(new object[] {
            "单机印章",
            "云印章",
            "Ukey文件印章",
            "企业印章",
            "证书CN印章"});
            this.cobStampType.Location = new System.Drawing.Point(90, 73);
            this.cobStampType.Name = "cobStampType";
            this.cobStampType.Size = new System.Drawing.Size(141, 31);
            this.cobStampType.TabIndex = 15;
            this.cobStampType.SelectionChangeCommitted += new System.EventHandler(this.cobStampType_SelectionChangeCommitted);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(6, 40);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 24);
            this.label4.TabIndex = 14;
            this.label4.Text = "证书模式：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 77);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 24);
            this.label3.TabIndex = 13;
            this.label3.Text = "印章模式：";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(419, 41);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(206, 24);
            this.label1.TabIndex = 9;
            this.label1.Text = "(0：全透明，1：不透明)";
            // 
            // cobAlphaVal
            // 
            this.cobAlphaVal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cobAlphaVal.FormattingEnabled = true;
            this.cobAlphaVal.Items.AddRange(new object[] {
            "1.0",
            "0.95",
            "0.9",
            "0.85",
            "0.8",
            "0.75",
            "0.7",
            "0.65",
            "0.6",
            "0.55",
            "0.5"});
            this.cobAlphaVal.Location = new System.Drawing.Point(331, 37);
            this.cobAlphaVal.Name = "cobAlphaVal";
            this.cobAlphaVal.Size = new System.Drawing.Size(74, 31);
            this.cobAlphaVal.TabIndex = 8;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(251, 41);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(118, 24);
            this.label2.TabIndex = 1;
            this.label2.Text = "印章透明度：";
            // 
            // ServiceControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.panelCert);
            this.Controls.Add(this.textName);
            this.Name = "ServiceControl";
            this.Size = new System.Drawing.Size(800, 450);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.ServiceControl_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.picRefresh)).EndInit();
            this.panelCert.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label textName;
        private System.Windows.Forms.PictureBox picRefresh;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnRestart;
        private System.Windows.Forms.Panel panelCert;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.ComboBox cobFontLine;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cobFontSize;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cobFontType;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cobSealType;
        private System.Windows.Forms.Label textSeal;
        private System.Windows.Forms.ComboBox cobStampType;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cobAlphaVal;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox cbIsTsa;
        private System.Windows.Forms.TextBox tbTsaUrl;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.ComboBox cobCertMode;
    }
}
