using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrimeTor.UI.Dialog;

namespace BrimeTor.UI.PdfViewer
{
    partial class VerifySign
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private IContainer components = null;

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VerifySign));
            this.pTop = new System.Windows.Forms.Panel();
            this.picBtnColsed = new System.Windows.Forms.PictureBox();
            this.line3 = new System.Windows.Forms.Label();
            this.lblVerTop = new System.Windows.Forms.Label();
            this.pr = new System.Windows.Forms.Panel();
            this.plCr = new System.Windows.Forms.Panel();
            this.pMain = new System.Windows.Forms.Panel();
            this.tvVerify = new System.Windows.Forms.TreeView();
            this.pCapBorder = new System.Windows.Forms.Panel();
            this.picCapColsed = new System.Windows.Forms.PictureBox();
            this.labelVerify = new System.Windows.Forms.Label();
            this.linePlane = new System.Windows.Forms.Label();
            this.plh = new System.Windows.Forms.Panel();
            this.plLs = new System.Windows.Forms.Panel();
            this.pm1 = new System.Windows.Forms.Panel();
            this.pTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBtnColsed)).BeginInit();
            this.pMain.SuspendLayout();
            this.pCapBorder.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCapColsed)).BeginInit();
            this.SuspendLayout();
            // 
            // pTop
            // 
            this.pTop.BackColor = System.Drawing.Color.White;
            this.pTop.Controls.Add(this.picBtnColsed);
            this.pTop.Controls.Add(this.line3);
            this.pTop.Controls.Add(this.lblVerTop);
            this.pTop.Controls.Add(this.pr);
            this.pTop.Controls.Add(this.plCr);
            this.pTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pTop.Location = new System.Drawing.Point(0, 0);
            this.pTop.Name = "pTop";
            this.pTop.Size = new System.Drawing.Size(288, 43);
            this.pTop.TabIndex = 0;
            // 
            // picBtnColsed
            // 
            this.picBtnColsed.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picBtnColsed.Dock = System.Windows.Forms.DockStyle.Right;
            this.picBtnColsed.Image = ((System.Drawing.Image)(resources.GetObject("picBtnColsed.Image")));
            this.picBtnColsed.Location = new System.Drawing.Point(262, 0);
            this.picBtnColsed.Name = "picBtnColsed";
            this.picBtnColsed.Size = new System.Drawing.Size(16, 41);
            this.picBtnColsed.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picBtnColsed.TabIndex = 39;
            this.picBtnColsed.TabStop = false;
            this.picBtnColsed.Click += new System.EventHandler(this.picClose_Click);
            // 
            // line3
            // 
            this.line3.BackColor = System.Drawing.Color.LightGray;
            this.line3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.line3.Location = new System.Drawing.Point(10, 41);
            this.line3.Name = "line3";
            this.line3.Size = new System.Drawing.Size(268, 2);
            this.line3.TabIndex = 33;
            // 
            // lblVerTop
            // 
            this.lblVerTop.AutoSize = true;
            this.lblVerTop.BackColor = System.Drawing.Color.Transparent;
            this.lblVerTop.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblVerTop.Location = new System.Drawing.Point(9, 15);
            this.lblVerTop.Name = "lblVerTop";
            this.lblVerTop.Size = new System.Drawing.Size(32, 17);
            this.lblVerTop.TabIndex = 1;
            this.lblVerTop.Text = "校验";
            // 
            // pr
            // 
            this.pr.Dock = System.Windows.Forms.DockStyle.Right;
            this.pr.Location = new System.Drawing.Point(278, 0);
            this.pr.Name = "pr";
            this.pr.Size = new System.Drawing.Size(10, 43);
            this.pr.TabIndex = 35;
            // 
            // plCr
            // 
            this.plCr.Dock = System.Windows.Forms.DockStyle.Left;
            this.plCr.Location = new System.Drawing.Point(0, 0);
            this.plCr.Name = "plCr";
            this.plCr.Size = new System.Drawing.Size(10, 43);
            this.plCr.TabIndex = 38;
            // 
            // pMain
            // 
            this.pMain.BackColor = System.Drawing.Color.White;
            this.pMain.Controls.Add(this.tvVerify);
            this.pMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pMain.Location = new System.Drawing.Point(0, 83);
            this.pMain.Name = "pMain";
            this.pMain.Padding = new System.Windows.Forms.Padding(1);
            this.pMain.Size = new System.Drawing.Size(288, 557);
            this.pMain.TabIndex = 1;
            // 
            // tvVerify
            // 
            this.tvVerify.BackColor = System.Drawing.Color.White;
            this.tvVerify.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvVerify.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvVerify.Font = new System.Drawing.Font("微软雅黑", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tvVerify.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(75)))), ((int)(((byte)(75)))), ((int)(((byte)(75)))));
            this.tvVerify.ItemHeight = 26;
            this.tvVerify.Location = new System.Drawing.Point(1, 1);
            this.tvVerify.Name = "tvVerify";
            this.tvVerify.ShowLines = false;
            this.tvVerify.Size = new System.Drawing.Size(286, 555);
            this.tvVerify.TabIndex = 0;
            this.tvVerify.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tvVerify_DrawNode);
            // 
            // pCapBorder
            // 
            this.pCapBorder.BackColor = System.Drawing.Color.White;
            this.pCapBorder.Controls.Add(this.picCapColsed);
            this.pCapBorder.Controls.Add(this.labelVerify);
            this.pCapBorder.Controls.Add(this.linePlane);
            this.pCapBorder.Controls.Add(this.plh);
            this.pCapBorder.Controls.Add(this.plLs);
            this.pCapBorder.Dock = System.Windows.Forms.DockStyle.Top;
            this.pCapBorder.Location = new System.Drawing.Point(0, 43);
            this.pCapBorder.Name = "pCapBorder";
            this.pCapBorder.Size = new System.Drawing.Size(288, 40);
            this.pCapBorder.TabIndex = 2;
            // 
            // picCapColsed
            // 
            this.picCapColsed.Image = global::BrimeTor.Properties.Resources.arrowDown;
            this.picCapColsed.Location = new System.Drawing.Point(65, 8);
            this.picCapColsed.Name = "picCapColsed";
            this.picCapColsed.Size = new System.Drawing.Size(20, 20);
            this.picCapColsed.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picCapColsed.TabIndex = 35;
            this.picCapColsed.TabStop = false;
            // 
            // labelVerify
            // 
            this.labelVerify.AutoSize = true;
            this.labelVerify.BackColor = System.Drawing.Color.Transparent;
            this.labelVerify.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelVerify.Location = new System.Drawing.Point(8, 9);
            this.labelVerify.Name = "labelVerify";
            this.labelVerify.Size = new System.Drawing.Size(56, 17);
            this.labelVerify.TabIndex = 3;
            this.labelVerify.Text = "文件校验";
            // 
            // linePlane
            // 
            this.linePlane.BackColor = System.Drawing.Color.LightGray;
            this.linePlane.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.linePlane.Location = new System.Drawing.Point(10, 38);
            this.linePlane.Name = "linePlane";
            this.linePlane.Size = new System.Drawing.Size(268, 2);
            this.linePlane.TabIndex = 33;
            // 
            // plh
            // 
            this.plh.Dock = System.Windows.Forms.DockStyle.Left;
            this.plh.Location = new System.Drawing.Point(0, 0);
            this.plh.Name = "plh";
            this.plh.Size = new System.Drawing.Size(10, 40);
            this.plh.TabIndex = 39;
            // 
            // plLs
            // 
            this.plLs.Dock = System.Windows.Forms.DockStyle.Right;
            this.plLs.Location = new System.Drawing.Point(278, 0);
            this.plLs.Name = "plLs";
            this.plLs.Size = new System.Drawing.Size(10, 40);
            this.plLs.TabIndex = 34;
            // 
            // pm1
            // 
            this.pm1.BackColor = System.Drawing.Color.Transparent;
            this.pm1.Dock = System.Windows.Forms.DockStyle.Right;
            this.pm1.Location = new System.Drawing.Point(288, 0);
            this.pm1.Name = "pm1";
            this.pm1.Size = new System.Drawing.Size(8, 640);
            this.pm1.TabIndex = 3;
            // 
            // VerifySign
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.pMain);
            this.Controls.Add(this.pCapBorder);
            this.Controls.Add(this.pTop);
            this.Controls.Add(this.pm1);
            this.Name = "VerifySign";
            this.Size = new System.Drawing.Size(296, 640);
            this.pTop.ResumeLayout(false);
            this.pTop.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picBtnColsed)).EndInit();
            this.pMain.ResumeLayout(false);
            this.pCapBorder.ResumeLayout(false);
            this.pCapBorder.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picCapColsed)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
        /// <summary>
        /// 顶部
        /// </summary>
        private System.Windows.Forms.Panel pTop;
        /// <summary>
        /// 顶部水平分割线
        /// </summary>
        private System.Windows.Forms.Label line3;
        /// <summary>
        /// 顶部的显示字符标题
        /// </summary>
        private System.Windows.Forms.Label lblVerTop;
        /// <summary>
        /// 右侧的占位标签,
        /// </summary>
        private System.Windows.Forms.Panel pr;
        /// <summary>
        /// 左侧的占位标签,分割条
        /// </summary>
        private System.Windows.Forms.Panel plCr;
        /// <summary>
        /// 主对话框
        /// </summary>
        private System.Windows.Forms.Panel pMain;

        /// <summary>
        /// 验证列表
        /// </summary>
        private System.Windows.Forms.TreeView tvVerify;
        /// <summary>
        /// 验证列表界面
        /// </summary>
        private System.Windows.Forms.Panel pCapBorder;
        /// <summary>
        /// 箭头图标
        /// </summary>
        private System.Windows.Forms.PictureBox picCapColsed;
        /// <summary>
        /// 验证文本
        /// </summary>
        private System.Windows.Forms.Label labelVerify;
        /// <summary>
        /// 校验界面下的水平线
        /// </summary>
        private System.Windows.Forms.Label linePlane;
        /// <summary>
        /// 左侧高度填充
        /// </summary>
        private System.Windows.Forms.Panel plh;
        /// <summary>
        /// 右侧的分割横条
        /// </summary>
        private System.Windows.Forms.Panel plLs;
        /// <summary>
        /// 关闭的图标
        /// </summary>
        private System.Windows.Forms.PictureBox picBtnColsed;
        /// <summary>
        /// 界面中的右侧虚拟一个宽度，实现左右分割效果
        /// </summary>
        private System.Windows.Forms.Panel pm1;
    }
}
