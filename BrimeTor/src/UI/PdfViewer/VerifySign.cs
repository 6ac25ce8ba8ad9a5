/*
 * Shows the digital signatures of the open PDF as a tree, with one root per signature holding its
 * validity, its details and its field name, and reports an overall result through a static
 * property. InitVerifyList loads the shared VerifySigner.listVerify from the document, and
 * InitVerifySign rebuilds the tree from that list. AddVerifyTreeNode and DelVerifyTreeNode keep
 * the tree, the shared list and listSignautreNames in step when signatures are added or removed.
 * The constructor docks the control into the viewer's split container, so PdfViewControl.Instance
 * must already exist. A context menu on the deletable roots removes a stamp from the file and
 * reopens it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;

using BrimeTor.Util;
using BrimeTor.Verifier;
using BrimeTor.UI.Dialog;
using PdfViewControl = BrimeTor.UI.PdfViewer.PdfViewControl;

namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// 验证
    /// </summary>
    public partial class VerifySign : UserControl
    {
        /// <summary>
        /// Set to true after InitVerifySign, AddVerifyTreeNode or InitVerifyVesSign has run;
        /// ClearVerifySign sets it back to false.
        /// </summary>
        public bool IsVerify = false;

        /// <summary>
        /// 删除菜单策略
        /// </summary>
        private ToolStripMenuItem toolStripDelSignature;
        /// <summary>
        /// Holds the single remove-stamp item and is attached only to roots whose signature may be
        /// deleted.
        /// </summary>
        private ContextMenuStrip contextMenuStrip1;

        /// <summary>
        /// 删除签名
        /// </summary>
        private string deleteSignature = "";

        /// <summary>
        /// 要删除的证书
        /// </summary>
        private X509Certificate2 certCanDelete = null;

        /// <summary>
        /// 验证结果
        /// </summary>
        private static VerifyResultModel myVerifyResult = VerifyResultModel.None;
        /// <summary>
        /// The backing field is static, so this returns the result of the last verification run by
        /// any instance.
        /// </summary>
        public static VerifyResultModel VerifyResult
        {
            get { return VerifySign.myVerifyResult; }
        }
        private bool isOpen = false;
        /// <summary>
        /// 验证列表是否是打开状态
        /// </summary>
        public bool IsOpen
        {
            get
            {
                return isOpen;
            }
        }

        /// <summary>
        /// Assigned in the constructor, so Instance returns the most recently constructed control.
        /// </summary>
        private static VerifySign instance;

        /// <summary>
        /// 验证状态图标
        /// </summary>
        private ImageList il = new ImageList();

        /// <summary>
        /// 节点展开图标
        /// </summary>
        private Image imgExpanded = BrimeTor.Properties.Resources.arrowDown;

        /// <summary>
        /// 节点折叠图标
        /// </summary>
        private Image imgCollapsed = BrimeTor.Properties.Resources.arrowRight;

        /// <summary>
        /// Builds the remove-stamp menu in code after the designer layout, then registers the
        /// control with the viewer and prepares the tree.
        /// </summary>
        public VerifySign()
        {
            InitializeComponent();
            this.toolStripDelSignature = new System.Windows.Forms.ToolStripMenuItem();

            // 
            // toolStripDelSignature
            // 
            this.toolStripDelSignature.Name = "toolStripDelSignature";
            this.toolStripDelSignature.Size = new System.Drawing.Size(124, 22);
            this.toolStripDelSignature.Text = "清除电子印章";
            this.toolStripDelSignature.Visible = true;
            this.toolStripDelSignature.Click += new System.EventHandler(toolStripDelSignature_Click);

            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip();

            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip1.Items.Add(this.toolStripDelSignature);
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(125, 70);
            this.contextMenuStrip1.ResumeLayout(false);

            // Adding the control to the viewer's left panel dereferences PdfViewControl.Instance,
            // so the viewer has to be created first.
            instance = this;
            PdfViewControl.Instance.splitContainer1.Panel1.Controls.Add(this);

            // The image list must be attached before any node is given an ImageKey, so that the
            // keys resolve.
            AddImages();

            tvVerify.NodeMouseClick += new TreeNodeMouseClickEventHandler(tvVerify_NodeMouseClick);
            // With OwnerDrawAll the tree paints nothing itself; tvVerify_DrawNode draws the
            // arrows, icons and text of every node.
            tvVerify.DrawMode = TreeViewDrawMode.OwnerDrawAll;

            //阴影
            CustomControl.ShadowControl shadowControlWps = new CustomControl.ShadowControl("VerifySign");
            shadowControlWps.Dock = DockStyle.Fill;
            // The shadow fills pm1, the 8-pixel strip docked on the right edge.
            pm1.Controls.Add(shadowControlWps);
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // WS_EX_COMPOSITED makes Windows paint this control and its children
                // double-buffered, which cuts flicker when the owner-drawn tree repaints.
                cp.ExStyle |= 0x02000000; // Turn on WS_EX_COMPOSITED
                return cp;
            }
        }

        /// <summary>
        /// Removes the selected or last stamp, but only after the viewer has finished verifying.
        /// Outside "HG" mode the logged-in user's certificate must equal certCanDelete, the
        /// certificate of the last signature. In "HG" mode the field comes from the selected root,
        /// and certcurrent is certCanDelete itself.
        /// </summary>
        void toolStripDelSignature_Click(object sender, EventArgs e)
        {
            if (!PdfViewControl.Instance.IsVerifyFinish)
            {
                MessageBox.Show("正在初始化验证印章信息，请等待.");
                return;
            }

            try
            {
                //合规模式是取当前印章,其他模式取tvVerify选中节点
                X509Certificate2 certcurrent = UserInfo.cert;
                if (AppPreferences.Instance.VerifyMode == "HG")
                {
                    if (null != tvVerify.SelectedNode)
                    {
                        // If no node is selected, deleteSignature keeps the field name stored by
                        // InitVerifySign or AddVerifyTreeNode, which is the last signature's.
                        deleteSignature = (tvVerify.SelectedNode.Tag) as string;
                    }
                    certcurrent = certCanDelete;

                }
                //选中不是指定删除证书
                if (null == certcurrent)
                {
                    MessageBox.Show("该印章信息为空，不允许删除.");
                    return;
                }
                if (!certCanDelete.Equals(certcurrent))
                {
                    MessageBox.Show("该印章不允许删除.");
                    return;
                }

                // The stamp is removed from the original file in place, and the same path is then
                // reopened.
                string filename = PdfViewControl.Instance.M_OriginalFileName;
                string FileNameCur = filename;
                string passwd = PdfViewControl.Instance.M_Password;
                int cpage = PdfViewControl.Instance.Current_PageNum;

                TipsBox2.Instance.ShowTipCenter("正在删除印章信息...");
                BrimeTor.Signer.PDFSigner.RemoveStamp(deleteSignature, FileNameCur);
                TipsBox2.Instance.HideTip();

                // Reopening with the saved page number and password puts the user back on the page
                // they were viewing.
                PdfViewControl.Instance.OpenFile(FileNameCur, cpage, passwd);
                //加载验证插件
                if (AppPreferences.Instance.EventType.Contains("LoadPDFVerify_DoEvent"))
                {
                    NewForm.Instance.OnAfterDelSignature();
                }
            }
            catch (LocalException ex)
            {
                ExceptionBox.Show(ex);
                SystemLogger.Log("加载验证图标", ex);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("加载验证图标", ex);
            }
        }


        public static VerifySign Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Registers the status icons under the keys "valid", "invalid" and "warn", which
        /// SetNodeImage and tvVerify_DrawNode look up. A blank 1x1 bitmap sits at index 0 under
        /// "temp".
        /// </summary>
        private void AddImages()
        {
            Bitmap imgValid = BrimeTor.Properties.Resources.valid;
            Bitmap imgInvalid = BrimeTor.Properties.Resources.invalid;
            Bitmap imgWarn = BrimeTor.Properties.Resources.warning;
            Bitmap imgTemp = new Bitmap(1, 1);
            il.Images.Add("temp", imgTemp);
            il.Images.Add("valid", imgValid);
            il.Images.Add("invalid", imgInvalid);
            il.Images.Add("warn", imgWarn);
            tvVerify.ImageList = il;

        }

        /// <summary>
        /// Recursively gives the node and all of its descendants the same key for both the normal
        /// and the selected state, so a whole signature subtree shows one status icon.
        /// </summary>
        private void SetNodeImage(TreeNode tn, string imgKey)
        {
            tn.ImageKey = imgKey;
            tn.SelectedImageKey = imgKey;
            if (tn.Nodes.Count == 0)
            {
                return;
            }
            foreach (TreeNode child in tn.Nodes)
            {
                SetNodeImage(child, imgKey);
            }
        }

        /// <summary>
        /// Field names of the signatures shown in the tree, in list order.
        /// </summary>
        public List<string> listSignautreNames = new List<string>();
        /// <summary>
        /// Reads the signatures from the in-memory bytes in buffer mode, or from the original file
        /// path otherwise. Call this before InitVerifySign, which stops while the list is null.
        /// </summary>
        public void InitVerifyList()
        {
            if (PdfViewControl.Instance.BufferMode)
                VerifySigner.listVerify = iTextSharpUtil.GetVerifySignObjectFromPDF(PdfViewControl.Instance.DocData, PdfViewControl.Instance.M_Password);
            else
                VerifySigner.listVerify = iTextSharpUtil.GetVerifySignObjectFromPDF(PdfViewControl.Instance.M_OriginalFileName, PdfViewControl.Instance.M_Password);
        }
        /// <summary>
        /// 验证印章
        /// </summary>
        public void InitVerifySign()
        {
            // A null list means the signatures are not loaded yet; an empty list is allowed and
            // ends with the result None.
            if (VerifySigner.listVerify == null)
            {
                TipsBox2.Instance.ShowTipCenter("印章验证未完成，请稍后打开.");
                return;
            }
            listSignautreNames.Clear();
            VerifySign.myVerifyResult = VerifyResultModel.None;//右键验证重置为空
            int modifyCount = 0;

            // Stays true only if every signature is trusted; a single untrusted one turns an
            // unmodified result into Other.
            bool IsCurUserSignature = true;

            tvVerify.Nodes.Clear();
            for (int i = 0; i < VerifySigner.listVerify.Count; i++)
            {
                VerifySignObject obj = VerifySigner.listVerify[i];

                TreeNode root = new TreeNode();
                // For example, Revision 2 with certificate name "X" gives the text "No.2 [X]".
                root.Text = "No." + obj.Revision + " [" + obj.SignCertificateName + "]";
                root.NodeFont = new Font("微软雅黑", 9, FontStyle.Bold);

                // The first child's text is the key word itself, and its own child shows the
                // IsTamper text.
                string chkvalidKey = obj.IsValid ? "valid" : "invalid";
                TreeNode tn1 = new TreeNode(chkvalidKey);
                tn1.Nodes.Add(new TreeNode(obj.IsTamper));
                // The icon defaults to warn and becomes valid for a trusted signature. An invalid
                // signature overrides both, so trusted but invalid gives "invalid".
                string imgKey = "warn";
                if (obj.IsTrust)
                {
                    imgKey = "valid";
                }
                else
                {
                    IsCurUserSignature = false;
                }

                if (!obj.IsValid)
                {
                    imgKey = "invalid";
                    VerifySign.myVerifyResult = VerifyResultModel.Modified;
                    // Each invalid signature is passed to StampReader by field name with false and
                    // counted as a modification.
                    BrimeTor.Token.StampReader.iTextAddBoxByName(obj.FieldName, false);
                    modifyCount++;
                }
                root.Nodes.Add(tn1);

                TreeNode tn2 = new TreeNode("签名信息");
                tn2.Nodes.Add(new TreeNode("原因：" + obj.Reason));
                tn2.Nodes.Add(new TreeNode("地址：" + obj.Location));
                tn2.Nodes.Add(new TreeNode("签名日期：" + obj.SignDate.ToString()));
                root.Nodes.Add(tn2);

                // This child carries the field name as its text and is named "SignatureTag", which
                // is how tvVerify_NodeMouseClick finds it to jump to the signature's page.
                TreeNode tn3 = new TreeNode(obj.FieldName);
                tn3.Name = "SignatureTag";
                tn3.ImageIndex = 0;
                root.Nodes.Add(tn3);

                SetNodeImage(root, imgKey);
                // The root's Tag holds the field name; the delete handler and DelVerifyTreeNode
                // match on it.
                root.Tag = obj.FieldName;

                tvVerify.Nodes.Add(root);
                //最后一个印章删除
                if (i == VerifySigner.listVerify.Count - 1)
                {
                    root.ContextMenuStrip = contextMenuStrip1;
                    this.deleteSignature = obj.FieldName;
                    this.certCanDelete = obj.GetSignCert();
                }
                //合规模式,所有印章可删除
                if (AppPreferences.Instance.VerifyMode == "HG")
                {
                    root.ContextMenuStrip = contextMenuStrip1;
                }

                listSignautreNames.Add(obj.FieldName);
            }
            IsVerify = true;

            //状态判断
            if (modifyCount == 0)
            {
                VerifySign.myVerifyResult = IsCurUserSignature ? VerifyResultModel.Success : VerifyResultModel.Other;
            }
            else
            {
                VerifySign.myVerifyResult = VerifyResultModel.Modified;
            }
            //章清空
            if (VerifySigner.listVerify.Count == 0)
            {
                VerifySign.myVerifyResult = VerifyResultModel.None;
            }
        }

        /// <summary>
        /// 动态插入印章
        /// </summary>
        /// <param name="obj"></param>
        public void AddVerifyTreeNode(VerifySignObject obj)
        {
            try
            {
                // Builds the same node layout as InitVerifySign for one new signature. Only an
                // invalid signature changes the stored result, to Modified; a valid one leaves it
                // unchanged.
                TreeNode root = new TreeNode();
                root.Text = "No." + obj.Revision + " [" + obj.SignCertificateName + "]";
                root.NodeFont = new Font("微软雅黑", 9, FontStyle.Bold);

                string chkvalidKey = obj.IsValid ? "valid" : "invalid";
                TreeNode tn1 = new TreeNode(chkvalidKey);
                tn1.Nodes.Add(new TreeNode(obj.IsTamper));
                string imgKey = "warn";
                if (obj.IsTrust)
                {
                    imgKey = "valid";
                }
                if (!obj.IsValid)
                {
                    imgKey = "invalid";
                    VerifySign.myVerifyResult = VerifyResultModel.Modified;
                    BrimeTor.Token.StampReader.iTextAddBoxByName(obj.FieldName, false);
                }
                root.Nodes.Add(tn1);

                TreeNode tn2 = new TreeNode("签名信息");
                tn2.Nodes.Add(new TreeNode("原因：" + obj.Reason));
                tn2.Nodes.Add(new TreeNode("地址：" + obj.Location));
                tn2.Nodes.Add(new TreeNode("签名日期：" + obj.SignDate.ToString()));
                root.Nodes.Add(tn2);

                TreeNode tn3 = new TreeNode(obj.FieldName);
                tn3.Name = "SignatureTag";
                tn3.ImageIndex = 0;
                root.Nodes.Add(tn3);

                SetNodeImage(root, imgKey);
                root.Tag = obj.FieldName;

                tvVerify.Nodes.Add(root);
                //最后一个印章删除
                if (null != root.PrevNode)
                {
                    root.PrevNode.ContextMenuStrip = null;
                }
                root.ContextMenuStrip = contextMenuStrip1;
                this.deleteSignature = obj.FieldName;
                this.certCanDelete = obj.GetSignCert();

                IsVerify = true;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("AddVerifyTreeNode", ex);
            }
            finally
            {
                //更新验证列表
                VerifySigner.listVerify.Add(obj);
                // Because this runs in finally, the signature is recorded in the shared list and
                // in the name list even if building its node threw.
                listSignautreNames.Add(obj.FieldName);

            }
        }

        /// <summary>
        /// 删除验证指定签名
        /// </summary>
        /// <param name="signatureNames"></param>
        public void DelVerifyTreeNode(List<string> signatureNames)
        {
            // Collects the matching roots first and removes them afterwards, because removing
            // items from Nodes while enumerating it would break the foreach. The shared list is
            // handled the same way.
            try
            {
                List<TreeNode> nodes = new List<TreeNode>();
                string curTag;
                foreach (TreeNode node in tvVerify.Nodes)
                {
                    curTag = node.Tag as string;
                    if (signatureNames.Contains(curTag))
                    {
                        nodes.Add(node);
                    }
                }
                foreach (TreeNode node in nodes)
                {
                    tvVerify.Nodes.Remove(node);
                }
                //更新验证列表
                {
                    List<VerifySignObject> listRemove = new List<VerifySignObject>();
                    foreach (VerifySignObject obj in VerifySigner.listVerify)
                    {
                        if (signatureNames.Contains(obj.FieldName))
                        {
                            listRemove.Add(obj);
                        }
                    }
                    foreach (VerifySignObject obj in listRemove)
                    {
                        if (VerifySigner.listVerify.Contains(obj))
                            VerifySigner.listVerify.Remove(obj);
                        if (listSignautreNames.Contains(obj.FieldName))
                        {
                            // List.Remove drops only the first occurrence, so a duplicated field
                            // name leaves one copy behind per extra entry.
                            listSignautreNames.Remove(obj.FieldName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("DelVerifyTreeNode", ex);
            }
        }

        /// <summary>
        /// Runs one pass/fail check over the whole document, in buffer mode from the bytes plus
        /// DocDataGuid. This path does not touch the tree, and a failure is reported to the user as
        /// a network failure.
        /// </summary>
        public void InitVerifyVesSign()
        {
            VESVerifier verifier = null;
            VerifySign.myVerifyResult = VerifyResultModel.None;
            if (PdfViewControl.Instance.BufferMode)
                verifier = new VESVerifier(PdfViewControl.Instance.DocData, PdfViewControl.Instance.DocDataGuid, PdfViewControl.Instance.M_Password);
            else
                verifier = new VESVerifier(PdfViewControl.Instance.M_OriginalFileName, PdfViewControl.Instance.M_Password);

            if (verifier.Verify())
            {
                VerifySign.myVerifyResult = VerifyResultModel.Success;
            }
            else
            {
                VerifySign.myVerifyResult = VerifyResultModel.Modified;
            }
            IsVerify = true;


            if (VerifySign.myVerifyResult.Equals(VerifyResultModel.Modified))
                MessageBox.Show("印章验证网络原因失败，请重试.");
        }

        /// <summary>
        /// Opens the left panel and switches the button icon to verify. The pointer picture goes 32
        /// pixels right and 3 pixels down from the button. The caption arrow points right while the
        /// result is None and down otherwise.
        /// </summary>
        public void ShowVerifySign()
        {
            tvVerify.Visible = true;
            PdfViewControl.Instance.splitContainer1.Panel1Collapsed = false;
            PdfViewControl.Instance.BtnVerifySign.Image = BrimeTor.Properties.Resources.verify;
            int x, y;
            x = PdfViewControl.Instance.BtnVerifySign.Location.X + 32;
            y = PdfViewControl.Instance.BtnVerifySign.Location.Y + 3;

            PdfViewControl.Instance.picArrow.Location = new Point(x, y);
            isOpen = true;
            this.Dock = DockStyle.Fill;
            this.Visible = true;
            if (VerifySign.myVerifyResult == VerifyResultModel.None)
            {
                picCapColsed.Image = BrimeTor.Properties.Resources.arrowRight;
            }
            else
            {
                picCapColsed.Image = BrimeTor.Properties.Resources.arrowDown;
            }
        }

        /// <summary>
        /// Collapses the left panel, undocks and hides the control, and switches the button icon
        /// back to verify_off.
        /// </summary>
        public void HideVerifySign()
        {
            tvVerify.Visible = false;
            PdfViewControl.Instance.splitContainer1.Panel1Collapsed = true;
            isOpen = false;
            this.Dock = DockStyle.None;
            this.Visible = false;
            PdfViewControl.Instance.BtnVerifySign.Image = BrimeTor.Properties.Resources.verify_off;
        }

        /// <summary>
        /// Empties the tree and the shared list, hides the panel and resets both the verified flag
        /// and the result.
        /// </summary>
        public void ClearVerifySign()
        {
            try
            {
                tvVerify.Nodes.Clear();
                if (null != BrimeTor.Verifier.VerifySigner.listVerify)
                {
                    BrimeTor.Verifier.VerifySigner.listVerify.Clear();
                }
                HideVerifySign();
                IsVerify = false;
                VerifySign.myVerifyResult = VerifyResultModel.None;
            }
            catch (Exception ex)
            {
                // The exception message is read and then dropped.
                string msg = ex.Message;
            }
        }

        private void picCapClosed_Click(object sender, EventArgs e)
        {
            HideVerifySign();
        }

        //点击节点跳转到当前印章页面
        void tvVerify_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Searches the clicked node's descendants for "SignatureTag". Clicking a root finds
            // its field node, while clicking a leaf or the tag node itself finds nothing and
            // returns.
            TreeNode[] roots = e.Node.Nodes.Find("SignatureTag", true);
            if (roots.Length == 0)
                return;
            TreeNode theFindNode = roots[0];
            string sigName = theFindNode.Text;
            iTextSharpUtil.JumpToSignaturePage(sigName,PdfViewControl.Instance.BufferMode);
        }

        private void btnClosed_Click(object sender, EventArgs e)
        {
            HideVerifySign();
        }
        //自定义树节点图片和文字
        private void tvVerify_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // The same grey (75,75,75) that the designer sets as the tree's ForeColor.
            Color tvForeColor = Color.FromArgb(255, 75, 75, 75);
            SolidBrush sb = new SolidBrush(tvForeColor);
            try
            {
                Font cFont = e.Node.NodeFont;
                if (cFont == null)
                    cFont = ((TreeView)sender).Font;

                Rectangle rec = e.Node.Bounds;
                if (e.Node.Level == 0)
                {

                    if (e.Node.IsExpanded == true)
                        e.Graphics.DrawImage(imgExpanded, new Point(rec.Location.X - 30, rec.Location.Y + 10));
                    else
                        e.Graphics.DrawImage(imgCollapsed, new Point(rec.Location.X - 30, rec.Location.Y + 10));

                    e.Graphics.DrawString(e.Node.Text, cFont, sb, rec.Location.X, rec.Location.Y + 5);

                    Image myimg = this.il.Images[e.Node.ImageKey];
                    if (myimg != null)
                        e.Graphics.DrawImage(myimg, new Point(rec.Location.X - 18, rec.Location.Y + 5));
                    myimg.Dispose();
                    myimg = null;
                }
                else if (e.Node.Level == 1)
                {
                    if (rec.Width != 0)
                    {
                        if (e.Node.Nodes.Count != 0)
                        {
                            if (e.Node.IsExpanded == true)
                                e.Graphics.DrawImage(imgExpanded, new Point(rec.Location.X - 22, rec.Location.Y + 10));
                            else
                                e.Graphics.DrawImage(imgCollapsed, new Point(rec.Location.X - 22, rec.Location.Y + 10));
                        }
                        e.Graphics.DrawString(e.Node.Text, cFont, sb, rec.Location.X - 10, rec.Location.Y + 5);

                    }
                }
                else
                {
                    if (rec.Width != 0)
                    {
                        e.Graphics.DrawString(e.Node.Text, cFont, sb, rec.Location.X - 10, rec.Location.Y + 5);
                    }
                }
            }
            catch
            { }
            finally
            {
                sb.Dispose();
                sb = null;
            }
        }

        /// <summary>
        /// The close picture delegates to the viewer's VerifyStamp instead of calling
        /// HideVerifySign directly.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.VerifyStamp();
        }

        /// <summary>
        /// Disposes the designer's components container, if any, before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
