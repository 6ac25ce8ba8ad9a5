/*
 * Draws a thin gray side strip holding one image button, and the type string passed to the
 * constructor picks what a click does. A click calls PdfViewControl's attachment display,
 * navigation or stamp verification, and any other string falls back to navigation. RotaRedBtn
 * turns the button image half a turn. When the pointer enters the background label, the cursor
 * becomes an arrow.
 */
using System;
using System.Management;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using BrimeTor.UI.PdfViewer;

namespace BrimeTor.UI.CustomControl
{
    public partial class ShadowControl : System.Windows.Forms.UserControl
    {
        //标记Control类型
        private String controlType = "";

        /// <summary>
        /// 初始化方法
        /// </summary>
        /// <param name="ControlType">具体Control类型</param>
        public ShadowControl(String ControlType) 
        {
            InitializeComponent();
            // Only PersonInfoBtn_Click reads this. Matching is case-sensitive, so "Attach" falls
            // through to Navigation.
            controlType = ControlType;
        }

        /// <summary>
        /// 触发单击按钮的方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PersonInfoBtn_Click(object sender, EventArgs e)
        {
            switch (controlType){
                case "attach":
                    //調印書類を表示するボタンのクリックイベント
                    ShowAttachment();
                    break;
                case "page":
                    //操作ガイドボタンのクリックイベント
                    Navigation();
                    break;
                case "stamp":
                    //スタンプを確認ボタンのクリックイベント
                    VerifyStamp();
                    break;
                default:
                    Navigation();
                    break;
            }
        }

        /// <summary>
        /// 将按钮图片旋转180度
        /// </summary>
        public void RotaRedBtn()
        {
            // Rotates the current Image object in place, so two calls bring back the starting
            // orientation.
            personInfoBtn.Image.RotateFlip(RotateFlipType.Rotate180FlipNone);
        }
        #region 按钮事件实现
        /// <summary>
        /// 调印書類を表示する
        /// </summary>
        private void ShowAttachment()
        {
            PdfViewControl.Instance.ShowAttachment();
        }

        /// <summary>
        /// 操作ガイド
        /// </summary>
        private void Navigation()
        {
            PdfViewControl.Instance.Navigation();
        }

        /// <summary>
        /// スタンプを確認
        /// </summary>
        private void VerifyStamp()
        {
            PdfViewControl.Instance.VerifyStamp();
        }
        #endregion

        /// <summary>
        /// 鼠标进入ShadowControl区域,鼠标显示指针
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ShadowControl_MouseEnter(object sender, EventArgs e)
        {
            // Wired to backLabel, which docks to fill the control, so entering most of the strip
            // resets the cursor; the image button does not have this handler.
            this.Cursor = Cursors.Arrow;
        }

        private void ShadowControl_MouseLeave(object sender, EventArgs e)
        {

        }

    }
}
