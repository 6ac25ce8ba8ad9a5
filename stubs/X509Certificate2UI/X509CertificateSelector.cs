// Stand-in for X509Certificate2UI.SelectFromCollection, the Windows certificate picker
// CSPSigner.SelectCert shows (Mono throws NotImplementedException there). On Windows it hands
// over to the real dialog; elsewhere it shows a plain WinForms list of the certificates (subject,
// issuer, validity) with OK and Cancel. Cancel gives an empty collection, as the real dialog does.
using System;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

namespace BrimeTor.Signer
{
    public static class X509CertificateSelector
    {
        public static X509Certificate2Collection SelectFromCollection(X509Certificate2Collection certificates, string title,
            string message, X509SelectionFlag selectionFlag)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                return X509Certificate2UI.SelectFromCollection(certificates, title, message, selectionFlag);
            }
            X509Certificate2Collection selected = new X509Certificate2Collection();
            using (Form form = new Form())
            {
                form.Text = title;
                form.ClientSize = new Size(560, 300);
                form.StartPosition = FormStartPosition.CenterScreen;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                Label label = new Label { Text = message, Location = new Point(10, 8), Size = new Size(540, 20) };
                ListBox list = new ListBox { Location = new Point(10, 32), Size = new Size(540, 220), HorizontalScrollbar = true };
                list.SelectionMode = selectionFlag == X509SelectionFlag.MultiSelection ? SelectionMode.MultiExtended : SelectionMode.One;
                foreach (X509Certificate2 cert in certificates)
                {
                    list.Items.Add(cert.GetNameInfo(X509NameType.SimpleName, false) + "  |  " + cert.GetNameInfo(X509NameType.SimpleName, true)
                        + "  |  " + cert.NotBefore.ToString("yyyy-MM-dd") + " - " + cert.NotAfter.ToString("yyyy-MM-dd"));
                }
                if (list.Items.Count > 0)
                {
                    list.SelectedIndex = 0;
                }
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(380, 262), Size = new Size(80, 26) };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(470, 262), Size = new Size(80, 26) };
                list.DoubleClick += (s, e) => { form.DialogResult = DialogResult.OK; };
                form.Controls.AddRange(new Control[] { label, list, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() == DialogResult.OK)
                {
                    foreach (int i in list.SelectedIndices)
                    {
                        selected.Add(certificates[i]);
                    }
                }
            }
            return selected;
        }
    }
}
