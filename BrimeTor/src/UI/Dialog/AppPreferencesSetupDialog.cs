/*
 * Shows and edits application settings: timestamp authority details, stamp appearance and type,
 * stamp margins, print font, PDF lock and print scale. On Load, SetupTab fills the controls from
 * the shared preferences object and from static state in UserInfo and PDFSigner, then records a
 * snapshot of the values that IsNeedRestart checks. OK reloads the stored preferences, copies the
 * controls into that object and writes the margins, print scale and lock straight into the static
 * state before closing. Reset reloads and reruns SetupTab. After the dialog closes, a caller can
 * collect the edited object through SetAppPrefs and ask IsNeedRestart whether a restart-relevant
 * value changed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using BrimeTor.UI.PdfViewer;
using BrimeTor.Signer;
using BrimeTor.Util;

namespace BrimeTor.UI.Dialog
{
    /// <summary>
    /// 設定ダイアログ
    /// </summary>
    public class AppPreferencesSetupDialog : Form
    {


        //--------------------------------
        //　自分定義のフィールド
        //-------------------------------

        /// <summary>
        /// AppPrefsのフィールド
        /// </summary>
        AppPrefs appConfig;
        /// <summary>
        /// 印影のampファイル
        /// </summary>
        string oldStampType;
        /// <summary>
        /// 印影の透明度
        /// </summary>
        float oldAlphaStamp;
        /// <summary>
        /// 印影のWindows透過する
        /// </summary>
        bool oldUseAlphaStamp;
        /// <summary>
        /// timeStampの使用するか
        /// </summary>
        bool oldIsTsa;
        /// <summary>
        /// timeStampのURL
        /// </summary>
        string oldTsaURL;
        /// <summary>
        /// The three parts of FontInfo. SetupTab fills them from the stored value and
        /// okButton_Click fills them from the combo boxes. The size stays text throughout, e.g.
        /// "10".
        /// </summary>
        string fontFamily;
        string fontSize;
        string fontStyle;
        /// <summary>
        /// ページサイズ表示の見出し
        /// </summary>
        string pageSizeCaption;

        private IContainer components = null;
        private Panel mainPanel;
        private GroupBox tsgb;
        private Label lbTsaUser;
        private Label lbTsaUrl;
        private TextBox tsaURLTextBox;
        private Label lbTsaPasswd;
        private TextBox outFileNameTB;
        private TextBox outDirTB;
        private CheckBox tsaCheckBox;
        private GroupBox stampWdgb;
        private CheckBox hcCheckBox;
        private Label lbAlpha;
        private ComboBox tbTou;
        private Label lbAlphaNote;
        private Label lbExtension;
        private Label lbStampType;
        private Button okButton;
        private Panel linePanel;
        private Button cancelButton;
        private Panel bottomPanel;
        private GroupBox offsetGroupBox;
        private Label lbLeftOffset;
        private Label lbBottomOffset;
        private Label lbTopOffset;
        private Label lbRightOffset;
        private TextBox imeBtmOffset;
        private TextBox imeRightOffset;
        private TextBox imeTopOffset;
        private TextBox imeLeftOffset;
        private Label lbPageSize;
        private GroupBox fontGroupBox;
        private Label lbFontTitle;
        private ComboBox fontComboBox;
        private Label lbFontFamily;
        private ComboBox fontSizeComboBox;
        private Label lbFontSize;
        private Label lbFontStyle;
        private ComboBox fontStyleComboBox;
        private ComboBox AmpComboBox;
        private Label label15;
        private ComboBox epComboBox;
        private GroupBox lockGroupBox;
        private CheckBox cpdfCheckBox;
        private Button resetButton;
        private GroupBox printScaleGroupBox;
        private Label lbPrintScale;
        private TextBox tbPagePrintScale;
        private Label lbPercent;



        /// <summary>
        /// コンストラクタ
        /// </summary>
        public AppPreferencesSetupDialog()
        {
            InitializeComponent();
            // appConfig starts as the shared instance. okButton_Click and resetButton_Click
            // replace it with whatever ReLoadConfig returns.
            appConfig = AppPreferences.Instance;

        }
        /// <summary>
        /// The compact layout hides the stamp group, moves the timestamp group to the top and
        /// shrinks the form to fit only that group.
        /// </summary>
        public AppPreferencesSetupDialog(string timeStamp)
        {
            InitializeComponent();
            appConfig = AppPreferences.Instance;
            stampWdgb.Visible = false;
            // (12, 12) puts the timestamp group in the slot the stamp group sat below. Size is the
            // outer size with borders, unlike the ClientSize set in InitializeComponent.
            // bottomPanel stays docked at the bottom, so the buttons remain visible.
            tsgb.Location = new System.Drawing.Point(12, 12);
            this.Size = new System.Drawing.Size(646, 200);

        }


        /// <summary>
        /// ロード時に設定値を画面に表示する
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        void AppPreferencesSetupDialog_Load(object a, EventArgs b)
        {

            // Filling the controls on Load rather than in the constructor means they reflect the
            // preferences when the dialog is shown.
            SetupTab();
        }

        /// <summary>
        /// アプリ設定を返す
        /// </summary>
        /// <param name="_appConfig"></param>
        public void SetAppPrefs(ref AppPrefs _appConfig)
        {
            // Hands back whichever object appConfig holds now: the shared instance from the
            // constructor, or the object ReLoadConfig returned after OK or reset.
            _appConfig = appConfig;
        }

        /// <summary>
        /// 初期化設定
        /// </summary>
        void SetupTab()
        {

            // outDirTB carries the TSA user and outFileNameTB the TSA password; both are masked in
            // the designer.
            tsaURLTextBox.Text = appConfig.TsaURL; ;
            outDirTB.Text = appConfig.TsaUser;
            outFileNameTB.Text = appConfig.TsaPasswd;
            tsaCheckBox.Checked = appConfig.IsTsa;


            //拡張機能
            hcCheckBox.Checked = appConfig.UseAlphaStamp;

            //alpha 値を設定
            tbTou.Text = appConfig.AlphaStamp.ToString();

            //ime
            imeLeftOffset.Text = UserInfo.StampOffset.Left.ToString();
            // Margins come from static UserInfo rather than appConfig, so a reset shows whatever
            // OK last wrote there.
            imeRightOffset.Text = UserInfo.StampOffset.Right.ToString();
            imeTopOffset.Text = UserInfo.StampOffset.Top.ToString();
            imeBtmOffset.Text = UserInfo.StampOffset.Bottom.ToString();
            //ime font
          
            
            string[] fonttx = Token.StampReader.DecodeFontInfo(appConfig.FontInfo);
            // Parts 0, 1 and 2 are read as family, size and style, the order okButton_Click uses
            // when it builds the array for CodeFontInfo. A decoded array with fewer than three
            // parts throws here, and Load has no catch around it.
            fontFamily = fonttx[0];
            fontSize = fonttx[1];
            fontStyle = fonttx[2];

            

            // These combo boxes keep the editable default style, so a stored value outside their
            // item lists, e.g. size "16", still shows as typed text.
            fontComboBox.Text = fontFamily;
            fontSizeComboBox.Text = fontSize;
            fontStyleComboBox.Text = fontStyle;

      
            //印影のタイプ
            ShowStampType();
            // Both helpers swallow any exception, so a bad stored stamp or user type leaves its
            // combo box as it was instead of stopping the load.
            ShowUserType();

            //ロックState
            cpdfCheckBox.Checked = PDFSigner.IsLock;

            //最後にAppPrefsの中パラメータを保存
            oldStampType = appConfig.StampType;
            // The snapshot reads appConfig, not the controls, so it records the stored values as
            // they were when the dialog was filled.
            oldAlphaStamp = appConfig.AlphaStamp;
            oldUseAlphaStamp = appConfig.UseAlphaStamp;
            oldIsTsa = appConfig.IsTsa;
            oldTsaURL = appConfig.TsaURL;
            // PrintScale is stored as a fraction and shown as a percent, e.g. 1.5 shows as "150".
            tbPagePrintScale.Text = (UserInfo.PrintScale * 100f).ToString() ;

            // The page size label is refreshed last, after the snapshot, so a failure there cannot
            // leave the snapshot unset.
            RereshTbPointInfo();
        }

        void ShowStampType()
        {
            try
            {
                // Reads AppPreferences.Instance rather than appConfig. After a reset the two are
                // the same object only if ReLoadConfig returns the singleton.
                string stampType = AppPreferences.Instance.StampType;
                // The cases are the inverse of SaveStampType. An unknown type hits default and
                // leaves the combo box text unchanged.
                switch (stampType)
                {
                    case "Ks.amp":
                        AmpComboBox.Text = ("丸印");
                        break;
                    case "Ss.amp":
                        AmpComboBox.Text = ("字枠");
                        break;
                    case "Rs.amp":
                        AmpComboBox.Text = ("菱印");
                        break;
                    case "KSs.amp":
                        AmpComboBox.Text = ("丸型の字枠印");
                        break;
                    case "emjsd":
                        AmpComboBox.Text = ("世史代-角－明朝");
                        break;
                    case "emjmm":
                        AmpComboBox.Text = ("丸まど－明朝");
                        break;
                    default:
                        break;

                }
                // Only the "Ks.amp" type shows the print-text controls. Other types leave their
                // visibility as it is, which starts hidden in the designer.
                if (stampType == "Ks.amp")
                {
                    SetPrintTextVisible(true);
                }
            }
            catch
            { 
            
            }
        }
        

        void ShowUserType()
        {

            try
            {
                // A null UserType throws on Contains; the catch leaves the combo box unchanged.
                string epComboBoxStr = AppPreferences.Instance.UserType;
                // One branch compares exactly and two match by substring, so several stored codes
                // can show the same entry. SaveUserType then writes one fixed code for that entry.
                // For example, a stored value containing "User:" is shown as "TEST001" and saved
                // back as "User1:BOY23" after OK.
                if (epComboBoxStr == ("SUBAK000001"))
                {
                    epComboBox.Text = ("次世代DIV　山田太郎");
                }
                else if (epComboBoxStr.Contains("VBPG") || epComboBoxStr.Contains("SGT0004"))
                {
                    epComboBox.Text = ("次世代DIV　鈴木 次郎");
                }
                else if (epComboBoxStr == ("USRAA001"))
                {
                    epComboBox.Text = ("田中花子");
                }
               
                else if (epComboBoxStr.Contains("User:") || epComboBoxStr.Contains("User1:"))
                {
                    epComboBox.Text = ("TEST001");
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// utype
        /// </summary>
        void SaveStampType()
        {
            try
            {
                // Text matching no label, such as the empty text of a DropDownList with nothing
                // selected, leaves StampType as stored.
                string stampTypeStr = AmpComboBox.Text;
                if (stampTypeStr == ("丸印"))
                {
                    appConfig.StampType = "Ks.amp";
                }
                else if (stampTypeStr == ("字枠"))
                {
                    appConfig.StampType = "Ss.amp";
                }
                else if (stampTypeStr == ("菱印"))
                {
                    appConfig.StampType = "Rs.amp";
                }
                else if (stampTypeStr == ("丸型の字枠印"))
                {
                    appConfig.StampType = "KSs.amp";
                }
                else if (stampTypeStr == ("世史代-角－明朝"))
                {
                    appConfig.StampType = "emjsd";
                }
                else if (stampTypeStr == ("丸まど－明朝"))
                {
                    appConfig.StampType = "emjmm";
                }
                // The user type is saved from here rather than from okButton_Click. It is saved
                // even while the print-text controls are hidden.
                SaveUserType();
            }
            catch
            {
            }
        }

        /// <summary>
        /// ut
        /// </summary>
        void SaveUserType()
        {
            try
            {
                // When nothing is chosen, the text is empty and matches no branch, so the stored
                // UserType is kept.
                string epComboBoxText = epComboBox.Text;
                if (epComboBoxText == ("次世代DIV　山田太郎"))
                {
                    appConfig.UserType = ("SUBAK000001");
                }
                else if (epComboBoxText == ("次世代DIV　鈴木 次郎"))
                {
                    appConfig.UserType = ("VBPGWEBSV4");
                }
                else if (epComboBoxText == ("田中花子"))
                {
                    appConfig.UserType = ("USRAA001");
                }
                else if (epComboBoxText == ("TEST001"))
                {
                    appConfig.UserType = ("User1:BOY23");
                }
                }
            catch
            {
            }
        }

        /// <summary>
        /// 現在ページのサイズを表示する
        /// </summary>
        void RereshTbPointInfo()
        {
            // When no PDF is ready there is no page to measure, so the label is hidden.
            if (!PDFSigner.IsReady())
            {
                lbPageSize.Visible = false;
                return;
            }
            // The page to measure is whatever page the viewer currently shows.
            int pageNum = PdfViewControl.Instance.Current_PageNum;
            float[] pageSize = TrustWebPdfUtil.GetPageSize(PDFSigner.pdfReader, pageNum);
            // Index 0 is used as width and index 1 as height.
            float width = pageSize[0];
            float height = pageSize[1];
            // The original label text is cached on the first call so that later calls, e.g. after
            // a reset, do not append the size twice. With a caption "ページサイズ：" and a 595 by 842
            // page, the label reads "ページサイズ：595 x 842".
            if (pageSizeCaption == null)
            {
                pageSizeCaption = lbPageSize.Text;
            }
            string text = pageSizeCaption;
            StringBuilder sb = new StringBuilder();
            sb.Append(text);
            // StringBuilder.Append formats floats with the current culture, so 595.5 may appear as
            // "595,5" where the comma is the decimal separator.
            sb.Append(width);
            sb.Append(" x ");
            sb.Append(height);
            text = sb.ToString();
            lbPageSize.Text = text;
        }

        /// <summary>
        /// 再起動が必要か
        /// </summary>
        /// <returns></returns>
        public bool IsNeedRestart()
        {


            // Compares against the snapshot taken at the end of SetupTab. After a reset, SetupTab
            // takes a new snapshot, so the comparison starts again from the reloaded values.
            if (!(oldStampType.Equals(appConfig.StampType)))
            {
                // Call only after Load has run SetupTab, since the snapshot fields hold their
                // defaults until then.
                return true;
            }

            // A change in transparency counts only while Windows transparency is on; a change of
            // the checkbox itself is caught below.
            if (appConfig.UseAlphaStamp)
            {
                //透明度は変わっている？
                if (oldAlphaStamp != appConfig.AlphaStamp)
                {
                    return true;
                }
            }

            if (oldUseAlphaStamp != appConfig.UseAlphaStamp)
            {
                return true;
            }

            // Only the TSA on/off state and URL count here. A changed TSA user or password does
            // not request a restart.
            if (oldIsTsa != appConfig.IsTsa)
            {
                return true;
            }

            if (oldTsaURL != appConfig.TsaURL)
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// 入力値を確認する
        /// </summary>
        /// <returns></returns>
        bool CheckInput()
        {
            return true;

        }



        void OnReservedClick1(object a, EventArgs b)
        {

        }

        void OnReservedClick2(object a, EventArgs b)
        {
           
        }

        /// <summary>
        /// Cancelling leaves the text box unchanged. A chosen path always ends with a separator,
        /// e.g. "C:\out" becomes "C:\out\".
        /// </summary>
        void SelectFolder(TextBox a)
        {
            string s = "";

            FolderBrowserDialog fileDialog = new FolderBrowserDialog();
            fileDialog.Description = ("出力対象となるフォルダを選択してください");
            // Browsing starts at the path already in the text box.
            fileDialog.SelectedPath = a.Text;

            if (fileDialog.ShowDialog() == DialogResult.OK)
            {
                // フォルダ取得
                s = fileDialog.SelectedPath;

                // Pathの最後にセパレータ付ける
                if (!(s.EndsWith("\\")))
                {
                    s = s + "\\";
                }

                // Only the OK result writes back, so cancelling the folder dialog keeps the
                // earlier text.
                a.Text = s;
            }
            // リソース解放
            fileDialog.Dispose();

        }

        //////////////////////////////////////////////////////
        //    以下実際のイベント受信
        //////////////////////////////////////////////////////

        void okButton_Click(object a, EventArgs b)
        {
            if (CheckInput())
            {
                // The stored settings are reloaded before the form values are applied, so any
                // setting this dialog does not edit keeps its saved value rather than whatever
                // this instance held since it opened.
                appConfig = AppPreferences.ReLoadConfig();

                // TSA values are copied as typed. The user and password come from the two masked
                // boxes.
                appConfig.TsaURL = tsaURLTextBox.Text;
                appConfig.TsaUser = outDirTB.Text;
                appConfig.TsaPasswd = outFileNameTB.Text;
                appConfig.IsTsa = tsaCheckBox.Checked;
                //拡張機能
                appConfig.UseAlphaStamp = hcCheckBox.Checked;
                //AmpComboBox
                SaveStampType();
                //印影の透明度
                if (appConfig.UseAlphaStamp)
                {
                    float p = 0;
                    // TryParse uses the current culture and yields 0 on failure, which the note
                    // label describes as fully transparent. From the list, "0.3" gives 0.3f. When
                    // UseAlphaStamp is off, AlphaStamp keeps its reloaded value and the stamp is
                    // not refreshed.
                    float.TryParse(tbTou.Text, out p);

                    appConfig.AlphaStamp = p;
                    // The stamp is refreshed right after the new alpha is set, so it is drawn with
                    // that value.
                    BrimeTor.Token.StampReader.RefreshStamp();
                }

                // Margins and print scale go straight into static UserInfo, not into appConfig.
                // They take effect at once and are not undone by the reload at the start of this
                // handler.
                SaveStampOffset();

                SavePrintScale();

                fontFamily = fontComboBox.Text;
                fontSize = fontSizeComboBox.Text;
                fontStyle = fontStyleComboBox.Text;
                // The order family, size, style must match what DecodeFontInfo reads back as
                // indexes 0, 1 and 2.
                string[] codedFontInfo = new String[] { fontFamily, fontSize, fontStyle };
                // With family "宋体", size "10" and style "Bold", FontInfo becomes "宋体|10|Bold".
                string fontInfo = CodeFontInfo(codedFontInfo);
                appConfig.FontInfo = fontInfo;

                // The lock state is written into static PDFSigner state, not into the preferences
                // object.
                PDFSigner.IsLock = cpdfCheckBox.Checked;

                

                // okButton carries DialogResult.OK from the designer, so a modal caller receives
                // OK after this Close.
                Close();



            }
            else
            {
                //OKを押して、入力チェックエラーの場合必ず再度入力するようにしてほしい。
                DialogResult = DialogResult.None;
            }

        }
        /// <summary>
        /// Joins the parts with "|", e.g. {"宋体", "10", "Regular"} gives "宋体|10|Regular". Any
        /// exception is logged and an empty string is returned.
        /// </summary>
        string CodeFontInfo(String[] a)
        {
            try
            {
                StringBuilder b = new StringBuilder();
                // An empty array produces an empty string. The separator is skipped after the last
                // part, so three parts give two bars.
                for (int i = 0; i < a.Length; i++)
                {
                    b.Append(a[i]);
                    if (i != a.Length - 1)
                    {
                        b.Append("|");
                    }
                }
                string s = b.ToString();
                return s;

            }
            catch (Exception ex)
            {
                SystemLogger.Log("AppPreferencesSetupDialog:CodeFontInfo", ex);
                return "";
            }
        }

        /// <summary>
        /// Each offset that fails to parse becomes 0; all four are written back unconditionally.
        /// </summary>
        void SaveStampOffset()
        {
            float top;
            // Each parse follows the current culture, e.g. "12.5" gives 12.5 where the period is
            // the decimal separator.
            float.TryParse(imeTopOffset.Text, out top);

            float left;
            float.TryParse(imeLeftOffset.Text, out left);

            float right;
            float.TryParse(imeRightOffset.Text, out right);

            float bottom;
            float.TryParse(imeBtmOffset.Text, out bottom);

            UserInfo.StampOffset.Top = top;
            UserInfo.StampOffset.Left = left;
            UserInfo.StampOffset.Right = right;
            UserInfo.StampOffset.Bottom = bottom;
        }

        /// <summary>
        /// The scale must be a whole percent: "150" gives 1.5, while "150.5" or empty text fails to
        /// parse and gives 0.
        /// </summary>
        void SavePrintScale()
        {
            int scale;
            int.TryParse(tbPagePrintScale.Text, out scale);
            // Dividing by the float 100.0f keeps the fraction, so 150 becomes 1.5 rather than the
            // 1 that integer division would give.
            UserInfo.PrintScale = scale / 100.0f;
        }

        /// <summary>
       /// 印刷文字列設定のビジビリティを設定する
       /// </summary>
       /// <param name="isVisible"></param>
        void SetPrintTextVisible(bool isVisible)
        {
            // The label and the combo box always change together, so the print-text row is either
            // fully shown or fully hidden.
            label15.Visible = isVisible;
            epComboBox.Visible = isVisible;
        }

        void cancelButton_Click(object a, EventArgs b)
        {
            // DialogResult is set to None before the form is closed.
            this.DialogResult = DialogResult.None;
            // The form's CancelButton is this button, so Esc runs this handler too. No control
            // values are copied anywhere, so the preferences and static settings keep what they
            // had when the dialog opened.
            this.Close();
        }

        void OnTsaUrlChanged(object a, EventArgs b)
        {
        }

        void OnTsaPasswdChanged(object a, EventArgs b)
        {
        }

        void tbTou_SelectedIndexChanged(object a, EventArgs b)
        {
        }

        void OnOutFileNameChanged(object a, EventArgs b)
        {
        }

        void stampWdgb_Enter(object a, EventArgs b)
        {
        }

        void mainPanel_Paint(object a, PaintEventArgs b)
        {

        }

        /// <summary>
        /// Print-text controls follow the stamp type, shown only for "丸印", the same rule
        /// ShowStampType applies on load.
        /// </summary>
        void AmpComboBox_SelectionChangeCommitted(object a, EventArgs b)
        {
            // SelectionChangeCommitted fires on a user choice, not when SetupTab sets Text, so the
            // load case is handled separately by ShowStampType.
            string s = AmpComboBox.SelectedItem.ToString();
            if (s == ("丸印"))
            {
                SetPrintTextVisible(true);


            }
            else
            {
                SetPrintTextVisible(false);
            }


        }

        void resetButton_Click(object a, EventArgs b)
        {
            try
            {
                // The reload replaces appConfig and SetupTab refills every control and retakes the
                // restart snapshot.
                appConfig = AppPreferences.ReLoadConfig();
                // Controls are refilled from the reloaded object and UserInfo. Changes typed since
                // opening are discarded without touching stored settings.
                SetupTab();
            }
            catch
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is only disposed when non-null and when called from Dispose rather than a
            // finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended on the form and every container while controls are created and
        /// added, then resumed once at the end. The Load wiring here is what makes SetupTab run
        /// when the form is first shown.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainPanel = new System.Windows.Forms.Panel();
            this.printScaleGroupBox = new System.Windows.Forms.GroupBox();
            this.lbPercent = new System.Windows.Forms.Label();
            this.tbPagePrintScale = new System.Windows.Forms.TextBox();
            this.lbPrintScale = new System.Windows.Forms.Label();
            this.lockGroupBox = new System.Windows.Forms.GroupBox();
            this.cpdfCheckBox = new System.Windows.Forms.CheckBox();
            this.fontGroupBox = new System.Windows.Forms.GroupBox();
            this.fontStyleComboBox = new System.Windows.Forms.ComboBox();
            this.lbFontStyle = new System.Windows.Forms.Label();
            this.fontSizeComboBox = new System.Windows.Forms.ComboBox();
            this.lbFontSize = new System.Windows.Forms.Label();
            this.lbFontTitle = new System.Windows.Forms.Label();
            this.fontComboBox = new System.Windows.Forms.ComboBox();
            this.lbFontFamily = new System.Windows.Forms.Label();
            this.offsetGroupBox = new System.Windows.Forms.GroupBox();
            this.lbPageSize = new System.Windows.Forms.Label();
            this.imeBtmOffset = new System.Windows.Forms.TextBox();
            this.imeRightOffset = new System.Windows.Forms.TextBox();
            this.imeTopOffset = new System.Windows.Forms.TextBox();
            this.imeLeftOffset = new System.Windows.Forms.TextBox();
            this.lbBottomOffset = new System.Windows.Forms.Label();
            this.lbTopOffset = new System.Windows.Forms.Label();
            this.lbRightOffset = new System.Windows.Forms.Label();
            this.lbLeftOffset = new System.Windows.Forms.Label();
            this.stampWdgb = new System.Windows.Forms.GroupBox();
            this.epComboBox = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.AmpComboBox = new System.Windows.Forms.ComboBox();
            this.lbExtension = new System.Windows.Forms.Label();
            this.lbStampType = new System.Windows.Forms.Label();
            this.lbAlphaNote = new System.Windows.Forms.Label();
            this.tbTou = new System.Windows.Forms.ComboBox();
            this.hcCheckBox = new System.Windows.Forms.CheckBox();
            this.lbAlpha = new System.Windows.Forms.Label();
            this.tsgb = new System.Windows.Forms.GroupBox();
            this.tsaCheckBox = new System.Windows.Forms.CheckBox();
            this.outFileNameTB = new System.Windows.Forms.TextBox();
            this.outDirTB = new System.Windows.Forms.TextBox();
            this.tsaURLTextBox = new System.Windows.Forms.TextBox();
            this.lbTsaPasswd = new System.Windows.Forms.Label();
            this.lbTsaUser = new System.Windows.Forms.Label();
            this.lbTsaUrl = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.linePanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.resetButton = new System.Windows.Forms.Button();
            this.mainPanel.SuspendLayout();
            this.printScaleGroupBox.SuspendLayout();
            this.lockGroupBox.SuspendLayout();
            this.fontGroupBox.SuspendLayout();
            this.offsetGroupBox.SuspendLayout();
            this.stampWdgb.SuspendLayout();
            this.tsgb.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.printScaleGroupBox);
            this.mainPanel.Controls.Add(this.lockGroupBox);
            this.mainPanel.Controls.Add(this.fontGroupBox);
            this.mainPanel.Controls.Add(this.offsetGroupBox);
            this.mainPanel.Controls.Add(this.stampWdgb);
            this.mainPanel.Controls.Add(this.tsgb);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(623, 554);
            this.mainPanel.TabIndex = 1;
            this.mainPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.mainPanel_Paint);
            // 
            // printScaleGroupBox
            // 
            this.printScaleGroupBox.Controls.Add(this.lbPercent);
            this.printScaleGroupBox.Controls.Add(this.tbPagePrintScale);
            this.printScaleGroupBox.Controls.Add(this.lbPrintScale);
            this.printScaleGroupBox.Location = new System.Drawing.Point(221, 491);
            this.printScaleGroupBox.Name = "printScaleGroupBox";
            this.printScaleGroupBox.Size = new System.Drawing.Size(174, 51);
            this.printScaleGroupBox.TabIndex = 23;
            this.printScaleGroupBox.TabStop = false;
            this.printScaleGroupBox.Text = "印刷";
            // 
            // lbPercent
            // 
            this.lbPercent.AutoSize = true;
            this.lbPercent.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbPercent.Location = new System.Drawing.Point(125, 24);
            this.lbPercent.Name = "lbPercent";
            this.lbPercent.Size = new System.Drawing.Size(14, 14);
            this.lbPercent.TabIndex = 2;
            this.lbPercent.Text = "%";
            // 
            // tbPagePrintScale
            // 
            this.tbPagePrintScale.Location = new System.Drawing.Point(83, 20);
            this.tbPagePrintScale.Name = "tbPagePrintScale";
            this.tbPagePrintScale.Size = new System.Drawing.Size(37, 21);
            this.tbPagePrintScale.TabIndex = 1;
            // 
            // lbPrintScale
            // 
            this.lbPrintScale.AutoSize = true;
            this.lbPrintScale.Location = new System.Drawing.Point(17, 24);
            this.lbPrintScale.Name = "lbPrintScale";
            this.lbPrintScale.Size = new System.Drawing.Size(65, 12);
            this.lbPrintScale.TabIndex = 0;
            this.lbPrintScale.Text = "印刷倍率：";
            // 
            // lockGroupBox
            // 
            this.lockGroupBox.Controls.Add(this.cpdfCheckBox);
            this.lockGroupBox.Location = new System.Drawing.Point(12, 491);
            this.lockGroupBox.Name = "lockGroupBox";
            this.lockGroupBox.Size = new System.Drawing.Size(181, 51);
            this.lockGroupBox.TabIndex = 22;
            this.lockGroupBox.TabStop = false;
            this.lockGroupBox.Text = "PDFロック";
            // 
            // cpdfCheckBox
            // 
            this.cpdfCheckBox.AutoSize = true;
            this.cpdfCheckBox.Location = new System.Drawing.Point(39, 23);
            this.cpdfCheckBox.Name = "cpdfCheckBox";
            this.cpdfCheckBox.Size = new System.Drawing.Size(108, 16);
            this.cpdfCheckBox.TabIndex = 8;
            this.cpdfCheckBox.Text = "PDFをロックする";
            this.cpdfCheckBox.UseVisualStyleBackColor = true;
            // 
            // fontGroupBox
            // 
            this.fontGroupBox.Controls.Add(this.fontStyleComboBox);
            this.fontGroupBox.Controls.Add(this.lbFontStyle);
            this.fontGroupBox.Controls.Add(this.fontSizeComboBox);
            this.fontGroupBox.Controls.Add(this.lbFontSize);
            this.fontGroupBox.Controls.Add(this.lbFontTitle);
            this.fontGroupBox.Controls.Add(this.fontComboBox);
            this.fontGroupBox.Controls.Add(this.lbFontFamily);
            this.fontGroupBox.Location = new System.Drawing.Point(13, 406);
            this.fontGroupBox.Name = "fontGroupBox";
            this.fontGroupBox.Size = new System.Drawing.Size(594, 68);
            this.fontGroupBox.TabIndex = 21;
            this.fontGroupBox.TabStop = false;
            this.fontGroupBox.Text = "印字フォント";
            // 
            // fontStyleComboBox
            // 
            this.fontStyleComboBox.FormattingEnabled = true;
            this.fontStyleComboBox.Items.AddRange(new object[] {
            "Regular",
            "Bold"});
            this.fontStyleComboBox.Location = new System.Drawing.Point(414, 24);
            this.fontStyleComboBox.Name = "fontStyleComboBox";
            this.fontStyleComboBox.Size = new System.Drawing.Size(64, 20);
            this.fontStyleComboBox.TabIndex = 18;
            // 
            // lbFontStyle
            // 
            this.lbFontStyle.AutoSize = true;
            this.lbFontStyle.Location = new System.Drawing.Point(376, 28);
            this.lbFontStyle.Name = "lbFontStyle";
            this.lbFontStyle.Size = new System.Drawing.Size(35, 12);
            this.lbFontStyle.TabIndex = 17;
            this.lbFontStyle.Text = "書式：";
            // 
            // fontSizeComboBox
            // 
            this.fontSizeComboBox.FormattingEnabled = true;
            this.fontSizeComboBox.Items.AddRange(new object[] {
            "8",
            "9",
            "10",
            "11",
            "12",
            "14"});
            this.fontSizeComboBox.Location = new System.Drawing.Point(298, 24);
            this.fontSizeComboBox.Name = "fontSizeComboBox";
            this.fontSizeComboBox.Size = new System.Drawing.Size(64, 20);
            this.fontSizeComboBox.TabIndex = 16;
            // 
            // lbFontSize
            // 
            this.lbFontSize.AutoSize = true;
            this.lbFontSize.Location = new System.Drawing.Point(261, 28);
            this.lbFontSize.Name = "lbFontSize";
            this.lbFontSize.Size = new System.Drawing.Size(35, 12);
            this.lbFontSize.TabIndex = 15;
            this.lbFontSize.Text = "サイズ：";
            // 
            // lbFontTitle
            // 
            this.lbFontTitle.AutoSize = true;
            this.lbFontTitle.Location = new System.Drawing.Point(36, 27);
            this.lbFontTitle.Name = "lbFontTitle";
            this.lbFontTitle.Size = new System.Drawing.Size(89, 12);
            this.lbFontTitle.TabIndex = 14;
            this.lbFontTitle.Text = "印字文字列：";
            // 
            // fontComboBox
            // 
            this.fontComboBox.FormattingEnabled = true;
            this.fontComboBox.Items.AddRange(new object[] {
            "宋体",
            "黑体"});
            this.fontComboBox.Location = new System.Drawing.Point(172, 24);
            this.fontComboBox.Name = "fontComboBox";
            this.fontComboBox.Size = new System.Drawing.Size(74, 20);
            this.fontComboBox.TabIndex = 8;
            // 
            // lbFontFamily
            // 
            this.lbFontFamily.AutoSize = true;
            this.lbFontFamily.Location = new System.Drawing.Point(131, 27);
            this.lbFontFamily.Name = "lbFontFamily";
            this.lbFontFamily.Size = new System.Drawing.Size(35, 12);
            this.lbFontFamily.TabIndex = 1;
            this.lbFontFamily.Text = "書体：";
            // 
            // offsetGroupBox
            // 
            this.offsetGroupBox.Controls.Add(this.lbPageSize);
            this.offsetGroupBox.Controls.Add(this.imeBtmOffset);
            this.offsetGroupBox.Controls.Add(this.imeRightOffset);
            this.offsetGroupBox.Controls.Add(this.imeTopOffset);
            this.offsetGroupBox.Controls.Add(this.imeLeftOffset);
            this.offsetGroupBox.Controls.Add(this.lbBottomOffset);
            this.offsetGroupBox.Controls.Add(this.lbTopOffset);
            this.offsetGroupBox.Controls.Add(this.lbRightOffset);
            this.offsetGroupBox.Controls.Add(this.lbLeftOffset);
            this.offsetGroupBox.Location = new System.Drawing.Point(12, 275);
            this.offsetGroupBox.Name = "offsetGroupBox";
            this.offsetGroupBox.Size = new System.Drawing.Size(594, 117);
            this.offsetGroupBox.TabIndex = 20;
            this.offsetGroupBox.TabStop = false;
            this.offsetGroupBox.Text = "印影位置";
            // 
            // lbPageSize
            // 
            this.lbPageSize.AutoSize = true;
            this.lbPageSize.Location = new System.Drawing.Point(37, 90);
            this.lbPageSize.Name = "lbPageSize";
            this.lbPageSize.Size = new System.Drawing.Size(89, 12);
            this.lbPageSize.TabIndex = 11;
            this.lbPageSize.Text = "ページサイズ：";
            // 
            // imeBtmOffset
            // 
            this.imeBtmOffset.Location = new System.Drawing.Point(379, 55);
            this.imeBtmOffset.Name = "imeBtmOffset";
            this.imeBtmOffset.Size = new System.Drawing.Size(100, 21);
            this.imeBtmOffset.TabIndex = 10;
            // 
            // imeRightOffset
            // 
            this.imeRightOffset.Location = new System.Drawing.Point(104, 55);
            this.imeRightOffset.Name = "imeRightOffset";
            this.imeRightOffset.Size = new System.Drawing.Size(100, 21);
            this.imeRightOffset.TabIndex = 9;
            // 
            // imeTopOffset
            // 
            this.imeTopOffset.Location = new System.Drawing.Point(379, 24);
            this.imeTopOffset.Name = "imeTopOffset";
            this.imeTopOffset.Size = new System.Drawing.Size(100, 21);
            this.imeTopOffset.TabIndex = 8;
            // 
            // imeLeftOffset
            // 
            this.imeLeftOffset.Location = new System.Drawing.Point(104, 23);
            this.imeLeftOffset.Name = "imeLeftOffset";
            this.imeLeftOffset.Size = new System.Drawing.Size(100, 21);
            this.imeLeftOffset.TabIndex = 7;
            // 
            // lbBottomOffset
            // 
            this.lbBottomOffset.AutoSize = true;
            this.lbBottomOffset.Location = new System.Drawing.Point(297, 59);
            this.lbBottomOffset.Name = "lbBottomOffset";
            this.lbBottomOffset.Size = new System.Drawing.Size(65, 12);
            this.lbBottomOffset.TabIndex = 6;
            this.lbBottomOffset.Text = "下の余白：";
            // 
            // lbTopOffset
            // 
            this.lbTopOffset.AutoSize = true;
            this.lbTopOffset.Location = new System.Drawing.Point(297, 28);
            this.lbTopOffset.Name = "lbTopOffset";
            this.lbTopOffset.Size = new System.Drawing.Size(65, 12);
            this.lbTopOffset.TabIndex = 5;
            this.lbTopOffset.Text = "上の余白：";
            // 
            // lbRightOffset
            // 
            this.lbRightOffset.AutoSize = true;
            this.lbRightOffset.Location = new System.Drawing.Point(38, 58);
            this.lbRightOffset.Name = "lbRightOffset";
            this.lbRightOffset.Size = new System.Drawing.Size(65, 12);
            this.lbRightOffset.TabIndex = 4;
            this.lbRightOffset.Text = "右の余白：";
            // 
            // lbLeftOffset
            // 
            this.lbLeftOffset.AutoSize = true;
            this.lbLeftOffset.Location = new System.Drawing.Point(38, 27);
            this.lbLeftOffset.Name = "lbLeftOffset";
            this.lbLeftOffset.Size = new System.Drawing.Size(65, 12);
            this.lbLeftOffset.TabIndex = 3;
            this.lbLeftOffset.Text = "左の余白：";
            // 
            // stampWdgb
            // 
            this.stampWdgb.Controls.Add(this.epComboBox);
            this.stampWdgb.Controls.Add(this.label15);
            this.stampWdgb.Controls.Add(this.AmpComboBox);
            this.stampWdgb.Controls.Add(this.lbExtension);
            this.stampWdgb.Controls.Add(this.lbStampType);
            this.stampWdgb.Controls.Add(this.lbAlphaNote);
            this.stampWdgb.Controls.Add(this.tbTou);
            this.stampWdgb.Controls.Add(this.hcCheckBox);
            this.stampWdgb.Controls.Add(this.lbAlpha);
            this.stampWdgb.Location = new System.Drawing.Point(13, 143);
            this.stampWdgb.Name = "stampWdgb";
            this.stampWdgb.Size = new System.Drawing.Size(594, 117);
            this.stampWdgb.TabIndex = 18;
            this.stampWdgb.TabStop = false;
            this.stampWdgb.Text = "印影";
            this.stampWdgb.Enter += new System.EventHandler(this.stampWdgb_Enter);
            // 
            // epComboBox
            // 
            this.epComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.epComboBox.FormattingEnabled = true;
            this.epComboBox.Items.AddRange(new object[] {
            "次世代DIV　山田太郎",
            "次世代DIV　鈴木 次郎",
            "TEST001",
            "田中花子"});
            this.epComboBox.Location = new System.Drawing.Point(410, 74);
            this.epComboBox.Name = "epComboBox";
            this.epComboBox.Size = new System.Drawing.Size(141, 20);
            this.epComboBox.TabIndex = 17;
            this.epComboBox.Visible = false;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(329, 77);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(65, 12);
            this.label15.TabIndex = 16;
            this.label15.Text = "印字文字列：";
            this.label15.Visible = false;
            // 
            // AmpComboBox
            // 
            this.AmpComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.AmpComboBox.FormattingEnabled = true;
            this.AmpComboBox.Items.AddRange(new object[] {
            "丸印",
            "字枠",
            "菱印",
            "世史代-角－明朝",
            "丸まど－明朝"});
            this.AmpComboBox.Location = new System.Drawing.Point(137, 73);
            this.AmpComboBox.Name = "AmpComboBox";
            this.AmpComboBox.Size = new System.Drawing.Size(141, 20);
            this.AmpComboBox.TabIndex = 15;
            this.AmpComboBox.SelectionChangeCommitted += new System.EventHandler(this.AmpComboBox_SelectionChangeCommitted);
            // 
            // lbExtension
            // 
            this.lbExtension.AutoSize = true;
            this.lbExtension.Location = new System.Drawing.Point(36, 40);
            this.lbExtension.Name = "lbExtension";
            this.lbExtension.Size = new System.Drawing.Size(89, 12);
            this.lbExtension.TabIndex = 14;
            this.lbExtension.Text = "拡張機能：";
            // 
            // lbStampType
            // 
            this.lbStampType.AutoSize = true;
            this.lbStampType.Location = new System.Drawing.Point(37, 77);
            this.lbStampType.Name = "lbStampType";
            this.lbStampType.Size = new System.Drawing.Size(65, 12);
            this.lbStampType.TabIndex = 13;
            this.lbStampType.Text = "印影タイプ：";
            // 
            // lbAlphaNote
            // 
            this.lbAlphaNote.AutoSize = true;
            this.lbAlphaNote.Location = new System.Drawing.Point(419, 41);
            this.lbAlphaNote.Name = "lbAlphaNote";
            this.lbAlphaNote.Size = new System.Drawing.Size(137, 12);
            this.lbAlphaNote.TabIndex = 9;
            this.lbAlphaNote.Text = "(0：透明 ～ 1：不透明)";
            // 
            // tbTou
            // 
            this.tbTou.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tbTou.FormattingEnabled = true;
            this.tbTou.Items.AddRange(new object[] {
            "0",
            "0.1",
            "0.2",
            "0.3",
            "0.4",
            "0.5",
            "0.6",
            "0.7",
            "0.8",
            "0.9",
            "1"});
            this.tbTou.Location = new System.Drawing.Point(331, 37);
            this.tbTou.Name = "tbTou";
            this.tbTou.Size = new System.Drawing.Size(74, 20);
            this.tbTou.TabIndex = 8;
            this.tbTou.SelectedIndexChanged += new System.EventHandler(this.tbTou_SelectedIndexChanged);
            // 
            // hcCheckBox
            // 
            this.hcCheckBox.AutoSize = true;
            this.hcCheckBox.Location = new System.Drawing.Point(138, 40);
            this.hcCheckBox.Name = "hcCheckBox";
            this.hcCheckBox.Size = new System.Drawing.Size(96, 16);
            this.hcCheckBox.TabIndex = 7;
            this.hcCheckBox.Text = "Windows透過";
            this.hcCheckBox.UseVisualStyleBackColor = true;
            // 
            // lbAlpha
            // 
            this.lbAlpha.AutoSize = true;
            this.lbAlpha.Location = new System.Drawing.Point(251, 41);
            this.lbAlpha.Name = "lbAlpha";
            this.lbAlpha.Size = new System.Drawing.Size(77, 12);
            this.lbAlpha.TabIndex = 1;
            this.lbAlpha.Text = "印影の透明度：";
            // 
            // tsgb
            // 
            this.tsgb.Controls.Add(this.tsaCheckBox);
            this.tsgb.Controls.Add(this.outFileNameTB);
            this.tsgb.Controls.Add(this.outDirTB);
            this.tsgb.Controls.Add(this.tsaURLTextBox);
            this.tsgb.Controls.Add(this.lbTsaPasswd);
            this.tsgb.Controls.Add(this.lbTsaUser);
            this.tsgb.Controls.Add(this.lbTsaUrl);
            this.tsgb.Location = new System.Drawing.Point(13, 11);
            this.tsgb.Name = "tsgb";
            this.tsgb.Size = new System.Drawing.Size(594, 122);
            this.tsgb.TabIndex = 17;
            this.tsgb.TabStop = false;
            this.tsgb.Text = "タイムスタンプ";
            // 
            // tsaCheckBox
            // 
            this.tsaCheckBox.AutoSize = true;
            this.tsaCheckBox.Location = new System.Drawing.Point(36, 89);
            this.tsaCheckBox.Name = "tsaCheckBox";
            this.tsaCheckBox.Size = new System.Drawing.Size(84, 16);
            this.tsaCheckBox.TabIndex = 7;
            this.tsaCheckBox.Text = "TSAを使用";
            this.tsaCheckBox.UseVisualStyleBackColor = true;
            // 
            // outFileNameTB
            // 
            this.outFileNameTB.Location = new System.Drawing.Point(388, 54);
            this.outFileNameTB.Name = "outFileNameTB";
            this.outFileNameTB.Size = new System.Drawing.Size(163, 21);
            this.outFileNameTB.TabIndex = 5;
            this.outFileNameTB.UseSystemPasswordChar = true;
            // 
            // outDirTB
            // 
            this.outDirTB.Location = new System.Drawing.Point(103, 54);
            this.outDirTB.Name = "outDirTB";
            this.outDirTB.Size = new System.Drawing.Size(163, 21);
            this.outDirTB.TabIndex = 4;
            this.outDirTB.UseSystemPasswordChar = true;
            // 
            // tsaURLTextBox
            // 
            this.tsaURLTextBox.Location = new System.Drawing.Point(103, 27);
            this.tsaURLTextBox.Name = "tsaURLTextBox";
            this.tsaURLTextBox.Size = new System.Drawing.Size(448, 21);
            this.tsaURLTextBox.TabIndex = 3;
            // 
            // lbTsaPasswd
            // 
            this.lbTsaPasswd.AutoSize = true;
            this.lbTsaPasswd.Location = new System.Drawing.Point(317, 57);
            this.lbTsaPasswd.Name = "lbTsaPasswd";
            this.lbTsaPasswd.Size = new System.Drawing.Size(65, 12);
            this.lbTsaPasswd.TabIndex = 2;
            this.lbTsaPasswd.Text = "パスワード：";
            // 
            // lbTsaUser
            // 
            this.lbTsaUser.AutoSize = true;
            this.lbTsaUser.Location = new System.Drawing.Point(34, 58);
            this.lbTsaUser.Name = "lbTsaUser";
            this.lbTsaUser.Size = new System.Drawing.Size(53, 12);
            this.lbTsaUser.TabIndex = 1;
            this.lbTsaUser.Text = "ユーザ：";
            // 
            // lbTsaUrl
            // 
            this.lbTsaUrl.AutoSize = true;
            this.lbTsaUrl.Location = new System.Drawing.Point(34, 30);
            this.lbTsaUrl.Name = "lbTsaUrl";
            this.lbTsaUrl.Size = new System.Drawing.Size(65, 12);
            this.lbTsaUrl.TabIndex = 0;
            this.lbTsaUrl.Text = "TSA URL：";
            // 
            // okButton
            // 
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(451, 10);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 23);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // linePanel
            // 
            this.linePanel.BackColor = System.Drawing.SystemColors.ControlDark;
            this.linePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.linePanel.Location = new System.Drawing.Point(0, 0);
            this.linePanel.Name = "linePanel";
            this.linePanel.Size = new System.Drawing.Size(623, 1);
            this.linePanel.TabIndex = 5;
            // 
            // cancelButton
            // 
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(532, 10);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 23);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.resetButton);
            this.bottomPanel.Controls.Add(this.cancelButton);
            this.bottomPanel.Controls.Add(this.linePanel);
            this.bottomPanel.Controls.Add(this.okButton);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 554);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(623, 44);
            this.bottomPanel.TabIndex = 0;
            // 
            // resetButton
            // 
            this.resetButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this.resetButton.Location = new System.Drawing.Point(13, 10);
            this.resetButton.Name = "resetButton";
            this.resetButton.Size = new System.Drawing.Size(75, 23);
            this.resetButton.TabIndex = 7;
            this.resetButton.Text = "リセット";
            this.resetButton.UseVisualStyleBackColor = true;
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // AppPreferencesSetupDialog
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(623, 598);
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.bottomPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AppPreferencesSetupDialog";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "設定";
            this.Load += new System.EventHandler(this.AppPreferencesSetupDialog_Load);
            this.mainPanel.ResumeLayout(false);
            this.printScaleGroupBox.ResumeLayout(false);
            this.printScaleGroupBox.PerformLayout();
            this.lockGroupBox.ResumeLayout(false);
            this.lockGroupBox.PerformLayout();
            this.fontGroupBox.ResumeLayout(false);
            this.fontGroupBox.PerformLayout();
            this.offsetGroupBox.ResumeLayout(false);
            this.offsetGroupBox.PerformLayout();
            this.stampWdgb.ResumeLayout(false);
            this.stampWdgb.PerformLayout();
            this.tsgb.ResumeLayout(false);
            this.tsgb.PerformLayout();
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
