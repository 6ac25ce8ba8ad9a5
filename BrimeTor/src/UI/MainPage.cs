/*
 * Toolbar control that passes button, zoom-list and page-box input to the shared
 * PdfViewControl.Instance and copies the viewer's zoom, current page and page count back into its
 * own controls. The constructor publishes the newest instance through the static Instance
 * property. InitView refreshes all three displays. Handlers that change zoom or page refresh the
 * matching display right after the viewer call. Save-as, print and stamp act only when the
 * viewer's M_OriginalFileName is not empty.
 */
using System;
using System.Windows.Forms;
using BrimeTor.UI.PdfViewer;
using BrimeTor.UI.Dialog;
using BrimeTor.Util;
using System.Drawing;

namespace BrimeTor.UI
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Holds the most recently constructed MainPage; a second construction replaces the first.
        /// </summary>
        private static MainPage _instance = null;
        /// <summary>
        /// 获取当前唯一实例
        /// </summary>
        public static MainPage Instance
        {
            get { return _instance; }
            private set { _instance = value; }
        }

        public MainPage()
        {
            InitializeComponent();
            lbl_page_count.Text = "page";
            // Runs after InitializeComponent, so Instance never points at a control whose child
            // controls are not yet created.
            Instance = this;
        }

         /// <summary>
        /// 初始化面板下方显示
        /// </summary>
        public void InitView()
        {
            InitPageCount();
            RefreshZooomLevel();
            RefreshPageNum();
        }

        /// <summary>
        /// 刷新面板下方的缩放级别下拉列表
        /// </summary>
        public void RefreshZooomLevel()
        {
            // The viewer stores zoom as a fraction and the list holds percentages, so 1.5 is shown
            // as "150" and 0.005 as "0.5".
            float ZoomLevel =PdfViewControl.Instance.Current_ZoomLevel;
            string text = (ZoomLevel * 100) + "";
            zoom_level_combox.Text = text;
            
        }

        /// <summary>
        ///刷新面板下方的当前页码显示 
        /// </summary>
        public void RefreshPageNum()
        {
            int pageNum =PdfViewControl.Instance.Current_PageNum;
            txt_page_num.Text = pageNum.ToString();
        }
        /// <summary>
        /// 刷新面板下方的总页数显示
        /// </summary>
        public void InitPageCount()
        {
            // An empty document shows "page0" and forces the page box to 0.
            int pageCount = PdfViewControl.Instance.Current_PageCount;
            lbl_page_count.Text = "page" + pageCount.ToString();
            if (pageCount == 0)
            {
                txt_page_num.Text = 0.ToString();
            }
            /* 文档总页数调整位置 */
            string strPageCount = pageCount.ToString();
            //计算下一页按钮和总页数显示label的直线距离
            int i = this.up_page_button.Location.X - this.lbl_page_count.Location.X;
            // Widens the gap for counts longer than three digits. With the designer positions 411
            // and 378 the gap is 33. A 5-digit count moves the next-page button by (5-3)*5 = 10 to
            // 421. The gap is then 43, so a later call does not move it again because 43 is not
            // below 36.
            if (strPageCount.Length > 3 && i < 36)
            {
                //调整下一页按钮位置
                this.up_page_button.Location = new Point(this.up_page_button.Location.X + (strPageCount.Length - 3) * 5, this.up_page_button.Location.Y);
            }
            
            
        }
        private void open_button_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SelectAndOpenFile();
        }
    
        private void saveas_button_Click(object sender, EventArgs e)
        {
            // An empty recorded file name shows a message and skips the save-as dialog.
            if (PdfViewControl.Instance.M_OriginalFileName == String.Empty)
            {
                MessageBox.Show("msgNoReader");
                return;
            }
            PdfViewControl.Instance.SelectAndSaveAsFile();
        }

        private void print_button_Click(object sender, EventArgs e)
        {
            // Printing has the same guard as save-as: an empty file name shows a message and
            // returns before any PagePrint is created.
            if (PdfViewControl.Instance.M_OriginalFileName == String.Empty)
            {
                MessageBox.Show("msgNoReader");
                return;
            }
                PagePrint pp = new PagePrint();
                pp.ShowPrintWin();
        }
        /// <summary>
        /// 手型按钮被点击时触发
        /// </summary>
        private void hand_button_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SetHand();
        }
        /// <summary>
        /// 选择按钮被点击时触发
        /// </summary>
        private void arrow_button_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SetArrow();
        }


    
        /// <summary>
        /// 增大缩放级别按钮被点击时触发
        /// </summary>
        private void zoom_in_button_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.AddZoomLevel();
            // Re-reads the zoom from the viewer after it changes, so the list shows the new
            // percentage.
            RefreshZooomLevel();
        }
       
        /// <summary>
        /// 缩小缩放级别按钮被点击时触发
        /// </summary>
        private void zoom_out_button_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SubZoomLevel();
            RefreshZooomLevel();
        }
        /// <summary>
        /// 缩放级别下拉列表的选择项变化时触发
        /// </summary>
        private void zoom_Combox_Change(object sender, EventArgs e)
        {
            ComboBox combox = (ComboBox)sender;
            // SelectionChangeCommitted fires on a user pick from the list, so SelectedItem is one
            // of the designer's percentage strings, e.g. "75". The list text already shows that
            // value, so no refresh follows.
            string Item = combox.SelectedItem.ToString();
            PdfViewControl.Instance.SelectedIndexChanged(Item);         
        }
        /// <summary>
        /// 适应窗口按钮被单击时触发
        /// </summary>
        private void fit_button_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.FitToScreen();
        }
        /// <summary>
        /// 适应页面按钮被单击时触发
        /// </summary>
        private void pagefit_button_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.FitToPage();
        }
        /// <summary>
        /// 添加时间戳按钮被点击时触发
        /// </summary>
        private void timestamp_button_Click(object sender, EventArgs e)
        {
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                MessageBox.Show("msgNoFile");
                return;
            }
            // Updates the time through TimeUtil before StampForm opens as a modal dialog.
            TimeUtil.UpdateNetTime();
            StampForm f = new StampForm();
            f.ShowDialog();
        }
        /// <summary>
        /// 上一页按钮被点击时触发
        /// </summary>
        private void down_page_button_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.GotoPrePage();
            // The page box is re-read from the viewer rather than computed here.
            RefreshPageNum();
        }
        /// <summary>
        /// 下一页按钮被点击时触发
        /// </summary>
        private void up_page_button_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.GotoNextPage();
            RefreshPageNum();
        }
        /// <summary>
        /// 页码文本框按下回车键时触发
        /// </summary>
        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                try
                {
                    // Text such as "abc" or a number outside the int range makes Convert.ToInt32
                    // throw. The empty catch ignores it and the page stays the same. The page box
                    // is not refreshed afterwards.
                    int pageNum = Convert.ToInt32(txt_page_num.Text);
                    PdfViewControl.Instance.GotoPage(pageNum);
                }
                catch
                {
                }
            }
        }
    }
}
