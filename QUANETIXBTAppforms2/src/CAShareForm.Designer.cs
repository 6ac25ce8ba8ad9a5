namespace QUANETIX.BT.App.forms2
{
    partial class CAShareForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label12 = new System.Windows.Forms.Label();
            this.generateButton = new QUANETIX.UI.UIButton();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.encryptBtnLabel = new System.Windows.Forms.Label();
            this.encryptLabel = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.sealBtnLabel = new System.Windows.Forms.Label();
            this.sealLabel = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.generateButton);
            this.panel1.Controls.Add(this.tableLayoutPanel2);
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(140, 0);
            this.panel1.Margin = new System.Windows.Forms.Padding(0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(750, 833);
            this.panel1.TabIndex = 1;
            // 
            // label12
            // 
            this.label12.ForeColor = System.Drawing.Color.Red;
            this.label12.Location = new System.Drawing.Point(56, 460);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(633, 53);
            this.label12.TabIndex = 6;
            this.label12.Text = "注意：生成投标文件后，如果修改了任何文件信息，都需要重新签章、加密以及生成投标文件。\r\n";
            // 
            // generateButton
            // 
            this.generateButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.generateButton.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.generateButton.Location = new System.Drawing.Point(60, 395);
            this.generateButton.Margin = new System.Windows.Forms.Padding(0);
            this.generateButton.MinimumSize = new System.Drawing.Size(1, 1);
            this.generateButton.Name = "generateButton";
            this.generateButton.Size = new System.Drawing.Size(185, 35);
            this.generateButton.Style = QUANETIX.UI.UIStyle.Custom;
            this.generateButton.TabIndex = 5;
            this.generateButton.Text = "生成投标文件";
            this.generateButton.Click += new System.EventHandler(this.generateButton_Click);
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Controls.Add(this.encryptBtnLabel, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.encryptLabel, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.label10, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.label11, 0, 0);
            this.tableLayoutPanel2.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(60, 233);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(630, 85);
            this.tableLayoutPanel2.TabIndex = 4;
            // 
            // encryptBtnLabel
            // 
            this.encryptBtnLabel.AutoSize = true;
            this.encryptBtnLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.encryptBtnLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.encryptBtnLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(155)))), ((int)(((byte)(255)))));
            this.encryptBtnLabel.Location = new System.Drawing.Point(315, 43);
            this.encryptBtnLabel.Margin = new System.Windows.Forms.Padding(0);
            this.encryptBtnLabel.Name = "encryptBtnLabel";
            this.encryptBtnLabel.Size = new System.Drawing.Size(314, 41);
            this.encryptBtnLabel.TabIndex = 3;
            this.encryptBtnLabel.Text = "加密";
            this.encryptBtnLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.encryptBtnLabel.Click += new System.EventHandler(this.encryptBtnLabel_Click);
            // 
            // encryptLabel
            // 
            this.encryptLabel.AutoSize = true;
            this.encryptLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.encryptLabel.Location = new System.Drawing.Point(1, 43);
            this.encryptLabel.Margin = new System.Windows.Forms.Padding(0);
            this.encryptLabel.Name = "encryptLabel";
            this.encryptLabel.Size = new System.Drawing.Size(313, 41);
            this.encryptLabel.TabIndex = 2;
            this.encryptLabel.Text = "未加密";
            this.encryptLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label10.Location = new System.Drawing.Point(315, 1);
            this.label10.Margin = new System.Windows.Forms.Padding(0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(314, 41);
            this.label10.TabIndex = 1;
            this.label10.Text = "操作";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label11.Location = new System.Drawing.Point(1, 1);
            this.label11.Margin = new System.Windows.Forms.Padding(0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(313, 41);
            this.label11.TabIndex = 0;
            this.label11.Text = "加密状态";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.sealBtnLabel, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.sealLabel, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label5, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 0);
            this.tableLayoutPanel1.GrowStyle = System.Windows.Forms.TableLayoutPanelGrowStyle.FixedSize;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(60, 86);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(630, 85);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // sealBtnLabel
            // 
            this.sealBtnLabel.AutoSize = true;
            this.sealBtnLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.sealBtnLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sealBtnLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(155)))), ((int)(((byte)(255)))));
            this.sealBtnLabel.Location = new System.Drawing.Point(315, 43);
            this.sealBtnLabel.Margin = new System.Windows.Forms.Padding(0);
            this.sealBtnLabel.Name = "sealBtnLabel";
            this.sealBtnLabel.Size = new System.Drawing.Size(314, 41);
            this.sealBtnLabel.TabIndex = 3;
            this.sealBtnLabel.Text = "签章";
            this.sealBtnLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.sealBtnLabel.Click += new System.EventHandler(this.sealBtnLabel_Click);
            // 
            // sealLabel
            // 
            this.sealLabel.AutoSize = true;
            this.sealLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sealLabel.Location = new System.Drawing.Point(1, 43);
            this.sealLabel.Margin = new System.Windows.Forms.Padding(0);
            this.sealLabel.Name = "sealLabel";
            this.sealLabel.Size = new System.Drawing.Size(313, 41);
            this.sealLabel.TabIndex = 2;
            this.sealLabel.Text = "未签章";
            this.sealLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label5.Location = new System.Drawing.Point(315, 1);
            this.label5.Margin = new System.Windows.Forms.Padding(0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(314, 41);
            this.label5.TabIndex = 1;
            this.label5.Text = "操作";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label4.Location = new System.Drawing.Point(1, 1);
            this.label4.Margin = new System.Windows.Forms.Padding(0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(313, 41);
            this.label4.TabIndex = 0;
            this.label4.Text = "签章状态";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(40, 343);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(157, 26);
            this.label3.TabIndex = 2;
            this.label3.Text = "3、生成投标文件";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.Location = new System.Drawing.Point(40, 189);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 26);
            this.label2.TabIndex = 1;
            this.label2.Text = "2、加密";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(40, 40);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 26);
            this.label1.TabIndex = 0;
            this.label1.Text = "1、签章";
            // 
            // CAShareForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1031, 833);
            this.Controls.Add(this.panel1);
            this.Name = "CAShareForm";
            this.Style = QUANETIX.UI.UIStyle.Custom;
            this.StyleCustomMode = true;
            this.Text = "CAShareForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CAShareForm_FormClosed);
            this.Load += new System.EventHandler(this.CAShareForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label sealLabel;
        private System.Windows.Forms.Label sealBtnLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label encryptBtnLabel;
        private System.Windows.Forms.Label encryptLabel;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private UI.UIButton generateButton;
        private System.Windows.Forms.Label label12;
    }
}
