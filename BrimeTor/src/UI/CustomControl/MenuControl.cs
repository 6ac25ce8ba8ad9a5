/*
 * Connects the drop-down menu strip built in InitializeComponent to the rest of the viewer: each
 * click handler forwards to a shared instance instead of holding document state itself. File open
 * and close go through the button control that NewForm exposes, so the menu and the buttons share
 * one path. Viewing, paging, zooming, attachments and signatures go to PdfViewControl.Instance,
 * and tool and help items open modal dialogs or outside processes. Several handlers first check
 * PdfViewControl.Instance.M_OriginalFileName and stop when it is empty, because that is how they
 * detect that no document is open.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Util;

namespace BrimeTor.UI.CustomControl
{
    public partial class MenuControl : UserControl
    {
        public MenuControl()
        {
            // InitializeComponent has to run first because it creates the menu item fields that
            // InitMenuVisibility then reads.
            InitializeComponent();
            InitMenuVisibility();
        }

        /// <summary>
        /// Shows or hides whole top-level menus from the current preferences; it runs once at
        /// construction, so a later change to the preferences does not affect this menu.
        /// </summary>
        private void InitMenuVisibility()
        {
            // The edit menu is hidden here no matter what the preferences say.
            editMenu.Visible = false;
            // Only the exact, case-sensitive value "ZipEnabled" keeps the ZIP menu visible; any
            // other value, including an empty one, hides it.
            if (AppPreferences.Instance.UserButton != "ZipEnabled")
            {
                zipDocMenu.Visible = false;
            }
            // Any title that contains "OEM" anywhere, not only as a prefix, hides the help menu.
            if (AppPreferences.Instance.Title.Contains("OEM"))
            {
                helpMenu.Visible = false;
            }
        }

        private void openFileMenuItem_Click(object sender, EventArgs e)
        {
            var buttonControl = NewForm.Instance.GetButtonControl();
            // Opening a file through the button control keeps the menu and the toolbar on a single
            // open path.
            buttonControl.OpenFile();
        }

        private void saveFileMenuItem_Click(object sender, EventArgs e)
        {
            // An empty original file name means no document is loaded, so the user gets a prompt
            // and nothing is saved.
            if (PdfViewControl.Instance.M_OriginalFileName == string.Empty)
            {
                MessageBox.Show("请先打开文件！");
                return;
            }
            PdfViewControl.Instance.SelectAndSaveAsFile();
        }

        private void closeFileMenuItem_Click(object sender, EventArgs e)
        {
            var buttonControl = NewForm.Instance.GetButtonControl();
            buttonControl.CloseFile();
        }

        private void printFileMenuItem_Click(object sender, EventArgs e)
        {
            // Printing uses the same no-document check as Save As before it builds the print
            // window.
            if (PdfViewControl.Instance.M_OriginalFileName == string.Empty)
            {
                MessageBox.Show("请先打开文件！");
                return;
            }
            PagePrint pagePrint = new PagePrint();
            pagePrint.ShowPrintWin();
        }

        private void exitMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void ActualSizeMenuItem_Click(object sender, EventArgs e)
        {
            // A scale of 1f stands for 100%, the page's actual size.
            PdfViewControl.Instance.FitToScal(1f);
        }

        private void FitInpageMenuItem_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.FitToScreen();
        }

        private void FitpageMenuItem_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.FitToPage();
        }

        private void ZoomInMenuItem_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.AddZoomLevel();
        }

        private void ZoomOutMenuItem_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SubZoomLevel();
        }

        private void copyItem_Click(object sender, EventArgs e)
        {
        }

        private void pasteItem_Click(object sender, EventArgs e)
        {
        }

        private void certChainItem_Click(object sender, EventArgs e)
        {
            // IsNullOrEmpty also treats a null name as "no document".
            if (string.IsNullOrEmpty(PdfViewControl.Instance.M_OriginalFileName))
            {
                MessageBox.Show("请先打开文档！");
                return;
            }
            CertChainForm certChainForm = new CertChainForm();
            certChainForm.ShowDialog();
        }

        private void appSetupItem_Click(object sender, EventArgs e)
        {
            AppPreferencesSetupDialog setupDialog = new AppPreferencesSetupDialog();
            // Settings are copied into the shared preferences and saved only when the dialog
            // returns OK.
            if (setupDialog.ShowDialog() == DialogResult.OK)
            {
                // The dialog writes straight into the shared instance through ref, so the save on
                // the next line stores the values just chosen.
                setupDialog.SetAppPrefs(ref AppPreferences.Instance);
                NewForm.Instance.AppPref.SaveAppPreferences(AppPreferences.Instance);
            }
            // IsNeedRestart is checked after the dialog closes; when it returns true, the
            // configuration is reloaded.
            if (setupDialog.IsNeedRestart())
            {
                TrustWebPdfUtil.ReLoadConfig_http();
            }
        }

        private void qrCodeItem_Click(object sender, EventArgs e)
        {
            QRCodeForm qrCodeForm = new QRCodeForm();
            qrCodeForm.ShowDialog();
        }

        private void waterMarkItem_Click(object sender, EventArgs e)
        {
            WaterMaskForm waterMaskForm = new WaterMaskForm();
            waterMaskForm.ShowDialog();
        }

        private void helpDocItem_Click(object sender, EventArgs e)
        {
            string viewerPath = Application.StartupPath + "\\viewer.exe";
            string helpFile = Application.StartupPath + "\\help.pdf";
            // When help.pdf is missing, the handler returns without a message and starts no
            // process.
            if (!File.Exists(helpFile))
            {
                return;
            }
            Process process = new Process();
            process.StartInfo.FileName = viewerPath;
            // The help path is wrapped in quotes so that a startup folder containing spaces
            // reaches the viewer as a single argument.
            process.StartInfo.Arguments = "\"" + helpFile + "\"";
            process.Start();
        }

        private void websiteItem_Click(object sender, EventArgs e)
        {
            // Failures to launch the site are caught and logged so they do not leave the menu
            // click as an exception.
            try
            {
                Process.Start("https://www.vendor.example/");
            }
            catch (Exception ex)
            {
                SystemLogger.Log("打开网站失败", ex);
            }
        }

        private void aboutItem_Click(object sender, EventArgs e)
        {
            AboutWindow aboutWindow = new AboutWindow();
            aboutWindow.ShowDialog();
        }

        private void FirstpageMenu_Click(object sender, EventArgs e)
        {
            // Page numbers passed to GotoPage start at 1.
            PdfViewControl.Instance.GotoPage(1);
        }

        private void prePageMenu_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.GotoPrePage();
        }

        private void nextPageMenu_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.GotoNextPage();
        }

        private void lastPageMenu_Click(object sender, EventArgs e)
        {
            // Because numbering starts at 1, the page count is also the number of the last page;
            // for example, 12 pages means GotoPage(12).
            int pageCount = PdfViewControl.Instance.Current_PageCount;
            PdfViewControl.Instance.GotoPage(pageCount);
        }

        private void rotateRightItem_Click(object sender, EventArgs e)
        {
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                return;
            }
            // The rotation angle is kept in a static field on MainForm and BookView redraws from
            // it. For example, a right turn from 270 gives (270 + 90) % 360 = 0.
            MainForm.RotaDegree = (MainForm.RotaDegree + 90) % 360;
            BookView.Instance.Rotation();
        }

        private void rotateLeftItem_Click(object sender, EventArgs e)
        {
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                return;
            }
            MainForm.RotaDegree = (MainForm.RotaDegree - 90) % 360;
            BookView.Instance.Rotation();
        }

        private void SetArrow_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SetArrow();
        }

        private void SetHand_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SetHand();
        }

        private void showNavigationItem_Click(object sender, EventArgs e)
        {
            // Show and hide both call the same Navigation method.
            PdfViewControl.Instance.Navigation();
        }

        private void hideNavigationItem_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.Navigation();
        }

        private void attachmentItem_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.ShowAttachment();
        }

        private void OpenAttachmentItem_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.ShowAttachment();
        }

        private void VerifySignatureAll_Click(object sender, EventArgs e)
        {
            // Both signature items call VerifyStamp in the same way.
            PdfViewControl.Instance.VerifyStamp();
        }

        private void verifySignatureItem_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.VerifyStamp();
        }

        private void ImportZIPDoc_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SelectAndOpenZipFile();
        }

        private void saveAllSignDocItem_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SelectAndSaveAsZipFile();
        }
    }
}
