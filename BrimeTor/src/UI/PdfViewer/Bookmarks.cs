/*
 * Shows a document's table of contents as a tree in the left panel of the viewer's split container
 * and turns node clicks into page navigation. InitBookmarks reads the renderer's TOC XML.
 * LoadTreeFromXml collects the top-level entries, and AddTreeNodes builds nodes recursively under
 * one root, filling the static mapBookMark title-to-page map on the way. ShowBookmarks and
 * HideBookmarks switch the panel, the open flag and the toolbar button image together. Each new
 * instance registers itself as the static Instance and adds itself to the viewer.
 */
using BrimeTor.Properties;
using BrimeTor.UI.CustomControl;
using BrimeTor.UI.ImageProduct;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.CompilerServices;
namespace BrimeTor.UI.PdfViewer
{
    public class Bookmarks : UserControl
    {
        private bool isOpen;
        private bool hasBookmarks;
        /// <summary>
        /// Maps bookmark titles, with "&amp;zwnj;" removed, to page strings. It is shared by all
        /// instances and rebuilt on each tree load, and it keeps the first page seen for a
        /// duplicate title.
        /// </summary>
        public static Dictionary<string, string> mapBookMark;
        private static Bookmarks instance;
        private IContainer components;
        private TreeView bookmarkTreeView;
        private Label titleLabel;
        private Panel treeViewContainerPanel;
        private Panel titlePanel;
        private Panel rightShadowPanel;
        private PictureBox btnCloseBookMark;
        private Label separatorLabel;
        private Panel leftPaddingPanel;
        private Panel rightPaddingPanel;
        public bool IsOpen
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isOpen;
            }
        }

        public bool HasBookmarks
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return hasBookmarks; 
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                hasBookmarks = value; 
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        public Bookmarks()
        {
            InitializeComponent();
            instance = this;
            // Adding itself to the viewer's left split panel requires PdfViewControl.Instance to
            // exist before any Bookmarks is constructed.
            PdfViewControl.Instance.splitContainer1.Panel1.Controls.Add(this);
            Dock = DockStyle.Fill;
            ShadowControl shadow = new ShadowControl("rightShadow");
            shadow.Dock = DockStyle.Fill;
            rightShadowPanel.Controls.Add(shadow);
        }

        public static Bookmarks Instance
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return instance; 
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        public void InitBookmarks(bool isview)
        {
            bookmarkTreeView.Nodes.Clear();
            HasBookmarks = false;
            try
            {
                // HasBookmarks becomes true for any non-null TOC, even one with no entries.
                // Without a TOC the panel is hidden.
                if (PDFRenderer.TOC != null)
                {
                    HasBookmarks = true;
                    LoadTreeFromXml(bookmarkTreeView.Nodes, PDFRenderer.TOC);
                }
                if (HasBookmarks)
                {
                    bookmarkTreeView.ExpandAll();
                    if (isview)
                    {
                        PdfViewControl.Instance.Navigation();
                        // Nodes[0] is the single root node that LoadTreeFromXml creates.
                        bookmarkTreeView.SelectedNode = bookmarkTreeView.Nodes[0];
                    }
                }
                else
                    HideBookmarks();

                // Removing the handler before adding it keeps exactly one click handler, however
                // often InitBookmarks runs.
                bookmarkTreeView.NodeMouseClick -= new TreeNodeMouseClickEventHandler(BookmarkTreeView_NodeMouseClick);
                bookmarkTreeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(BookmarkTreeView_NodeMouseClick);
            }
            catch (Exception e)
            {
                SystemLogger.Log("Bookmarks.InitBookmarks", e);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        public void ClearBookmarks()
        {
            bookmarkTreeView.Nodes.Clear();
            HideBookmarks();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        public void ShowBookmarks()
        {
            bookmarkTreeView.Visible = true;
            // Opening uncollapses the left panel and HideBookmarks collapses it, so both must keep
            // isOpen in step with the panel.
            PdfViewControl.Instance.splitContainer1.Panel1Collapsed = false;
            isOpen = true;
            Dock = DockStyle.Fill;
            Visible = true;

            PdfViewControl.Instance.BtnMarkBook.Image = Resources.bookmark;
            int left, top;
            var loc = PdfViewControl.Instance.BtnMarkBook.Location;

            // The arrow is placed 32 px to the right of and 3 px below the bookmark button's
            // location.
            left = loc.X + 32;
            top = PdfViewControl.Instance.BtnMarkBook.Location.Y + 3;
            PdfViewControl.Instance.picArrow.Location = new Point(left, top);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        public void HideBookmarks()
        {
            bookmarkTreeView.Visible = false;
            PdfViewControl.Instance.splitContainer1.Panel1Collapsed = true;
            isOpen = false;
            Dock = DockStyle.None;
            Visible = false;
            PdfViewControl.Instance.BtnMarkBook.Image = Resources.bookmark_off;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        private void BookmarkTreeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            try
            {
                // Tags hold the page attribute string. The root node has no Tag, and
                // Convert.ToInt32 turns null into 0. A non-numeric page throws before anything is
                // set and is ignored, so that click does nothing.
                int num = Convert.ToInt32(e.Node.Tag);
                PdfViewControl.Instance.Current_PageNum = num;
                PdfViewControl.Instance.DisplayCurrentPage("Bookmarks");
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        private void OnHideClick(object sender, EventArgs e)
        {
            HideBookmarks();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        private static bool LoadTreeFromXml(TreeNodeCollection nodes, XmlDocument document)
        {
            nodes.Clear();
            ArrayList list = new ArrayList();
            // Only the first toc element anywhere in the document is read, and each of its
            // children needs title and page attributes. Entries are packed into hashtables under
            // fixed integer keys that AddTreeNodes reads back.
            XmlNode xmlNode = document.SelectSingleNode("//toc");
            XmlNodeList xmlNodeList = xmlNode.ChildNodes;
            int i;
            XmlNode node;
            Hashtable hashtable;
            for (i = 0; i < xmlNodeList.Count; i++)
            {
                node = xmlNodeList[i];
                hashtable = new Hashtable();
                hashtable.Add(64090, node.Attributes["title"].Value);
                hashtable.Add(64118, node.Attributes["page"].Value);
                hashtable.Add(64142, "");
                // Top-level entries always carry their child list, which may be empty; an empty
                // list just recurses with no items.
                hashtable.Add(64158, node.ChildNodes);
                list.Add(hashtable);
            }
            TreeNode treeNode = new TreeNode();
            // All entries hang under one root whose text matches the title label.
            treeNode = nodes.Add("書籤");
            // The map is cleared here so it holds only the current document's titles.
            mapBookMark.Clear();
            AddTreeNodes(list, treeNode);
            // Always returns true; failures surface as exceptions that InitBookmarks catches and
            // logs.
            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        private static void AddTreeNodes(ArrayList items, TreeNode parent)
        {
            string s;
            string str2;
            XmlNodeList list;
            TreeNode node2;
            ArrayList list2;
            int i;
            XmlNode node;
            Hashtable hashtable;
            foreach (Hashtable hashtable2 in items)
            {
                s = hashtable2[64090].ToString();
                str2 = hashtable2[64118].ToString();
                list = (XmlNodeList)hashtable2[64158];
                node2 = new TreeNode();
                node2.Text = s;
                // Tag keeps the page as a string, which the click handler converts.
                node2.Tag = str2;
                parent.Nodes.Add(node2);
                // The map key has "&zwnj;" removed, while the visible node text keeps it. A lookup
                // by title must apply the same stripping.
                s = s.Replace("&zwnj;", "");
                if (!mapBookMark.ContainsKey(s))
                    mapBookMark.Add(s, str2);
                if (list != null)
                {
                    list2 = new ArrayList();
                    for (i = 0; i < list.Count; i++)
                    {
                        node = list[i];
                        hashtable = new Hashtable();
                        hashtable.Add(64090, node.Attributes["title"].Value);
                        hashtable.Add(64118, node.Attributes["page"].Value);
                        hashtable.Add(64142, "");
                        // Nested entries store null when they have no children, and the list check
                        // above then stops the recursion.
                        if (node.ChildNodes.Count == 0)
                            hashtable.Add(64158, null);
                        else
                            hashtable.Add(64158, node.ChildNodes);
                        list2.Add(hashtable);
                    }
                    AddTreeNodes(list2, node2);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        private void OnCloseClick(object sender, EventArgs e)
        {
            HideBookmarks();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        private void BtnCloseBookMark_Click(object sender, EventArgs e)
        {
            // The close button calls the viewer's Navigation, the same call InitBookmarks makes
            // when isview is set.
            PdfViewControl.Instance.Navigation();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking follows reverse add order, so rightShadowPanel and titlePanel, added last, take
        /// the right and top edges before treeViewContainerPanel fills the rest.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Bookmarks));
            titlePanel = new Panel();
            btnCloseBookMark = new PictureBox();
            separatorLabel = new Label();
            titleLabel = new Label();
            leftPaddingPanel = new Panel();
            rightPaddingPanel = new Panel();
            bookmarkTreeView = new TreeView();
            treeViewContainerPanel = new Panel();
            rightShadowPanel = new Panel();
            titlePanel.SuspendLayout();
            ((ISupportInitialize)btnCloseBookMark).BeginInit();
            treeViewContainerPanel.SuspendLayout();
            SuspendLayout();
            titlePanel.BackColor = Color.White;
            titlePanel.Controls.Add(btnCloseBookMark);
            titlePanel.Controls.Add(separatorLabel);
            titlePanel.Controls.Add(titleLabel);
            titlePanel.Controls.Add(leftPaddingPanel);
            titlePanel.Controls.Add(rightPaddingPanel);
            titlePanel.Dock = DockStyle.Top;
            titlePanel.Location = new Point(0, 0);
            titlePanel.Name = "titlePanel";
            titlePanel.Size = new Size(288, 43);
            titlePanel.TabIndex = 0;
            btnCloseBookMark.Cursor = Cursors.Hand;
            btnCloseBookMark.Dock = DockStyle.Right;
            btnCloseBookMark.Image = (Image)resources.GetObject("btnCloseBookmark.Image");
            btnCloseBookMark.Location = new Point(262, 0);
            btnCloseBookMark.Name = "btnCloseBookMark";
            btnCloseBookMark.Size = new Size(16, 41);
            btnCloseBookMark.SizeMode = PictureBoxSizeMode.CenterImage;
            btnCloseBookMark.TabIndex = 2;
            btnCloseBookMark.TabStop = false;
            btnCloseBookMark.Click += new EventHandler(BtnCloseBookMark_Click);
            separatorLabel.BackColor = Color.LightGray;
            separatorLabel.Dock = DockStyle.Bottom;
            separatorLabel.Location = new Point(10, 41);
            separatorLabel.Name = "label1";
            separatorLabel.Size = new Size(268, 2);
            separatorLabel.TabIndex = 35;
            titleLabel.AutoSize = true;
            titleLabel.Font = new Font("Microsoft JhengHei UI", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            titleLabel.Location = new Point(9, 14);
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new Size(32, 17);
            titleLabel.TabIndex = 0;
            titleLabel.Text = "書籤";
            leftPaddingPanel.Dock = DockStyle.Left;
            leftPaddingPanel.Location = new Point(0, 0);
            leftPaddingPanel.Name = "paddingPanel";
            leftPaddingPanel.Size = new Size(10, 43);
            leftPaddingPanel.TabIndex = 37;
            rightPaddingPanel.Dock = DockStyle.Right;
            rightPaddingPanel.Location = new Point(278, 0);
            rightPaddingPanel.Name = "paddingPanel";
            rightPaddingPanel.Size = new Size(10, 43);
            rightPaddingPanel.TabIndex = 38;
            bookmarkTreeView.BorderStyle = BorderStyle.None;
            bookmarkTreeView.Cursor = Cursors.Hand;
            bookmarkTreeView.Dock = DockStyle.Fill;
            bookmarkTreeView.Font = new Font("Microsoft JhengHei UI", 9.75f, FontStyle.Regular, GraphicsUnit.Point, 134);
            bookmarkTreeView.ForeColor = Color.FromArgb(75, 75, 75);
            bookmarkTreeView.Location = new Point(1, 1);
            bookmarkTreeView.Margin = new Padding(1);
            bookmarkTreeView.Name = "bookmarkTreeView";
            bookmarkTreeView.Size = new Size(286, 602);
            bookmarkTreeView.TabIndex = 1;
            treeViewContainerPanel.BackColor = Color.White;
            treeViewContainerPanel.Controls.Add(bookmarkTreeView);
            treeViewContainerPanel.Dock = DockStyle.Fill;
            treeViewContainerPanel.Location = new Point(0, 43);
            treeViewContainerPanel.Name = "treeViewContainerPanel";
            treeViewContainerPanel.Padding = new Padding(1);
            treeViewContainerPanel.Size = new Size(288, 604);
            treeViewContainerPanel.TabIndex = 2;
            rightShadowPanel.BackColor = Color.Transparent;
            rightShadowPanel.Dock = DockStyle.Right;
            rightShadowPanel.Location = new Point(288, 0);
            rightShadowPanel.Name = "rightShadowPanel";
            rightShadowPanel.Size = new Size(8, 647);
            rightShadowPanel.TabIndex = 3;
            AutoScaleMode = AutoScaleMode.None;
            Controls.Add(treeViewContainerPanel);
            Controls.Add(titlePanel);
            Controls.Add(rightShadowPanel);
            Name = "Bookmarks";
            Size = new Size(296, 647);
            titlePanel.ResumeLayout(false);
            titlePanel.PerformLayout();
            ((ISupportInitialize)btnCloseBookMark).EndInit();
            treeViewContainerPanel.ResumeLayout(false);
            ResumeLayout(false);
        }

        /// <summary>
        /// Creates the map before any instance exists, so LoadTreeFromXml can clear it on first
        /// use.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]        static Bookmarks()
        {
            mapBookMark = new Dictionary<string, string>();
        }
    }
}
