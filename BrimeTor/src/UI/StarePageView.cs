/*
 * A start page control: the open-file button passes file choice to the shared PDF viewer, and the
 * footer link opens a web page through the system shell. refreshView picks one of two layouts
 * after construction; the "x" layout hides the key buttons, notice label and stamp, fills the
 * about labels, moves footer items and shortens the control, while any other value only hides the
 * code box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrimeTor.UI.PdfViewer;

namespace BrimeTor.UI
{
    public partial class StarePageView :UserControl
    {
        public StarePageView()
        {
            InitializeComponent();
        }

        private void buttonOpenFile_Click(object sender, EventArgs e)
        {
            // The control keeps no file state; the singleton viewer does the choosing and opening.
            PdfViewControl.Instance.SelectAndOpenFile();
        }

        private void linkTrustReader_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.trust.gov.ir", "Trust.gov.ir");
        }

        private void titleBar_MouseDown(object sender, MouseEventArgs e)
        {

        }

        private void link_TrustReaderWeb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://app.trustweb.ir");
        }

        public void refreshView(string str)
        {
            // A null str throws here; the match is ordinal and case-sensitive, so "X" takes the
            // else path.
            if (str.Equals("x"))
            {
               buttonReadCommonTrustKey.Hide();
               btnAddCommonKey.Hide();
               lblAddNewKeyToExistedSignature.Hide();
               pbStampChange.Hide();
                labelAppName.Text = "همراه حقیقی";
                labelVersion.Text = "نسخه 3.0.1.2";
                labelReleaseDate.Text = "تاریخ انتشار 1396/7/2";
                labelCopyRightName.Text = "وزارت ارتباطات و فاوا";
                labelPoweredBy.Text = "مجری طرح : پژوهشگاه فضای مجازی";
                labelAddress.Text = "آدرس: خیابان حکیم نظامی, خیابان گاندی, کوچه 22";
                labelTel.Text = "تلفن 88831161-021";
                labelEmail.Text = "ایمیل info[at]trust.gov.ir";
                label1.Text = "نرم افزار همراه حقیقی 2";
                labelTitr.Location = new Point(440, 32);
                label1.Location = new Point(440, 68);
                txtCode.Location = new Point(508, 68);
                // Only the height shrinks, from the designer's 502 to 452; the width stays 706.
                Size s = new Size();
                s.Width = 706;
                s.Height = 452;
                this.Size = s;
            }
            else
            {
                 // Every other control keeps its designer visibility.
                 txtCode.Hide();
            }
        }

        private void StareLoad(object sender, EventArgs e)
        {

        }

        private void btnAddCommonKey_Click(object sender, EventArgs e)
        {

        }

        private void labelCopyRightName_Click(object sender, EventArgs e)
        {

        }
    }
}
