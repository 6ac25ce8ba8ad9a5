/*
 * A toolbar control for a PDF viewer. Its click handlers pass the user's actions to
 * PdfViewControl.Instance, and for stamping and rotation also to StampForm, MainForm.RotaDegree
 * and BookView.Instance. After zoom and page changes the handlers read the viewer's state back
 * into the zoom box and page box. Callers show or hide buttons and groups by number through
 * SetButttonVisible, then call UpdateBtnPos to repack the visible ones; SetSigningMode does both
 * steps. The constructor publishes the object as the static Instance. Visible text, control names
 * and image resource keys all come from StringHelper.GetString with numeric keys.
 */
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BrimeTor.UI
{
    /// <summary>
    /// Toolbar of the PDF reader. Other code reaches it through the static Instance, so only one
    /// toolbar is expected to live at a time.
    /// </summary>
    public class MiveNoButton : UserControl
    {
        /// <summary>
        /// Set in the constructor, so it always points at the most recently constructed toolbar.
        /// </summary>
        public static MiveNoButton Instance { get; private set; }

        public MiveNoButton()
        {
            // This has to come first, because the next line writes to lblPageCount, which stays
            // null until InitializeComponent creates it.
            InitializeComponent();
            // This text lasts only until InitPageCount runs, which replaces it with the prefix
            // plus the page count.
            this.lblPageCount.Text = StringHelper.GetString(31532);
            // Publish this instance only after InitializeComponent, so callers never see a toolbar
            // whose child controls are still null.
            MiveNoButton.Instance = this;
        }

        /// <summary>
        /// Reads page count, zoom and current page from PdfViewControl.Instance. Call it only after
        /// a viewer exists and a document has been loaded or cleared.
        /// </summary>
        public void InitView()
        {
            // The order matters for the page box. With a zero-page document InitPageCount writes 0
            // into it, and RefreshPageNum then overwrites that with the viewer's current page.
            InitPageCount();
            RefreshZooomLevel();
            RefreshPageNum();
        }

        public void SetReadingMode()
        {
        }

        /// <summary>
        /// Hides the arrow and hand buttons (indices 3 and 4), the zoom group (7) and the rotate
        /// pair (8). It then re-packs the remaining controls so no gaps are left behind.
        /// </summary>
        public void SetSigningMode()
        {
            // These calls go through the static Instance rather than this, so they change the most
            // recently constructed toolbar. With the designer sizes, the result puts Print at X =
            // 135, the page group right after it, and Stamp at X = 354.
            MiveNoButton.Instance.SetButttonVisible(3, false);
            MiveNoButton.Instance.SetButttonVisible(4, false);
            MiveNoButton.Instance.SetButttonVisible(7, false);
            MiveNoButton.Instance.SetButttonVisible(8, false);
            // Must run after the visibility changes, because UpdateBtnPos places only the controls
            // that are visible at the time.
            MiveNoButton.Instance.UpdateBtnPos();
        }

        /// <summary>
        /// The value shown comes from the viewer, not from the toolbar, so after each zoom change
        /// the box matches whatever the viewer holds.
        /// </summary>
        public void RefreshZooomLevel()
        {
            float current_ZoomLevel = PdfViewControl.Instance.Current_ZoomLevel;
            // Shows the zoom factor as a percentage with a suffix appended; for example, 1.5
            // becomes "150" followed by the suffix.
            string text = current_ZoomLevel * 100f + StringHelper.GetString(31540);
            // Writing Text does not select a preset item, so SelectionChangeCommitted is not
            // raised and the viewer is not asked to zoom again.
            this.cmbZoom.Text = text;
        }

        public void RefreshPageNum()
        {
            int current_PageNum = PdfViewControl.Instance.Current_PageNum;
            // The number is shown exactly as the viewer reports it, with no range check.
            this.txtPageNum.Text = current_PageNum.ToString();
        }

        /// <summary>
        /// Besides the label, this widens the gap before the next-page button when the page count
        /// has more than three digits.
        /// </summary>
        public void InitPageCount()
        {
            int current_PageCount = PdfViewControl.Instance.Current_PageCount;
            // The count is added after a localized prefix; with no pages it ends in "0".
            this.lblPageCount.Text = StringHelper.GetString(31546) + current_PageCount.ToString();
            // With no pages, the page box shows 0 so it does not keep a number from an earlier
            // document.
            if (current_PageCount == 0)
            {
                this.txtPageNum.Text = 0.ToString();
            }
            // The digit count drives the shift below. For example, 999 pages has three digits, so
            // the next-page button stays put.
            string text = current_PageCount.ToString();
            // The shift happens only while the button still sits within 36 px of the label. This
            // keeps repeated calls from moving it further each time.
            if (text.Length > 3 && this.btnNextPage.Location.X - this.lblPageCount.Location.X < 36)
            {
                // Adds 8 px per digit beyond three; for example, 12345 pages gives 5 - 3 = 2 extra
                // digits, so the button moves 16 px right.
                this.btnNextPage.Location = new System.Drawing.Point(this.btnNextPage.Location.X + (text.Length - 3) * 8, this.btnNextPage.Location.Y);
            }
        }

        /// <summary>
        /// Alternative layout. It places visible controls left to right in TabIndex order, using a
        /// fixed advance for each kind of control instead of the controls' actual sizes.
        /// </summary>
        public void UpdateBtnLocation()
        {
            // offsetX is the running horizontal cursor. left stays 3, and top is set again for
            // each kind of control.
            int offsetX = 1;
            int top = 3;
            int left = 3;
            // Only children of panelToolbar are collected, and hidden ones are skipped, so they
            // keep their old Location.
            List<Control> list = new List<Control>();
            foreach (Control control in this.panelToolbar.Controls)
            {
                if (control.Visible)
                {
                    list.Add(control);
                }
            }
            // Sorting by TabIndex sets the on-screen order, so changing a TabIndex in the designer
            // reorders the toolbar.
            list.Sort((Control a, Control b) => a.TabIndex.CompareTo(b.TabIndex));
            foreach (Control control2 in list)
            {
                if (control2.Visible)
                {
                    string name = control2.Name;
                    // Controls are matched by Name. If two controls shared a name, the branch that
                    // tests that name first would place both.
                    if (name.Equals(this.btnOpen.Name) || name.Equals(this.btnSaveAs.Name) || name.Equals(this.btnStamp.Name))
                    {
                        top = 3;
                        // The X position is left + offsetX. Starting from 1 and 3, the first control
                        // lands at X = 4, and each big button then advances the cursor by 60.
                        control2.Location = new System.Drawing.Point(left + offsetX, top);
                        offsetX += 60;
                    }
                    else
                    {
                        // With every control visible and the designer TabIndex values, Print lands
                        // at X = 244, and the cursor then reaches 304 for the previous-page arrow.
                        if (name.Equals(this.btnArrow.Name) || name.Equals(this.btnHand.Name) || name.Equals(this.btnPrint.Name))
                        {
                            top = 3;
                            control2.Location = new System.Drawing.Point(left + offsetX, top);
                            offsetX += 60;
                        }
                        else
                        {
                            // The page arrows sit lower than the big buttons, at Y = 18, and take
                            // a narrower step of 33.
                            if (name.Equals(this.btnPrevPage.Name) || name.Equals(this.btnNextPage.Name))
                            {
                                top = 18;
                                control2.Location = new System.Drawing.Point(left + offsetX, top);
                                offsetX += 33;
                            }
                            else
                            {
                                if (name.Equals(this.txtPageNum.Name))
                                {
                                    top = 18;
                                    control2.Location = new System.Drawing.Point(left + offsetX, top);
                                    offsetX += 55;
                                }
                                else
                                {
                                    // With the default order, the label follows the page box at X
                                    // = 392. It sits at Y = 22, a little below its neighbours.
                                    if (name.Equals(this.lblPageCount.Name))
                                    {
                                        top = 22;
                                        control2.Location = new System.Drawing.Point(left + offsetX, top);
                                        offsetX += 55;
                                    }
                                    else
                                    {
                                        // With every control visible, Zoom Out lands at X = 480
                                        // and Zoom In at X = 575.
                                        if (name.Equals(this.btnZoomIn.Name) || name.Equals(this.btnZoomOut.Name))
                                        {
                                            top = 18;
                                            control2.Location = new System.Drawing.Point(left + offsetX, top);
                                            offsetX += 35;
                                        }
                                        else
                                        {
                                            if (name.Equals(this.cmbZoom.Name))
                                            {
                                                top = 18;
                                                control2.Location = new System.Drawing.Point(left + offsetX, top);
                                                offsetX += 60;
                                            }
                                            else
                                            {
                                                if (control2.Name.Equals(this.btnRotateLeft.Name))
                                                {
                                                    // The rotate buttons share a column: left sits at Y
                                                    // = 4 and right at Y = 32. Each one still advances
                                                    // the cursor by 100.
                                                    top = 4;
                                                    control2.Location = new System.Drawing.Point(left + offsetX, top);
                                                    offsetX += 100;
                                                }
                                                else
                                                {
                                                    // The left rotate button has already moved the
                                                    // cursor 100 px, so with everything visible the
                                                    // right one lands at X = 710, 100 px past the left
                                                    // at 610, and Stamp at 810.
                                                    if (control2.Name.Equals(this.btnRotateRight.Name))
                                                    {
                                                        top = 32;
                                                        control2.Location = new System.Drawing.Point(left + offsetX, top);
                                                        offsetX += 100;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packs visible controls left to right, with a 15 px gap before each item or group. Big
        /// buttons are 51 px wide, so with all visible, Open is at X = 3 and Save As at 3 + 51 + 15
        /// = 69.
        /// </summary>
        public void UpdateBtnPos()
        {
            // If Open is hidden, location stays at (0, 0). The first visible big button then lands
            // at X = 15, and every big button after it keeps Y = 0.
            System.Drawing.Point location = default(System.Drawing.Point);
            // In WinForms, Visible also reads false while any parent is hidden. If this runs while
            // the toolbar is not shown, every test here fails and nothing moves.
            if (this.btnOpen.Visible)
            {
                location.X = 3;
                location.Y = 3;
                this.btnOpen.Location = location;
                // The advance here uses the fixed big-button width of 51 instead of Size.Width.
                location.X += 51;
            }
            if (this.btnSaveAs.Visible)
            {
                location.X += 15;
                this.btnSaveAs.Location = location;
                location.X += 51;
            }
            // With all big buttons visible, Arrow goes to X = 135, Hand to 201 and Print to 267,
            // and the cursor ends at 318.
            if (this.btnArrow.Visible)
            {
                location.X += 15;
                this.btnArrow.Location = location;
                location.X += 51;
            }
            if (this.btnHand.Visible)
            {
                location.X += 15;
                this.btnHand.Location = location;
                location.X += 51;
            }
            if (this.btnPrint.Visible)
            {
                location.X += 15;
                this.btnPrint.Location = location;
                location.X += 51;
            }
            // The page group is placed only when all four of its controls are visible.
            // SetButttonVisible(6, ...) toggles them together, which keeps this condition
            // consistent.
            if (this.btnPrevPage.Visible && this.txtPageNum.Visible && this.lblPageCount.Visible && this.btnNextPage.Visible)
            {
                System.Drawing.Point location2 = default(System.Drawing.Point);
                System.Drawing.Point location3 = default(System.Drawing.Point);
                System.Drawing.Size size = default(System.Drawing.Size);
                // Starting from the control's own Location keeps its designer Y, and only X is
                // replaced from the cursor. With all controls visible this puts the previous-page
                // button at X = 333.
                location2 = this.btnPrevPage.Location;
                location2.X = location.X;
                location2.X += 15;
                this.btnPrevPage.Location = location2;
                size = this.btnPrevPage.Size;
                location2.X += size.Width;
                location3 = this.txtPageNum.Location;
                // Each control keeps its own designer Y, and only X is packed. Inside a group the
                // gap is 5 px and the advance uses the control's real width.
                location2.Y = location3.Y;
                location2.X += 5;
                this.txtPageNum.Location = location2;
                size = this.txtPageNum.Size;
                location2.X += size.Width;
                location3 = this.lblPageCount.Location;
                location2.Y = location3.Y;
                location2.X += 5;
                this.lblPageCount.Location = location2;
                size = this.lblPageCount.Size;
                location2.X += size.Width;
                location3 = this.btnNextPage.Location;
                location2.Y = location3.Y;
                location2.X += 5;
                // With the designer sizes, the page box lands at 360, the label at 410 and this
                // button at 449. This replaces any shift InitPageCount made, and a wider
                // auto-sized label pushes the button right.
                this.btnNextPage.Location = location2;
                size = this.btnNextPage.Size;
                location2.X += size.Width;
                // Carry the end of the group forward so the next group starts after it.
                location.X = location2.X;
            }
            // This group needs all three members visible, which SetButttonVisible(7, ...) ensures
            // by switching them together.
            if (this.btnZoomOut.Visible && this.cmbZoom.Visible && this.btnZoomIn.Visible)
            {
                System.Drawing.Point location4 = default(System.Drawing.Point);
                System.Drawing.Point location5 = default(System.Drawing.Point);
                System.Drawing.Size size2 = default(System.Drawing.Size);
                location4 = this.btnZoomOut.Location;
                location4.X = location.X;
                location4.X += 15;
                // With all controls visible, Zoom Out lands at X = 486, the combo box at 515 and
                // Zoom In at 580, leaving the cursor at 604.
                this.btnZoomOut.Location = location4;
                size2 = this.btnZoomOut.Size;
                location4.X += size2.Width;
                location5 = this.cmbZoom.Location;
                location4.Y = location5.Y;
                location4.X += 5;
                this.cmbZoom.Location = location4;
                size2 = this.cmbZoom.Size;
                location4.X += size2.Width;
                location5 = this.btnZoomIn.Location;
                location4.Y = location5.Y;
                location4.X += 5;
                this.btnZoomIn.Location = location4;
                size2 = this.btnZoomIn.Size;
                location4.X += size2.Width;
                location.X = location4.X;
            }
            // Both rotate buttons get the same X and keep their own Y, so they stack vertically.
            // The cursor advances only by the right button's width.
            if (this.btnRotateLeft.Visible && this.btnRotateRight.Visible)
            {
                System.Drawing.Point location6 = default(System.Drawing.Point);
                System.Drawing.Point location7 = default(System.Drawing.Point);
                System.Drawing.Size size3 = default(System.Drawing.Size);
                location6 = this.btnRotateLeft.Location;
                location6.X = location.X;
                location6.X += 15;
                // With everything visible, both rotate buttons go to X = 619 and the cursor ends
                // at 687.
                this.btnRotateLeft.Location = location6;
                size3 = this.btnRotateLeft.Size;
                location7 = this.btnRotateRight.Location;
                location6.Y = location7.Y;
                this.btnRotateRight.Location = location6;
                size3 = this.btnRotateRight.Size;
                location6.X += size3.Width;
                location.X = location6.X;
            }
            // The stamp button is always placed last, after any groups that are visible.
            if (this.btnStamp.Visible)
            {
                location.X += 15;
                // Stamp takes the cursor's Y, which is 3 only when Open is visible. With all
                // controls visible it lands at X = 702.
                this.btnStamp.Location = location;
            }
        }

        /// <summary>
        /// Index map: 1 Open, 2 Save As, 3 Arrow, 4 Hand, 5 Print, 6 page group, 7 zoom group, 8
        /// rotate pair, 9 Stamp. Any other index changes nothing. This method does not re-lay out
        /// the toolbar; call UpdateBtnPos afterwards.
        /// </summary>
        public void SetButttonVisible(int index, bool visible)
        {
            // Each case only sets Visible and changes no positions. Numbers outside 1 to 9 fall
            // through the switch with no effect.
            switch (index)
            {
                case 1:
                    this.btnOpen.Visible = visible;
                    break;
                case 2:
                    {
                        this.btnSaveAs.Visible = visible;
                        break;
                    }
                case 3:
                    {
                        this.btnArrow.Visible = visible;
                        break;
                    }
                case 4:
                    {
                        this.btnHand.Visible = visible;
                        break;
                    }
                case 5:
                    {
                        this.btnPrint.Visible = visible;
                        break;
                    }
                // If one member of this group is hidden directly, outside this method,
                // UpdateBtnPos skips the whole group and leaves the other members where they were.
                case 6:
                    this.btnPrevPage.Visible = visible;
                    this.btnNextPage.Visible = visible;
                    this.txtPageNum.Visible = visible;
                    this.lblPageCount.Visible = visible;
                    break;
                case 7:
                    {
                        this.btnZoomIn.Visible = visible;
                        this.btnZoomOut.Visible = visible;
                        this.cmbZoom.Visible = visible;
                        break;
                    }
                case 8:
                    {
                        this.btnRotateLeft.Visible = visible;
                        this.btnRotateRight.Visible = visible;
                        break;
                    }
                case 9:
                    {
                        this.btnStamp.Visible = visible;
                        break;
                    }
            }
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // The viewer runs the file selection itself. This handler does not refresh the page or
            // zoom display; InitView reads those values.
            PdfViewControl.Instance.SelectAndOpenFile();
        }

        private void btnSaveAs_Click(object sender, EventArgs e)
        {
            // An empty original file name means no document is open, so the user gets a message
            // instead of the save dialog.
            if (PdfViewControl.Instance.M_OriginalFileName == string.Empty)
            {
                MessageBox.Show(StringHelper.GetString(30326));
            }
            else
            {
                PdfViewControl.Instance.SelectAndSaveAsFile();
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            if (PdfViewControl.Instance.M_OriginalFileName == string.Empty)
            {
                MessageBox.Show(StringHelper.GetString(30326));
            }
            else
            {
                // A new print window object is created on every click.
                PagePrint pagePrint = new PagePrint();
                pagePrint.ShowPrintWin();
            }
        }

        private void btnHand_Click(object sender, EventArgs e)
        {
            // The toolbar keeps no record of the chosen tool; the viewer keeps that state.
            PdfViewControl.Instance.SetHand();
        }

        private void btnArrow_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SetArrow();
        }

        private void btnZoomIn_Click(object sender, EventArgs e)
        {
            // The viewer changes the level first, and the refresh then reads it back, so these two
            // calls must stay in this order.
            PdfViewControl.Instance.AddZoomLevel();
            this.RefreshZooomLevel();
        }

        private void btnZoomOut_Click(object sender, EventArgs e)
        {
            PdfViewControl.Instance.SubZoomLevel();
            this.RefreshZooomLevel();
        }

        private void cmbZoom_SelectionChangeCommitted(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // The chosen preset's text is handed to the viewer as it stands, and the viewer parses
            // it.
            string value = comboBox.SelectedItem.ToString();
            // No refresh follows, because the combo box already shows the chosen preset.
            PdfViewControl.Instance.SelectedIndexChanged(value);
        }

        private void btnStamp_Click(object sender, EventArgs e)
        {
            // Stamping needs an open document. This check uses Equals, so a null file name would
            // throw here rather than show the message.
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(string.Empty))
            {
                MessageBox.Show(StringHelper.GetString(30348));
            }
            else
            {
                StampForm stampForm = new StampForm();
                // ShowDialog blocks until the stamp form closes, so the focus call below runs only
                // afterwards.
                stampForm.ShowDialog();
                // Gives focus back to the page view after the modal stamp dialog closes.
                BookContainer.Instance.Focus();
            }
        }

        private void btnPrevPage_Click(object sender, EventArgs e)
        {
            // The viewer decides whether an earlier page exists, and the box then shows whatever
            // page the viewer reports.
            PdfViewControl.Instance.GotoPrePage();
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
                    // Non-numeric, empty or out-of-range text makes Convert throw. The empty catch
                    // turns that into no navigation, and the box keeps what was typed.
                    int pageNumber = Convert.ToInt32(this.txtPageNum.Text);
                    // Range checking is left to the viewer. The box is not rewritten from the
                    // viewer afterwards, so it keeps the typed text.
                    PdfViewControl.Instance.GotoPage(pageNumber);
                }
                catch
                {
                }
            }
        }

        private void btnRotateLeft_Click(object sender, EventArgs e)
        {
            // With no open file the click does nothing at all, unlike Save As and Print, which
            // show a message.
            if (!PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                // C# % keeps the sign of the left operand, so turning left from 0 gives -90. The
                // stored degree therefore ranges from -270 to 270 rather than 0 to 359.
                MainForm.RotaDegree = (MainForm.RotaDegree - 90) % 360;
                // The shared degree is stored before BookView.Rotation is called, so the call runs
                // after the new value is in place.
                BookView.Instance.Rotation();
            }
        }

        private void btnRotateRight_Click(object sender, EventArgs e)
        {
            if (!PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                // Turning right from 270 gives 360 % 360 = 0.
                MainForm.RotaDegree = (MainForm.RotaDegree + 90) % 360;
                BookView.Instance.Rotation();
            }
        }

        /// <summary>
        /// Covers only the buttons listed here. The arrow, hand and page controls keep their
        /// current Enabled state.
        /// </summary>
        public void EnableAllButtons(bool enable)
        {
            // The zoom box and page box are also left out, so the zoom text can still be changed
            // while the zoom buttons are disabled.
            this.btnOpen.Enabled = enable;
            this.btnSaveAs.Enabled = enable;
            this.btnStamp.Enabled = enable;
            this.btnRotateLeft.Enabled = enable;
            this.btnRotateRight.Enabled = enable;
            this.btnZoomIn.Enabled = enable;
            this.btnZoomOut.Enabled = enable;
            this.btnPrint.Enabled = enable;
        }

        protected override void Dispose(bool disposing)
        {
            // The designer container may be null when no components were added to it.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            // The base call also disposes the child controls that InitializeComponent added.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds every child control and places it in panelToolbar. The TabIndex values set here
        /// give the order used by UpdateBtnLocation, and the Size values are the widths
        /// UpdateBtnPos packs with.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MiveNoButton));
            this.panelToolbar = new Panel();
            this.btnRotateRight = new Button();
            this.btnRotateLeft = new Button();
            this.txtPageNum = new TextBox();
            this.btnPrevPage = new Button();
            this.btnNextPage = new Button();
            this.lblPageCount = new Label();
            this.btnStamp = new Button();
            this.cmbZoom = new ComboBox();
            this.btnZoomOut = new Button();
            this.btnZoomIn = new Button();
            this.btnArrow = new Button();
            this.btnHand = new Button();
            this.btnPrint = new Button();
            this.btnSaveAs = new Button();
            this.btnOpen = new Button();
            this.panelToolbar.SuspendLayout();
            base.SuspendLayout();
            this.panelToolbar.BackColor = System.Drawing.SystemColors.Control;
            this.panelToolbar.Controls.Add(this.btnRotateRight);
            this.panelToolbar.Controls.Add(this.btnRotateLeft);
            this.panelToolbar.Controls.Add(this.txtPageNum);
            this.panelToolbar.Controls.Add(this.btnPrevPage);
            this.panelToolbar.Controls.Add(this.btnNextPage);
            this.panelToolbar.Controls.Add(this.lblPageCount);
            this.panelToolbar.Controls.Add(this.btnStamp);
            this.panelToolbar.Controls.Add(this.cmbZoom);
            this.panelToolbar.Controls.Add(this.btnZoomOut);
            this.panelToolbar.Controls.Add(this.btnZoomIn);
            this.panelToolbar.Controls.Add(this.btnArrow);
            this.panelToolbar.Controls.Add(this.btnHand);
            this.panelToolbar.Controls.Add(this.btnPrint);
            this.panelToolbar.Controls.Add(this.btnSaveAs);
            this.panelToolbar.Controls.Add(this.btnOpen);
            this.panelToolbar.Dock = DockStyle.Top;
            this.panelToolbar.Location = new System.Drawing.Point(0, 0);
            this.panelToolbar.Name = StringHelper.GetString(31776);
            this.panelToolbar.Size = new System.Drawing.Size(
                912, 57);
            this.panelToolbar.TabIndex = 2;
            this.btnRotateRight.BackgroundImageLayout = ImageLayout.None;
            this.btnRotateRight.Cursor = Cursors.Default;
            this.btnRotateRight.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnRotateRight.FlatAppearance.BorderSize = 0;
            this.btnRotateRight.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.btnRotateRight.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnRotateRight.FlatStyle = FlatStyle.Flat;
            this.btnRotateRight.Image = ((System.Drawing.Image)resources.GetObject(StringHelper.GetString(33664)));
            this.btnRotateRight.ImageAlign = ContentAlignment.TopLeft;
            this.btnRotateRight.Location = new System.Drawing.Point(623, 32);
            this.btnRotateRight.Name = StringHelper.GetString(33696);
            this.btnRotateRight.Size = new System.Drawing.Size(68, 22);
            this.btnRotateRight.TabIndex = 14;
            this.btnRotateRight.Text = StringHelper.GetString(33716);
            this.btnRotateRight.TextAlign = ContentAlignment.MiddleRight;
            this.btnRotateRight.UseVisualStyleBackColor = true;
            this.btnRotateRight.Click += new EventHandler(this.btnRotateRight_Click);
            this.btnRotateLeft.BackgroundImageLayout = ImageLayout.None;
            this.btnRotateLeft.Cursor = Cursors.Default;
            this.btnRotateLeft.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnRotateLeft.FlatAppearance.BorderSize = 0;
            this.btnRotateLeft.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.btnRotateLeft.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnRotateLeft.FlatStyle = FlatStyle.Flat;
            this.btnRotateLeft.Image = ((System.Drawing.Image)resources.GetObject(StringHelper.GetString(33726)));
            this.btnRotateLeft.ImageAlign = ContentAlignment.TopLeft;
            this.btnRotateLeft.Location = new System.Drawing.Point(623, 4);
            this.btnRotateLeft.Name = StringHelper.GetString(33756);
            this.btnRotateLeft.Size = new System.Drawing.Size(68, 22);
            this.btnRotateLeft.TabIndex = 13;
            this.btnRotateLeft.Text = StringHelper.GetString(33774);
            this.btnRotateLeft.TextAlign = ContentAlignment.MiddleRight;
            this.btnRotateLeft.UseVisualStyleBackColor = true;
            this.btnRotateLeft.Click += new EventHandler(this.btnRotateLeft_Click);
            this.txtPageNum.Location = new System.Drawing.Point(333, 18);
            this.txtPageNum.Name = StringHelper.GetString(31924);
            this.txtPageNum.Size = new System.Drawing.Size(45, 21);
            this.txtPageNum.TabIndex = 7;
            this.txtPageNum.KeyDown += new KeyEventHandler(this.txtPageNum_KeyDown);
            this.btnPrevPage.BackgroundImageLayout = ImageLayout.None;
            this.btnPrevPage.Cursor = Cursors.Default;
            this.btnPrevPage.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnPrevPage.FlatAppearance.BorderSize = 0;
            this.btnPrevPage.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.btnPrevPage.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnPrevPage.FlatStyle = FlatStyle.Flat;
            this.btnPrevPage.Image = ((System.Drawing.Image)resources.GetObject(StringHelper.GetString(31944)));
            this.btnPrevPage.Location = new System.Drawing.Point(304, 17);
            this.btnPrevPage.Name = StringHelper.GetString(31982);
            this.btnPrevPage.Size = new System.Drawing.Size(22, 22);
            this.btnPrevPage.TabIndex = 6;
            this.btnPrevPage.TextAlign = ContentAlignment.TopRight;
            this.btnPrevPage.UseVisualStyleBackColor = true;
            this.btnPrevPage.Click += new EventHandler(this.btnPrevPage_Click);
            this.btnNextPage.BackgroundImageLayout = ImageLayout.None;
            this.btnNextPage.Cursor = Cursors.Default;
            this.btnNextPage.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnNextPage.FlatAppearance.BorderSize = 0;
            this.btnNextPage.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.btnNextPage.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnNextPage.FlatStyle = FlatStyle.Flat;
            this.btnNextPage.Image = ((System.Drawing.Image)resources.GetObject(StringHelper.GetString(32008)));
            this.btnNextPage.Location = new System.Drawing.Point(429, 16);
            this.btnNextPage.Name = StringHelper.GetString(32038);
            this.btnNextPage.Size = new System.Drawing.Size(22, 22);
            this.btnNextPage.TabIndex = 9;
            this.btnNextPage.TextAlign = ContentAlignment.TopRight;
            this.btnNextPage.UseVisualStyleBackColor = true;
            this.btnNextPage.Click += new EventHandler(this.btnNextPage_Click);
            this.lblPageCount.AutoSize = true;
            this.lblPageCount.Font = new System.Drawing.Font(StringHelper.GetString(20564), 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.lblPageCount.Location = new System.Drawing.Point(384, 20);
            this.lblPageCount.Name = StringHelper.GetString(32056);
            this.lblPageCount.Size = new System.Drawing.Size(34, 17);
            this.lblPageCount.TabIndex = 8;
            this.lblPageCount.Text = StringHelper.GetString(32074);
            this.btnStamp.BackgroundImageLayout = ImageLayout.None;
            this.btnStamp.Cursor = Cursors.Default;
            this.btnStamp.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnStamp.FlatAppearance.BorderSize = 0;
            this.btnStamp.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.btnStamp.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnStamp.FlatStyle = FlatStyle.Flat;
            this.btnStamp.Image = BrimeTor.Properties.Resources.yz;
            this.btnStamp.ImageAlign = ContentAlignment.TopCenter;
            this.btnStamp.Location = new System.Drawing.Point(708, 4);
            this.btnStamp.Name = StringHelper.GetString(32086);
            this.btnStamp.Size = new System.Drawing.Size(51, 50);
            this.btnStamp.TabIndex = 15;
            this.btnStamp.Text = StringHelper.GetString(32106);
            this.btnStamp.TextAlign = ContentAlignment.BottomCenter;
            this.btnStamp.UseVisualStyleBackColor = true;
            this.btnStamp.Click += new EventHandler(this.btnStamp_Click);
            this.cmbZoom.FormattingEnabled = true;
            this.cmbZoom.Items.AddRange(new object[]
            {
                StringHelper.GetString(32114),
                StringHelper.GetString(32124),
                StringHelper.GetString(32134),
                StringHelper.GetString(32144),
                StringHelper.GetString(32154),
                StringHelper.GetString(32164),
                StringHelper.GetString(32176),
                StringHelper.GetString(32188),
                StringHelper.GetString(32200),
                StringHelper.GetString(32212),
                StringHelper.GetString(32224),
                StringHelper.GetString(32236),
                StringHelper.GetString(32248),
                StringHelper.GetString(32260),
                StringHelper.GetString(32272),
                StringHelper.GetString(32284)
            });
            this.cmbZoom.Location = new System.Drawing.Point(502, 19);
            this.cmbZoom.Name = StringHelper.GetString(32296);
            this.cmbZoom.Size = new System.Drawing.Size(60, 20);
            this.cmbZoom.TabIndex = 11;
            this.cmbZoom.Text = StringHelper.GetString(32164);
            this.cmbZoom.SelectionChangeCommitted += new EventHandler(this.cmbZoom_SelectionChangeCommitted);
            this.btnZoomOut.BackgroundImageLayout = ImageLayout.None;
            this.btnZoomOut.Cursor = Cursors.Default;
            this.btnZoomOut.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnZoomOut.FlatAppearance.BorderSize = 0;
            this.btnZoomOut.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.btnZoomOut.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnZoomOut.FlatStyle = FlatStyle.Flat;
            this.btnZoomOut.Image = BrimeTor.Properties.Resources.icon_del;
            this.btnZoomOut.Location = new System.Drawing.Point(470, 15);
            this.btnZoomOut.Name = StringHelper.GetString(32314);
            this.btnZoomOut.Size = new System.Drawing.Size(24, 24);
            this.btnZoomOut.TabIndex = 10;
            this.btnZoomOut.TextAlign = ContentAlignment.TopRight;
            this.btnZoomOut.UseVisualStyleBackColor = true;
            this.btnZoomOut.Click += new EventHandler(this.btnZoomOut_Click);
            this.btnZoomIn.BackgroundImageLayout = ImageLayout.None;
            this.btnZoomIn.Cursor = Cursors.Default;
            this.btnZoomIn.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnZoomIn.FlatAppearance.BorderSize = 0;
            this.btnZoomIn.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.btnZoomIn.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnZoomIn.FlatStyle = FlatStyle.Flat;
            this.btnZoomIn.Image = BrimeTor.Properties.Resources.icon_add;
            this.btnZoomIn.Location = new System.Drawing.Point(570, 15);
            this.btnZoomIn.Name = StringHelper.GetString(32338);
            this.btnZoomIn.Size = new System.Drawing.Size(24, 24);
            this.btnZoomIn.TabIndex = 12;
            this.btnZoomIn.TextAlign = ContentAlignment.TopRight;
            this.btnZoomIn.UseVisualStyleBackColor = true;
            this.btnZoomIn.Click += new EventHandler(this.btnZoomIn_Click);
            this.btnArrow.BackgroundImageLayout = ImageLayout.None;
            this.btnArrow.Cursor = Cursors.Default;
            this.btnArrow.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnArrow.FlatAppearance.BorderSize = 0;
            this.btnArrow.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.btnArrow.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnArrow.FlatStyle = FlatStyle.Flat;
            this.btnArrow.Image = ((System.Drawing.Image)resources.GetObject(StringHelper.GetString(32360)));
            this.btnArrow.ImageAlign = ContentAlignment.TopCenter;
            this.btnArrow.Location = new System.Drawing.Point(123, 3);
            this.btnArrow.Name = StringHelper.GetString(32394);
            this.btnArrow.Size = new System.Drawing.Size(51, 50);
            this.btnArrow.TabIndex = 3;
            this.btnArrow.Text = StringHelper.GetString(32416);
            this.btnArrow.TextAlign = ContentAlignment.BottomCenter;
            this.btnArrow.UseVisualStyleBackColor = true;
            this.btnArrow.Click += new EventHandler(this.btnArrow_Click);
            this.btnHand.BackgroundImageLayout = ImageLayout.None;
            this.btnHand.Cursor = Cursors.Default;
            this.btnHand.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnHand.FlatAppearance.BorderSize = 0;
            this.btnHand.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.btnHand.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnHand.FlatStyle = FlatStyle.Flat;
            this.btnHand.Image = ((System.Drawing.Image)resources.GetObject(StringHelper.GetString(30946)));
            this.btnHand.ImageAlign = ContentAlignment.TopCenter;
            this.btnHand.Location = new System.Drawing.Point(183, 3);
            this.btnHand.Name = StringHelper.GetString(30976);
            this.btnHand.Size = new System.Drawing.Size(51, 50);
            this.btnHand.TabIndex = 4;
            this.btnHand.Text = StringHelper.GetString(32424);
            this.btnHand.TextAlign = ContentAlignment.BottomCenter;
            this.btnHand.UseVisualStyleBackColor = true;
            this.btnHand.Click += new EventHandler(this.btnHand_Click);
            this.btnPrint.BackgroundImageLayout = ImageLayout.None;
            this.btnPrint.Cursor = Cursors.Default;
            this.btnPrint.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnPrint.FlatAppearance.BorderSize = 0;
            this.btnPrint.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.btnPrint.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnPrint.FlatStyle = FlatStyle.Flat;
            this.btnPrint.Image = ((System.Drawing.Image)resources.GetObject(StringHelper.GetString(32432)));
            this.btnPrint.ImageAlign = ContentAlignment.TopCenter;
            this.btnPrint.Location = new System.Drawing.Point(243, 3);
            this.btnPrint.Name = StringHelper.GetString(32470);
            this.btnPrint.Size = new System.Drawing.Size(51, 50);
            this.btnPrint.TabIndex = 5;
            this.btnPrint.Text = StringHelper.GetString(32496);
            this.btnPrint.TextAlign = ContentAlignment.BottomCenter;
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            this.btnSaveAs.BackgroundImageLayout = ImageLayout.None;
            this.btnSaveAs.Cursor = Cursors.Default;
            this.btnSaveAs.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnSaveAs.FlatAppearance.BorderSize = 0;
            this.btnSaveAs.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.btnSaveAs.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnSaveAs.FlatStyle = FlatStyle.Flat;
            this.btnSaveAs.Image = ((System.Drawing.Image)resources.GetObject(StringHelper.GetString(32504)));
            this.btnSaveAs.ImageAlign = ContentAlignment.TopCenter;
            this.btnSaveAs.Location = new System.Drawing.Point(63, 3);
            this.btnSaveAs.Name = StringHelper.GetString(32534);
            this.btnSaveAs.Size = new System.Drawing.Size(51, 50);
            this.btnSaveAs.TabIndex = 2;
            this.btnSaveAs.Text = StringHelper.GetString(32552);
            this.btnSaveAs.TextAlign = ContentAlignment.BottomCenter;
            this.btnSaveAs.UseVisualStyleBackColor = true;
            this.btnSaveAs.Click += new EventHandler(this.btnSaveAs_Click);
            this.btnOpen.BackgroundImageLayout = ImageLayout.None;
            this.btnOpen.Cursor = Cursors.Default;
            this.btnOpen.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnOpen.FlatAppearance.BorderSize = 0;
            this.btnOpen.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.ControlDark;
            this.btnOpen.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.ControlLight;
            this.btnOpen.FlatStyle = FlatStyle.Flat;
            this.btnOpen.Image = ((System.Drawing.Image)resources.GetObject(StringHelper.GetString(30424)));
            this.btnOpen.ImageAlign = ContentAlignment.TopCenter;
            this.btnOpen.Location = new System.Drawing.Point(3, 3);
            this.btnOpen.Name = StringHelper.GetString(30454);
            this.btnOpen.Size = new System.Drawing.Size(51, 50);
            this.btnOpen.TabIndex = 1;
            this.btnOpen.Text = StringHelper.GetString(31804);
            this.btnOpen.TextAlign = ContentAlignment.BottomCenter;
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new EventHandler(this.btnOpen_Click);
            base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.panelToolbar);
            base.Name = StringHelper.GetString(35214);
            base.Size = new System.Drawing.Size(912, 57);
            this.panelToolbar.ResumeLayout(false);
            this.panelToolbar.PerformLayout();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// InitializeComponent does not assign this, and Dispose handles it being null.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Parent of every toolbar control; UpdateBtnLocation walks only its children.
        /// </summary>
        private Panel panelToolbar;

        private Button btnPrint;

        private Button btnSaveAs;

        private Button btnOpen;

        private Button btnHand;

        private Button btnArrow;

        private Button btnZoomIn;

        private Button btnZoomOut;

        /// <summary>
        /// Holds sixteen preset entries, and RefreshZooomLevel also writes its Text directly.
        /// </summary>
        private ComboBox cmbZoom;

        private Button btnStamp;

        private Button btnPrevPage;

        private Button btnNextPage;

        /// <summary>
        /// AutoSize is on, so its width follows the text, and UpdateBtnPos reads that current width
        /// when packing the page group.
        /// </summary>
        private Label lblPageCount;

        /// <summary>
        /// Free text entry; it is read only when Enter is pressed.
        /// </summary>
        private TextBox txtPageNum;

        /// <summary>
        /// Same size and designer X as the right rotate button, with the two stacked at Y = 4 and Y
        /// = 32.
        /// </summary>
        private Button btnRotateLeft;

        private Button btnRotateRight;
    }
}
