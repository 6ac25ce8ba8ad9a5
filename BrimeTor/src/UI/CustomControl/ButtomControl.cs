/*
 * Bottom status bar for the PDF viewer that shows the current page and zoom level, reading both
 * from PdfViewControl.Instance, which must exist before any refresh or click. The zoom buttons
 * change the viewer's zoom and then call RefreshZoomLevel so the slider and text follow. The
 * slider maps its 1–100 range to zoom levels of 0.03–3.0. The last constructed control is
 * published through the static Instance.
 */
using BrimeTor.UI;
using BrimeTor.UI.PdfViewer;
using System;
using System.Windows.Forms;

namespace BrimeTor.UI.CustomControl
{
    public partial class ButtomControl : UserControl
    {

        #region 单例模式

        /// <summary>
        /// Set by the constructor, so each new ButtomControl replaces the previous one as Instance.
        /// </summary>
        private static ButtomControl _Instance;
        public static ButtomControl Instance { get { return _Instance; } }

        #endregion


        private bool isFirst = false;

        #region  构造函数
        public ButtomControl()
        {
            InitializeComponent();
            _Instance = this;
        }

        #endregion


        #region  公共方法

        public void RefreshPageNum()
        {
            int pageNum = PdfViewControl.Instance.Current_PageNum;
            int pageCount = PdfViewControl.Instance.Current_PageCount;

            string text = "";
            text = text + "Page " + pageNum;
            PageNum_Lab.Text = text;

            text = "";
            text = text + "/Page " + pageNum + "/" + pageCount;
            PageNum_Lab2.Text = text;
        }

        /// <summary>
        /// 刷新缩放级别
        /// </summary>
        public void RefreshZoomLevel()
        {
            // Slider position is zoom times 100 divided by 3; for example, zoom 1.5 gives 50.
            int value = (int)(PdfViewControl.Instance.Current_ZoomLevel * 100 / 3);
            // Clamped because TrackBar.Value throws when set outside Minimum–Maximum, such as for
            // a zoom below 0.03 or above 3.0.
            if (value < Zoom_Bar.Minimum)
            {
                value = Zoom_Bar.Minimum;
            }
            if (value > Zoom_Bar.Maximum)
            {
                value = Zoom_Bar.Maximum;
            }
            Zoom_Bar.Value = value;
            // The text uses the unclamped zoom rounded to two decimals, so zoom 0.5 shows "50%"
            // even when the slider is pinned.
            Zoom_Txt.Text = Math.Round(PdfViewControl.Instance.Current_ZoomLevel, 2) * 100 + "%";
        }
        #endregion

        #region 事件


        /// <summary>
        /// 缩小级别
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Zoom_Out_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SubZoomLevel();
            RefreshZoomLevel();
        }

        /// <summary>
        /// 放大级别
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Zoom_In_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.AddZoomLevel();
            RefreshZoomLevel();
        }

        /// <summary>
        /// 适配页面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FitPage_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.FitToPage();
        }

        /// <summary>
        /// 调整缩放比例
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Zoom_Bar_Scroll(object sender, EventArgs e)
        {
            // Inverse of the RefreshZoomLevel mapping: slider 50 gives zoom 1.5.
            float value = Zoom_Bar.Value * 3f / 100;
            PdfViewControl.Instance.FitToScal(value);
        }

    

        #endregion




        

        #region 释放资源
        /// <summary>
        /// Disposes the designer's component container before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

    }
}
