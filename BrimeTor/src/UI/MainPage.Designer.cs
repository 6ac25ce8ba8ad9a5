using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BrimeTor.UI
{
    partial class MainPage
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainPage));
            this.top_panel = new System.Windows.Forms.Panel();
            this.txt_page_num = new System.Windows.Forms.TextBox();
            this.down_page_button = new System.Windows.Forms.Button();
            this.up_page_button = new System.Windows.Forms.Button();
            this.lbl_page_count = new System.Windows.Forms.Label();
            this.timestamp_button = new System.Windows.Forms.Button();
            this.pagefit_button = new System.Windows.Forms.Button();
            this.fit_button = new System.Windows.Forms.Button();
            this.zoom_level_combox = new System.Windows.Forms.ComboBox();
            this.zoom_out_button = new System.Windows.Forms.Button();
            this.zoom_in_button = new System.Windows.Forms.Button();
            this.arrow_button = new System.Windows.Forms.Button();
            this.hand_button = new System.Windows.Forms.Button();
            this.print_button = new System.Windows.Forms.Button();
            this.saveas_button = new System.Windows.Forms.Button();
            this.save_button = new System.Windows.Forms.Button();
            this.top_panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // top_panel
            // 
            this.top_panel.BackColor = System.Drawing.SystemColors.Control;
            this.top_panel.Controls.Add(this.txt_page_num);
            this.top_panel.Controls.Add(this.down_page_button);
            this.top_panel.Controls.Add(this.up_page_button);
            this.top_panel.Controls.Add(this.lbl_page_count);
            this.top_panel.Controls.Add(this.timestamp_button);
            this.top_panel.Controls.Add(this.pagefit_button);
            this.top_panel.Controls.Add(this.fit_button);
            this.top_panel.Controls.Add(this.zoom_level_combox);
            this.top_panel.Controls.Add(this.zoom_out_button);
            this.top_panel.Controls.Add(this.zoom_in_button);
            this.top_panel.Controls.Add(this.arrow_button);
            this.top_panel.Controls.Add(this.hand_button);
            this.top_panel.Controls.Add(this.print_button);
            this.top_panel.Controls.Add(this.saveas_button);
            this.top_panel.Controls.Add(this.save_button);
            this.top_panel.Dock = System.Windows.Forms.DockStyle.Top;
            this.top_panel.Location = new System.Drawing.Point(0, 0);
            this.top_panel.Name = "top_panel";
            this.top_panel.Size = new System.Drawing.Size(912, 56);
            this.top_panel.TabIndex = 2;
            // 
            // txt_page_num
            // 
            this.txt_page_num.Location = new System.Drawing.Point(327, 18);
            this.txt_page_num.Name = "txt_page_num";
            this.txt_page_num.Size = new System.Drawing.Size(45, 21);
            this.txt_page_num.TabIndex = 22;
            this.txt_page_num.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            // 
            // down_page_button
            // 
            this.down_page_button.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.down_page_button.Cursor = System.Windows.Forms.Cursors.Default;
            this.down_page_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.down_page_button.FlatAppearance.BorderSize = 0;
            this.down_page_button.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.down_page_button.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.down_page_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.down_page_button.Image = ((System.Drawing.Image)(resources.GetObject("down_page_button.Image")));
            this.down_page_button.Location = new System.Drawing.Point(295, 17);
            this.down_page_button.Name = "down_page_button";
            this.down_page_button.Size = new System.Drawing.Size(22, 22);
            this.down_page_button.TabIndex = 21;
            this.down_page_button.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.down_page_button.UseVisualStyleBackColor = true;
            this.down_page_button.Click += new System.EventHandler(this.down_page_button_Click);
            // 
            // up_page_button
            // 
            this.up_page_button.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.up_page_button.Cursor = System.Windows.Forms.Cursors.Default;
            this.up_page_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.up_page_button.FlatAppearance.BorderSize = 0;
            this.up_page_button.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.up_page_button.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.up_page_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.up_page_button.Image = ((System.Drawing.Image)(resources.GetObject("up_page_button.Image")));
            this.up_page_button.Location = new System.Drawing.Point(411, 17);
            this.up_page_button.Name = "up_page_button";
            this.up_page_button.Size = new System.Drawing.Size(22, 22);
            this.up_page_button.TabIndex = 20;
            this.up_page_button.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.up_page_button.UseVisualStyleBackColor = true;
            this.up_page_button.Click += new System.EventHandler(this.up_page_button_Click);
            // 
            // lbl_page_count
            // 
            this.lbl_page_count.AutoSize = true;
            this.lbl_page_count.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbl_page_count.Location = new System.Drawing.Point(378, 22);
            this.lbl_page_count.Name = "lbl_page_count";
            this.lbl_page_count.Size = new System.Drawing.Size(35, 14);
            this.lbl_page_count.TabIndex = 19;
            this.lbl_page_count.Text = "/ 1000";
            // 
            // timestamp_button
            // 
            this.timestamp_button.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.timestamp_button.Cursor = System.Windows.Forms.Cursors.Default;
            this.timestamp_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.timestamp_button.FlatAppearance.BorderSize = 0;
            this.timestamp_button.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.timestamp_button.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.timestamp_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.timestamp_button.Image = global::BrimeTor.Properties.Resources.yz;
            this.timestamp_button.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.timestamp_button.Location = new System.Drawing.Point(685, 3);
            this.timestamp_button.Name = "timestamp_button";
            this.timestamp_button.Size = new System.Drawing.Size(50, 52);
            this.timestamp_button.TabIndex = 17;
            this.timestamp_button.Text = "旋转";
            this.timestamp_button.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.timestamp_button.UseVisualStyleBackColor = true;
            this.timestamp_button.Click += new System.EventHandler(this.timestamp_button_Click);
            // 
            // pagefit_button
            // 
            this.pagefit_button.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.pagefit_button.Cursor = System.Windows.Forms.Cursors.Default;
            this.pagefit_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.pagefit_button.FlatAppearance.BorderSize = 0;
            this.pagefit_button.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.pagefit_button.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.pagefit_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pagefit_button.Image = ((System.Drawing.Image)(resources.GetObject("timestamp_button.Image")));
            this.pagefit_button.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.pagefit_button.Location = new System.Drawing.Point(593, 32);
            this.pagefit_button.Name = "pagefit_button";
            this.pagefit_button.Size = new System.Drawing.Size(82, 22);
            this.pagefit_button.TabIndex = 16;
            this.pagefit_button.Text = "按页面";
            this.pagefit_button.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.pagefit_button.UseVisualStyleBackColor = true;
            this.pagefit_button.Click += new System.EventHandler(this.pagefit_button_Click);
            // 
            // fit_button
            // 
            this.fit_button.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.fit_button.Cursor = System.Windows.Forms.Cursors.Default;
            this.fit_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.fit_button.FlatAppearance.BorderSize = 0;
            this.fit_button.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.fit_button.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.fit_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fit_button.Image = global::BrimeTor.Properties.Resources.icon_page08;
            this.fit_button.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.fit_button.Location = new System.Drawing.Point(593, 5);
            this.fit_button.Name = "fit_button";
            this.fit_button.Size = new System.Drawing.Size(82, 22);
            this.fit_button.TabIndex = 15;
            this.fit_button.Text = "按页宽";
            this.fit_button.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.fit_button.UseVisualStyleBackColor = true;
            this.fit_button.Click += new System.EventHandler(this.fit_button_Click);
            // 
            // zoom_level_combox
            // 
            this.zoom_level_combox.FormattingEnabled = true;
            this.zoom_level_combox.Items.AddRange(new object[] {
            "500",
            "400",
            "300",
            "200",
            "100",
            "75",
            "50",
            "25",
            "10",
            "5",
            "4",
            "3",
            "2",
            "1",
            "0.5"});
            this.zoom_level_combox.Location = new System.Drawing.Point(486, 21);
            this.zoom_level_combox.Name = "zoom_level_combox";
            this.zoom_level_combox.Size = new System.Drawing.Size(60, 20);
            this.zoom_level_combox.TabIndex = 14;
            this.zoom_level_combox.Text = "100";
            this.zoom_level_combox.SelectionChangeCommitted += new System.EventHandler(this.zoom_Combox_Change);
            // 
            // zoom_out_button
            // 
            this.zoom_out_button.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.zoom_out_button.Cursor = System.Windows.Forms.Cursors.Default;
            this.zoom_out_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.zoom_out_button.FlatAppearance.BorderSize = 0;
            this.zoom_out_button.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.zoom_out_button.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.zoom_out_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.zoom_out_button.Image = global::BrimeTor.Properties.Resources.icon_del;
            this.zoom_out_button.Location = new System.Drawing.Point(449, 18);
            this.zoom_out_button.Name = "zoom_out_button";
            this.zoom_out_button.Size = new System.Drawing.Size(25, 25);
            this.zoom_out_button.TabIndex = 13;
            this.zoom_out_button.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.zoom_out_button.UseVisualStyleBackColor = true;
            this.zoom_out_button.Click += new System.EventHandler(this.zoom_out_button_Click);
            // 
            // zoom_in_button
            // 
            this.zoom_in_button.AutoSize = true;
            this.zoom_in_button.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.zoom_in_button.Cursor = System.Windows.Forms.Cursors.Default;
            this.zoom_in_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.zoom_in_button.FlatAppearance.BorderSize = 0;
            this.zoom_in_button.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.zoom_in_button.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.zoom_in_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.zoom_in_button.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.zoom_in_button.Image = global::BrimeTor.Properties.Resources.icon_add;
            this.zoom_in_button.Location = new System.Drawing.Point(552, 16);
            this.zoom_in_button.Name = "zoom_in_button";
            this.zoom_in_button.Size = new System.Drawing.Size(28, 28);
            this.zoom_in_button.TabIndex = 12;
            this.zoom_in_button.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.zoom_in_button.UseVisualStyleBackColor = true;
            this.zoom_in_button.Click += new System.EventHandler(this.zoom_in_button_Click);
            // 
            // arrow_button
            // 
            this.arrow_button.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.arrow_button.Cursor = System.Windows.Forms.Cursors.Default;
            this.arrow_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.arrow_button.FlatAppearance.BorderSize = 0;
            this.arrow_button.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.arrow_button.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.arrow_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.arrow_button.Image = ((System.Drawing.Image)(resources.GetObject("arrow_button.Image")));
            this.arrow_button.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.arrow_button.Location = new System.Drawing.Point(235, 3);
            this.arrow_button.Name = "arrow_button";
            this.arrow_button.Size = new System.Drawing.Size(48, 50);
            this.arrow_button.TabIndex = 11;
            this.arrow_button.Text = "选择";
            this.arrow_button.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.arrow_button.UseVisualStyleBackColor = true;
            this.arrow_button.Click += new System.EventHandler(this.arrow_button_Click);
            // 
            // hand_button
            // 
            this.hand_button.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.hand_button.Cursor = System.Windows.Forms.Cursors.Default;
            this.hand_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.hand_button.FlatAppearance.BorderSize = 0;
            this.hand_button.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.hand_button.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.hand_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.hand_button.Image = ((System.Drawing.Image)(resources.GetObject("hand_button.Image")));
            this.hand_button.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.hand_button.Location = new System.Drawing.Point(177, 2);
            this.hand_button.Name = "hand_button";
            this.hand_button.Size = new System.Drawing.Size(48, 50);
            this.hand_button.TabIndex = 10;
            this.hand_button.Text = "漫游";
            this.hand_button.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.hand_button.UseVisualStyleBackColor = true;
            this.hand_button.Click += new System.EventHandler(this.hand_button_Click);
            // 
            // print_button
            // 
            this.print_button.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.print_button.Cursor = System.Windows.Forms.Cursors.Default;
            this.print_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.print_button.FlatAppearance.BorderSize = 0;
            this.print_button.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.print_button.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.print_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.print_button.Image = ((System.Drawing.Image)(resources.GetObject("print_button.Image")));
            this.print_button.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.print_button.Location = new System.Drawing.Point(119, 3);
            this.print_button.Name = "print_button";
            this.print_button.Size = new System.Drawing.Size(48, 50);
            this.print_button.TabIndex = 9;
            this.print_button.Text = "返回";
            this.print_button.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.print_button.UseVisualStyleBackColor = true;
            this.print_button.Click += new System.EventHandler(this.print_button_Click);
            // 
            // saveas_button
            // 
            this.saveas_button.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.saveas_button.Cursor = System.Windows.Forms.Cursors.Default;
            this.saveas_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.saveas_button.FlatAppearance.BorderSize = 0;
            this.saveas_button.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.saveas_button.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.saveas_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.saveas_button.Image = ((System.Drawing.Image)(resources.GetObject("saveas_button.Image")));
            this.saveas_button.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.saveas_button.Location = new System.Drawing.Point(56, 3);
            this.saveas_button.Name = "saveas_button";
            this.saveas_button.Size = new System.Drawing.Size(57, 50);
            this.saveas_button.TabIndex = 8;
            this.saveas_button.Text = "另存为...";
            this.saveas_button.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.saveas_button.UseVisualStyleBackColor = true;
            this.saveas_button.Click += new System.EventHandler(this.saveas_button_Click);
            // 
            // save_button
            // 
            this.save_button.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.save_button.Cursor = System.Windows.Forms.Cursors.Default;
            this.save_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.save_button.FlatAppearance.BorderSize = 0;
            this.save_button.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.save_button.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.save_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.save_button.Image = ((System.Drawing.Image)(resources.GetObject("save_button.Image")));
            this.save_button.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.save_button.Location = new System.Drawing.Point(3, 4);
            this.save_button.Name = "save_button";
            this.save_button.Size = new System.Drawing.Size(48, 50);
            this.save_button.TabIndex = 7;
            this.save_button.Text = "打开";
            this.save_button.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.save_button.UseVisualStyleBackColor = true;
            this.save_button.Click += new System.EventHandler(this.open_button_Click);
            // 
            // MainPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.top_panel);
            this.Name = "MainPage";
            this.Size = new System.Drawing.Size(912, 57);
            this.top_panel.ResumeLayout(false);
            this.top_panel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel top_panel;
        private System.Windows.Forms.Button down_page_button;
        private System.Windows.Forms.Button up_page_button;
        private System.Windows.Forms.Button save_button;
        private System.Windows.Forms.Button print_button;
        private System.Windows.Forms.Button saveas_button;
        private System.Windows.Forms.Button hand_button;
        private System.Windows.Forms.Button arrow_button;
        private System.Windows.Forms.Button zoom_in_button;
        private System.Windows.Forms.Button zoom_out_button;
        private System.Windows.Forms.ComboBox zoom_level_combox;
        private System.Windows.Forms.Button fit_button;
        private System.Windows.Forms.Button pagefit_button;
        private System.Windows.Forms.Button timestamp_button;
        private System.Windows.Forms.Label lbl_page_count;
        private System.Windows.Forms.TextBox txt_page_num;
    }
}
