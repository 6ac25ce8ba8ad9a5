namespace BrimeTor.UI.CustomControl
{
    partial class SelectCertControl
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
            this.cbSelectCert = new System.Windows.Forms.ComboBox();
            this.lblSelectCert = new System.Windows.Forms.Label();
            this.lblCertWarning = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbSelectCert
            // 
            this.cbSelectCert.FormattingEnabled = true;
            this.cbSelectCert.Location = new System.Drawing.Point(93, 23);
            this.cbSelectCert.Name = "cbSelectCert";
            this.cbSelectCert.Size = new System.Drawing.Size(150, 20);
            this.cbSelectCert.TabIndex = 47;
            this.cbSelectCert.SelectionChangeCommitted += new System.EventHandler(this.cbSelectCert_SelectionChangeCommitted);
            this.cbSelectCert.MouseLeave += new System.EventHandler(this.cbSelectCert_MouseLeave);
            // 
            // lblSelectCert
            // 
            this.lblSelectCert.AutoSize = true;
            this.lblSelectCert.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblSelectCert.Location = new System.Drawing.Point(131, 56);
            this.lblSelectCert.Name = "lblSelectCert";
            this.lblSelectCert.Size = new System.Drawing.Size(65, 12);
            this.lblSelectCert.TabIndex = 48;
            this.lblSelectCert.Text = "証明書を選択";
            // 
            // lblCertWarning
            // 
            this.lblCertWarning.AutoSize = true;
            this.lblCertWarning.BackColor = System.Drawing.Color.Transparent;
            this.lblCertWarning.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblCertWarning.ForeColor = System.Drawing.Color.Red;
            this.lblCertWarning.Location = new System.Drawing.Point(89, 88);
            this.lblCertWarning.Name = "lblCertWarning";
            this.lblCertWarning.Size = new System.Drawing.Size(74, 21);
            this.lblCertWarning.TabIndex = 49;
            this.lblCertWarning.Text = "警告";
            // 
            // SelectCertControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblCertWarning);
            this.Controls.Add(this.lblSelectCert);
            this.Controls.Add(this.cbSelectCert);
            this.Name = "SelectCertControl";
            this.Size = new System.Drawing.Size(330, 150);
            this.Load += new System.EventHandler(this.SelectCertControl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ComboBox cbSelectCert;
        private System.Windows.Forms.Label lblSelectCert;
        private System.Windows.Forms.Label lblCertWarning;
    }
}
