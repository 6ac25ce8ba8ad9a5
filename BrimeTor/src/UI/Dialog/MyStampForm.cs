/*
 * Lets the user pick one seal from a list loaded through StampReader, or rebuilt from an HTTP
 * reply, and set its size in millimetres with a locked aspect ratio. The user can also turn the
 * seal by quarter turns, choose one of three sign modes, and then place it on the open PDF. The
 * form shares three pieces of state: the seal list, the shown seal and that seal's width-to-height
 * ratio. The size boxes, rotate buttons and default-size button all write back into the shown
 * seal. A mode button stores its mode in the static UserInfo.SignMode and rearranges the option
 * panels. On Sign, ValidStamp checks the page options for that mode and stores the result
 * statically on PDFSigner, and only then does btnSign_Click choose the routine that reads those
 * values.
 */
#pragma warning disable
namespace BrimeTor.UI.Dialog {
    using BrimeTor.Signer;
    using BrimeTor.Token;
    using BrimeTor.UI.PdfViewer;
    using BrimeTor.Util;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Collections.Generic;
    using System.Security.Cryptography.X509Certificates;
    using System.Windows.Forms;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// Dialog for choosing a seal, its size and rotation, and a sign mode. It then places the seal
    /// on the open document. Size fields are in millimetres and are turned into points when the
    /// seal is placed.
    /// </summary>
    public class MyStampForm : Form {
        /// <summary>
        /// Modal dialog shown by ShowNoStamp when a seal type has no seals. Each constructor
        /// creates it before InitializeComponent because UpdateData may need it during
        /// construction.
        /// </summary>
        private NoStampControl noStampControl;
        /// <summary>
        /// Seals the user can browse with Prev and Next. It stays null until SetStampData runs, so
        /// navigating before then fails inside ShowCurrentStamp's try and is only logged.
        /// </summary>
        private List<OBVAVANStamp> List_Stamp;
        /// <summary>
        /// Last seal type passed to SetStampData. A null or empty type never overwrites it.
        /// </summary>
        private string StampType;
        /// <summary>
        /// Index of the shown seal. The Prev and Next handlers step it and pass it by ref to
        /// ShowCurrentStamp, which writes back the clamped value.
        /// </summary>
        private int CurrentStampIndex;
        /// <summary>
        /// Seal that is shown, resized, rotated and finally placed. The size boxes, rotation and
        /// SetCurrentStampSize all change its Width, Height or image bytes directly.
        /// </summary>
        private OBVAVANStamp CurrentStamp;
        /// <summary>
        /// Width divided by height of the shown seal, used to keep the aspect while typing. It
        /// starts at 1, so before any seal is shown the two boxes mirror each other one to one.
        /// </summary>
        private float oldRatio;
        /// <summary>
        /// Designer container that owns the tray icon and tooltip, and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Panel holding the seal name label. Its width is used to centre that label.
        /// </summary>
        private Panel panel16;
        private Label labSealName;
        private Panel panel1;
        private Button btnSignOnce;
        private Button btnPagedSeal;
        private Button btnManyVolumeSign;
        private Label labSplitLine;
        private Button buttonNext;
        private Button buttonPrev;
        private Label label2;
        private Label label1;
        private TextBox txtWidth;
        private TextBox txtHeight;
        private NotifyIcon notifyicon1;
        private PictureBox pictureBox9;
        private Button btnRotationRight;
        private Button btnRotationLeft;
        private Button btnSign;
        private Button btnCancel;
        /// <summary>
        /// Preview of the shown seal in Zoom mode, 200 by 200 pixels. RotateStamp turns its image
        /// in place.
        /// </summary>
        private PictureBox sealIMG;
        private Label labSealNum;
        private Label labWidthHint;
        private Label labHeightHint;
        /// <summary>
        /// Width and height boxes plus the default-size button. ShowTab moves this panel for each
        /// mode.
        /// </summary>
        private Panel panelSize;
        private Panel panelRotate;
        /// <summary>
        /// Page-range options for many-page mode: all pages, a begin-to-end range, or a typed page
        /// spec.
        /// </summary>
        private Panel tabonSpliteVolume;
        private Label label5;
        private TextBox txt_begin;
        private TextBox txt_end;
        private Label label4;
        private TextBox txt_spec;
        private Label label3;
        /// <summary>
        /// Pages-per-seal option for page-seal mode, holding cbShareSealNum.
        /// </summary>
        private Panel tabonStampNumPage;
        private Label labVersion;
        private Label label6;
        /// <summary>
        /// Sign and Cancel buttons. ShowTab puts this panel at the same spot for every mode.
        /// </summary>
        private Panel panelButtons;
        private RadioButton rbAllPage;
        private RadioButton rbSplitedVolume;
        private RadioButton rbSpecifiedPage;
        /// <summary>
        /// Drop-down list with three designed items. SetUp selects the third, and ValidStamp parses
        /// the selected item as a whole number.
        /// </summary>
        private ComboBox cbShareSealNum;
        private ToolTip toolTip1;
        private Button btnDefaultSize;
        /// <summary>
        /// Parameterless constructor. It loads no seals, so the preview stays empty until a caller
        /// passes a list to SetStampData.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MyStampForm() {
            // Every constructor makes this same call first, before any field is set.
            eIQAJ3BrGWBNhiB9AM.edJcH9OrQ64WNrbZRf.BkiSYsqzlisWi();
            // Created before InitializeComponent and before any seal loading, because loading may
            // show it.
            this.noStampControl = new NoStampControl();
            this.oldRatio = 1f;
            // Controls must exist before SetUp, which resizes the form and sets the combo
            // selection.
            this.InitializeComponent();
            this.SetUp();
        }
        /// <summary>
        /// Loads the seals of the given type, then lays out the form in single-seal layout.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MyStampForm(string stampType) {
            eIQAJ3BrGWBNhiB9AM.edJcH9OrQ64WNrbZRf.BkiSYsqzlisWi();
            this.noStampControl = new NoStampControl();
            this.oldRatio = 1f;
            this.InitializeComponent();
            // With no stamp type the form is left as designed: SetUp is skipped, so the height
            // stays as designed and no tab layout or default share count is set.
            if (string.IsNullOrEmpty(stampType)) {
                return;
            }
            // Runs before SetUp, so when the type has no seals the no-seal dialog appears modally
            // while this form is still being constructed.
            this.UpdateData(stampType);
            this.SetUp();
        }
        /// <summary>
        /// Same as the one-argument constructor, but it also applies the given sign mode.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MyStampForm(string stampType, string signMode) {
            eIQAJ3BrGWBNhiB9AM.edJcH9OrQ64WNrbZRf.BkiSYsqzlisWi();
            this.noStampControl = new NoStampControl();
            this.oldRatio = 1f;
            this.InitializeComponent();
            if (string.IsNullOrEmpty(stampType)) {
                return;
            }
            this.UpdateData(stampType);
            this.SetUp();
            // Runs after SetUp, so the layout for the chosen mode replaces the default single-seal
            // layout. A mode string other than the two that ChooseSignMode checks selects
            // single-sign mode.
            this.ChooseSignMode(signMode);
        }
        /// <summary>
        /// Applies the start-up layout once the controls exist. It only lays out, so
        /// UserInfo.SignMode keeps whatever value it already had.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetUp() {
            {
                // Shrinks the form by 50 pixels from its designed height on every call, so SetUp
                // must run only once per instance.
                int width = base.Size.Width;
                int height = base.Size.Height;
                base.Size = new System.Drawing.Size(width, height - 50);
            }
            // Passes the single-seal button's name, which ShowTab matches to hide both option
            // tabs.
            this.ShowTab(this.btnSignOnce.Name);
            // Picks the third entry as the default number of pages a split seal is shared across.
            // The combo must keep at least three items or this line throws.
            this.cbShareSealNum.SelectedItem = this.cbShareSealNum.Items[2];
        }
        /// <summary>
        /// Reads the seals of one type and either fills the form with them or shows the no-seal
        /// dialog.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void UpdateData(string stampType) {
            // Any failure while reading seals is swallowed, and the form opens with no seal
            // loaded.
            try {
                List<OBVAVANStamp> stamps = BrimeTor.Token.StampReader.GetStamps(stampType, false);
                // An empty result shows the no-seal dialog modally instead of filling the form.
                if (stamps.Count == 0) {
                    this.ShowNoStamp(stampType);
                    return;
                }
                // Replaces the form's list and shows its first seal.
                this.SetStampData(stamps, stampType);
            } catch {
            }
        }
        /// <summary>
        /// Entry point for a new seal list. UpdateData and both refresh paths call it, and callers
        /// outside the form can as well.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetStampData(List<OBVAVANStamp> StampList, string stampType) {
            // The list is kept by reference. The refresh path clears and refills this same list
            // object.
            this.List_Stamp = StampList;
            // A null or empty type keeps the previously stored StampType.
            if (!string.IsNullOrEmpty(stampType)) {
                this.StampType = stampType;
            }
            // Always shows the first seal when a new list arrives.
            int index = 0;
            this.ShowCurrentStamp(ref index);
        }
        /// <summary>
        /// Shows the seal at the given index: preview image, name, size boxes, aspect ratio and
        /// position label. Any failure is logged and leaves the earlier display in place.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowCurrentStamp(ref int index) {
            try {
                if (this.List_Stamp.Count == 0) {
                    return;
                }
                // Clamps the index into 0..Count-1. It is passed by ref, so the stored
                // CurrentStampIndex is clamped too. Pressing Prev on the first seal therefore
                // stays at 0 instead of going further negative.
                index = ((index < 0) ? 0 : index);
                index = ((index >= this.List_Stamp.Count) ? (this.List_Stamp.Count - 1) : index);
                this.CurrentStamp = this.List_Stamp[index];
                // The preview gets a new image decoded from the seal's stored bytes, so it
                // reflects any earlier rotation saved into those bytes.
                this.sealIMG.Image = ImageUtil.byteArrayToImage(this.CurrentStamp.ImageBinary);
                this.labSealName.Text = this.CurrentStamp.Name;
                // Both size boxes use the same looked-up format string as the rotate and
                // default-size code. Setting the text fires the TextChanged handlers, but they
                // pass a value on only when their own box has focus.
                this.txtWidth.Text = this.CurrentStamp.Width.ToString(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49826));
                this.txtHeight.Text = this.CurrentStamp.Height.ToString(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49826));
                // Width-to-height ratio used by the two size boxes to keep the aspect. For
                // example, 40 by 20 gives 2, so typing a width of 30 sets the height to 15.
                this.oldRatio = this.CurrentStamp.Width / this.CurrentStamp.Height;
                int position = index + 1;
                // Position label such as "2" + separator + "5", 1-based for display.
                string label = position + e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(31546) + this.List_Stamp.Count.ToString();
                this.labSealNum.Text = label;
                // The name label sizes itself to its text, so it is centred again after each new
                // name.
                this.UpdateLableVersion();
            } catch (System.Exception ex) {
                SystemLogger.Log(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49836), ex);
            }
        }
        /// <summary>
        /// Turns the shown seal a quarter turn. A key equal to the left handler's string takes the
        /// 90-degree branch, and any other key takes the 270-degree branch. Because each call
        /// decodes the bytes saved by the one before it, turns add up in the stored image.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void RotateStamp(string szClockType) {
            // A fresh copy is decoded from the stored bytes. It is rotated alongside the preview
            // so the stored image and the preview stay in step.
            System.Drawing.Image image = null;
            int degree = 0;
            try {
                // A null CurrentStamp fails here, and the error is logged without touching the
                // preview.
                image = ImageUtil.byteArrayToImage(this.CurrentStamp.ImageBinary);
                if (szClockType.Equals(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43174))) {
                    // The preview image is turned in place. PictureBox does not notice in-place
                    // changes, hence the Refresh call at the end.
                    this.sealIMG.Image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    image.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    degree = 90;
                } else {
                    this.sealIMG.Image.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    image.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    degree = 270;
                }
                // A quarter turn swaps the seal's width and height, so a 40 by 20 seal becomes 20
                // by 40.
                float width = this.CurrentStamp.Width;
                float height = this.CurrentStamp.Height;
                this.CurrentStamp.Width = height;
                this.CurrentStamp.Height = width;
                this.txtWidth.Text = this.CurrentStamp.Width.ToString(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49826));
                this.txtHeight.Text = this.CurrentStamp.Height.ToString(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49826));
                this.oldRatio = this.CurrentStamp.Width / this.CurrentStamp.Height;
                // Transparency is applied to the rotated copy before it is saved back, unless the
                // stored bytes already carry that alpha (StampReader records it in Alpha).
                if (AppPreferences.Instance.UseAlphaStamp && this.CurrentStamp.Alpha != AppPreferences.Instance.AlphaStamp) {
                    float alphaStamp = AppPreferences.Instance.AlphaStamp;
                    image = ImageUtil.TransparentImage(image, alphaStamp);
                    this.CurrentStamp.Alpha = alphaStamp;
                }
                // The saved bytes now hold the turned image, so a later placement uses the rotated
                // seal.
                this.CurrentStamp.ImageBinary = ImageUtil.ImageToBytes(image);
                // Records only the last turn direction (90 or 270), not a running total.
                this.CurrentStamp.RotaDegree = degree;
                this.sealIMG.Refresh();
            } catch (System.Exception ex) {
                SystemLogger.Log(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49870), ex);
            } finally {
                // Only the working copy is disposed. The preview image stays owned by the picture
                // box.
                if (image != null) {
                    image.Dispose();
                    image = null;
                }
            }
        }
        /// <summary>
        /// Highlights the chosen mode button in white, greys the other two with WhiteSmoke, then
        /// applies that mode's panel layout. Errors, such as a null button, are swallowed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetSignMode_BG(Button btn) {
            try {
                this.btnSignOnce.BackColor = System.Drawing.Color.WhiteSmoke;
                this.btnPagedSeal.BackColor = System.Drawing.Color.WhiteSmoke;
                this.btnManyVolumeSign.BackColor = System.Drawing.Color.WhiteSmoke;
                btn.BackColor = System.Drawing.Color.White;
                this.ShowTab(btn.Name);
            } catch {
            }
        }
        /// <summary>
        /// Positions the option panels for a mode. ButtonName is compared with the looked-up
        /// strings that InitializeComponent assigns as the Name of the three mode buttons. An
        /// unknown or null name leaves the panels where they are but still moves the button panel.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowTab(string ButtonName) {
            try {
                // Left edge and top of the right-hand option column. The panels are stacked below
                // this top at fixed offsets that depend on the mode.
                int left = 430;
                int top = 100;
                if (ButtonName != null) {
                    if (ButtonName == e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49898)) {
                        this.tabonStampNumPage.Visible = false;
                        this.tabonSpliteVolume.Visible = false;
                        // Single-seal mode has no option tab, so the rotate panel sits 110 pixels
                        // below the size panel.
                        this.panelSize.Location = new System.Drawing.Point(left, top);
                        this.panelRotate.Location = new System.Drawing.Point(left, top + 110);
                    } else if (ButtonName == e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49920)) {
                        this.tabonStampNumPage.Visible = true;
                        this.tabonSpliteVolume.Visible = false;
                        this.panelSize.Location = new System.Drawing.Point(left, top);
                        // Page-seal mode: rotate panel at 170 and page-count tab at 250 from the
                        // form top.
                        this.panelRotate.Location = new System.Drawing.Point(left, top + 70);
                        this.tabonStampNumPage.Location = new System.Drawing.Point(left, top + 150);
                    } else if (ButtonName == e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49946)) {
                        this.tabonStampNumPage.Visible = false;
                        this.tabonSpliteVolume.Visible = true;
                        this.panelSize.Location = new System.Drawing.Point(left, top);
                        // Many-page mode uses the same offsets, with the page-range tab in the
                        // third slot.
                        this.panelRotate.Location = new System.Drawing.Point(left, top + 70);
                        this.tabonSpliteVolume.Location = new System.Drawing.Point(left, top + 150);
                    }
                }
                // The button panel gets the same position in every mode.
                this.panelButtons.Location = new System.Drawing.Point(482, 370);
            } catch (System.Exception ex) {
                SystemLogger.Log(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49972), ex);
            }
        }
        /// <summary>
        /// Checks the options for the mode in UserInfo.SignMode and stores the results on
        /// PDFSigner. It returns true in single-sign mode without any check. User errors come back
        /// as a message box and false, and other errors are logged and give false.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool ValidStamp() {
            try {
                // Page count used as the upper bound for every requested page.
                int lastPage = PdfViewControl.Instance.Current_PageCount;
                if (UserInfo.SignMode == UserInfo.SignModeEnum.SignPageSeal) {
                    // A missing selection or non-numeric item throws a general exception here,
                    // which is logged, and the method returns false.
                    string shareCount = this.cbShareSealNum.SelectedItem.ToString();
                    int pagesPerSeal = System.Convert.ToInt32(shareCount);
                    // Page-seal mode needs at least two pages to spread one seal across. The
                    // chosen count is stored statically on PDFSigner.
                    if (pagesPerSeal < 2) {
                        throw new LocalException(-1, e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49992));
                    }
                    PDFSigner.PAGES_OF_A_STAMP = pagesPerSeal;
                } else if (UserInfo.SignMode == UserInfo.SignModeEnum.SignMany) {
                    List<int> list = new List<int>();
                    // All pages: a 3-page document gives [1, 2, 3]. A document with no pages gives
                    // an empty list, which is rejected below.
                    if (this.rbAllPage.Checked) {
                        int pageCount = PdfViewControl.Instance.Current_PageCount;
                        for (int i = 1; i <= pageCount; i = i + 1) {
                            list.Add(i);
                        }
                    } else if (this.rbSpecifiedPage.Checked) {
                        int begin;
                        int end;
                        // Both numbers must parse. Blank or non-numeric text rejects the range
                        // with the same message as an empty list.
                        bool beginParsed = int.TryParse(this.txt_begin.Text, out begin);
                        bool endParsed = int.TryParse(this.txt_end.Text, out end);
                        if (!beginParsed || !endParsed) {
                            throw new LocalException(-1, e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50016));
                        }
                        // If begin is greater than end, the list stays empty and is rejected below
                        // as a bad range.
                        for (int j = begin; j <= end; j = j + 1) {
                            list.Add(j);
                        }
                    } else if (this.rbSplitedVolume.Checked) {
                        string spec = this.txt_spec.Text;
                        // One of two leading marker characters is stripped before the page numbers
                        // are parsed. btnSign_Click reads the same marker to decide which action
                        // to run.
                        if (spec.StartsWith(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50036)) || spec.StartsWith(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50042))) {
                            spec = spec.Substring(1);
                        }
                        // The parsed page numbers replace the list. An empty result is rejected
                        // just below.
                        list = StringUtil.GetNumFromString(spec);
                    }
                    if (list.Count == 0) {
                        throw new LocalException(-1, e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50016));
                    }
                    // Receives the pages that pass the range check.
                    List<int> list2 = new List<int>();
                    int k = 0;
                    while (k < list.Count) {
                        int page = list[k];
                        // Every page must be within 1..page count. A single bad entry rejects the
                        // whole list, and no partial list is stored.
                        if (page <= lastPage && page > 0) {
                            list2.Add(page);
                        } else {
                            // For example, in a 10-page document, [3, 12] passes 3 and then throws
                            // at 12.
                            throw new LocalException(-1, e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50048));
                        }
                        k = k + 1;
                    }
                    // The validated page list is stored statically on PDFSigner, where the
                    // placement and removal methods read it.
                    PDFSigner.listPage = list2;
                }
                return true;
            } catch (LocalException ex) {
                // The exception's Issue text is all the user sees. It is not logged.
                string issue = ex.Error.Issue;
                MessageBox.Show(issue);
                return false;
            } catch (Exception ex2) {
                SystemLogger.Log(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50072), ex2);
                return false;
            }
        }
        /// <summary>
        /// Copies the two box values into the seal. Both are parsed before either is assigned, so
        /// bad text in either box leaves both sides unchanged, and the error is swallowed.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ModifySize(OBVAVANStamp stamp) {
            try {
                float width = float.Parse(this.txtWidth.Text);
                float height = float.Parse(this.txtHeight.Text);
                stamp.Width = width;
                stamp.Height = height;
            } catch {
            }
        }
        /// <summary>
        /// Despite its name, this moves the seal name label, not the version label.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void UpdateLableVersion() {
            int panelWidth = this.panel16.Size.Width;
            int labelWidth = this.labSealName.Size.Width;
            // Centres the name label in its panel. For a 342-pixel panel and a 105-pixel label, x
            // = (342 - 105) / 2 = 118.
            int x = (panelWidth - labelWidth) / 2;
            int y = this.labSealName.Location.Y;
            this.labSealName.Location = new System.Drawing.Point(x, y);
        }
        /// <summary>
        /// Shows the no-seal dialog with this form as owner. It blocks until that dialog closes.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ShowNoStamp(string StampType) {
            this.noStampControl.SetText(StampType);
            this.noStampControl.ShowDialog(this);
        }
        /// <summary>
        /// Hooked to the form's Load event and does nothing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SignStampForm_Load(object sender, System.EventArgs e) {
        }
        /// <summary>
        /// Adds one centred copy of the current seal to every page in PDFSigner.listPage. It relies
        /// on ValidStamp having just stored that list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CurrentStamp_In_Every1Page() {
            try {
                foreach (int pageNum in PDFSigner.listPage) {
                    // Page numbers are 1-based, and BookView is indexed from 0.
                    PageView pageView = BookView.Instance[pageNum - 1];
                    if (pageView != null) {
                        // Millimetres to PDF points at 72 per inch. For example, 40 mm * 72 / 25.4
                        // ≈ 113.4 pt.
                        float pageWidth = (float)(this.CurrentStamp.Width * 72f / 25.4);
                        float pageHeight = (float)(this.CurrentStamp.Height * 72f / 25.4);
                        // Each seal is centred on its page and gets its own Guid.
                        StampPDU stampPDU = new StampPDU(pageView.PDU.PageWidth / 2f, pageView.PDU.PageHeight / 2f, pageWidth, pageHeight, pageView.PDU);
                        stampPDU.Guid = Guid.NewGuid().ToString();
                        // The stored bytes include any rotation saved by RotateStamp.
                        stampPDU.ImageBinary = this.CurrentStamp.ImageBinary;
                        stampPDU.VersionType = this.CurrentStamp.VersionType;
                        stampPDU.StampID = this.CurrentStamp.ID;
                        // Each seal goes both into the document's seal list and onto its page
                        // view.
                        BookContainer.DocumentPDU.ListStampPDU.Add(stampPDU);
                        pageView.AddStampBox(stampPDU);
                    }
                }
                // The first added seal becomes the document's current one. If no listed page had a
                // view, the list is empty, and this indexing throws and is logged.
                BookContainer.DocumentPDU.StampPDU = BookContainer.DocumentPDU.ListStampPDU[0];
                UserInfo.CurrentStamp = this.CurrentStamp;
            } catch (Exception ex) {
                SystemLogger.Log(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50100), ex);
            }
        }
        /// <summary>
        /// Removes seal boxes from each listed page using a fixed key string, then empties the
        /// document's seal list. Errors are logged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SpecifiedPage_Remove() {
            PageView pageView;
            try {
                foreach (int pageNum in PDFSigner.listPage) {
                    pageView = BookView.Instance[pageNum - 1];
                    if (pageView != null) {
                        pageView.RemoveStampBox(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50126));
                    }
                }
                // Clears every placed seal in the document, not only those on the listed pages.
                BookContainer.DocumentPDU.ListStampPDU.Clear();
            } catch (Exception ex) {
                SystemLogger.Log(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50146), ex);
            }
        }
        /// <summary>
        /// Places the current seal once, through PdfViewControl, using the token for the user's
        /// certificate.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OneStampIn1Page() {
            try {
                X509Certificate2 cert;
                // For one seal source, the certificate is looked up per seal and made the user's
                // certificate before the null check.
                if (this.CurrentStamp.Source == e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(6734)) {
                    // The looked-up certificate replaces the user's certificate before the null
                    // check below.
                    cert = BrimeTor.Token.StampReader.GetSealCertByID(this.CurrentStamp.ID);
                    UserInfo.SetUserCert(cert);
                }
                if (UserInfo.cert == null) {
                    throw new LocalException(-2001, e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(17384));
                }
                // Token details for the certificate are stored statically on PdfViewControl and
                // passed to the placement call.
                TokenInfo tokenInfo = BrimeTor.Token.StampReader.GetTokenInfo(UserInfo.cert);
                PdfViewControl.CurrentTokenInfo = tokenInfo;
                // The size is reduced before placing so that the seal fits the current page width.
                this.SetCurrentStampSize(this.CurrentStamp);
                PdfViewControl.Instance.AppendStamp(tokenInfo, this.CurrentStamp);
                UserInfo.CurrentStamp = this.CurrentStamp;
                // The dialog closes only after a successful placement. On error it stays open so
                // the user can retry.
                base.Close();
                BookContainer.Instance.Focus();
            } catch (LocalException ex) {
                ExceptionBox.Show(ErrorLevel.WARNING, ex);
            } catch {
                string issue = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(40938);
                string reason = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(40960);
                ExceptionBox.Show(ErrorLevel.WARNING, new LocalException(1001, issue, reason, reason));
            }
        }
        /// <summary>
        /// Handles Sign in three steps. It needs an open file, then passing validation, which also
        /// stores the page settings, and only then places or removes seals.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnSign_Click(object sender, System.EventArgs e) {
            // Nothing can be signed until a file is open.
            if (string.IsNullOrEmpty(PdfViewControl.Instance.M_OriginalFileName)) {
                MessageBox.Show(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(30348));
                return;
            }
            if (!this.ValidStamp()) {
                return;
            }
            // In the split-volume option the dialog always closes, whichever of the three actions
            // ran and whether or not it succeeded.
            if (this.rbSplitedVolume.Checked) {
                // These are the same two marker strings that ValidStamp strips before parsing
                // pages.
                if (this.txt_spec.Text.StartsWith(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50036))) {
                    this.CurrentStamp_In_Every1Page();
                } else if (this.txt_spec.Text.StartsWith(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50042))) {
                    this.SpecifiedPage_Remove();
                } else {
                    // With no marker, a single seal is placed. OneStampIn1Page also closes the
                    // form on success.
                    this.OneStampIn1Page();
                }
                base.Close();
                BookContainer.Instance.Focus();
                return;
            }
            // Every other mode places a single seal.
            this.OneStampIn1Page();
        }
        /// <summary>
        /// Shrinks the seal in place so it is no wider than the current page view at the current
        /// zoom. A seal that already fits, or a page with no view, is left unchanged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SetCurrentStampSize(OBVAVANStamp stamp) {
            // Current_PageNum is used here as a 1-based number, hence the minus one below.
            int pageNum = PdfViewControl.Instance.Current_PageNum;
            PageView pageView = BookView.Instance[pageNum - 1];
            if (pageView == null) {
                return;
            }
            float current_ZoomLevel = PdfViewControl.Instance.Current_ZoomLevel;
            // Page view width in pixels plus 0.1. The seal is shrunk only when its zoomed width
            // reaches or exceeds this.
            float pageWidth = pageView.Size.Width + 0.1f;
            // Seal width in points times zoom, compared in screen units with the page view.
            float stampWidth = (float)(stamp.Width * 72f / 25.4 * current_ZoomLevel);
            if (pageWidth <= stampWidth) {
                // Both sides are scaled by the same factor, so the aspect is kept. For example,
                // page 600 and seal 680 give 0.882.
                float scale = pageWidth / stampWidth;
                stamp.Width *= scale;
                stamp.Height *= scale;
            }
        }
        /// <summary>
        /// Cancel closes the form without placing anything. Size and rotation changes already made
        /// to CurrentStamp stay on that object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void button3_Click(object sender, System.EventArgs e) {
            base.Close();
        }
        /// <summary>
        /// Prev steps back one seal. At the first seal, ShowCurrentStamp clamps the index back to
        /// 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void linkLabel1_LinkClicked(object sender, System.EventArgs e) {
            this.CurrentStampIndex--;
            this.ShowCurrentStamp(ref this.CurrentStampIndex);
        }
        /// <summary>
        /// Next steps forward one seal. With 3 seals and index 2, the index becomes 3 and is
        /// clamped back to 2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void linkLabel2_LinkClicked(object sender, System.EventArgs e) {
            this.CurrentStampIndex++;
            this.ShowCurrentStamp(ref this.CurrentStampIndex);
        }
        /// <summary>
        /// Right rotation passes a key different from the left handler's, so RotateStamp takes its
        /// 270-degree branch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Roreative_Right_Click(object sender, EventArgs e) {
            this.RotateStamp(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50172));
        }
        /// <summary>
        /// Left rotation passes the key that RotateStamp matches for its 90-degree branch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Roreative_Left_Click(object sender, System.EventArgs e) {
            this.RotateStamp(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43174));
        }
        /// <summary>
        /// Wired to the single-seal button. Its key reaches ChooseSignMode's default branch unless
        /// it equals one of the two keys checked there.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnAllPageSeal_Click(object sender, System.EventArgs e) {
            this.ChooseSignMode(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(3598));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnPagedSeal_Click(object sender, System.EventArgs e) {
            this.ChooseSignMode(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(5976));
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnManyVolumeSign_Click(object sender, System.EventArgs e) {
            this.ChooseSignMode(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(5952));
        }
        /// <summary>
        /// Stores the mode in the static UserInfo.SignMode, which ValidStamp reads at sign time,
        /// then highlights the button and lays out the panels. Any unmatched string selects
        /// single-sign mode.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ChooseSignMode(string mode) {
            if (mode.Equals(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(5976))) {
                UserInfo.SignMode = UserInfo.SignModeEnum.SignPageSeal;
                this.SetSignMode_BG(this.btnPagedSeal);
                return;
            }
            if (mode.Equals(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(5952))) {
                UserInfo.SignMode = UserInfo.SignModeEnum.SignMany;
                this.SetSignMode_BG(this.btnManyVolumeSign);
                return;
            }
            UserInfo.SignMode = UserInfo.SignModeEnum.SignOnce;
            this.SetSignMode_BG(this.btnSignOnce);
        }
        /// <summary>
        /// Keeps the aspect when the user types a width. Text that does not parse, such as an empty
        /// box mid-edit, is swallowed and leaves the height alone.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void txtWidth_TextChanged(object sender, System.EventArgs e) {
            try {
                float width = float.Parse(this.txtWidth.Text);
                float height = width / this.oldRatio;
                // Only the box the user is typing in pushes a value to the other one. Without this
                // check, the programmatic update would fire the other handler and the two would
                // keep rewriting each other.
                if (this.txtWidth.Focused) {
                    // The height text is set before ModifySize, which reads both boxes, so the
                    // seal gets the new pair.
                    this.txtHeight.Text = height.ToString(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49826));
                    // Writes both parsed box values into the current stamp.
                    this.ModifySize(this.CurrentStamp);
                }
            } catch {
            }
        }
        /// <summary>
        /// For example, with a ratio of 2, typing a height of 10 sets the width to 20.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void txtHeight_TextChanged(object sender, System.EventArgs e) {
            try {
                float height = float.Parse(this.txtHeight.Text);
                // The inverse of the width handler: width = height * ratio.
                float width = height * this.oldRatio;
                if (this.txtHeight.Focused) {
                    this.txtWidth.Text = width.ToString(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49826));
                    this.ModifySize(this.CurrentStamp);
                }
            } catch {
            }
        }
        /// <summary>
        /// Each radio handler acts only when its own button becomes checked. The button being
        /// unchecked is covered by the newly checked button's handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rbAllPage_CheckedChanged(object sender, System.EventArgs e) {
            if (this.rbAllPage.Checked) {
                // All pages needs no typed input, so all three text boxes are locked.
                this.txt_begin.ReadOnly = true;
                this.txt_end.ReadOnly = true;
                this.txt_spec.ReadOnly = true;
            }
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rbSpecifiedPage_CheckedChanged(object sender, System.EventArgs e) {
            if (this.rbSpecifiedPage.Checked) {
                // A begin-to-end range needs only the begin and end boxes.
                this.txt_begin.ReadOnly = false;
                this.txt_end.ReadOnly = false;
                this.txt_spec.ReadOnly = true;
            }
        }
        /// <summary>
        /// Unlike the other two radio handlers, this one also acts when its button is unchecked.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void rbSplitedVolume_CheckedChanged(object sender, System.EventArgs e) {
            if (this.rbSplitedVolume.Checked) {
                this.txt_begin.ReadOnly = true;
                this.txt_end.ReadOnly = true;
                this.txt_spec.ReadOnly = false;
                // Both branches reset the spec text, so leaving or entering this option discards
                // anything typed.
                this.txt_spec.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50184);
                return;
            }
            this.txt_spec.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50184);
        }
        /// <summary>
        /// The chosen count is read from the combo by ValidStamp at sign time, not here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void cbShareSealNum_SelectedIndexChanged(object sender, System.EventArgs e) {
            ComboBox comboBox = sender as ComboBox;
            comboBox.SelectedItem.ToString();
        }
        /// <summary>
        /// Restores the seal's default width and height and makes their ratio the new aspect for
        /// later edits.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnDefaultSize_Click(object sender, System.EventArgs e) {
            // The focused-box check in the TextChanged handlers means these assignments do not
            // rescale each other, so the stamp size and ratio are updated here directly.
            this.txtWidth.Text = this.CurrentStamp.DefaultWidth.ToString(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49826));
            this.txtHeight.Text = this.CurrentStamp.DefaultHeight.ToString(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49826));
            this.ModifySize(this.CurrentStamp);
            // For example, a default of 50 by 25 gives a ratio of 2.
            this.oldRatio = this.CurrentStamp.Width / this.CurrentStamp.Height;
        }
        /// <summary>
        /// Called from outside after construction to cut the dialog down to many-page signing, when
        /// the preference matches.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowManySealOnly() {
            try {
                // This reduced layout is applied only when the preference matches. Otherwise the
                // full dialog is left as is.
                if (!AppPreferences.Instance.UserButton.Equals(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(34734))) {
                    return;
                }
                this.panelSize.Visible = false;
                this.panelRotate.Visible = false;
                this.tabonStampNumPage.Visible = false;
                this.btnSignOnce.Visible = false;
                this.btnPagedSeal.Visible = false;
                this.tabonSpliteVolume.Visible = true;
                this.btnManyVolumeSign.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(41170);
                this.btnManyVolumeSign.Enabled = false;
                // Moves the disabled many-page button to the spot the paged button uses, since the
                // other two buttons are hidden.
                this.btnManyVolumeSign.Location = new System.Drawing.Point(542, 33);
                this.tabonSpliteVolume.Location = new System.Drawing.Point(430, 120);
                // Forces many-page mode, since the other mode buttons are hidden.
                UserInfo.SignMode = UserInfo.SignModeEnum.SignMany;
            } catch (System.Exception ex) {
                SystemLogger.Log(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50208), ex);
            }
        }
        /// <summary>
        /// Clicks on other non-client parts, such as the close button, still reach the base
        /// handler.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void WndProc(ref Message m) {
            // 161 is WM_NCLBUTTONDOWN and 2 is HTCAPTION. Dropping this message stops the dialog
            // from being dragged by its title bar.
            if (m.Msg == 161) {
                if (m.WParam.ToInt32() == 2) {
                    return;
                }
            }
            base.WndProc(ref m);
        }
        /// <summary>
        /// Draws a one-pixel light grey border on all four sides of the panel holding the preview
        /// and navigation buttons.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void panel1_Paint(object sender, PaintEventArgs e) {
            ControlPaint.DrawBorder(e.Graphics, this.panel1.ClientRectangle, System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid, System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid, System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid, System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid);
        }
        /// <summary>
        /// Wired to panel16 and draws its border, despite the handler's name.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void panel5_Paint(object sender, PaintEventArgs e) {
            ControlPaint.DrawBorder(e.Graphics, this.panel16.ClientRectangle, System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid, System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid, System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid, System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnRotationRight_Paint(object sender, PaintEventArgs e) {
            ControlPaint.DrawBorder(e.Graphics, this.btnRotationRight.ClientRectangle, System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid, System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid, System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid, System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid);
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnRotationLeft_Paint(object sender, PaintEventArgs e) {
            ControlPaint.DrawBorder(e.Graphics, this.btnRotationLeft.ClientRectangle, System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid, System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid, System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid, System.Drawing.Color.FromArgb(255, 211, 211, 211), 1, ButtonBorderStyle.Solid);
        }
        /// <summary>
        /// Reloads seals for a fixed type through StampReader and shows the first. With no try
        /// block here, failures reach the caller.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ReconnectLocalSealBarcode() {
            List_Stamp = BrimeTor.Token.StampReader.GetStamps(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49978), false);
            SetStampData(List_Stamp, e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49978));
        }
        /// <summary>
        /// Asks an HTTP service for the seals of the token whose PIN is held by TokenReader, then
        /// rebuilds the seal list from the reply. Any failure is logged.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void btnRefreshBarCodeSeal() {
            try {
                string action = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(23934);
                string pIN = BrimeTor.Token.TokenReader.PIN;
                string str = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(23860);
                var postdata = new {
                    Action = action,
                    PIN = pIN
                };
                string json = JsonHelper.SerializeObject(postdata);
                // The request body is JSON, then UTF-8, then Base64, and the result is appended to
                // a fixed prefix.
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(json);
                json = System.Convert.ToBase64String(bytes);
                string postvalue = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(7196) + json;
                // The reply text is deserialised into the shape of the template below.
                string http = HttpClient.GetHttp(str, postvalue, e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(7286));
                List<StampData> list = new List<StampData>();
                // A template for the anonymous type the reply is deserialised into. Its values are
                // only defaults.
                var example = new {
                    Code = 0,
                    Message = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50244),
                    Data = "",
                    StampList = list
                };
                example = JsonHelper.DeserializeAnonymousType(http, example);
                list = example.StampList;
                X509Certificate2 cert = UserInfo.cert;
                // The existing list is emptied in place before refilling. If the request above
                // failed, it is never reached, and the old seals stay.
                List_Stamp.Clear();
                for (int i = 0; i < list.Count; i = i + 1) {
                    StampData stampData = list[i];
                    System.Drawing.Image image = ImageUtil.byteArrayToImage(stampData.ImageBinary);
                    // Server sizes are in points and are turned back to millimetres. For example,
                    // 113.4 * 25.4 / 72 ≈ 40 mm.
                    float width = (float)(stampData.Width / 72f * 25.4);
                    float height = (float)(stampData.Height / 72f * 25.4);
                    // Each seal takes its validity dates from the current user certificate, not
                    // from the server data.
                    OBVAVANStamp obvaVanStamp = new OBVAVANStamp(stampData.StampID, stampData.StampName, width, height, stampData.ImageBinary, cert.NotBefore, cert.NotAfter);
                    List_Stamp.Add(obvaVanStamp);
                }
                // Shows the first rebuilt seal. If the reply held no seals, ShowCurrentStamp
                // returns early and the previous seal stays displayed.
                SetStampData(List_Stamp, e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49978));
            } catch (System.Exception ex) {
                SystemLogger.Log(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50262), ex);
            }
        }
        /// <summary>
        /// Disposes the designer container, and with it the tray icon and tooltip, before the base
        /// form.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing) {
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout: creates the controls, sets their sizes and positions, and wires the
        /// event handlers. The Name values given to the three mode buttons are the keys ShowTab
        /// compares, and SetUp and ShowTab later move the panels placed here.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager res = new ComponentResourceManager(typeof(MyStampForm));
            this.panel16 = new System.Windows.Forms.Panel();
            this.labSealName = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labSealNum = new System.Windows.Forms.Label();
            this.sealIMG = new System.Windows.Forms.PictureBox();
            this.buttonNext = new System.Windows.Forms.Button();
            this.buttonPrev = new System.Windows.Forms.Button();
            this.btnSignOnce = new System.Windows.Forms.Button();
            this.btnPagedSeal = new System.Windows.Forms.Button();
            this.btnManyVolumeSign = new System.Windows.Forms.Button();
            this.labSplitLine = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtWidth = new System.Windows.Forms.TextBox();
            this.txtHeight = new System.Windows.Forms.TextBox();
            this.notifyicon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.btnRotationRight = new System.Windows.Forms.Button();
            this.btnRotationLeft = new System.Windows.Forms.Button();
            this.btnSign = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.labWidthHint = new System.Windows.Forms.Label();
            this.labHeightHint = new System.Windows.Forms.Label();
            this.panelSize = new System.Windows.Forms.Panel();
            this.btnDefaultSize = new System.Windows.Forms.Button();
            this.panelRotate = new System.Windows.Forms.Panel();
            this.tabonSpliteVolume = new System.Windows.Forms.Panel();
            this.rbSplitedVolume = new System.Windows.Forms.RadioButton();
            this.rbSpecifiedPage = new System.Windows.Forms.RadioButton();
            this.rbAllPage = new System.Windows.Forms.RadioButton();
            this.txt_spec = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txt_end = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txt_begin = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tabonStampNumPage = new System.Windows.Forms.Panel();
            this.cbShareSealNum = new System.Windows.Forms.ComboBox();
            this.labVersion = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.panel16.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sealIMG)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            this.panelSize.SuspendLayout();
            this.panelRotate.SuspendLayout();
            this.tabonSpliteVolume.SuspendLayout();
            this.tabonStampNumPage.SuspendLayout();
            this.panelButtons.SuspendLayout();
            this.SuspendLayout();
            this.panel16.BackColor = System.Drawing.Color.White;
            this.panel16.Controls.Add(this.labSealName);
            this.panel16.ForeColor = System.Drawing.SystemColors.AppWorkspace;
            this.panel16.Location = new System.Drawing.Point(32, 32);
            this.panel16.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(35550);
            this.panel16.Size = new System.Drawing.Size(342, 44);
            this.panel16.TabIndex = 4;
            this.panel16.Paint += new System.Windows.Forms.PaintEventHandler(this.panel5_Paint);
            this.labSealName.AutoSize = true;
            this.labSealName.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.labSealName.ForeColor = System.Drawing.Color.Black;
            this.labSealName.Location = new System.Drawing.Point(116, 6);
            this.labSealName.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50290);
            this.labSealName.Size = new System.Drawing.Size(105, 27);
            this.labSealName.TabIndex = 0;
            this.labSealName.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50320);
            this.labSealName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labSealName.UseCompatibleTextRendering = true;
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.labSealNum);
            this.panel1.Controls.Add(this.sealIMG);
            this.panel1.Controls.Add(this.buttonNext);
            this.panel1.Controls.Add(this.buttonPrev);
            this.panel1.ForeColor = System.Drawing.SystemColors.ButtonFace;
            this.panel1.Location = new System.Drawing.Point(32, 72);
            this.panel1.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(35592);
            this.panel1.Size = new System.Drawing.Size(342, 338);
            this.panel1.TabIndex = 5;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            this.labSealNum.AutoSize = true;
            this.labSealNum.BackColor = System.Drawing.Color.White;
            this.labSealNum.ForeColor = System.Drawing.Color.Black;
            this.labSealNum.Location = new System.Drawing.Point(147, 273);
            this.labSealNum.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50336);
            this.labSealNum.Size = new System.Drawing.Size(42, 25);
            this.labSealNum.TabIndex = 15;
            this.labSealNum.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50366);
            this.sealIMG.Location = new System.Drawing.Point(70, 49);
            this.sealIMG.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(33882);
            this.sealIMG.Size = new System.Drawing.Size(200, 200);
            this.sealIMG.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.sealIMG.TabIndex = 14;
            this.sealIMG.TabStop = false;
            this.buttonNext.BackColor = System.Drawing.Color.White;
            this.buttonNext.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonNext.Image = ((System.Drawing.Image)(res.GetObject(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(36150))));
            this.buttonNext.Location = new System.Drawing.Point(302, 132);
            this.buttonNext.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(36180);
            this.buttonNext.Size = new System.Drawing.Size(22, 22);
            this.buttonNext.TabIndex = 11;
            this.buttonNext.UseVisualStyleBackColor = false;
            this.buttonNext.Click += new System.EventHandler(this.linkLabel2_LinkClicked);
            this.buttonPrev.BackColor = System.Drawing.Color.White;
            this.buttonPrev.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.buttonPrev.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonPrev.Image = ((System.Drawing.Image)(res.GetObject(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(36212))));
            this.buttonPrev.Location = new System.Drawing.Point(18, 132);
            this.buttonPrev.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(36240);
            this.buttonPrev.Size = new System.Drawing.Size(22, 22);
            this.buttonPrev.TabIndex = 12;
            this.buttonPrev.UseVisualStyleBackColor = false;
            this.buttonPrev.Click += new System.EventHandler(this.linkLabel1_LinkClicked);
            this.btnSignOnce.BackColor = System.Drawing.Color.White;
            this.btnSignOnce.FlatAppearance.BorderColor = System.Drawing.Color.LightGray;
            this.btnSignOnce.FlatAppearance.BorderSize = 0;
            this.btnSignOnce.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSignOnce.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.btnSignOnce.ForeColor = System.Drawing.Color.FromArgb(81, 81, 81);
            this.btnSignOnce.Image = ((System.Drawing.Image)(res.GetObject(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50376))));
            this.btnSignOnce.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnSignOnce.Location = new System.Drawing.Point(437, 33);
            this.btnSignOnce.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49898);
            this.btnSignOnce.Size = new System.Drawing.Size(105, 39);
            this.btnSignOnce.TabIndex = 6;
            this.btnSignOnce.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50410);
            this.btnSignOnce.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnSignOnce.UseVisualStyleBackColor = false;
            this.btnSignOnce.Click += new System.EventHandler(this.btnAllPageSeal_Click);
            this.btnPagedSeal.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnPagedSeal.FlatAppearance.BorderSize = 0;
            this.btnPagedSeal.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPagedSeal.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.btnPagedSeal.ForeColor = System.Drawing.Color.FromArgb(81, 81, 81);
            this.btnPagedSeal.Image = ((System.Drawing.Image)(res.GetObject(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50422))));
            this.btnPagedSeal.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnPagedSeal.Location = new System.Drawing.Point(542, 33);
            this.btnPagedSeal.Margin = new System.Windows.Forms.Padding(0);
            this.btnPagedSeal.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49920);
            this.btnPagedSeal.Size = new System.Drawing.Size(105, 39);
            this.btnPagedSeal.TabIndex = 7;
            this.btnPagedSeal.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50460);
            this.btnPagedSeal.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnPagedSeal.UseVisualStyleBackColor = false;
            this.btnPagedSeal.Click += new System.EventHandler(this.btnPagedSeal_Click);
            this.btnManyVolumeSign.BackColor = System.Drawing.Color.WhiteSmoke;
            this.btnManyVolumeSign.FlatAppearance.BorderSize = 0;
            this.btnManyVolumeSign.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnManyVolumeSign.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.btnManyVolumeSign.ForeColor = System.Drawing.Color.FromArgb(81, 81, 81);
            this.btnManyVolumeSign.Image = ((System.Drawing.Image)(res.GetObject(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50474))));
            this.btnManyVolumeSign.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnManyVolumeSign.Location = new System.Drawing.Point(647, 33);
            this.btnManyVolumeSign.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49946);
            this.btnManyVolumeSign.Size = new System.Drawing.Size(105, 39);
            this.btnManyVolumeSign.TabIndex = 8;
            this.btnManyVolumeSign.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50512);
            this.btnManyVolumeSign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnManyVolumeSign.UseVisualStyleBackColor = false;
            this.btnManyVolumeSign.Click += new System.EventHandler(this.btnManyVolumeSign_Click);
            this.labSplitLine.BackColor = System.Drawing.Color.LightGray;
            this.labSplitLine.Location = new System.Drawing.Point(415, 71);
            this.labSplitLine.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(30744);
            this.labSplitLine.Size = new System.Drawing.Size(355, 1);
            this.labSplitLine.TabIndex = 9;
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.label2.ForeColor = System.Drawing.Color.FromArgb(136, 136, 136);
            this.label2.Location = new System.Drawing.Point(5, 13);
            this.label2.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(39872);
            this.label2.Size = new System.Drawing.Size(74, 21);
            this.label2.TabIndex = 12;
            this.label2.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50524);
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.label1.ForeColor = System.Drawing.Color.FromArgb(136, 136, 136);
            this.label1.Location = new System.Drawing.Point(4, 15);
            this.label1.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(39888);
            this.label1.Size = new System.Drawing.Size(74, 21);
            this.label1.TabIndex = 13;
            this.label1.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(42494);
            this.txtWidth.Location = new System.Drawing.Point(92, 6);
            this.txtWidth.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50536);
            this.txtWidth.Size = new System.Drawing.Size(85, 33);
            this.txtWidth.TabIndex = 15;
            this.txtWidth.TextChanged += new System.EventHandler(this.txtWidth_TextChanged);
            this.txtHeight.BackColor = System.Drawing.Color.White;
            this.txtHeight.Location = new System.Drawing.Point(214, 6);
            this.txtHeight.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50558);
            this.txtHeight.Size = new System.Drawing.Size(85, 33);
            this.txtHeight.TabIndex = 16;
            this.txtHeight.TextChanged += new System.EventHandler(this.txtHeight_TextChanged);
            this.notifyicon1.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50582);
            this.notifyicon1.Visible = true;
            this.pictureBox9.Image = ((System.Drawing.Image)(res.GetObject(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(42012))));
            this.pictureBox9.Location = new System.Drawing.Point(185, 18);
            this.pictureBox9.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(42050);
            this.pictureBox9.Size = new System.Drawing.Size(18, 10);
            this.pictureBox9.TabIndex = 17;
            this.pictureBox9.TabStop = false;
            this.btnRotationRight.BackColor = System.Drawing.Color.White;
            this.btnRotationRight.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRotationRight.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.btnRotationRight.ForeColor = System.Drawing.Color.FromArgb(81, 81, 81);
            this.btnRotationRight.Image = ((System.Drawing.Image)(res.GetObject(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50608))));
            this.btnRotationRight.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRotationRight.Location = new System.Drawing.Point(92, 9);
            this.btnRotationRight.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50644);
            this.btnRotationRight.Size = new System.Drawing.Size(85, 35);
            this.btnRotationRight.TabIndex = 18;
            this.btnRotationRight.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50668);
            this.btnRotationRight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRotationRight.UseVisualStyleBackColor = false;
            this.btnRotationRight.Click += new System.EventHandler(this.Roreative_Right_Click);
            this.btnRotationRight.Paint += new System.Windows.Forms.PaintEventHandler(this.btnRotationRight_Paint);
            this.btnRotationLeft.BackColor = System.Drawing.Color.White;
            this.btnRotationLeft.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRotationLeft.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.btnRotationLeft.ForeColor = System.Drawing.Color.FromArgb(81, 81, 81);
            this.btnRotationLeft.Image = ((System.Drawing.Image)(res.GetObject(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50678))));
            this.btnRotationLeft.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnRotationLeft.Location = new System.Drawing.Point(214, 9);
            this.btnRotationLeft.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50716);
            this.btnRotationLeft.Size = new System.Drawing.Size(85, 35);
            this.btnRotationLeft.TabIndex = 19;
            this.btnRotationLeft.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50742);
            this.btnRotationLeft.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.btnRotationLeft.UseVisualStyleBackColor = false;
            this.btnRotationLeft.Click += new System.EventHandler(this.Roreative_Left_Click);
            this.btnRotationLeft.Paint += new System.Windows.Forms.PaintEventHandler(this.btnRotationLeft_Paint);
            this.btnSign.BackColor = System.Drawing.Color.OrangeRed;
            this.btnSign.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSign.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.btnSign.ForeColor = System.Drawing.Color.White;
            this.btnSign.Location = new System.Drawing.Point(12, 7);
            this.btnSign.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49498);
            this.btnSign.Size = new System.Drawing.Size(90, 35);
            this.btnSign.TabIndex = 22;
            this.btnSign.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(40572);
            this.btnSign.UseVisualStyleBackColor = false;
            this.btnSign.Click += new System.EventHandler(this.btnSign_Click);
            this.btnCancel.BackColor = System.Drawing.Color.White;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 11.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.btnCancel.ForeColor = System.Drawing.Color.Gray;
            this.btnCancel.Location = new System.Drawing.Point(161, 8);
            this.btnCancel.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49512);
            this.btnCancel.Size = new System.Drawing.Size(88, 33);
            this.btnCancel.TabIndex = 23;
            this.btnCancel.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(49534);
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.button3_Click);
            this.labWidthHint.AutoSize = true;
            this.labWidthHint.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.labWidthHint.ForeColor = System.Drawing.Color.FromArgb(136, 136, 136);
            this.labWidthHint.Location = new System.Drawing.Point(103, 42);
            this.labWidthHint.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(33852);
            this.labWidthHint.Size = new System.Drawing.Size(59, 20);
            this.labWidthHint.TabIndex = 25;
            this.labWidthHint.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50752);
            this.labHeightHint.AutoSize = true;
            this.labHeightHint.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.labHeightHint.ForeColor = System.Drawing.Color.FromArgb(136, 136, 136);
            this.labHeightHint.Location = new System.Drawing.Point(221, 42);
            this.labHeightHint.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(42478);
            this.labHeightHint.Size = new System.Drawing.Size(59, 20);
            this.labHeightHint.TabIndex = 26;
            this.labHeightHint.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50766);
            this.panelSize.Controls.Add(this.btnDefaultSize);
            this.panelSize.Controls.Add(this.txtWidth);
            this.panelSize.Controls.Add(this.labHeightHint);
            this.panelSize.Controls.Add(this.label2);
            this.panelSize.Controls.Add(this.labWidthHint);
            this.panelSize.Controls.Add(this.txtHeight);
            this.panelSize.Controls.Add(this.pictureBox9);
            this.panelSize.Location = new System.Drawing.Point(422, 78);
            this.panelSize.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50780);
            this.panelSize.Size = new System.Drawing.Size(333, 64);
            this.panelSize.TabIndex = 27;
            this.btnDefaultSize.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.btnDefaultSize.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.btnDefaultSize.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnDefaultSize.FlatAppearance.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.btnDefaultSize.FlatAppearance.BorderSize = 0;
            this.btnDefaultSize.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Gainsboro;
            this.btnDefaultSize.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Gainsboro;
            this.btnDefaultSize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDefaultSize.Image = ((System.Drawing.Image)(res.GetObject(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50802))));
            this.btnDefaultSize.Location = new System.Drawing.Point(300, 8);
            this.btnDefaultSize.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50842);
            this.btnDefaultSize.Size = new System.Drawing.Size(30, 30);
            this.btnDefaultSize.TabIndex = 31;
            this.btnDefaultSize.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.toolTip1.SetToolTip(this.btnDefaultSize, e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50870));
            this.btnDefaultSize.UseVisualStyleBackColor = true;
            this.btnDefaultSize.Click += new System.EventHandler(this.btnDefaultSize_Click);
            this.panelRotate.Controls.Add(this.btnRotationRight);
            this.panelRotate.Controls.Add(this.label1);
            this.panelRotate.Controls.Add(this.btnRotationLeft);
            this.panelRotate.Location = new System.Drawing.Point(422, 149);
            this.panelRotate.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(30722);
            this.panelRotate.Size = new System.Drawing.Size(333, 55);
            this.panelRotate.TabIndex = 28;
            this.tabonSpliteVolume.Controls.Add(this.rbSplitedVolume);
            this.tabonSpliteVolume.Controls.Add(this.rbSpecifiedPage);
            this.tabonSpliteVolume.Controls.Add(this.rbAllPage);
            this.tabonSpliteVolume.Controls.Add(this.txt_spec);
            this.tabonSpliteVolume.Controls.Add(this.label3);
            this.tabonSpliteVolume.Controls.Add(this.txt_end);
            this.tabonSpliteVolume.Controls.Add(this.label4);
            this.tabonSpliteVolume.Controls.Add(this.txt_begin);
            this.tabonSpliteVolume.Controls.Add(this.label5);
            this.tabonSpliteVolume.Location = new System.Drawing.Point(422, 210);
            this.tabonSpliteVolume.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50886);
            this.tabonSpliteVolume.Size = new System.Drawing.Size(333, 121);
            this.tabonSpliteVolume.TabIndex = 29;
            this.tabonSpliteVolume.Visible = false;
            this.rbSplitedVolume.AutoSize = true;
            this.rbSplitedVolume.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.rbSplitedVolume.ForeColor = System.Drawing.Color.FromArgb(81, 81, 81);
            this.rbSplitedVolume.Location = new System.Drawing.Point(87, 84);
            this.rbSplitedVolume.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50908);
            this.rbSplitedVolume.Size = new System.Drawing.Size(55, 24);
            this.rbSplitedVolume.TabIndex = 26;
            this.rbSplitedVolume.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50932);
            this.rbSplitedVolume.UseVisualStyleBackColor = true;
            this.rbSplitedVolume.CheckedChanged += new System.EventHandler(this.rbSplitedVolume_CheckedChanged);
            this.rbSpecifiedPage.AutoSize = true;
            this.rbSpecifiedPage.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.rbSpecifiedPage.ForeColor = System.Drawing.Color.FromArgb(81, 81, 81);
            this.rbSpecifiedPage.Location = new System.Drawing.Point(87, 43);
            this.rbSpecifiedPage.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50940);
            this.rbSpecifiedPage.Size = new System.Drawing.Size(55, 24);
            this.rbSpecifiedPage.TabIndex = 25;
            this.rbSpecifiedPage.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50962);
            this.rbSpecifiedPage.UseVisualStyleBackColor = true;
            this.rbSpecifiedPage.CheckedChanged += new System.EventHandler(this.rbSpecifiedPage_CheckedChanged);
            this.rbAllPage.AutoSize = true;
            this.rbAllPage.Checked = true;
            this.rbAllPage.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.rbAllPage.ForeColor = System.Drawing.Color.FromArgb(81, 81, 81);
            this.rbAllPage.Location = new System.Drawing.Point(87, 6);
            this.rbAllPage.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50970);
            this.rbAllPage.Size = new System.Drawing.Size(83, 24);
            this.rbAllPage.TabIndex = 24;
            this.rbAllPage.TabStop = true;
            this.rbAllPage.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50998);
            this.rbAllPage.UseVisualStyleBackColor = true;
            this.rbAllPage.CheckedChanged += new System.EventHandler(this.rbAllPage_CheckedChanged);
            this.txt_spec.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.txt_spec.ForeColor = System.Drawing.Color.FromArgb(81, 81, 81);
            this.txt_spec.Location = new System.Drawing.Point(149, 83);
            this.txt_spec.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51010);
            this.txt_spec.ReadOnly = true;
            this.txt_spec.Size = new System.Drawing.Size(150, 26);
            this.txt_spec.TabIndex = 22;
            this.txt_spec.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50184);
            this.toolTip1.SetToolTip(this.txt_spec, e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(50184));
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.label3.ForeColor = System.Drawing.Color.FromArgb(81, 81, 81);
            this.label3.Location = new System.Drawing.Point(304, 44);
            this.label3.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51034);
            this.label3.Size = new System.Drawing.Size(23, 20);
            this.label3.TabIndex = 20;
            this.label3.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51064);
            this.txt_end.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.txt_end.Location = new System.Drawing.Point(256, 42);
            this.txt_end.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51070);
            this.txt_end.ReadOnly = true;
            this.txt_end.Size = new System.Drawing.Size(45, 26);
            this.txt_end.TabIndex = 19;
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.label4.ForeColor = System.Drawing.Color.FromArgb(81, 81, 81);
            this.label4.Location = new System.Drawing.Point(199, 44);
            this.label4.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(46628);
            this.label4.Size = new System.Drawing.Size(51, 20);
            this.label4.TabIndex = 18;
            this.label4.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51094);
            this.txt_begin.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.txt_begin.Location = new System.Drawing.Point(150, 42);
            this.txt_begin.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51104);
            this.txt_begin.ReadOnly = true;
            this.txt_begin.Size = new System.Drawing.Size(45, 26);
            this.txt_begin.TabIndex = 17;
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.label5.ForeColor = System.Drawing.Color.FromArgb(136, 136, 136);
            this.label5.Location = new System.Drawing.Point(5, 7);
            this.label5.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(36134);
            this.label5.Size = new System.Drawing.Size(74, 21);
            this.label5.TabIndex = 14;
            this.label5.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51132);
            this.tabonStampNumPage.Controls.Add(this.cbShareSealNum);
            this.tabonStampNumPage.Controls.Add(this.labVersion);
            this.tabonStampNumPage.Controls.Add(this.label6);
            this.tabonStampNumPage.Location = new System.Drawing.Point(422, 350);
            this.tabonStampNumPage.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51144);
            this.tabonStampNumPage.Size = new System.Drawing.Size(333, 49);
            this.tabonStampNumPage.TabIndex = 30;
            this.tabonStampNumPage.Visible = false;
            this.cbShareSealNum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbShareSealNum.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(21140), 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.cbShareSealNum.FormattingEnabled = true;
            this.cbShareSealNum.Items.AddRange(new object[] {
            e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20830),
            e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51166),
            e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(45644)});
            this.cbShareSealNum.Location = new System.Drawing.Point(92, 14);
            this.cbShareSealNum.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51172);
            this.cbShareSealNum.Size = new System.Drawing.Size(50, 24);
            this.cbShareSealNum.TabIndex = 22;
            this.cbShareSealNum.SelectedIndexChanged += new System.EventHandler(this.cbShareSealNum_SelectedIndexChanged);
            this.labVersion.AutoSize = true;
            this.labVersion.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 10.5f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.labVersion.ForeColor = System.Drawing.Color.FromArgb(81, 81, 81);
            this.labVersion.Location = new System.Drawing.Point(148, 15);
            this.labVersion.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(45998);
            this.labVersion.Size = new System.Drawing.Size(89, 20);
            this.labVersion.TabIndex = 21;
            this.labVersion.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51196);
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 12f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.label6.ForeColor = System.Drawing.Color.FromArgb(136, 136, 136);
            this.label6.Location = new System.Drawing.Point(11, 14);
            this.label6.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(45966);
            this.label6.Size = new System.Drawing.Size(58, 21);
            this.label6.TabIndex = 15;
            this.label6.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(41160);
            this.panelButtons.Controls.Add(this.btnSign);
            this.panelButtons.Controls.Add(this.btnCancel);
            this.panelButtons.Location = new System.Drawing.Point(460, 432);
            this.panelButtons.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51214);
            this.panelButtons.Size = new System.Drawing.Size(261, 50);
            this.panelButtons.TabIndex = 31;
            this.toolTip1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(812, 494);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.tabonStampNumPage);
            this.Controls.Add(this.tabonSpliteVolume);
            this.Controls.Add(this.panelRotate);
            this.Controls.Add(this.panelSize);
            this.Controls.Add(this.labSplitLine);
            this.Controls.Add(this.btnManyVolumeSign);
            this.Controls.Add(this.btnPagedSeal);
            this.Controls.Add(this.btnSignOnce);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel16);
            this.Font = new System.Drawing.Font(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(20564), 14.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51240);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(51266);
            this.Load += new System.EventHandler(this.SignStampForm_Load);
            this.panel16.ResumeLayout(false);
            this.panel16.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sealIMG)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            this.panelSize.ResumeLayout(false);
            this.panelSize.PerformLayout();
            this.panelRotate.ResumeLayout(false);
            this.panelRotate.PerformLayout();
            this.tabonSpliteVolume.ResumeLayout(false);
            this.tabonSpliteVolume.PerformLayout();
            this.tabonStampNumPage.ResumeLayout(false);
            this.tabonStampNumPage.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
