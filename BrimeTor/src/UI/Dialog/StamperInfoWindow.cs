/*
 * A Windows Forms dialog that shows one stamp's image, name, physical width and height,
 * certificate serial number and trust ID. The constructor builds the controls and then copies the
 * stamp's values into them once. The detail button opens a certificate viewer while the form is
 * disabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrimeTor.UI.PdfViewer;

namespace BrimeTor.UI.Dialog {
    public class StamperInfoWindow : Form {
        /// <summary>
        /// The stamp passed to the constructor, read only by LoadStampInfo.
        /// </summary>
        private BrimeTor.UI.PdfViewer.StampPDU stampPdu;
        private IContainer components;
        private Label nameLabel;
        private PictureBox stampPictureBox;
        private Panel contentPanel;
        private Label stamperNameValueLabel;
        private Label signerLabel;
        private Label widthLabel;
        private Label widthValueLabel;
        private Label heightLabel;
        private Label heightValueLabel;
        private GroupBox stampInfoGroupBox;
        private Label trustIdValueLabel;
        private Label trustIdLabel;
        private Label serialNumberValueLabel;
        private Label serialNumberLabel;
        private Button viewCertificateButton;
        private GroupBox certificateGroupBox;
        private Button cancelButton;
        private Button okButton;
        private Panel separatorPanel;
        private Panel buttonPanel;
        /// <summary>
        /// InitializeComponent has to run first, because the labels and picture box are null until
        /// it creates them.
        /// </summary>
        public StamperInfoWindow(StampPDU pdu) {
            InitializeComponent();
            this.stampPdu = pdu;
            this.LoadStampInfo();
        }
        private void LoadStampInfo() {
            this.stampPictureBox.Image = ImageUtil.CloneImage(this.stampPdu.Image);
            this.trustIdValueLabel.Text = this.stampPdu.TrustID;
            this.widthValueLabel.Text = this.stampPdu.PhysicsWidth;
            this.heightValueLabel.Text = this.stampPdu.PhysicsHight;
            this.serialNumberValueLabel.Text = this.stampPdu.CertSN;
            this.stamperNameValueLabel.Text = this.stampPdu.StamerName;
        }
        /// <summary>
        /// While the viewer runs the form is disabled, so the Enabled check ignores any clicks that
        /// arrive meanwhile.
        /// </summary>
        private void ViewCertificateButton_Click(Object sender, EventArgs e) {
            if (this.Enabled) {
                this.Enabled = false;
                CertificateUtil.ViewCertificate();
                this.Enabled = true;
            }
        }
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
        /// <summary>
        /// Layout is suspended on each container until every control is set. OK and Cancel set
        /// DialogResult, so either one closes the dialog when it is shown modally.
        /// </summary>
        private void InitializeComponent() {
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.separatorPanel = new System.Windows.Forms.Panel();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.certificateGroupBox = new System.Windows.Forms.GroupBox();
            this.viewCertificateButton = new System.Windows.Forms.Button();
            this.serialNumberLabel = new System.Windows.Forms.Label();
            this.serialNumberValueLabel = new System.Windows.Forms.Label();
            this.trustIdLabel = new System.Windows.Forms.Label();
            this.trustIdValueLabel = new System.Windows.Forms.Label();
            this.stampInfoGroupBox = new System.Windows.Forms.GroupBox();
            this.stamperNameValueLabel = new System.Windows.Forms.Label();
            this.nameLabel = new System.Windows.Forms.Label();
            this.heightValueLabel = new System.Windows.Forms.Label();
            this.heightLabel = new System.Windows.Forms.Label();
            this.widthValueLabel = new System.Windows.Forms.Label();
            this.widthLabel = new System.Windows.Forms.Label();
            this.signerLabel = new System.Windows.Forms.Label();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.stampPictureBox = new System.Windows.Forms.PictureBox();
            this.buttonPanel.SuspendLayout();
            this.certificateGroupBox.SuspendLayout();
            this.stampInfoGroupBox.SuspendLayout();
            this.contentPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.stampPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.buttonPanel.Controls.Add(this.separatorPanel);
            this.buttonPanel.Controls.Add(this.okButton);
            this.buttonPanel.Controls.Add(this.cancelButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 209);
            this.buttonPanel.Name = "panel1";
            this.buttonPanel.Size = new System.Drawing.Size(543, 40);
            this.buttonPanel.TabIndex = 2;
            // 
            // panel2
            // 
            this.separatorPanel.BackColor = System.Drawing.SystemColors.ControlDark;
            this.separatorPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.separatorPanel.Location = new System.Drawing.Point(0, 0);
            this.separatorPanel.Name = "panel2";
            this.separatorPanel.Size = new System.Drawing.Size(543, 1);
            this.separatorPanel.TabIndex = 2;
            // 
            // OkButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(369, 8);
            this.okButton.Name = "OkButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "确定(&O)";
            this.okButton.UseVisualStyleBackColor = true;
            // 
            // CancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(450, 8);
            this.cancelButton.Name = "CancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "取消(&C)";
            this.cancelButton.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.certificateGroupBox.Controls.Add(this.viewCertificateButton);
            this.certificateGroupBox.Controls.Add(this.serialNumberLabel);
            this.certificateGroupBox.Controls.Add(this.serialNumberValueLabel);
            this.certificateGroupBox.Controls.Add(this.trustIdLabel);
            this.certificateGroupBox.Controls.Add(this.trustIdValueLabel);
            this.certificateGroupBox.Location = new System.Drawing.Point(191, 98);
            this.certificateGroupBox.Name = "groupBox2";
            this.certificateGroupBox.Size = new System.Drawing.Size(345, 92);
            this.certificateGroupBox.TabIndex = 23;
            this.certificateGroupBox.TabStop = false;
            this.certificateGroupBox.Text = "　证书信息";
            // 
            // ViewCertificate
            // 
            this.viewCertificateButton.Location = new System.Drawing.Point(221, 63);
            this.viewCertificateButton.Name = "ViewCertificate";
            this.viewCertificateButton.Size = new System.Drawing.Size(113, 23);
            this.viewCertificateButton.TabIndex = 20;
            this.viewCertificateButton.Text = "查看详细信息(&D)...";
            this.viewCertificateButton.UseVisualStyleBackColor = true;
            this.viewCertificateButton.Click += this.ViewCertificateButton_Click;
            // 
            // SNLabel
            // 
            this.serialNumberLabel.AutoSize = true;
            this.serialNumberLabel.Location = new System.Drawing.Point(13, 21);
            this.serialNumberLabel.Name = "SNLabel";
            this.serialNumberLabel.Size = new System.Drawing.Size(77, 12);
            this.serialNumberLabel.TabIndex = 20;
            this.serialNumberLabel.Text = "证书序列号：";
            // 
            // SN
            // 
            this.serialNumberValueLabel.AutoSize = true;
            this.serialNumberValueLabel.Location = new System.Drawing.Point(96, 20);
            this.serialNumberValueLabel.Name = "SN";
            this.serialNumberValueLabel.Size = new System.Drawing.Size(77, 12);
            this.serialNumberValueLabel.TabIndex = 21;
            this.serialNumberValueLabel.Text = "证书序列号：";
            // 
            // TrustIDLabel
            // 
            this.trustIdLabel.AutoSize = true;
            this.trustIdLabel.Location = new System.Drawing.Point(13, 44);
            this.trustIdLabel.Name = "TrustIDLabel";
            this.trustIdLabel.Size = new System.Drawing.Size(77, 12);
            this.trustIdLabel.TabIndex = 16;
            this.trustIdLabel.Text = "证书编 码：";
            // 
            // TrustID
            // 
            this.trustIdValueLabel.AutoSize = true;
            this.trustIdValueLabel.Location = new System.Drawing.Point(96, 44);
            this.trustIdValueLabel.Name = "TrustID";
            this.trustIdValueLabel.Size = new System.Drawing.Size(41, 12);
            this.trustIdValueLabel.TabIndex = 17;
            this.trustIdValueLabel.Text = "label1";
            // 
            // groupBox1
            // 
            this.stampInfoGroupBox.Controls.Add(this.stamperNameValueLabel);
            this.stampInfoGroupBox.Controls.Add(this.nameLabel);
            this.stampInfoGroupBox.Controls.Add(this.heightValueLabel);
            this.stampInfoGroupBox.Controls.Add(this.heightLabel);
            this.stampInfoGroupBox.Controls.Add(this.widthValueLabel);
            this.stampInfoGroupBox.Controls.Add(this.widthLabel);
            this.stampInfoGroupBox.Controls.Add(this.signerLabel);
            this.stampInfoGroupBox.Location = new System.Drawing.Point(191, 12);
            this.stampInfoGroupBox.Name = "groupBox1";
            this.stampInfoGroupBox.Size = new System.Drawing.Size(345, 80);
            this.stampInfoGroupBox.TabIndex = 22;
            this.stampInfoGroupBox.TabStop = false;
            this.stampInfoGroupBox.Text = "　印章信息";
            // 
            // StamperName
            // 
            this.stamperNameValueLabel.AutoSize = true;
            this.stamperNameValueLabel.Location = new System.Drawing.Point(84, 26);
            this.stamperNameValueLabel.Name = "StamperName";
            this.stamperNameValueLabel.Size = new System.Drawing.Size(65, 12);
            this.stamperNameValueLabel.TabIndex = 24;
            this.stamperNameValueLabel.Text = "示例单位";
            this.stamperNameValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // NameLabel
            // 
            this.nameLabel.AutoSize = true;
            this.nameLabel.Location = new System.Drawing.Point(13, 26);
            this.nameLabel.Name = "NameLabel";
            this.nameLabel.Size = new System.Drawing.Size(65, 12);
            this.nameLabel.TabIndex = 16;
            this.nameLabel.Text = "印章名称：";
            // 
            // labelCM
            // 
            this.heightValueLabel.AutoSize = true;
            this.heightValueLabel.Location = new System.Drawing.Point(273, 50);
            this.heightValueLabel.Name = "labelCM";
            this.heightValueLabel.Size = new System.Drawing.Size(17, 12);
            this.heightValueLabel.TabIndex = 15;
            this.heightValueLabel.Text = "cm";
            // 
            // HeightLabel
            // 
            this.heightLabel.AutoSize = true;
            this.heightLabel.Location = new System.Drawing.Point(202, 50);
            this.heightLabel.Name = "HeightLabel";
            this.heightLabel.Size = new System.Drawing.Size(65, 12);
            this.heightLabel.TabIndex = 13;
            this.heightLabel.Text = "印章高度：";
            // 
            // labelCM
            // 
            this.widthValueLabel.AutoSize = true;
            this.widthValueLabel.Location = new System.Drawing.Point(156, 50);
            this.widthValueLabel.Name = "labelCM";
            this.widthValueLabel.Size = new System.Drawing.Size(17, 12);
            this.widthValueLabel.TabIndex = 14;
            this.widthValueLabel.Text = "cm";
            // 
            // WidthLabel
            // 
            this.widthLabel.AutoSize = true;
            this.widthLabel.Location = new System.Drawing.Point(84, 50);
            this.widthLabel.Name = "WidthLabel";
            this.widthLabel.Size = new System.Drawing.Size(65, 12);
            this.widthLabel.TabIndex = 12;
            this.widthLabel.Text = "印章宽度：";
            // 
            // StamperNameLabel
            // 
            this.signerLabel.AutoSize = true;
            this.signerLabel.Location = new System.Drawing.Point(13, 50);
            this.signerLabel.Name = "StamperNameLabel";
            this.signerLabel.Size = new System.Drawing.Size(65, 12);
            this.signerLabel.TabIndex = 3;
            this.signerLabel.Text = "签名者：";
            // 
            // imgViewer
            // 
            this.contentPanel.Controls.Add(this.certificateGroupBox);
            this.contentPanel.Controls.Add(this.stampInfoGroupBox);
            this.contentPanel.Controls.Add(this.stampPictureBox);
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(0, 0);
            this.contentPanel.Name = "imgViewer";
            this.contentPanel.Size = new System.Drawing.Size(543, 249);
            this.contentPanel.TabIndex = 3;
            // 
            // labelPainter
            // 
            this.stampPictureBox.BackColor = System.Drawing.Color.White;
            this.stampPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.stampPictureBox.Location = new System.Drawing.Point(12, 12);
            this.stampPictureBox.Name = "labelPainter";
            this.stampPictureBox.Size = new System.Drawing.Size(160, 160);
            this.stampPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.stampPictureBox.TabIndex = 0;
            this.stampPictureBox.TabStop = false;
            // 
            // PDFCaGradeInfoWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(543, 249);
            this.Controls.Add(this.buttonPanel);
            this.Controls.Add(this.contentPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PDFCaGradeInfoWindow";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "印章信息";
            this.buttonPanel.ResumeLayout(false);
            this.certificateGroupBox.ResumeLayout(false);
            this.certificateGroupBox.PerformLayout();
            this.stampInfoGroupBox.ResumeLayout(false);
            this.stampInfoGroupBox.PerformLayout();
            this.contentPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.stampPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
