/*
 * Two flat image buttons turn the displayed document a quarter turn left or right. Enter, press
 * and leave handlers switch each button's background between the hover image, the pressed image
 * and none. On release, a handler changes the shared MainForm.RotaDegree and asks BookView to
 * redraw with it, unless PdfViewControl's original file name is empty.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using BrimeTor.UI.PdfViewer;
using BrimeTor.UI.Dialog;
using BrimeTor.Util;
using BrimeTor.Properties;

namespace BrimeTor.UI.CustomControl
{
    public partial class RotaPageControl : UserControl
    {
        public RotaPageControl()
        {
            InitializeComponent();
        }

        private void leftHandBackBtn_MouseLeave(object sender, EventArgs e)
        {
            leftHandBackBtn.BackgroundImage = null;
        }

        private void leftRotaBtn_MouseEnter(object sender, EventArgs e)
        {
            leftHandBackBtn.BackgroundImage = Resources.button_Over;
        }

        /// <summary>
        /// The pressed image stays after release until MouseLeave clears it, because no handler
        /// puts the hover image back.
        /// </summary>
        private void leftRotaBtn_MouseDown(object sender, MouseEventArgs e)
        {
            leftHandBackBtn.BackgroundImage = Resources.button_On;
        }

        private void rightHandBackBtn_MouseLeave(object sender, EventArgs e)
        {
            rightHandBackBtn.BackgroundImage = null;
        }

        private void rightHandBackBtn_MouseDown(object sender, MouseEventArgs e)
        {
            rightHandBackBtn.BackgroundImage = Resources.button_On;
        }

        private void rightHandBackBtn_MouseEnter(object sender, EventArgs e)
        {
            rightHandBackBtn.BackgroundImage = Resources.button_Over;
        }

        private void leftRotaBtn_MouseUp(object sender, MouseEventArgs e)
        {
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                //「表示」ボタンを押していない場合
                return;
            }

            // C# remainder keeps the sign of the dividend, so left turns go 0, -90, -180, -270,
            // then -360 % 360 = 0, and the angle stays between -270 and 270.
            MainForm.RotaDegree = (MainForm.RotaDegree - 90) % 360;
            BookView.Instance.Rotation();
        }

        private void rightRotaBtn_MouseUp(object sender, MouseEventArgs e)
        {
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                //「表示」ボタンを押していない場合
                return;
            }

            // Right turns from 0 give 90, 180, 270, then 0, and after a left turn to -90 one right
            // turn returns to 0.
            MainForm.RotaDegree = (MainForm.RotaDegree + 90) % 360;
            BookView.Instance.Rotation();
        }
    }
}
