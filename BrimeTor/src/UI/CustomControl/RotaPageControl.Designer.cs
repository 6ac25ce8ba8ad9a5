namespace BrimeTor.UI.CustomControl
{
    partial class RotaPageControl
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RotaPageControl));
            this.rightHandBackBtn = new System.Windows.Forms.Button();
            this.leftHandBackBtn = new System.Windows.Forms.Button();
            this.leftLineLabel = new System.Windows.Forms.Label();
            this.rightLineLabel = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // rightHandBackBtn
            // 
            this.rightHandBackBtn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom;
            this.rightHandBackBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.rightHandBackBtn.Cursor = System.Windows.Forms.Cursors.Default;
            this.rightHandBackBtn.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.rightHandBackBtn.FlatAppearance.BorderSize = 0;
            this.rightHandBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.rightHandBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.rightHandBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rightHandBackBtn.Image = (System.Drawing.Image)resources.GetObject("rightHandBackBtn.Image");
            this.rightHandBackBtn.Location = new System.Drawing.Point(49, 3);
            this.rightHandBackBtn.Name = "rightHandBackBtn";
            this.rightHandBackBtn.Size = new System.Drawing.Size(30, 44);
            this.rightHandBackBtn.TabIndex = 29;
            this.rightHandBackBtn.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.rightHandBackBtn, "右に回転");
            this.rightHandBackBtn.UseVisualStyleBackColor = true;
            this.rightHandBackBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.rightHandBackBtn_MouseDown);
            this.rightHandBackBtn.MouseEnter += new System.EventHandler(this.rightHandBackBtn_MouseEnter);
            this.rightHandBackBtn.MouseLeave += new System.EventHandler(this.rightHandBackBtn_MouseLeave);
            this.rightHandBackBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rightRotaBtn_MouseUp);
            // 
            // leftHandBackBtn
            // 
            this.leftHandBackBtn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom;
            this.leftHandBackBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.leftHandBackBtn.Cursor = System.Windows.Forms.Cursors.Default;
            this.leftHandBackBtn.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.leftHandBackBtn.FlatAppearance.BorderSize = 0;
            this.leftHandBackBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.leftHandBackBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.leftHandBackBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.leftHandBackBtn.Image = (System.Drawing.Image)resources.GetObject("leftHandBackBtn.Image");
            this.leftHandBackBtn.Location = new System.Drawing.Point(11, 3);
            this.leftHandBackBtn.Name = "leftHandBackBtn";
            this.leftHandBackBtn.Size = new System.Drawing.Size(30, 44);
            this.leftHandBackBtn.TabIndex = 28;
            this.leftHandBackBtn.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.leftHandBackBtn, "左に回転");
            this.leftHandBackBtn.UseVisualStyleBackColor = true;
            this.leftHandBackBtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.leftRotaBtn_MouseDown);
            this.leftHandBackBtn.MouseEnter += new System.EventHandler(this.leftRotaBtn_MouseEnter);
            this.leftHandBackBtn.MouseLeave += new System.EventHandler(this.leftHandBackBtn_MouseLeave);
            this.leftHandBackBtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.leftRotaBtn_MouseUp);
            // 
            // leftLineLabel
            // 
            this.leftLineLabel.BackColor = System.Drawing.Color.LightGray;
            this.leftLineLabel.Location = new System.Drawing.Point(3, 4);
            this.leftLineLabel.Name = "leftLineLabel";
            this.leftLineLabel.Size = new System.Drawing.Size(1, 40);
            this.leftLineLabel.TabIndex = 31;
            // 
            // rightLineLabel
            // 
            this.rightLineLabel.BackColor = System.Drawing.Color.LightGray;
            this.rightLineLabel.Location = new System.Drawing.Point(85, 4);
            this.rightLineLabel.Name = "rightLineLabel";
            this.rightLineLabel.Size = new System.Drawing.Size(1, 40);
            this.rightLineLabel.TabIndex = 32;
            // 
            // RotaPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rightLineLabel);
            this.Controls.Add(this.leftLineLabel);
            this.Controls.Add(this.rightHandBackBtn);
            this.Controls.Add(this.leftHandBackBtn);
            this.Name = "RotaPageControl";
            this.Size = new System.Drawing.Size(90, 50);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Button leftHandBackBtn;
        private System.Windows.Forms.Button rightHandBackBtn;
        private System.Windows.Forms.Label leftLineLabel;
        private System.Windows.Forms.Label rightLineLabel;
        private System.Windows.Forms.ToolTip toolTip;
    }
}
