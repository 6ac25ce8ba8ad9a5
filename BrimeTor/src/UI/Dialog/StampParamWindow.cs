/*
 * A WinForms dialog that shows one stamp's image, identifiers, page, size and certificate details,
 * and lets the user edit its position in millimetres. Each constructor builds the controls, stores
 * the stamp and calls Init to fill them. The cycle button steps through the document's shared
 * stamp list and re-runs Init for the newly selected stamp. On OK, the typed millimetres are
 * parsed, clamped and converted to points, then passed with the stamp's Guid to the viewer control
 * before the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrimeTor.Token;

namespace BrimeTor.UI.Dialog
{
    /// <summary>
    /// 邮戳参数窗口
    /// </summary>
    public class StampParamWindow : Form
    {
        /// <summary>
        /// 邮在PDF中的坐标参数
        /// </summary>
        private PdfViewer.StampPDU _StampPDU;

        /// <summary>
        /// X and Y are only read when IsMM is true, which only the three-argument constructor sets.
        /// </summary>
        private int X = 0;

        private int Y = 0;

        /// <summary>
        /// Chooses which branch Init takes for the position boxes. It is set by each constructor
        /// and cleared again when switching stamps.
        /// </summary>
        private bool IsMM = false;

        /// <summary>
        /// Nothing here assigns this container, so Dispose finds it null and goes straight to the
        /// base Dispose.
        /// </summary>
        private IContainer components = null;
        private Label lb_CertUserInfo;
        private Panel pnlLine;
        private GroupBox grpStampParam;
        private GroupBox grpCert;
        private Label lb_CertSN;
        private Label lbCertSNCaption;
        private Button btnCancel;
        private Button btnViewCert;
        private Panel pnlBottom;
        private Panel pnlMain;
        private Button btnOk;
        private PictureBox m_pbImage;
        private Label lbAtPageCaption;
        private Label lbPositionCaption;
        private Label lbSizeCaption;
        private Label m_lbAtPage;
        private Label lbXCaption;
        private Label lbYCaption;
        private TextBox txt_BX;
        private TextBox txt_BY;
        private Label lbWidthCaption;
        private Label lbHeightCaption;
        private Label textBox3;
        private Label textBox4;
        private Label lbTrustIDCaption;
        private Label txt_TrustID;
        private Label lbGuidCaption;
        private Label txt_Guid;
        private Button btnPreCycle;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pdu">邮戳参数</param>
        public StampParamWindow(PdfViewer.StampPDU pdu)
        {
            // Init writes into the controls created here, so this call must come first or Init
            // would hit null fields.
            InitializeComponent();
            _StampPDU = pdu;
            IsMM = false;
            Init();
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="pdu">邮戳参数</param>
        public StampParamWindow(PdfViewer.StampPDU pdu, int x, int y)
        {
            InitializeComponent();
            _StampPDU = pdu;
            // X and Y are stored before Init runs, because Init reads them when IsMM is true.
            this.X = x;
            this.Y = y;
            IsMM = true;
            Init();
        }

        private string GetFileName(string path)
        {
            // Passes the path straight through to TokenReader.GetFileName.
            return TokenReader.GetFileName(path);
        }

        private void Init()
        {
            // With a null stamp, every field keeps its designer default.
            if (_StampPDU != null)
            {
                this.m_pbImage.Image = ImageUtil.CloneImage(_StampPDU.Image);    //图片
                this.txt_TrustID.Text = _StampPDU.TrustID;   //TrustID
                this.txt_Guid.Text = _StampPDU.Guid;   //Guid号
                // The page label wraps the number in the surrounding characters. For example,
                // AtPage 3 gives "第3页".
                m_lbAtPage.Text = "第" + _StampPDU.AtPage + "页";
                // With the (pdu, x, y) constructor the given values are shown as they are, with no
                // conversion from points.
                if (IsMM)
                {
                    this.txt_BY.Text = this.Y.ToString();
                    this.txt_BX.Text = this.X.ToString();
                }
                else
                {
                    // Stored coordinates are in points and are shown in millimetres, rounded to
                    // one decimal. For example, 72 pt displays as 25.4.
                    this.txt_BX.Text = Math.Round((_StampPDU.X) / 72f * 25.4, 1).ToString();
                    this.txt_BY.Text = Math.Round((_StampPDU.Y) / 72f * 25.4, 1).ToString();
                }
                // Width and height are shown as the stamp's stored strings. They sit in labels, so
                // they cannot be edited and btnOk_Click does not read them.
                this.textBox3.Text = _StampPDU.PhysicsWidth;
                this.textBox4.Text = _StampPDU.PhysicsHight;

                this.lb_CertSN.Text = _StampPDU.CertSN;
                this.lb_CertUserInfo.Text = _StampPDU.StamerName;
            }
        }

        /// <summary>
        /// 切换到下一个邮戳
        /// </summary>
        private void SwitchToNext()
        {
            // The shared StampIndex on the document is advanced before it is read, so the move
            // persists beyond this dialog.
            PdfViewer.BookContainer.DocumentPDU.StampIndex = (PdfViewer.BookContainer.DocumentPDU.StampIndex + 1) % PdfViewer.BookContainer.DocumentPDU.ListStampPDU.Count();
            // Example: with three stamps and StampIndex 2, the index becomes (2 + 1) % 3 = 0,
            // which wraps back to the first stamp.
            var index = PdfViewer.BookContainer.DocumentPDU.StampIndex;
            PdfViewer.StampPDU stampPDU = PdfViewer.BookContainer.DocumentPDU.ListStampPDU[index];
            _StampPDU = stampPDU;
            // Init is re-run to refresh every field from the newly selected stamp. IsMM is
            // cleared so the new stamp's own coordinates are shown.
            IsMM = false;
            Init();
        }

        private void textBox4_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 单击事件
        /// </summary>
        /// <param name="sender">发源</param>
        /// <param name="e">事件参数</param>
        private void m_pbImage_Click(object sender, EventArgs e)
        {
        }

        private void StampParamWindow_Load(object sender, EventArgs e)
        {
        }

        private void btnNo_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a form shown with ShowDialog closes it and returns No to the
            // caller.
            this.DialogResult = DialogResult.No;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
        }

        /// <summary>
        /// 确定事件执行动作
        /// </summary>
        /// <param name="sender">发源</param>
        /// <param name="e">事件参数</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            double x = 0.0d;
            // TryParse uses the current culture, so the decimal separator follows the user's
            // locale. Empty or non-numeric text fails here.
            if (!double.TryParse(this.txt_BX.Text, out x))
            {
                // The message is shown at INFO level, and the typed text is left in the box so the
                // user can correct it.
                ExceptionBox.Show(ErrorLevel.INFO, new LocalException(3000,"坐标位置不正确"));
                // btnOk has DialogResult.OK set in the designer, so this reset is what keeps the
                // dialog open after bad input.
                this.DialogResult = DialogResult.None;
                return;
            }
            double y = 0.0d;
            // Y gets the same check as X, and a failure here also keeps the dialog open.
            if (!double.TryParse(this.txt_BY.Text, out y))
            {
                ExceptionBox.Show(ErrorLevel.INFO, new LocalException(3000,"坐标位置不正确"));
                this.DialogResult = DialogResult.None;
                return;
            }
            // Clamp in millimetres before converting, so X always ends up in 0–165 mm and Y in
            // 0–252 mm. Negative input becomes 0. In points the ceilings are about 467.7 (165 × 72
            // / 25.4) and 714.3 (252 × 72 / 25.4).
            x = x < 0 ? 0 : x;
            x = x > 165 ? 165 : x;
            y = y < 0 ? 0 : y;
            y = y > 252 ? 252 : y;
           
            // Millimetres to points at 72 points per 25.4 mm. For example, 10 mm gives about 28.35
            // pt and 25.4 mm gives exactly 72 pt.
            float xx = Convert.ToSingle(x * 72/25.4);
            float yy = Convert.ToSingle(y * 72/25.4);
            // The stamp is identified by its Guid, not by its index, when the new position is
            // applied.
            UI.PdfViewer.PdfViewControl.Instance.SetNewParam(this._StampPDU.Guid, xx, yy);
            // The OK result set on the button in the designer is left in place, so a ShowDialog
            // caller receives OK after the new position has been applied.
            this.Close();
        }

        /// <summary>
        /// 查看证书事件处理
        /// </summary>
        /// <param name="sender">发源</param>
        /// <param name="e">事件参数</param>
        private void btnViewCert_Click(object sender, EventArgs e)
        {
            //在事件内控制该对话窗口可能被重复打开
            if (this.Enabled == false)
                return;
            // Disabling the form while the certificate viewer runs makes a repeated click return
            // early. The form is re-enabled once ViewCertificate returns.
            this.Enabled = false;
            // ViewCertificate is called with no arguments, so nothing from the current stamp, such
            // as CertSN, is passed to it.
            CertificateUtil.ViewCertificate();
            this.Enabled = true;
        }

        /// <summary>
        /// 上一循环签章按钮事件处理器
        /// </summary>
        /// <param name="sender">事件发源</param>
        /// <param name="e">事件参数</param>
        void btnPreCycle_Click(object sender, EventArgs e)
        {
            // This handler moves forward through the list, to the next stamp, and wraps around
            // after the last one.
            SwitchToNext();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the form: the stamp picture, signer label and cycle button on the left, the
        /// stamp and certificate group boxes on the right, and OK and Cancel in the bottom panel.
        /// Layout is suspended until every control is configured. No Text is set here for the
        /// captions or buttons, so they start out empty.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.pnlLine = new System.Windows.Forms.Panel();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnViewCert = new System.Windows.Forms.Button();
            this.lbTrustIDCaption = new System.Windows.Forms.Label();
            this.txt_TrustID = new System.Windows.Forms.Label();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.lb_CertUserInfo = new System.Windows.Forms.Label();
            this.grpCert = new System.Windows.Forms.GroupBox();
            this.lbCertSNCaption = new System.Windows.Forms.Label();
            this.lb_CertSN = new System.Windows.Forms.Label();
            this.grpStampParam = new System.Windows.Forms.GroupBox();
            this.lbGuidCaption = new System.Windows.Forms.Label();
            this.txt_Guid = new System.Windows.Forms.Label();
            this.lbAtPageCaption = new System.Windows.Forms.Label();
            this.textBox4 = new System.Windows.Forms.Label();
            this.m_lbAtPage = new System.Windows.Forms.Label();
            this.lbHeightCaption = new System.Windows.Forms.Label();
            this.textBox3 = new System.Windows.Forms.Label();
            this.lbPositionCaption = new System.Windows.Forms.Label();
            this.lbXCaption = new System.Windows.Forms.Label();
            this.lbWidthCaption = new System.Windows.Forms.Label();
            this.txt_BX = new System.Windows.Forms.TextBox();
            this.lbSizeCaption = new System.Windows.Forms.Label();
            this.txt_BY = new System.Windows.Forms.TextBox();
            this.lbYCaption = new System.Windows.Forms.Label();
            this.m_pbImage = new System.Windows.Forms.PictureBox();
            this.btnPreCycle = new System.Windows.Forms.Button();
            this.pnlBottom.SuspendLayout();
            this.pnlMain.SuspendLayout();
            this.grpCert.SuspendLayout();
            this.grpStampParam.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbImage)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.pnlLine);
            this.pnlBottom.Controls.Add(this.btnOk);
            this.pnlBottom.Controls.Add(this.btnCancel);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 239);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(548, 40);
            this.pnlBottom.TabIndex = 0;
            // 
            // pnlLine
            // 
            this.pnlLine.BackColor = System.Drawing.SystemColors.ControlDark;
            this.pnlLine.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlLine.Location = new System.Drawing.Point(0, 0);
            this.pnlLine.Name = "pnlLine";
            this.pnlLine.Size = new System.Drawing.Size(548, 1);
            this.pnlLine.TabIndex = 2;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Location = new System.Drawing.Point(369, 8);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 1;
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(450, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnViewCert
            // 
            this.btnViewCert.Location = new System.Drawing.Point(221, 63);
            this.btnViewCert.Name = "btnViewCert";
            this.btnViewCert.Size = new System.Drawing.Size(113, 23);
            this.btnViewCert.TabIndex = 20;
            this.btnViewCert.UseVisualStyleBackColor = true;
            this.btnViewCert.Click += new System.EventHandler(this.btnViewCert_Click);
            // 
            // lbTrustIDCaption
            // 
            this.lbTrustIDCaption.AutoSize = true;
            this.lbTrustIDCaption.Location = new System.Drawing.Point(13, 44);
            this.lbTrustIDCaption.Name = "lbTrustIDCaption";
            this.lbTrustIDCaption.Size = new System.Drawing.Size(77, 12);
            this.lbTrustIDCaption.TabIndex = 16;
            // 
            // txt_TrustID
            // 
            this.txt_TrustID.AutoSize = true;
            this.txt_TrustID.Location = new System.Drawing.Point(96, 44);
            this.txt_TrustID.Name = "txt_TrustID";
            this.txt_TrustID.Size = new System.Drawing.Size(41, 12);
            this.txt_TrustID.TabIndex = 17;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.btnPreCycle);
            this.pnlMain.Controls.Add(this.lb_CertUserInfo);
            this.pnlMain.Controls.Add(this.grpCert);
            this.pnlMain.Controls.Add(this.grpStampParam);
            this.pnlMain.Controls.Add(this.m_pbImage);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new System.Drawing.Size(548, 239);
            this.pnlMain.TabIndex = 1;
            // 
            // lb_CertUserInfo
            // 
            this.lb_CertUserInfo.Location = new System.Drawing.Point(12, 186);
            this.lb_CertUserInfo.Name = "lb_CertUserInfo";
            this.lb_CertUserInfo.Size = new System.Drawing.Size(160, 12);
            this.lb_CertUserInfo.TabIndex = 24;
            this.lb_CertUserInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // grpCert
            // 
            this.grpCert.Controls.Add(this.btnViewCert);
            this.grpCert.Controls.Add(this.lbCertSNCaption);
            this.grpCert.Controls.Add(this.lb_CertSN);
            this.grpCert.Controls.Add(this.lbTrustIDCaption);
            this.grpCert.Controls.Add(this.txt_TrustID);
            this.grpCert.Location = new System.Drawing.Point(191, 133);
            this.grpCert.Name = "grpCert";
            this.grpCert.Size = new System.Drawing.Size(345, 92);
            this.grpCert.TabIndex = 23;
            this.grpCert.TabStop = false;
            // 
            // lbCertSNCaption
            // 
            this.lbCertSNCaption.AutoSize = true;
            this.lbCertSNCaption.Location = new System.Drawing.Point(13, 21);
            this.lbCertSNCaption.Name = "lbCertSNCaption";
            this.lbCertSNCaption.Size = new System.Drawing.Size(77, 12);
            this.lbCertSNCaption.TabIndex = 20;
            // 
            // lb_CertSN
            // 
            this.lb_CertSN.AutoSize = true;
            this.lb_CertSN.Location = new System.Drawing.Point(96, 20);
            this.lb_CertSN.Name = "lb_CertSN";
            this.lb_CertSN.Size = new System.Drawing.Size(77, 12);
            this.lb_CertSN.TabIndex = 21;
            // 
            // grpStampParam
            // 
            this.grpStampParam.Controls.Add(this.lbGuidCaption);
            this.grpStampParam.Controls.Add(this.txt_Guid);
            this.grpStampParam.Controls.Add(this.lbAtPageCaption);
            this.grpStampParam.Controls.Add(this.textBox4);
            this.grpStampParam.Controls.Add(this.m_lbAtPage);
            this.grpStampParam.Controls.Add(this.lbHeightCaption);
            this.grpStampParam.Controls.Add(this.textBox3);
            this.grpStampParam.Controls.Add(this.lbPositionCaption);
            this.grpStampParam.Controls.Add(this.lbXCaption);
            this.grpStampParam.Controls.Add(this.lbWidthCaption);
            this.grpStampParam.Controls.Add(this.txt_BX);
            this.grpStampParam.Controls.Add(this.lbSizeCaption);
            this.grpStampParam.Controls.Add(this.txt_BY);
            this.grpStampParam.Controls.Add(this.lbYCaption);
            this.grpStampParam.Location = new System.Drawing.Point(191, 12);
            this.grpStampParam.Name = "grpStampParam";
            this.grpStampParam.Size = new System.Drawing.Size(345, 115);
            this.grpStampParam.TabIndex = 22;
            this.grpStampParam.TabStop = false;
            // 
            // lbGuidCaption
            // 
            this.lbGuidCaption.AutoSize = true;
            this.lbGuidCaption.Location = new System.Drawing.Point(13, 21);
            this.lbGuidCaption.Name = "lbGuidCaption";
            this.lbGuidCaption.Size = new System.Drawing.Size(65, 12);
            this.lbGuidCaption.TabIndex = 18;
            // 
            // txt_Guid
            // 
            this.txt_Guid.AutoSize = true;
            this.txt_Guid.Location = new System.Drawing.Point(82, 20);
            this.txt_Guid.Name = "txt_Guid";
            this.txt_Guid.Size = new System.Drawing.Size(65, 12);
            this.txt_Guid.TabIndex = 19;
            // 
            // lbAtPageCaption
            // 
            this.lbAtPageCaption.AutoSize = true;
            this.lbAtPageCaption.Location = new System.Drawing.Point(13, 43);
            this.lbAtPageCaption.Name = "lbAtPageCaption";
            this.lbAtPageCaption.Size = new System.Drawing.Size(65, 12);
            this.lbAtPageCaption.TabIndex = 1;
            // 
            // textBox4
            // 
            this.textBox4.AutoSize = true;
            this.textBox4.Location = new System.Drawing.Point(284, 86);
            this.textBox4.Name = "textBox4";
            this.textBox4.Size = new System.Drawing.Size(17, 12);
            this.textBox4.TabIndex = 15;
            this.textBox4.Click += new System.EventHandler(this.textBox4_Click);
            // 
            // m_lbAtPage
            // 
            this.m_lbAtPage.AutoSize = true;
            this.m_lbAtPage.Location = new System.Drawing.Point(84, 42);
            this.m_lbAtPage.Name = "m_lbAtPage";
            this.m_lbAtPage.Size = new System.Drawing.Size(35, 12);
            this.m_lbAtPage.TabIndex = 7;
            // 
            // lbHeightCaption
            // 
            this.lbHeightCaption.AutoSize = true;
            this.lbHeightCaption.Location = new System.Drawing.Point(221, 86);
            this.lbHeightCaption.Name = "lbHeightCaption";
            this.lbHeightCaption.Size = new System.Drawing.Size(65, 12);
            this.lbHeightCaption.TabIndex = 13;
            // 
            // textBox3
            // 
            this.textBox3.AutoSize = true;
            this.textBox3.Location = new System.Drawing.Point(161, 85);
            this.textBox3.Name = "textBox3";
            this.textBox3.Size = new System.Drawing.Size(17, 12);
            this.textBox3.TabIndex = 14;
            // 
            // lbPositionCaption
            // 
            this.lbPositionCaption.AutoSize = true;
            this.lbPositionCaption.Location = new System.Drawing.Point(13, 64);
            this.lbPositionCaption.Name = "lbPositionCaption";
            this.lbPositionCaption.Size = new System.Drawing.Size(65, 12);
            this.lbPositionCaption.TabIndex = 2;
            // 
            // lbXCaption
            // 
            this.lbXCaption.AutoSize = true;
            this.lbXCaption.Location = new System.Drawing.Point(84, 63);
            this.lbXCaption.Name = "lbXCaption";
            this.lbXCaption.Size = new System.Drawing.Size(71, 12);
            this.lbXCaption.TabIndex = 8;
            // 
            // lbWidthCaption
            // 
            this.lbWidthCaption.AutoSize = true;
            this.lbWidthCaption.Location = new System.Drawing.Point(90, 85);
            this.lbWidthCaption.Name = "lbWidthCaption";
            this.lbWidthCaption.Size = new System.Drawing.Size(65, 12);
            this.lbWidthCaption.TabIndex = 12;
            // 
            // txt_BX
            // 
            this.txt_BX.Location = new System.Drawing.Point(161, 59);
            this.txt_BX.Name = "txt_BX";
            this.txt_BX.Size = new System.Drawing.Size(50, 21);
            this.txt_BX.TabIndex = 10;
            // 
            // lbSizeCaption
            // 
            this.lbSizeCaption.AutoSize = true;
            this.lbSizeCaption.Location = new System.Drawing.Point(13, 86);
            this.lbSizeCaption.Name = "lbSizeCaption";
            this.lbSizeCaption.Size = new System.Drawing.Size(65, 12);
            this.lbSizeCaption.TabIndex = 3;
            // 
            // txt_BY
            // 
            this.txt_BY.Location = new System.Drawing.Point(284, 59);
            this.txt_BY.Name = "txt_BY";
            this.txt_BY.Size = new System.Drawing.Size(50, 21);
            this.txt_BY.TabIndex = 11;
            // 
            // lbYCaption
            // 
            this.lbYCaption.AutoSize = true;
            this.lbYCaption.Location = new System.Drawing.Point(215, 63);
            this.lbYCaption.Name = "lbYCaption";
            this.lbYCaption.Size = new System.Drawing.Size(71, 12);
            this.lbYCaption.TabIndex = 9;
            // 
            // m_pbImage
            // 
            this.m_pbImage.BackColor = System.Drawing.Color.White;
            this.m_pbImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_pbImage.Location = new System.Drawing.Point(12, 12);
            this.m_pbImage.Name = "m_pbImage";
            this.m_pbImage.Size = new System.Drawing.Size(160, 160);
            this.m_pbImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.m_pbImage.TabIndex = 0;
            this.m_pbImage.TabStop = false;
            this.m_pbImage.Click += new System.EventHandler(this.m_pbImage_Click);
            // 
            // btnPreCycle
            // 
            this.btnPreCycle.Location = new System.Drawing.Point(48, 204);
            this.btnPreCycle.Name = "btnPreCycle";
            this.btnPreCycle.Size = new System.Drawing.Size(75, 23);
            this.btnPreCycle.TabIndex = 3;
            this.btnPreCycle.UseVisualStyleBackColor = true;
            this.btnPreCycle.Click += new System.EventHandler(this.btnPreCycle_Click);
            // 
            // StampParamWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(548, 279);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StampParamWindow";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.StampParamWindow_Load);
            this.pnlBottom.ResumeLayout(false);
            this.pnlMain.ResumeLayout(false);
            this.grpCert.ResumeLayout(false);
            this.grpCert.PerformLayout();
            this.grpStampParam.ResumeLayout(false);
            this.grpStampParam.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbImage)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
