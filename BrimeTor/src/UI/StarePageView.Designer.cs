namespace BrimeTor.UI
{
    partial class StarePageView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StarePageView));
            this.titleBar = new System.Windows.Forms.PictureBox();
            this.panelFooter = new System.Windows.Forms.Panel();
            this.txtCode = new System.Windows.Forms.TextBox();
            this.pbStampChange = new System.Windows.Forms.PictureBox();
            this.labelTitr = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.link_TrustReaderWeb = new System.Windows.Forms.LinkLabel();
            this.labelWebsite = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.btnAddCommonKey = new System.Windows.Forms.Button();
            this.buttonReadCommonTrustKey = new System.Windows.Forms.Button();
            this.buttonOpenFile = new System.Windows.Forms.Button();
            this.panelAbout = new System.Windows.Forms.Panel();
            this.labelEmail = new System.Windows.Forms.Label();
            this.labelTel = new System.Windows.Forms.Label();
            this.labelAddress = new System.Windows.Forms.Label();
            this.labelPoweredBy = new System.Windows.Forms.Label();
            this.labelCopyRightName = new System.Windows.Forms.Label();
            this.labelReleaseDate = new System.Windows.Forms.Label();
            this.labelVersion = new System.Windows.Forms.Label();
            this.labelAppName = new System.Windows.Forms.Label();
            this.labelSeparator = new System.Windows.Forms.Label();
            this.panelMain = new System.Windows.Forms.Panel();
            this.lblAddNewKeyToExistedSignature = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.titleBar)).BeginInit();
            this.panelFooter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbStampChange)).BeginInit();
            this.panelButtons.SuspendLayout();
            this.panelAbout.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = ((System.Drawing.Image)(resources.GetObject("titleBar.Image")));
            this.titleBar.Location = new System.Drawing.Point(21, 14);
            this.titleBar.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.titleBar.Name = "titleBar";
            this.titleBar.Size = new System.Drawing.Size(664, 53);
            this.titleBar.TabIndex = 0;
            this.titleBar.TabStop = false;
            this.titleBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.titleBar_MouseDown);
            // 
            // panelFooter
            // 
            this.panelFooter.Controls.Add(this.lblAddNewKeyToExistedSignature);
            this.panelFooter.Controls.Add(this.txtCode);
            this.panelFooter.Controls.Add(this.pbStampChange);
            this.panelFooter.Controls.Add(this.labelTitr);
            this.panelFooter.Controls.Add(this.label1);
            this.panelFooter.Controls.Add(this.link_TrustReaderWeb);
            this.panelFooter.Controls.Add(this.labelWebsite);
            this.panelFooter.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelFooter.Location = new System.Drawing.Point(21, 383);
            this.panelFooter.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelFooter.Name = "panelFooter";
            this.panelFooter.Size = new System.Drawing.Size(664, 115);
            this.panelFooter.TabIndex = 2;
            // 
            // txtCode
            // 
            this.txtCode.BackColor = System.Drawing.SystemColors.Menu;
            this.txtCode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCode.Location = new System.Drawing.Point(212, 71);
            this.txtCode.Name = "txtCode";
            this.txtCode.Size = new System.Drawing.Size(160, 16);
            this.txtCode.TabIndex = 14;
            this.txtCode.Text = "";
            // 
            // pbStampChange
            // 
            this.pbStampChange.Image = ((System.Drawing.Image)(resources.GetObject("pbStampChange.Image")));
            this.pbStampChange.Location = new System.Drawing.Point(559, 6);
            this.pbStampChange.Name = "pbStampChange";
            this.pbStampChange.Size = new System.Drawing.Size(102, 103);
            this.pbStampChange.TabIndex = 12;
            this.pbStampChange.TabStop = false;
            // 
            // labelTitr
            // 
            this.labelTitr.AutoSize = true;
            this.labelTitr.Font = new System.Drawing.Font("", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelTitr.Location = new System.Drawing.Point(391, 76);
            this.labelTitr.Name = "labelTitr";
            this.labelTitr.Size = new System.Drawing.Size(138, 19);
            this.labelTitr.TabIndex = 13;
            this.labelTitr.Text = "";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(391, 45);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(125, 19);
            this.label1.TabIndex = 12;
            this.label1.Text = "";
            // 
            // link_TrustReaderWeb
            // 
            this.link_TrustReaderWeb.AutoSize = true;
            this.link_TrustReaderWeb.Font = new System.Drawing.Font("", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.link_TrustReaderWeb.Location = new System.Drawing.Point(16, 68);
            this.link_TrustReaderWeb.Name = "link_TrustReaderWeb";
            this.link_TrustReaderWeb.Size = new System.Drawing.Size(61, 19);
            this.link_TrustReaderWeb.TabIndex = 9;
            this.link_TrustReaderWeb.TabStop = true;
            this.link_TrustReaderWeb.Text = "";
            this.link_TrustReaderWeb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.link_TrustReaderWeb_LinkClicked);
            // 
            // labelWebsite
            // 
            this.labelWebsite.AutoSize = true;
            this.labelWebsite.Font = new System.Drawing.Font("", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelWebsite.Location = new System.Drawing.Point(16, 32);
            this.labelWebsite.Name = "labelWebsite";
            this.labelWebsite.Size = new System.Drawing.Size(217, 19);
            this.labelWebsite.TabIndex = 8;
            this.labelWebsite.Text = "";
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.btnAddCommonKey);
            this.panelButtons.Controls.Add(this.buttonReadCommonTrustKey);
            this.panelButtons.Controls.Add(this.buttonOpenFile);
            this.panelButtons.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelButtons.Location = new System.Drawing.Point(3, 13);
            this.panelButtons.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(185, 294);
            this.panelButtons.TabIndex = 0;
            // 
            // btnAddCommonKey
            // 
            this.btnAddCommonKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnAddCommonKey.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAddCommonKey.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnAddCommonKey.FlatAppearance.BorderSize = 0;
            this.btnAddCommonKey.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnAddCommonKey.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnAddCommonKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAddCommonKey.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnAddCommonKey.Image = ((System.Drawing.Image)(resources.GetObject("btnAddCommonKey.Image")));
            this.btnAddCommonKey.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnAddCommonKey.Location = new System.Drawing.Point(17, 109);
            this.btnAddCommonKey.Name = "btnAddCommonKey";
            this.btnAddCommonKey.Size = new System.Drawing.Size(131, 32);
            this.btnAddCommonKey.TabIndex = 4;
            this.btnAddCommonKey.Text = "";
            this.btnAddCommonKey.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnAddCommonKey.UseVisualStyleBackColor = true;
            this.btnAddCommonKey.Visible = false;
            this.btnAddCommonKey.Click += new System.EventHandler(this.btnAddCommonKey_Click);
            // 
            // buttonReadCommonTrustKey
            // 
            this.buttonReadCommonTrustKey.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonReadCommonTrustKey.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonReadCommonTrustKey.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.buttonReadCommonTrustKey.FlatAppearance.BorderSize = 0;
            this.buttonReadCommonTrustKey.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonReadCommonTrustKey.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonReadCommonTrustKey.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonReadCommonTrustKey.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonReadCommonTrustKey.Image = ((System.Drawing.Image)(resources.GetObject("buttonReadCommonTrustKey.Image")));
            this.buttonReadCommonTrustKey.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonReadCommonTrustKey.Location = new System.Drawing.Point(17, 59);
            this.buttonReadCommonTrustKey.Name = "buttonReadCommonTrustKey";
            this.buttonReadCommonTrustKey.Size = new System.Drawing.Size(131, 32);
            this.buttonReadCommonTrustKey.TabIndex = 3;
            this.buttonReadCommonTrustKey.Text = "";
            this.buttonReadCommonTrustKey.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.buttonReadCommonTrustKey.UseVisualStyleBackColor = true;
            // 
            // buttonOpenFile
            // 
            this.buttonOpenFile.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.buttonOpenFile.Cursor = System.Windows.Forms.Cursors.Hand;
            this.buttonOpenFile.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.buttonOpenFile.FlatAppearance.BorderSize = 0;
            this.buttonOpenFile.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.buttonOpenFile.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.buttonOpenFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonOpenFile.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonOpenFile.Image = ((System.Drawing.Image)(resources.GetObject("buttonOpenFile.Image")));
            this.buttonOpenFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.buttonOpenFile.Location = new System.Drawing.Point(17, 14);
            this.buttonOpenFile.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.buttonOpenFile.Name = "buttonOpenFile";
            this.buttonOpenFile.Size = new System.Drawing.Size(112, 38);
            this.buttonOpenFile.TabIndex = 1;
            this.buttonOpenFile.Text = "";
            this.buttonOpenFile.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.buttonOpenFile.UseVisualStyleBackColor = true;
            this.buttonOpenFile.Click += new System.EventHandler(this.buttonOpenFile_Click);
            // 
            // panelAbout
            // 
            this.panelAbout.Controls.Add(this.labelEmail);
            this.panelAbout.Controls.Add(this.labelTel);
            this.panelAbout.Controls.Add(this.labelAddress);
            this.panelAbout.Controls.Add(this.labelPoweredBy);
            this.panelAbout.Controls.Add(this.labelCopyRightName);
            this.panelAbout.Controls.Add(this.labelReleaseDate);
            this.panelAbout.Controls.Add(this.labelVersion);
            this.panelAbout.Controls.Add(this.labelAppName);
            this.panelAbout.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelAbout.Location = new System.Drawing.Point(194, 13);
            this.panelAbout.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelAbout.Name = "panelAbout";
            this.panelAbout.Size = new System.Drawing.Size(469, 294);
            this.panelAbout.TabIndex = 1;
            // 
            // labelEmail
            // 
            this.labelEmail.AutoSize = true;
            this.labelEmail.Font = new System.Drawing.Font("", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelEmail.Location = new System.Drawing.Point(26, 256);
            this.labelEmail.Name = "labelEmail";
            this.labelEmail.Size = new System.Drawing.Size(403, 19);
            this.labelEmail.TabIndex = 7;
            this.labelEmail.Text = "";
            // 
            // labelTel
            // 
            this.labelTel.AutoSize = true;
            this.labelTel.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelTel.Location = new System.Drawing.Point(26, 221);
            this.labelTel.Name = "labelTel";
            this.labelTel.Size = new System.Drawing.Size(74, 22);
            this.labelTel.TabIndex = 6;
            this.labelTel.Text = "تلفن 88831161-021";
            // 
            // labelAddress
            // 
            this.labelAddress.AutoSize = true;
            this.labelAddress.Font = new System.Drawing.Font("", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelAddress.Location = new System.Drawing.Point(26, 189);
            this.labelAddress.Name = "labelAddress";
            this.labelAddress.Size = new System.Drawing.Size(386, 19);
            this.labelAddress.TabIndex = 5;
            this.labelAddress.Text = "";
            // 
            // labelPoweredBy
            // 
            this.labelPoweredBy.AutoSize = true;
            this.labelPoweredBy.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelPoweredBy.Location = new System.Drawing.Point(26, 154);
            this.labelPoweredBy.Name = "labelPoweredBy";
            this.labelPoweredBy.Size = new System.Drawing.Size(74, 22);
            this.labelPoweredBy.TabIndex = 4;
            this.labelPoweredBy.Text = "";
            // 
            // labelCopyRightName
            // 
            this.labelCopyRightName.AutoSize = true;
            this.labelCopyRightName.Font = new System.Drawing.Font("", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelCopyRightName.Location = new System.Drawing.Point(26, 122);
            this.labelCopyRightName.Name = "labelCopyRightName";
            this.labelCopyRightName.Size = new System.Drawing.Size(269, 19);
            this.labelCopyRightName.TabIndex = 3;
            this.labelCopyRightName.Text = "";
            this.labelCopyRightName.Click += new System.EventHandler(this.labelCopyRightName_Click);
            // 
            // labelReleaseDate
            // 
            this.labelReleaseDate.AutoSize = true;
            this.labelReleaseDate.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelReleaseDate.Location = new System.Drawing.Point(26, 87);
            this.labelReleaseDate.Name = "labelReleaseDate";
            this.labelReleaseDate.Size = new System.Drawing.Size(74, 22);
            this.labelReleaseDate.TabIndex = 2;
            this.labelReleaseDate.Text = "همراه حقیقی";
            // 
            // labelVersion
            // 
            this.labelVersion.AutoSize = true;
            this.labelVersion.Font = new System.Drawing.Font("", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelVersion.Location = new System.Drawing.Point(26, 55);
            this.labelVersion.Name = "labelVersion";
            this.labelVersion.Size = new System.Drawing.Size(334, 19);
            this.labelVersion.TabIndex = 1;
            this.labelVersion.Text = "";
            // 
            // labelAppName
            // 
            this.labelAppName.AutoSize = true;
            this.labelAppName.Font = new System.Drawing.Font("", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelAppName.Location = new System.Drawing.Point(26, 20);
            this.labelAppName.Name = "labelAppName";
            this.labelAppName.Size = new System.Drawing.Size(74, 22);
            this.labelAppName.TabIndex = 0;
            this.labelAppName.Text = "";
            // 
            // labelSeparator
            // 
            this.labelSeparator.BackColor = System.Drawing.Color.DarkGray;
            this.labelSeparator.Location = new System.Drawing.Point(191, 0);
            this.labelSeparator.Name = "labelSeparator";
            this.labelSeparator.Size = new System.Drawing.Size(1, 317);
            this.labelSeparator.TabIndex = 4;
            // 
            // panelMain
            // 
            this.panelMain.BackColor = System.Drawing.Color.White;
            this.panelMain.Controls.Add(this.labelSeparator);
            this.panelMain.Controls.Add(this.panelAbout);
            this.panelMain.Controls.Add(this.panelButtons);
            this.panelMain.Location = new System.Drawing.Point(21, 65);
            this.panelMain.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(664, 317);
            this.panelMain.TabIndex = 1;
            // 
            // lblAddNewKeyToExistedSignature
            // 
            this.lblAddNewKeyToExistedSignature.AutoSize = true;
            this.lblAddNewKeyToExistedSignature.Font = new System.Drawing.Font("", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblAddNewKeyToExistedSignature.Location = new System.Drawing.Point(391, 14);
            this.lblAddNewKeyToExistedSignature.Name = "lblAddNewKeyToExistedSignature";
            this.lblAddNewKeyToExistedSignature.Size = new System.Drawing.Size(126, 19);
            this.lblAddNewKeyToExistedSignature.TabIndex = 15;
            this.lblAddNewKeyToExistedSignature.Text = "";
            // 
            // StarePageView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.panelFooter);
            this.Controls.Add(this.panelMain);
            this.Controls.Add(this.titleBar);
            this.Font = new System.Drawing.Font("", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "StarePageView";
            this.Size = new System.Drawing.Size(706, 502);
            this.Load += new System.EventHandler(this.StareLoad);
            ((System.ComponentModel.ISupportInitialize)(this.titleBar)).EndInit();
            this.panelFooter.ResumeLayout(false);
            this.panelFooter.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbStampChange)).EndInit();
            this.panelButtons.ResumeLayout(false);
            this.panelAbout.ResumeLayout(false);
            this.panelAbout.PerformLayout();
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox titleBar;
        private System.Windows.Forms.Panel panelFooter;
        private System.Windows.Forms.LinkLabel link_TrustReaderWeb;
        private System.Windows.Forms.Label labelWebsite;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelTitr;
        private System.Windows.Forms.Panel panelButtons;
        private System.Windows.Forms.Button buttonOpenFile;
        private System.Windows.Forms.Panel panelAbout;
        private System.Windows.Forms.Label labelSeparator;
        private System.Windows.Forms.Label labelEmail;
        private System.Windows.Forms.Label labelTel;
        private System.Windows.Forms.Label labelAddress;
        private System.Windows.Forms.Label labelPoweredBy;
        private System.Windows.Forms.Label labelCopyRightName;
        private System.Windows.Forms.Label labelReleaseDate;
        private System.Windows.Forms.Label labelVersion;
        private System.Windows.Forms.Label labelAppName;
        private System.Windows.Forms.Panel panelMain;
        private System.Windows.Forms.Button btnAddCommonKey;
        private System.Windows.Forms.Button buttonReadCommonTrustKey;
        private System.Windows.Forms.PictureBox pbStampChange;
        private System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.Label lblAddNewKeyToExistedSignature;
    }
}
