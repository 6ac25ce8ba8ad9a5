using System;
using System.Windows.Forms;

namespace SimpleHttp
{
    /// <summary>
    /// 置顶的底层窗体，服务进程以它为所有者弹出文件对话框，使对话框显示在最前
    /// </summary>
    public class ButtomForm : Form
    {
        private readonly FileDialog dialog;
        private readonly bool bOpen;

        /// <summary>
        /// 选择的文件路径，取消时为空
        /// </summary>
        public string FilePath { get; private set; }

        public ButtomForm(FileDialog dlg, bool open)
        {
            dialog = dlg;
            bOpen = open;
            // Topmost, borderless, 1x1 and fully transparent, so the form stays invisible but the
            // dialog it owns opens above other windows.
            TopMost = true;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            Size = new System.Drawing.Size(1, 1);
            Opacity = 0;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The dialog opens only after the owner is shown. FilePath stays null on cancel, and
            // Close ends the caller's ShowDialog.
            if (dialog.ShowDialog(this) == DialogResult.OK)
            {
                FilePath = bOpen ? ((OpenFileDialog)dialog).FileName : dialog.FileName;
            }
            Close();
        }
    }
}
