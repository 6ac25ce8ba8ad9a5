/*
 * Implements the toolbar control for the document viewer, on top of the layout built in
 * InitializeComponent. The constructor adds a title tab in the table's last free column and hides
 * the watermark and QR-code buttons according to AppPreferences. Each button acts on MouseDown and
 * forwards to the shared singletons PdfViewControl, BookView and BookContainer, or opens a modal
 * dialog. Most of these actions first check PdfViewControl.Instance.M_OriginalFileName to see
 * whether a document is open. The IButtonControl members let other code show or hide the title
 * tab, push the signature check result into its stamp icon, and show or hide toolbar cells by
 * position. MouseEnter and MouseLeave handlers swap a hover background image in and out.
 */
using System;
using System.Windows.Forms;

using BrimeTor.Util;
using BrimeTor.UI.CustomControl;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;

namespace BrimeTor.UI
{
    /// <summary>
    /// 工具栏
    /// </summary>
    public partial class normalButton : UserControl,IButtonControl
    {
        

        /// <summary>
        /// Builds the toolbar from the designer layout. The title tab is not created by
        /// InitializeComponent, so it is created here and kept hidden until a document title
        /// arrives.
        /// </summary>
        public normalButton()
        {
            // This must run first, because it creates tableLayoutPanelMain and the buttons that
            // the next lines use.
            InitializeComponent();

            tabTitleControl = new TabTitleControl();

            // Hides buttons from preference values while they are still only set up, before the
            // control is shown.
            SetButtonVisible();

            // The designer sets 11 columns but fills only columns 0 to 9, so the tab goes into the
            // free column 10. It becomes the 11th entry in the table's Controls, which matters for
            // SetButtonVisible(int, bool).
            tableLayoutPanelMain.Controls.Add(tabTitleControl, 10, 0);

            
            // The tab starts with no stamp status and as the current file, and stays hidden until
            // AddPdfTitle is called.
            tabTitleControl.SetStampState(TabTitleControl.StampState.none);
            tabTitleControl.SetFileState(TabTitleControl.ActiveState.current);
            tabTitleControl.Visible = false;
        }

        /// <summary>
        /// 根据需要，设置某些功能按钮不可用
        /// </summary>
        private void SetButtonVisible()
        {
            // Contains is a substring test, so any VerifyMode text that includes this marker hides
            // both mark buttons. The three checks are independent: a button is hidden if any one
            // of them matches, and none of them ever shows a button again.
            if (AppPreferences.Instance.VerifyMode.Contains("Imported_Client"))//特定验证模式下关闭水印和添加二维码
            {
                btnWaterMask.Visible = false;
                btnQRCode.Visible = false;
            }
            // The literal "暂无" is treated as "no watermark text configured". Only the button is
            // hidden; panelMark keeps its place in the table.
            if (AppPreferences.Instance.WaterMaskText == "暂无")
                btnWaterMask.Visible = false;
            if (AppPreferences.Instance.QRCodeText == "暂无")
                btnQRCode.Visible = false;
        }

        #region IButtonControl 接口

        /// <summary>
        /// 添加一个FileTitle
        /// </summary>
        /// <param name="fileTitle"></param>
        public void AddPdfTitle(string fileTitle)
        {
            // Only one title tab exists, so a new title overwrites the previous one rather than
            // adding a second tab.
            tabTitleControl.SetTitle(fileTitle);
            tabTitleControl.Visible = true;
        }

        /// <summary>
        /// 移除一个fileTitle
        /// </summary>
        /// <param name="title"></param>
        public void RemovePdfTitle(string title)
        {
            // Hides the single tab. The title argument is not compared with anything.
            tabTitleControl.Visible = false;
        }

        /// <summary>
        /// 打开文件
        /// </summary>
        public void OpenFile()
        {
            // The mask is hidden before the file dialog opens. After the dialog, focus is moved to
            // the book container so that keyboard input goes to the page view and not to the
            // toolbar button.
            BookContainer.Instance.SetMaskVisible(false);
            PdfViewControl.Instance.SelectAndOpenFile();
            BookContainer.Instance.Focus();
        }
        /// <summary>
        /// 关闭文件
        /// </summary>
        public void CloseFile()
        {
            // The viewer closes the file first, then the tab is hidden. This leaves the toolbar
            // with no visible title, the same as at startup.
            PdfViewControl.Instance.CloseFile();
            tabTitleControl.Visible = false;
        }

        /// <summary>
        /// 修改一个文件名
        /// </summary>
        /// <param name="oldTitle"></param>
        /// <param name="newTitle"></param>
        public void ReAddPdfTitle(string oldTitle, string newTitle)
        {
        }

        /// <summary>
        /// 刷新验证印章按钮的验证状态
        /// </summary>
        /// <param name="title"></param>
        public void RefreshVerifyState(string title)
        {
            // The stamp state is read from the shared VerifySign.VerifyResult, not from the title
            // passed in.
            TabTitleControl.StampState resultState = GetResultState();
            tabTitleControl.SetStampState(resultState);

        }
        /// <summary>
        /// 根据签章验证结果获取对应的印章状态
        /// </summary>     
        /// <returns></returns>
        private TabTitleControl.StampState GetResultState()
        {
            // Starts at none, so that both the default branch and the catch block return "no stamp
            // status".
            TabTitleControl.StampState type = TabTitleControl.StampState.none;
            try
            {
                // Maps the four known results one to one: None→none, Modified→invalid,
                // Success→valid, Warn→warning. Any other value leaves none.
                switch (VerifySign.VerifyResult)
                {
                    case VerifyResultModel.None:
                        type = TabTitleControl.StampState.none;
                        break;
                    case VerifyResultModel.Modified:
                        type = TabTitleControl.StampState.invalid;
                        break;
                    case VerifyResultModel.Success:
                        type = TabTitleControl.StampState.valid;
                        break;
                    case VerifyResultModel.Warn:
                        type = TabTitleControl.StampState.warning;
                        break;
                    default:
                        break;
                }
                return type;
            }
            catch
            {
                // If reading VerifySign.VerifyResult throws, the caller gets none instead of an
                // exception.
                return type;
            }
        }

        /// <summary>
        /// 设置某个按钮是否可视
        /// </summary>
        /// <param name="index">按照从左往右顺序，数值从1开始</param>
        /// <param name="visible"></param>
        public void SetButtonVisible(int index,bool visible)
        {
            // Index is 1-based over tableLayoutPanelMain.Controls in the order they were added: 1
            // = panelOpen, 4 = panelJumpPage, 10 = panelMark, 11 = the title tab from the
            // constructor. Hiding a whole panel hides every control inside it. An index of 0 or
            // above 11 throws ArgumentOutOfRangeException from the collection indexer.
            tableLayoutPanelMain.Controls[index-1].Visible = visible;
        }



        #endregion

        /// <summary>
        /// 打开文档按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpen_MouseDown(object sender, MouseEventArgs e)
        {
            // Every toolbar action is wired to MouseDown rather than Click, and MouseEventArgs is
            // never checked. So pressing any mouse button, including the right one, starts the
            // action.
            OpenFile();
        }
        /// <summary>
        /// 保存文档按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_MouseDown(object sender, MouseEventArgs e)
        {
            // The empty file name is how the code tells that no document is open, so saving shows
            // a message and stops there.
            if (PdfViewControl.Instance.M_OriginalFileName == string.Empty)
            {
                MessageBox.Show("暂无打开的文件");
                return;
            }
            // Always goes through the save-as dialog, even when a document with a name is open.
            PdfViewControl.Instance.SelectAndSaveAsFile();
        }
        /// <summary>
        /// 打印文档按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrint_MouseDown(object sender, MouseEventArgs e)
        {
            if (PdfViewControl.Instance.M_OriginalFileName == string.Empty)
            {
                MessageBox.Show("暂无打开的文件");
                return;
            }
            // A new PagePrint is created each time the button is pressed and shows its own print
            // window.
            PagePrint pagePrint = new PagePrint();
            pagePrint.ShowPrintWin();
        }
        /// <summary>
        /// 向右旋转按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRotateRight_MouseDown(object sender, MouseEventArgs e)
        {
            // With no document open, rotation is ignored without any message.
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                return;
            }
            // Adds 90° and wraps: 0→90→180→270→0. BookView then redraws from the shared
            // MainForm.RotaDegree.
            MainForm.RotaDegree = ((MainForm.RotaDegree + 90) % 360);
            BookView.Instance.Rotation();
        }
        /// <summary>
        /// 向左旋转按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRotateLeft_MouseDown(object sender, MouseEventArgs e)
        {
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                return;
            }
            // In C#, % keeps the sign of the left operand, so from 0 this gives -90, then -180,
            // -270, 0. The stored angle can be negative, and BookView.Rotation reads it as it is.
            MainForm.RotaDegree = ((MainForm.RotaDegree - 90) % 360);
            BookView.Instance.Rotation();
        }

        /// <summary>
        /// 光标按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnArrow_MouseDown(object sender, MouseEventArgs e)
        {
            // Switches the viewer to the arrow tool. No document check is made here.
            PdfViewControl.Instance.SetArrow();
        }
        /// <summary>
        /// 手型按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHand_MouseDown(object sender, MouseEventArgs e)
        {
            // Switches the viewer to the hand tool, again without a document check.
            PdfViewControl.Instance.SetHand();
        }

        /// <summary>
        /// 页面适应按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFitPage_MouseDown(object sender, MouseEventArgs e)
        {
            // Fit-to-page works with or without an open document, since no check is made here.
            PdfViewControl.Instance.FitToPage();
        }
        /// <summary>
        /// 高清视图按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFitScreen_MouseDown(object sender, MouseEventArgs e)
        {
            // Fit-to-screen also skips the document check.
            PdfViewControl.Instance.FitToScreen();
        }


        #region    改变控件经过时的颜色
        /// <summary>
        /// 打开文档按钮经过时改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpen_MouseEnter(object sender, EventArgs e)
        {
            // The designer sets the flat mouse-over and mouse-down colours to Transparent, so this
            // centred image is the only hover effect. MouseLeave clears it to null.
            btnOpen.BackgroundImage = Properties.Resources.button_Over;
        }
        /// <summary>
        /// 打开文档离开改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOpen_MouseLeave(object sender, EventArgs e)
        {
            // Clearing to null restores the plain look, because no other background image is ever
            // assigned.
            btnOpen.BackgroundImage = null;
        }
        /// <summary>
        /// 保存文档按钮经过时改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_MouseEnter(object sender, EventArgs e)
        {
            btnSave.BackgroundImage = Properties.Resources.button_Over;
        }
        /// <summary>
        /// 保存文档离开改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_MouseLeave(object sender, EventArgs e)
        {
            btnSave.BackgroundImage = null;
        }
        /// <summary>
        /// 打印文档按钮经过时改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrint_MouseEnter(object sender, EventArgs e)
        {
            btnPrint.BackgroundImage = Properties.Resources.button_Over;
        }
        /// <summary>
        /// 打印文档离开改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrint_MouseLeave(object sender, EventArgs e)
        {
            btnPrint.BackgroundImage = null;
        }
        /// <summary>
        /// 向右旋转按钮经过时改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRotateRight_MouseEnter(object sender, EventArgs e)
        {
            btnRotateRight.BackgroundImage = Properties.Resources.button_Over;
        }
        /// <summary>
        /// 向右旋转离开改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRotateRight_MouseLeave(object sender, EventArgs e)
        {
            btnRotateRight.BackgroundImage = null;
        }
        /// <summary>
        /// 向左旋转按钮经过时改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRotateLeft_MouseEnter(object sender, EventArgs e)
        {
            // Both rotate buttons use the same hover image as the rest of the toolbar.
            btnRotateLeft.BackgroundImage = Properties.Resources.button_Over;

        }
        /// <summary>
        /// 向左旋转离开改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRotateLeft_MouseLeave(object sender, EventArgs e)
        {
            btnRotateLeft.BackgroundImage = null;
        }
        /// <summary>
        /// 光标按钮经过时改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnArrow_MouseEnter(object sender, EventArgs e)
        {
            btnArrow.BackgroundImage = Properties.Resources.button_Over;
        }
        /// <summary>
        /// 光标按钮离开改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnArrow_MouseLeave(object sender, EventArgs e)
        {
            btnArrow.BackgroundImage = null;
        }
        /// <summary>
        /// 手型按钮经过时改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHand_MouseEnter(object sender, EventArgs e)
        {
            btnHand.BackgroundImage = Properties.Resources.button_Over;

        }
        /// <summary>
        /// 手型按钮离开改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnHand_MouseLeave(object sender, EventArgs e)
        {
            btnHand.BackgroundImage = null;
        }
        /// <summary>
        /// 页面适应按钮经过时改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFitPage_MouseEnter(object sender, EventArgs e)
        {
            // Each enter handler assigns the same shared button_Over resource to its own button.
            btnFitPage.BackgroundImage = Properties.Resources.button_Over;
        }
        /// <summary>
        /// 页面适应按钮离开改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFitPage_MouseLeave(object sender, EventArgs e)
        {
            btnFitPage.BackgroundImage = null;
        }
        /// <summary>
        /// 高清页面按钮经过时改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFitScreen_MouseEnter(object sender, EventArgs e)
        {
            btnFitScreen.BackgroundImage = Properties.Resources.button_Over;
        }
        /// <summary>
        /// 高清页面按钮离开改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnFitScreen_MouseLeave(object sender, EventArgs e)
        {
            // Removes the hover image when the pointer leaves the fit-screen button.
            btnFitScreen.BackgroundImage = null;
        }

        #endregion

        /// <summary>
        /// The watermark action runs on MouseDown, so this Click handler adds nothing to the
        /// behaviour.
        /// </summary>
        private void btnWaterMask_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The QR-code action also runs on MouseDown. This Click handler is wired but does nothing.
        /// </summary>
        private void btnQRCode_Click(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// 水印按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnWaterMask_MouseDown(object sender, MouseEventArgs e)
        {
            // Any exception while checking the file or showing the watermark form is caught and
            // discarded without a message.
            try
            {
                // IsNullOrEmpty treats a null file name and an empty one alike, so both lead to
                // the prompt.
                if (string.IsNullOrEmpty(PdfViewControl.Instance.M_OriginalFileName))
                {
                    MessageBox.Show("请先选择需要添加水印的pdf文件");
                    return;
                }
                WaterMaskForm waterMaskForm = new WaterMaskForm();
                // ShowDialog is modal, so the toolbar does not respond again until the watermark
                // form is closed.
                waterMaskForm.ShowDialog();
            }
            catch
            {

            }
        }
        /// <summary>
        /// 添加水印按钮经过时改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnWaterMask_MouseEnter(object sender, EventArgs e)
        {
            // Hover effect for the watermark button, the same as the other toolbar buttons.
            btnWaterMask.BackgroundImage = Properties.Resources.button_Over;
        }
        /// <summary>
        /// 添加水印按钮离开改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnWaterMask_MouseLeave(object sender, EventArgs e)
        {
            btnWaterMask.BackgroundImage = null;
        }
        /// <summary>
        /// 二维码按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQRCode_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // Needs an open document first, and shows the same prompt text as the watermark
                // button.
                if (string.IsNullOrEmpty(PdfViewControl.Instance.M_OriginalFileName))
                {
                    MessageBox.Show("请先选择需要添加水印的pdf文件");
                    return;
                }
                // The QR-code form also needs the certificate in UserInfo.cert. If it is null, the
                // user is asked to check the signing device.
                if (UserInfo.cert == null)
                {
                    MessageBox.Show("无法获取印章，请检查签章设备已正确连接");
                    return;
                }
                QRCodeForm qf = new QRCodeForm();
                // Modal, like the watermark form. Exceptions from either check or from the form
                // are discarded by the catch below.
                qf.ShowDialog();
            }
            catch
            {

            }
        }
        /// <summary>
        /// 添加二维码按钮经过时改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQRCode_MouseEnter(object sender, EventArgs e)
        {
            btnQRCode.BackgroundImage = Properties.Resources.button_Over;
        }
        /// <summary>
        /// 添加二维码按钮离开改变按钮颜色
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQRCode_MouseLeave(object sender, EventArgs e)
        {
            // Removes the hover image when the pointer leaves the QR-code button.
            btnQRCode.BackgroundImage = null;
        }

    }
}
