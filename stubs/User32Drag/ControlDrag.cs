// Stand-in for the user32 caption drag StampBox starts on a mouse press (PostMessage of
// WM_NCLBUTTONDOWN/HTCAPTION, which Windows turns into a move of the control). Off Windows there
// is no user32: the control takes the mouse and follows it until the button is released, which
// moves it the same way (its LocationChanged handlers run as the position changes).
using System.Drawing;
using System.Windows.Forms;

namespace BrimeTor.UI.PdfViewer
{
    public static class ControlDrag
    {
        /// <summary>Starts moving the control; grab is the pressed point in the control's coordinates.</summary>
        public static void Begin(Control control, Point grab)
        {
            if (control == null)
            {
                return;
            }
            MouseEventHandler move = null;
            MouseEventHandler up = null;
            move = (s, e) =>
            {
                if ((Control.MouseButtons & MouseButtons.Left) == 0)
                {
                    up(s, e);
                    return;
                }
                control.Location = new Point(control.Left + e.X - grab.X, control.Top + e.Y - grab.Y);
            };
            up = (s, e) =>
            {
                control.MouseMove -= move;
                control.MouseUp -= up;
                control.Capture = false;
            };
            control.MouseMove += move;
            control.MouseUp += up;
            control.Capture = true;
        }
    }
}
