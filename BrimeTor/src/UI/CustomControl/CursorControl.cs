/*
 * Two flat image buttons switch the pointer mode of the shared PdfViewControl.Instance. Pressing
 * btnSelectMode calls SetArrow and pressing btnCursor calls SetHand, while enter, leave and down
 * handlers swap the button background to show hover and pressed states.
 */
using System;
using System.Windows.Forms;

using BrimeTor.UI.PdfViewer;
using BrimeTor.Properties;

namespace BrimeTor.UI.CustomControl
{
	public partial class CursorControl : UserControl
	{
		public CursorControl()
		{
			InitializeComponent();
		}

        private void btnSelectMode_MouseEnter(object sender, EventArgs e)
		{
			btnSelectMode.BackgroundImage = Resources.button_Over;
		}

        private void btnSelectMode_MouseLeave(object sender, EventArgs e)
		{
			btnSelectMode.BackgroundImage = null;
		}

        private void btnSelectMode_MouseDown(object sender, MouseEventArgs e)
		{
			btnSelectMode.BackgroundImage = Resources.button_On;
			PdfViewControl.Instance.SetArrow();
		}
        /// <summary>
        /// Leaving clears any background, so the pressed image from mouse down lasts only while the
        /// pointer stays over the button.
        /// </summary>
        private void btnCursor_MouseLeave(object sender, EventArgs e)
		{
			btnCursor.BackgroundImage = null;
		}

        private void btnCursor_MouseDown(object sender, MouseEventArgs e)
		{
			btnCursor.BackgroundImage = Resources.button_On;
			PdfViewControl.Instance.SetHand();
		}

        private void btnCursor_MouseEnter(object sender, EventArgs e)
		{
			btnCursor.BackgroundImage = Resources.button_Over;
		}
	}
}
