using System;
using System.ComponentModel;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace BrimeTor.UI.Dialog
{
    /// <summary>
    /// 签章验证详情：显示一个签名的验证结果（Verifier.VerifySignObject），可查看签名证书链和时间戳。
    /// StampBox opens it from a seal on the page.
    /// </summary>
    public class VerifyDetailForm : Form
    {
        private X509Certificate2 m_Cert;

        private BrimeTor.Verifier.VerifySignObject m_VerifyObj;

        private IContainer components = null;
        private Label lblResult;
        private ListView lvDetail;
        private Button btnCertChain;
        private Button btnTimeStamp;
        private Button btnClose;

        /// <summary>
        /// A null certificate disables the chain button and leaves the three certificate rows out
        /// of the list.
        /// </summary>
        public VerifyDetailForm(X509Certificate2 cert)
        {
            InitializeComponent();
            m_Cert = cert;
            btnCertChain.Enabled = cert != null;
        }

        /// <summary>
        /// 设置并显示验证结果
        /// </summary>
        public void SetVerifyObj(BrimeTor.Verifier.VerifySignObject verifyObj)
        {
            // The rows are cleared before the null check, so null leaves an empty list. It does
            // not touch lblResult or btnTimeStamp.
            m_VerifyObj = verifyObj;
            lvDetail.Items.Clear();
            if (verifyObj == null)
            {
                return;
            }

            // The summary line: a tampered signature outranks an untrusted certificate.
            if (!verifyObj.IsValid)
            {
                lblResult.Text = "签名无效：文档在签名后被修改";
                lblResult.ForeColor = Color.Red;
            }
            else if (!verifyObj.IsTrust)
            {
                lblResult.Text = "签名有效，但签名证书不受信任";
                lblResult.ForeColor = Color.DarkOrange;
            }
            else
            {
                lblResult.Text = "签名有效";
                lblResult.ForeColor = Color.Green;
            }

            AddItem("签名域", verifyObj.FieldName);
            AddItem("版本", verifyObj.Revision.ToString());
            AddItem("签章人", verifyObj.SignCertificateName);
            AddItem("签章时间", verifyObj.SignDate.ToString());
            AddItem("签名有效", verifyObj.IsValid ? "是" : "否");
            AddItem("证书可信", verifyObj.IsTrust ? "是" : "否");
            AddItem("验证信息", verifyObj.IsTamper);
            AddItem("签章原因", verifyObj.Reason);
            AddItem("签章地点", verifyObj.Location);
            AddItem("印章名称", verifyObj.SealName);
            AddItem("印章编号", verifyObj.SealID);
            AddItem("制章日期", verifyObj.MakeSealDate);
            AddItem("印章有效期", verifyObj.SealExpireDate);
            AddItem("摘要算法", verifyObj.HashAlg);
            AddItem("签名算法", verifyObj.SignAlg);
            AddItem("签名工具", verifyObj.SignTool);
            if (m_Cert != null)
            {
                AddItem("证书序列号", m_Cert.SerialNumber);
                AddItem("证书颁发者", m_Cert.Issuer);
                AddItem("证书有效期", m_Cert.NotBefore.ToString() + " - " + m_Cert.NotAfter.ToString());
            }
            // btnTimeStamp starts disabled and is enabled only when the signature carries a
            // timestamp.
            if (verifyObj.TimeStamp == null)
            {
                AddItem("时间戳", "无");
                btnTimeStamp.Enabled = false;
            }
            else
            {
                // The timestamp's generation time is shown in local time.
                AddItem("时间戳", verifyObj.TimeStamp.TimeStampInfo.GenTime.ToLocalTime().ToString());
                AddItem("时间戳证书", verifyObj.TspCertName);
                btnTimeStamp.Enabled = true;
            }
        }

        /// <summary>
        /// Empty values are left out.
        /// </summary>
        private void AddItem(string name, string value)
        {
            // Null or empty values add no row, so absent optional fields leave no blank lines.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            ListViewItem item = new ListViewItem(name);
            item.SubItems.Add(value);
            // The full value also goes in the tooltip, since the 330-pixel column can cut it.
            item.ToolTipText = value;
            lvDetail.Items.Add(item);
        }

        private void btnCertChain_Click(object sender, EventArgs e)
        {
            CertChainForm cf = new CertChainForm(m_Cert);
            cf.ShowDialog();
        }

        private void btnTimeStamp_Click(object sender, EventArgs e)
        {
            // m_VerifyObj stays null until SetVerifyObj gets one.
            if (m_VerifyObj == null || m_VerifyObj.TimeStamp == null)
            {
                return;
            }
            TimeStampInfoForm tf = new TimeStampInfoForm(m_VerifyObj.TimeStamp);
            tf.ShowDialog();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnClose is both AcceptButton and CancelButton, so Enter and Esc both close with
        /// DialogResult.Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblResult = new Label();
            this.lvDetail = new ListView();
            this.btnCertChain = new Button();
            this.btnTimeStamp = new Button();
            this.btnClose = new Button();
            this.SuspendLayout();
            // 
            // lblResult
            // 
            this.lblResult.Font = new Font(Control.DefaultFont.FontFamily, 11F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.lblResult.Location = new Point(12, 9);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new Size(456, 24);
            this.lblResult.TabIndex = 0;
            this.lblResult.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // lvDetail
            // 
            this.lvDetail.Columns.Add("项目", 110, HorizontalAlignment.Left);
            this.lvDetail.Columns.Add("内容", 330, HorizontalAlignment.Left);
            this.lvDetail.FullRowSelect = true;
            this.lvDetail.GridLines = true;
            this.lvDetail.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            this.lvDetail.Location = new Point(12, 40);
            this.lvDetail.MultiSelect = false;
            this.lvDetail.Name = "lvDetail";
            this.lvDetail.ShowItemToolTips = true;
            this.lvDetail.Size = new Size(456, 330);
            this.lvDetail.TabIndex = 1;
            this.lvDetail.View = View.Details;
            // 
            // btnCertChain
            // 
            this.btnCertChain.Location = new Point(12, 382);
            this.btnCertChain.Name = "btnCertChain";
            this.btnCertChain.Size = new Size(90, 25);
            this.btnCertChain.TabIndex = 2;
            this.btnCertChain.Text = "查看证书";
            this.btnCertChain.UseVisualStyleBackColor = true;
            this.btnCertChain.Click += new EventHandler(this.btnCertChain_Click);
            // 
            // btnTimeStamp
            // 
            this.btnTimeStamp.Enabled = false;
            this.btnTimeStamp.Location = new Point(110, 382);
            this.btnTimeStamp.Name = "btnTimeStamp";
            this.btnTimeStamp.Size = new Size(90, 25);
            this.btnTimeStamp.TabIndex = 3;
            this.btnTimeStamp.Text = "时间戳";
            this.btnTimeStamp.UseVisualStyleBackColor = true;
            this.btnTimeStamp.Click += new EventHandler(this.btnTimeStamp_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(393, 382);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(75, 25);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // VerifyDetailForm
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.ClientSize = new Size(480, 419);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.lvDetail);
            this.Controls.Add(this.btnCertChain);
            this.Controls.Add(this.btnTimeStamp);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VerifyDetailForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "签章详细信息";
            this.ResumeLayout(false);
        }
    }
}
