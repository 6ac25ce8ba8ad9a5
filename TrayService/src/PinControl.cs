/*
 * Login placeholder view that NotifyForm puts in its panel when no stamps are available: a white
 * panel with a grey border, an image and a prompt. A click on the image with any mouse button runs
 * the stamp fetch again. If stamps are now present, it switches the main form to the stamp view
 * through NotifyForm.Instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BrimeTor.Token;

namespace TrayService
{
    public partial class PinControl : UserControl
    {
        public PinControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs the fetch on the UI thread, so the window does not respond until the fetch returns.
        /// If there are still no stamps, nothing changes, and exceptions are swallowed.
        /// </summary>
        private void pictureBox1_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                AssistUtil.GetStampData("", "");

                var list = AssistUtil.GetStampList();
                if (list.Count > 0)
                {
                    NotifyForm.Instance.ShowChildControl("stamp");
                }
            }
            catch
            {
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
        }

        private void PinControl_Paint(object sender, PaintEventArgs e)
        {
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                ControlPaint.DrawBorder(e.Graphics, panel1.ClientRectangle,
                    Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid,
                    Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid,
                    Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid,
                    Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid);
            }
            catch
            {
            }
        }

        private void textName_Click(object sender, EventArgs e)
        {
        }
    }
}
