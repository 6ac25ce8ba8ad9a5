using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BrimeTor.UI.CustomControl;

namespace BrimeTor.UI
{
    public partial class NORVAVIOButton
    {
        private System.ComponentModel.IContainer components;

        private TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Panel openPanel;
        private System.Windows.Forms.Panel saveAsPanel;
        private System.Windows.Forms.Panel printPanel;
        private System.Windows.Forms.Panel stampModePanel;
        private System.Windows.Forms.Panel fitPanel;
        private System.Windows.Forms.Panel zoomPanel;
        private System.Windows.Forms.Panel modePanel;
        private System.Windows.Forms.Panel rotationPanel;
        private System.Windows.Forms.Panel jumpPagePanel;

        private System.Windows.Forms.Button open_button;
        private System.Windows.Forms.Button saveas_button;
        private System.Windows.Forms.Button printBtn;
        private System.Windows.Forms.Button rightRotation_button;
        private System.Windows.Forms.Button leftRotation_button;
        private System.Windows.Forms.Button hand_button;
        private System.Windows.Forms.Button arrow_button;
        private System.Windows.Forms.Button fitScreen_button;
        private System.Windows.Forms.Button fitPage_button;
        private BrimeTor.UI.CustomControl.StampModeControl stampModeControl;
        private Label label5;
        private BrimeTor.UI.CustomControl.JumpPageControl jumperPageControl;
        private BrimeTor.UI.CustomControl.ZoomPageControl zoomPageControl;
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NORVAVIOButton));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.openPanel = new System.Windows.Forms.Panel();
            this.open_button = new System.Windows.Forms.Button();
            this.saveAsPanel = new System.Windows.Forms.Panel();
            this.saveas_button = new System.Windows.Forms.Button();
            this.printPanel = new System.Windows.Forms.Panel();
            this.printBtn = new System.Windows.Forms.Button();
            this.jumpPagePanel = new System.Windows.Forms.Panel();
            this.rotationPanel = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.rightRotation_button = new System.Windows.Forms.Button();
            this.leftRotation_button = new System.Windows.Forms.Button();
            this.modePanel = new System.Windows.Forms.Panel();
            this.hand_button = new System.Windows.Forms.Button();
            this.arrow_button = new System.Windows.Forms.Button();
            this.zoomPanel = new System.Windows.Forms.Panel();
            this.fitPanel = new System.Windows.Forms.Panel();
            this.fitScreen_button = new System.Windows.Forms.Button();
            this.fitPage_button = new System.Windows.Forms.Button();
            this.stampModePanel = new System.Windows.Forms.Panel();
            this.jumperPageControl = new BrimeTor.UI.CustomControl.JumpPageControl();
            this.zoomPageControl = new BrimeTor.UI.CustomControl.ZoomPageControl();
            this.stampModeControl = new BrimeTor.UI.CustomControl.StampModeControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.openPanel.SuspendLayout();
            this.saveAsPanel.SuspendLayout();
            this.printPanel.SuspendLayout();
            this.jumpPagePanel.SuspendLayout();
            this.rotationPanel.SuspendLayout();
            this.modePanel.SuspendLayout();
            this.zoomPanel.SuspendLayout();
            this.fitPanel.SuspendLayout();
            this.stampModePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 10;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.openPanel, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.saveAsPanel, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.printPanel, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.jumpPagePanel, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.rotationPanel, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.modePanel, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.zoomPanel, 6, 0);
            this.tableLayoutPanel1.Controls.Add(this.fitPanel, 7, 0);
            this.tableLayoutPanel1.Controls.Add(this.stampModePanel, 8, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1600, 62);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // openPanel
            // 
            this.openPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.openPanel.Controls.Add(this.open_button);
            this.openPanel.Location = new System.Drawing.Point(3, 3);
            this.openPanel.Name = "openPanel";
            this.openPanel.Size = new System.Drawing.Size(53, 56);
            this.openPanel.TabIndex = 0;
            // 
            // open_button
            // 
            this.open_button.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.open_button.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;            
            this.open_button.BackgroundImageLayout = ImageLayout.Center;
            this.open_button.Cursor = Cursors.Default;
            this.open_button.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.open_button.FlatAppearance.BorderSize = 0;
            this.open_button.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.open_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.open_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.open_button.Image = ((System.Drawing.Image)(resources.GetObject("open_button.Image")));
            this.open_button.Location = new System.Drawing.Point(6, 9);
            this.open_button.Name = "open_button";
            this.open_button.Size = new System.Drawing.Size(40, 38);
            this.open_button.TabIndex = 32;
            this.open_button.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.open_button.UseVisualStyleBackColor = true;            
            this.open_button.MouseDown += new MouseEventHandler(openLabel_MouseDown);
            this.open_button.MouseEnter += new EventHandler(open_button_MouseEnter);
            this.open_button.MouseLeave += new EventHandler(open_button_MouseLeave);
            // 
            // saveAsPanel
            // 
            this.saveAsPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.saveAsPanel.Controls.Add(this.saveas_button);
            this.saveAsPanel.Location = new System.Drawing.Point(62, 3);
            this.saveAsPanel.Name = "saveAsPanel";
            this.saveAsPanel.Size = new System.Drawing.Size(53, 56);
            this.saveAsPanel.TabIndex = 1;
            // 
            // saveas_button
            // 
            this.saveas_button.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.saveas_button.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(243)))), ((int)(((byte)(243)))));
            this.saveas_button.BackgroundImageLayout = ImageLayout.Center;
            this.saveas_button.Cursor = Cursors.Default;
            this.saveas_button.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.saveas_button.FlatAppearance.BorderSize = 0;
            this.saveas_button.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.saveas_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.saveas_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.saveas_button.Image = ((System.Drawing.Image)(resources.GetObject("saveas_button.Image")));
            this.saveas_button.Location = new System.Drawing.Point(6, 9);
            this.saveas_button.Name = "saveas_button";
            this.saveas_button.Size = new System.Drawing.Size(40, 38);
            this.saveas_button.TabIndex = 33;
            this.saveas_button.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.saveas_button.UseVisualStyleBackColor = false;
            this.saveas_button.MouseDown += new MouseEventHandler(saveasLabel_MouseDown);
            this.saveas_button.MouseEnter += new EventHandler(saveas_button_MouseEnter);
            this.saveas_button.MouseLeave += new EventHandler(saveas_button_MouseLeave);
            // 
            // printPanel
            // 
            this.printPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.printPanel.Controls.Add(this.printBtn);
            this.printPanel.Location = new System.Drawing.Point(121, 3);
            this.printPanel.Name = "printPanel";
            this.printPanel.Size = new System.Drawing.Size(53, 56);
            this.printPanel.TabIndex = 2;
            // 
            // printBtn
            // 
            this.printBtn.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.printBtn.BackgroundImageLayout = ImageLayout.Center;
            this.printBtn.Cursor = Cursors.Default;
            this.printBtn.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.printBtn.FlatAppearance.BorderSize = 0;
            this.printBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.printBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.printBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.printBtn.Image = ((System.Drawing.Image)(resources.GetObject("printBtn.Image")));
            this.printBtn.Location = new System.Drawing.Point(6, 9);
            this.printBtn.Name = "printBtn";
            this.printBtn.Size = new System.Drawing.Size(40, 38);
            this.printBtn.TabIndex = 34;
            this.printBtn.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.printBtn.UseVisualStyleBackColor = true;
            this.printBtn.MouseDown += new MouseEventHandler(printLabel_MouseDown);
            this.printBtn.MouseEnter += new EventHandler(printBtn_MouseEnter);
            this.printBtn.MouseLeave += new EventHandler(printBtn_MouseLeave);
            // 
            // jumpPagePanel
            // 
            this.jumpPagePanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.jumpPagePanel.Controls.Add(this.jumperPageControl);
            this.jumpPagePanel.Location = new System.Drawing.Point(180, 3);
            this.jumpPagePanel.Name = "jumpPagePanel";
            this.jumpPagePanel.Size = new System.Drawing.Size(240, 56);
            this.jumpPagePanel.TabIndex = 10;
            // 
            // rotationPanel
            // 
            this.rotationPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.rotationPanel.Controls.Add(this.label5);
            this.rotationPanel.Controls.Add(this.rightRotation_button);
            this.rotationPanel.Controls.Add(this.leftRotation_button);
            this.rotationPanel.Location = new System.Drawing.Point(426, 3);
            this.rotationPanel.Name = "rotationPanel";
            this.rotationPanel.Size = new System.Drawing.Size(120, 56);
            this.rotationPanel.TabIndex = 11;
            // 
            // label5
            // 
            this.label5.BackColor = Color.LightGray;
            this.label5.Location = new Point(112, 2);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(1, 50);
            this.label5.TabIndex = 36;
            // 
            // rightRotation_button
            // 
            this.rightRotation_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.rightRotation_button.BackgroundImageLayout = ImageLayout.Center;
            this.rightRotation_button.Cursor = Cursors.Default;
            this.rightRotation_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.rightRotation_button.FlatAppearance.BorderSize = 0;
            this.rightRotation_button.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.rightRotation_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.rightRotation_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rightRotation_button.Image = ((System.Drawing.Image)(resources.GetObject("rightRotation_button.Image")));
            this.rightRotation_button.Location = new System.Drawing.Point(61, 10);
            this.rightRotation_button.Name = "rightRotation_button";
            this.rightRotation_button.Size = new System.Drawing.Size(40, 39);
            this.rightRotation_button.TabIndex = 31;
            this.rightRotation_button.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.rightRotation_button.UseVisualStyleBackColor = true;
            this.rightRotation_button.MouseDown += new MouseEventHandler(rotateRightLabel_MouseDown);
            this.rightRotation_button.MouseEnter += new EventHandler(rightRotation_button_MouseEnter);
            this.rightRotation_button.MouseLeave += new EventHandler(rightRotation_button_MouseLeave);
            // 
            // leftRotation_button
            // 
            this.leftRotation_button.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.leftRotation_button.BackgroundImageLayout = ImageLayout.Center;
            this.leftRotation_button.Cursor = Cursors.Default;
            this.leftRotation_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.leftRotation_button.FlatAppearance.BorderSize = 0;
            this.leftRotation_button.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.leftRotation_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.leftRotation_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.leftRotation_button.Image = ((System.Drawing.Image)(resources.GetObject("leftRotation_button.Image")));
            this.leftRotation_button.Location = new System.Drawing.Point(10, 10);
            this.leftRotation_button.Name = "leftRotation_button";
            this.leftRotation_button.Size = new System.Drawing.Size(40, 39);
            this.leftRotation_button.TabIndex = 30;
            this.leftRotation_button.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.leftRotation_button.UseVisualStyleBackColor = true;
            this.leftRotation_button.MouseDown += new MouseEventHandler(rotateLeftLabel_MouseDown);
            this.leftRotation_button.MouseEnter += new EventHandler(leftRotation_button_MouseEnter);
            this.leftRotation_button.MouseLeave += new EventHandler(leftRotation_button_MouseLeave);
            // 
            // modePanel
            // 
            this.modePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.modePanel.Controls.Add(this.hand_button);
            this.modePanel.Controls.Add(this.arrow_button);
            this.modePanel.Location = new System.Drawing.Point(552, 3);
            this.modePanel.Name = "modePanel";
            this.modePanel.Size = new System.Drawing.Size(93, 56);   
            this.modePanel.TabIndex = 12;
            // 
            // hand_button
            // 
            this.hand_button.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.hand_button.BackgroundImageLayout = ImageLayout.Center;
            this.hand_button.Cursor = Cursors.Default;
            this.hand_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.hand_button.FlatAppearance.BorderSize = 0;
            this.hand_button.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.hand_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.hand_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.hand_button.Image = ((System.Drawing.Image)(resources.GetObject("hand_button.Image")));
            this.hand_button.Location = new System.Drawing.Point(51, 9);
            this.hand_button.Name = "hand_button";
            this.hand_button.Size = new System.Drawing.Size(40, 38);
            this.hand_button.TabIndex = 33;
            this.hand_button.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.hand_button.UseVisualStyleBackColor = true;
            this.hand_button.MouseDown += new MouseEventHandler(handButton_MouseDown);
            this.hand_button.MouseEnter += new EventHandler(hand_button_MouseEnter);
            this.hand_button.MouseLeave += new EventHandler(hand_button_MouseLeave);
            // 
            // arrow_button
            // 
            this.arrow_button.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.arrow_button.BackgroundImageLayout = ImageLayout.Center;
            this.arrow_button.Cursor = Cursors.Default;
            this.arrow_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.arrow_button.FlatAppearance.BorderSize = 0;
            this.arrow_button.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.arrow_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.arrow_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.arrow_button.Image = ((System.Drawing.Image)(resources.GetObject("arrow_button.Image")));
            this.arrow_button.Location = new System.Drawing.Point(3, 9);
            this.arrow_button.Name = "arrow_button";
            this.arrow_button.Size = new System.Drawing.Size(40, 38);
            this.arrow_button.TabIndex = 32;
            this.arrow_button.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.arrow_button.UseVisualStyleBackColor = true;
            this.arrow_button.MouseDown += new MouseEventHandler(arrowButton_MouseDown);
            this.arrow_button.MouseEnter += new EventHandler(arrow_button_MouseEnter);
            this.arrow_button.MouseLeave += new EventHandler(arrow_button_MouseLeave);
            // 
            // zoomPanel
            // 
            this.zoomPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.zoomPanel.Controls.Add(this.zoomPageControl);
            this.zoomPanel.Location = new System.Drawing.Point(651, 3);
            this.zoomPanel.Name = "zoomPanel";
            this.zoomPanel.Size = new System.Drawing.Size(230, 56);
            this.zoomPanel.TabIndex = 13;
            // 
            // fitPanel
            // 
            this.fitPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.fitPanel.Controls.Add(this.fitScreen_button);
            this.fitPanel.Controls.Add(this.fitPage_button);
            this.fitPanel.Location = new System.Drawing.Point(887, 3);
            this.fitPanel.Name = "fitPanel";
            this.fitPanel.Size = new System.Drawing.Size(99, 56);
            this.fitPanel.TabIndex = 14;
            // 
            // fitScreen_button
            // 
            this.fitScreen_button.Anchor = System.Windows.Forms.AnchorStyles.None;            
            this.fitScreen_button.BackgroundImageLayout = ImageLayout.Center;
            this.fitScreen_button.Cursor = Cursors.Default;
            this.fitScreen_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.fitScreen_button.FlatAppearance.BorderSize = 0;
            this.fitScreen_button.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.fitScreen_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.fitScreen_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fitScreen_button.Image = ((System.Drawing.Image)(resources.GetObject("fitScreen_button.Image")));
            this.fitScreen_button.Location = new System.Drawing.Point(51, 9);
            this.fitScreen_button.Name = "fitScreen_button";
            this.fitScreen_button.Size = new System.Drawing.Size(40, 38);
            this.fitScreen_button.TabIndex = 32;
            this.fitScreen_button.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.fitScreen_button.UseVisualStyleBackColor = true;
            this.fitScreen_button.MouseDown += new MouseEventHandler(fitScreenButton_MouseDown);
            this.fitScreen_button.MouseEnter += new EventHandler(fitScreen_button_MouseEnter);
            this.fitScreen_button.MouseLeave += new EventHandler(fitScreen_button_MouseLeave);
            // 
            // fitPage_button
            // 
            this.fitPage_button.Anchor = System.Windows.Forms.AnchorStyles.None;            
            this.fitPage_button.BackgroundImageLayout = ImageLayout.Center;
            this.fitPage_button.Cursor = Cursors.Default;
            this.fitPage_button.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.fitPage_button.FlatAppearance.BorderSize = 0;
            this.fitPage_button.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.fitPage_button.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.fitPage_button.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fitPage_button.Image = ((System.Drawing.Image)(resources.GetObject("fitPage_button.Image")));
            this.fitPage_button.Location = new System.Drawing.Point(6, 9);
            this.fitPage_button.Name = "fitPage_button";
            this.fitPage_button.Size = new System.Drawing.Size(40, 38);
            this.fitPage_button.TabIndex = 31;
            this.fitPage_button.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.fitPage_button.UseVisualStyleBackColor = true;
            this.fitPage_button.MouseDown += new MouseEventHandler(fitPageButton_MouseDown);
            this.fitPage_button.MouseEnter += new EventHandler(fitPage_button_MouseEnter);
            this.fitPage_button.MouseLeave += new EventHandler(fitPage_button_MouseLeave);
            // 
            // stampModePanel
            // 
            this.stampModePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.stampModePanel.Controls.Add(this.stampModeControl);
            this.stampModePanel.Location = new System.Drawing.Point(992, 3);
            this.stampModePanel.Name = "stampModePanel";
            this.stampModePanel.Size = new System.Drawing.Size(80, 56);
            this.stampModePanel.TabIndex = 15;
            // 
            // jumperPageControl
            // 
            this.jumperPageControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.jumperPageControl.Location = new System.Drawing.Point(0, 0);
            this.jumperPageControl.Margin = new System.Windows.Forms.Padding(4);
            this.jumperPageControl.Name = "jumperPageControl";
            this.jumperPageControl.Size = new System.Drawing.Size(240, 56);
            this.jumperPageControl.TabIndex = 16;
            // 
            // zoomPageControl
            // 
            this.zoomPageControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.zoomPageControl.Font = new System.Drawing.Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.zoomPageControl.Location = new System.Drawing.Point(0, 0);
            this.zoomPageControl.Margin = new System.Windows.Forms.Padding(2);
            this.zoomPageControl.Name = "zoomPageControl";
            this.zoomPageControl.Size = new System.Drawing.Size(230, 56);
            this.zoomPageControl.TabIndex = 0;
            // 
            // stampModeControl
            // 
            this.stampModeControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stampModeControl.Location = new System.Drawing.Point(0, 0);
            this.stampModeControl.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.stampModeControl.Name = "stampModeControl";
            this.stampModeControl.Size = new System.Drawing.Size(80, 56);
            this.stampModeControl.TabIndex = 0;
            // 
            // NORVAVIOButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Name = "NORVAVIOButton";
            this.Size = new System.Drawing.Size(1600, 62);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.openPanel.ResumeLayout(false);
            this.saveAsPanel.ResumeLayout(false);
            this.printPanel.ResumeLayout(false);
            this.jumpPagePanel.ResumeLayout(false);
            this.rotationPanel.ResumeLayout(false);
            this.modePanel.ResumeLayout(false);
            this.zoomPanel.ResumeLayout(false);
            this.fitPanel.ResumeLayout(false);
            this.stampModePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
