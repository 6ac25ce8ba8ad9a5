using System;
using BrimeTor.UI.CustomControl;

namespace BrimeTor.UI.CustomControl
{
    partial class ButtonControl
    {
        private static ButtonControl _instance;

        private System.Windows.Forms.Control zoomIn;
        private System.Windows.Forms.Control jump;
        private System.Windows.Forms.Control rotaPage1;
        private System.Windows.Forms.Control cursor;
        private System.Windows.Forms.Control fitPage;
        private System.Windows.Forms.Control stampMode;
        private System.Collections.Generic.List<System.Windows.Forms.Control> buttons;

        private System.Collections.Generic.List<TabTitleControl> titleControls;
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel table_ctrl_layout;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.TableLayoutPanel pageTitleLayout;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Panel pnl_TTL;
        private System.Windows.Forms.Label borderline;
        private System.Windows.Forms.Button btnVerify;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrimeTor.UI.CustomControl.ButtonControl));
            this.table_ctrl_layout = new System.Windows.Forms.TableLayoutPanel();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnVerify = new System.Windows.Forms.Button();
            this.pageTitleLayout = new System.Windows.Forms.TableLayoutPanel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pnl_TTL = new System.Windows.Forms.Panel();
            this.borderline = new System.Windows.Forms.Label();
            this.table_ctrl_layout.SuspendLayout();
            this.SuspendLayout();
            // 
            // table_ctrl_layout
            // 
            this.table_ctrl_layout.ColumnCount = 9;
            this.table_ctrl_layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.table_ctrl_layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.table_ctrl_layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.table_ctrl_layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.table_ctrl_layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.table_ctrl_layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.table_ctrl_layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.table_ctrl_layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.table_ctrl_layout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.table_ctrl_layout.Controls.Add(this.btnOpen, 0, 0);
            this.table_ctrl_layout.Controls.Add(this.btnSave, 1, 0);
            this.table_ctrl_layout.Controls.Add(this.btnPrint, 2, 0);
            this.table_ctrl_layout.Controls.Add(this.btnVerify, 3, 0);
            this.table_ctrl_layout.Dock = System.Windows.Forms.DockStyle.Left;
            this.table_ctrl_layout.Location = new System.Drawing.Point(0, 0);
            this.table_ctrl_layout.Margin = new System.Windows.Forms.Padding(4);
            this.table_ctrl_layout.Name = "table_ctrl_layout";
            this.table_ctrl_layout.RowCount = 1;
            this.table_ctrl_layout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.table_ctrl_layout.Size = new System.Drawing.Size(1050, 61);
            this.table_ctrl_layout.TabIndex = 0;
            // 
            // btnOpen
            // 
            this.btnOpen.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnOpen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnOpen.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnOpen.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnOpen.FlatAppearance.BorderSize = 0;
            this.btnOpen.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOpen.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpen.Image = ((System.Drawing.Image)(resources.GetObject("btn_open.Image")));
            this.btnOpen.Location = new System.Drawing.Point(4, 11);
            this.btnOpen.Margin = new System.Windows.Forms.Padding(4);
            this.btnOpen.Name = "btn_open";
            this.btnOpen.Size = new System.Drawing.Size(40, 38);
            this.btnOpen.TabIndex = 31;
            this.btnOpen.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnOpen, "打开");
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnOpen_MouseDown);
            this.btnOpen.MouseEnter += new System.EventHandler(this.btnOpen_MouseEnter);
            this.btnOpen.MouseLeave += new System.EventHandler(this.btnOpen_MouseLeave);
            // 
            // btnSave
            // 
            this.btnSave.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnSave.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(243)))), ((int)(((byte)(243)))));
            this.btnSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnSave.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSave.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("pdf2.Image")));
            this.btnSave.Location = new System.Drawing.Point(52, 11);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4);
            this.btnSave.Name = "btn_SaveAs";
            this.btnSave.Size = new System.Drawing.Size(40, 38);
            this.btnSave.TabIndex = 32;
            this.btnSave.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnSave, "另存为");
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnSave_MouseDown);
            this.btnSave.MouseEnter += new System.EventHandler(this.btnSave_MouseEnter);
            this.btnSave.MouseLeave += new System.EventHandler(this.btnSave_MouseLeave);
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnPrint.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnPrint.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnPrint.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnPrint.FlatAppearance.BorderSize = 0;
            this.btnPrint.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnPrint.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("printPdf.Image")));
            this.btnPrint.Location = new System.Drawing.Point(100, 11);
            this.btnPrint.Margin = new System.Windows.Forms.Padding(4);
            this.btnPrint.Name = "btn_Print";
            this.btnPrint.Size = new System.Drawing.Size(40, 38);
            this.btnPrint.TabIndex = 33;
            this.btnPrint.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnPrint, "打印");
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnPrint_MouseDown);
            this.btnPrint.MouseEnter += new System.EventHandler(this.btnPrint_MouseEnter);
            this.btnPrint.MouseLeave += new System.EventHandler(this.btnPrint_MouseLeave);
            // 
            // btnVerify
            // 
            this.btnVerify.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnVerify.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnVerify.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnVerify.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnVerify.FlatAppearance.BorderSize = 0;
            this.btnVerify.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnVerify.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnVerify.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnVerify.Image = global::BrimeTor.Properties.Resources.verify;
            this.btnVerify.Location = new System.Drawing.Point(148, 11);
            this.btnVerify.Margin = new System.Windows.Forms.Padding(4);
            this.btnVerify.Name = "btn_Verify";
            this.btnVerify.Size = new System.Drawing.Size(40, 38);
            this.btnVerify.TabIndex = 32;
            this.btnVerify.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip.SetToolTip(this.btnVerify, "验证");
            this.btnVerify.UseVisualStyleBackColor = true;
            this.btnVerify.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnVerify_MouseDown);
            this.btnVerify.MouseEnter += new System.EventHandler(this.btnVerify_MouseEnter);
            this.btnVerify.MouseLeave += new System.EventHandler(this.btnVerify_MouseLeave);
            // 
            // pageTitleLayout
            // 
            this.pageTitleLayout.ColumnCount = 1;
            this.pageTitleLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.pageTitleLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pageTitleLayout.Location = new System.Drawing.Point(1063, 0);
            this.pageTitleLayout.Margin = new System.Windows.Forms.Padding(4);
            this.pageTitleLayout.Name = "pageTitle";
            this.pageTitleLayout.RowCount = 1;
            this.pageTitleLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pageTitleLayout.Size = new System.Drawing.Size(537, 61);
            this.pageTitleLayout.TabIndex = 1;
            // 
            // pnl_TTL
            // 
            this.pnl_TTL.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnl_TTL.Location = new System.Drawing.Point(1050, 0);
            this.pnl_TTL.Margin = new System.Windows.Forms.Padding(4);
            this.pnl_TTL.Name = "pnl_TTL";
            this.pnl_TTL.Size = new System.Drawing.Size(13, 61);
            this.pnl_TTL.TabIndex = 2;
            // 
            // borderline
            // 
            this.borderline.BackColor = System.Drawing.Color.LightGray;
            this.borderline.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.borderline.Location = new System.Drawing.Point(0, 61);
            this.borderline.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.borderline.Name = "borderline";
            this.borderline.Size = new System.Drawing.Size(1600, 1);
            this.borderline.TabIndex = 10;
            // 
            // ButtonControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(243)))), ((int)(((byte)(243)))));
            this.Controls.Add(this.pageTitleLayout);
            this.Controls.Add(this.pnl_TTL);
            this.Controls.Add(this.table_ctrl_layout);
            this.Controls.Add(this.borderline);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "AppMenu";
            this.Size = new System.Drawing.Size(1600, 62);
            this.table_ctrl_layout.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
