/*
 * A toolbar control that passes clicks, zoom choices and typed page numbers to the PdfViewControl
 * singleton, then shows that viewer's zoom, current page and page count in its own controls. The
 * constructor stores itself in the static Instance property, so the most recently built toolbar is
 * the one other code reaches. InitView reads everything from PdfViewControl.Instance, so it
 * belongs after a document is loaded. Each zoom or page handler calls the viewer first and then
 * refreshes the shown value from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using BrimeTor.UI.PdfViewer;
using BrimeTor.UI.Dialog;


namespace BrimeTor.UI
{
    public class ReaderingButton : UserControl
    {
        /// <summary>
        /// Assigned in the constructor, so it always points to the last ReaderingButton created.
        /// </summary>
        static public ReaderingButton Instance { get; private set; }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel toolbarPanel;
        private System.Windows.Forms.Button printButton;
        private System.Windows.Forms.Button saveAsButton;
        private System.Windows.Forms.Button openButton;
        private System.Windows.Forms.Button handModeButton;
        private System.Windows.Forms.Button manualModeButton;
        private System.Windows.Forms.Button zoomInButton;
        private System.Windows.Forms.Button zoomOutButton;
        private System.Windows.Forms.ComboBox zoomComboBox;
        private System.Windows.Forms.Button prePageButton;
        private System.Windows.Forms.Button nextPageButton;
        private System.Windows.Forms.Label pageCountLabel;
        private System.Windows.Forms.TextBox pageNumTextBox;
        private System.Windows.Forms.Button fitWidthButton;
        private System.Windows.Forms.Button actualSizeButton;

        /// <summary>
        /// InitializeComponent never sets Visible, so every button starts shown; the five hidden
        /// below stay hidden until code elsewhere shows them.
        /// </summary>
        public ReaderingButton()
        {
            InitializeComponent();
            // Only the string table prefix is shown until InitPageCount appends the number.
            pageCountLabel.Text = __StringTable.S_LBLPAGECOUNT;
            Instance = this;
            manualModeButton.Visible = false;
            openButton.Visible = false;
            saveAsButton.Visible = false;
            actualSizeButton.Visible = false;
            fitWidthButton.Visible = false;

        }
        
        #region PublicMethod

        /// <summary>
        /// RefreshPageNum runs after InitPageCount, so it replaces the "0" that InitPageCount
        /// writes for an empty document with Current_PageNum.
        /// </summary>
        public void InitView()
        {
            InitPageCount();
            RefreshZooomLevel();
            RefreshPageNum();
  
        }

        /// <summary>
        /// Nothing is shown again here; SetSigningMode restores only print and hand mode, so open
        /// and save-as stay hidden in both modes.
        /// </summary>
        public void SetReadingMode()
        {
            openButton.Visible = false;
            saveAsButton.Visible = false;        
            printButton.Visible = false;
            handModeButton.Visible = false;
        }

        public void SetSigningMode()
        {
            printButton.Visible = true;
            handModeButton.Visible = true;
        }

        /// <summary>
        /// Current_ZoomLevel is a fraction that is scaled to a percentage, e.g. 1.5 gives "150"
        /// followed by the S_ZOOMLEVEL suffix.
        /// </summary>
        public void RefreshZooomLevel()
        {
            float zoomLevel = PdfViewControl.Instance.Current_ZoomLevel;

            string zoomString=zoomLevel*100+__StringTable.S_ZOOMLEVEL;

            zoomComboBox.Text = zoomString;
           
        }

        public void RefreshPageNum()
        {
            int curPageNum = PdfViewControl.Instance.Current_PageNum;

            pageNumTextBox.Text = curPageNum.ToString();
        }

        /// <summary>
        /// Besides the label, this keeps a long count from overlapping the next-page button.
        /// </summary>
        public void InitPageCount()
        {
            int pageCount = PdfViewControl.Instance.Current_PageCount;

            pageCountLabel.Text = __StringTable.S_LBLPAGECOUNT + pageCount.ToString();

            if (pageCount == 0)
            {
                pageNumTextBox.Text = 0.ToString();
            }

            string pageCountStr=pageCount.ToString();

            int space = nextPageButton.Location.X-pageCountLabel.Location.X;

            // Moves the button 5 px right per digit beyond three. With the designer layout, space
            // is 425 - 390 = 35. So a 12345-page count (5 digits) moves the button from 425 to
            // 435. The gap then becomes 45, and later calls no longer shift it.
            if (pageCountStr.Length >3 && space <36)
            {
                int x = nextPageButton.Location.X;
                int y = nextPageButton.Location.Y;

                x+=(pageCountStr.Length -3)*5;

                nextPageButton.Location = new Point(x,y);
            }
        }
        #endregion

        #region ComponnetFunctionMethod

        private void openButton_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SelectAndOpenFile();
         }                                                  
                                                            
        private void saveAsButton_Click(object sender, EventArgs e)
        {
            // An empty M_OriginalFileName means no document is open. Save-as and print both show
            // the same message in that case.
            if (PdfViewControl.Instance.M_OriginalFileName == string.Empty)
            {
                MessageBox.Show(__StringTable.S_MESSAGEBOX_PRINTFAILEDFIRST);
                return;
            }
            PdfViewControl.Instance.SelectAndSaveAsFile();
         }
                                                            
        private void printButton_Click(object sender, EventArgs e)
        {
            if (PdfViewControl.Instance.M_OriginalFileName == string.Empty)
            {
                MessageBox.Show(__StringTable.S_MESSAGEBOX_PRINTFAILEDFIRST);
                return;
            }
            // A new PagePrint is built for each click.
            PagePrint print = new PagePrint();
            print.ShowPrintWin();
        }
                                                            
        private void handModeButton_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SetHand();
        }
                                                            
        private void manualModeButton_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SetArrow();
        }
                                                            
        /// <summary>
        /// The viewer clamps or steps the zoom itself. The combo box text is then re-read from
        /// Current_ZoomLevel rather than computed here.
        /// </summary>
        private void zoomInButton_Click(object sender, EventArgs e)
        {

            PdfViewControl.Instance.AddZoomLevel();
            RefreshZooomLevel();
        }
                                                            
        private void zoomOutButton_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SubZoomLevel();
            RefreshZooomLevel();
        }
                                                            
        /// <summary>
        /// SelectionChangeCommitted fires only for a user choice. Setting Text in RefreshZooomLevel
        /// does not loop back here. The item string, such as "150.0%", goes to the viewer unparsed.
        /// </summary>
        private void zoomComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox currentCombo = (ComboBox)sender;
            string zoomPer=currentCombo.SelectedItem.ToString();
 
        
            PdfViewControl.Instance.SelectedIndexChanged(zoomPer);
        }
        
        private void fitToScreen_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.FitToScreen();
        }
        
        private void fitToPage_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.FitToPage();
        }

        /// <summary>
        /// Stamping requires an open document, checked by the same empty file name test as save-as
        /// and print.
        /// </summary>
        private void signButton_Click(object sender, EventArgs e)

        {
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                MessageBox.Show(__StringTable.S_MESSAGEBOX_SIGNFAILEDFIRST);
                return;
            }

            StampForm stampForm = new StampForm();

            
            // ShowDialog blocks, so the focus call below runs only after the stamp form closes.
            stampForm.ShowDialog();

            BookContainer.Instance.Focus();//send the focus back to the document


        }

        /// <summary>
        /// The text box is refreshed from the viewer, so it shows whatever page GotoPrePage
        /// actually settled on.
        /// </summary>
        private void prePageButton_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.GotoPrePage();
            RefreshPageNum();
        }

        private void nextPageButton_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.GotoNextPage();
            RefreshPageNum();
        }

        /// <summary>
        /// Only Enter triggers navigation. Text that is not a number or overflows Int32 makes
        /// Convert throw, as does any failure inside GotoPage. The catch swallows both, and the
        /// text box keeps what the user typed.
        /// </summary>
        private void pageNumTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                try
                {
                    int gotoPage = Convert.ToInt32(pageNumTextBox.Text);
                    PdfViewControl.Instance.GotoPage(gotoPage);
                }
                catch
                {
                    
                }
            }
        }

        private void actualSizeButton_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.FitToPage();
        }

        private void fitWidthButton_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.FitToScreen();
        }

        #endregion




        /// <summary>
        /// Disposes the designer components container, if any, before the base control's own
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ReaderingButton));
            this.toolbarPanel = new System.Windows.Forms.Panel();
            this.fitWidthButton = new System.Windows.Forms.Button();
            this.actualSizeButton = new System.Windows.Forms.Button();
            this.pageNumTextBox = new System.Windows.Forms.TextBox();
            this.prePageButton = new System.Windows.Forms.Button();
            this.nextPageButton = new System.Windows.Forms.Button();
            this.pageCountLabel = new System.Windows.Forms.Label();
            this.zoomComboBox = new System.Windows.Forms.ComboBox();
            this.zoomOutButton = new System.Windows.Forms.Button();
            this.zoomInButton = new System.Windows.Forms.Button();
            this.manualModeButton = new System.Windows.Forms.Button();
            this.handModeButton = new System.Windows.Forms.Button();
            this.printButton = new System.Windows.Forms.Button();
            this.saveAsButton = new System.Windows.Forms.Button();
            this.openButton = new System.Windows.Forms.Button();
            this.toolbarPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolbarPanel
            // 
            this.toolbarPanel.BackColor = System.Drawing.SystemColors.Control;
            this.toolbarPanel.Controls.Add(this.fitWidthButton);
            this.toolbarPanel.Controls.Add(this.actualSizeButton);
            this.toolbarPanel.Controls.Add(this.pageNumTextBox);
            this.toolbarPanel.Controls.Add(this.prePageButton);
            this.toolbarPanel.Controls.Add(this.nextPageButton);
            this.toolbarPanel.Controls.Add(this.pageCountLabel);
            this.toolbarPanel.Controls.Add(this.zoomComboBox);
            this.toolbarPanel.Controls.Add(this.zoomOutButton);
            this.toolbarPanel.Controls.Add(this.zoomInButton);
            this.toolbarPanel.Controls.Add(this.manualModeButton);
            this.toolbarPanel.Controls.Add(this.handModeButton);
            this.toolbarPanel.Controls.Add(this.printButton);
            this.toolbarPanel.Controls.Add(this.saveAsButton);
            this.toolbarPanel.Controls.Add(this.openButton);
            this.toolbarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbarPanel.Location = new System.Drawing.Point(0, 0);
            this.toolbarPanel.Name = "toolStrip1";
            this.toolbarPanel.Size = new System.Drawing.Size(912, 56);
            this.toolbarPanel.TabIndex = 2;
            // 
            // fitWidthButton
            // 
            this.fitWidthButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.fitWidthButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.fitWidthButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.fitWidthButton.FlatAppearance.BorderSize = 0;
            this.fitWidthButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.fitWidthButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.fitWidthButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fitWidthButton.Image = ((System.Drawing.Image)(resources.GetObject("pKuh1nWTi2.Image")));
            this.fitWidthButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.fitWidthButton.Location = new System.Drawing.Point(615, 31);
            this.fitWidthButton.Name = "fitWidthButton";
            this.fitWidthButton.Size = new System.Drawing.Size(82, 22);
            this.fitWidthButton.TabIndex = 24;
            this.fitWidthButton.Text = "合适页宽";
            this.fitWidthButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.fitWidthButton.UseVisualStyleBackColor = true;
            this.fitWidthButton.Click += new System.EventHandler(this.fitWidthButton_Click);
            // 
            // actualSizeButton
            // 
            this.actualSizeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.actualSizeButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.actualSizeButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.actualSizeButton.FlatAppearance.BorderSize = 0;
            this.actualSizeButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.actualSizeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.actualSizeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.actualSizeButton.Image = global::BrimeTor.Properties.Resources.icon_page08;
            this.actualSizeButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.actualSizeButton.Location = new System.Drawing.Point(615, 4);
            this.actualSizeButton.Name = "actualSizeButton";
            this.actualSizeButton.Size = new System.Drawing.Size(82, 22);
            this.actualSizeButton.TabIndex = 23;
            this.actualSizeButton.Text = "实际大小";
            this.actualSizeButton.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.actualSizeButton.UseVisualStyleBackColor = true;
            this.actualSizeButton.Click += new System.EventHandler(this.actualSizeButton_Click);
            // 
            // pageNumTextBox
            // 
            this.pageNumTextBox.Location = new System.Drawing.Point(339, 18);
            this.pageNumTextBox.Name = "pageNumTextBox";
            this.pageNumTextBox.Size = new System.Drawing.Size(45, 21);
            this.pageNumTextBox.TabIndex = 22;
            this.pageNumTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.pageNumTextBox_KeyDown);
            // 
            // prePageButton
            // 
            this.prePageButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.prePageButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.prePageButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.prePageButton.FlatAppearance.BorderSize = 0;
            this.prePageButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.prePageButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.prePageButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.prePageButton.Image = ((System.Drawing.Image)(resources.GetObject("IPbhA0J8F4.Image")));
            this.prePageButton.Location = new System.Drawing.Point(307, 17);
            this.prePageButton.Name = "prePageButton";
            this.prePageButton.Size = new System.Drawing.Size(22, 22);
            this.prePageButton.TabIndex = 21;
            this.prePageButton.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.prePageButton.UseVisualStyleBackColor = true;
            this.prePageButton.Click += new System.EventHandler(this.prePageButton_Click);
            // 
            // nextPageButton
            // 
            this.nextPageButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.nextPageButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.nextPageButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.nextPageButton.FlatAppearance.BorderSize = 0;
            this.nextPageButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.nextPageButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.nextPageButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.nextPageButton.Image = ((System.Drawing.Image)(resources.GetObject("P7thfdipFB.Image")));
            this.nextPageButton.Location = new System.Drawing.Point(425, 17);
            this.nextPageButton.Name = "nextPageButton";
            this.nextPageButton.Size = new System.Drawing.Size(22, 22);
            this.nextPageButton.TabIndex = 20;
            this.nextPageButton.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.nextPageButton.UseVisualStyleBackColor = true;
            this.nextPageButton.Click += new System.EventHandler(this.nextPageButton_Click);
            // 
            // pageCountLabel
            // 
            this.pageCountLabel.AutoSize = true;
            this.pageCountLabel.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.pageCountLabel.Location = new System.Drawing.Point(390, 22);
            this.pageCountLabel.Name = "pageCountLabel";
            this.pageCountLabel.Size = new System.Drawing.Size(35, 14);
            this.pageCountLabel.TabIndex = 19;
            this.pageCountLabel.Text = "0";
            // 
            // zoomComboBox
            // 
            this.zoomComboBox.FormattingEnabled = true;
            this.zoomComboBox.Items.AddRange(new object[] {
            "25.0%",
            "50.0%",
            "75.0%",
            "100.0%",
            "150.0%",
            "200.0%",
            "300.0%",
            "400.0%",
            "600.0%",
            "800.0%",
            "1200.0%",
            "2400.0%",
            "3400.0%",
            "4800.0%",
            "6400.0%"});
            this.zoomComboBox.Location = new System.Drawing.Point(501, 21);
            this.zoomComboBox.Name = "zoomComboBox";
            this.zoomComboBox.Size = new System.Drawing.Size(60, 20);
            this.zoomComboBox.TabIndex = 14;
            this.zoomComboBox.Text = "100.0%";
            this.zoomComboBox.SelectionChangeCommitted += new System.EventHandler(this.zoomComboBox_SelectionChangeCommitted);
            // 
            // zoomOutButton
            // 
            this.zoomOutButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.zoomOutButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.zoomOutButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.zoomOutButton.FlatAppearance.BorderSize = 0;
            this.zoomOutButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.zoomOutButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.zoomOutButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.zoomOutButton.Image = global::BrimeTor.Properties.Resources.icon_del;
            this.zoomOutButton.Location = new System.Drawing.Point(464, 18);
            this.zoomOutButton.Name = "zoomOutButton";
            this.zoomOutButton.Size = new System.Drawing.Size(24, 24);
            this.zoomOutButton.TabIndex = 13;
            this.zoomOutButton.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.zoomOutButton.UseVisualStyleBackColor = true;
            this.zoomOutButton.Click += new System.EventHandler(this.zoomOutButton_Click);
            // 
            // zoomInButton
            // 
            this.zoomInButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.zoomInButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.zoomInButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.zoomInButton.FlatAppearance.BorderSize = 0;
            this.zoomInButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.zoomInButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.zoomInButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.zoomInButton.Image = global::BrimeTor.Properties.Resources.icon_add;
            this.zoomInButton.Location = new System.Drawing.Point(563, 18);
            this.zoomInButton.Name = "zoomInButton";
            this.zoomInButton.Size = new System.Drawing.Size(42, 24);
            this.zoomInButton.TabIndex = 12;
            this.zoomInButton.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.zoomInButton.UseVisualStyleBackColor = true;
            this.zoomInButton.Click += new System.EventHandler(this.zoomInButton_Click);
            // 
            // manualModeButton
            // 
            this.manualModeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.manualModeButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.manualModeButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.manualModeButton.FlatAppearance.BorderSize = 0;
            this.manualModeButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.manualModeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.manualModeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.manualModeButton.Image = ((System.Drawing.Image)(resources.GetObject("joEhsTOMPY.Image")));
            this.manualModeButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.manualModeButton.Location = new System.Drawing.Point(124, 3);
            this.manualModeButton.Name = "manualModeButton";
            this.manualModeButton.Size = new System.Drawing.Size(48, 50);
            this.manualModeButton.TabIndex = 11;
            this.manualModeButton.Text = "手工模式";
            this.manualModeButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.manualModeButton.UseVisualStyleBackColor = true;
            this.manualModeButton.Click += new System.EventHandler(this.manualModeButton_Click);
            // 
            // handModeButton
            // 
            this.handModeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.handModeButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.handModeButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.handModeButton.FlatAppearance.BorderSize = 0;
            this.handModeButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.handModeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.handModeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.handModeButton.Image = ((System.Drawing.Image)(resources.GetObject("DVXh5H1nZB.Image")));
            this.handModeButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.handModeButton.Location = new System.Drawing.Point(181, 2);
            this.handModeButton.Name = "handModeButton";
            this.handModeButton.Size = new System.Drawing.Size(48, 50);
            this.handModeButton.TabIndex = 10;
            this.handModeButton.Text = "平移模式";
            this.handModeButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.handModeButton.UseVisualStyleBackColor = true;
            this.handModeButton.Click += new System.EventHandler(this.handModeButton_Click);
            // 
            // printButton
            // 
            this.printButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.printButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.printButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.printButton.FlatAppearance.BorderSize = 0;
            this.printButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.printButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.printButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.printButton.Image = ((System.Drawing.Image)(resources.GetObject("YDKhDsenUy.Image")));
            this.printButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.printButton.Location = new System.Drawing.Point(246, 3);
            this.printButton.Name = "printButton";
            this.printButton.Size = new System.Drawing.Size(48, 50);
            this.printButton.TabIndex = 9;
            this.printButton.Text = "打印";
            this.printButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.printButton.UseVisualStyleBackColor = true;
            this.printButton.Click += new System.EventHandler(this.printButton_Click);
            // 
            // saveAsButton
            // 
            this.saveAsButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.saveAsButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.saveAsButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.saveAsButton.FlatAppearance.BorderSize = 0;
            this.saveAsButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.saveAsButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.saveAsButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.saveAsButton.Image = ((System.Drawing.Image)(resources.GetObject("DA5h3dHLAu.Image")));
            this.saveAsButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.saveAsButton.Location = new System.Drawing.Point(58, 3);
            this.saveAsButton.Name = "saveAsButton";
            this.saveAsButton.Size = new System.Drawing.Size(51, 50);
            this.saveAsButton.TabIndex = 8;
            this.saveAsButton.Text = "另存为";
            this.saveAsButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.saveAsButton.UseVisualStyleBackColor = true;
            this.saveAsButton.Click += new System.EventHandler(this.saveAsButton_Click);
            // 
            // openButton
            // 
            this.openButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.openButton.Cursor = System.Windows.Forms.Cursors.Default;
            this.openButton.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.openButton.FlatAppearance.BorderSize = 0;
            this.openButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.openButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.openButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.openButton.Image = ((System.Drawing.Image)(resources.GetObject("aoQhECgBYi.Image")));
            this.openButton.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.openButton.Location = new System.Drawing.Point(3, 3);
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(48, 50);
            this.openButton.TabIndex = 7;
            this.openButton.Text = "打开";
            this.openButton.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.openButton.UseVisualStyleBackColor = true;
            this.openButton.Click += new System.EventHandler(this.openButton_Click);
            // 
            // ReaderingButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolbarPanel);
            this.Name = "ReaderingButton";
            this.Size = new System.Drawing.Size(912, 57);
            this.toolbarPanel.ResumeLayout(false);
            this.toolbarPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion


    }
}
