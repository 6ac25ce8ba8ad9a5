namespace BrimeTor.UI.CustomControl
{
    partial class ButtomControl
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ButtomControl));
            this.PageNum_Lab = new System.Windows.Forms.Label();
            this.PageNum_Lab2 = new System.Windows.Forms.Label();
            this.Zoom_Bar = new System.Windows.Forms.TrackBar();
            this.Zoom_Out = new System.Windows.Forms.Button();
            this.Zoom_In = new System.Windows.Forms.Button();
            this.FitPage = new System.Windows.Forms.Button();
            this.Zoom_Panel = new System.Windows.Forms.Panel();
            this.Zoom_Txt = new System.Windows.Forms.TextBox();
            this.Page_Panel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.Zoom_Bar)).BeginInit();
            this.Zoom_Panel.SuspendLayout();
            this.Page_Panel.SuspendLayout();
            this.SuspendLayout();
            // 
            // PageNum_Lab
            // 
            this.PageNum_Lab.AutoSize = true;
            this.PageNum_Lab.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.PageNum_Lab.Location = new System.Drawing.Point(4, 4);
            this.PageNum_Lab.Name = "PageNum_Lab";
            this.PageNum_Lab.Size = new System.Drawing.Size(47, 12);
            this.PageNum_Lab.TabIndex = 0;
            this.PageNum_Lab.Text = "Page 1";
            // 
            // PageNum_Lab2
            // 
            this.PageNum_Lab2.AutoSize = true;
            this.PageNum_Lab2.Location = new System.Drawing.Point(103, 4);
            this.PageNum_Lab2.Name = "PageNum_Lab2";
            this.PageNum_Lab2.Size = new System.Drawing.Size(59, 12);
            this.PageNum_Lab2.TabIndex = 1;
            this.PageNum_Lab2.Text = "/Page 1/1";
            // 
            // Zoom_Bar
            // 
            this.Zoom_Bar.Location = new System.Drawing.Point(99, 3);
            this.Zoom_Bar.Maximum = 100;
            this.Zoom_Bar.Minimum = 1;
            this.Zoom_Bar.Name = "Zoom_Bar";
            this.Zoom_Bar.Size = new System.Drawing.Size(150, 45);
            this.Zoom_Bar.TabIndex = 2;
            this.Zoom_Bar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.Zoom_Bar.Value = 50;
            this.Zoom_Bar.Scroll += new System.EventHandler(this.Zoom_Bar_Scroll);
            // 
            // Zoom_Out
            // 
            this.Zoom_Out.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Zoom_Out.Cursor = System.Windows.Forms.Cursors.Default;
            this.Zoom_Out.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.Zoom_Out.FlatAppearance.BorderSize = 0;
            this.Zoom_Out.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.Zoom_Out.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(249, 249, 249);
            this.Zoom_Out.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Zoom_Out.Image = ((System.Drawing.Image)(resources.GetObject("Zoom_Out.Image")));
            this.Zoom_Out.Location = new System.Drawing.Point(78, 1);
            this.Zoom_Out.Name = "Zoom_Out";
            this.Zoom_Out.Size = new System.Drawing.Size(24, 24);
            this.Zoom_Out.TabIndex = 30;
            this.Zoom_Out.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.Zoom_Out.UseVisualStyleBackColor = true;
            this.Zoom_Out.Click += new System.EventHandler(this.Zoom_Out_Click);
            // 
            // Zoom_In
            // 
            this.Zoom_In.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.Zoom_In.Cursor = System.Windows.Forms.Cursors.Default;
            this.Zoom_In.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.Zoom_In.FlatAppearance.BorderSize = 0;
            this.Zoom_In.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.Zoom_In.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(249, 249, 249);
            this.Zoom_In.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Zoom_In.Image = ((System.Drawing.Image)(resources.GetObject("Zoom_In.Image")));
            this.Zoom_In.Location = new System.Drawing.Point(245, 1);
            this.Zoom_In.Name = "Zoom_In";
            this.Zoom_In.Size = new System.Drawing.Size(24, 24);
            this.Zoom_In.TabIndex = 31;
            this.Zoom_In.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.Zoom_In.UseVisualStyleBackColor = true;
            this.Zoom_In.Click += new System.EventHandler(this.Zoom_In_Click);
            // 
            // FitPage
            // 
            this.FitPage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.FitPage.Cursor = System.Windows.Forms.Cursors.Default;
            this.FitPage.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.FitPage.FlatAppearance.BorderSize = 0;
            this.FitPage.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.FitPage.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(249, 249, 249);
            this.FitPage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FitPage.Image = ((System.Drawing.Image)(resources.GetObject("FitPage.Image")));
            this.FitPage.Location = new System.Drawing.Point(272, 2);
            this.FitPage.Name = "FitPage";
            this.FitPage.Size = new System.Drawing.Size(24, 24);
            this.FitPage.TabIndex = 32;
            this.FitPage.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.FitPage.UseVisualStyleBackColor = true;
            this.FitPage.Click += new System.EventHandler(this.FitPage_Click);
            // 
            // Zoom_Panel
            // 
            this.Zoom_Panel.Controls.Add(this.Zoom_Txt);
            this.Zoom_Panel.Controls.Add(this.Zoom_Bar);
            this.Zoom_Panel.Controls.Add(this.FitPage);
            this.Zoom_Panel.Controls.Add(this.Zoom_Out);
            this.Zoom_Panel.Controls.Add(this.Zoom_In);
            this.Zoom_Panel.Dock = System.Windows.Forms.DockStyle.Right;
            this.Zoom_Panel.Location = new System.Drawing.Point(700, 0);
            this.Zoom_Panel.Name = "Zoom_Panel";
            this.Zoom_Panel.Size = new System.Drawing.Size(300, 25);
            this.Zoom_Panel.TabIndex = 33;
            // 
            // Zoom_Txt
            // 
            this.Zoom_Txt.BackColor = System.Drawing.Color.White;
            this.Zoom_Txt.Location = new System.Drawing.Point(21, 2);
            this.Zoom_Txt.Name = "Zoom_Txt";
            this.Zoom_Txt.ReadOnly = true;
            this.Zoom_Txt.Size = new System.Drawing.Size(50, 21);
            this.Zoom_Txt.TabIndex = 33;
            this.Zoom_Txt.Text = "100%";
            this.Zoom_Txt.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // Page_Panel
            // 
            this.Page_Panel.Controls.Add(this.PageNum_Lab);
            this.Page_Panel.Controls.Add(this.PageNum_Lab2);
            this.Page_Panel.Dock = System.Windows.Forms.DockStyle.Left;
            this.Page_Panel.Location = new System.Drawing.Point(0, 0);
            this.Page_Panel.Name = "Page_Panel";
            this.Page_Panel.Size = new System.Drawing.Size(183, 25);
            this.Page_Panel.TabIndex = 34;
            // 
            // ButtomControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.Page_Panel);
            this.Controls.Add(this.Zoom_Panel);
            this.Name = "ButtomControl";
            this.Size = new System.Drawing.Size(1000, 25);
            ((System.ComponentModel.ISupportInitialize)(this.Zoom_Bar)).EndInit();
            this.Zoom_Panel.ResumeLayout(false);
            this.Zoom_Panel.PerformLayout();
            this.Page_Panel.ResumeLayout(false);
            this.Page_Panel.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label PageNum_Lab;
        private System.Windows.Forms.Label PageNum_Lab2;
        private System.Windows.Forms.TrackBar Zoom_Bar;
        private System.Windows.Forms.Button Zoom_Out;
        private System.Windows.Forms.Button Zoom_In;
        private System.Windows.Forms.Button FitPage;
        private System.Windows.Forms.Panel Zoom_Panel;
        private System.Windows.Forms.Panel Page_Panel;
        private System.Windows.Forms.TextBox Zoom_Txt;
    }
}
