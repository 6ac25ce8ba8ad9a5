/*
 * Forwards four event handlers of the PDF view control to the matching DoFirstAction through
 * DoFourthAction methods, without using the sender or event arguments. It also defines the
 * SignMode choice between General and Ves.
 */
using System;
using System.Windows.Forms;

namespace BrimeTor.UI.PdfViewer
{
    public partial class PdfViewControl : UserControl
    {
        private void OnFirstAction(object sender, EventArgs e)
        {
            DoFirstAction();
        }

        private void OnSecondAction(object sender, EventArgs e)
        {
            DoSecondAction();
        }

        private void OnThirdAction(object sender, EventArgs e)
        {
            DoThirdAction();
        }

        private void OnFourthAction(object sender, EventArgs e)
        {
            DoFourthAction();
        }

        public enum SignMode
        {
            General = 0,
            Ves = 1
        }
    }
}
