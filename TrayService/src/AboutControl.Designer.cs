using System;
using System.Windows.Forms;

namespace TrayService
{
    partial class AboutControl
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panelCert = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.txtUpdate = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.txtOpenBatchSign = new System.Windows.Forms.Label();
            this.IconBatchSign = new System.Windows.Forms.PictureBox();
            this.txtOpenReader = new System.Windows.Forms.Label();
            this.IconReader = new System.Windows.Forms.PictureBox();
            this.txtVersion = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.textName = new System.Windows.Forms.Label();
            this.textID = new System.Windows.Forms.Label();
            this.labGuid = new System.Windows.Forms.Label();
            this.panelCert.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IconBatchSign)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IconReader)).BeginInit();
            this.SuspendLayout();
            // 
            // panelCert
            // 
            this.panelCert.AutoScroll = true;
            this.panelCert.BackColor = System.Drawing.Color.White;
            this.panelCert.Controls.Add(this.labGuid);
            this.panelCert.Controls.Add(this.textID);
            this.panelCert.Controls.Add(this.label3);
            this.panelCert.Controls.Add(this.txtUpdate);
            this.panelCert.Controls.Add(this.panel1);
            this.panelCert.Controls.Add(this.txtVersion);
            this.panelCert.Controls.Add(this.label2);
            this.panelCert.Controls.Add(this.label1);
            this.panelCert.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panelCert.Location = new System.Drawing.Point(10, 45);
            this.panelCert.Name = "panelCert";
            this.panelCert.Size = new System.Drawing.Size(780, 360);
            this.panelCert.TabIndex = 41;
            this.panelCert.Paint += new System.Windows.Forms.PaintEventHandler(this.panelCert_Paint);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.label3.Location = new System.Drawing.Point(40, 168);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(72, 27);
            this.label3.TabIndex = 46;
            this.label3.Text = "快捷操作";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label3.UseCompatibleTextRendering = true;
            // 
            // txtUpdate
            // 
            this.txtUpdate.AutoSize = true;
            this.txtUpdate.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtUpdate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(82)))), ((int)(((byte)(57)))));
            this.txtUpdate.Location = new System.Drawing.Point(663, 63);
            this.txtUpdate.Name = "txtUpdate";
            this.txtUpdate.Size = new System.Drawing.Size(72, 27);
            this.txtUpdate.TabIndex = 45;
            this.txtUpdate.Text = "立即更新";
            this.txtUpdate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtUpdate.UseCompatibleTextRendering = true;
            this.txtUpdate.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            this.panel1.Controls.Add(this.txtOpenBatchSign);
            this.panel1.Controls.Add(this.IconBatchSign);
            this.panel1.Controls.Add(this.txtOpenReader);
            this.panel1.Controls.Add(this.IconReader);
            this.panel1.Location = new System.Drawing.Point(36, 215);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(700, 100);
            this.panel1.TabIndex = 44;
            // 
            // txtOpenBatchSign
            // 
            this.txtOpenBatchSign.AutoSize = true;
            this.txtOpenBatchSign.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtOpenBatchSign.ForeColor = System.Drawing.Color.Black;
            this.txtOpenBatchSign.Location = new System.Drawing.Point(333, 40);
            this.txtOpenBatchSign.Name = "txtOpenBatchSign";
            this.txtOpenBatchSign.Size = new System.Drawing.Size(92, 24);
            this.txtOpenBatchSign.TabIndex = 46;
            this.txtOpenBatchSign.Text = "批量签章工具";
            this.txtOpenBatchSign.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtOpenBatchSign.UseCompatibleTextRendering = true;
            this.txtOpenBatchSign.Click += new System.EventHandler(this.txtOpenBatchSign_Click);
            // 
            // IconBatchSign
            // 
            this.IconBatchSign.Image = global::TrayService.Properties.Resources.logo32;
            this.IconBatchSign.Location = new System.Drawing.Point(291, 35);
            this.IconBatchSign.Name = "IconBatchSign";
            this.IconBatchSign.Size = new System.Drawing.Size(32, 32);
            this.IconBatchSign.TabIndex = 45;
            this.IconBatchSign.TabStop = false;
            this.IconBatchSign.Click += new System.EventHandler(this.IconBatchSign_Click);
            // 
            // txtOpenReader
            // 
            this.txtOpenReader.AutoSize = true;
            this.txtOpenReader.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtOpenReader.ForeColor = System.Drawing.Color.Black;
            this.txtOpenReader.Location = new System.Drawing.Point(86, 40);
            this.txtOpenReader.Name = "txtOpenReader";
            this.txtOpenReader.Size = new System.Drawing.Size(77, 24);
            this.txtOpenReader.TabIndex = 44;
            this.txtOpenReader.Text = "印章客户端";
            this.txtOpenReader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtOpenReader.UseCompatibleTextRendering = true;
            this.txtOpenReader.Click += new System.EventHandler(this.txtOpenReader_Click);
            // 
            // IconReader
            // 
            this.IconReader.Image = global::TrayService.Properties.Resources.logo32;
            this.IconReader.Location = new System.Drawing.Point(44, 35);
            this.IconReader.Name = "IconReader";
            this.IconReader.Size = new System.Drawing.Size(32, 32);
            this.IconReader.TabIndex = 0;
            this.IconReader.TabStop = false;
            this.IconReader.Click += new System.EventHandler(this.IconReader_Click);
            // 
            // txtVersion
            // 
            this.txtVersion.AutoSize = true;
            this.txtVersion.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtVersion.ForeColor = System.Drawing.Color.Black;
            this.txtVersion.Location = new System.Drawing.Point(40, 63);
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.Size = new System.Drawing.Size(121, 27);
            this.txtVersion.TabIndex = 43;
            this.txtVersion.Text = "当前版本号： V";
            this.txtVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.txtVersion.UseCompatibleTextRendering = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.label2.Location = new System.Drawing.Point(40, 20);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 27);
            this.label2.TabIndex = 40;
            this.label2.Text = "版本信息";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label2.UseCompatibleTextRendering = true;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.label1.Location = new System.Drawing.Point(36, 142);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(700, 2);
            this.label1.TabIndex = 39;
            // 
            // textName
            // 
            this.textName.AutoSize = true;
            this.textName.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(102)))), ((int)(((byte)(102)))), ((int)(((byte)(102)))));
            this.textName.Location = new System.Drawing.Point(10, 11);
            this.textName.Name = "textName";
            this.textName.Size = new System.Drawing.Size(39, 27);
            this.textName.TabIndex = 42;
            this.textName.Text = "关于";
            this.textName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.textName.UseCompatibleTextRendering = true;
            // 
            // textID
            // 
            this.textID.AutoSize = true;
            this.textID.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.textID.ForeColor = System.Drawing.Color.Black;
            this.textID.Location = new System.Drawing.Point(38, 98);
            this.textID.Name = "textID";
            this.textID.Size = new System.Drawing.Size(105, 27);
            this.textID.TabIndex = 47;
            this.textID.Text = "系统特征码：";
            this.textID.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.textID.UseCompatibleTextRendering = true;
            // 
            // labGuid
            // 
            this.labGuid.AutoSize = true;
            this.labGuid.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labGuid.Location = new System.Drawing.Point(140, 101);
            this.labGuid.MaximumSize = new System.Drawing.Size(600, 0);
            this.labGuid.Name = "labGuid";
            this.labGuid.Size = new System.Drawing.Size(36, 20);
            this.labGuid.TabIndex = 48;
            this.labGuid.Text = "###";
            // 
            // AboutControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.textName);
            this.Controls.Add(this.panelCert);
            this.Name = "AboutControl";
            this.Size = new System.Drawing.Size(800, 450);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.AboutControl_Paint);
            this.panelCert.ResumeLayout(false);
            this.panelCert.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IconBatchSign)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IconReader)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Panel panelCert;
        private System.Windows.Forms.Label textName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label txtVersion;
        private System.Windows.Forms.Label txtUpdate;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.PictureBox IconReader;
        private System.Windows.Forms.Label txtOpenReader;
        private System.Windows.Forms.Label txtOpenBatchSign;
        private System.Windows.Forms.PictureBox IconBatchSign;
        private System.Windows.Forms.Label textID;
        private System.Windows.Forms.Label labGuid;
    }
}
