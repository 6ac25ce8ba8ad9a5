using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BrimeTor.Signer;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Util;

namespace BrimeTor.UI.CustomControl
{
    /// <summary>
    /// 关键字查找（Ctrl+F）。NewForm shows it over the viewer; it finds the word in the open
    /// document through KeyWordUtil.GetKeyWordLocationList and marks every hit on its page with
    /// PageView.AddKeyWordMask. Pressing Find again with the same word goes to the next hit.
    /// </summary>
    public class KeyWordControl : UserControl
    {
        /// <summary>
        /// 关键字遮罩的透明度
        /// </summary>
        private const int MASK_ALPHA = 100;

        private IContainer components;

        private TextBox txtKeyWord;

        private Button btnFind;

        private Button btnClose;

        private Label lblResult;

        private ToolTip toolTip1;

        /// <summary>
        /// 上次查找的关键字及其结果
        /// </summary>
        private string lastKeyWord = string.Empty;

        /// <summary>
        /// Hits for lastKeyWord. resultIndex points into this list and is valid only while the list
        /// is not empty.
        /// </summary>
        private List<SignaturePos> listResult = new List<SignaturePos>();

        private int resultIndex = 0;

        public KeyWordControl()
        {
            this.InitializeComponent();
            // Hidden until Ctrl+F shows it.
            base.Visible = false;
        }

        /// <summary>
        /// 查找关键字；同一关键字再次查找时跳到下一处
        /// </summary>
        private void FindKeyWord()
        {
            string keyword = this.txtKeyWord.Text.Trim();
            if (string.IsNullOrEmpty(keyword))
            {
                return;
            }
            // The same word with hits moves to the next hit without searching again, wrapping at
            // the end. With 3 hits the index runs 0, 1, 2, 0.
            if (keyword == this.lastKeyWord && this.listResult.Count > 0)
            {
                this.resultIndex = (this.resultIndex + 1) % this.listResult.Count;
                this.GotoResult();
                return;
            }

            // Old masks go before the new search, so hits of the previous word do not stay marked.
            this.ClearKeyWordMask();
            this.lastKeyWord = keyword;
            this.resultIndex = 0;
            try
            {
                // A failed search is logged and treated as no hits.
                this.listResult = KeyWordUtil.GetKeyWordLocationList(PDFSigner.pdfReader, keyword);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("KeyWordControl.FindKeyWord", ex);
                this.listResult = new List<SignaturePos>();
            }

            if (this.listResult.Count == 0)
            {
                // lastKeyWord stays set, but the list is empty, so the same word is searched again
                // next time.
                this.lblResult.Text = "未找到";
                return;
            }
            foreach (SignaturePos pos in this.listResult)
            {
                this.AddMask(pos);
            }
            this.GotoResult();
        }

        /// <summary>
        /// 在关键字所在页添加遮罩：每行一个矩形；没有行矩形时用首字的位置
        /// </summary>
        private void AddMask(SignaturePos pos)
        {
            // atPage counts from 1 and BookView from 0. Hits whose page has no view get no mask.
            PageView pageView = BookView.Instance[pos.atPage - 1];
            if (pageView == null)
            {
                return;
            }
            if (pos.listPos.Count == 0)
            {
                this.AddMask(pageView, pos.lx, pos.ly, pos.rx, pos.ry);
                return;
            }
            foreach (var rect in pos.listPos)
            {
                this.AddMask(pageView, rect.lx, rect.ly, rect.rx, rect.ry);
            }
        }

        /// <summary>
        /// The corners are PDF points (origin bottom left); AddKeyWordMask takes the upper edge.
        /// </summary>
        private void AddMask(PageView pageView, float lx, float ly, float rx, float ry)
        {
            // PDF corners to mask box. Casting truncates. Example: lx=100.2, rx=150.7, ly=700.4,
            // ry=712.1 give x=100, y=713, width=51, height=12. Width and height are at least 1, so
            // a zero-size hit still gets a mask.
            int x = (int)Math.Min(lx, rx);
            int y = (int)Math.Ceiling(Math.Max(ly, ry));
            int width = Math.Max(1, (int)Math.Ceiling(Math.Abs(rx - lx)));
            int height = Math.Max(1, (int)Math.Ceiling(Math.Abs(ry - ly)));
            pageView.AddKeyWordMask(x, y, width, height, MASK_ALPHA);
        }

        /// <summary>
        /// 跳到当前结果所在页
        /// </summary>
        private void GotoResult()
        {
            SignaturePos pos = this.listResult[this.resultIndex];
            // The label counts from 1. Index 0 of 4 hits shows "1/4".
            this.lblResult.Text = (this.resultIndex + 1) + "/" + this.listResult.Count;
            PdfViewControl.Instance.GotoPage(pos.atPage);
        }

        /// <summary>
        /// 删除所有页面上的关键字遮罩
        /// </summary>
        private void ClearKeyWordMask()
        {
            if (BookView.Instance == null)
            {
                return;
            }
            for (int i = 0; i < BookView.Instance.Count; i++)
            {
                PageView pageView = BookView.Instance[i];
                if (pageView != null)
                {
                    pageView.RemoveKeyWordMask();
                }
            }
        }

        /// <summary>
        /// 关闭：删除遮罩并隐藏
        /// </summary>
        private void CloseKeyWord()
        {
            this.ClearKeyWordMask();
            // With an empty list and word, the next Find searches anew even for the same text.
            this.listResult = new List<SignaturePos>();
            this.lastKeyWord = string.Empty;
            this.lblResult.Text = string.Empty;
            base.Hide();
            BookContainer.Instance.Focus();
        }

        private void btnFind_Click(object sender, EventArgs e)
        {
            this.FindKeyWord();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.CloseKeyWord();
        }

        private void txtKeyWord_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // The key is not passed on to the text box.
                e.SuppressKeyPress = true;
                this.FindKeyWord();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.SuppressKeyPress = true;
                this.CloseKeyWord();
            }
        }

        private void KeyWordControl_VisibleChanged(object sender, EventArgs e)
        {
            // NewForm adds this control behind the viewer, so it is raised each time it is shown.
            if (base.Visible)
            {
                base.BringToFront();
                this.txtKeyWord.Focus();
                this.txtKeyWord.SelectAll();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.txtKeyWord = new TextBox();
            this.btnFind = new Button();
            this.lblResult = new Label();
            this.btnClose = new Button();
            this.toolTip1 = new ToolTip(this.components);
            base.SuspendLayout();
            this.txtKeyWord.Location = new Point(6, 7);
            this.txtKeyWord.Name = "txtKeyWord";
            this.txtKeyWord.Size = new Size(150, 21);
            this.txtKeyWord.TabIndex = 0;
            this.txtKeyWord.KeyDown += new KeyEventHandler(this.txtKeyWord_KeyDown);
            this.btnFind.Location = new Point(160, 5);
            this.btnFind.Name = "btnFind";
            this.btnFind.Size = new Size(50, 25);
            this.btnFind.TabIndex = 1;
            this.btnFind.Text = "查找";
            this.toolTip1.SetToolTip(this.btnFind, "查找下一处");
            this.btnFind.UseVisualStyleBackColor = true;
            this.btnFind.Click += new EventHandler(this.btnFind_Click);
            this.lblResult.Location = new Point(212, 10);
            this.lblResult.Name = "lblResult";
            this.lblResult.Size = new Size(60, 17);
            this.lblResult.TabIndex = 2;
            this.lblResult.TextAlign = ContentAlignment.MiddleCenter;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.Location = new Point(274, 5);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(25, 25);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "×";
            this.toolTip1.SetToolTip(this.btnClose, "关闭");
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(249, 249, 249);
            base.BorderStyle = BorderStyle.FixedSingle;
            base.Controls.Add(this.txtKeyWord);
            base.Controls.Add(this.btnFind);
            base.Controls.Add(this.lblResult);
            base.Controls.Add(this.btnClose);
            base.Name = "KeyWordControl";
            base.Size = new Size(305, 36);
            base.VisibleChanged += new EventHandler(this.KeyWordControl_VisibleChanged);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
