/*
 * Hosts a PDF viewing and signing control for a COM or browser host and hands almost every public
 * call to the shared PdfViewControl.Instance and to the signer, token, stamp and iTextSharp
 * helpers. The constructor builds four panels, loads error codes, preferences and the trusted
 * certificate chain, then fills the panels with the menu, the button strip and the viewer. It
 * records itself as the static Instance, which later calls reach through NewForm.Instance. Many
 * public methods first check M_OriginalFileName to see whether a document is open, then turn the
 * outcome into an int code, a bool or a string, logging exceptions instead of throwing them.
 * Methods that rewrite a file first close it when it is the open document, and some reopen it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using BrimeTor.UI.Dialog;
using BrimeTor.Verifier;
using BrimeTor.Util;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Signer;
using iTextSharp.text.pdf;
using iTextSharp.text;
using BrimeTor.Token;
using BrimeTor.MyException;
using System.Net.Security;
using BrimeTor.Util.Test;

namespace BrimeTor.UI
{
    /// <summary>
    /// The fixed Guid and the AutoDual class interface let COM clients reach the public members,
    /// and ComSourceInterfaces exposes the four events below to the host through ISignPDFEvents.
    /// </summary>
    [Guid("FB5AD56C-F06C-3019-B26A-4E4A36103C87")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComSourceInterfaces(typeof(ISignPDFEvents))]
    public class NewForm : UserControl, IObjectSafety, IIEProperty
    {

        #region 数据

        /// <summary>
        /// Backing store for AppType; the shown code only stores and returns it.
        /// </summary>
        private string m_AppType;//应用程序自定义. 如: 政府专网
        /// <summary>
        /// Minimum size text in "widthxheight" form, for example "1024x768". ApplyMinSize parses
        /// it; an empty value there means a default taken from the screen working area.
        /// </summary>
        private string m_MinSize;

        /// <summary>
        /// Viewer created in InitPdfControl. Other code in this class reaches the viewer through
        /// PdfViewControl.Instance, not through this field.
        /// </summary>
        private PdfViewControl pdfview;
        /// <summary>
        /// Created in the constructor before InitializeComponent so the object exists when
        /// InitPdfControl adds it to panel4.
        /// </summary>
        private ProgressBarForm progressBar;
        private TipsBox2 tipsBox;
        /// <summary>
        /// Keyword search box that Ctrl+F shows in ProcessCmdKey once a document is open.
        /// </summary>
        private CustomControl.KeyWordControl keyWordControl;

        /// <summary>
        /// Preference store created in LoadAppParameters. The Ctrl+K handler uses it to save
        /// AppPreferences.Instance. It stays null if its constructor throws a non-LocalException,
        /// because that exception is only logged.
        /// </summary>
        public AppPreferences AppPref;

        /// <summary>
        /// Set at the end of every constructor run, so when several controls are built the last one
        /// constructed is the one Instance returns.
        /// </summary>
        private static NewForm mCurrentInstance;

        private bool m_InitFlag1;
        private bool m_InitFlag2;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// panel1 holds the menu and is hidden, panel2 the bottom button strip, panel3 the
        /// style-dependent button panel, and panel4 the viewer with the progress bar, tips box and
        /// keyword box.
        /// </summary>
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;

        #endregion

        #region 数据结构

        /// <summary>
        /// Handler signature for all four events. Three of them pass Macros.STR_EMPTY;
        /// AfterUploadFile passes the upload result text.
        /// </summary>
        public delegate void SignPDFEventHandler(string data);

        #endregion

        #region 属性

        /// <summary>
        /// Plain stored value with no validation; nothing in this class reads it.
        /// </summary>
        public string AppType
        {
            get { return m_AppType; }
            set { m_AppType = value; }
        }

        /// <summary>
        /// 界面最小尺寸
        /// 格式：宽度x高度
        /// </summary>
        public string MinSize
        {
            // Setting this does not change MinimumSize on its own. It takes effect only when
            // ApplyMinSize runs, and the Load handler calls that only in the "2+2+2" button mode.
            get { return m_MinSize; }
            set { m_MinSize = value; }
        }


        #endregion

        #region 事件
        /// <summary>
        /// AfterDelSignature事件处理程序
        /// </summary>
        public event SignPDFEventHandler AfterDelSignature;

        /// <summary>
        /// AfterSignPDF事件处理程序
        /// 签名完成后回调
        /// </summary>
        public event SignPDFEventHandler AfterSignPDF;

        /// <summary>
        /// AfterUploadFile事件处理程序
        /// 上传文件完成后回调    2017-11-30
        /// </summary>
        public event SignPDFEventHandler AfterUploadFile;

        /// <summary>
        /// 当文件打开完成后触发
        /// </summary>
        public event SignPDFEventHandler AfterOpenFile;
        #endregion

        #region 方法


        /// <summary>
        /// 执行AfterDelSignature事件
        /// </summary>
        public void OnAfterDelSignature()
        {
            // The null test skips the call when the host has no subscriber; invoking a null
            // delegate would throw NullReferenceException.
            if (AfterDelSignature != null)
            {
                AfterDelSignature(Macros.STR_EMPTY);
            }
        }

        /// <summary>
        /// 执行AfterSignPDF事件
        /// </summary>
        public void OnAfterSignPDF()
        {
            if (AfterSignPDF != null)
            {
                AfterSignPDF(Macros.STR_EMPTY);
            }
        }

        /// <summary>
        /// 执行AfterUploadFile事件
        /// </summary>
        /// <param name="res">上传返回结果JSON字符串</param>
        public void OnAfterUploadFile(string res)
        {
            if (AfterUploadFile != null)
            {
                // The result text goes to subscribers unchanged.
                AfterUploadFile(res);
            }
        }

        /// <summary>
        /// 执行AfterOpenFile事件
        /// </summary>
        public void OnAfterOpenFile()
        {
            if (AfterOpenFile != null)
            {
                AfterOpenFile(Macros.STR_EMPTY);
            }
        }

        /// <summary>
        /// The order matters. Helpers are created first, InitializeComponent then creates the
        /// panels that LoadMenuAndToolbar fills, and preferences load before the button panel reads
        /// AppPreferences.Instance.UserButton.
        /// </summary>
        public NewForm()
        {
            progressBar = new ProgressBarForm();
            tipsBox = new TipsBox2();
            keyWordControl = new CustomControl.KeyWordControl();
            m_InitFlag1 = true;
            m_InitFlag2 = true;
            SystemLogger.DebugLog("New BrimeTor.UI Object.");

            // The four panels only exist after this call, so LoadMenuAndToolbar must come after
            // it.
            InitializeComponent();//有拖放操作需要

            // A LocalException thrown here leaves the constructor and construction fails; other
            // exceptions are logged inside and construction goes on.
            LoadAppParameters();//初始化全局的参数;

            LoadMenuAndToolbar();//加载菜单区 和工具条

            //插件不需要菜单
            panel1.Visible = false;

            // Publishes this control for static access, for example GetButtonControl and Release
            // both go through NewForm.Instance.
            mCurrentInstance = this;
            // Hiding the control closes the open document, and showing it again moves focus back
            // to the page container.
            this.VisibleChanged += new EventHandler(NewForm_VisibleChanged);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            SystemLogger.DebugLog("Call BrimeTor.UI Object.Dispose.Dispose Object OK.");
        }

        /// <summary>
        /// Sets MinimumSize from a "WxH" string, or from the stored MinSize when the argument is
        /// empty, or from 60 percent by 80 percent of the working area when both are empty. Any
        /// parsing error is swallowed and MinimumSize keeps its old value.
        /// </summary>
        private void ApplyMinSize(String minSize)
        {
            try
            {
                // An empty argument keeps the stored value, so ApplyMinSize("") from the Load
                // handler applies whatever the host set through MinSize.
                m_MinSize = String.IsNullOrEmpty(minSize) ? m_MinSize : minSize;
                int width = 100, height = 100;
                if (String.IsNullOrEmpty(m_MinSize))
                {
                    //使用默认最小尺寸：工作区宽度的60%，高度的80%
                    Screen s = Screen.PrimaryScreen;
                    // The working area is taken for the screen that holds this control. For a
                    // 1920x1040 area the result is 1152 wide (1920 x 0.6) and 832 high (1040 x
                    // 0.8).
                    System.Drawing.Rectangle rect = Screen.GetWorkingArea(this);
                    width = (int)(rect.Width * 0.6);
                    height = (int)(rect.Height * 0.8);
                }
                else
                {
                    // Lowercasing lets "800X600" parse as well as "800x600". The lowercased text
                    // is also written back into the stored value.
                    m_MinSize = m_MinSize.ToLower();
                    // At most two parts with empty entries removed: "1024x768" gives 1024 and 768.
                    // A text such as "1024" gives one part, so sizes[1] throws and the catch
                    // leaves the size unchanged.
                    string[] sizes = m_MinSize.Split(new char[] { 'x' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    width = int.Parse(sizes[0]);
                    height = int.Parse(sizes[1]);
                }
                // Reached only when both numbers parsed; int.Parse failures on text like "axb" go
                // to the empty catch.
                MinimumSize = new Size(width, height);
            }
            catch
            { }
        }

        /// <summary>
        /// 加载菜单区
        /// </summary>
        private void LoadMenuAndToolbar()
        {
            // Each call adds a new menu to panel1. The constructor hides that panel right after.
            CustomControl.MenuControl menu = new CustomControl.MenuControl();
            //菜单区只需要初始化一次
            panel1.Controls.Add(menu);
            menu.Dock = DockStyle.Fill;

            // The button panel in panel3 is chosen from preferences before the bottom strip is
            // added to panel2.
            LoadButtonPanel();

            //按钮条
            CustomControl.ButtomControl c = new CustomControl.ButtomControl();
            // Docked to the bottom of panel2.
            panel2.Controls.Add(c);
            c.Dock = DockStyle.Bottom;

            //设置接受拖放
            this.AllowDrop = true;

            // The viewer is built last, once the surrounding panels are filled.
            InitPdfControl();
        }

        /// <summary>
        /// 2017年5月6日
        /// </summary>
        private void LoadButtonPanel()
        {
            UserControl a = null;
            // Only the exact value "BLUE" selects ButtonControl. Any other value, "2+2+2"
            // included, gets normalButton, even though several methods skip button handling in
            // that mode.
            if ("BLUE".Equals(AppPreferences.Instance.UserButton))
            {
                a = new CustomControl.ButtonControl();
            }
            else
            {
                a = new normalButton();
            }
            // Clearing first leaves exactly one child, so GetButtonControl can rely on index 0.
            panel3.Controls.Clear();
            panel3.Controls.Add(a);
            a.Dock = DockStyle.Fill;
        }

        public IButtonControl GetButtonControl()
        {
            try
            {
                // An empty panel3 throws on index 0 and is caught, returning null. A child that
                // does not implement IButtonControl gives null through the as casts. Callers check
                // for null.
                UserControl userControl = panel3.Controls[0] as UserControl;
                var button = userControl as IButtonControl;
                return button;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetButtonControl", ex);
                return null;
            }

        }

        /// <summary>
        /// Builds a new viewer, docks it to fill panel4, initialises its view once it is in the
        /// panel, and then adds the progress bar, tips box and keyword box to the same panel.
        /// </summary>
        public void InitPdfControl()
        {
            pdfview = new PdfViewControl();
            pdfview.Dock = DockStyle.Fill;
            pdfview.Location = new System.Drawing.Point(0, 0);
            pdfview.Name = "view";
            pdfview.Size = new System.Drawing.Size(628, 648);
            pdfview.TabIndex = 1;
            panel4.Controls.Add(pdfview);
            // InitView runs only after the viewer has been added to panel4.
            pdfview.InitView();
            panel4.Controls.Add(progressBar);
            panel4.Controls.Add(tipsBox);

            //移动一下，防止与提示消息重复
            keyWordControl.Location = new Point(keyWordControl.Location.X + 50, keyWordControl.Location.Y);
            panel4.Controls.Add(keyWordControl);
        }

        /// <summary>
        /// 初始化全局的参数
        /// </summary>
        private void LoadAppParameters()
        {
            try
            {
                // Error codes load first, then preferences, then the trusted certificate chain.
                ErrorCodeBook.Intialize();
                AppPref = new AppPreferences();

                // 加载受信任证书
                CertificateUtil.LoadTrustCertChain();
            }
            catch (LocalException le)
            {
                // Only LocalException is rethrown to the constructor. Every other failure is
                // logged below and loading continues.
                throw le;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("LoadAppPara", ex);
            }
        }

        /// <summary>
        /// 获取唯一实例
        /// </summary>
        public static NewForm Instance
        {
            // Returns the most recently constructed control, or null before any is built.
            get { return mCurrentInstance; }
        }


        /// <summary>
        /// 释放资源
        /// </summary>
        public void Release()
        {
            // Disposes the book view, book container, viewer and the static instance, in that
            // order. The first exception ends the sequence and is swallowed, so any object after
            // it is not disposed.
            try
            {
                SystemLogger.Log("begin release!");
                BookView.Instance.Dispose();
                BookContainer.Instance.Dispose();
                PdfViewControl.Instance.Dispose();
                NewForm.Instance.Dispose();
            }
            catch { }
        }

        #endregion

        #region 安全选项

        ///实现接口IObjectSafety.GetInterfaceSafetyOptions
        public void GetInterfaceSafetyOptions(Int32 riid, out Int32 pdwSupportedOptions, out Int32 pdwEnabledOptions)
        {
            // INTERFACESAFE_FOR_UNTRUSTED_CALLER | INTERFACESAFE_FOR_UNTRUSTED_DATA
            pdwSupportedOptions = 3;
            // Both out values are 3 whatever interface riid names, so the enabled options always
            // equal the supported ones. The setter below ignores what the host asks for.
            pdwEnabledOptions = 3;
        }

        ///实现接口IObjectSafety.SetInterfaceSafetyOptions
        public void SetInterfaceSafetyOptions(Int32 riid, Int32 pdwSupportedOptions, Int32 pdwEnabledOptions)
        {

        }

        #endregion

        #region 拖放文件功能

        //窗口拖放
        private void NewForm_DragDrop(object sender, DragEventArgs e)
        {
            // Opens the first dropped file in the viewer. The PDF title is added to the button
            // control only when the viewer's file name changed, which is how a successful open is
            // detected.
            try
            {
                //获取拖放的字符串
                String[] test = (String[])e.Data.GetData(DataFormats.FileDrop);
                // Only the first path is used when several files are dropped together.
                String FilePath = test[0];
                if (!String.IsNullOrEmpty(FilePath))
                {
                    // The name before the open is kept so the check below can tell whether
                    // DirectOpenFile replaced it.
                    String sOldFileName = PdfViewControl.Instance.M_OriginalFileName;

                    PdfViewControl.Instance.DirectOpenFile(FilePath);

                    // 打开失败不添加pdf标题
                    if (!sOldFileName.Equals(PdfViewControl.Instance.M_OriginalFileName))
                    {
                        // Reached only when the open name changed. The mask is hidden and the new
                        // name is added as a title on the button control.
                        IButtonControl button = NewForm.Instance.GetButtonControl();
                        BookContainer.Instance.SetMaskVisible(false);
                        button.AddPdfTitle(PdfViewControl.Instance.M_OriginalFileName);
                    }

                    // Focus is also set again in finally, so the page container gets focus even
                    // when the open throws.
                    BookContainer.Instance.Focus();
                }
            }
            catch (Exception le)
            {
                SystemLogger.Log("plProDragDrop", le);
            }
            finally
            {
                BookContainer.Instance.Focus();
            }
        }

        //窗口拖放 -- 进入拖放的命名空间
        private void NewForm_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops get the Link effect. Other data keeps the default effect, which
            // refuses the drop, so NewForm_DragDrop only ever sees file lists.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                //允许对象连接拖放操作的源
                e.Effect = DragDropEffects.Link;
            }
        }

        #endregion

        #region 控件初始化_已开放事件函数

        /// <summary>
        /// On load, applies the minimum size only in the "2+2+2" button mode and then starts
        /// TrustWebPdfUtil services. A failure in either is logged and does not stop loading.
        /// </summary>
        private void NewForm_Load(object sender, System.EventArgs e)
        {
            try
            {
                if ("2+2+2".Equals(AppPreferences.Instance.UserButton))
                {
                    ApplyMinSize("");
                }
                // Called on every Load event of this control.
                TrustWebPdfUtil.StartServices();
            }
            catch (Exception le)
            {
                SystemLogger.Log("Load_Main", le);
            }
        }

        //窗口拖放
        private void panel4_DragDrop(object sender, DragEventArgs e)
        {
            // Drag events fire on the control under the pointer, so drops over panel4 are passed
            // to the form handlers, with the form as sender.
            NewForm_DragDrop(this, e);
        }

        //窗口拖放 -- 进入拖放的命名空间
        private void panel4_DragEnter(object sender, DragEventArgs e)
        {
            NewForm_DragEnter(this, e);
        }
        #endregion

        #region 其它外部布局
        #endregion

        #region 接受外部调用
        #endregion

        //调整页面fouce
        public void SetFouce()
        {
            // Hands keyboard focus to the shared page container, the same target the drag and
            // visibility handlers use.
            BookContainer.Instance.Focus();
        }

        /// <summary>
        /// 快捷键支持
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Shortcut handling. Ctrl+F opens keyword search, Ctrl+K opens the preferences dialog,
            // and Ctrl with keypad plus or minus zooms. Any other key goes to the base class.
            if (keyData == (Keys.F | Keys.Control))
            {
                //当没有文档打开的时候，ctrl+f无效
                if (String.IsNullOrEmpty(PdfViewControl.Instance.M_OriginalFileName))
                {
                    // Returning true consumes Ctrl+F even when no document is open, so nothing
                    // else acts on it.
                    return true;
                }
                keyWordControl.Show();
                return true;
            }
            if (keyData == (Keys.K | Keys.Control))
            {
                //AppPreferencesSetup:应用程序偏好设置对话框  2017-11-30
                AppPreferencesSetupDialog dialog = new AppPreferencesSetupDialog();
                // Preferences are copied and saved only when the dialog returns OK.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // The dialog writes into AppPreferences.Instance by reference, and then the
                    // AppPref store saves that same object.
                    dialog.SetAppPrefs(ref AppPreferences.Instance);
                    NewForm.Instance.AppPref.SaveAppPreferences(AppPreferences.Instance);
                }

                // This check runs whether or not the dialog returned OK; when the dialog reports a
                // restart is needed, the http configuration is reloaded.
                if (dialog.IsNeedRestart())
                {
                    TrustWebPdfUtil.ReLoadConfig_http();
                }

                return true;
            }

            // Keys.Add and Keys.Subtract are the numeric keypad plus and minus keys, so Ctrl with
            // the main-row plus or minus falls through to the base class.
            if (keyData == (Keys.Add | Keys.Control))
            {
                //放大
                PdfViewControl.Instance.AddZoomLevel();
                return true;
            }
            if (keyData == (Keys.Subtract | Keys.Control))
            {
                PdfViewControl.Instance.SubZoomLevel();
                //缩小
                return true;
            }

            // Unhandled shortcuts go to the default processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void NewForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            StampReader.Clear(true);
        }

        #region 2017-11-12新增接口
        public string CurrentFile
        {
            // Reads the viewer's CurrentFile. GetFilePath returns M_OriginalFileName instead, and
            // the other members here test that field to decide whether a document is open.
            get { return PdfViewControl.Instance.CurrentFile; }
        }

        /// <summary>
        /// 获取文件内容, 成功返回base64字符串, 失败返回null
        /// </summary>
        /// <returns></returns>
        public string GetPDFContent()
        {
            try
            {
                // Loads the whole current file into memory. Base64 turns every 3 bytes into 4
                // characters, so a 300000 byte file becomes a 400000 character string. Any
                // failure, such as no current file, returns null.
                byte[] fileData = File.ReadAllBytes(PdfViewControl.Instance.CurrentFile);
                string base64 = Convert.ToBase64String(fileData);
                return base64;
            }
            catch
            {

            }
            return null;
        }

        public int GetSignatureCount()
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "GetSignatureCount");
            try
            {
                // -1 stands for both "no document open" and any failure, so callers cannot tell
                // them apart.
                if (String.IsNullOrEmpty(PdfViewControl.Instance.M_OriginalFileName))
                {
                    return -1;
                }
                // Counts signature names from the static PDFSigner.pdfReader instead of rereading
                // the file, so the result reflects whatever that reader currently holds.
                var collection = PDFSigner.pdfReader.AcroFields.GetSignatureNames() as List<string>;
                int count = collection.Count;
                return count;
            }
            catch
            { }
            return -1;
        }

        /// <summary>
        /// 2017-11-29
        /// 获取文件
        /// 获取签名个数// 定义返回值：
        ///   -1    错误   失败
        ///   >=0  签名个数  
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public int GetSignatureCountFromFile(string file)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "GetSignatureCountFromFile");
            // Counts signatures of any file path through PDFSigner, whether or not it is open; the
            // return codes are those documented above.
            return PDFSigner.GetSignatureCount(file);
        }

        public string GetSignatureInfo(int index)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "GetSignatureInfo");
            try
            {
                if (String.IsNullOrEmpty(PdfViewControl.Instance.M_OriginalFileName))
                {
                    return "";
                }
                // Waits on the viewer's background worker with a limit of 1000, a much shorter
                // wait than the 12000 that WaitVerifyFinish uses, so the verify list may be
                // incomplete.
                PdfViewControl.Instance.WaitForWorkerFinish(1000);
                // index is 1-based: index 1 reads listVerify[0]. Index 0, or one past the list
                // end, throws and returns "".
                var verify = VerifySigner.listVerify[index - 1] as VerifySignObject;
                // The verification object is returned as JSON text.
                String data = JsonHelper.SerializeObject(verify);//序列化后
                return data;
            }
            catch (Exception e)
            {
                SystemLogger.Log("GetSignatureInfo", e);
                return "";
            }

        }

        public bool VerifySignature(int index)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "VerifySignature");
            try
            {
                if (String.IsNullOrEmpty(PdfViewControl.Instance.M_OriginalFileName))
                {
                    return false;
                }
                PdfViewControl.Instance.WaitForWorkerFinish(1000);
                var verify = VerifySigner.listVerify[index - 1] as VerifySignObject;
                // A list entry that is not a VerifySignObject becomes null through as and is
                // reported as not valid.
                if (verify == null)
                {
                    return false;
                }

                return verify.IsValid;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 2017-10-26
        /// 接受dwg文件的data作为参数，解析出dwg对签名,JSON形式返回
        /// </summary>
        /// <param name="base64Data"></param>
        /// <returns></returns>
        public string GetSignatureFormData(string base64Data)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "GetSignatureFormData");
            try
            {
                // Bad base64 throws FormatException, which the catch turns into null.
                byte[] data = Convert.FromBase64String(base64Data);
                // The document is parsed from memory with an empty password.
                var listverify = iTextSharpUtil.GetVerifySignObjectFromPDF(data, "");
                if (listverify == null)
                {
                    // "" means the helper found no list, and null means an exception was thrown.
                    return "";
                }
                string json = JsonHelper.SerializeObject(listverify);
                return json;
            }
            catch
            {
                return null;
            }
        }
        public string GetSignatureFromFile(string file)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "GetSignatureFromFile");
            try
            {
                // Same result rules as GetSignatureFormData, but reads a path instead of base64
                // data.
                var listverify = iTextSharpUtil.GetVerifySignObjectFromPDF(file, "");
                if (listverify == null)
                {
                    return "";
                }
                string json = JsonHelper.SerializeObject(listverify);
                return json;
            }
            catch
            {
                return null;
            }
        }

        public string SelectFile()
        {
            // Returns whatever the viewer's file selection returns.
            return PdfViewControl.Instance.SelectFile();
        }

        public string GetFilePath()
        {
            //返回打开的文件路径
            return PdfViewControl.Instance.M_OriginalFileName;
        }

        public string GetVersion()
        {
            try
            {
                // The version is read from the Version key of BrimeTor.ini in the program folder.
                string IniPath = AppPreferences.ProgramFileDir + "\\BrimeTor.ini";
                string version = SystemLogger.ReadIniFile(IniPath, "Version");
                return version;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetVersion", ex);
                // Any read failure is logged and the fixed version text is returned instead.
                return "3.1.2.0";
            }
        }

        /// <summary>
        /// 2017年5月6日
        /// 获取总页数--直接调用，不正确
        /// </summary>
        /// <returns></returns>
        public int GetFilePages()
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "GetFilePages");
            // An empty M_OriginalFileName marks "no document open", and this method returns 0
            // pages for it.
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                return 0;
            }
            return PdfViewControl.Instance.Current_PageCount;
        }

        public int GetCurrentPage()
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "GetCurrentPage");
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                return 0;
            }
            // Returns the viewer's current page number as it stands.
            return PdfViewControl.Instance.Current_PageNum;
        }

        public bool GotoPage(int page)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "GotoPage");
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                return false;
            }
            try
            {
                // Returns true once the viewer call returns without throwing; a page the viewer
                // rejects by throwing gives false.
                PdfViewControl.Instance.GotoPage(page);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public bool GotoBookMark(string bookView)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "GotoBookMark");
            // The bookmark lookup and its bool result come from the viewer.
            return PdfViewControl.Instance.GotoBookMark(bookView);
        }

        public bool SetTimestamp(string url, string user, string password)
        {
            try
            {
                // A null user or password keeps the previously stored value, while the URL is
                // always replaced, even by null.
                if (user != null)
                {
                    AppPreferences.Instance.TsaUser = user;
                }
                if (password != null)
                {
                    AppPreferences.Instance.TsaPasswd = password;
                }
                AppPreferences.Instance.TsaURL = url;
                // Time stamping is switched on every time this succeeds. This method never
                // switches it off.
                AppPreferences.Instance.IsTsa = true;
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void SetLoginCertData(string certData)
        {
            // Stored in the static UserInfo, so it is shared by all users of that class.
            UserInfo.certData = certData;
        }

        /// <summary>
        /// 2017年9月1日
        /// 嵌入信纸模式
        /// </summary>
        /// <param name="sid"></param>
        public void SetVesMode(string sid)
        {
            // The sid is passed on to the viewer unchanged.
            PdfViewControl.Instance.SetVesMode(sid);
        }

        #region 打开PDF文件

        /// <summary>
        /// 2017年6月2日
        /// </summary>
        /// <param name="file"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public Int32 XOpenFile(string file, string password)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "XOpenFile");
            // The password is not passed on. The result codes are those of OpenFile: 0, -1, -2 and
            // -12.
            var res = OpenFile(file);
            return res;
        }

        /// <summary>
        /// 2017-10-16 打开文件，填写完成后添加盖章预览信，已签章
        /// 添加文档写死地址
        /// </summary>
        /// <param name="file"></param>
        /// <param name="password"></param>
        /// <param name="signaturePage">盖章的页码</param> 
        /// <param name="stampXOffset">横向位置偏量的百分比</param>
        /// <param name="stampYOffset">纵向位置偏量的百分比</param>
        /// <returns></returns>
        public Int32 XOpenFileWithStampPosition(string file, string password, Int32 signaturePage, Single stampXOffset, Single stampYOffset)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "XOpenFileWithStampPosition");
            // Unlike XOpenFile this passes the password through, along with the page and the
            // percent offsets for the stamp preview.
            return PdfViewControl.Instance.XOpenFileWithStampPosition(file, password, signaturePage, stampXOffset, stampYOffset);
        }

        /// <summary>
        /// 2017-11-8
        /// 新接口，用于IE http请求中打开BLOB，不打开文件-专用
        /// </summary>
        /// <param name="url">文件</param>
        /// <param name="savePath">要下载保存的文件路径</param>
        /// <returns></returns>
        public Int32 XDownLoadFile(string url, string savePath)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "XDownLoadFile");
            try
            {
                // Only an http or https style prefix is accepted, compared without regard to case.
                // Any other URL returns -2, 0 means the download call returned, and -1 means it
                // threw.
                if (url.StartsWith(Macros.HTTP, StringComparison.OrdinalIgnoreCase))
                {
                    BrimeTor.UI.PdfViewer.PdfViewControl.Instance.DownLoadFileByHttp(savePath, url);
                    return 0;
                }
                return -2;
            }
            catch (Exception e)
            {
                SystemLogger.Log("OpenAndSaveFile", e);
                return -1;
            }
            finally
            {
                // A full garbage collection runs on every exit path.
                GC.Collect();
            }
        }

        /// <summary>
        /// 从Http协议或本地文件复制并打开一个文件（专用）
        /// </summary>
        /// <param name="openfile">文件：http:或本地文件</param>
        /// <param name="savefile">保存的文件</param>
        /// <returns></returns>
        public Int32 OpenAndSaveFile(string openfile, string savefile)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "OpenAndSaveFile");
            try
            {
                // Http sources are downloaded to savefile. Local sources are copied to savefile
                // when it differs and then opened from that copy. Returns 0, -2 for a missing
                // local file, or -1 on an exception.
                if (openfile.StartsWith(Macros.HTTP, StringComparison.OrdinalIgnoreCase))
                {
                    if (String.IsNullOrEmpty(savefile))
                    {
                        // With no save path, the download goes to a new GUID-named .pdf in the
                        // temp folder.
                        savefile = AppPreferences.TempFolder + Guid.NewGuid().ToString() + ".pdf";
                    }
                    PdfViewControl.Instance.DownLoadFileByHttp(savefile, openfile);
                }
                else
                {
                    if (!File.Exists(openfile))
                    {
                        SystemLogger.Log("OpenFile文件不存在：" + openfile);
                        // -2 means the local file does not exist.
                        return -2;
                    }
                    if (String.IsNullOrEmpty(savefile))
                    {
                        // With no save path the file is opened in place.
                        savefile = openfile;
                    }
                    // Copying with overwrite=true replaces an existing savefile. No copy is made
                    // when both paths are the same.
                    if (openfile != savefile)
                        File.Copy(openfile, savefile, true);
                    // The copy is opened, not the source, so later edits change savefile.
                    PdfViewControl.Instance.DirectOpenPDFFile(savefile);
                }
                return 0;
            }
            catch (Exception e)
            {
                SystemLogger.Log("OpenAndSaveFile", e);
                return -1;
            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// 2017年6月2日
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public Int32 OpenFile(string file)
        {
            SystemLogger.Log(Macros.PUBLIC_METHOD + "OpenFile");
            try
            {
                // Http sources are downloaded to a new temp file and return 0 straight away,
                // without the same-file close check below.
                if (file.StartsWith(Macros.HTTP, StringComparison.OrdinalIgnoreCase))
                {
                    //01：获取缓存目录
                    String savefile = AppPreferences.TempFolder + Guid.NewGuid().ToString() + ".pdf";
                    PdfViewControl.Instance.DownLoadFileByHttp(savefile, file);
                    return 0;
                }
                else
                {
                    // -2 means a missing local file.
                    if (!File.Exists(file))
                    {
                        SystemLogger.Log("OpenFile文件不存在：" + file);
                        return -2;
                    }
                }

                // 是相同文件时判断是否成功关闭
                if (PdfViewControl.Instance.M_OriginalFileName == file && !CloseFile())
                {
                    // Reached when the requested file is already open and CloseFile returned
                    // false. -0xC is -12.
                    SystemLogger.Log("关闭文件失败");
                    return -0xC;
                }

                // Reopening the same path goes through the CloseFile above, which waits on the
                // viewer's worker first.
                PdfViewControl.Instance.DirectOpenPDFFile(file);
                return 0;
            }
            catch (Exception e)
            {
                SystemLogger.Log("OpenFile", e);
                return -1;
            }
            finally
            {
                // Memory is cleared on every exit path, the early returns included.
                MemoryManage.ClearMemory();
            }
        }

        /// <summary>
        /// Opens a local or downloaded file of the given type by writing its bytes to a temp file
        /// with that extension, opening it through the viewer, and deleting the temp file. Returns
        /// the viewer's flag, -1 while an earlier document is still being verified or on an
        /// exception, and -2 when the download fails.
        /// </summary>
        public Int32 OpenFileByType(string file, string fileType)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "OpenFileByType");

            try
            {

                // Refuses to open while the viewer reports that verification of the previous
                // document has not finished, and shows a message box.
                if (!PdfViewControl.Instance.IsVerifyFinish)
                {
                    System.Windows.Forms.MessageBox.Show("请等待前一份文档验证完成后再试！");
                    return -1;
                }

                byte[] data = null;
                //01：判断文件是本地的还是 HTTP请求的
                if (file.StartsWith(SignatureData.HTTP, StringComparison.OrdinalIgnoreCase))
                {
                    //2017年10月18日
                    try
                    {
                        //02_01：根据原始文件路径判断是本地路径还是文件流， 拿到文件信息的byte流
                        if (!DownLoadFile.HttpDownloadFile(out data, file))
                        {
                            // The tip is hidden before the error box so the two are not shown
                            // together. Error code 4007 marks a failed download.
                            TipsBox2.Instance.HideTip();
                            BrimeTor.UI.Dialog.ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(4007));
                            return -2;
                        }
                    }
                    catch (Exception e)
                    {
                        // A download exception is shown as error 4000 with its message appended,
                        // and the method returns -2.
                        string msg = "从三个工程协议中获取文件数据失败，请检查签章路径是否输入正确。错误原因：";
                        msg += e.Message;
                        TipsBox2.Instance.HideTip();
                        BrimeTor.UI.Dialog.ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(4000, msg));
                        return -2;
                    }
                }
                else
                {
                    // Local files are read fully into memory and then written out to a temp copy.
                    data = File.ReadAllBytes(file);
                }
                // fileType is appended as is, so it must include the dot: ".dwg" gives
                // "<guid>.dwg".
                string tempFile = AppPreferences.TempFolder + Guid.NewGuid().ToString() + fileType;
                //本地文件需要转化为DATA流，否则打开本地文件失败
                File.WriteAllBytes(tempFile, data);
                string pwd = "";
                // Opened with an empty password; the viewer's flag is passed back to the caller.
                int flag = PdfViewControl.Instance.XOpenFile(tempFile, pwd);

                // The temp file is deleted after XOpenFile returns, so the viewer must have
                // finished reading it by then.
                File.Delete(tempFile);//删除临时文件

                return flag;
            }
            catch (Exception e)
            {
                SystemLogger.Log("OpenFileByType", e);
                return -1;
            }
        }

        /// <summary>
        /// 2017年6月2日
        /// 接受字节流，打开文件（专用）
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public Int32 OpenBuff(byte[] data)
        {
            // Writes the bytes to a new GUID-named .pdf in the temp folder and opens it. Returns
            // 0, or -1 if writing or opening throws. This method does not delete the temp file.
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "OpenBuff");
            try
            {
                //01：创建临时文件
                String tempFile = AppPreferences.TempFolder + Guid.NewGuid().ToString() + ".pdf";
                //02：写入模板文件字节
                File.WriteAllBytes(tempFile, data);

                //03：打开模板文件
                PdfViewControl.Instance.DirectOpenPDFFile(tempFile);
                return 0;
            }
            catch (Exception e)
            {
                SystemLogger.Log("OpenBuff", e);
                return -1;
            }
        }

        /// <summary>
        /// 2017-10-27
        /// 通过文件的报文数据流打开文件，区别于打开HTTP协议返回的文件流，这里的文件流专门用于基于SVG打开相关所有类型文件
        /// CAD，DWG和，DGN等，产生的报文可能与HTTP协议报文不一致，所以，新接口另开接口，方便后续修改
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public Int32 OpenBuffByType(byte[] data, string fileType)
        {
            // Same steps as OpenBuff, but with a caller-chosen extension (dot included) and the
            // viewer's XOpenFile flag as result. The temp file is deleted after opening.
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "OpenBuffByType");
            try
            {
                //01：创建临时文件
                //02：写入模板文件字节
                //03：打开模板文件
                String tempFile = AppPreferences.TempFolder + Guid.NewGuid().ToString() + fileType;
                File.WriteAllBytes(tempFile, data);
                string pwd = "";
                int flag = PdfViewControl.Instance.XOpenFile(tempFile, pwd);

                File.Delete(tempFile);//删除临时文件

                return flag;
            }
            catch (Exception e)
            {
                SystemLogger.Log("OpenBuffByType", e);
                return -1;
            }
        }

        public Int32 OpenFileFromBase64(string base64Str)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "OpenFileFromBase64");
            try
            {
                // Invalid base64 throws FormatException, which is caught and returns -1; valid
                // data follows the OpenBuff path.
                byte[] data = Convert.FromBase64String(base64Str);
                return OpenBuff(data);
            }
            catch (Exception e)
            {
                SystemLogger.Log("OpenFileFromBase64", e);
                return -1;
            }
        }

        #endregion

        /// <summary>
        /// 2017-11-29
        /// 上传文件：
        /// </summary>
        /// <param name="url"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string UploadFile(string url,string fileName)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "UploadFile");
            // Sends the given URL and file name to the viewer's UploadFile2 and returns its result
            // text.
            return PdfViewControl.Instance.UploadFile2(url, fileName);
        }

        public int DeleteTempFiles()
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "DeleteTempFiles");
            // Returns the viewer's result for deleting its temp files.
            return PdfViewControl.Instance.DeleteTempFiles();
        }

        public void SetBlankSignatureName(string name)
        {
            // The name is handed to the viewer's blank signature setting.
            PdfViewControl.Instance.SetBlankSignature(name);
        }

        public string GetStampInfo()
        {
            // Lists the stamps on the token as lines of "index%name%base64image", with 1-based
            // indexes joined by CRLF. For example, two stamps give "1%A%<data>\r\n2%B%<data>".
            // Returns null when there are no stamps and "" on an exception. The stamp reader is
            // cleared on every exit.
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "GetStampInfo");

            try
            {
                // If the token does not initialise, it is logged out and initialised once more.
                // The retry result is only logged; stamps are read either way.
                TokenReader.CheckOBVAVAN_Ukey();
                if (!TokenReader.Initialize())
                {
                    TokenReader.LoginOut();
                    var res = TokenReader.Initialize();
                    SystemLogger.Log("未获取到印章----- 是否再次重新加载:" + res);
                }

                StringBuilder sb = new StringBuilder();
                var listStamp = StampReader.GetStamps("", true);
                if (listStamp.Count == 0)
                {
                    // null means no stamps were found, while "" in the catch means a failure.
                    return null;
                }
                for (int i = 0; i < listStamp.Count; i++)
                {
                    OBVAVANStamp obvavanStamp = listStamp[i];
                    // The line number is i + 1, so the first stamp is numbered 1, not 0.
                    sb.Append((i + 1).ToString() + "%");
                    sb.Append(obvavanStamp.Name);
                    sb.Append("%");
                    // The stamp image bytes are base64 encoded, so the result stays plain text.
                    string bs64_data = Convert.ToBase64String(obvavanStamp.ImageBinary);
                    sb.Append(bs64_data);
                    if (i < listStamp.Count - 1)
                    {
                        //最后一行不要加换行符
                        sb.Append("\r\n");
                    }
                }
                string info = sb.ToString();
                return info;
            }
            catch
            {
                return "";
            }
            finally
            {
                // Clearing in finally also runs after the early null return and after an
                // exception.
                StampReader.Clear(true);
            }
        }
        /// <summary>
        /// 2017年6月2日
        /// </summary>
        /// <returns></returns>
        public bool CloseFile()
        {
            // Returns false when no document is open or when closing throws, and true once the
            // viewer's close call returns.
            try
            {
                SystemLogger.Log(Macros.PUBLIC_METHOD + "CloseFile");
                if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
                {
                    return false;
                }
                // The wait on the viewer's worker comes before the close, and a wait failure is
                // only logged, so the close still runs.
                WaitVerifyFinish();
                PdfViewControl.Instance.CloseFile();
                return true;
            }
            catch (Exception e)
            {
                SystemLogger.Log("CloseFile", e);
                return false;
            }
        }

        /// <summary>
        /// /2017年10月16日
        /// 根据文件的字节流来加载文件， 判断打印预览窗口是否加载完成
        /// </summary>
        /// <returns></returns>
        public bool IsFileOpenFinish()
        {
            // Reports the same IsVerifyFinish flag that OpenFileByType checks before it opens
            // anything.
            return PdfViewControl.Instance.IsVerifyFinish;
        }

        void WaitVerifyFinish()
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "WaitVerifyFinish");

            try
            {
                // Waits with a limit of 12000, the longest wait used in this class. Exceptions are
                // logged and swallowed so that CloseFile goes on.
                PdfViewControl.Instance.WaitForWorkerFinish(12000);
            }
            catch (Exception e)
            {
                SystemLogger.Log("WaitVerifyFinish", e);
            }
        }

        /// <summary>
        /// 2017年5月2日
        /// </summary>
        public void SelectAndSaveAsFile()
        {
            // The viewer handles both the file choice and the saving.
            PdfViewControl.Instance.SelectAndSaveAsFile();
        }

        /// <summary>
        /// 2017年6月2日
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public Int32 SaveAs(string FileName)
        {
            // Returns -3 with no open document, -2 for an empty target name, 0 when the target
            // equals the open file, otherwise the viewer's SaveAsFile flag, and -1 on an
            // exception.
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "SaveAs");
            try
            {
                if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
                {
                    return -3;
                }

                if (String.IsNullOrEmpty(FileName))
                {
                    return -2;
                }

                if (PdfViewControl.Instance.M_OriginalFileName.Equals(FileName))
                {
                    // Saving onto the open file's own path returns 0 without writing anything.
                    return 0;
                }

                Int32 flag = PdfViewControl.Instance.SaveAsFile(FileName);

                return flag;
            }
            catch (Exception e)
            {
                SystemLogger.Log("SaveAs", e);
                return -1;
            }
        }

        public bool Rotate(string dirction)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "Rotate");

            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                return false;
            }
            try
            {
                dirction = dirction.ToLower();
                // The direction text is matched without regard to case. "left" subtracts 90 and
                // "right" adds 90, each modulo 360, and C# keeps the sign of the remainder: from
                // 0, one left turn gives -90, and four give -360 % 360 = 0. Any other text returns
                // false without rotating.
                if (dirction.Equals("left"))
                {
                    //左转
                    MainForm.RotaDegree = (MainForm.RotaDegree - 90) % 360;
                    // The book view redraws after the shared MainForm.RotaDegree has been updated.
                    BookView.Instance.Rotation();
                }
                else if (dirction.Equals("right"))
                {
                    //右转
                    MainForm.RotaDegree = (MainForm.RotaDegree + 90) % 360;
                    BookView.Instance.Rotation();
                }
                else
                {
                    //不识别
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 2017年6月2日
        /// </summary>
        /// <returns></returns>
        public bool IsSigned()
        {
            // Returns the viewer's M_SignatureMark flag; unlike HasSignature it does not count
            // signatures.
            return PdfViewControl.Instance.M_SignatureMark;
        }

        /// <summary>
        /// 2017年6月2日
        /// </summary>
        /// <returns></returns>
        public bool HasSignature()
        {
            // GetSignatureCount returns -1 for "no document" or an error, so both of those give
            // false here, as does 0.
            Int32 sigNum = GetSignatureCount();
            return sigNum > 0;
        }

        /// <summary>
        /// 2017年6月2日
        /// </summary>
        /// <param name="level">缩放级别</param>
        /// <returns></returns>
        public bool SetZoomLevel(float level)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "SetZoomLevel");
            if (PdfViewControl.Instance.M_OriginalFileName.Equals(""))
            {
                return false;
            }
            try
            {
                // The new zoom level is stored first, and then the current page is redrawn so it
                // shows at that level.
                PdfViewControl.Instance.Current_ZoomLevel = level;
                PdfViewControl.Instance.DisplayCurrentPage("2");
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 2017年5月3日
        /// </summary>
        public Boolean SignatureMark { get { return PdfViewControl.Instance.SignatureMark; } }

        /// <summary>
        /// 2017年6月2日
        /// </summary>
        /// <param name="index">按钮index</param>
        /// <param name="visible">按钮状态，true:可用， false：禁用</param>
        public void SetButtonVisible(int index, bool visible)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "SetButtonVisible");
            // Does nothing in the "2+2+2" mode, or when panel3 holds no IButtonControl.
            if (AppPreferences.Instance.UserButton == "2+2+2")
            {
                return;
            }
            IButtonControl buttonControl = NewForm.Instance.GetButtonControl();
            if (buttonControl == null)
            {
                return;
            }
            buttonControl.SetButtonVisible(index, visible);
        }

        /// <summary>
        /// 通过关键字定位签署
        /// </summary>
        /// <param name="file">要盖章文件 - 本地路径</param>
        /// <param name="pin">印章口令</param>
        /// <param name="stampIndex">从0开始</param>
        /// <param name="keyword">盖章定位关键字. 存在则盖章，不存在则不盖章. 返回-27 代表未找到关键字</param>
        /// <returns></returns>
        public int SignByKeyWord(string file, string pin, int stampIndex, String keyword)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "SignByKeyWord");
            try
            {
                // stampIndex counts from 0 for the caller and is shifted to count from 1: 0
                // becomes 1. Exceptions give -9.
                Int32 result = Ep_SignByKeyWord(file, pin, stampIndex + 1, keyword);
                return result;
            }
            catch (Exception e)
            {
                SystemLogger.Log("SignByKeyWord", e);
                return -9;
            }
        }

        /// <summary>
        /// 2017年6月2日
        /// 通过关键字定位签署
        /// </summary>
        /// <param name="file">要盖章文件 - 本地路径</param>
        /// <param name="pin">印章口令</param>
        /// <param name="stampID">印章ID</param>
        /// <param name="keyword">盖章定位关键字. 存在则盖章，不存在则不盖章. 返回-27 代表未找到关键字</param>
        /// <returns></returns>
        public int SignByKeyWord_A(string file, string pin, string stampID, string keyword)
        {
            // Signs at a keyword with a stamp chosen by ID. Returns -12 when the open copy of the
            // same file cannot be closed, -1 for a wrong PIN, -9 on an exception, and otherwise
            // the KeyWordUtil result.
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "SignByKeyWord_A");
            try
            {
                // 是同一份文件时，判断关闭文件是否成功
                if (PdfViewControl.Instance.M_OriginalFileName == file && !CloseFile())
                {
                    // -0xC (-12) is returned before any PIN check, so a document that stays open
                    // blocks signing.
                    SystemLogger.Log("关闭文件失败");
                    return -0xC;
                }
                // 判断PIN是否正确
                if (!CheckPin(pin))
                {
                    // -1 is returned when CheckPin fails, without signing.
                    SystemLogger.Log("印章密码错误！");
                    return -1;//没有整理错误码文件
                }
                SystemLogger.Log("begin KeyWordUtil.SingByKeyWord");
                // This overload takes a stamp ID and a trailing 0, unlike the four-argument call
                // in Ep_SignByKeyWord that takes a stamp index.
                Int32 result = KeyWordUtil.SingByKeyWord(file, pin, stampID, keyword, 0);
                SystemLogger.Log("end KeyWordUtil.SingByKeyWord");
                return result;


            }
            catch (Exception e)
            {
                SystemLogger.Log("SignByKeyWord_A", e);
                return -9;
            }
        }

        #region 打印相关

        /// <summary>
        /// 取得所有的打印机的名称
        /// </summary>
        /// <returns></returns>
        public string GetAllPrinter()
        {
            // Returns PagePrint's text listing of the installed printers.
            return PagePrint.GetAllPrinter();
        }

        public void PrintFileEx(string printerName)
        {
            // Without an open document the request is only logged and nothing prints, while
            // PrintFile shows a message box in that case.
            if (PdfViewControl.Instance.M_OriginalFileName == string.Empty)
            {
                SystemLogger.Log("当前打印文件为空！");
                return;
            }


            PagePrint pp = new PagePrint();
            // Prints to the named printer with no print dialog.
            pp.PrintFile(printerName);
        }

        public void PrintFile()
        {
            if (PdfViewControl.Instance.M_OriginalFileName == string.Empty)
            {
                System.Windows.Forms.MessageBox.Show("当前打印文件为空！");
                return;
            }


            PagePrint pp = new PagePrint();
            // Shows the print window so the user can choose the printer and settings.
            pp.ShowPrintWin();
        }


        #endregion

        #region 新签章接口

        public bool SignFileWithFieldName(string filePath, string pin, string fieldName, int stampIndex)
        {
            // The result comes straight from PDFSigner; nothing is checked or closed here first.
            bool ret = PDFSigner.SignFileWithFieldName(filePath, pin, fieldName, stampIndex);
            return ret;
        }
        public bool SignFileWithPosition(String filePath, String pin, int page,
            int posX, int posY)
        {
            // Always uses stamp index 0; SignFileByStampData below is the same call with a chosen
            // index.
            bool ret = PDFSigner.SignFileWithPosition(filePath, pin, page, posX, posY, 0);
            return ret;
        }

        public bool SignFileByStampData(string filePath, string pin, int page, int posX, int posY, int stampIdx)
        {
            bool ret = PDFSigner.SignFileWithPosition(filePath, pin, page, posX, posY, stampIdx);
            return ret;
        }
        public bool SignFileWithPosition_X(String filePath, String pin, int page,
            int posX, int posY, int stampIdx, int stampType)
        {
            // The integer positions are widened to float for the _X overload, together with the
            // stamp type.
            bool ret = PDFSigner.SignFileWithPosition_X(filePath, pin, page, (float)posX, (float)posY, stampIdx, stampType);
            return ret;
        }

        public String CreateStamp(string text)
        {
            // Builds a virtual stamp from the text and returns only its ID, which
            // SignFileByPosition_A can then take as stampID.
            OBVAVANStamp obvavanStamp = StampReader.GetStampByText(text, StampType.STAMP_VIRTUAL);
            return obvavanStamp.ID;
        }

        public bool SignFileByPosition_A(String filePath, String pin, int page,
            int posX, int posY, String stampID, int stampType)
        {
            // Looks the stamp up by ID through GetExternStamp and passes the stamp object to the
            // signer.
            OBVAVANStamp obvavanStamp = StampReader.GetExternStamp(stampID);
            bool ret = PDFSigner.SignFileWithPosition_X(filePath, pin, page, posX, posY, obvavanStamp, stampType);
            return ret;
        }


        #endregion

        public void Sleep(int ms)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "Sleep");
            // Blocks the thread that called in for ms milliseconds; when that is the UI thread the
            // control stops responding for that long.
            Thread.Sleep(ms);
        }

        //2017-12-26
        public bool UKeyLogin(string pin)
        {
            // Logs in to the token with the PIN and returns TokenReader's result.
            return TokenReader.LoginIn(pin);
        }
        //2017-12-26
        public void UKeyLogout()
        {
            // Logout is done by clearing the stamp reader with true, the same call GetStampInfo
            // makes in its finally.
            StampReader.Clear(true);
        }

        /// <summary>
        /// 2017-11-3
        /// 创建临时文件 用于本地弹出IE窗口预览pdf
        /// </summary>
        /// <param name="b64Data"></param>
        /// <returns></returns>
        public string SaveTempFile(string b64Data)
        {
            // Writes the text to a temp .pdf named from the current UTC time and returns the path,
            // or null on failure. Because the name has one-second resolution, two calls within the
            // same second map to the same path.
            try
            {
                DateTime d1 = DateTime.UtcNow;
                // The format gives an eight-digit date, a space and HH:mm:ss. The colons are
                // replaced by hyphens because Windows file names cannot contain them.
                string dt = d1.ToString("yyyyMMdd HH:mm:ss");
                dt = dt.Replace(":", "-");
                string filePath = AppPreferences.TempFolder + dt + ".pdf";
                // The text is written as is; it is not decoded from base64 here.
                SystemLogger.WriteDataToString(filePath, b64Data);
                return filePath;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// 2017-10-26
        /// 读取文件用于http传输
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public string ReadTempFile(string filePath)
        {
            // Returns SystemLogger's reading of the file as text.
            string res = SystemLogger.ReadDataToString(filePath);
            return res;
        }
        /// <summary>
        /// 2017-09-22 获取加密的签名信息
        /// </summary>
        /// <returns></returns>
        public string Ep_GetSignautreInfo()
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "Ep_GetSignautreInfo");
            try
            {
                DateTime t1 = DateTime.Now;
                // Reads the signature data from the open document's path. With no document the
                // path is empty, the read fails in the callee, and "" comes back.
                string res = Ep_GetSignInfoFromFile(PdfViewControl.Instance.M_OriginalFileName);
                return res;
            }
            catch (Exception e)
            {
                SystemLogger.Log("Ep_GetSignautreInfo", e);
                return "";
            }
        }

        /// <summary>
        /// 2017年5月22日
        /// 从文件中获取签名信息
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public string Ep_GetSignInfoFromFile(string file)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "Ep_GetSignInfoFromFile");
            try
            {
                DateTime t1 = DateTime.Now;
                // The whole file is read into memory and passed to MergeSignUtil as bytes.
                byte[] data = File.ReadAllBytes(file);
                MergeSignUtil msu = new MergeSignUtil();
                string jsonKey = msu.GetSignDataFromPdf(data);
                DateTime t2 = DateTime.Now;
                StringBuilder sb = new StringBuilder();
                // The elapsed time is logged as TimeSpan text followed by "|" and the path.
                string str_t2_t1 = (t2 - t1).ToString();
                sb.Append("Ep_GetSignInfoFromFile 获取签名耗时：");
                sb.Append(str_t2_t1);
                sb.Append("|");
                sb.Append(file);
                SystemLogger.Log(sb.ToString());
                // The signature data text from MergeSignUtil is returned unchanged; failures
                // return "".
                return jsonKey;
            }
            catch (Exception e)
            {
                SystemLogger.Log("Ep_GetSignautreInfo", e);
                return "";
            }
        }

        /// <summary>
        /// 2017-09-22 写入签名并重新加载信息
        /// </summary>
        /// <param name="StampData"></param>
        /// <param name="pdfPath"></param>
        /// <returns></returns>
        public bool Ep_MergeSign(string StampData, string pdfPath, string password)
        {
            // Closes the document first when pdfPath is the open file, so the signed bytes can be
            // written back to that same path. Returns false if that close fails; an exception
            // thrown during the check is swallowed.
            try
            {
                //添加此操作保证加密签章写入用同一份文件
                if (PdfViewControl.Instance.M_OriginalFileName == pdfPath && !CloseFile())
                {
                    SystemLogger.Log("关闭文件失败");
                    return false;
                }
            }
            catch
            {
            }
            try
            {

                SystemLogger.Log("Ep_MergeSign StampData:");
                // Empty stamp data returns false before the file is read.
                if (String.IsNullOrEmpty(StampData))
                {
                    SystemLogger.Log("传入签名信息为空");
                    return false;
                }
                DateTime t1 = DateTime.Now;
                // 2017年10月16日 使用内存数据进行签章
                byte[] pdfData = File.ReadAllBytes(pdfPath);
                byte[] sealData = null;
                MergeSignUtil msu = new MergeSignUtil();
                // sealData receives the signed PDF bytes through ref; on a false result they are
                // not used.
                bool flag = msu.MergeSignatrue_Ep(StampData, pdfData, password, ref sealData);
                if (!flag)
                {
                    SystemLogger.Log("印章写入PDF出错");
                    return false;
                }
                // Overwrites the original path with the signed bytes.
                File.WriteAllBytes(pdfPath, sealData);
                DateTime t2 = DateTime.Now;
                StringBuilder sb = new StringBuilder();
                string str_t2_t1 = (t2 - t1).ToString();
                sb.Append("Ep_MergeSign 写入签名耗时：");
                sb.Append(str_t2_t1);
                sb.Append("|");
                sb.Append(pdfPath);
                SystemLogger.Log(sb.ToString());
                //2017年10月17日 写完文件直接清空内存中的文字
                MemoryManage.ClearMemory();
                return flag;
            }
            catch (Exception e)
            {
                SystemLogger.Log("Ep_MergeSign", e);
                MemoryManage.ClearMemory();
                return false;
            }
        }

        public bool Ep_MergeSignLocal(string StampData)
        {
            SystemLogger.Log("Ep_MergeSignLocal args:");
            // Uses the viewer's last opened file, not the current one, and returns false when
            // there is none. The merge then uses an empty password.
            string pdfPath = PdfViewControl.Instance.M_lastOpenFile;
            if (String.IsNullOrEmpty(pdfPath))
            {
                SystemLogger.Log("Error:没有任何最近打开文档，Ep_MergeSignLocal 不可用");
                return false;
            }
            return Ep_MergeSign(StampData, pdfPath, "");
        }

        public string GetLastOpenFile()
        {
            // Returns the viewer's M_lastOpenFile, the path that Ep_MergeSignLocal signs.
            return PdfViewControl.Instance.M_lastOpenFile;
        }
        /// <summary>
        /// 2017-11-24 加密接口关键字横线盖章
        /// </summary>
        /// <param name="file"></param>
        /// <param name="pin"></param>
        /// <param name="stampIndex"></param>
        /// <param name="keyword"></param>
        /// <returns></returns>
        public int Ep_SignByKeyWord(string file, string pin, int stampIndex, String keyword)
        {
            // Returns -12 if the open copy of the file cannot be closed and -1 on a wrong PIN. An
            // exception thrown during those checks is only logged, and signing below still runs.
            try
            {
                // 是同一份文件时，判断关闭文件是否成功
                if (PdfViewControl.Instance.M_OriginalFileName == file && !CloseFile())
                {
                    SystemLogger.Log("关闭文件失败");
                    return -0xC;
                }
                // 判断PIN是否正确
                if (!CheckPin(pin))
                {
                    SystemLogger.Log("印章密码错误！");
                    return -1;//没有整理错误码文件
                }
            }
            catch (Exception e)
            {
                SystemLogger.Log("Ep_SignByKeyWord CloseFile CheckPin Error:", e);
            }

            try
            {
                SystemLogger.Log("begin KeyWordUtil.SingByKeyWord");
                // The 1-based stamp index from SignByKeyWord is passed through; -9 is returned on
                // an exception.
                Int32 result = KeyWordUtil.SingByKeyWord(file, pin, stampIndex, keyword);
                SystemLogger.Log("end KeyWordUtil.SingByKeyWord");
                return result;
            }
            catch (Exception e)
            {
                SystemLogger.Log("SignByKeyWord_A", e);
                return -9;
            }

        }

        /// <summary>
        /// 2017-11-24 设置最小尺寸 需要在打开文件之前执行
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public void SetMinSize(Int32 width, Int32 height)
        {
            // Sets MinimumSize directly and leaves the stored MinSize text unchanged.
            MinimumSize = new Size(width, height);
        }

        public bool CheckPin(string pin)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "CheckPin");
            //如果是服务器证书验证码为最新的
            if (AppPreferences.Instance.CertType == Macros.CERT_SERVERCERT)
            {
                // With the server certificate type, any PIN is accepted and the token is not
                // touched.
                return true;
            }
            // The token is checked before the PIN login; the login result is the result of this
            // method.
            TokenReader.CheckOBVAVAN_Ukey();
            //登录UKEY
            //2017-10-24 加密接口签章卡死问题
            return TokenReader.LoginIn(pin);
        }

        /// <summary>
        /// 2017-12-12 
        /// 接受JSON中DATA协议中的证书数据，验证是否是当前盖章数据
        /// </summary>
        /// <param name="base64Data">签名数据</param>
        /// <returns>签名数据比对结果</returns>
        public bool CheckMergeData(string base64Data)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "CheckMergeData");
            // The verdict comes from MergeSignUtil.CheckMergeData.
            return MergeSignUtil.CheckMergeData(base64Data);
        }

        /// <summary>
        /// 2017-12-15 
        /// 设置指定按钮的可见状态
        /// </summary>
        /// <param name="index">按钮索引，从0开始</param>
        /// <param name="visible">状态：true可见，false不可见</param>
        public void Ep_SetButttonVisible(int index, bool visible)
        {
            // Same rules as SetButtonVisible, but exceptions are logged instead of reaching the
            // caller.
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "Ep_SetButttonVisible");
            try
            {
                //不显示自己的按钮
                if (AppPreferences.Instance.UserButton == "2+2+2")
                {
                    return;
                }
                IButtonControl buttonControl = NewForm.Instance.GetButtonControl();
                if (buttonControl == null)
                {
                    return;
                }

                buttonControl.SetButtonVisible(index, visible);
            }
            catch (Exception e)
            {
                SystemLogger.Log("Ep_SetButttonVisible", e);
            }
        }

        /// <summary>
        /// 2017-12-18
        /// 添加全局水印文本框
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="text"></param>
        /// <param name="fontSize"></param>
        /// <param name="RotaDegree"></param>
        /// <param name="Opacity"></param>
        /// <param name="pageNum"></param>
        /// <param name="allPage"></param>
        /// <returns></returns>
        public int AddWaterMask(string filePath, string text, int fontSize, int RotaDegree, float Opacity, int pageNum, bool allPage)
        {
            try
            {
                // -2 means the file is missing; the document is not closed in that case.
                if (!File.Exists(filePath))
                {
                    return -2;
                }
                // If the target is the open document it is closed before writing and reopened at
                // the end.
                bool isOpened = false;
                if (filePath.Equals(PdfViewControl.Instance.M_OriginalFileName))
                {
                    CloseFile();
                    isOpened = true;
                }
                // 临时文件名称, 复制到原文档
                float filesize = FileConvertUtil.GetFileSize(filePath, Macros.MEMORY_UNIT.Byte);
                var defaultSize = UserInfo.DefFileSize;
                bool isWarned = false;
                // Five watermark positions passed as pairs, xArr[i] with yArr[i], for example 0.35
                // with 0.20 and 0.5 with 0.50.
                float[] xArr = { 0.35f, 0.5f, 0.65f, 0.2f, 0.8f };
                float[] yArr = { 0.20f, 0.50f, 0.8f, 0.80f, 0.20f };

                // The temp name uses DateTime.Now.Ticks, so it changes with every call.
                String tempFile = AppPreferences.TempFolder + DateTime.Now.Ticks + ".pdf";
                // The text is drawn in black with the given size, rotation and opacity, on pageNum
                // or on every page when allPage is true; isWarned is always false here.
                int flag = iTextSharpUtil.AddWaterMask(filePath, tempFile, text, xArr, yArr, RotaDegree, fontSize, Color.Black, Opacity, pageNum, allPage, isWarned);
                if (flag == 0)
                {
                    // The watermarked copy overwrites the source only when the helper returned 0.
                    File.Copy(tempFile, filePath, true);
                    // 删除临时文件
                    FileConvertUtil.DeleteFile(tempFile);
                }
                // 打开原文档
                if (isOpened)
                {
                    // The document is reopened whether or not watermarking succeeded; OpenFile's
                    // own result is not checked.
                    OpenFile(filePath);
                }
                return flag;
            }
            catch (IOException ex)
            {
                SystemLogger.Log("AddTextWatermark.文件占用", ex);
                // IOException, for example a file in use, gives -4; other exceptions give -1.
                return -4;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("AddTextWatermark.文件占用", ex);
                return -1;
            }
            finally
            {
                MemoryManage.ClearMemory();
            }
        }

        /// <summary>
        /// 2017-12-14 生成二维码Iamge添加到PDF
        /// </summary>
        /// <param name="filePath">输入文件路径</param>
        /// <param name="text">二维码信息</param>
        /// <param name="listPage">添加到的页码列表</param>
        /// <param name="X">横向位置百分比</param>
        /// <param name="Y">纵向位置百分比</param>
        /// <param name="scale">缩放比例(暂时设为1）</param>
        /// <param name="errorCorrect">容错级别(暂时设为4)</param>
        /// <returns>执行状态码</returns>
        public int AddQRCode(string filePath, string text, List<int> listPage, float X, float Y, float scale, int errorCorrect)
        {
            try
            {
                // Text over 256 characters gives -2 before any file or token work.
                if (text.Length > 256)
                {
                    SystemLogger.Log("二维码信息长度大于256");
                    return -2;
                }
                bool isOpened = false;
                // If the target is the open document it is closed now and reopened after writing.
                if (filePath.Equals(PdfViewControl.Instance.M_OriginalFileName))
                {
                    CloseFile();
                    isOpened = true;
                }
                // 临时文件名称, 复制到原文档
                float filesize = FileConvertUtil.GetFileSize(filePath, Macros.MEMORY_UNIT.Byte);
                var defaultSize = UserInfo.DefFileSize;
                Stream ownerStream = new MemoryStream();
                // The stream is passed by ref so the helper can replace it while it builds the
                // image; a null image gives -3.
                iTextSharp.text.Image qrCodeImage = ImageUtil.GetQRCodeImage(text, scale, errorCorrect, ref ownerStream);
                if (qrCodeImage == null)
                {
                    return -3;
                }
                // The existence check runs after closing and after the image is built, so a
                // missing file gives -4 only after the open document has already been closed.
                if (!File.Exists(filePath))
                {
                    return -4;
                }
                // Temp name based on ticks; the QR copy overwrites the source only when AddQRCode
                // returns 0.
                var tempFile = AppPreferences.TempFolder + DateTime.Now.Ticks + ".pdf";
                // Adds the image at percent position X and Y on each page in listPage, using a
                // fixed anchor label meaning top-left corner.
                int res = iTextSharpUtil.AddQRCode(filePath, tempFile, qrCodeImage, listPage, X, Y, "左上角");
                if (res == 0)
                {
                    File.Copy(tempFile, filePath, true);
                    // 删除临时文件
                    FileConvertUtil.DeleteFile(tempFile);
                }
                // 打开原文档
                if (isOpened)
                {
                    OpenFile(filePath);
                }
                return res;
            }
            catch (IOException ex)
            {
                SystemLogger.Log("AddTextWatermark.文件占用", ex);
                // A file in use gives -6; other exceptions give -1.
                return -6;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("AddQRCode", ex);
                return -1;
            }
            finally
            {
                MemoryManage.ClearMemory();
            }
        }

        /// <summary>
        /// 2017-12-18 获取机器信息
        /// </summary>
        /// <returns>机器信息</returns>
        public string GetComputerInfo()
        {
            try
            {
                // Returns the helper's machine description text, or null when it throws.
                string res = ComputerInfoUtil.GetComputerInfo();
                return res;
            }
            catch (Exception e)
            {
                SystemLogger.Log("GetComputerInfo", e);
                return null;
            }
        }

        /// <summary>
        /// 2017-12-20 设置信任证书列表
        /// </summary>
        /// <param name="listID">证书分割字符串列表</param>
        public void SetTrustList(string listID)
        {
            try
            {
                // Splits on Macros.SPLIT_CHAR and drops empty entries, so with separator S the
                // text "a S S b" adds only a and b.
                string[] split = { Macros.SPLIT_CHAR };
                var array = listID.Split(split, StringSplitOptions.RemoveEmptyEntries);
                foreach (var trustCertFn in array)
                {
                    // Entries are added to the static list without clearing it or removing
                    // duplicates, so repeated calls add up.
                    UserInfo.ListTrustID.Add(trustCertFn);
                }
            }
            catch (Exception e)
            {
                SystemLogger.Log("AddTrustCert", e);
            }
        }

        /// <summary>
        /// 2017-12-20 删除印章
        /// </summary>
        /// <param name="file">印章路径</param>
        /// <param name="pin">印章pin</param>
        /// <param name="saveFile">保存路径</param>
        /// <returns>执行状态码</returns>
        public int RemoveStamp(string file, string pin, string saveFile)
        {
            // Closes the document first when it is the file being changed; CloseFile's result is
            // not checked.
            if (PdfViewControl.Instance.M_OriginalFileName == file)
            {
                CloseFile();
            }
            // The result code comes from PDFSigner.
            int res = PDFSigner.RemoveStamp(file, pin, saveFile);
            return res;
        }

        public string GetCertList(bool bJson)
        {
            SystemLogger.DebugLog(Macros.PUBLIC_METHOD + "GetCertList");
            try
            {
                // Returns certificate names either as a JSON array, such as ["A","B"], or as lines
                // joined by CRLF, such as "A\r\nB", with no trailing line break. Any failure gives
                // "".
                string[] nameList = TrustWebPdfUtil.GetCertNameList();
                string certInfo = "";
                // With bJson the names go into a list so the JSON helper outputs an array.
                if (bJson)
                {
                    //序列化
                    List<string> list = new List<string>();
                    list.AddRange(nameList);
                    certInfo = JsonHelper.SerializeObject(list);
                }
                else
                {
                    StringBuilder sb = new StringBuilder();
                    int num = nameList.Length;
                    for (int i = 0; i < num; i++)
                    {
                        sb.Append(nameList[i]);
                        // The line break is left out after the last name.
                        if (i != num - 1)
                        {
                            // 不是最后一条加个换行
                            sb.Append("\r\n");
                        }
                    }
                    certInfo = sb.ToString();
                }
                return certInfo;
            }
            catch (Exception ex)
            {
                return "";
            }
        }
        public void SelectCert(string certName)
        {
            // Sets the token's certificate index to the position of the matching name. With
            // duplicate names the last match wins, and with no match the index stays as it was.
            string[] nameList = TrustWebPdfUtil.GetCertNameList();
            int num = nameList.Length;
            for (int i = 0; i < num; i++)
            {
                if (nameList[i] == certName)
                {
                    // CertIndex uses the same 0-based order as GetCertNameList.
                    TokenReader.CertIndex = i;
                }
            }
        }
        public void TestReadStamp()
        {
            // Calls the stamp reading routine of TestSignUtil.
            TestSignUtil.TestReadStamp();
        }
        public void SetSavePath(string savePath)
        {
            // Passes the save path to TestSignUtil.
            TestSignUtil.SetSavePath(savePath);
        }

        /// <summary>
        /// 2018-3-5 Visible窗口事件
        /// 当IE关闭的时候就release，使暗码不会显示
        /// </summary>
        private void NewForm_VisibleChanged(object sender, EventArgs e)
        {
            // When the control becomes hidden, an open document is closed, which also waits on the
            // viewer's worker. When it is shown again, focus returns to the page container.
            if (!this.Visible)
            {
                if (!String.IsNullOrEmpty(PdfViewControl.Instance.M_OriginalFileName))
                {
                    // 当IE关闭的时候就release，使暗码不会显示
                    this.CloseFile();
                }
            }
            else
            {
                //恢复页面显示  2017-12-12
                var bookContainer = BookContainer.Instance;
                // Focus goes back to the shared page container when the control is shown again.
                bookContainer.Focus();
            }
        }
        #endregion

        #region 组件设计器生成的代码

        /// <summary>
        /// Creates the four panels and applies their layout from resources. It also wires panel4's
        /// drag events, which forward to the form handlers, and the form's Load, DragDrop and
        /// DragEnter handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewForm));
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel4
            // 
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            this.panel4.DragDrop += new System.Windows.Forms.DragEventHandler(this.panel4_DragDrop);
            this.panel4.DragEnter += new System.Windows.Forms.DragEventHandler(this.panel4_DragEnter);
            // 
            // NewForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.ForeColor = System.Drawing.Color.FromArgb(75, 75, 75);
            this.Name = "NewForm";
            this.Load += new System.EventHandler(this.NewForm_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.NewForm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.NewForm_DragEnter);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
