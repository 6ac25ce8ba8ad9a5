/*
 * Toolbar user control whose buttons open a PDF, add a certificate-bound stamp to the document
 * shown in PdfViewControl, sign that stamp, upload or save the file, and open a login dialog. Each
 * handler reads shared state from singletons such as MainForm.Instance, PdfViewControl.Instance
 * and BookContainer.DocumentPDU, and most of them hand keyboard focus back to
 * BookContainer.Instance when they finish. The stamp handlers first get a certificate, then record
 * it with UserInfo and load its stamps through StampReader, and finally replace any stamp already
 * on the document. The static helpers keep only certificates that pass both an extension-tail
 * check and a digital-signature key-usage check. Which handler a button runs is set only by the
 * Click wiring in InitializeComponent; for example, btnOpen runs AppendStampWithFile and btnPrint
 * runs AppendStampUK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BrimeTor.Signer;
using BrimeTor.Token;
using BrimeTor.UI.PdfViewer;
using BrimeTor.UI.Dialog;
using BrimeTor.Util;
using BrimeTor.Properties;
using System.Security.Cryptography.X509Certificates;
using CustomComboBox;

namespace BrimeTor.UI
{
    /// <summary>
    /// 操作"证书、盖章、签名、保存"的按钮控件
    /// </summary>
    public class SimpleButton : UserControl
    {
        #region 构造函数
        /// <summary>
        /// 默认构造函数
        /// </summary>
        public SimpleButton()
        {
            // The designer sets up the controls first, so the visibility settings below override
            // the designer values; stampBox is hidden even though the designer leaves it visible.
            InitializeComponent();
            btnAppendStamp.Visible = false;
            stampBox.Visible = false;
            btnOpen.Visible = true;
        }
        #endregion

        #region 事件处理
        /// <summary>
        /// 当文件上传服务器成功后到此界面时，按钮读取上传的文件
        /// </summary>
        private void FileLoadInNew(object sender, EventArgs e)
        {
            //读取临时文件
            string filePath = MainForm.Instance.FilePath;
            // An empty original file name is passed, so the viewer receives only the temporary
            // path taken from MainForm.
            string orgFileName = "";
            PdfViewControl.Instance.XOpenFile(filePath, orgFileName);
        }

        /// <summary>
        /// 为文档添加UK盖章
        /// </summary>
        private void AppendStampUK(object sender, EventArgs e)
        {
            X509Certificate2 cert = null;
            // Any exception while choosing the certificate is reported as error 2000 with the
            // DataBankNoInstall message, and the handler stops.
            try
            {
                //取得选用的证书
                cert = CSPSigner.GetSelectCert();
            }
            catch
            {
                LocalException localEx = new LocalException(2000, ERROR_Msg_Config.DataBankNoInstall);
                ExceptionBox.Show(ErrorLevel.ERROR, localEx);
                BookContainer.Instance.Focus();
                return;

            }
            // A null certificate with no exception is reported separately as error 2002.
            if (cert == null)
            {
                LocalException localEx = new LocalException(2002);
                ExceptionBox.Show(ErrorLevel.ERROR, localEx);
                BookContainer.Instance.Focus();
                return;
            }

            // The certificate is stored before the stamps are loaded, and the StampReader getters
            // below read what LoadStampListFromCert has just loaded for this certificate.
            UserInfo.SetUserCert(cert);//保存用户选择的证书
            StampReader.LoadStampListFromCert(cert);//从用户证书中，初始过取得印章

            TokenInfo tokenInfo = StampReader.GetTokenInfo();
            List<OBVAVANStamp> list = StampReader.GetStampList();
            // Only the first stamp loaded for the certificate is used; the stampBox selection has
            // no effect here.
            OBVAVANStamp stamp = list[0];

            // An existing stamp is deleted before the new one is appended, so after each run the
            // document carries only the stamp from this certificate.
            if (BookContainer.DocumentPDU.ListStampPDU.Count == 0)
            {
                PdfViewControl.Instance.AppendStamp(tokenInfo, stamp);//上传印章图片
            }
            else
            {
                PdfViewControl.Instance.DeleteStamp();//先删除印章
                PdfViewControl.Instance.AppendStamp(tokenInfo, stamp);//上传印章图片
            }
            // The newly appended stamp is signed right away, which is where this handler differs
            // from AppendStampWithFile.
            PdfViewControl.Instance.SignStamp();//对印章中的norefid进行签名
            BookContainer.Instance.Focus();
        }


        /// <summary>
        /// 为文档添加文件盖章
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AppendStampWithFile(object sender, EventArgs e)
        {
            // The certificate here comes from TokenReader at index 0 rather than from a selection
            // call, and the failure paths are the same as in AppendStampUK.
            X509Certificate2 cert = null;
            try
            {
                //取得选用的证书
                cert = TokenReader.GetX509Certificate2(0);
            }
            catch
            {
                LocalException localEx = new LocalException(2000, ERROR_Msg_Config.DataBankNoInstall);
                ExceptionBox.Show(ErrorLevel.ERROR, localEx);
                BookContainer.Instance.Focus();
                return;
            }
            if (cert == null)
            {
                LocalException localEx = new LocalException(2002);
                ExceptionBox.Show(ErrorLevel.ERROR, localEx);
                BookContainer.Instance.Focus();
                return;
            }

            UserInfo.SetUserCert(cert);//保存用户选择的证书
            StampReader.LoadStampListFromCert(cert);//从用户证书中，导入印章

            TokenInfo tokenInfo = StampReader.GetTokenInfo();
            List<OBVAVANStamp> list = StampReader.GetStampList();
            OBVAVANStamp stamp = list[0];

            // The stamp is replaced in the same way as in AppendStampUK, but it is not signed;
            // SignStamp has to be triggered by another button.
            if (BookContainer.DocumentPDU.ListStampPDU.Count == 0)
            {
                PdfViewControl.Instance.AppendStamp(tokenInfo, stamp);//上传印章图片
            }
            else
            {
                PdfViewControl.Instance.DeleteStamp();//先删除印章
                PdfViewControl.Instance.AppendStamp(tokenInfo, stamp);//上传印章图片
            }
            BookContainer.Instance.Focus();
        }

        /// <summary>
        /// 重新上传文件 
        /// </summary>
        private void UploadFileAction(object sender, EventArgs e)
        {
            try
            {
                string serverPath = MainForm.Instance.UploadPath;
                DateTime today = System.DateTime.Now;
                // The 14-digit timestamp goes in front of the original name, so an original name
                // of "a.b.pdf" uploads as the timestamp followed by "a.b.pdf".
                string todayProfix = string.Format("{0:yyyyMMddHHmmss}", today);
                // The match is case-sensitive and anchored at the end of the name. When it fails,
                // for example on "X.PDF", group 1 is empty and the uploaded name becomes just the
                // timestamp plus ".pdf".
                Match match = Regex.Match(PdfViewControl.Instance.M_OriginalFileName, "^(.*?)(\\.pdf)$");
                string postfix = match.Groups[1].Value + ".pdf";
                string fileName = todayProfix + postfix;
                PdfViewControl.Instance.UploadFile(serverPath, fileName);
            }
            catch (Exception ex)
            {
                // Any failure, including one raised by UploadFile, is shown as error 2000 carrying
                // the exception message, and focus is returned in both cases.
                LocalException localEx = new LocalException(2000, ex.Message);
                // 显示错误消息框
                ExceptionBox.Show(ErrorLevel.ERROR, localEx);
            }
            BookContainer.Instance.Focus();
        }

        /// <summary>
        /// 设置盖章下拉框
        /// </summary>
        public void SetStampBoxDropDownControl(ListBox stampList)
        {
            // This must run before InitStampBoxList, because that method casts DropDownControl to
            // a ListBox and the designer leaves it null.
            stampBox.DropDownControl = stampList;
        }

        /// <summary>
        /// 初始化盖章下拉框列表
        /// </summary>
        /// <param name="list"></param>
        public void InitStampBoxList(List<OBVAVANStamp> list)
        {
            // Any exception here, such as a drop-down that is missing or is not a ListBox, is
            // caught and ignored, which leaves the list in whatever state it had reached.
            try
            {
                ListBox stampListBox = (ListBox)stampBox.DropDownControl;
                stampListBox.Items.Clear();
                foreach (OBVAVANStamp item in list)
                {
                    stampListBox.Items.Add(item);
                }
                // With an empty list the text and size stay unchanged. Otherwise the first stamp
                // is selected and its name is shown in the combo box.
                if (stampListBox.Items.Count > 0)
                {
                    stampListBox.SelectedIndex = 0;
                    OBVAVANStamp stamp = (OBVAVANStamp)stampListBox.SelectedItem;
                    stampBox.Text = stamp.Name;
                    // The list is sized to fit every item with no scrolling; three items of 12 px
                    // give a height of 36, and the drop-down size is set to match.
                    stampListBox.Height = stampListBox.Items.Count * stampListBox.ItemHeight;
                    stampBox.ControlSize = new Size(stampListBox.Width, stampListBox.Height);
                }

            }
            catch
            {

            }
        }


        /// <summary>
        /// 得到选中的证书
        /// </summary>
        /// <param name="storeName"></param>
        /// <param name="storeLocation"></param>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        private static X509Certificate2 GetCert(StoreName storeName, StoreLocation storeLocation,
                                               string title, string message)
        {
            X509Certificate2 x509 = null;
            X509Store store = new X509Store(storeName, storeLocation);
            // The store is opened read-only and closed again before the method returns.
            store.Open(OpenFlags.ReadOnly);

            //获取可签名证书列表
            X509Certificate2Collection certList = GetPermitSignCert(store.Certificates);

            //打开证书选择对话框
            X509Certificate2Collection scollection = X509Certificate2UI.SelectFromCollection(certList
                , title, message, X509SelectionFlag.SingleSelection);

            // A cancelled dialog returns an empty collection, so the method returns null.
            if (scollection.Count > 0)
            {
                X509Certificate2Enumerator enumerator = scollection.GetEnumerator();
                enumerator.MoveNext();
                x509 = enumerator.Current;
            }
            store.Close();

            return x509;
        }

        /// <summary>
        /// 得到允许签名的证书
        /// </summary>
        /// <param name="certList"></param>
        /// <returns></returns>
        public static X509Certificate2Collection GetPermitSignCert(X509Certificate2Collection certList)
        {
            X509Certificate2Collection collect = new X509Certificate2Collection();
            X509Certificate2Enumerator enumerator = certList.GetEnumerator();
            while (enumerator.MoveNext())
            {
                // A certificate is kept only when both checks pass; the extension check runs first
                // and && short-circuits the second.
                if (IsPermissionCert(enumerator.Current) && IsSignCert(enumerator.Current))
                {
                    collect.Add(enumerator.Current);
                }
            }
            return collect;
        }

        /// <summary>
        /// 证书是否有印章
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        public static bool IsPermissionCert(X509Certificate2 cert)
        {
            // These are the fixed 20 bytes that the end of the extension's raw data is compared
            // against.
            Byte[] bytes = new byte[] { 0x77, 0x43, 0x09, 0x10, 0xf7, 0x15, 0x8b, 0x3a, 0xb0, 0x11, 
                                        0xd2, 0x4c, 0x7b, 0x07, 0x94, 0x04, 0xf0, 0x14, 0x54, 0x46 };
            X509Extension ext = null;
            if (cert.Extensions.Count > 0)
            {
                X509ExtensionEnumerator enumerator = cert.Extensions.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Type type = enumerator.Current.GetType();
                    // Only extensions whose runtime type name is exactly X509Extension are looked
                    // at here; specialised extension types are skipped.
                    if (type.Name.Equals("X509Extension"))
                    {
                        ext = enumerator.Current;
                        if (ext.Oid.Value.Equals("1.2.86.21.1.6"))
                        {
                            break;
                        }
                    }
                }
                // The check fails when no plain extension was seen, or when its raw data is
                // shorter than the 20-byte table.
                if (ext == null || ext.RawData.Length < bytes.Length)
                {
                    return false;
                }
                Byte[] bytesForSerial = new Byte[bytes.Length];
                // The last 20 bytes are taken; with 25 bytes of raw data the copy starts at index
                // 5 and covers indexes 5 to 24.
                int index = ext.RawData.Length - bytesForSerial.Length;
                System.Array.Copy(ext.RawData, index, bytesForSerial, 0, bytesForSerial.Length);

                // Both arrays are turned into hyphen-separated hex strings, so the comparison
                // amounts to a byte-by-byte equality test.
                string certSerial = BitConverter.ToString(bytesForSerial);
                string serial = BitConverter.ToString(bytes);
                if (certSerial.Equals(serial))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        ///证书是否有签名
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        public static bool IsSignCert(X509Certificate2 cert)
        {
            // A certificate with no extensions, or with no key-usage extension, is treated as
            // unable to sign.
            X509KeyUsageExtension keyUsage = null;
            if (cert.Extensions.Count > 0)
            {
                X509ExtensionEnumerator enumerator = cert.Extensions.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    Type type = enumerator.Current.GetType();
                    if (type.Name.Equals("X509KeyUsageExtension"))
                    {
                        keyUsage = (X509KeyUsageExtension)enumerator.Current;
                        break;
                    }
                }
                if (keyUsage == null)
                {
                    return false;
                }
                // Other key-usage flags can be present as well; only the DigitalSignature bit is
                // tested.
                if ((keyUsage.KeyUsages & X509KeyUsageFlags.DigitalSignature) != 0)
                {
                    return true;
                }
            }
             return false;
        }

        /// <summary>
        /// 执行签名任务
        /// </summary>
        private void SignAction(object sender, EventArgs e)
        {
            // Signing needs a stamp already on the document; without one the user is prompted and
            // nothing is signed.
            if (BookContainer.DocumentPDU.ListStampPDU.Count == 0)
            {
                MessageBox.Show("请先选择印章");
                return;
            }
            PdfViewControl.Instance.SignStamp();
            BookContainer.Instance.Focus();

        }

        /// <summary>
        /// 盖章服务器注册
        /// </summary>
        private void RegisterAction(object sender, EventArgs e)
        {
            // registerBtn stays disabled while the modal dialog is open, because ShowDialog blocks
            // until the dialog closes and only then do the next lines restore it.
            this.registerBtn.Enabled = false;
            TipsBox2.Instance.ShowTipCenter("进入盖章服务器");
            SelectLoginForm regForm = new SelectLoginForm();
            regForm.ShowDialog();

            TipsBox2.Instance.HideTip();
            //按钮状态恢复
            this.registerBtn.Enabled = true;
            BookContainer.Instance.Focus();
        }

        /// <summary>
        /// 文件另存为按钮
        /// </summary>
        private void btnSaveAsFile_Click(object sender, EventArgs e)
        {
            // Without loaded document data there is nothing to save, so the user is asked to open
            // a file first.
            if (PdfViewControl.Instance.DocData == null)
            {
                MessageBox.Show("请先打开文件");
                return;
            }
            PdfViewControl.Instance.SelectAndSaveAsFile();  //保存到本地
        }

        /// <summary>
        /// 对已添加的印章签名
        /// </summary>
        private void btnSave2_Click(object sender, EventArgs e)
        {
            // This handler does the same as SignAction, but with a different prompt when no stamp
            // has been added yet.
            if (BookContainer.DocumentPDU.ListStampPDU.Count == 0)
            {
                MessageBox.Show("请先添加印章");
                return;
            }
            PdfViewControl.Instance.SignStamp();
            BookContainer.Instance.Focus();
        }
        #endregion


        #region 组件设计器生成的代码
        /// <summary>
        /// 必需的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The panel is docked to the top and holds all nine buttons and the stamp combo box.
        /// </summary>
        private System.Windows.Forms.Panel headPanel;
        /// <summary>
        /// The drop-down starts as null and is filled through SetStampBoxDropDownControl, then
        /// populated by InitStampBoxList.
        /// </summary>
        private CustomComboBox.CustomComboBox stampBox;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnPrint;
        private System.Windows.Forms.Button registerBtn;
        private System.Windows.Forms.Button btnInitStamp;
        private System.Windows.Forms.Button btnAppendStamp;
        private System.Windows.Forms.Button btnSignDoc;
        private System.Windows.Forms.Button btnSave2;

        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose, not when called from the
            // finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleButton));
            this.headPanel = new System.Windows.Forms.Panel();
            this.btnSave2 = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnSignDoc = new System.Windows.Forms.Button();
            this.registerBtn = new System.Windows.Forms.Button();
            this.stampBox = new CustomComboBox.CustomComboBox();
            this.btnInitStamp = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnAppendStamp = new System.Windows.Forms.Button();
            this.headPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // headPanel
            // 
            this.headPanel.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.headPanel.Controls.Add(this.btnSave2);
            this.headPanel.Controls.Add(this.btnSave);
            this.headPanel.Controls.Add(this.btnSignDoc);
            this.headPanel.Controls.Add(this.registerBtn);
            this.headPanel.Controls.Add(this.stampBox);
            this.headPanel.Controls.Add(this.btnInitStamp);
            this.headPanel.Controls.Add(this.btnOpen);
            this.headPanel.Controls.Add(this.btnPrint);
            this.headPanel.Controls.Add(this.btnAppendStamp);
            this.headPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headPanel.Location = new System.Drawing.Point(0, 0);
            this.headPanel.Name = "headPanel";
            this.headPanel.Size = new System.Drawing.Size(912, 56);
            this.headPanel.TabIndex = 2;
            // 
            // btnSave2
            // 
            this.btnSave2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnSave2.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSave2.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnSave2.FlatAppearance.BorderSize = 0;
            this.btnSave2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSave2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSave2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave2.Image = ((System.Drawing.Image)(resources.GetObject("btnSave2.Image")));
            this.btnSave2.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnSave2.Location = new System.Drawing.Point(61, 3);
            this.btnSave2.Name = "btnSave2";
            this.btnSave2.Size = new System.Drawing.Size(63, 51);
            this.btnSave2.TabIndex = 31;
            this.btnSave2.Text = "另存为";
            this.btnSave2.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnSave2.UseVisualStyleBackColor = true;
            this.btnSave2.Click += new System.EventHandler(this.btnSave2_Click);
            // 
            // btnSave
            // 
            this.btnSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnSave.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSave.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
            this.btnSave.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnSave.Location = new System.Drawing.Point(130, 2);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(53, 51);
            this.btnSave.TabIndex = 30;
            this.btnSave.Text = "保存";
            this.btnSave.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSaveAsFile_Click);
            // 
            // btnSignDoc
            // 
            this.btnSignDoc.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnSignDoc.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSignDoc.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnSignDoc.FlatAppearance.BorderSize = 0;
            this.btnSignDoc.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSignDoc.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSignDoc.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSignDoc.Image = ((System.Drawing.Image)(resources.GetObject("btnSignDoc.Image")));
            this.btnSignDoc.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnSignDoc.Location = new System.Drawing.Point(444, 3);
            this.btnSignDoc.Name = "btnSignDoc";
            this.btnSignDoc.Size = new System.Drawing.Size(52, 51);
            this.btnSignDoc.TabIndex = 29;
            this.btnSignDoc.Text = "签名";
            this.btnSignDoc.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnSignDoc.UseVisualStyleBackColor = true;
            this.btnSignDoc.Click += new System.EventHandler(this.RegisterAction);
            // 
            // registerBtn
            // 
            this.registerBtn.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.registerBtn.Cursor = System.Windows.Forms.Cursors.Default;
            this.registerBtn.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.registerBtn.FlatAppearance.BorderSize = 0;
            this.registerBtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.registerBtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.registerBtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.registerBtn.Image = ((System.Drawing.Image)(resources.GetObject("registerBtn.Image")));
            this.registerBtn.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.registerBtn.Location = new System.Drawing.Point(501, 3);
            this.registerBtn.Name = "registerBtn";
            this.registerBtn.Size = new System.Drawing.Size(62, 51);
            this.registerBtn.TabIndex = 28;
            this.registerBtn.Text = "另存为";
            this.registerBtn.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.registerBtn.UseVisualStyleBackColor = true;
            this.registerBtn.Click += new System.EventHandler(this.SignAction);
            // 
            // stampBox
            // 
            this.stampBox.AllowResizeDropDown = false;
            this.stampBox.ControlSize = new System.Drawing.Size(1, 1);
            this.stampBox.DropDownControl = null;
            this.stampBox.DropDownSizeMode = CustomComboBox.CustomComboBox.SizeMode.UseControlSize;
            this.stampBox.DropSize = new System.Drawing.Size(121, 106);
            this.stampBox.Location = new System.Drawing.Point(741, 22);
            this.stampBox.Name = "stampBox";
            this.stampBox.Size = new System.Drawing.Size(121, 20);
            this.stampBox.TabIndex = 27;
            this.stampBox.TabStop = false;
            // 
            // btnInitStamp
            // 
            this.btnInitStamp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnInitStamp.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnInitStamp.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnInitStamp.FlatAppearance.BorderSize = 0;
            this.btnInitStamp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnInitStamp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnInitStamp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnInitStamp.Image = ((System.Drawing.Image)(resources.GetObject("btnInitStamp.Image")));
            this.btnInitStamp.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnInitStamp.Location = new System.Drawing.Point(681, 1);
            this.btnInitStamp.Name = "btnInitStamp";
            this.btnInitStamp.Size = new System.Drawing.Size(52, 51);
            this.btnInitStamp.TabIndex = 10;
            this.btnInitStamp.Text = "盖UK章";
            this.btnInitStamp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnInitStamp.UseVisualStyleBackColor = true;
            this.btnInitStamp.Visible = false;
            this.btnInitStamp.Click += new System.EventHandler(this.UploadFileAction);
            // 
            // btnOpen
            // 
            this.btnOpen.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnOpen.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnOpen.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnOpen.FlatAppearance.BorderSize = 0;
            this.btnOpen.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOpen.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpen.Image = ((System.Drawing.Image)(resources.GetObject("btnOpen.Image")));
            this.btnOpen.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnOpen.Location = new System.Drawing.Point(3, 3);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(52, 51);
            this.btnOpen.TabIndex = 9;
            this.btnOpen.Text = "打开";
            this.btnOpen.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.AppendStampWithFile);
            // 
            // btnPrint
            // 
            this.btnPrint.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnPrint.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnPrint.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnPrint.FlatAppearance.BorderSize = 0;
            this.btnPrint.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnPrint.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrint.Image = ((System.Drawing.Image)(resources.GetObject("btnPrint.Image")));
            this.btnPrint.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnPrint.Location = new System.Drawing.Point(627, 1);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(48, 51);
            this.btnPrint.TabIndex = 7;
            this.btnPrint.Text = "打印";
            this.btnPrint.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Visible = false;
            this.btnPrint.Click += new System.EventHandler(this.AppendStampUK);
            // 
            // btnAppendStamp
            // 
            this.btnAppendStamp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnAppendStamp.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnAppendStamp.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnAppendStamp.FlatAppearance.BorderSize = 0;
            this.btnAppendStamp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnAppendStamp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnAppendStamp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnAppendStamp.Image = ((System.Drawing.Image)(resources.GetObject("btnAppendStamp.Image")));
            this.btnAppendStamp.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.btnAppendStamp.Location = new System.Drawing.Point(861, 2);
            this.btnAppendStamp.Name = "btnAppendStamp";
            this.btnAppendStamp.Size = new System.Drawing.Size(48, 51);
            this.btnAppendStamp.TabIndex = 3;
            this.btnAppendStamp.Text = "盖章";
            this.btnAppendStamp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.btnAppendStamp.UseVisualStyleBackColor = true;
            this.btnAppendStamp.Visible = false;
            this.btnAppendStamp.Click += new System.EventHandler(this.FileLoadInNew);
            // 
            // SimpleButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.headPanel);
            this.Name = "SimpleButton";
            this.Size = new System.Drawing.Size(912, 57);
            this.headPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }


}	// End of namespace
