/*
 * A toolbar control whose single Sign button reads a certificate, loads the stamps tied to it,
 * places the first stamp on the shared PDF view and signs it. Its static Instance points at the
 * most recently constructed control. If reading the certificate fails, an error box is shown and
 * focus goes back to the book container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrimeTor.UI.PdfViewer;
using System.Drawing.Text;
using BrimeTor.UI.Dialog;
using BrimeTor.Token;
using System.Security.Cryptography.X509Certificates;
using BrimeTor.Util;
using BrimeTor.Signer;


namespace BrimeTor.UI
{
    public class GDTaxButton : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Set by every constructor call, so a later instance replaces an earlier one.
        /// </summary>
        private static GDTaxButton instance;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button ObvaVanButton;

        public static GDTaxButton Instance
        {
            get
            {
                return instance;
            }
            private set
            {
                instance = value;
            }
        }

        public GDTaxButton()
        {
            InitializeComponent();
            instance = this;
        }



        /// <summary>
        /// The certificate is stored and the stamp list is loaded from it before the token info and
        /// the stamp list are read.
        /// </summary>
        private void ObvaVanButton_Click(Object sender, EventArgs e)
        {

            X509Certificate2 cert = null;
            try
            {
                cert = BrimeTor.Signer.CSPSigner.GetSelectCert();
            }
            catch
            {
                // Any exception from certificate selection is reported as code 2000.
                LocalException ex = new LocalException(2000, "读取证书出现错误，请重新插拔印章，或者联系证书服务提供商");
                ExceptionBox.Show(ErrorLevel.ERROR, ex);
                BookContainer.Instance.Focus();
                return;
            }

            // A null certificate returned without an exception is reported separately, as code
            // 2002.
            if (cert == null)
            {
                LocalException ex = new LocalException(2002);
                ExceptionBox.Show(ErrorLevel.ERROR, ex);
                BookContainer.Instance.Focus();
                return;
            }


            UserInfo.SetUserCert(cert);
            StampReader.LoadStampListFromCert(cert);
            TokenInfo tokenInfo = StampReader.GetTokenInfo();
            List<OBVAVANStamp> obvavanStampList = StampReader.GetStampList();

            // Only the first stamp in the list is used.
            OBVAVANStamp stamp = obvavanStampList[0];


            // When the document already lists stamps, DeleteStamp runs before the new stamp is
            // appended.
            if (BookContainer.DocumentPDU.ListStampPDU.Count == 0)
            {
                PdfViewControl.Instance.AppendStamp(tokenInfo, stamp);
            }
            else
            {
                PdfViewControl.Instance.DeleteStamp();
                PdfViewControl.Instance.AppendStamp(tokenInfo, stamp);
            }

            // Signing runs in both branches, after the stamp has been appended.
            PdfViewControl.Instance.SignStamp();
            BookContainer.Instance.Focus();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GDTaxButton));
            this.panel1 = new System.Windows.Forms.Panel();
            this.ObvaVanButton = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.panel1.Controls.Add(this.ObvaVanButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(912, 56);
            this.panel1.TabIndex = 2;
            // 
            // ObvaVanButton
            // 
            this.ObvaVanButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.ObvaVanButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.ObvaVanButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.ObvaVanButton.FlatAppearance.BorderSize = 0;
            this.ObvaVanButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.ObvaVanButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ObvaVanButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.ObvaVanButton.Image = ((System.Drawing.Image)(resources.GetObject("ObvaVanButton.Image")));
            this.ObvaVanButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.ObvaVanButton.Location = new System.Drawing.Point(3, 3);
            this.ObvaVanButton.Name = "ObvaVanButton";
            this.ObvaVanButton.Size = new System.Drawing.Size(48, 51);
            this.ObvaVanButton.TabIndex = 8;
            this.ObvaVanButton.Text = "Sign";
            this.ObvaVanButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.ObvaVanButton.UseVisualStyleBackColor = true;
            this.ObvaVanButton.Click += new System.EventHandler(this.ObvaVanButton_Click);
            // 
            // GDTaxButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "GDTaxButton";
            this.Size = new System.Drawing.Size(912, 57);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }



}
