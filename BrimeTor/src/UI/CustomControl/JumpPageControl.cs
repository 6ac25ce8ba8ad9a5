using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BrimeTor.Properties;
using BrimeTor.UI.PdfViewer;

namespace BrimeTor.UI.CustomControl
{
    /// <summary>
    /// 跳页控件：上一页、当前页码、总页数、下一页。
    /// The page box that MainPage, EnterpriseButton and MiveNoButton each build for themselves,
    /// as one control for the toolbars (normalButton, NORVAVIOButton, ButtonControl).
    /// </summary>
    public class JumpPageControl : UserControl
    {
        /// <summary>
        /// Holds the most recently constructed control. Building another replaces it, and Dispose
        /// does not clear it.
        /// </summary>
        private static JumpPageControl instance;

        private IContainer components;

        private Button btnPrevPage;

        private Button btnNextPage;

        private TextBox txtPageNum;

        private Label lblPageCount;

        private ToolTip toolTip1;

        /// <summary>
        /// The last control built; null until one is constructed.
        /// </summary>
        public static JumpPageControl Instance
        {
            get
            {
                return JumpPageControl.instance;
            }
        }

        public JumpPageControl()
        {
            this.InitializeComponent();
            JumpPageControl.instance = this;
        }

        /// <summary>
        /// 刷新当前页码显示
        /// </summary>
        public void RefreshPageNum()
        {
            // Needs PdfViewControl.Instance to be set. The box shows the viewer's page, not a
            // count kept here.
            int current_PageNum = PdfViewControl.Instance.Current_PageNum;
            this.txtPageNum.Text = current_PageNum.ToString();
        }

        /// <summary>
        /// 刷新总页数显示
        /// </summary>
        public void InitPageCount()
        {
            int current_PageCount = PdfViewControl.Instance.Current_PageCount;
            this.lblPageCount.Text = "/ " + current_PageCount.ToString();
            // With no pages the box shows 0, so it keeps no number from an earlier document.
            if (current_PageCount == 0)
            {
                this.txtPageNum.Text = 0.ToString();
            }
            string text = current_PageCount.ToString();
            // More than three digits moves the next-page button 8 px per extra digit, but only
            // while it still sits within 36 px of the label, so repeated calls do not move it on.
            if (text.Length > 3 && this.btnNextPage.Location.X - this.lblPageCount.Location.X < 36)
            {
                this.btnNextPage.Location = new Point(this.btnNextPage.Location.X + (text.Length - 3) * 8, this.btnNextPage.Location.Y);
            }
        }

        private void btnPrevPage_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.GotoPrePage();
            // The number is read back from the viewer after the move. At the first or last page it
            // shows wherever the viewer stayed.
            this.RefreshPageNum();
        }

        private void btnNextPage_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.GotoNextPage();
            this.RefreshPageNum();
        }

        private void txtPageNum_KeyDown(object sender, KeyEventArgs e)
        {
            // The typed page number is applied only when Enter is pressed.
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    // Empty, non-numeric or out-of-range text throws and is dropped, so the page
                    // stays put and the box keeps what was typed.
                    int pageNumber = Convert.ToInt32(this.txtPageNum.Text);
                    // A successful jump does not rewrite the box, so it keeps the typed text.
                    PdfViewControl.Instance.GotoPage(pageNumber);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Shared by both page buttons. The cast needs the sender to be a Button.
        /// </summary>
        private void btnPage_MouseEnter(object sender, EventArgs e)
        {
            ((Button)sender).BackgroundImage = Resources.button_Over;
        }

        private void btnPage_MouseLeave(object sender, EventArgs e)
        {
            ((Button)sender).BackgroundImage = null;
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
            this.btnPrevPage = new Button();
            this.txtPageNum = new TextBox();
            this.lblPageCount = new Label();
            this.btnNextPage = new Button();
            this.toolTip1 = new ToolTip(this.components);
            base.SuspendLayout();
            this.btnPrevPage.BackgroundImageLayout = ImageLayout.Center;
            this.btnPrevPage.Cursor = Cursors.Default;
            this.btnPrevPage.FlatAppearance.BorderSize = 0;
            this.btnPrevPage.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnPrevPage.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnPrevPage.FlatStyle = FlatStyle.Flat;
            this.btnPrevPage.Location = new Point(2, 7);
            this.btnPrevPage.Name = "btnPrevPage";
            this.btnPrevPage.Size = new Size(30, 30);
            this.btnPrevPage.TabIndex = 0;
            this.btnPrevPage.Text = "<";
            this.toolTip1.SetToolTip(this.btnPrevPage, "上一页");
            this.btnPrevPage.UseVisualStyleBackColor = true;
            this.btnPrevPage.Click += new EventHandler(this.btnPrevPage_Click);
            this.btnPrevPage.MouseEnter += new EventHandler(this.btnPage_MouseEnter);
            this.btnPrevPage.MouseLeave += new EventHandler(this.btnPage_MouseLeave);
            this.txtPageNum.Location = new Point(36, 11);
            this.txtPageNum.Name = "txtPageNum";
            this.txtPageNum.Size = new Size(45, 21);
            this.txtPageNum.TabIndex = 1;
            this.txtPageNum.Text = "0";
            this.txtPageNum.TextAlign = HorizontalAlignment.Center;
            this.txtPageNum.KeyDown += new KeyEventHandler(this.txtPageNum_KeyDown);
            this.lblPageCount.AutoSize = true;
            this.lblPageCount.ForeColor = Color.FromArgb(75, 75, 75);
            this.lblPageCount.Location = new Point(86, 14);
            this.lblPageCount.Name = "lblPageCount";
            this.lblPageCount.Size = new Size(34, 17);
            this.lblPageCount.TabIndex = 2;
            this.lblPageCount.Text = "/ 0";
            this.btnNextPage.BackgroundImageLayout = ImageLayout.Center;
            this.btnNextPage.Cursor = Cursors.Default;
            this.btnNextPage.FlatAppearance.BorderSize = 0;
            this.btnNextPage.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnNextPage.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnNextPage.FlatStyle = FlatStyle.Flat;
            this.btnNextPage.Location = new Point(122, 7);
            this.btnNextPage.Name = "btnNextPage";
            this.btnNextPage.Size = new Size(30, 30);
            this.btnNextPage.TabIndex = 3;
            this.btnNextPage.Text = ">";
            this.toolTip1.SetToolTip(this.btnNextPage, "下一页");
            this.btnNextPage.UseVisualStyleBackColor = true;
            this.btnNextPage.Click += new EventHandler(this.btnNextPage_Click);
            this.btnNextPage.MouseEnter += new EventHandler(this.btnPage_MouseEnter);
            this.btnNextPage.MouseLeave += new EventHandler(this.btnPage_MouseLeave);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.btnPrevPage);
            base.Controls.Add(this.txtPageNum);
            base.Controls.Add(this.lblPageCount);
            base.Controls.Add(this.btnNextPage);
            base.Name = "JumpPageControl";
            base.Size = new Size(180, 45);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
