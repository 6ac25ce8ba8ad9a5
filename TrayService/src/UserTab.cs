/*
 * Each instance is one selectable tab in the tray window, and the type string set by Init drives
 * every switch that picks its label text and icon. A click on the tab, its label or its icon goes
 * through UserTab_MouseClick. That asks NotifyForm to clear all tabs, selects this one, and then
 * has CallBackNotifyForm choose which child view NotifyForm shows. A type none of the switches
 * match keeps the designer's label and icon.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrimeTor.Token;
using System.Security.Cryptography.X509Certificates;

namespace TrayService
{
    public partial class UserTab : UserControl
    {
        /// <summary>
        /// 类型
        /// </summary>
        private string _tabType;

        /// <summary>
        /// With this constructor _tabType stays null until Init is called, so every switch matches
        /// nothing and the designer defaults remain.
        /// </summary>
        public UserTab()
        {
            InitializeComponent();
        }

        public UserTab(string type)
        {
            this.InitializeComponent();
            this.Init(type);
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="type"></param>
        public void Init(string type)
        {
            // Init leaves the tab unselected, with the underline hidden and the off icon shown.
            this.lineRed.Visible = false;
            this._tabType = type;
            this.Name = type;

            this.SetTabName();
            this.SetTabIcon_off();
        }

        /// <summary>
        /// 按选项卡名称，初始化界面
        /// </summary>
        private void SetTabName()
        {
            // No case here handles "login", so a login tab keeps the designer's label text.
            switch (this._tabType)
            {
                case "stamp":
                    this.textName.Text = "印章管理";
                    break;
                case "cert":
                    this.textName.Text = "证书信息";
                    break;
                case "service":
                    this.textName.Text = "服务设置";
                    break;
                case "about":
                    this.textName.Text = "关于";
                    break;
            }
        }

        /// <summary>
        /// 按选项卡名称，初始化界面
        /// </summary>
        private void SetTabIcon_off()
        {
            switch (this._tabType)
            {
                case "stamp":
                // "login" shares the stamp images, so a login tab looks like the stamp tab.
                case "login":
                    this.picIcon.Image = global::TrayService.Properties.Resources.stamp_off;
                    break;
                case "cert":
                    this.picIcon.Image = global::TrayService.Properties.Resources.cert_off;
                    break;
                case "service":
                    this.picIcon.Image = global::TrayService.Properties.Resources.service_off;
                    break;
                case "about":
                    this.picIcon.Image = global::TrayService.Properties.Resources.about_off;
                    break;
            }
        }

        /// <summary>
        /// 选中是显示的图标
        /// </summary>
        private void SetTabIcon_on()
        {
            switch (this._tabType)
            {
                case "stamp":
                case "login":
                    this.picIcon.Image = global::TrayService.Properties.Resources.stamp_on;
                    break;
                case "cert":
                    this.picIcon.Image = global::TrayService.Properties.Resources.cert_on;
                    break;
                case "service":
                    this.picIcon.Image = global::TrayService.Properties.Resources.service_on;
                    break;
                case "about":
                    this.picIcon.Image = global::TrayService.Properties.Resources.about_on;
                    break;
            }
        }

        /// <summary>
        /// 回调界面 
        /// </summary>
        public void CallBackNotifyForm()
        {
            // 印章管理页面
            List<OBVAVANStamp> stampTokenList = AssistUtil.GetStampList();
            // The stamp list is fetched on every tab's click. Only the stamp tab reacts to a null
            // or empty list, showing the "login" view and returning; other tabs go on as usual.
            if (stampTokenList == null || stampTokenList.Count == 0)
            {
                if (this._tabType == "stamp")
                {
                    NotifyForm.Instance.ShowChildControl("login");
                    return;
                }
            }

            //证书页面
            if (_tabType == "cert")
            {
                // Passing false comes first. If it gives no certificates, the call is repeated
                // with true. That second call's return value is not used, and the cert view is
                // shown either way.
                List<X509Certificate2> certList = AssistUtil.GetCertList(false);
                if (certList == null || certList.Count == 0)
                {
                    AssistUtil.GetCertList(true);
                }
            }
            // Every path reaches this line except the stamp tab with no stamps.
            NotifyForm.Instance.ShowChildControl(_tabType);
        }

        /// <summary>
        /// 选中状态
        /// </summary>
        public void SelectOn()
        {
            this.lineRed.Visible = true;
            // SelectOff reverses each of these three steps, turning the underline, the text colour
            // and the icon back.
            this.textName.ForeColor = ColorTranslator.FromHtml("#F95239");
            this.SetTabIcon_on();
        }

        /// <summary>
        /// 未选中状态
        /// </summary>
        public void SelectOff()
        {
            this.lineRed.Visible = false;
            this.textName.ForeColor = ColorTranslator.FromHtml("#000000");
            this.SetTabIcon_off();
        }

        private void UserTab_Paint(object sender, PaintEventArgs e)
        {
            // Sizes are reset on every paint, so any layout change to these children is undone at
            // the next repaint. The label height here is 24, while the designer uses 27.
            this.picIcon.Size = new Size(20, 20);
            this.textName.Size = new Size(72, 24);

            // Draws a 1-pixel solid border in the same grey on all four sides of the client area.
            ControlPaint.DrawBorder(
               e.Graphics,
               this.ClientRectangle,
               Color.FromArgb(255, 232, 231, 231),
               1,
               ButtonBorderStyle.Solid,
               Color.FromArgb(255, 232, 231, 231),
               1,
               ButtonBorderStyle.Solid,
               Color.FromArgb(255, 232, 231, 231),
               1,
               ButtonBorderStyle.Solid,
               Color.FromArgb(255, 232, 231, 231),
               1,
               ButtonBorderStyle.Solid
           );
        }

        /// <summary>
        /// 去除选中状态，点击状态选中
        /// 回调form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserTab_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // All tabs are reset before SelectOn, so this tab ends up as the only one
                // selected. Exceptions are logged and not rethrown. If CallBackNotifyForm throws,
                // the tab stays highlighted without the view changing.
                NotifyForm.Instance.ResetAllTab();
                this.SelectOn();
                this.CallBackNotifyForm();
            }
            catch (Exception ex)
            {
                SystemLogger.Log("UserTab_MouseClick", ex);
            }

        }

        /// <summary>
        /// 去除选中状态，点击状态选中
        /// 回调form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void textName_MouseClick(object sender, MouseEventArgs e)
        {
            // A click on a child control does not raise the parent's MouseClick, so it is
            // forwarded here. The event arguments still hold coordinates relative to the child.
            this.UserTab_MouseClick(this, e);
        }

        /// <summary>
        /// 去除选中状态，点击状态选中
        /// 回调form
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picIcon_MouseClick(object sender, MouseEventArgs e)
        {
            // Forwarded the same way as label clicks, so clicking the icon selects the tab.
            this.UserTab_MouseClick(this, e);
        }
    }
}
