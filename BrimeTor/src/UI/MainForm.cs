using System;
using System.Drawing;
using System.Windows.Forms;
using BrimeTor.UI.CustomControl;
using BrimeTor.UI.Dialog;

namespace BrimeTor.UI
{
    /// <summary>
    /// 阅读器主窗口 (TrustStampReader.exe): docks the NewForm control, which holds the menu, the
    /// toolbar, the viewer and the status bar, and opens the file given on the command line.
    /// In Internet Explorer NewForm runs without this window, so Instance is null there.
    /// </summary>
    public class MainForm : Form
    {
        /// <summary>
        /// Rotation of the pages in degrees, changed by ±90 per turn and reset to 0 on open.
        /// </summary>
        public static int RotaDegree;

        /// <summary>
        /// The viewer's cursor, kept while signing shows another one and put back afterwards.
        /// </summary>
        public static Cursor BookViewCursor;

        private static MainForm mInstance;

        private NewForm viewer;

        public MainForm(string file)
        {
            mInstance = this;
            FilePath = file;

            viewer = new NewForm();
            viewer.Dock = DockStyle.Fill;
            Controls.Add(viewer);

            Text = AppPreferences.Instance.Title;
            Icon = Properties.Resources.logo;
            ClientSize = new Size(1000, 720);
            StartPosition = FormStartPosition.CenterScreen;

            Shown += delegate
            {
                if (!String.IsNullOrEmpty(FilePath))
                {
                    viewer.OpenFile(FilePath);
                    IntiControlView();
                }
            };
            FormClosed += delegate { viewer.Release(); };
        }

        /// <summary>
        /// 获取唯一实例
        /// </summary>
        public static MainForm Instance
        {
            get { return mInstance; }
        }

        /// <summary>
        /// The file this window opens (from the command line).
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Server path that a signed file is uploaded to.
        /// </summary>
        public string UploadPath { get; set; }

        /// <summary>
        /// The settings that the docked control loaded.
        /// </summary>
        public AppPreferences AppPref
        {
            get { return viewer.AppPref; }
        }

        /// <summary>
        /// 刷新控件显示: after a document was opened from a buffer, shows its page count, current page
        /// and zoom level in the toolbar's page box and the status bar.
        /// </summary>
        public void IntiControlView()
        {
            JumpPageControl.Instance.InitPageCount();
            JumpPageControl.Instance.RefreshPageNum();
            ButtomControl.Instance.RefreshPageNum();
            ButtomControl.Instance.RefreshZoomLevel();
        }
    }
}
