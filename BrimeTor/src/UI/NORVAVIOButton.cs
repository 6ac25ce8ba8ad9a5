/*
 * A one-row toolbar control whose buttons forward user actions to the shared viewer objects:
 * PdfViewControl.Instance for opening, saving, cursor mode and fitting, and BookView.Instance plus
 * the static MainForm.RotaDegree for rotation. Each action button is wired in InitializeComponent
 * to a MouseDown handler, so the actions fire on press rather than on click. Save-as and print
 * first check that a file name is set, and rotation is ignored without one. A
 * MouseEnter/MouseLeave pair on each button shows or clears a hover background.
 */
using System;
using System.Windows.Forms;

using BrimeTor;
using BrimeTor.UI.PdfViewer;
using BrimeTor.UI.CustomControl;

namespace BrimeTor.UI
{
    public partial class NORVAVIOButton : UserControl, IButtonControl
    {
        public NORVAVIOButton()
        {
            // Creates the nine panels and wires every mouse handler below, so it must run before
            // the control is shown.
            this.InitializeComponent();
        }

        /// <summary>
        /// 打开
        /// </summary>
        public void OpenFile()
        {
            PdfViewControl.Instance.SelectAndOpenFile();
            // Focus goes to BookContainer once SelectAndOpenFile returns, the same steps as the
            // open button's handler.
            BookContainer.Instance.Focus();
        }
        /// <summary>
        /// 关闭
        /// </summary>
        public void CloseFile()
        {
            PdfViewControl.Instance.CloseFile();
        }

        public void AddPdfTitle(string title)
        {
        }

        public void RemovePdfTitle(string title)
        {
        }

        public void ReAddPdfTitle(string oldTitle, string newTitle)
        {
        }

        public void RefreshVerifyState(string title)
        {
        }

        /// <summary>
        /// 设置控件的可见
        /// </summary>
        /// <param name="index"></param>
        /// <param name="visible"></param>
        public void SetButtonVisible(int index, bool visible)
        {
            // The index is 1-based and follows the order panels were added to the table: 1 hides
            // or shows the open panel and 9 the stamp-mode panel. Index 0 or above 9 throws
            // ArgumentOutOfRangeException. The whole panel changes, not only its button.
            tableLayoutPanel1.Controls[index - 1].Visible = visible;
        }
        private void openLabel_MouseDown(object sender, MouseEventArgs e)
        {
            PdfViewControl.Instance.SelectAndOpenFile();
            BookContainer.Instance.Focus();
        }
        private void saveasLabel_MouseDown(object sender, MouseEventArgs e)
        {
            // An empty original file name means no document is open, so the user gets a prompt and
            // no dialog opens.
            if (PdfViewControl.Instance.M_OriginalFileName == String.Empty)
            {
                MessageBox.Show("请先打开文件");
                return;
            }
            PdfViewControl.Instance.SelectAndSaveAsFile();
        }
        private void printLabel_MouseDown(object sender, MouseEventArgs e)
        {
            if (PdfViewControl.Instance.M_OriginalFileName == String.Empty)
            {
                MessageBox.Show("请先打开文件");
                return;
            }
            // A new print window object is built on each press.
            PdfViewer.PagePrint preFrm = new PdfViewer.PagePrint();
            preFrm.ShowPrintWin();
        }
        private void rotateLeftLabel_MouseDown(object sender, MouseEventArgs e)
        {
            // Unlike save-as and print, rotation returns without any message when no file is open.
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                return;
            }
            // C# % keeps the sign of the left side, so left turns from 0 give -90, -180, -270 and
            // then 0 again. The stored degree is updated before the view is asked to rotate.
            MainForm.RotaDegree = (MainForm.RotaDegree - 90) % 360;
            BookView.Instance.Rotation();
        }

        private void rotateRightLabel_MouseDown(object sender, MouseEventArgs e)
        {
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                return;
            }
            // Right turns from 0 give 90, 180, 270 and then 0. Mixed with left turns, values stay
            // between -270 and 270, so one angle can appear as either -90 or 270.
            MainForm.RotaDegree = (MainForm.RotaDegree + 90) % 360;
            BookView.Instance.Rotation();
        }

        private void arrowButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Arrow and hand modes are set on the viewer without checking that a file is open.
            PdfViewControl.Instance.SetArrow();
        }

        private void handButton_MouseDown(object sender, MouseEventArgs e)
        {
            PdfViewControl.Instance.SetHand();
        }

        private void fitPageButton_MouseDown(object sender, MouseEventArgs e)
        {
            // Fitting is likewise passed straight to the viewer with no open-file check.
            PdfViewControl.Instance.FitToPage();
        }

        private void fitScreenButton_MouseDown(object sender, MouseEventArgs e)
        {
            PdfViewControl.Instance.FitToScreen();
        }

        #region 按钮的显示

        private void open_button_MouseEnter(object sender, EventArgs e)
        {
            // The designer makes the flat style's mouse-over and mouse-down colours transparent,
            // so this background image is the only hover cue.
            this.open_button.BackgroundImage = global::BrimeTor.Properties.Resources.button_Over;
        }

        private void open_button_MouseLeave(object sender, EventArgs e)
        {
            // Clearing to null restores the plain look; each Leave handler undoes only its own
            // button's Enter.
            this.open_button.BackgroundImage = null;
        }

        private void saveas_button_MouseEnter(object sender, EventArgs e)
        {
            this.saveas_button.BackgroundImage = global::BrimeTor.Properties.Resources.button_Over;
        }

        private void saveas_button_MouseLeave(object sender, EventArgs e)
        {
            this.saveas_button.BackgroundImage = null;
        }

        private void printBtn_MouseEnter(object sender, EventArgs e)
        {
            printBtn.BackgroundImage = Properties.Resources.button_Over;
        }

        private void printBtn_MouseLeave(object sender, EventArgs e)
        {
            printBtn.BackgroundImage = null;
        }

        private void leftRotation_button_MouseEnter(object sender, EventArgs e)
        {
            this.leftRotation_button.BackgroundImage = global::BrimeTor.Properties.Resources.button_Over;
        }

        private void leftRotation_button_MouseLeave(object sender, EventArgs e)
        {
            this.leftRotation_button.BackgroundImage = null;
        }

        private void rightRotation_button_MouseEnter(object sender, EventArgs e)
        {
            this.rightRotation_button.BackgroundImage = global::BrimeTor.Properties.Resources.button_Over;
        }

        private void rightRotation_button_MouseLeave(object sender, EventArgs e)
        {
            this.rightRotation_button.BackgroundImage = null;
        }

        private void arrow_button_MouseEnter(object sender, EventArgs e)
        {
            this.arrow_button.BackgroundImage = global::BrimeTor.Properties.Resources.button_Over;
        }

        private void arrow_button_MouseLeave(object sender, EventArgs e)
        {
            this.arrow_button.BackgroundImage = null;
        }

        private void hand_button_MouseEnter(object sender, EventArgs e)
        {
            this.hand_button.BackgroundImage = global::BrimeTor.Properties.Resources.button_Over;
        }

        private void hand_button_MouseLeave(object sender, EventArgs e)
        {
            this.hand_button.BackgroundImage = null;
        }

        private void fitPage_button_MouseEnter(object sender, EventArgs e)
        {
            this.fitPage_button.BackgroundImage = global::BrimeTor.Properties.Resources.button_Over;
        }

        private void fitPage_button_MouseLeave(object sender, EventArgs e)
        {
            this.fitPage_button.BackgroundImage = null;
        }

        private void fitScreen_button_MouseEnter(object sender, EventArgs e)
        {
            this.fitScreen_button.BackgroundImage = global::BrimeTor.Properties.Resources.button_Over;
        }

        private void fitScreen_button_MouseLeave(object sender, EventArgs e)
        {
            // Same pattern as the other buttons: the shared button_Over resource is set on enter
            // and removed here on leave.
            this.fitScreen_button.BackgroundImage = null;
        }
        #endregion
    }
}
