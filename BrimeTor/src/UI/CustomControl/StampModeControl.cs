/*
 * Provides a WinForms toolbar control for choosing a stamping mode. Clicking the seal icon stamps
 * once, and a custom combo box drops down an owner-drawn list of modes. The constructor builds
 * that list once, picking the item text and a parallel list of icons from a user preference; the
 * draw handler pairs item i with icon i, so both lists must keep the same length and order.
 * Clicking an item sets the static UserInfo.SignMode and goes through one of two RoughStartPoint
 * overloads, which count the available stamps and then log in through AddSeal, open the stamp
 * selection form, or place the single stamp through AppendStamp. The hover handlers only swap
 * images and toggle a highlight frame.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BrimeTor.Util;
using BrimeTor.Token;
using BrimeTor.UI.PdfViewer;
using BrimeTor.UI.Dialog;


namespace BrimeTor.UI.CustomControl
{
    /// <summary>
    /// The control keeps no stamping state of its own: the chosen mode lives in the static
    /// UserInfo.SignMode, and stamps are placed through the shared PdfViewControl instance.
    /// </summary>
    public class StampModeControl : UserControl
    {
        #region 成员变量
        /// <summary>
        /// 用来参与下拉菜单的控件
        /// </summary>
        private ListBox m_SelectControl;

        /// <summary>
        /// 里面放的是印章展示中的印章图片
        /// </summary>
        private List<Image> imageMenu;


        #endregion

        #region 自动生成代码

        /// <summary>
        /// Designer container, released in Dispose when it is not null.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Combo box whose drop-down hosts m_SelectControl; InitFunctionType attaches the list, and
        /// the click handler hides it again after every click.
        /// </summary>
        private CustomComboBox.CustomComboBox cbbSignMode;
        /// <summary>
        /// Seal icon button. The designer names it picMarked, so its Click goes to picMarked_Click,
        /// which starts single stamping without opening the drop-down.
        /// </summary>
        private PictureBox picTuxing;
        /// <summary>
        /// One pixel wide, 50 pixels tall, light gray bar that serves as a divider at the left
        /// edge.
        /// </summary>
        private Label label1;
        /// <summary>
        /// Highlight frame, 64x42, hidden until the pointer enters. It is added last to Controls,
        /// so it sits underneath the icon and the combo box.
        /// </summary>
        private PictureBox picButton;

        #endregion

        #region Constructor
        public StampModeControl()
        {
            // InitializeComponent must run first, because InitFunctionType writes into picTuxing
            // and cbbSignMode.
            InitializeComponent();

            // Both lists must exist before InitFunctionType fills them, and imageMenu is indexed
            // in step with the list items.
            m_SelectControl = new ListBox();
            imageMenu = new List<Image>();
            //下拉印章类型
            this.InitFunctionType();
        }


        #endregion


        #region Private函数

        /// <summary>
        /// 初始化函数类型
        /// </summary>
        private void InitFunctionType()
        {
            // Any failure while building the list is logged, and DropDownControl then keeps the
            // null that the designer set.
            try
            {
                m_SelectControl.BorderStyle = BorderStyle.None;
                // Owner drawing hands every row to M_SelectControl_DrawItem, which draws the icon
                // beside the text.
                m_SelectControl.DrawMode = DrawMode.OwnerDrawVariable;
                m_SelectControl.Cursor = Cursors.Hand;
                //drawlistbox
                m_SelectControl.Size = new Size(200, 60);
                // Each row is 30 pixels tall; the draw handler sizes the icon and centres the text
                // from this height.
                m_SelectControl.ItemHeight = 30;
                m_SelectControl.Width = 200;
                m_SelectControl.DrawItem += new DrawItemEventHandler(M_SelectControl_DrawItem);
                m_SelectControl.MouseClick += new MouseEventHandler(M_SelectControl_MouseClick);
                // Moving the pointer selects the row under it, so a click acts on the hovered row.
                m_SelectControl.MouseMove += new MouseEventHandler(m_SelectControl_MouseMove);
                // The UserButton preference picks the item set: the exact text 多印章盖 gives the blue
                // icon set, and any other value, including null, gives the default set.
                if ("多印章盖" == AppPreferences.Instance.UserButton)
                {
                    InitFunctionIncludeMany();
                }
                else
                {
                    InitFunctionNormal();
                }


                // Replaces the designer's 1x1 ControlSize with 150x150 for the hosted list.
                this.cbbSignMode.DropDownControl = m_SelectControl;
                this.cbbSignMode.ControlSize = new Size(150, 150);
                ListBox pop = (ListBox)this.cbbSignMode.DropDownControl;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("功能列表错误", ex);
            }
        }

        /// <summary>
        /// 初始化印章展示中印章列表
        /// </summary>
        private void InitNormal()
        {
            // Fills the list in the same pattern of five labels and five images as the other two
            // initialisers, but its third item is 分区印 instead of 骑缝章模式.
            this.picTuxing.Image = global::BrimeTor.Properties.Resources.normalSeal_blue;
            m_SelectControl.Items.Add("单次模式");
            m_SelectControl.Items.Add("页面印章");
            m_SelectControl.Items.Add("分区印");
            m_SelectControl.Items.Add("多印章盖");
            m_SelectControl.Items.Add("退出印章");
            imageMenu.Add(global::BrimeTor.Properties.Resources.normalSeal_blue);
            imageMenu.Add(global::BrimeTor.Properties.Resources.pageSeal_blue);
            imageMenu.Add(global::BrimeTor.Properties.Resources.moreStamp_blue);
            imageMenu.Add(global::BrimeTor.Properties.Resources.moreStamp_blue);
            imageMenu.Add(global::BrimeTor.Properties.Resources.exitStamp_blue);
        }

        /// <summary>
        /// 初始化印章展示中印章列表
        /// </summary>
        private void InitFunctionIncludeMany()
        {
            // Uses the same five labels as InitFunctionNormal, but also switches the seal icon to
            // the blue image and uses blue icons in the menu.
            this.picTuxing.Image = global::BrimeTor.Properties.Resources.normalSeal_blue;
            m_SelectControl.Items.Add("单次模式");
            m_SelectControl.Items.Add("骑缝章模式");
            m_SelectControl.Items.Add("页面印章");
            m_SelectControl.Items.Add("多印章盖");
            m_SelectControl.Items.Add("退出印章");
            imageMenu.Add(global::BrimeTor.Properties.Resources.normalSeal_blue);
            imageMenu.Add(global::BrimeTor.Properties.Resources.pageSeal_blue);
            imageMenu.Add(global::BrimeTor.Properties.Resources.moreStamp_blue);
            imageMenu.Add(global::BrimeTor.Properties.Resources.moreStamp_blue);
            imageMenu.Add(global::BrimeTor.Properties.Resources.exitStamp_blue);
        }

        /// <summary>
        /// 初始化印章展示中印章列表
        /// </summary>
        private void InitFunctionNormal()
        {
            // These are the five labels in menu order. The five images below must be added in the
            // same order, because row i draws imageMenu[i].
            this.m_SelectControl.Items.Add("单次模式");
            this.m_SelectControl.Items.Add("骑缝章模式");
            this.m_SelectControl.Items.Add("页面印章");
            this.m_SelectControl.Items.Add("多印章盖");
            this.m_SelectControl.Items.Add("退出印章");

            this.imageMenu.Add(global::BrimeTor.Properties.Resources.normalSeal);
            this.imageMenu.Add(global::BrimeTor.Properties.Resources.perpageSeal);
            this.imageMenu.Add(global::BrimeTor.Properties.Resources.pageSeal);                
            this.imageMenu.Add(global::BrimeTor.Properties.Resources.moreStamp);
            this.imageMenu.Add(global::BrimeTor.Properties.Resources.exitStamp);
        }

        //下拉列表框中选项绘制
        private void M_SelectControl_DrawItem(Object sender, DrawItemEventArgs e)
        {
            // A negative index arrives when there is no item to draw, so nothing is painted.
            if (e.Index < 0)
            {
                return;
            }

            try
            {
                ListBox control = (ListBox)sender;

                e.DrawBackground();
                Object item = control.Items[e.Index];
                // Items that are not strings get null text and are drawn as background only.
                String itemString = (item is String) ? (String)item : null;
                // This throws if imageMenu has fewer entries than the list; the catch below logs
                // it, and the row keeps only its default background.
                Image itemImg = imageMenu[e.Index];
                // The selected row, which MouseMove keeps under the pointer, is filled dark gray;
                // other rows use the normal back colour.
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    Rectangle imgRect = new System.Drawing.Rectangle(
                    e.Bounds.X + 5 + e.Bounds.Height,
                    e.Bounds.Y + (e.Bounds.Height - this.Font.Height) / 2, control.Width + e.Bounds.Height,
                    e.Bounds.Height);
                    e.Graphics.FillRectangle(new SolidBrush(Color.DarkGray), e.Bounds);

                }
                else
                {
                    e.Graphics.FillRectangle(new SolidBrush(e.BackColor), e.Bounds);

                }


                if (!string.IsNullOrEmpty(itemString) && itemImg != null)
                {
                    // With ItemHeight 30, the icon is drawn 22x22 at the row's left edge, 2 pixels
                    // down. The text starts 35 pixels in (5 plus the row height) and is centred
                    // vertically; for example, a 12-pixel font gives a 9-pixel top offset.
                    e.Graphics.DrawImage(itemImg, e.Bounds.X, e.Bounds.Y + 2,
                        e.Bounds.Height - 8, e.Bounds.Height - 8);
                    e.Graphics.DrawString(itemString, this.Font, Brushes.Black, new RectangleF(
                        e.Bounds.X + 5 + e.Bounds.Height,
                        e.Bounds.Y + (e.Bounds.Height - this.Font.Height) / 2, control.Width + e.Bounds.Height,
                        e.Bounds.Height));

                }
                e.DrawFocusRectangle();
            }
            catch (Exception ex)
            {
                SystemLogger.Log("", ex);
            }

        }

        //点击选择签章模式
        private void M_SelectControl_MouseClick(Object sender, MouseEventArgs e)
        {
            try
            {
                ListBox control = (ListBox)sender;
                if (control.Items.Count <= 0)
                {
                    return;
                }

                // SelectedItem is the row that MouseMove last set. If the pointer was over no row,
                // it is null and no branch below matches.
                String operItem = control.SelectedItem as String;


                // The mode is reset first, so items that set no mode of their own, such as 多印章盖
                // and 退出印章, leave SignOnce in place.
                UserInfo.SignMode = UserInfo.SignModeEnum.SignOnce;
                if ("单次模式" == operItem)
                {
                    UserInfo.SignMode = UserInfo.SignModeEnum.SignOnce;
                    RoughStartPoint(false, "单次模式");
                }
                else if ("骑缝章模式" == operItem)
                {
                    UserInfo.SignMode = UserInfo.SignModeEnum.SignMany;
                    RoughStartPoint(false, "骑缝章");
                }
                else if ("页面印章" == operItem)
                {
                    UserInfo.SignMode = UserInfo.SignModeEnum.SignPageSeal;
                    RoughStartPoint(false, "页面章");
                }
                else if ("多印章盖" == operItem)
                {
                    // Passing goPerPage as true opens the stamp selection form without a mode
                    // whenever a certificate and stamps are present.
                    RoughStartPoint(true, "单次模式");
                }
                else if ("开启持久印模式" == operItem)
                {
                    CreateAreaSign();
                }
                else if ("分区印" == operItem)
                {

                    UserInfo.SignMode = UserInfo.SignModeEnum.SignMany;
                    // This uses the other overload, which skips the file and certificate checks
                    // and counts only non-local stamps.
                    RoughStartPoint(operItem, true);

                }
                else if ("退出印章" == operItem)
                {
                    DialogResult dr = MessageBox.Show("是否退出插入印章模式？", "提示",
                        MessageBoxButtons.OKCancel, MessageBoxIcon.Question);

                    if (dr == DialogResult.OK)
                    {
                        // On confirmation, StampReader.Clear is called and the viewer cursor is
                        // set back to the hand.
                        StampReader.Clear(true);
                        PdfViewControl.Instance.Cursor = Cursors.Hand;
                    }
                }

                // Focus returns to the book container after every branch that completes without
                // throwing.
                BookContainer.Instance.Focus();
            }
            catch (Exception ex)
            {
                SystemLogger.Log("命令执行失败", ex);
            }
            finally
            {
                // The drop-down closes even when a branch throws.
                cbbSignMode.HideDropDown();
            }
        }


        private void CreateAreaSign()
        {
            // A false result from ThreadUtil.SendToProcess is reported to the user, and nothing
            // else happens here.
            bool result = ThreadUtil.SendToProcess(5762);
            if (!result)
            {
                MessageBox.Show("印章设计器启动失败，请重新启动内容盖章应用");
            }
        }

        private void m_SelectControl_MouseMove(Object sender, MouseEventArgs e)
        {
            if (m_SelectControl.Items.Count <= 0)
            {
                return;
            }

            // IndexFromPoint returns ListBox.NoMatches (-1) over empty space, which clears the
            // selection.
            m_SelectControl.SelectedIndex = m_SelectControl.IndexFromPoint(e.Location);
        }

        /// <summary>
        /// 单次印章
        /// </summary>
        private void picMarked_Click(object sender, EventArgs e)
        {
            // Follows the same path as the 单次模式 menu item.
            UserInfo.SignMode = UserInfo.SignModeEnum.SignOnce;
            RoughStartPoint(false, "单次模式");
        }

        /// <summary>
        /// 根据已获取的印章数量选择盖章方式
        /// </summary>
        /// <param name="goPerPage">是否直接打开印章选择窗口</param>
        /// <param name="otherMode">传给印章选择窗口的模式</param>
        private void RoughStartPoint(bool goPerPage, string otherMode)
        {
            try
            {
                // With no open file, this stops with a prompt before any stamps are read.
                if (String.IsNullOrEmpty(UserInfo.FilePath))
                {
                    MessageBox.Show("请选择文件");
                    return;
                }

                string stampType = AppPreferences.Instance.StampType;
                List<OBVAVANStamp> StampArraySUPER = StampReader.GetStamps(stampType, false);
                //盖印
                int nSUPERSeals = StampArraySUPER.Count;
                // With no certificate or no stamps of the configured type, the user is sent to log
                // in instead of stamping.
                if ((UserInfo.cert == null) || (nSUPERSeals == 0))
                {
                    //获取印章失败，可能没有获取到印章
                    //或者证书登录失败
                    AddSeal();
                }
                else
                {
                    //加载盖章位置
                    if (goPerPage)
                    {
                        GoMyStampForm();
                    }
                    else
                    {
                        // Several stamps need a choice in the form, while exactly one is placed
                        // directly. For example, one stamp leads to AppendStamp, and three lead to
                        // GoMyStampForm(otherMode).
                        if (nSUPERSeals > 1)
                        {
                            GoMyStampForm(otherMode);
                        }
                        else
                        {
                            AppendStamp();
                        }
                    }

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// 筛选出非本地印章后选择盖章方式
        /// </summary>
        /// <param name="otherMode">传给印章选择窗口的模式</param>
        /// <param name="goPerPage">是否直接打开印章选择窗口</param>
        private void RoughStartPoint(string otherMode, bool goPerPage)
        {
            try
            {
                string stampType = AppPreferences.Instance.StampType;
                List<OBVAVANStamp> StampArraySUPER = StampReader.GetStamps(stampType, false);
                
                List<OBVAVANStamp> tempSeals = new List<OBVAVANStamp>();
                // Keeps each stamp whose Source is anything other than 本地印章.
                foreach (OBVAVANStamp k in StampArraySUPER)
                {
                    if (k.Source != "本地印章")
                    {
                        tempSeals.Add(k);
                    }
                }
                // The total adds the filtered count to the full count; for example, two stamps
                // with one non-local give 3. Any non-local stamp makes the total at least 2, so
                // when goPerPage is false this path opens the form rather than calling
                // AppendStamp.
                int nSUPERSeals = StampArraySUPER.Count + tempSeals.Count;

                // Only non-local stamps count here, so a list of purely local stamps goes to
                // login.
                if ((tempSeals.Count == 0))
                {
                    //获取印章失败，可能没有获取到印章
                    //或者证书登录失败
                    AddSeal();
                }
                else
                {
                    if (goPerPage)
                    {
                        GoMyStampForm();
                    }
                    else
                    {
                        if (nSUPERSeals > 1)
                        {
                            GoMyStampForm(otherMode);
                        }
                        else
                        {
                            AppendStamp();
                        }
                    }

                }
            }
            catch
            {
            }

        }

        private void GoMyStampForm()
        {
            try
            {
                string stampType = AppPreferences.Instance.StampType;
                MyStampForm msForm = new MyStampForm(stampType);
                // TopMost keeps the modal form above the main window while ShowDialog blocks.
                msForm.TopMost = true;
                msForm.ShowDialog();
            }
            catch
            {
            }
        }

        private void GoMyStampForm(string otherMode)
        {
            try
            {
                string stampType = AppPreferences.Instance.StampType;
                MyStampForm msForm = new MyStampForm(stampType, otherMode);
                // For 分区印, ShowManySealOnly is called on the form before ShowDialog.
                if (otherMode.Equals("分区印"))
                {
                    msForm.ShowManySealOnly();
                }
                msForm.TopMost = true;
                msForm.ShowDialog();
            }
            catch
            {
            }

        }

        private void AppendStamp()
        {
            // An empty original file name means no document is loaded, so nothing is stamped.
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                return;
            }

            try
            {
                TokenInfo objValue1 = StampReader.GetTokenInfo();
                // The token is stored on PdfViewControl.CurrentTokenInfo before the stamp is
                // appended.
                PdfViewControl.CurrentTokenInfo = objValue1;

                string stampType = AppPreferences.Instance.StampType;
                List<OBVAVANStamp> StampArraySUPER = StampReader.GetStamps(stampType, false);
                // Takes the first stamp of the configured type; an empty list throws here, and the
                // general catch logs it.
                OBVAVANStamp objValue2 = StampArraySUPER[0];

                PdfViewControl.Instance.AppendStamp(objValue1, objValue2);

                BookContainer.Instance.Focus();
            }
            catch (LocalException ex)
            {
                SystemLogger.Log("", ex);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("", ex);
            }
        }

        /// <summary>
        /// 盖章前登录证书
        /// </summary>
        private void AddSeal()
        {
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                MessageBox.Show("请选择文件");
                return;
            }

            try
            {
                // The configured stamp type picks the login route.
                string sealMode = AppPreferences.Instance.StampType;

                if (sealMode == "智能锁")
                {
                    ScanLoginForm frmAdd = new ScanLoginForm("智能锁");
                    frmAdd.ShowDialog();
                }
                else if (sealMode == "云印章")
                {
                    CloudLoginForm frmAdd = new CloudLoginForm();
                    frmAdd.ShowDialog();
                }
                else if (sealMode == "个人本地印章")
                {
                    List<OBVAVANStamp> StampArraySUPER = StampReader.GetStamps(sealMode, false);
                    // When no personal local stamps exist, TrustWebPdfUtil.GetYSTStamp is called
                    // first; the selection form opens in both cases.
                    if (StampArraySUPER.Count == 0)
                    {
                        TrustWebPdfUtil.GetYSTStamp();

                        GoMyStampForm();
                    }
                    else
                    {
                        GoMyStampForm();
                    }
                }
                else
                {
                    StampLogin frmAdd = new StampLogin();
                    DialogResult diaResutl = frmAdd.ShowDialog();

                    // Only a confirmed login reloads stamps and places the first one.
                    if(diaResutl == DialogResult.OK)
                    {
                        TipsBox2.Instance.ShowTipCenter("正在登录...");
                        // Reloads stamps with an empty type and a true flag; AppendStamp then
                        // reads them again by the configured type.
                        StampReader.GetStamps("", true);
                        AppendStamp();
                    }
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("", ex);
            }
            finally
            {
                // HideTip runs on every exit, including routes that never showed the tip.
                TipsBox2.Instance.HideTip();
            }
        }

        #endregion

        #region 鼠标移动事件

        private void Image_MouseEnter(object sender, EventArgs e)
        {
            // Hovering gives the icon the button_Over background and shows the frame;
            // Image_MouseLeave undoes both.
            this.picTuxing.BackgroundImage = global::BrimeTor.Properties.Resources.button_Over;
            this.picButton.Visible = true;
        }

        private void Image_MouseLeave(object sender, EventArgs e)
        {
            this.picTuxing.BackgroundImage = null;
            this.picButton.Visible = false;
        }

        private void Image_MouseDown(object sender, MouseEventArgs e)
        {
            // Pressing switches the background to button_On. Only MouseLeave clears it, so it
            // stays until the pointer leaves.
            this.picTuxing.BackgroundImage = global::BrimeTor.Properties.Resources.button_On;
        }

        /// <summary>
        /// 增加这对代码,因StampModeControl控件在SealToolBar里的覆盖问题
        /// </summary>
        private void StampModeControl_MouseEnter(object sender, EventArgs e)
        {
            // Entering a child control raises MouseLeave on this control, so each child's enter
            // handler shows the frame again.
            this.picButton.Visible = true;
        }

        /// <summary>
        /// 增加这对代码,因StampModeControl控件在SealToolBar里的覆盖问题
        /// </summary>
        private void StampModeControl_MouseLeave(object sender, EventArgs e)
        {
            this.picButton.Visible = false;
        }

        /// <summary>
        /// 增加这对代码,因StampModeControl控件在SealToolBar里的覆盖问题
        /// </summary>
        private void cbbSignMode_MouseEnter(object sender, EventArgs e)
        {
            this.picButton.Visible = true;
        }

        /// <summary>
        /// 增加这对代码,因StampModeControl控件在SealToolBar里的覆盖问题
        /// </summary>
        private void cbbSignMode_MouseLeave(object sender, EventArgs e)
        {
            this.picButton.Visible = false;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, and base.Dispose
            // always runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 组件设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {

            this.label1 = new System.Windows.Forms.Label();
            this.cbbSignMode = new CustomComboBox.CustomComboBox();
            this.picTuxing = new System.Windows.Forms.PictureBox();
            this.picButton = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picTuxing)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picButton)).BeginInit();
            this.SuspendLayout();

            this.label1.BackColor = System.Drawing.Color.LightGray;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(1, 50);
            this.label1.TabIndex = 33;

            // 
            // cbbSignMode
            // 
            this.cbbSignMode.AllowResizeDropDown = false;
            this.cbbSignMode.BackColor = System.Drawing.SystemColors.ControlDark;
            this.cbbSignMode.ControlSize = new System.Drawing.Size(1, 1);
            this.cbbSignMode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cbbSignMode.DropDownControl = null;
            this.cbbSignMode.DropDownSizeMode = CustomComboBox.CustomComboBox.SizeMode.UseControlSize;
            this.cbbSignMode.DropSize = new System.Drawing.Size(121, 106);
            this.cbbSignMode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbbSignMode.FormattingEnabled = true;
            this.cbbSignMode.Location = new System.Drawing.Point(17, 15);
            this.cbbSignMode.Margin = new System.Windows.Forms.Padding(1);
            this.cbbSignMode.Name = "cbbSignMode";
            this.cbbSignMode.Size = new System.Drawing.Size(52, 26);
            this.cbbSignMode.TabIndex = 0;
            this.cbbSignMode.MouseEnter += new System.EventHandler(this.cbbSignMode_MouseEnter);
            this.cbbSignMode.MouseLeave += new System.EventHandler(this.cbbSignMode_MouseLeave);

            // 
            // picTuxing
            // 
            this.picTuxing.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.picTuxing.Image = global::BrimeTor.Properties.Resources.normalSeal;
            this.picTuxing.Location = new System.Drawing.Point(17, 12);
            this.picTuxing.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.picTuxing.Name = "picMarked";
            this.picTuxing.Size = new System.Drawing.Size(33, 31);
            this.picTuxing.SizeMode = PictureBoxSizeMode.CenterImage;
            this.picTuxing.TabIndex = 1;
            this.picTuxing.TabStop = false;
            this.picTuxing.Click += new System.EventHandler(this.picMarked_Click);
            this.picTuxing.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Image_MouseDown);
            this.picTuxing.MouseEnter += new System.EventHandler(this.Image_MouseEnter);
            this.picTuxing.MouseLeave += new System.EventHandler(this.Image_MouseLeave);
            // 
            // picButton
            // 
            this.picButton.Image = global::BrimeTor.Properties.Resources.button_Over;
            this.picButton.Location = new System.Drawing.Point(13, 8);
            this.picButton.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.picButton.Name = "picButton";
            this.picButton.Size = new System.Drawing.Size(64, 42);
            this.picButton.SizeMode = PictureBoxSizeMode.StretchImage;
            this.picButton.TabIndex = 34;
            this.picButton.TabStop = false;
            this.picButton.Visible = false;
            // 
            // StampModeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.picTuxing);
            this.Controls.Add(this.cbbSignMode);
            this.Controls.Add(this.picButton);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "StampModeControl";
            this.Size = new System.Drawing.Size(80, 62);
            this.MouseEnter += new System.EventHandler(this.StampModeControl_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.StampModeControl_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.picTuxing)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picButton)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

    }
}
