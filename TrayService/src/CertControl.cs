using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace TrayService
{
    /// <summary>
    /// 证书视图：列出登录证书的使用者、颁发者和有效期
    /// </summary>
    public class CertControl : UserControl
    {
        private readonly ListView listCert = new ListView();

        public CertControl()
        {
            listCert.Dock = DockStyle.Fill;
            listCert.View = View.Details;
            listCert.FullRowSelect = true;
            // The columns must stay in this order: SetCertList fills each row as subject, issuer,
            // expiry date.
            listCert.Columns.Add("使用者", 160);
            listCert.Columns.Add("颁发者", 160);
            listCert.Columns.Add("有效期至", 120);
            Dock = DockStyle.Fill;
            Controls.Add(listCert);
        }

        public void SetCertList(List<X509Certificate2> list)
        {
            // Clearing before the null check means a null list empties the view instead of keeping
            // the previous certificates.
            ClearCertList();
            if (list == null) return;
            foreach (X509Certificate2 cert in list)
            {
                // With false GetNameInfo reads the subject and with true the issuer. NotAfter is
                // local time, shown as a date only.
                listCert.Items.Add(new ListViewItem(new[]
                {
                    cert.GetNameInfo(X509NameType.SimpleName, false),
                    cert.GetNameInfo(X509NameType.SimpleName, true),
                    cert.NotAfter.ToString("yyyy-MM-dd")
                }));
            }
        }

        public void ClearCertList()
        {
            listCert.Items.Clear();
        }
    }
}
