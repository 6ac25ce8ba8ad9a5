/*
 * Lets the user set a text watermark on the open PDF, preview it on the current page, and write it
 * into the file. The combo and color handlers copy the picked value into a field (type, rotation,
 * opacity or fontColor) and then call LoadPdf, which redraws the preview from those fields on a
 * clone of the viewer's page bitmap. The save button runs PerformAddWaterMask, which checks the
 * text and the page choice and stores the pages in pageSelected. It then passes the fields and a
 * layout of fractional positions to iTextSharpUtil.AddWaterMask, which writes a temp file. On a 0
 * result the viewer closes the file, the temp copy overwrites it, and the file is reopened. Init
 * must run after InitializeComponent, and PerformAddWaterMask must run before ResultOnOk, because
 * each reads what the earlier one set.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrimeTor.Util;

namespace BrimeTor.UI.Dialog
{
    /// <summary>
    /// Dialog that previews a text watermark on the current page and writes it into the open PDF.
    /// The fields text, rotation, fontColor, opacity and type hold the last values taken from the
    /// controls. Both the preview and the save read these fields, not the controls.
    /// </summary>
    public class WaterMaskForm : Form
    {
        /// <summary>
        /// Watermark text, copied from tbColor by LoadPdf and PerformAddWaterMask. ResultOnOk
        /// passes this copy, not the control's current Text.
        /// </summary>
        private string text;
        /// <summary>
        /// Integer taken from cbZoomLevel. The preview scales it into a font size, and the save
        /// passes it as the rotation argument of AddWaterMask.
        /// </summary>
        private int rotation;
        /// <summary>
        /// Starts as Black in Init and changes only in btnColor_OnClick. It is not read from or
        /// written to the stored preference.
        /// </summary>
        private Color fontColor;
        /// <summary>
        /// Fraction from 0 to 1 taken from cbOpacity. The preview turns it into an alpha, and the
        /// save passes it unchanged.
        /// </summary>
        private float opacity;
        /// <summary>
        /// Selects the layout branch in both LoadPdf and btnSeal_OnClick. A value other than
        /// "single", "scatter" or "page", which a stored preference can supply, matches no branch:
        /// the preview draws no text and the save leaves result at -1, so no file is written.
        /// </summary>
        private string type;
        /// <summary>
        /// 1-based page numbers. Only PerformAddWaterMask assigns it, after the whole selection has
        /// passed. It starts empty.
        /// </summary>
        private List<int> pageSelected;
        private System.ComponentModel.IContainer components;
        private Panel panel1;
        private Panel pnlPages;
        private RadioButton rbtnRange;
        private RadioButton rbtnSpecified;
        private RadioButton rbtnCurrent;
        private TextBox tbPageSpec;
        private Label lblPageRangeTo;
        private TextBox tbPageRangeTo;
        private Label lblAll;
        private TextBox tbPageRangeFrom;
        private Label lblZoomLevel;
        /// <summary>
        /// Drop-down of integer items from 60 to 200 whose value is stored in rotation.
        /// </summary>
        private ComboBox cbZoomLevel;
        private Label lblPageRange;
        private Label lblType;
        /// <summary>
        /// Holds the watermark text. Both the preview and the save read it through the text field.
        /// </summary>
        private TextBox tbColor;
        private Label lblText;
        private ComboBox cbOpacity;
        private Label lblOpacity;
        private PictureBox pictureBox1;
        private Panel panel3;
        private Button button1;
        private Button button2;
        private Label lblName;
        /// <summary>
        /// Clicking it opens the color dialog. Its Text shows the picked color as an HTML string,
        /// and every change redraws the preview.
        /// </summary>
        private TextBox textBox1;
        private ColorDialog colorDialog1;
        private ComboBox cbType;
        /// <summary>
        /// Label over the preview area. Clicking it validates the pages and redraws, the same as
        /// clicking the preview.
        /// </summary>
        private Label lblMark;
        
        /// <summary>
        /// pageSelected is created first so it is never null. Init comes last because it reads and
        /// writes controls that InitializeComponent creates.
        /// </summary>
        public WaterMaskForm()
        {
            SystemLogger.DebugLog("WaterMaskForm()");
            pageSelected = new List<int>();
            InitializeComponent();
            Init();
        }

        #region DataInit

        /// <summary>
        /// Fills control defaults, applies a stored preference, copies the control values into the
        /// fields, and then draws the first preview.
        /// </summary>
        private void Init()
        {
            // Defaults are set before SetWaterMaskText so that a "page" preference can overwrite
            // them. Rotation and opacity are read from the combos only afterwards.
            cbOpacity.Text = "0.20";
            cbZoomLevel.Text = "100";
            textBox1.Text = "50";
            
            // Item 0 is "Single", which matches the "single" type set below.
            cbType.Text = cbType.Items[0].ToString();
            // Read once when the dialog opens. Later edits in the dialog are not written back
            // here.
            string waterMaskText = AppPreferences.Instance.WaterMaskText;
            // A stored literal "null" is treated as no saved watermark.
            waterMaskText = waterMaskText == "null" ? "" : waterMaskText;
            // Kept unless the stored value has a second part after '|'.
            this.type = "single";
            SetWaterMaskText(waterMaskText);
            
            // The combos are DropDownList, so Text only takes values from their item lists. That
            // keeps these conversions from failing.
            rotation = Convert.ToInt32(cbZoomLevel.Text);
            fontColor = Color.Black;
            // "0.20" gives 0.2f. After a "page" preference the combo holds "0.35", so the result
            // is 0.35f.
            opacity = (float)Convert.ToDouble(cbOpacity.Text);
            // Draws the first preview with the fields set just above.
            this.LoadPdf();

            // LoadPdf hides lblMark in its finally block. With no saved watermark, the label is
            // shown again here.
            if (string.IsNullOrEmpty(waterMaskText))
            {
                lblMark.Visible = true;
            }
        }
        
        /// <summary>
        /// Applies a stored "text|type" value to the controls and to type. An empty value changes
        /// nothing.
        /// </summary>
        private void SetWaterMaskText(string waterMaskText)
        {
            try
            {
                if (!string.IsNullOrEmpty(waterMaskText))
                {
                    // The stored preference has the form "text|type". The first part goes into
                    // tbColor, which holds the watermark text. If there is no '|', indexing part 1
                    // throws, the empty catch swallows it, and the defaults set in Init stay.
                    string[] waterMaskInfo = waterMaskText.Split('|');
                    // This is assigned before part 1 is read. A value with no '|', such as
                    // "Draft", still fills the text box, although type stays "single".
                    tbColor.Text = waterMaskInfo[0];
                    // Parts after index 1 are ignored. Text that itself contains '|' is cut at the
                    // first one, so "A|B|page" yields text "A" and type "B".
                    this.type = waterMaskInfo[1];

                    // The "page" type fixes opacity at 0.35 and locks every styling control, so
                    // only the page range can change.
                    if (this.type == "page")
                    {
                        cbOpacity.Text = "0.35";
                        cbZoomLevel.Text = "100";
                        // Item 2 is "Page".
                        cbType.Text = cbType.Items[2].ToString();
                        cbOpacity.Enabled = false;
                        cbZoomLevel.Enabled = false;
                        cbType.Enabled = false;
                        tbColor.Enabled = false;
                        textBox1.Enabled = false;
                    }
                }
            }
            catch
            {
            }
        }

        #endregion

        #region AddWaterMask

        /// <summary>
        /// Validates the page choice into pageSelected. Throws LocalException on empty text or any
        /// invalid page. pageSelected is only replaced when every page passes.
        /// </summary>
        private void PerformAddWaterMask()
        {
            try
            {
                // text is updated here even when a later check throws.
                text = tbColor.Text;
                if (string.IsNullOrEmpty(text))
                {
                    throw new LocalException(-1, "Please enter content!");
                }
                // Upper bound for the page check below.
                int pageCount = PdfViewer.PdfViewControl.Instance.Current_PageCount;
                int curPage = PdfViewer.PdfViewControl.Instance.Current_PageNum;
                List<int> listPage = new List<int>();

                if (this.rbtnCurrent.Checked)
                {
                    // The "Current Page" option adds only the page shown in the viewer.
                    listPage.Add(curPage);
                }
                else if (this.rbtnRange.Checked)
                {
                    int from;
                    int to;
                    // For example, From "2" and To "4" add pages 2, 3 and 4.
                    bool isFrom = int.TryParse(this.tbPageRangeFrom.Text, out from);
                    bool isTo = int.TryParse(this.tbPageRangeTo.Text, out to);
                    if (!isFrom || !isTo)
                    {
                        throw new LocalException(-1, "Please enter appropriate data!");
                    }
                    // If from is greater than to, nothing is added and the empty-list check below
                    // rejects the input.
                    for (int i = from; i <= to; i++)
                    {
                        listPage.Add(i);
                    }
                    
                }
                else if (this.rbtnSpecified.Checked)
                {
                    // The sample "1,3-5,6" yields 1, 3, 4, 5 and 6. Empty entries, as in "1,,2",
                    // fail to parse and are skipped.
                    string[] listSpec = this.tbPageSpec.Text.Split(',');
                    for (int i = 0; i < listSpec.Length; i++)
                    {
                        int temp = 0;
                        bool isRange = false;
                        // int.TryParse accepts leading and trailing white space, so "1, 3" gives
                        // pages 1 and 3.
                        string spec = listSpec[i];
                        if (spec.Contains("-"))
                        {
                            int start = 0;
                            int end = 0;
                            // Only the first two parts of a "a-b" entry are used. A side that does
                            // not parse stays 0: "5-" adds nothing, and "-3" adds page 0, which
                            // the bounds check rejects.
                            string[] tempRange = spec.Split('-');
                            isRange = int.TryParse(tempRange[0], out temp);
                            if (isRange)
                            {
                                start = temp;
                            }
                            isRange = int.TryParse(tempRange[1], out temp);
                            if (isRange)
                            {
                                end = temp;
                            }
                            for (int j = start; j <= end; j++)
                            {
                                listPage.Add(j);
                            }
                        }
                        else
                        {
                            // A non-numeric entry without '-' is silently skipped.
                            isRange = int.TryParse(spec, out temp);
                            if (isRange)
                            {
                                listPage.Add(temp);
                            }
                        }
                    }
                }
                
                // Also reached when every Specify entry is non-numeric, or when Range has from
                // greater than to.
                if (listPage.Count == 0)
                {
                    throw new LocalException(-1, "Please enter appropriate data!");
                }
                // With 10 pages, "8-12" throws at page 11. pageSelected keeps its previous value
                // because the assignment below is never reached.
                List<int> listPageAll = new List<int>();
                for (int i = 0; i < listPage.Count; i++)
                {
                    int page = listPage[i];
                    // One out-of-range page rejects the whole selection. Duplicates such as "3,3"
                    // are kept.
                    if (page <= pageCount && page > 0)
                    {
                        listPageAll.Add(page);
                    }
                    else
                    {
                        throw new LocalException(-1, "Please enter appropriate data, between 1 and the page count!");
                    }
                }
                pageSelected = listPageAll;
            }
            catch (LocalException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Redraws the preview from the fields. It clones the viewer's current page bitmap, draws
        /// the text image at positions chosen by type, and swaps the result into pictureBox1.
        /// Errors are logged and not shown to the user.
        /// </summary>
        private void LoadPdf()
        {
            // When no file is open there is nothing to preview, and the label stays as it was.
            if (string.IsNullOrEmpty(PdfViewer.PdfViewControl.Instance.M_OriginalFileName))
            {
                return;
            }
            Graphics g = null;
            try
            {
                int curPageNum = PdfViewer.PdfViewControl.Instance.Current_PageNum;
                // Page numbers are 1-based, while the BookView index is 0-based.
                PdfViewer.PageView curPageView = PdfViewer.BookView.Instance[curPageNum - 1];
                // The page image is cloned so that drawing does not alter the viewer's own bitmap.
                // The picture box takes ownership of the clone.
                Image image = curPageView.Image.Clone() as Image;
                // All drawing goes onto the clone. The finally block disposes this Graphics.
                g = Graphics.FromImage(image);
                // tbColor has no change handler, so edited text shows up only on the next redraw
                // started by another control or by a click on the preview.
                text = tbColor.Text;
                // Opacity is scaled from 0..1 to a 0..255 alpha. For example, 0.20 gives 51 and
                // 0.35 gives 89.
                int alpha = (int)(opacity * 255);
                // FromArgb(alpha, color) keeps the RGB of fontColor and replaces only its alpha.
                Color color = Color.FromArgb(alpha, fontColor);
                // Drawn text size is rotation times the viewer zoom, minus 10. For example,
                // rotation 100 at a zoom level of 1.0 gives a size of 90.
                int size = (int)(rotation * PdfViewer.PdfViewControl.Instance.Current_ZoomLevel) - 10;

                // This one text image is reused for every copy in the single and scatter layouts.
                Image img = ImageUtil.CreateImageByText(text, color, size, 45);
                if (type.Equals("single"))
                {
                    // Width/2 is integer division done before the float conversion. For example,
                    // 801 gives 400, not 400.5.
                    float x = image.Width / 2;
                    float y = image.Height / 2;
                    float imageW = img.Width / 2;
                    float imageH = img.Height / 2;
                    // Centering example: a page of 800x1000 and a text image of 200x100 give a
                    // top-left corner of (300, 450).
                    float moveW = x - imageW;
                    float moveH = y - imageH;
                    g.DrawImage(img, moveW, moveH);

                }
                else if (type.Equals("scatter"))
                {
                    float imageW = img.Width / 2;
                    float imageH = img.Height / 2;
                    // Each x pairs with the y at the same index. Every point is the centre of one
                    // copy, as a fraction of page width and height.
                    float[] locatexPoints = {0.2f, 0.5f, 0.8f, 0.35f, 0.65f};
                    float[] locateyPoints = {0.2f, 0.5f, 0.8f, 0.8f, 0.2f};
                    for (int j = 0, len = locatexPoints.Length; j < len; j++)
                    {
                        // For example, with a page width of 800 the first x fraction 0.2 puts the
                        // centre at 160. Half the text image's width is then subtracted.
                        float x = image.Width * locatexPoints[j] - imageW;
                        float y = image.Height * locateyPoints[j] - imageH;
                        g.DrawImage(img, x, y);
                    }
                }
                else if (type.Equals("page"))
                {
                    // The page layout draws its own text image instead of img.
                    Image imgText = ImageUtil.CreateImageByText(text, color, size, 30);
                    
                    float imageW = imgText.Width / 2;
                    float imageH = imgText.Height / 2;
                    float[] locatexPoints = {0.1f, 0.3f, 0.5f, 0.7f, 0.9f};
                    // Five columns by six rows gives 30 copies, drawn at a 30° angle instead of
                    // 45°.
                    float[] locateyPoints = {0.1f, 0.26f, 0.42f, 0.58f, 0.74f, 0.9f};
                    int num_x = locatexPoints.Length;
                    // The outer loop runs over rows (y) and the inner loop over columns (x).
                    for (int j = 0, len = locateyPoints.Length; j < len; j++)
                    {
                        for (int i = 0; i < num_x; i++)
                        {
                            // Copies at 0.1 and 0.9 can reach past the page edge. With width 800
                            // and a 200-wide image, x = 80 - 100 = -20, and drawing is clipped at
                            // the bitmap edge.
                            float x = image.Width * locatexPoints[i] - imageW;
                            float y = image.Height * locateyPoints[j] - imageH;
                            g.DrawImage(imgText, x, y);
                        }
                    }

                }
                // The previous preview bitmap is disposed before it is replaced, so repeated
                // previews do not pile up GDI handles.
                if (pictureBox1.Image != null)
                {
                    pictureBox1.Image.Dispose();
                    pictureBox1.Image = null;
                }
                // pictureBox1 uses Zoom mode, so the full page is scaled to fit the 288x411 box.
                pictureBox1.Image = image;
                pictureBox1.Refresh();
            }
            catch (Exception ex)
            {
                // A failure before the swap above leaves the previous preview in place.
                SystemLogger.Log("LoadPdf -> ", ex);
            }
            finally
            {
                if (g != null)
                {
                    g.Dispose();
                    g = null;
                }
                // The preview label is hidden after every attempt, including one that failed and
                // was only logged.
                lblMark.Visible = false;
            }
        }
        
        /// <summary>
        /// Validates, writes the watermark to a temp file, and on success replaces the open file
        /// and reopens it. Validation errors are shown with ExceptionBox. Other exceptions are
        /// logged and reported as a damaged file.
        /// </summary>
        private void btnSeal_OnClick(object sender, EventArgs e)
        {
            try
            {
                // A LocalException thrown here skips everything below, so no file is written.
                PerformAddWaterMask();
                // The currently open file is the source. The temp file is the target.
                string fileName = PdfViewer.PdfViewControl.Instance.M_OriginalFileName;
                // The temp file name is the tick count, so each attempt writes to a new file.
                string tempFileName = AppPreferences.TempFolder + DateTime.Now.Ticks + ".pdf";
                // Font size 45 is used for single and scatter. Page uses 30, the same as the
                // preview.
                int fontSize = 45;
                // Stays -1 when type matches none of the branches below.
                int result = -1;
                if (type.Equals("single"))
                {
                    // A single copy at the page centre.
                    float[] locatexPoints = {0.5f};
                    float[] locateyPoints = {0.5f};
                    // Every branch passes the same pageSelected and type. Only the positions and
                    // the size differ.
                    result = ResultOnOk(fileName, tempFileName, locatexPoints, locateyPoints, fontSize, pageSelected, type);
                }
                else if (type.Equals("scatter"))
                {
                    float[] locatexPoints = {0.35f, 0.5f, 0.65f, 0.2f, 0.8f};
                    float[] locateyPoints = {0.2f, 0.5f, 0.8f, 0.8f, 0.2f};
                    result = ResultOnOk(fileName, tempFileName, locatexPoints, locateyPoints, fontSize, pageSelected, type);
                }
                else if (type.Equals("page"))
                {
                    fontSize = 30;
                    float[] locatexPoints = {0.1f, 0.3f, 0.5f, 0.7f, 0.9f};
                    float[] locateyPoints = {0.1f, 0.26f, 0.42f, 0.58f, 0.74f, 0.9f};
                    result = ResultOnOk(fileName, tempFileName, locatexPoints, locateyPoints, fontSize, pageSelected, type);
                }
                
                // A result other than 0 or -3 leaves the dialog open and shows no message.
                if (result == 0)
                {
                    // The dialog closes first. The viewer then releases the file before the copy
                    // overwrites it. The saved password is needed to reopen it at page 1.
                    Close();
                    // Read before CloseFile, which ends the viewer's hold on this file.
                    string origFileName = PdfViewer.PdfViewControl.Instance.M_OriginalFileName;
                    string password = PdfViewer.PdfViewControl.Instance.M_Password;
                    PdfViewer.PdfViewControl.Instance.CloseFile();
                    // The overwrite flag is required because the original file still exists.
                    File.Copy(tempFileName, origFileName, true);
                    FileConvertUtil.DeleteFile(tempFileName);
                    
                    // Reopens the file at page 1 with the password saved above, so the viewer
                    // shows the new content.
                    PdfViewer.PdfViewControl.Instance.OpenFileSynchronous(origFileName, 1, password);
                }
                else if (result == -3)
                {
                    MessageBox.Show("File damaged, add watermask failed!");
                }
            }
            catch (LocalException ex)
            {
                // Shows the messages thrown by PerformAddWaterMask.
                ExceptionBox.Show(ex);
            }
            catch(Exception ex)
            {
                // Covers failures such as the copy or the reopen.
                SystemLogger.Log("btnSeal_OnClick ->", ex);
                MessageBox.Show("File damaged");
            }
        }
        
        /// <summary>
        /// Wraps AddWaterMask with the field values text, rotation, fontColor and opacity. text
        /// must already be set by PerformAddWaterMask. Its return code goes back to
        /// btnSeal_OnClick, which treats 0 as success and -3 as a damaged file.
        /// </summary>
        private int ResultOnOk(string sourcePath, string targetPath, float[] locatexPoints, float[] locateyPoints, float size, List<int> listPage, string type)
        {
            try
            {
                // The watermark is written to targetPath. sourcePath is only read here; the swap
                // happens in btnSeal_OnClick.
                int waterMaskResult = iTextSharpUtil.AddWaterMask(sourcePath, targetPath, text, locatexPoints, locateyPoints, size, rotation, fontColor, opacity, listPage, false, type);
                return waterMaskResult;
            }
            catch (LocalException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        
        #endregion

        #region ClickEvent

        private void btnClose_OnClick(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Maps the displayed item to the internal type, then redraws.
        /// </summary>
        private void cbType_OnSelectedChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // Bound to SelectionChangeCommitted, which fires only on user picks. Setting
            // cbType.Text in Init does not reach this handler.
            string value = comboBox.SelectedItem.ToString();
            
            // The comparisons are case-sensitive and match the three items exactly.
            if (value.Equals("Single"))
            {
                this.type = "single";
            }
            else if (value.Equals("Scatter"))
            {
                this.type = "scatter";
            }
            else if (value.Equals("Page"))
            {
                // Picking "Page" here only changes type. The opacity of 0.35 and the disabled
                // controls come only from a stored "page" preference in SetWaterMaskText.
                this.type = "page";
            }
            this.LoadPdf();
        }

        private void cbRadTime_OnSelectedChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // Every item in cbZoomLevel is an integer string, so this parse succeeds for each
            // choice in the list.
            string value = comboBox.SelectedItem.ToString();
            // A failed parse leaves rotation at 0.
            int.TryParse(value, out this.rotation);
            this.LoadPdf();
        }
        
        private void cbFont_OnSelectedChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // Every item in cbOpacity is a decimal string from 0.20 to 0.50.
            string value = comboBox.SelectedItem.ToString();
            // A failed parse leaves opacity at 0, which makes the preview fully transparent.
            float.TryParse(value, out opacity);
            LoadPdf();
        }

        /// <summary>
        /// With Current Page checked, all three page boxes become read-only, and
        /// PerformAddWaterMask ignores them.
        /// </summary>
        private void radioBtnCurrent_OnChanged(object sender, EventArgs e)
        {
            if (rbtnCurrent.Checked)
            {
                this.tbPageRangeFrom.ReadOnly = true;
                this.tbPageRangeTo.ReadOnly = true;
                this.tbPageSpec.ReadOnly = true;
            }
        }

        /// <summary>
        /// Raised on every Text change, including the assignment in btnColor_OnClick and the "50"
        /// set in Init.
        /// </summary>
        private void textBox1_OnTextChanged(object sender, EventArgs e)
        {
            LoadPdf();
        }
        
        /// <summary>
        /// Only the From and To boxes become editable.
        /// </summary>
        private void radioBtnRange_OnChanged(object sender, EventArgs e)
        {
            if (rbtnRange.Checked)
            {
                this.tbPageRangeFrom.ReadOnly = false;
                this.tbPageRangeTo.ReadOnly = false;
                this.tbPageSpec.ReadOnly = true;
            }
        }
        
        /// <summary>
        /// CheckedChanged fires both when Specify is checked and when it is unchecked. The else
        /// branch handles the unchecking.
        /// </summary>
        private void radioBtnSpec_OnChanged(object sender, EventArgs e)
        {
            if (rbtnSpecified.Checked)
            {
                this.tbPageRangeFrom.ReadOnly = true;
                this.tbPageRangeTo.ReadOnly = true;
                this.tbPageSpec.ReadOnly = false;
                // Choosing Specify clears the sample text. Leaving Specify puts the sample
                // "1,3-5,6" back.
                tbPageSpec.Text= "";
            }
            else
            {
                this.tbPageSpec.Text = "1,3-5,6";
            }
        }

        private void btnColor_OnClick(object sender, EventArgs e)
        {
            // The dialog result is not checked. After Cancel, Color keeps its previous value, and
            // the lines below apply that value.
            this.colorDialog1.ShowDialog();
            // Setting Text raises TextChanged, which already calls LoadPdf. The call below
            // repaints a second time with fontColor now set.
            this.textBox1.Text = ColorTranslator.ToHtml(colorDialog1.Color);
            // Assigned after textBox1.Text, so the redraw raised by TextChanged still uses the old
            // fontColor.
            fontColor = colorDialog1.Color;
            LoadPdf();
        }

        /// <summary>
        /// Clicking the preview re-validates the pages before redrawing, so bad input shows the
        /// error here too.
        /// </summary>
        private void sealImage_OnClick(object sender, EventArgs e)
        {
            // Running PerformAddWaterMask first also refreshes text and pageSelected before the
            // redraw.
            try
            {
                PerformAddWaterMask();
                LoadPdf();
            }
            catch (LocalException ex)
            {
                ExceptionBox.Show(ex);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("sealImage_OnClick -> ", ex);
            }
        }

        /// <summary>
        /// Same steps as sealImage_OnClick, for clicks on the label over the preview.
        /// </summary>
        private void lblMark_OnClick(object sender, EventArgs e)
        {
            try
            {
                PerformAddWaterMask();
                LoadPdf();
            }
            catch (LocalException ex)
            {
                ExceptionBox.Show(ex);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("lblMark_OnClick()", ex);
            }

        }
        
        /// <summary>
        /// Draws a one-pixel light gray border on all four sides of panel1's client area.
        /// </summary>
        private void panel2_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder(e.Graphics,
                                    panel1.ClientRectangle,
                                    Color.FromArgb(255,211,211,211), 1, ButtonBorderStyle.Solid,
                                    Color.FromArgb(255,211,211,211), 1, ButtonBorderStyle.Solid,
                                    Color.FromArgb(255,211,211,211), 1, ButtonBorderStyle.Solid,
                                    Color.FromArgb(255,211,211,211), 1, ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// Runs after the picture box paints its image, so the border is drawn on top of the
        /// preview.
        /// </summary>
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            ControlPaint.DrawBorder(
                e.Graphics, pictureBox1.ClientRectangle,
                Color.FromArgb(255,211,211,211), 1, ButtonBorderStyle.Solid,
                Color.FromArgb(255,211,211,211), 1, ButtonBorderStyle.Solid,
                Color.FromArgb(255,211,211,211), 1, ButtonBorderStyle.Solid,
                Color.FromArgb(255,211,211,211), 1, ButtonBorderStyle.Solid);
           
        }
        #endregion

        #region WindowsFormDesigner
        /// <summary>
        /// Dispose the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when disposing is true, that is, on an explicit
            // Dispose rather than from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbType = new System.Windows.Forms.ComboBox();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.cbZoomLevel = new System.Windows.Forms.ComboBox();
            this.lblType = new System.Windows.Forms.Label();
            this.pnlPages = new System.Windows.Forms.Panel();
            this.rbtnSpecified = new System.Windows.Forms.RadioButton();
            this.rbtnRange = new System.Windows.Forms.RadioButton();
            this.rbtnCurrent = new System.Windows.Forms.RadioButton();
            this.tbPageSpec = new System.Windows.Forms.TextBox();
            this.lblPageRangeTo = new System.Windows.Forms.Label();
            this.tbPageRangeTo = new System.Windows.Forms.TextBox();
            this.lblAll = new System.Windows.Forms.Label();
            this.tbPageRangeFrom = new System.Windows.Forms.TextBox();
            this.lblPageRange = new System.Windows.Forms.Label();
            this.cbOpacity = new System.Windows.Forms.ComboBox();
            this.lblOpacity = new System.Windows.Forms.Label();
            this.lblZoomLevel = new System.Windows.Forms.Label();
            this.tbColor = new System.Windows.Forms.TextBox();
            this.lblText = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.lblMark = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.pnlPages.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            this.panel1.Controls.Add(this.cbType);
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Controls.Add(this.lblName);
            this.panel1.Controls.Add(this.cbZoomLevel);
            this.panel1.Controls.Add(this.lblType);
            this.panel1.Controls.Add(this.pnlPages);
            this.panel1.Controls.Add(this.cbOpacity);
            this.panel1.Controls.Add(this.lblOpacity);
            this.panel1.Controls.Add(this.lblZoomLevel);
            this.panel1.Controls.Add(this.tbColor);
            this.panel1.Controls.Add(this.lblText);
            this.panel1.Location = new System.Drawing.Point(39, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(397, 411);
            this.panel1.TabIndex = 1;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel2_Paint);
            this.cbType.BackColor = System.Drawing.Color.White;
            this.cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbType.FormattingEnabled = true;
            this.cbType.Items.AddRange(new object[] {
            "Single",
            "Scatter",
            "Page"});
            this.cbType.Location = new System.Drawing.Point(122, 66);
            this.cbType.Name = "cbType";
            this.cbType.Size = new System.Drawing.Size(121, 20);
            this.cbType.TabIndex = 37;
            this.cbType.SelectionChangeCommitted += new System.EventHandler(this.cbType_OnSelectedChanged);
            this.textBox1.Location = new System.Drawing.Point(122, 166);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(121, 21);
            this.textBox1.TabIndex = 36;
            this.textBox1.Click += new System.EventHandler(this.btnColor_OnClick);
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_OnTextChanged);
            this.lblName.AutoSize = true;
            this.lblName.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.lblName.Location = new System.Drawing.Point(25, 166);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(74, 21);
            this.lblName.TabIndex = 35;
            this.lblName.Text = "Font Color";
            this.cbZoomLevel.BackColor = System.Drawing.Color.White;
            this.cbZoomLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbZoomLevel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbZoomLevel.FormattingEnabled = true;
            this.cbZoomLevel.Items.AddRange(new object[] {
            "100",
            "60",
            "80",
            "120",
            "150",
            "200"});
            this.cbZoomLevel.Location = new System.Drawing.Point(122, 119);
            this.cbZoomLevel.Name = "cmbZoomLevel";
            this.cbZoomLevel.Size = new System.Drawing.Size(46, 20);
            this.cbZoomLevel.TabIndex = 34;
            this.cbZoomLevel.SelectionChangeCommitted += new System.EventHandler(this.cbRadTime_OnSelectedChanged);
            this.lblType.AutoSize = true;
            this.lblType.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.lblType.Location = new System.Drawing.Point(25, 65);
            this.lblType.Name = "lblType";
            this.lblType.Size = new System.Drawing.Size(74, 21);
            this.lblType.TabIndex = 31;
            this.lblType.Text = "Type";
            this.pnlPages.Controls.Add(this.rbtnSpecified);
            this.pnlPages.Controls.Add(this.rbtnRange);
            this.pnlPages.Controls.Add(this.rbtnCurrent);
            this.pnlPages.Controls.Add(this.tbPageSpec);
            this.pnlPages.Controls.Add(this.lblPageRangeTo);
            this.pnlPages.Controls.Add(this.tbPageRangeTo);
            this.pnlPages.Controls.Add(this.lblAll);
            this.pnlPages.Controls.Add(this.tbPageRangeFrom);
            this.pnlPages.Controls.Add(this.lblPageRange);
            this.pnlPages.Location = new System.Drawing.Point(22, 269);
            this.pnlPages.Name = "pnlPages";
            this.pnlPages.Size = new System.Drawing.Size(333, 121);
            this.pnlPages.TabIndex = 30;
            this.rbtnSpecified.AutoSize = true;
            this.rbtnSpecified.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rbtnSpecified.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.rbtnSpecified.Location = new System.Drawing.Point(86, 84);
            this.rbtnSpecified.Name = "rbtnSpecified";
            this.rbtnSpecified.Size = new System.Drawing.Size(60, 25);
            this.rbtnSpecified.TabIndex = 26;
            this.rbtnSpecified.Text = "Specify";
            this.rbtnSpecified.UseVisualStyleBackColor = true;
            this.rbtnSpecified.CheckedChanged += new System.EventHandler(this.radioBtnSpec_OnChanged);
            this.rbtnRange.AutoSize = true;
            this.rbtnRange.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rbtnRange.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.rbtnRange.Location = new System.Drawing.Point(86, 43);
            this.rbtnRange.Name = "rbtnRange";
            this.rbtnRange.Size = new System.Drawing.Size(60, 25);
            this.rbtnRange.TabIndex = 25;
            this.rbtnRange.Text = "Range";
            this.rbtnRange.UseVisualStyleBackColor = true;
            this.rbtnRange.CheckedChanged += new System.EventHandler(this.radioBtnRange_OnChanged);
            this.rbtnCurrent.AutoSize = true;
            this.rbtnCurrent.Checked = true;
            this.rbtnCurrent.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.rbtnCurrent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.rbtnCurrent.Location = new System.Drawing.Point(86, 6);
            this.rbtnCurrent.Name = "rbtnCurrent";
            this.rbtnCurrent.Size = new System.Drawing.Size(92, 25);
            this.rbtnCurrent.TabIndex = 24;
            this.rbtnCurrent.TabStop = true;
            this.rbtnCurrent.Text = "Current Page";
            this.rbtnCurrent.UseVisualStyleBackColor = true;
            this.rbtnCurrent.CheckedChanged += new System.EventHandler(this.radioBtnCurrent_OnChanged);
            this.tbPageSpec.Font = new System.Drawing.Font("Microsoft YaHei UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tbPageSpec.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.tbPageSpec.Location = new System.Drawing.Point(149, 83);
            this.tbPageSpec.Name = "txtPageSpec";
            this.tbPageSpec.ReadOnly = true;
            this.tbPageSpec.Size = new System.Drawing.Size(150, 26);
            this.tbPageSpec.TabIndex = 22;
            this.tbPageSpec.Text = "1,3-5,6";
            this.lblPageRangeTo.AutoSize = true;
            this.lblPageRangeTo.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPageRangeTo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.lblPageRangeTo.Location = new System.Drawing.Point(302, 44);
            this.lblPageRangeTo.Name = "lblPageRangeTo";
            this.lblPageRangeTo.Size = new System.Drawing.Size(26, 21);
            this.lblPageRangeTo.TabIndex = 20;
            this.lblPageRangeTo.Text = "To";
            this.tbPageRangeTo.Font = new System.Drawing.Font("Microsoft YaHei UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tbPageRangeTo.Location = new System.Drawing.Point(254, 42);
            this.tbPageRangeTo.Name = "txtPageRangeTo";
            this.tbPageRangeTo.ReadOnly = true;
            this.tbPageRangeTo.Size = new System.Drawing.Size(45, 26);
            this.tbPageRangeTo.TabIndex = 19;
            this.lblAll.AutoSize = true;
            this.lblAll.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblAll.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.lblAll.Location = new System.Drawing.Point(195, 44);
            this.lblAll.Name = "lblAll";
            this.lblAll.Size = new System.Drawing.Size(58, 21);
            this.lblAll.TabIndex = 18;
            this.lblAll.Text = "Range";
            this.tbPageRangeFrom.Font = new System.Drawing.Font("Microsoft YaHei UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.tbPageRangeFrom.Location = new System.Drawing.Point(148, 42);
            this.tbPageRangeFrom.Name = "txtPageRangeFrom";
            this.tbPageRangeFrom.ReadOnly = true;
            this.tbPageRangeFrom.Size = new System.Drawing.Size(45, 26);
            this.tbPageRangeFrom.TabIndex = 17;
            this.lblPageRange.AutoSize = true;
            this.lblPageRange.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPageRange.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.lblPageRange.Location = new System.Drawing.Point(3, 7);
            this.lblPageRange.Name = "lblPageRange";
            this.lblPageRange.Size = new System.Drawing.Size(74, 21);
            this.lblPageRange.TabIndex = 14;
            this.lblPageRange.Text = "Page Range";
            this.cbOpacity.BackColor = System.Drawing.Color.White;
            this.cbOpacity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOpacity.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbOpacity.FormattingEnabled = true;
            this.cbOpacity.Items.AddRange(new object[] {
            "0.35",
            "0.20",
            "0.30",
            "0.40",
            "0.50"});
            this.cbOpacity.Location = new System.Drawing.Point(122, 218);
            this.cbOpacity.Name = "cbOpacity";
            this.cbOpacity.Size = new System.Drawing.Size(46, 20);
            this.cbOpacity.TabIndex = 8;
            this.cbOpacity.SelectionChangeCommitted += new System.EventHandler(this.cbFont_OnSelectedChanged);
            this.lblOpacity.AutoSize = true;
            this.lblOpacity.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblOpacity.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.lblOpacity.Location = new System.Drawing.Point(25, 217);
            this.lblOpacity.Name = "lblOpacity";
            this.lblOpacity.Size = new System.Drawing.Size(58, 21);
            this.lblOpacity.TabIndex = 7;
            this.lblOpacity.Text = "Opacity";
            this.lblZoomLevel.AutoSize = true;
            this.lblZoomLevel.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblZoomLevel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.lblZoomLevel.Location = new System.Drawing.Point(25, 115);
            this.lblZoomLevel.Name = "lblZoomLevel";
            this.lblZoomLevel.Size = new System.Drawing.Size(74, 21);
            this.lblZoomLevel.TabIndex = 3;
            this.lblZoomLevel.Text = "Rotation";
            this.tbColor.Location = new System.Drawing.Point(122, 16);
            this.tbColor.Name = "txtText";
            this.tbColor.Size = new System.Drawing.Size(233, 21);
            this.tbColor.TabIndex = 2;
            this.lblText.AutoSize = true;
            this.lblText.Font = new System.Drawing.Font("Microsoft YaHei UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblText.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.lblText.Location = new System.Drawing.Point(24, 16);
            this.lblText.Name = "lblText";
            this.lblText.Size = new System.Drawing.Size(74, 21);
            this.lblText.TabIndex = 1;
            this.lblText.Text = "Text";
            this.pictureBox1.Location = new System.Drawing.Point(480, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(288, 411);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 15;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.sealImage_OnClick);
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            this.panel3.Controls.Add(this.button1);
            this.panel3.Controls.Add(this.button2);
            this.panel3.Location = new System.Drawing.Point(272, 432);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(261, 50);
            this.panel3.TabIndex = 33;
            this.button1.BackColor = System.Drawing.Color.OrangeRed;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.Font = new System.Drawing.Font("Microsoft YaHei UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button1.ForeColor = System.Drawing.Color.White;
            this.button1.Location = new System.Drawing.Point(12, 7);
            this.button1.Name = "btnSeal";
            this.button1.Size = new System.Drawing.Size(90, 35);
            this.button1.TabIndex = 22;
            this.button1.Text = "add water";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.btnSeal_OnClick);
            this.button2.BackColor = System.Drawing.Color.White;
            this.button2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button2.Font = new System.Drawing.Font("Microsoft YaHei UI", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.button2.ForeColor = System.Drawing.Color.Gray;
            this.button2.Location = new System.Drawing.Point(161, 8);
            this.button2.Name = "btnCancel";
            this.button2.Size = new System.Drawing.Size(88, 33);
            this.button2.TabIndex = 23;
            this.button2.Text = "close";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new System.EventHandler(this.btnClose_OnClick);
            this.lblMark.AutoSize = true;
            this.lblMark.Font = new System.Drawing.Font("Microsoft YaHei UI", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMark.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(81)))), ((int)(((byte)(81)))), ((int)(((byte)(81)))));
            this.lblMark.Location = new System.Drawing.Point(584, 381);
            this.lblMark.Name = "lblMark";
            this.lblMark.Size = new System.Drawing.Size(88, 25);
            this.lblMark.TabIndex = 34;
            this.lblMark.Text = "presivew";
            this.lblMark.Click += new System.EventHandler(this.lblMark_OnClick);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(812, 494);
            this.Controls.Add(this.lblMark);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaterMaskForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WaterMask";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.pnlPages.ResumeLayout(false);
            this.pnlPages.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
