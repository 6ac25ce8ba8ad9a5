/*
 * Shows certificates in a window with a tree on the left and a property list with a detail text
 * box on the right. The constructor that takes a certificate builds a root, issuer and user tree
 * from CertificateUtil.GetCertChain. It checks that chain with an RSA or SM2 verifier and adds a
 * red error node when the check fails. The parameterless constructor lists stored certificates
 * instead: it pairs each one-entry chain under its root, adds the remaining certificates as
 * top-level nodes and shows the delete, import and refresh buttons. Clicking a node sends its
 * tagged certificate to RefreshListView, selecting a row copies its value into the text box, and
 * each button changes the stored certificates through CertificateUtil and then rebuilds the tree
 * with RefreshTreeView.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

namespace BrimeTor.UI.Dialog
{
    /// <summary>
    /// 数字证书链显示
    /// </summary>
    public class CertChainForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Chain view for one certificate: InitTreeView reads certReader, so the field must be
        /// assigned before the chain is looked up and the tree is filled.
        /// </summary>
        public CertChainForm(X509Certificate2 cert)
        {
            InitializeComponent();
            this.IsTrust = true;
            this.certReader = cert;
            //用户证书链、对用户链进行信任校验
            List<CertInfo> certChain = CertificateUtil.GetCertChain(certReader);
            this.InitTreeView(certChain);
            this.InitListView();
        }
        /// <summary>
        /// 所有证书链
        /// </summary>
        public CertChainForm()
        {
            // Store view: lists the certificates returned by GetCertInfoList(false), and through
            // RefreshTreeView shows the delete, import and refresh buttons that the chain view
            // keeps hidden.
            InitializeComponent();
            this.IsTrust = true;
            List<CertInfo> listCertChain = CertificateUtil.GetCertInfoList(false);
            this.RefreshTreeView(listCertChain);
            this.InitListView();
        }
        #region 刷新treeview
        /// <summary>
        /// 刷新treeview
        /// </summary>
        public void RefreshTreeView(List<CertInfo> listCertChain)
        {
            // Rebuilds the whole tree from scratch. Any exception is swallowed, including the one
            // raised at Nodes[0] when no node was added, so the tree stays as far as it got and
            // the property list is not refreshed.
            try
            {
                this.treeView.Nodes.Clear();

                // InitializeComponent hides these buttons and only this method shows them, so they
                // appear in the store view and never in the chain view.
                this.buttonLoad.Visible = true;
                this.button6.Visible = true;
                this.buttonRefreshTrust.Visible = true;
                // Collects the certificates placed in chain pairs, for the Contains check that
                // decides which certificates the second loop adds as standalone nodes.
                List<CertInfo> tempListCerts = new List<CertInfo>();
                //根据证书链构建树形结构
                foreach (CertInfo certInfo in listCertChain)
                {
                    if (certInfo != null)
                    {
                        TreeNode node = new TreeNode();
                        TreeNode node1 = new TreeNode();
                        // Each certificate's own chain is looked up. Only a chain with exactly one
                        // entry is drawn as a pair; an empty or longer chain leaves the
                        // certificate to the second loop.
                        List<CertInfo> certinfoList = CertificateUtil.GetCertChain(certInfo.cert);
                        //信任链中的证书数量小于等于1张
                        if (certinfoList.Count <= 1 && certinfoList.Count != 0)
                        {
                            // Appending the listed certificate gives two entries. Roots go to node
                            // and non-roots to node1, so a chain {root R} plus user U yields R
                            // with child U. If both entries are roots, node1 stays an empty child.
                            certinfoList.Add(certInfo);
                            foreach (CertInfo cert in certinfoList)
                            {
                                if (cert.IsRoot)
                                {//根节点
                                    string nodeText = cert.UserName;
                                    node.Text = nodeText;
                                    node.Name = nodeText;
                                    node.Tag = cert;
                                }
                                else
                                {
                                    string nodeText = cert.UserName;
                                    node1.Text = nodeText;
                                    node1.Name = nodeText;
                                    node1.Tag = cert;
                                }
                                tempListCerts.Add(cert);
                            }

                            // Each qualifying certificate adds its own top-level pair, so two
                            // certificates under the same root produce two separate root nodes.
                            node.Nodes.Add(node1);
                            this.treeView.Nodes.Add(node);
                        }
                    }
                }

                //证书链以外的其他证书
                List<CertInfo> tempList2 = CertificateUtil.GetCertInfoList();
                // Adds as single top-level nodes the certificates from GetCertInfoList() that the
                // Contains check does not find among the paired ones.
                foreach (CertInfo cert in tempList2)
                {
                    if (!tempListCerts.Contains(cert))
                    {
                        TreeNode node = new TreeNode();
                        string nodeText = cert.UserName;
                        node.Text = nodeText;
                        node.Name = nodeText;
                        node.Tag = cert;
                        this.treeView.Nodes.Add(node);
                    }
                }

                // The first top-level node is selected, and its certificate is looked up again by
                // the node text through GetCertByName rather than taken from the node's Tag.
                this.treeView.SelectedNode = this.treeView.Nodes[0];
                X509Certificate2 selectedCert = CertificateUtil.GetCertByName(this.treeView.SelectedNode.Text);
                this.RefreshListView(selectedCert);
                this.treeView.ExpandAll();

                this.treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeView_NodeMouseClick);
            }
            catch
            {
                return;
            }

        }
        #endregion

        #region 加载数据

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="certChain"></param>
        public void InitTreeView(List<CertInfo> certChain)
        {
            // With a null chain or fewer than two entries, only the user certificate is shown as a
            // single node; otherwise root, issuer and user nodes are nested three deep. An
            // exception ends the build through the empty catch, which skips the list refresh and
            // the height change.
            try
            {
                this.treeView.Nodes.Clear();
                TreeNode nodeCA = new TreeNode();
                TreeNode nodeIssuer = new TreeNode();
                TreeNode nodeUser = new TreeNode();

                // The user node's text comes from GetCertUser on certReader in both branches.
                string userName = CertificateUtil.GetCertUser(this.certReader);
                if (certChain == null || certChain.Count < 2)
                {
                    nodeUser.Text = userName;
                    nodeUser.Name = "UserValid";
                    nodeUser.Tag = new CertInfo(false, false, certReader);
                    this.treeView.Nodes.Add(nodeUser);
                }
                else  //证书来源于签名证书中
                {
                    //根CA证书
                    CertInfo nodeCA_cert = CertificateUtil.GetCertInfo(certChain, true);
                    // caCert and issuerCert must be set before IsTrustCertChain runs, because it
                    // verifies a list built from them. A null CertInfo here throws and ends the
                    // build through the catch.
                    this.caCert = nodeCA_cert.cert;
                    string nodeCA_userName = nodeCA_cert.UserName;
                    //中级证书
                    CertInfo nodeIssuer_cert = CertificateUtil.GetCertInfo(certChain, false);
                    this.issuerCert = nodeIssuer_cert.cert;
                    string nodeIssuer_userName = nodeIssuer_cert.UserName;

                    //构建证书链
                    this.IsTrust = this.IsTrustCertChain();
                    nodeCA.Text = nodeCA_userName;
                    nodeCA.Name = "UserValid";
                    nodeCA.Tag = nodeCA_cert;

                    nodeIssuer.Text = nodeIssuer_userName;
                    nodeIssuer.Name = "Issuer";
                    nodeIssuer.Tag = nodeIssuer_cert;

                    nodeUser.Text = userName;
                    nodeUser.Name = "UserValid";
                    nodeUser.Tag = new CertInfo(false, true, certReader);

                    nodeCA.Nodes.Add(nodeIssuer);
                    nodeIssuer.Nodes.Add(nodeUser);
                    this.treeView.Nodes.Add(nodeCA);

                    // The error node is a sibling of the root and carries no Tag, so clicking it
                    // leaves the property list unchanged.
                    if (!this.IsTrust)
                    {
                        TreeNode node = new TreeNode();
                        node.Text = "错误：签名证书签发机构伪造。";
                        node.Name = "CertError";
                        node.BackColor = Color.Red;
                        this.treeView.Nodes.Add(node);
                    }
                }
                this.treeView.ExpandAll();
                // The user certificate is selected and shown first, whatever the chain length.
                this.treeView.SelectedNode = nodeUser;
                this.RefreshListView(this.certReader);
                // The chain view makes the form 40 pixels shorter; its buttons stay hidden because
                // only RefreshTreeView shows them.
                this.Size = new Size(this.Size.Width, this.Size.Height - 40);

                this.treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeView_NodeMouseClick);
            }
            catch
            {
                return;
            }

        }
        #endregion 加载数据

        #region treeView_NodeMouseClick
        /// <summary>
        /// treeView_NodeMouseClick
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Right clicks do nothing. A left click shows the node's certificate and sets the
            // delete button from the flag below; a node with a null Tag, such as the red error
            // node, changes neither.
            string nodeName = e.Node.Name;
            if (e.Button == MouseButtons.Right)
            {
                return;

            }
            else
            {
                CertInfo certInfo = (CertInfo)e.Node.Tag;
                if (certInfo != null)
                {
                    this.RefreshListView(certInfo.cert);
                    // Deletion is allowed only for certificates whose IsOBVAVANTrust is false.
                    bool canDelete = !certInfo.IsOBVAVANTrust;
                    this.button6.Enabled = canDelete;
                }

            }
        }
        #endregion treeView_NodeMouseClick
        #region 证书链是否可信
        private bool IsTrustCertChain()
        {
            try
            {
                // The user certificate's signature OID alone selects the verifier for the whole
                // chain.
                string algorithmType = this.certReader.SignatureAlgorithm.Value;//用户证书的签名算法类型
                List<X509Certificate2> certList = new List<X509Certificate2>();
                // The list is ordered user, issuer, root, and both verifiers receive it in that
                // order.
                certList.Add(this.certReader);
                certList.Add(this.issuerCert);
                certList.Add(this.caCert);

                // Signature OIDs under the PKCS#1 RSA arc are checked as RSA. Every other
                // signature OID of the user certificate goes through the SM2 verifier.
                if (algorithmType.StartsWith("1.2.840.113549.1.1.", StringComparison.Ordinal))
                {
                    return CertificateUtil.VerifyCertChain_RSA(certList);
                }
                else
                {
                    return CertificateUtil.VerifyCertChain_SM2(certList);
                }
            }
            catch
            {
                // Any exception thrown while reading the algorithm or verifying counts as an
                // untrusted chain, which leads InitTreeView to add the red error node.
                return false;
            }
        }
        #endregion 证书链是否可信

        #region 初始化证书信息列表
        private void InitListView()
        {
            // Column 0 only holds the icon, so AddToList leaves its text empty and puts the
            // property in column 1 and the value in column 2; label1_ItemSelectionChanged reads
            // those same indexes.
            this.label1.Alignment = ListViewAlignment.Left;
            this.label1.Columns.Add("", 25, HorizontalAlignment.Center);
            this.label1.Columns.Add("属性", 150, HorizontalAlignment.Left);
            this.label1.Columns.Add("值", 250, HorizontalAlignment.Left);
            //ImageList
            ImageList smallImageList = new ImageList();
            smallImageList.ImageSize = new System.Drawing.Size(16, 16);
            smallImageList.Images.Add(global::BrimeTor.Properties.Resources.certificate16);
            this.label1.SmallImageList = smallImageList;
        }
        #endregion 初始化证书信息列表

        #region refreshListView
        /// <summary>
        /// Rebuilds all rows for one certificate. A null certificate returns early and keeps the
        /// previous rows. An exception is logged and keeps the rows added so far, and the finally
        /// block always ends the update so the list redraws.
        /// </summary>
        private void RefreshListView(X509Certificate2 cert)
        {
            if (cert == null)
            {
                return;
            }
            try
            {
                this.label1.BeginUpdate();
                this.label1.Items.Clear();
                AddToList("版本", cert.Version.ToString());
                //签名算法
                if (cert.SignatureAlgorithm.Value.Equals("1.2.840.113549.1.1.5"))
                {
                    // One specific signature OID is shown with the text from CertInfo.SignAlgType;
                    // every other OID uses the FriendlyName the framework supplies.
                    AddToList(CertInfo.SignAlgIdentifier, CertInfo.SignAlgType);
                }
                else
                {
                    AddToList(CertInfo.SignAlgIdentifier, cert.SignatureAlgorithm.FriendlyName);
                }

                AddToList(CertInfo.SubjectName, cert.Subject);
                AddToList(CertInfo.IssuerName, cert.Issuer);

                AddToList("序列号", cert.SerialNumber);
                AddToList("有效期--开始日期", cert.GetEffectiveDateString());
                AddToList("有效期--结束日期", cert.GetExpirationDateString());

                // The raw bytes of the encoded key are both printed in hex and counted for the bit
                // sizes below.
                byte[] certPublicKeyString = cert.PublicKey.EncodedKeyValue.RawData;
                string publicKey = CertificateUtil.ConvertToHex(certPublicKeyString, certPublicKeyString.Length);

                StringBuilder sbPK = new StringBuilder();
                sbPK.Append(cert.PublicKey.Oid.FriendlyName);
                sbPK.Append("(");
                if (cert.PublicKey.Oid.Value.Equals("1.2.156.10197.1.301"))
                {
                    // The size for this key OID is (bytes − 1) × 8; a 65-byte encoded key gives 64
                    // × 8 = 512.
                    int i = (certPublicKeyString.Length - 1) * 8;
                    sbPK.Append(i);
                }
                else if (cert.PublicKey.Oid.Value.Equals("1.2.840.10045.2.1"))
                {
                    // For other elliptic-curve keys the size is one coordinate of the encoded point.
                    int i = (certPublicKeyString.Length - 1) * 4;
                    // For this OID the appended size is (bytes − 1) × 4, so the same 65 bytes give
                    // 64 × 4 = 256.
                    sbPK.Append(i);
                }
                else
                {
                    // Other key types report KeySize from the key object.
                    sbPK.Append(cert.PublicKey.Key.KeySize);
                }
                sbPK.Append(" Bits");
                sbPK.Append(")\r\n");
                // The value cell holds one multi-line string: for example name(512 Bits), then the
                // label line, a semicolon line and the hex key.
                sbPK.Append("公钥:\r\n");
                sbPK.Append(";\r\n");
                sbPK.Append(publicKey);
                publicKey = sbPK.ToString();
                AddToList("公钥算法", publicKey);

                foreach (X509Extension ext in cert.Extensions)
                {
                    // FriendlyName can be null or empty for extensions the framework does not
                    // name; the OID string then becomes the row title.
                    string key = ext.Oid.FriendlyName;
                    string value = "";
                    int _size = ext.RawData.Length;
                    string oids = ext.Oid.Value;
                    if (key == null || key == "")
                    {
                        key = ext.Oid.Value;
                    }

                    //主题密钥标识符 or 颁发机构密钥标识符
                    if (oids.Equals("2.5.29.14") || oids.Equals("2.5.29.35"))
                    {
                        // For the two key-identifier extensions the length passed to ConvertToHex
                        // is fixed at 20 instead of the raw data length.
                        _size = 20;
                        value = CertificateUtil.ConvertToHex(ext.RawData, _size);
                    }
                    else if (oids.Equals("2.5.29.15"))  //密钥用法
                    {

                        X509KeyUsageExtension keyUsage = ext as X509KeyUsageExtension;
                        // KeyUsages.ToString joins the set flags with a comma and space. Each flag
                        // moves to its own line and two names are translated, so DigitalSignature,
                        // NonRepudiation becomes DigitalSignature; and 不可否认 on the next line.
                        value = keyUsage.KeyUsages.ToString();
                        value = value.Replace(", ", ";\r\n");
                        value = value.Replace("NonRepudiation", "不可否认");
                        value = value.Replace("DataEncipherment", "数据加密");
                    }
                    else if (oids.Equals("1.2.156.10197.1.501"))//ESeal_GetCertInfoExt
                    {
                        // The three custom-extension branches export the whole certificate and
                        // call ESeal_GetCertInfoExt with selector 2, 3 or 1 into a 1024-byte
                        // buffer. The text is decoded from the whole buffer with the system
                        // default encoding.
                        byte[] resultBytes = cert.Export(X509ContentType.Cert);
                        byte[] outBytes = new byte[1024];
                        int len = 1024;

                        CertificateUtil.ESeal_GetCertInfoExt(resultBytes, resultBytes.Length, 2, outBytes, out len);
                        value = Encoding.Default.GetString(outBytes);
                    }
                    else if (oids.Equals("1.2.156.10197.1.502"))//组织机构代码
                    {
                        byte[] resultBytes = cert.Export(X509ContentType.Cert);
                        byte[] outBytes = new byte[1024];
                        int len = 1024;

                        CertificateUtil.ESeal_GetCertInfoExt(resultBytes, resultBytes.Length, 3, outBytes, out len);
                        value = Encoding.Default.GetString(outBytes);

                        // Drops the first character, turns CR into a comma and LF into a semicolon
                        // line break, and removes the NUL characters from the unused part of the
                        // buffer.
                        value = value.Substring(1, value.Length - 1);
                        value = value.Replace("\r", ",");
                        value = value.Replace("\n", ";\r\n");
                        value = value.Replace("\0", "");
                    }
                    else if (oids.Equals("1.2.156.10197.1.503"))//身份证ID或税务登记证号
                    {
                        byte[] resultBytes = cert.Export(X509ContentType.Cert);
                        byte[] outBytes = new byte[1024];
                        int len = 1024;

                        CertificateUtil.ESeal_GetCertInfoExt(resultBytes, resultBytes.Length, 1, outBytes, out len);
                        value = Encoding.Default.GetString(outBytes);

                        // Drops the first two characters, turns LF into a semicolon line break,
                        // and adds tabs after the two date labels so their values line up.
                        value = value.Substring(2, value.Length - 2);
                        value = value.Replace("\n", ";\r\n");
                        value = value.Replace("有效期起始日期:", "有效期起始日期:\t\t");
                        value = value.Replace("有效期终止日期:", "有效期终止日期:\t\t");
                    }
                    else if (oids.Equals("2.5.29.19"))  //基本限制
                    {
                        X509BasicConstraintsExtension pathLen = ext as X509BasicConstraintsExtension;
                        // Two lines: whether the certificate is a CA and whether a path length
                        // limit is present; the limit value itself is not shown.
                        string isCA = pathLen.CertificateAuthority ? "是 CA, " : "不是 CA, ";
                        string haveLen = pathLen.HasPathLengthConstraint ? "有路径长度限制" : "没有路径长度限制";
                        value = isCA + "\r\n" + haveLen;
                    }
                    else
                    {
                        // Any other extension is shown as hex of its full raw data.
                        _size = ext.RawData.Length;
                        value = CertificateUtil.ConvertToHex(ext.RawData, _size);
                    }
                    AddToList(key, value);

                }

                AddToList("签名算法", "SHA1RSA");
                // Thumbprint is the certificate's SHA-1 hash as a hex string, supplied by
                // X509Certificate2.
                AddToList("指纹(SHA1)", cert.Thumbprint);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("CertChainForm.RefreshListView", ex);
            }
            finally
            {
                this.label1.EndUpdate();
            }
        }
        #endregion refreshListView

        #region AddToList
        /// <summary>
        /// Each row has empty text in the icon column, image 0, and then the property and value
        /// subitems.
        /// </summary>
        private void AddToList(string property, string value)
        {
            ListViewItem li = new ListViewItem();
            li.ImageIndex = 0;
            li.Text = "";
            li.SubItems.Add(property);
            li.SubItems.Add(value);
            this.label1.Items.Add(li);
        }
        #endregion AddToList

        #region 选择后展示详细信息
        private void ListView1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void label1_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected)
            {
                ListViewItem li = e.Item;
                // Index 2 is the value and index 1 the property, because index 0 is the empty icon
                // column.
                string value = li.SubItems[2].Text;
                string property = li.SubItems[1].Text;
                if (property.Equals(CertInfo.SubjectName) || property.Equals(CertInfo.IssuerName))
                {
                    // Subject and issuer names are split per attribute. For CN=Test, O=Demo the
                    // CN= prefix goes, the comma becomes a semicolon line break and O= gets three
                    // tabs, giving Test; and then the line " O=" followed by tabs and Demo.
                    value = value.Replace("CN=", "");
                    value = value.Replace(",", ";\r\n");
                    value = value.Replace("O=", "O=\t\t\t");
                }
                this.richTextBox.Text = value;
            }
        }
        #endregion 选择后展示详细信息

        private void textBoxN_TextChanged(object sender, EventArgs e)
        {

        }

        private void CertChainForm_Load(object sender, EventArgs e)
        {

        }
        #region 删除证书
        private void buttonDel_Click(object sender, EventArgs e)
        {
            // Deletes the selected node's certificate chain and rebuilds the store view. The
            // rebuild selects the first node, so delete stays disabled until another node is
            // clicked.
            TreeNode treeNode = this.treeView.SelectedNode;
            CertInfo certInfo = (CertInfo)treeNode.Tag;
            //删除证书
            CertificateUtil.DeleteCertChain(certInfo.cert);
            //证书加载后重新更新treeview
            List<CertInfo> listCertChain = CertificateUtil.GetCertInfoList(false);
            this.RefreshTreeView(listCertChain);
            this.button6.Enabled = false;
        }
        #endregion 删除证书

        #region 证书导入
        private void buttonLoad_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = false;//不允许选择多个文件
            ofd.Title = "请选择用户证书";
            ofd.Filter = "P7B文件(*.p7b或*.P7B)|*.p7b;*.P7B|所有文件(*.*)|*.*";
            // The copy path is built by plain concatenation, so CertFolder must end with a path
            // separator.
            string certFold = AppPreferences.CertFolder;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                string certPath = ofd.FileName;
                if (System.IO.File.Exists(certPath))
                {
                    // Duplicates are found by the user name read from the P7B file; a match stops
                    // the import with a message and copies nothing.
                    string userName = CertificateUtil.GetUserNameFromP7b(certPath);
                    //证书已存在
                    if (CertificateUtil.IsRepeatFile(userName))
                    {
                        MessageBox.Show("当前证书已存在！");
                        return;
                    }

                    // The file is copied into the certificate folder under a name built from the
                    // user name, and the certificates are then loaded from the chosen original
                    // path, not from the copy.
                    string certName = "UserCertInfo" + userName + ".p7b";
                    string certPath1 = certFold + certName;

                    byte[] certBytes = System.IO.File.ReadAllBytes(certPath);
                    System.IO.File.WriteAllBytes(certPath1, certBytes);

                    CertificateUtil.AddCertFromP7b(certPath, false);
                    //证书加载后重新更新treeview
                    List<CertInfo> listCertChain = CertificateUtil.GetCertInfoList(false);
                    this.RefreshTreeView(listCertChain);
                }
            }
        }
        #endregion 证书导入

        #region 证书重新加载
        /// <summary>
        /// 证书重新加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {

            try
            {
                // The refresh button stays disabled for the whole reload and is re-enabled in
                // finally, even when the empty catch swallows an exception.
                this.buttonRefreshTrust.Enabled = false;

                // Chain data is fetched first, repeated files are deleted next and the trust chain
                // is loaded after that; only then is the tree rebuilt from GetCertInfoList(false).
                BrimeTor.Token.StampReader.GetCertChainData();

                //删除repeat证书
                CertificateUtil.DeleteRepeatFile();
                CertificateUtil.LoadTrustCertChain();

                //证书加载后重新更新treeview
                List<CertInfo> listCertChain = CertificateUtil.GetCertInfoList(false);

                this.RefreshTreeView(listCertChain);

                System.Threading.Thread.Sleep(100);
            }
            catch { }
            finally
            {
                this.buttonRefreshTrust.Enabled = true;
            }
        }
        #endregion 证书重新加载
        #region 释放资源
        /// <summary>
        /// Disposes the designer container only when called through Dispose, not from the
        /// finalizer, then lets Form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing) { if (disposing && (components != null)) { components.Dispose(); } base.Dispose(disposing); }
        #endregion 释放资源
        #region 界面代码
        /// <summary>
        /// Places the tree on the left, the property list label1 and the read-only multi-line text
        /// box on the right, and three buttons along the bottom. All three buttons start hidden and
        /// delete also starts disabled; the designer names are ListView1, TextBoxN and ButtonDel.
        /// </summary>
        private void InitializeComponent()
        {
            this.treeView = new System.Windows.Forms.TreeView();
            this.label1 = new System.Windows.Forms.ListView();
            this.richTextBox = new System.Windows.Forms.TextBox();
            this.button6 = new System.Windows.Forms.Button();
            this.buttonLoad = new System.Windows.Forms.Button();
            this.buttonRefreshTrust = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // treeView
            // 
            this.treeView.Cursor = System.Windows.Forms.Cursors.Hand;
            this.treeView.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.treeView.Location = new System.Drawing.Point(12, 12);
            this.treeView.Name = "treeView";
            this.treeView.Size = new System.Drawing.Size(247, 383);
            this.treeView.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.label1.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.FullRowSelect = true;
            this.label1.Location = new System.Drawing.Point(264, 12);
            this.label1.Name = "ListView1";
            this.label1.Size = new System.Drawing.Size(443, 198);
            this.label1.TabIndex = 1;
            this.label1.UseCompatibleStateImageBehavior = false;
            this.label1.View = System.Windows.Forms.View.Details;
            this.label1.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.label1_ItemSelectionChanged);
            this.label1.SelectedIndexChanged += new System.EventHandler(this.ListView1_SelectedIndexChanged);
            // 
            // richTextBox
            // 
            this.richTextBox.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.richTextBox.Location = new System.Drawing.Point(264, 216);
            this.richTextBox.Multiline = true;
            this.richTextBox.Name = "TextBoxN";
            this.richTextBox.ReadOnly = true;
            this.richTextBox.Size = new System.Drawing.Size(443, 179);
            this.richTextBox.TabIndex = 2;
            // 
            // button6
            // 
            this.button6.Enabled = false;
            this.button6.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button6.Location = new System.Drawing.Point(12, 407);
            this.button6.Name = "ButtonDel";
            this.button6.Size = new System.Drawing.Size(110, 26);
            this.button6.TabIndex = 3;
            this.button6.Text = "删除证书";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Visible = false;
            this.button6.Click += new System.EventHandler(this.buttonDel_Click);
            // 
            // buttonLoad
            // 
            this.buttonLoad.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonLoad.Location = new System.Drawing.Point(597, 408);
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.Size = new System.Drawing.Size(110, 26);
            this.buttonLoad.TabIndex = 4;
            this.buttonLoad.Text = "证书添加";
            this.buttonLoad.UseVisualStyleBackColor = true;
            this.buttonLoad.Visible = false;
            this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
            // 
            // buttonRefreshTrust
            // 
            this.buttonRefreshTrust.Font = new System.Drawing.Font("宋体", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.buttonRefreshTrust.Location = new System.Drawing.Point(468, 408);
            this.buttonRefreshTrust.Name = "buttonRefreshTrust";
            this.buttonRefreshTrust.Size = new System.Drawing.Size(110, 26);
            this.buttonRefreshTrust.TabIndex = 5;
            this.buttonRefreshTrust.Text = "证书更新";
            this.buttonRefreshTrust.UseVisualStyleBackColor = true;
            this.buttonRefreshTrust.Visible = false;
            this.buttonRefreshTrust.Click += new System.EventHandler(this.button1_Click);
            // 
            // CertChainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(720, 448);
            this.Controls.Add(this.buttonRefreshTrust);
            this.Controls.Add(this.buttonLoad);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.richTextBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.treeView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CertChainForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "数字证书信息";
            this.Load += new System.EventHandler(this.CertChainForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion 界面代码
        #region 变量
        private System.ComponentModel.IContainer components = null;
        private TreeView treeView;
        private ListView label1;
        private TextBox richTextBox;
        private Button button6;
        private Button buttonLoad;
        private Button buttonRefreshTrust;
        /// <summary>
        /// Certificate passed to the chain-view constructor; it stays null in the store view.
        /// </summary>
        private X509Certificate2 certReader;
        /// <summary>
        /// Both constructors set it to true; only the chain view's verification can make it false.
        /// </summary>
        private bool IsTrust;
        /// <summary>
        /// Root and issuer certificates picked from the chain by InitTreeView; IsTrustCertChain
        /// reads both.
        /// </summary>
        private X509Certificate2 caCert;
        private X509Certificate2 issuerCert;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem toolStripMenuItem;
        #endregion 变量
    }
}
