using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BrimeTor.Token;
using BrimeTor.UI.PdfViewer;

namespace BrimeTor.UI.Dialog
{
    /// <summary>
    /// Signs the open document with the seal of a SignerParam. Shown, it lets the user confirm
    /// and, in file mode, pick where the signed copy is written; otherwise it signs at once.
    /// The signing itself runs through iTextSharpUtil.PdfPagesSigned and SigningController,
    /// which reports the outcome in SignSuccess.
    /// </summary>
    public class SignerParamWindow : Form
    {
        /// <summary>
        /// The token PIN entered for signing (PinForm, BatchSignControl). Empty means the PIN the
        /// token reader holds.
        /// </summary>
        public static string PIN = "";

        /// <summary>
        /// Set by SigningController when the signed document has been written, cleared when it
        /// fails.
        /// </summary>
        public static bool SignSuccess = false;

        private SignerParam signerParam;

        private Label lblOutPath;
        private TextBox txtOutPath;
        private Button btnBrowse;
        private Button btnSign;
        private Button btnCancel;

        public SignerParamWindow(SignerParam param)
        {
            this.signerParam = param;
            InitializeComponent();
            this.txtOutPath.Text = param.OutPath;
        }

        /// <summary>
        /// Shows or hides the output file row; it is needed only when the signed copy goes to a
        /// file.
        /// </summary>
        public void ShowOutputControl(bool visible)
        {
            this.lblOutPath.Visible = visible;
            this.txtOutPath.Visible = visible;
            this.btnBrowse.Visible = visible;
        }

        /// <summary>
        /// Signs. With showWindow the window is shown first and Cancel there gives Cancel. The
        /// result is OK when the signed document was written, Abort when signing failed (the
        /// error has been shown).
        /// </summary>
        public DialogResult ButtonOnSign(bool showWindow)
        {
            if (showWindow)
            {
                if (this.ShowDialog() != DialogResult.OK)
                {
                    return DialogResult.Cancel;
                }
                if (this.txtOutPath.Visible)
                {
                    signerParam.OutPath = this.txtOutPath.Text;
                }
            }
            return DoSign();
        }

        private DialogResult DoSign()
        {
            SignSuccess = false;
            string pin = string.IsNullOrEmpty(PIN) ? TokenReader.PIN : PIN;
            string password = PdfViewControl.Instance.M_Password;
            List<StampPDU> stamps = new List<StampPDU>();
            stamps.Add(signerParam.StampPDU);
            try
            {
                if (PdfViewControl.Instance.BufferMode || string.IsNullOrEmpty(signerParam.OutPath))
                {
                    iTextSharpUtil.PdfPagesSigned(PdfViewControl.Instance.DocData, password, pin, stamps);
                }
                else
                {
                    iTextSharpUtil.PdfPagesSigned(signerParam.OriginalPath, password, pin, stamps, signerParam.OutPath);
                }
            }
            catch (LocalException ex)
            {
                SignSuccess = false;
                ExceptionBox.Show(ErrorLevel.ERROR, ex);
                return DialogResult.Abort;
            }
            catch (Exception ex)
            {
                SignSuccess = false;
                SystemLogger.Log("签章失败", ex);
                ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(2000, ex.Message));
                return DialogResult.Abort;
            }
            return SignSuccess ? DialogResult.OK : DialogResult.Abort;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "PDF(*.pdf)|*.pdf";
                if (!string.IsNullOrEmpty(this.txtOutPath.Text))
                {
                    dlg.InitialDirectory = Path.GetDirectoryName(this.txtOutPath.Text);
                    dlg.FileName = Path.GetFileName(this.txtOutPath.Text);
                }
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    this.txtOutPath.Text = dlg.FileName;
                }
            }
        }

        private void btnSign_Click(object sender, EventArgs e)
        {
            // A file-mode signing needs somewhere to write the signed copy.
            if (this.txtOutPath.Visible && string.IsNullOrEmpty(this.txtOutPath.Text))
            {
                MessageBox.Show("请选择签章后文件的保存位置");
                return;
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lblOutPath = new Label();
            this.txtOutPath = new TextBox();
            this.btnBrowse = new Button();
            this.btnSign = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();

            this.lblOutPath.AutoSize = true;
            this.lblOutPath.Location = new Point(12, 18);
            this.lblOutPath.Name = "lblOutPath";
            this.lblOutPath.Text = "保存到：";

            this.txtOutPath.Location = new Point(72, 14);
            this.txtOutPath.Name = "txtOutPath";
            this.txtOutPath.Size = new Size(300, 21);

            this.btnBrowse.Location = new Point(380, 13);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new Size(60, 23);
            this.btnBrowse.Text = "浏览...";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);

            this.btnSign.Location = new Point(284, 52);
            this.btnSign.Name = "btnSign";
            this.btnSign.Size = new Size(75, 25);
            this.btnSign.Text = "签章";
            this.btnSign.Click += new EventHandler(this.btnSign_Click);

            this.btnCancel.Location = new Point(365, 52);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 25);
            this.btnCancel.Text = "取消";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            this.AcceptButton = this.btnSign;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(452, 90);
            this.Controls.Add(this.lblOutPath);
            this.Controls.Add(this.txtOutPath);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnSign);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SignerParamWindow";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "签章";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
