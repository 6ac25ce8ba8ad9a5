/*
 * Builds the right-hand stamp panel inside the PDF viewer's split container and switches it from a
 * login step to a stamp setup step. The constructor builds the designer controls. It then mounts
 * the certificate selector or the PIN control, chosen by AppPreferences.Instance.UserButton,
 * attaches the panel to PdfViewControl.Instance and registers it as the static Instance.
 * RefreshView with a list hides the login control and shows the setup and preview controls. The
 * back icon hides the panel and returns the same list to StampListControl.Instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;
using BrimeTor.Token;
using BrimeTor.UI.Dialog;

namespace BrimeTor.UI.CustomControl
{
    public  class MyStampControl : UserControl
    {
        /// <summary>
        /// Set only as the last step of the constructor, so Instance returns null until one
        /// MyStampControl has been built, and the most recently constructed one afterwards.
        /// </summary>
        private static MyStampControl _instance;

        #region Controls

        private PinControl pinControl = new PinControl();
        private SelectCertControl selectCertControl = new SelectCertControl();
        /// <summary>
        /// The Control created here is replaced in InitInstanceControl by either selectCertControl
        /// or pinControl before anything is added to a container.
        /// </summary>
        private Control customControl = new Control();
        private StampSetupControl stampSetupControl = new StampSetupControl(true);
        private StampPreviewControl stampPreviewControl = new StampPreviewControl();
        /// <summary>
        /// Only the list overload of RefreshView assigns this, so the back button passes null if it
        /// is clicked before stamps were loaded.
        /// </summary>
        private List<OBVAVANStamp> _listStamp;

        #endregion

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void InitInstanceControl()
        {
            this.uploadIconPictrueBox.Image.RotateFlip(System.Drawing.RotateFlipType.Rotate180FlipNone);

            // A UserButton value of "0" selects certificate selection; any other value selects PIN
            // entry.
            if (AppPreferences.Instance.UserButton == "0")
            {
                customControl = this.selectCertControl;
            }
            else
            {
                customControl = this.pinControl;
            }

            // The login control and the preview share customControlContainer, docked to opposite
            // edges; visibility decides which one is seen.
            this.customControlContainer.Controls.Add(customControl);
            customControl.Dock = DockStyle.Bottom;

            this.stampSetupContainer.Controls.Add(stampSetupControl);
            stampSetupControl.Dock = DockStyle.Top;

            this.customControlContainer.Controls.Add(stampPreviewControl);
            stampPreviewControl.Dock = DockStyle.Top;

            customControl.Visible = true;
            stampSetupControl.Visible = false;
            stampPreviewControl.Visible = false;
        }

        /// <summary>
        /// 添加印章列表
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void RefreshView(List<OBVAVANStamp> listStamp)
        {
            try
            {
                _listStamp = listStamp;
                // Visibility is switched before the data calls, so an empty list still shows the
                // setup step: listStamp[0] then throws and the exception is only logged.
                this.customControl.Visible = false;

                this.stampSetupControl.Visible = true;
                this.stampPreviewControl.Visible = true;

                stampPreviewControl.SetStampData(listStamp);
                this.stampSetupControl.RefreshStampInfo(listStamp[0]);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("MyStampControl.RefreshView error", ex);
            }
        }

        /// <summary>
        /// 签章完毕，显示签章预览 从印章列表使用时使用
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void RefreshView(OBVAVANStamp stampInfo,StampBoxControl stampBox)
        {
            try
            {
                // Any exception from either call is swallowed without logging, unlike the list
                // overload.
                this.stampSetupControl.RefreshStampInfo(stampInfo);
                StampSetupControl.SetStampBoxControl(stampBox);
            }
            catch {
            }
        }

        #region Methods

        public static MyStampControl Instance
        {
            [MethodImplAttribute(MethodImplOptions.NoInlining)]
            get
            {
                return _instance;
            }

        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public MyStampControl()
        {
            // InitializeComponent must come first because InitInstanceControl uses the containers
            // and the icon it creates.
            this.InitializeComponent();

            this.InitInstanceControl();

            //添加到PDF预览背板
            PdfViewer.PdfViewControl.Instance.splitContainer1.Panel2.Controls.Add(this);
            this.Visible = false;
            this.Dock = DockStyle.Right;

            this.addDockLineLabel();

            _instance = this;
        }

        #endregion

        #region Event

        //Add一个分割线
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void addDockLineLabel()
        {
            Label dockLeftLine = new Label();
            dockLeftLine.Size = new Size(2, 200);
            dockLeftLine.BackColor = System.Drawing.Color.LightGray;
            this.leftContainer.Controls.Add(dockLeftLine);
            dockLeftLine.Dock = DockStyle.Fill;
        }

        //"返回"按钮事件
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void backButton_Click(object sender, EventArgs e)
        {
            // Reverses the switch to the stamp list: this panel hides and
            // StampListControl.Instance is shown again with the list last passed to RefreshView.
            this.Visible = false;
            StampListControl.Instance.Visible = true;
            StampListControl.Instance.AddStamp(this._listStamp);
        }

        #endregion


        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MyStampControl));
            this.leftContainer = new System.Windows.Forms.Panel();
            this.stampSetupContainer = new System.Windows.Forms.Panel();
            this.customControlContainer = new System.Windows.Forms.Panel();
            this.topPanel = new System.Windows.Forms.Panel();
            this.uploadIconPictrueBox = new System.Windows.Forms.PictureBox();
            this.myStampLabel = new System.Windows.Forms.Label();
            this.myStampIconPictrueBox = new System.Windows.Forms.PictureBox();
            this.topPanel5 = new System.Windows.Forms.Label();
            this.vlineLabeL = new System.Windows.Forms.Label();
            this.leftContainer.SuspendLayout();
            this.stampSetupContainer.SuspendLayout();
            this.topPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uploadIconPictrueBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.myStampIconPictrueBox)).BeginInit();
            this.SuspendLayout();
            // 
            // leftContainer
            // 
            this.leftContainer.Controls.Add(this.stampSetupContainer);
            this.leftContainer.Controls.Add(this.customControlContainer);
            this.leftContainer.Controls.Add(this.topPanel);
            this.leftContainer.Controls.Add(this.vlineLabeL);
            this.leftContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.leftContainer.Location = new System.Drawing.Point(0, 0);
            this.leftContainer.Name = "leftContainer";
            this.leftContainer.Size = new System.Drawing.Size(330, 800);
            this.leftContainer.TabIndex = 0;
            // 
            // stampSetupContainer
            // 
            this.stampSetupContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stampSetupContainer.Location = new System.Drawing.Point(0, 300);
            this.stampSetupContainer.Name = "stampSetupContainer";
            this.stampSetupContainer.Size = new System.Drawing.Size(330, 500);
            this.stampSetupContainer.TabIndex = 2;
            // 
            // customControlContainer
            // 
            this.customControlContainer.Dock = System.Windows.Forms.DockStyle.Top;
            this.customControlContainer.Location = new System.Drawing.Point(0, 40);
            this.customControlContainer.Name = "customControlContainer";
            this.customControlContainer.Size = new System.Drawing.Size(330, 260);
            this.customControlContainer.TabIndex = 1;
            // 
            // topPanel
            // 
            this.topPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(249)))), ((int)(((byte)(249)))));
            this.topPanel.Controls.Add(this.uploadIconPictrueBox);
            this.topPanel.Controls.Add(this.myStampLabel);
            this.topPanel.Controls.Add(this.myStampIconPictrueBox);
            this.topPanel.Controls.Add(this.topPanel5);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(0, 0);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(330, 40);
            this.topPanel.TabIndex = 0;
            // 
            // uploadIconPictrueBox
            // 
            this.uploadIconPictrueBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.uploadIconPictrueBox.Image = ((System.Drawing.Image)(resources.GetObject("uploadIconPictrueBox.Image")));
            this.uploadIconPictrueBox.Location = new System.Drawing.Point(300, 0);
            this.uploadIconPictrueBox.Name = "uploadIconPictrueBox";
            this.uploadIconPictrueBox.Size = new System.Drawing.Size(30, 38);
            this.uploadIconPictrueBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.uploadIconPictrueBox.TabIndex = 2;
            this.uploadIconPictrueBox.TabStop = false;
            this.uploadIconPictrueBox.Click += new System.EventHandler(this.backButton_Click);
            // 
            // myStampLabel
            // 
            this.myStampLabel.AutoSize = true;
            this.myStampLabel.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.myStampLabel.Location = new System.Drawing.Point(46, 10);
            this.myStampLabel.Name = "myStampLabel";
            this.myStampLabel.Size = new System.Drawing.Size(74, 21);
            this.myStampLabel.TabIndex = 1;
            this.myStampLabel.Text = "我的印章";
            // 
            // myStampIconPictrueBox
            // 
            this.myStampIconPictrueBox.Image = ((System.Drawing.Image)(resources.GetObject("myStampIconPictrueBox.Image")));
            this.myStampIconPictrueBox.Location = new System.Drawing.Point(6, 5);
            this.myStampIconPictrueBox.Name = "myStampIconPictrueBox";
            this.myStampIconPictrueBox.Size = new System.Drawing.Size(30, 30);
            this.myStampIconPictrueBox.TabIndex = 0;
            this.myStampIconPictrueBox.TabStop = false;
            // 
            // topPanel5
            // 
            this.topPanel5.BackColor = System.Drawing.Color.LightGray;
            this.topPanel5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.topPanel5.Location = new System.Drawing.Point(0, 38);
            this.topPanel5.Name = "topPanel5";
            this.topPanel5.Size = new System.Drawing.Size(330, 2);
            this.topPanel5.TabIndex = 36;
            // 
            // vlineLabeL
            // 
            this.vlineLabeL.BackColor = System.Drawing.Color.LightGray;
            this.vlineLabeL.Location = new System.Drawing.Point(165, 230);
            this.vlineLabeL.Name = "vlineLabeL";
            this.vlineLabeL.Size = new System.Drawing.Size(2, 200);
            this.vlineLabeL.Dock= System.Windows.Forms.DockStyle.Left;
            this.vlineLabeL.TabIndex = 33;
            // 
            // MyStampControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.leftContainer);
            this.Name = "MyStampControl";
            this.Size = new System.Drawing.Size(330, 800);
            this.leftContainer.ResumeLayout(false);
            this.stampSetupContainer.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.uploadIconPictrueBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.myStampIconPictrueBox)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel leftContainer;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Panel customControlContainer;
        private System.Windows.Forms.Panel stampSetupContainer;
        private System.Windows.Forms.PictureBox myStampIconPictrueBox;
        private System.Windows.Forms.Label myStampLabel;
        private System.Windows.Forms.PictureBox uploadIconPictrueBox;
        private System.Windows.Forms.Label topPanel5;
        private System.Windows.Forms.Label vlineLabeL;

    }
}
