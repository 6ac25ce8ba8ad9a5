/*
 * Shows the signing certificate carried in a BouncyCastle timestamp token in a small fixed-size
 * dialog. The token is re-encoded, decoded as CMS SignedData, and its first certificate is kept in
 * m_Cert, whose user name fills a read-only text box. The chain button passes that same m_Cert to
 * CertChainForm, and Cancel closes the form. Both constructors run InitializeComponent first
 * because a token can only be shown once the controls exist.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Org.BouncyCastle.Tsp;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace BrimeTor.UI.Dialog
{
    public class TimeStampInfoForm : Form
    {
        /// <summary>
        /// Written only by SetTimeStampToken and read by the chain button, so it holds the
        /// certificate from the last token that carried one.
        /// </summary>
        private X509Certificate2 m_Cert;
        TimeStampToken m_ts;

        /// <summary>
        /// Stays null because InitializeComponent adds nothing to a container, so Dispose only
        /// disposes the base form.
        /// </summary>
        private IContainer components = null;
        private Label lblTitle;
        private Label lblDescription;
        private Label lblCertSubject;
        private GroupBox grpCertificate;
        private Button btnCertChain;
        private TextBox txtCertSubject;
        private Button btnCancel;
        private Button btnValidate;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public TimeStampInfoForm()
        {
            // Leaves m_Cert null and the subject box empty until SetTimeStampToken is called.
            InitializeComponent();
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TimeStampInfoForm(TimeStampToken _timeStampToken)
        {
            InitializeComponent();
            // m_ts is set before SetTimeStampToken, which only fills the certificate fields.
            m_ts = _timeStampToken;
            SetTimeStampToken(_timeStampToken);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TimeStampInfoForm_Load(object sender, EventArgs e)
        {

        }
        
        /// <summary>
        /// Public so a caller can apply a token after using the parameterless constructor; it
        /// writes txtCertSubject, which exists only after InitializeComponent.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetTimeStampToken(TimeStampToken timeStamp)
        {
            // Any failure in encoding, decoding or naming leaves the subject box empty.
            try
            {
                // The token is re-encoded and decoded with SignedCms so the certificate arrives as
                // an X509Certificate2 for CertificateUtil and CertChainForm.
                byte[] bytes = timeStamp.GetEncoded();
                SignedCms scms = new SignedCms();
                // A malformed encoding makes Decode throw, and the catch below then clears the
                // subject box.
                scms.Decode(bytes);

                // With no certificates m_Cert stays null or keeps the value from an earlier call,
                // and that value is then shown and passed to the chain dialog.
                if (scms.Certificates.Count > 0)
                {
                    // Only the first certificate in the CMS bag is used; when the token carries
                    // several, the choice depends on their encoded order.
                    m_Cert = scms.Certificates[0];
                }
                txtCertSubject.Text = CertificateUtil.GetCertUser(m_Cert);
            }
            catch
            {
                txtCertSubject.Text = "";
            }
           
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCertChain_Click(object sender, EventArgs e)
        {
            // m_Cert is null when no token was set or none held a certificate.
            CertChainForm cf = new CertChainForm(m_Cert);            
            // ShowDialog blocks until the chain dialog closes, so this form cannot be used in the
            // meantime.
            cf.ShowDialog();
                        
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnValidate_Click(object sender, EventArgs e)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on the group box and the form while their child controls are
        /// configured, then resumed at the end; btnValidate is created hidden.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lblDescription = new Label();
            this.lblCertSubject = new Label();
            this.grpCertificate = new GroupBox();
            this.btnCertChain = new Button();
            this.txtCertSubject = new TextBox();
            this.btnCancel = new Button();
            this.btnValidate = new Button();
            this.grpCertificate.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font("", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lblTitle.Location = new Point(13, 18);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(451, 38);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "";
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.BackColor = SystemColors.Control;
            this.lblDescription.Font = new Font("", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lblDescription.ForeColor = SystemColors.ControlText;
            this.lblDescription.Location = new Point(6, 17);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new Size(282, 19);
            this.lblDescription.TabIndex = 1;
            this.lblDescription.Text = "";
            // 
            // lblCertSubject
            // 
            this.lblCertSubject.AutoSize = true;
            this.lblCertSubject.Font = new Font("", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lblCertSubject.Location = new Point(27, 63);
            this.lblCertSubject.Name = "lblCertSubject";
            this.lblCertSubject.Size = new Size(113, 19);
            this.lblCertSubject.TabIndex = 2;
            this.lblCertSubject.Text = "";
            // 
            // grpCertificate
            // 
            this.grpCertificate.BackColor = SystemColors.Control;
            this.grpCertificate.Controls.Add(this.btnCertChain);
            this.grpCertificate.Controls.Add(this.txtCertSubject);
            this.grpCertificate.Controls.Add(this.lblCertSubject);
            this.grpCertificate.Controls.Add(this.lblDescription);
            this.grpCertificate.ForeColor = SystemColors.ControlText;
            this.grpCertificate.Location = new Point(14, 68);
            this.grpCertificate.Name = "grpCertificate";
            this.grpCertificate.Size = new Size(457, 115);
            this.grpCertificate.TabIndex = 3;
            this.grpCertificate.TabStop = false;
            // 
            // btnCertChain
            // 
            this.btnCertChain.Font = new Font("", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnCertChain.Location = new Point(295, 61);
            this.btnCertChain.Name = "btnCertChain";
            this.btnCertChain.Size = new Size(129, 27);
            this.btnCertChain.TabIndex = 4;
            this.btnCertChain.Text = "";
            this.btnCertChain.UseVisualStyleBackColor = true;
            this.btnCertChain.Click += new EventHandler(this.btnCertChain_Click);
            // 
            // txtCertSubject
            // 
            this.txtCertSubject.Location = new Point(145, 64);
            this.txtCertSubject.Name = "txtCertSubject";
            this.txtCertSubject.ReadOnly = true;
            this.txtCertSubject.Size = new Size(129, 21);
            this.txtCertSubject.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.Font = new Font("", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnCancel.Location = new Point(309, 200);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(129, 27);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // btnValidate
            // 
            this.btnValidate.Font = new Font("", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.btnValidate.Location = new Point(42, 200);
            this.btnValidate.Name = "btnValidate";
            this.btnValidate.Size = new Size(246, 27);
            this.btnValidate.TabIndex = 6;
            this.btnValidate.Text = "";
            this.btnValidate.UseVisualStyleBackColor = true;
            this.btnValidate.Visible = false;
            this.btnValidate.Click += new EventHandler(this.btnValidate_Click);
            // 
            // TimeStampInfoForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(487, 244);
            this.Controls.Add(this.btnValidate);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grpCertificate);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TimeStampInfoForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "";
            this.Load += new EventHandler(this.TimeStampInfoForm_Load);
            this.grpCertificate.ResumeLayout(false);
            this.grpCertificate.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
