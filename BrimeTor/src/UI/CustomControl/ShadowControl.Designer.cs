namespace BrimeTor.UI.CustomControl
{
    partial class ShadowControl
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
            this.backLabel = new System.Windows.Forms.Label();
            this.personInfoBtn = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.personInfoBtn)).BeginInit();
            this.SuspendLayout();
            // 
            // backLabel
            // 
            this.backLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.backLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.backLabel.Location = new System.Drawing.Point(0, 0);
            this.backLabel.Name = "backLabel";
            this.backLabel.Size = new System.Drawing.Size(8, 617);
            this.backLabel.TabIndex = 34;
            this.backLabel.MouseEnter += new System.EventHandler(this.ShadowControl_MouseEnter);
            this.backLabel.MouseLeave += new System.EventHandler(this.ShadowControl_MouseLeave);
            // 
            // personInfoBtn
            // 
            this.personInfoBtn.Image = global::BrimeTor.Properties.Resources.grayButton;
            this.personInfoBtn.Location = new System.Drawing.Point(0, 247);
            this.personInfoBtn.Name = "personInfoBtn";
            this.personInfoBtn.Size = new System.Drawing.Size(8, 108);
            this.personInfoBtn.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.personInfoBtn.TabIndex = 35;
            this.personInfoBtn.TabStop = false;
            this.personInfoBtn.Click += new System.EventHandler(this.PersonInfoBtn_Click);
            // 
            // ShadowControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(246)))), ((int)(((byte)(246)))), ((int)(((byte)(246)))));
            this.Controls.Add(this.personInfoBtn);
            this.Controls.Add(this.backLabel);
            this.Name = "ShadowControl";
            this.Size = new System.Drawing.Size(8, 617);
            ((System.ComponentModel.ISupportInitialize)(this.personInfoBtn)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label backLabel;
        private System.Windows.Forms.PictureBox personInfoBtn;
    }
}
