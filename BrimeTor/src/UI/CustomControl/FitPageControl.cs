/*
 * Two flat image buttons resize the view of the shared PdfViewControl.Instance: btnFitPage calls
 * FitToPage and btnFitOne calls FitToScreen. Enter, leave and down handlers only swap background
 * images for hover and pressed feedback, and the resize itself runs on mouse up.
 */
using System;
using System.Windows.Forms;

using BrimeTor.UI.PdfViewer;
using BrimeTor.Properties;

namespace BrimeTor.UI.CustomControl
{
	public partial class FitPageControl : UserControl
	{
		public FitPageControl()
		{
			InitializeComponent();
		}

        private void btnFitPage_MouseLeave(object sender, EventArgs e)
		{
			btnFitPage.BackgroundImage = null;
		}

        private void btnFitOne_MouseLeave(object sender, EventArgs e)
		{
			btnFitOne.BackgroundImage = null;
		}

        private void btnFitPage_MouseDown(object sender, MouseEventArgs e)
		{
			btnFitPage.BackgroundImage = Resources.button_On;
		}

        private void btnFitOne_MouseDown(object sender, MouseEventArgs e)
		{
			btnFitOne.BackgroundImage = Resources.button_On;
		}

        private void btnFitPage_MouseEnter(object sender, EventArgs e)
		{
			btnFitPage.BackgroundImage = Resources.button_Over;
		}

        private void btnFitOne_MouseEnter(object sender, EventArgs e)
		{
			btnFitOne.BackgroundImage = Resources.button_Over;
		}

        /// <summary>
        /// The fit runs on release, not press, so the pressed image set on mouse down is already in
        /// place before the viewer changes.
        /// </summary>
        private void btnFitPage_MouseUp(object sender, MouseEventArgs e)
		{
			PdfViewControl.Instance.FitToPage();
		}

        private void btnFitOne_MouseUp(object sender, MouseEventArgs e)
		{
			PdfViewControl.Instance.FitToScreen();
		}
	}
}
