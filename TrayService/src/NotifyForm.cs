/*
 * Main window of the tray program: a tray icon with a right-click menu, a row of tabs across the
 * top, and one content panel below that holds a single child control at a time. Both constructors
 * build the menu and tabs, put the login view (PinControl) in the panel, and store the form in a
 * static field so other controls can reach it through Instance. A close by the user only hides the
 * window to the tray, and only the Quit menu item lets it really close. ShowForm, the tray click
 * and the custom window messages handled in WndProc reload stamp data and switch the panel between
 * the stamp list and the login view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using BrimeTor.Token;
using BrimeTor.Util;

namespace TrayService
{
    public partial class NotifyForm : Form
    {
        /// <summary>
        /// Both constructors set this as their last step. Instance returns it, so it stays null
        /// until the first form has been built.
        /// </summary>
        private static NotifyForm _inst;

        /// <summary>
        /// One instance of each content control is created with the form and reused, so switching
        /// views swaps the same objects in and out of panelControl rather than building new ones.
        /// </summary>
        private StampControl m_StampFrom = new StampControl();
        private CertControl m_CertForm = new CertControl();
        private ServiceControl m_ServiceFrom = new ServiceControl();
        private AboutControl m_AboutForm = new AboutControl();
        private PinControl m_PinForm = new PinControl();

        /// <summary>
        /// Only Quit sets this. While it is false, FormClosing cancels a user close and hides the
        /// window to the tray instead.
        /// </summary>
        private bool m_bClose;

        /// <summary>
        /// Holds the last type passed to ShowChildControl that matched a case. GetStampFinish reads
        /// it to keep the login view up when no stamps arrived.
        /// </summary>
        private string m_currTabType = null;   //当前TAB类型

        /// <summary>
        /// Builds the form hidden and minimized. Unlike NotifyForm(bool), it can never open
        /// visible.
        /// </summary>
        public NotifyForm()
        {
            InitializeComponent();

            CreateMenu();

            LoadTab();

            AssistUtil.InitConfig();

            //默认显示
            ShowChildControl("login");

            WindowState = FormWindowState.Minimized;
            Hide();

            InitAppTitle();

            // Instance is set only at the end, so none of the steps above can reach this form
            // through Instance.
            _inst = this;
        }

        /// <summary>
        /// bShow 是否立即显示窗口
        /// </summary>
        /// <param name="bShow"></param>
        public NotifyForm(bool bShow)
        {
            InitializeComponent();

            CreateMenu();

            LoadTab();

            AssistUtil.InitConfig();

            ShowChildControl("login");

            InitAppTitle();

            _inst = this;

            // Program passes true when the first command-line argument is SHOW in any letter case.
            if (bShow)
            {
                WindowState = FormWindowState.Normal;
                Show();
            }
            else
            {
                WindowState = FormWindowState.Minimized;
                Hide();
            }
        }

        public static NotifyForm Instance
        {
            get { return _inst; }
        }

        //加载Tab导航栏
        private void LoadTab()
        {
            // An exception here is swallowed, so the form still opens even if not all tabs were
            // added.
            try
            {
                //标签，类型
                UserTab tabStamp = new UserTab("stamp");
                // Columns 0 to 3 get the four tabs, and the fifth, fixed 152-pixel column stays
                // empty.
                UserTab tabCert = new UserTab("cert");
                UserTab tabMessage = new UserTab("service");
                UserTab tabAbout = new UserTab("about");

                tableLayoutPanel1.Controls.Add(tabStamp, 0, 0);
                tableLayoutPanel1.Controls.Add(tabCert, 1, 0);
                tableLayoutPanel1.Controls.Add(tabMessage, 2, 0);
                tableLayoutPanel1.Controls.Add(tabAbout, 3, 0);

                // Stamp is the tab marked as selected at start, although the constructors then
                // show the login view in the panel.
                tabStamp.SelectOn();
            }
            catch
            {
            }
        }

        //获取应用标题
        private void InitAppTitle()
        {
            try
            {
                // Any failure is swallowed, so a title error never stops the form from being
                // built.
                AssistUtil.GetApptitle();
            }
            catch
            {
            }
        }

        /// <summary>
        /// The body is empty and base.OnActivated is not called, so Activated handlers on this form
        /// do not fire.
        /// </summary>
        protected override void OnActivated(EventArgs e)
        {
        }

        //构建系统托盘右键菜单
        private void CreateMenu()
        {
            try
            {
                // The array index sets the menu order. The first entry is the default item, which
                // Windows draws in bold.
                var menuArr = new MenuItem[5];
                var defaultMenu = new MenuItem("重启电子印章服务");
                defaultMenu.Click += Restart;
                defaultMenu.DefaultItem = true;
                menuArr[0] = defaultMenu;

                var openStampManager = new MenuItem("打开印章管理工具");
                openStampManager.Click += OpenStampManager;
                menuArr[1] = openStampManager;

                var logMenu = new MenuItem("提取日志");
                logMenu.Click += GetLog;
                menuArr[2] = logMenu;

                var fixMenu = new MenuItem("修复启动项");
                fixMenu.Click += FixAutoStart;
                menuArr[3] = fixMenu;

                var exitMenu = new MenuItem("退出");
                exitMenu.Click += Quit;
                menuArr[4] = exitMenu;

                var menu = new ContextMenu(menuArr);

                // Assigning the classic ContextMenu to notifyIcon1 is what makes a right-click on
                // the tray icon open these five items.
                notifyIcon1.ContextMenu = menu;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("CreateMenu", ex);
            }
        }

        //显示印章信息
        public void ShowStampInfo(List<OBVAVANStamp> list)
        {
            // Replaces whatever the panel shows with the stamp control and fills it with the given
            // list. It does not change m_currTabType or the tab highlight.
            AddControl(m_StampFrom);
            m_StampFrom.SetStampInfo(list);
        }

        /// <summary>
        /// Removes the control only if panelControl holds it right now, and otherwise does nothing.
        /// </summary>
        public void RemoveControl(UserControl control)
        {
            if (panelControl.Controls.Contains(control))
            {
                panelControl.Controls.Remove(control);
            }
        }

        public void AddControl(UserControl control)
        {
            // Clearing first keeps at most one child in the panel. Controls.Clear does not dispose
            // the removed control, which lets the cached m_ fields be added again later.
            panelControl.Controls.Clear();
            panelControl.Controls.Add(control);
        }

        //重置导航菜单
        public void ResetAllTab()
        {
            // Assumes every child of the tab row is a UserTab, which holds while the row contains
            // only the tabs that LoadTab added.
            foreach (UserControl con in tableLayoutPanel1.Controls)
            {
                var tab = con as UserTab;
                tab.SelectOff();
            }
        }

        //设置导航菜单
        public void FocusTab(string tabName)
        {
            // Looks the tab up by its control Name. A name that is not present does nothing, and
            // unlike ResetAllTab this does not deselect the other tabs.
            if (tableLayoutPanel1.Controls.ContainsKey(tabName))
            {
                var tab = tableLayoutPanel1.Controls[tabName] as UserTab;
                tab.SelectOn();
            }
        }

        //切换显示区内容
        public void ShowChildControl(string tabType)
        {
            // Each case puts its control in the panel, loads that control's data and records the
            // type. An unknown type leaves both the panel and m_currTabType unchanged.
            switch (tabType)
            {
                case "stamp":
                    AddControl(m_StampFrom);
                    m_StampFrom.SetStampInfo(AssistUtil.GetStampList());
                    m_currTabType = "stamp";
                    break;
                case "cert":
                    {
                        AddControl(m_CertForm);
                        m_CertForm.SetCertList(AssistUtil.GetCertList(false));
                        m_currTabType = "cert";
                        break;
                    }
                case "service":
                    {
                        AddControl(m_ServiceFrom);
                        m_ServiceFrom.Refresh();
                        m_currTabType = "service";
                        break;
                    }
                case "about":
                    {
                        m_AboutForm.InitVersion();
                        AddControl(m_AboutForm);
                        m_currTabType = "about";
                        break;
                    }
                case "login":
                    {
                        AddControl(m_PinForm);
                        m_currTabType = "login";
                        break;
                    }
            }
        }

        //重启服务
        private void Restart(object sender, EventArgs e)
        {
            // Reports only success or failure; the message gives no reason for a failure.
            bool b = AssistUtil.RestartService();

            if (b)
            {
                MessageBox.Show("重启成功");
            }
            else
            {
                MessageBox.Show("重启失败");
            }
        }

        //提取日志文件
        private void GetLog(object sender, EventArgs e)
        {
            try
            {
                // File.Copy leaves the original log in place, and overwrite set to true replaces a
                // file the user picked that already exists. A missing log or a failed copy is only
                // written to SystemLogger.
                string logPath = AssistUtil.GetLogPath();

                SaveFileDialog saveDlg = new SaveFileDialog();
                saveDlg.Title = "请选择文件另存为路径";
                saveDlg.DefaultExt = ".log";
                saveDlg.Filter = "log files (*.log)|*.log";
                saveDlg.FileName = "Stamp_log";
                if (saveDlg.ShowDialog(this) == DialogResult.OK)
                {
                    File.Copy(logPath, saveDlg.FileName, true);
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetLog", ex);
            }
        }

        //修复启动项
        private void FixAutoStart(object sender, EventArgs e)
        {
            bool b = AutoStartUtil.FixAutoStart();
            if (b)
            {
                MessageBox.Show("修复成功");
            }
            else
            {
                MessageBox.Show("修复失败");
            }
        }

        //退出系统
        private void Quit(object sender, EventArgs e)
        {
            // The flag must be set before Close raises FormClosing.
            m_bClose = true;
            Close();
        }

        /// <summary>
        /// 打开印章管理工具
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OpenStampManager(object sender, EventArgs e)
        {
            ShowForm();
        }

        /// <summary>
        /// 显示窗体
        /// </summary>
        public void ShowForm()
        {
            try
            {
                // Show alone does not restore the window after HideForm or a minimize, so
                // WindowState is also set back to Normal.
                TopLevel = true;
                ControlBox = true;

                Show();

                BringToFront();

                WindowState = FormWindowState.Normal;

                // If GetStampList returns an empty list, GetStampWorker and GetStampFinish are
                // handed to ThreadUtil.BeginThread, so the window appears without waiting for the
                // fetch. Their signatures are those of a BackgroundWorker's DoWork and
                // RunWorkerCompleted.
                List<OBVAVANStamp> listStamp = AssistUtil.GetStampList();
                if (listStamp.Count == 0)
                {
                    ThreadUtil.BeginThread(GetStampWorker, GetStampFinish, null);
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("ShowForm", ex);
            }
        }

        /// <summary>
        /// 隐藏窗体
        /// </summary>
        public void HideForm()
        {
            // Keeps the tray icon visible so the hidden window can be reopened by a left click or
            // from the menu.
            WindowState = FormWindowState.Minimized;
            notifyIcon1.Visible = true;
            Hide();
        }

        private void NotifyForm_Load(object sender, EventArgs e)
        {
        }

        //获取印章数据
        private void GetStampWorker(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Stores the stamp count in e.Result. An exception is logged here, so it never
                // reaches the completion handler as e.Error.
                AssistUtil.GetStampData("", "");

                List<OBVAVANStamp> list = AssistUtil.GetStampList();
                e.Result = list.Count;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetStampWorker", ex);
            }
        }

        //获取印章任务结束
        private void GetStampFinish(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Reads the list again. If there are stamps, it shows them. If there are none, it
                // shows the login view again only when login was the current view, so a user who
                // moved to another tab in the meantime stays there.
                var list = AssistUtil.GetStampList();
                int nCount = list.Count;

                if (nCount > 0)
                {
                    ShowStampInfo(list);
                }
                else
                {
                    //如果为登录界面，则继续显示登录界面
                    if (m_currTabType == "login")
                        ShowChildControl("login");
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetStampFinish", ex);
            }
        }

        private void NotifyForm_SizeChanged(object sender, EventArgs e)
        {
            // Minimizing hides the window completely. Because ShowInTaskbar is false, the tray
            // icon is then the only way back.
            if (WindowState == FormWindowState.Minimized)
            {
                notifyIcon1.Visible = true;
                Hide();
            }
        }

        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            // Only the left button opens the window, because the right button opens the context
            // menu.
            if (e.Button == MouseButtons.Left)
            {
                ShowForm();
            }
        }

        /// <summary>
        /// A close for any reason other than UserClosing, such as a Windows shutdown or
        /// Application.Exit, goes through even without Quit.
        /// </summary>
        private void NotifyForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user close that did not come from Quit becomes minimize-to-tray.
            if (!m_bClose && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                WindowState = FormWindowState.Minimized;
                // Calls the SizeChanged handler directly, so the hide happens here whether or not
                // setting WindowState raised SizeChanged.
                NotifyForm_SizeChanged(sender, e);
            }
        }

        //刷新印章数据
        private void RefreshStampData()
        {
            try
            {
                // Does the same fetch as GetStampWorker but on the calling thread, which is the UI
                // thread when WndProc calls it.
                AssistUtil.GetStampData("", "");

                List<OBVAVANStamp> list = AssistUtil.GetStampList();

                //如果获取到列表，显示印章列表，否则显示登录界面
                if (list.Count > 0)
                {
                    Instance.ShowChildControl("stamp");
                }
                else
                {
                    // With no stamps, the certificate data in AssistUtil and in the cert control
                    // is cleared before the login view is shown.
                    AssistUtil.ClearCertList();

                    //切换印章列表为登录界面
                    m_CertForm.ClearCertList();
                    Instance.ShowChildControl("login");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 窗口响应自定义消息
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            try
            {
                // Every message, handled or not, still goes on to base.WndProc. 5762 is also the
                // value Program passes to ThreadUtil.SendToProcess when a second copy starts. An
                // exception from a handler or from base.WndProc is swallowed.
                switch (m.Msg)
                {
                    case 5762:  //收到消息显示窗体
                        ShowForm();
                        break;
                    case 5778: //收到消息重新获取印章数据
                        RefreshStampData();
                        break;
                }
                base.WndProc(ref m);
            }
            catch
            {
            }
        }
    }
}
