/*
 * Fills a combo box with the current user's personal-store certificates. When the user commits a
 * choice, that certificate becomes the user's certificate and the stamps read for it are reloaded.
 * initCertList runs from the Load handler and keeps keyList in the same order as the combo items,
 * so a selected index maps back to the full dictionary key. The selection handler shows a progress
 * tip and loads stamp data through TokenReader. It then either refreshes MyStampControl or shows
 * the red warning label when no stamp is found.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BrimeTor.Util;
using BrimeTor.UI.PdfViewer;
using BrimeTor.UI.Dialog;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using BrimeTor.Signer;
using BrimeTor.Token;

namespace BrimeTor.UI.CustomControl
{
    public partial class SelectCertControl : UserControl
    {
        private Dictionary<String, X509Certificate2> m_certList;
        private X509Certificate2 m_selectedCert = null;
        /// <summary>
        /// Full dictionary keys in combo-item order, so entry i of this list belongs to combo item
        /// i.
        /// </summary>
        private List<String> keyList;

        public SelectCertControl()
        {
            InitializeComponent();
            lblCertWarning.Visible = false;
        }

        /// <summary>
        /// 显示证书列表.
        /// </summary>
        private void initCertList()
        {
            try
            {
                keyList = new List<String>();
                //获取证书列表
                m_certList = CSPSigner.GetCertList(StoreName.My, StoreLocation.CurrentUser);
                //显示证书列表
                foreach (String key in m_certList.Keys)
                {
                    char splitChar = '_';
                    // Only the second '_'-separated part is shown, so key "a_b_c" shows "b". A key
                    // without '_' throws IndexOutOfRangeException, which the catch below logs and
                    // reports, and the items added before it stay in the list.
                    string[] subStr = key.Split(splitChar);
                    this.cbSelectCert.Items.Add(subStr[1]);
                    keyList.Add(key);
                }
                //设定默认值
                this.cbSelectCert.Text = "証明書選択";
            }
            catch (Exception ex)
            {
                SystemLogger.Log("SelectCertControl.initCertList", SystemLogger.LogLevel.ERROR, ex);
                ExceptionBox.Show(ErrorLevel.ERROR,new LocalException(5000,"意外操作"));

            }
        }

        private void cbSelectCert_SelectionChangeCommitted(object sender, EventArgs e)
        {
            try
            {
                if(!this.Visible)
                {
                    return;
                }

                ComboBox cb = (ComboBox)sender;
                // SelectedIndex indexes keyList directly, which relies on initCertList adding
                // items and keys in step.
                string selectItem = keyList[cb.SelectedIndex];

                if (m_certList.ContainsKey(selectItem))
                {
                    m_certList.TryGetValue(selectItem, out m_selectedCert);
                }
                // m_selectedCert is not cleared before the lookup, so a missing key leaves the
                // earlier choice in place; this branch only catches a null value when no earlier
                // selection stored one.
                if (m_selectedCert == null)
                {
                    LocalException le = new LocalException(2002);
                    ExceptionBox.Show(ErrorLevel.ERROR,le);
                    BookContainer.Instance.Focus();
                    return;

                }
                UserInfo.SetUserCert(m_selectedCert);
                TipsBox2.Instance.ShowTipCenter("変更中...");

                //获取证书ID
                string user_certid = CertificateUtil.GetCertOnlyID(m_selectedCert);
                //获取Token文件中的印章数据
                TokenReader.GetStampDataByPfx(m_selectedCert, user_certid);
                List<OBVAVANStamp> stampList = TokenReader.GetStampList();
                // With no stamps, MyStampControl is not refreshed and keeps the stamps it had
                // before.
                if (stampList.Count == 0)
                {
                    lblCertWarning.Text = "この証明書は版がありません";
                    lblCertWarning.Visible = true;
                }
                else
                {
                    lblCertWarning.Visible = false;
                    MyStampControl.Instance.RefreshView(stampList);
                }
                
            }
            catch (Exception ex)
            {
                // The tip is hidden before the error box appears, and finally hides it again on
                // every path, including the early returns.
                TipsBox2.Instance.HideTip();
                SystemLogger.Log("SelectCertControl.cbSelectCert_SelectionChangeCommitted", SystemLogger.LogLevel.ERROR, ex);
                ExceptionBox.Show(ErrorLevel.ERROR,
                    new LocalException(3000, "証明書の変更でエラー発生し、起動できません。再起動してください"));
            }
            finally
            {            
                TipsBox2.Instance.HideTip();
            }

        }

        //加载页面后，加载证书列表
        private void SelectCertControl_Load(object sender, EventArgs e)
        {
            initCertList();
        }

        private void cbSelectCert_MouseLeave(object sender, EventArgs e)
        {
            // Focus moves to the parent and then to BookContainer, so BookContainer holds focus
            // once the pointer leaves the combo box.
            if (sender.GetType() == typeof(ComboBox))
            {
                if (((ComboBox)sender).Parent != null)
                {
                    ((ComboBox)sender).Parent.Focus();
                    // 如果手形模式, 抬起鼠标后, 由于鼠标行为的改变, 将覆盖图标
                    BookContainer.Instance.Focus();
                }
            }
        }

    }
}
