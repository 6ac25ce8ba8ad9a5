/*
 * Builds a toolbar strip with open, save-as and print buttons, a hidden verify button and six
 * page-tool controls, plus a row of file title tabs. The constructor creates the tool controls
 * before InitializeComponent builds the table, then AddButtons places them in the table's columns
 * and SetButtons records them in a visibility list. Callers show or hide entries of that list by a
 * 1-based index, and the table width follows. Title tabs are added, found and removed by their
 * Name, which holds the full file path, while the tab shows only the file name. Button handlers
 * pass the work to the PdfViewControl singleton and swap hover and pressed background images.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;
using brimeTor.UIBase;

namespace BrimeTor.UI.CustomControl
{
/// <summary>
/// 按钮区域，打开，保存，跳页，放大等按钮
/// </summary>
    public partial class ButtonControl : UserControl, IButtonControl
    {
        /// <summary>
        /// The six tool controls and both lists must exist before AddButtons runs, and AddButtons
        /// needs table_ctrl_layout from InitializeComponent, so this order cannot change; the
        /// static instance is set last.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public ButtonControl()
        {
            jump = new JumpPageControl();
            zoomIn = new ZoomPageControl();
            rotaPage1 = new RotaPageControl();
            cursor = new CursorControl();
            fitPage = new FitPageControl();
            stampMode = new StampModeControl();
            buttons = new List<Control>();
            titleControls = new List<TabTitleControl>();
            InitializeComponent();
            AddButtons();
            _instance = this;
        }

        /// <summary>
        /// Returns the most recently constructed ButtonControl, or null if none has been built yet.
        /// </summary>
        public static ButtonControl Instance
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get { return _instance; }
        }

        /// <summary>
        /// 最初插入控件栏
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddButtons()
        {
            try
            {
                // Column 3 is the verify button's cell in the designer layout; that button is
                // hidden and the six tools take columns 3 to 8, filling the 9 columns of the
                // table.
                var layoutindex = 3;
                this.btnVerify.Visible = false;
                this.table_ctrl_layout.Controls.Add(jump, layoutindex++, 0);
                this.table_ctrl_layout.Controls.Add(rotaPage1, layoutindex++, 0);
                this.table_ctrl_layout.Controls.Add(cursor, layoutindex++, 0);
                this.table_ctrl_layout.Controls.Add(zoomIn, layoutindex++, 0);
                this.table_ctrl_layout.Controls.Add(fitPage, layoutindex++, 0);
                this.table_ctrl_layout.Controls.Add(stampMode, layoutindex, 0); 
            }
            catch (Exception ex)
            {
                // A failure while placing controls is logged and construction goes on, so
                // SetButtons still fills the visibility list.
                SystemLogger.Log(ResourceControler.M_ResourceManager.GetString("SysLog_43"), ex);
            }
            #region 控件添加进list  修改list需要修改工具条的隐藏和显示

            // The list order defines the indexes that SetButtonVisible uses, so changing it shifts
            // which control each caller hides or shows.
            SetButtons();
            #endregion
        }

        /// <summary>
        /// 修改Location.Y，统一上下边距，
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetAllButtonLocationY()
        {
            // Only the Y coordinate is reset to 0 and each X is kept; stampMode is not included.
            int y = 0;
            jump.Location = new Point(jump.Location.X, y);
            rotaPage1.Location = new Point(rotaPage1.Location.X, y);
            cursor.Location = new Point(cursor.Location.X, y);
            zoomIn.Location = new Point(zoomIn.Location.X, y);
            fitPage.Location = new Point(fitPage.Location.X, y);
        }

        /// <summary>
        /// 加载时设置停靠方式
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Button_Load()
        {
            try
            {
                // Fill makes each tool control take up its whole table cell.
                var buttonDock = DockStyle.Fill;
                jump.Dock = buttonDock;
                zoomIn.Dock = buttonDock;
                rotaPage1.Dock = buttonDock;
                cursor.Dock = buttonDock;
                fitPage.Dock = buttonDock;
                stampMode.Dock = buttonDock;
            }
            catch (Exception ex)
            {
                SystemLogger.Log(ResourceControler.M_ResourceManager.GetString("SysLog_44"), ex);
            }
        }

        //修改list需要修改工具条的隐藏和显示
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetButtons()
        {
            // Index 1 is btnOpen and index 9 is stampMode; btnVerify is not in the list, so it
            // cannot be toggled here.
            this.buttons.Add(this.btnOpen);
            this.buttons.Add(this.btnSave);
            this.buttons.Add(this.btnPrint);
            this.buttons.Add(jump);
            this.buttons.Add(rotaPage1);
            this.buttons.Add(cursor);
            this.buttons.Add(zoomIn);
            this.buttons.Add(fitPage);
            this.buttons.Add(stampMode);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SetButtonVisible(int index, bool visible)
        {
            try
            {

                Control control;
                if (visible)
                {
                    // The index is 1-based; 0 or any value above 9 throws, and the catch below
                    // logs it.
                    control = buttons[index - 1];
                    // The width changes only when visibility actually flips, so showing an already
                    // visible control twice does not widen the table twice.
                    if (control != null && !control.Visible)
                    {
                        control.Visible = true;
                        // Example: a table 1050 wide showing a hidden 40-wide button becomes 1090;
                        // hiding it again brings it back to 1050.
                        int sum = this.table_ctrl_layout.Size.Width + control.Size.Width;
                        this.table_ctrl_layout.Size = new Size(sum, this.table_ctrl_layout.Height);
                    }
                }
                else
                {
                    control = buttons[index - 1];
                    if (control != null && control.Visible)
                    {
                        control.Visible = false;
                        int sum = this.table_ctrl_layout.Size.Width - control.Size.Width;
                        this.table_ctrl_layout.Size = new Size(sum, this.table_ctrl_layout.Height);
                    }
                }
            }
            catch (Exception exp)
            {
                SystemLogger.Log(ResourceControler.M_ResourceManager.GetString("SysLog_45"), exp);
            }

        }

        //添加文件标题栏
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void AddPdfTitle(String title)
        {
            try
            {

                TabTitleControl temp = new TabTitleControl();
                // The full path is kept as the Name so that RefreshVerifyState and RemovePdfTitle
                // can find this tab by the same string passed here.
                temp.Name = title;
                String allTitle = Path.GetFileName(title);

                temp.SetTitle(allTitle);

                // The new tab goes into a new last column; with two tabs open the count is 2, the
                // column count becomes 3 and the tab lands in column 2.
                int index = this.titleControls.Count;
                this.pageTitleLayout.ColumnCount = (index + 1);
                this.pageTitleLayout.Controls.Add(temp, index, 0);

                // A new tab starts with no stamp state and is marked as the current file.
                temp.SetStampState(TabTitleControl.StampState.none);

                temp.SetFileState(TabTitleControl.ActiveState.current);
                this.titleControls.Add(temp);
            }
            catch (Exception exp)
            {
                SystemLogger.Log(ResourceControler.M_ResourceManager.GetString("SysLog_46"), exp);
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private TabTitleControl.StampState GetStampState()
        {
            // Any VerifyResult value not listed below, and any exception, leave the result as
            // none.
            TabTitleControl.StampState result = TabTitleControl.StampState.none;
            try
            {
                // The state comes from the single shared verify result, not from the file given to
                // RefreshVerifyState.
                switch (PdfViewer.VerifySign.VerifyResult)
                {
                    case VerifyResultModel.None:
                        result = TabTitleControl.StampState.none;
                        break;
                    case VerifyResultModel.Modified:
                        result = TabTitleControl.StampState.invalid;
                        break;
                    case VerifyResultModel.Success:
                        result = TabTitleControl.StampState.valid;
                        break;
                    case VerifyResultModel.Warn:
                        result = TabTitleControl.StampState.warning;
                        break;
                }
                return result;
            }
            catch
            {
                return result;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RefreshVerifyState(string title)
        {
            // Find returns the first tab whose Name equals the full path; an unknown title is
            // ignored.
            TabTitleControl temp = this.titleControls.Find(para => para.Name == title);
            if (temp == null)
            {
                return;
            }
            var tempstate = GetStampState();
            temp.SetStampState(tempstate);
        }

        //从文件标题栏移除对应文件标题
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemovePdfTitle(String title)
        {
            try
            {

                // Only the first matching tab is removed when several share a name.
                TabTitleControl temp = this.titleControls.Find(para => para.Name == title);
                if (temp == null)
                {
                    return;
                }
                // The column count drops by one only when the tab is really in the layout; a tab
                // missing from the layout also stays in titleControls.
                if (this.pageTitleLayout.Controls.Contains(temp))
                {
                    int count = this.pageTitleLayout.ColumnCount;
                    this.pageTitleLayout.Controls.Remove(temp);
                    this.pageTitleLayout.ColumnCount = (count - 1);
                    this.titleControls.Remove(temp);
                }
            }

            catch (Exception exp)
            {
                SystemLogger.Log(ResourceControler.M_ResourceManager.GetString("SysLog_47"), exp);

            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ReAddPdfTitle(string oldTitle, string newTitle)
        {
            // Null or empty titles are skipped, so a call with only a new title just adds and one
            // with only an old title just removes; the re-added tab goes to the last column, not
            // its old place.
            if (!string.IsNullOrEmpty(oldTitle))
            {
                RemovePdfTitle(oldTitle);
            }
            if (!string.IsNullOrEmpty(newTitle))
            {
                AddPdfTitle(newTitle);
            }
        }

        /// <summary>
        /// 鼠标离开btnOpen，清除按钮背景图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnOpen_MouseLeave(object sender, EventArgs eventArgs)
        {
            // Clears the hover or pressed image that MouseEnter or MouseDown set.
            this.btnOpen.BackgroundImage = null;
        }

        //btnSave mouseleave
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnSave_MouseLeave(object sender, EventArgs e)
        {
            this.btnSave.BackgroundImage = null;
        }

        //btnPrint mouseleave
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnPrint_MouseLeave(object sender, EventArgs e)
        {
            this.btnPrint.BackgroundImage = null;
        }

        //btnVerify mouseleave
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnVerify_MouseLeave(object sender, EventArgs e)
        {
            this.btnVerify.BackgroundImage = null;
        }

        //点击打开按钮，打开文件
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnOpen_MouseDown(object sender, MouseEventArgs e)
        {
            // The pressed image is set before the file dialog opens and is cleared by MouseLeave.
            this.btnOpen.BackgroundImage = BrimeTor.Properties.Resources.button_On;
            OpenFile();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OpenFile()
        {
            try
            {
                // After the viewer opens a file, focus moves to the book view so that keys go to
                // the pages.
                PdfViewControl.Instance.SelectAndOpenFile();
                BookContainer.Instance.Focus();
            }
            catch (Exception exp)
            {
                SystemLogger.Log(ResourceControler.M_ResourceManager.GetString("SysLog_48"), exp);
                // On failure the tab named by the viewer's current original file name is removed;
                // if no tab has that name, nothing changes.
                RemovePdfTitle(PdfViewControl.Instance.M_OriginalFileName);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CloseFile()
        {
            try
            {
                // The tab is removed while the viewer still holds the file name, because closing
                // the viewer comes after.
                RemovePdfTitle(PdfViewControl.Instance.M_OriginalFileName);
                PdfViewControl.Instance.CloseFile();
            }
            catch (Exception e)
            {
                // An exception here is caught and its message is only read into a local; nothing
                // is logged.
                string a = e.Message;
            }
        }

        //点击另存为按钮，另存文件
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnSave_MouseDown(object sender, MouseEventArgs e)
        {
            this.btnSave.BackgroundImage = BrimeTor.Properties.Resources.button_On;
            // An empty file name means no document is open, so a message is shown instead of the
            // save dialog.
            if (PdfViewControl.Instance.M_OriginalFileName == string.Empty)
            {
                MessageBox.Show(ResourceControler.M_ResourceManager.GetString("message_1"));
                return;
            }
            PdfViewControl.Instance.SelectAndSaveAsFile();
        }

        /// <summary>
        /// 打印
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnPrint_MouseDown(object sender, MouseEventArgs e)
        {
            this.btnPrint.BackgroundImage = BrimeTor.Properties.Resources.button_On;
            // The same empty-name check keeps the print window from opening with no document.
            if (PdfViewControl.Instance.M_OriginalFileName == string.Empty)
            {
                MessageBox.Show(ResourceControler.M_ResourceManager.GetString("message_1"));
                return;
            }
            PagePrint pagePrint = new PagePrint();
            pagePrint.ShowPrintWin();
        }

        //验证鼠标事件
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnVerify_MouseDown(object sender, MouseEventArgs e)
        {
            // The stamp form is modal; focus goes back to the book view only after it closes.
            StampForm verify = new StampForm();
            verify.ShowDialog();
            BookContainer.Instance.Focus();
        }

        /// <summary>
        /// 鼠标悬停btnOpen，设置按钮背景图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnOpen_MouseEnter(object sender, EventArgs eventArgs)
        {
            // Each MouseEnter handler sets the hover image, which MouseDown replaces with the
            // pressed image and MouseLeave clears.
            this.btnOpen.BackgroundImage = BrimeTor.Properties.Resources.button_Over;
        }

        //btnSave mouseenter
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnSave_MouseEnter(object sender, EventArgs e)
        {
            this.btnSave.BackgroundImage = BrimeTor.Properties.Resources.button_Over;
        }

        //btnPrint mouseenter
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnPrint_MouseEnter(object sender, EventArgs e)
        {
            this.btnPrint.BackgroundImage = BrimeTor.Properties.Resources.button_Over;
        }

        //btnVerify mouseenter
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void btnVerify_MouseEnter(object sender, EventArgs e)
        {
            this.btnVerify.BackgroundImage = BrimeTor.Properties.Resources.button_Over;
        }
    }
}
