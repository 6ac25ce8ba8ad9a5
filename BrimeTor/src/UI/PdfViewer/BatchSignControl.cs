/*
 * Runs batch signing of files described by a JSON request, and uploads batches of files. The
 * caller passes the request to SetData, which parses it into signInfo. When the form loads,
 * BtnCloudStamp asks for a PIN, checks the certificate and fills an owner-drawn drop-down with
 * stamps. Picking a stamp sets selectedStampItem and shows its preview. OK runs InvokeAbort, which
 * signs every input file with that stamp. Every exit path (OK, Cancel, failed login or PIN, bad
 * input) leaves a JSON string in JsonResult for GetSignResult and normally sets IsFinish. The
 * static BatchUploadFile works without a form instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using BrimeTor.MyException;
using BrimeTor.Token;
using BrimeTor.Properties;
using System.Threading;
using BrimeTor.UI.Dialog;
using System.IO;
using BrimeTor.Util;
using BrimeTor;
using System.Timers;

namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// 批量签章
    /// </summary>
    public partial class BatchSignControl : Form
    {
        /// <summary>
        /// Request shape deserialized by DecodeJson; InputFileList is passed to BatchFilesSign, and
        /// useTsa is copied into AppPreferences.Instance.IsTsa just before signing.
        /// </summary>
        public class BatchSign
        {
            public int Mode;
            public bool useTsa;
            public List<InputFile> InputFileList;
        }

        /// <summary>
        /// Input for BatchUploadFile: UploadPath is the URL given to HttpClient, and Extension is
        /// put in front of each file name, not after it, to form the saved name. A null
        /// UploadFileList or Extension rejects the whole request with -1008.
        /// </summary>
        public class BatchUpload
        {
            public string UploadPath;
            public List<string> UploadFileList;
            public string Extension;
        }

        /// <summary>
        /// One entry of the upload result JSON; FilePath holds the saved name (Extension plus file
        /// name), not the local path.
        /// </summary>
        public struct UploadFileInfo
        {
            /// <summary>
            /// 文件上传路径
            /// </summary>
            public string FilePath;
            /// <summary>
            /// 文件上传结果
            /// </summary>
            public int Result;
        }

        /// <summary>
        /// Result code to message table, filled once by InitialResourceCode in the constructor and
        /// read by GetResult.
        /// </summary>
        private Dictionary<Int32, String> dicResultCode;
        /// <summary>
        /// The drop-down list built in InitialStampList; LoadStamp and listBox_MouseClick reach the
        /// same object through DropDownControl or sender.
        /// </summary>
        private ListBox listBox;
        /// <summary>
        /// The stamp used by InvokeAbort; set to the first stamp by LoadStamp and changed on each
        /// list click. If it is still null at signing time, the result is -1011.
        /// </summary>
        private OBVAVANStamp selectedStampItem;
        private BatchSign signInfo;
        /// <summary>
        /// The string GetSignResult returns; each exit path overwrites it, so the last writer wins.
        /// </summary>
        private string JsonResult;
        private delegate void InvokeCloudStampFinish();
        private Thread RunThread;
        private delegate void DoNothing();
        private event DoNothing onCancel;
        /// <summary>
        /// Assigned at the end of both constructors, so Instance returns the most recently
        /// constructed form.
        /// </summary>
        private static BatchSignControl _instance;
        System.Timers.Timer timer ;
        /// <summary>
        /// Set to true by InvokeAbort's finally and by BtnCancel_Click, and not reset anywhere in
        /// this class.
        /// </summary>
        private bool isFinish = false;
        public static BatchSignControl Instance
        {
            get
            {
                return _instance;
            }
        }
        public bool IsFinish
        {
            get
            {
                return isFinish;
            }
        }

        /// <summary>
        /// InitializeComponent must run before InitialStampList, which sets
        /// dropStamp.DropDownControl. Hiding the ControlBox leaves the OK and Cancel buttons as the
        /// only way to close the form.
        /// </summary>
        public BatchSignControl()
        {
            InitializeComponent();
            InitialStampList();
            MyException.ErrorCodeBook.Intialize();
            onCancel += new DoNothing(CancelMethod);
            picStamp.Visible = false;
            //获取是否采用TSA配置信息  
            new AppPreferences();

            //允许跨线程访问控件
            Control.CheckForIllegalCrossThreadCalls = false;
            InitialResourceCode();
            this.Icon = Resources.stamp_2;
            this.Text = "印章管理器";
            InitialTimer();
            this.ControlBox = false;
            _instance = this;
        }
        /// <summary>
        /// Same setup as the default constructor, plus Opacity. Form.Opacity is clamped to 0..1, so
        /// 0 keeps the form invisible until BtnCloudStamp sets it to full after a successful login.
        /// </summary>
        public BatchSignControl(int opacity)
        {
            InitializeComponent();
            InitialStampList();
            MyException.ErrorCodeBook.Intialize();
            onCancel += new DoNothing(CancelMethod);
            picStamp.Visible = false;
            //获取是否采用TSA配置信息  
            new AppPreferences();

            //允许跨线程访问控件
            Control.CheckForIllegalCrossThreadCalls = false;
            InitialResourceCode();
            this.Icon = Resources.stamp_2;
            this.Text = "印章管理器";
            InitialTimer();
            this.ControlBox = false;
            _instance = this;

            this.Opacity = opacity;
        }

        private void CancelMethod()
        { }

        private void InvokeCloudStamp()
        {
            BtnCloudStamp();
        }

        /// <summary>
        /// A one-shot 1000 ms timer: AutoReset is false, so the Elapsed handler fires once, on a
        /// thread-pool thread.
        /// </summary>
        private void InitialTimer()
        {
            timer = new System.Timers.Timer(1000);
            timer.Elapsed += timer_Elapsed;
            timer.AutoReset = false;
            //使能该定时器
            timer.Enabled = true;
        }

        //定时器处理函数
        void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
        }

        /// <summary>
        /// Replaces the list items and selects the first stamp. The list is then resized to fit all
        /// rows (three stamps at ItemHeight 60 give 180 px by 300 px), and the click handler is
        /// called with null args to set the text and preview. Any exception is swallowed, which
        /// leaves the list partly filled.
        /// </summary>
        private void LoadStamp(List<OBVAVANStamp> list)
        {
            try
            {
                ListBox listBox = (ListBox)dropStamp.DropDownControl;
                listBox.Items.Clear();
                dropStamp.Text = "";
                int BookCount = BookContainer.DocumentPDU.ListStampPDU.Count;

                foreach (var item in list)
                {
                    listBox.Items.Add(item);
                }
                if (listBox.Items.Count > 0)
                {
                    listBox.SelectedIndex = 0;
                    selectedStampItem = (OBVAVANStamp)listBox.SelectedItem;
                    dropStamp.Text = selectedStampItem.Name;
                    listBox.Height = listBox.Items.Count * listBox.ItemHeight;
                    dropStamp.ControlSize = new Size(listBox.Width, listBox.Height);
                    listBox_MouseClick(listBox, null);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// 初始化列表
        /// </summary>
        private void InitialStampList()
        {
            // Owner-drawn, so listBox_DrawItem paints every row. With no MeasureItem handler, each
            // row is ItemHeight (60 px) tall.
            listBox = new ListBox();
            listBox.BorderStyle = BorderStyle.None;
            listBox.DrawMode = DrawMode.OwnerDrawVariable;
            listBox.Cursor = Cursors.Hand;
            listBox.ItemHeight = 60;
            listBox.Width = 300;
            listBox.DrawItem += new DrawItemEventHandler(listBox_DrawItem);
            listBox.MouseClick += new MouseEventHandler(listBox_MouseClick);
            listBox.MouseMove += new MouseEventHandler(listBox_MouseMove);
            dropStamp.DropDownControl = this.listBox;
            // This status box is added on top of the other controls; later status messages go
            // through TipsBox2.Instance.
            TipsBox2 newfrmwin = new TipsBox2();
            newfrmwin.Location = new Point(50, 100);
            this.Controls.Add(newfrmwin);
            newfrmwin.BringToFront();
        }

        /// <summary>
        /// Takes whatever item MouseMove last selected under the cursor, writes its name into the
        /// combo, closes the drop-down, and decodes ImageBinary into the 150×150 stretched preview.
        /// </summary>
        private void listBox_MouseClick(object sender, MouseEventArgs e)
        {
            ListBox listBox = (ListBox)sender;
            if (listBox.Items.Count <= 0)
                return;
            this.selectedStampItem = (OBVAVANStamp)listBox.SelectedItem;
            dropStamp.Text = this.selectedStampItem.Name;//显示被选中的项
            dropStamp.HideDropDown();

            picStamp.SizeMode = PictureBoxSizeMode.StretchImage;
            picStamp.Image = ImageUtil.byteArrayToImage(selectedStampItem.ImageBinary);
            picStamp.Visible = true;
        }

        /// <summary>
        /// A negative index arrives when there is nothing to draw. For a 60 px row, the image is a
        /// 56×56 square inset 2 px, and the text starts at X+65 with its top at (60 − font
        /// height)/2. The image is decoded again on every paint.
        /// </summary>
        private void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }

            ListBox listBox = (ListBox)sender;
            e.DrawBackground();
            Object obj = listBox.Items[e.Index];
            if (obj is OBVAVANStamp)
            {
                OBVAVANStamp item = (OBVAVANStamp)obj;
                String st = item.Name;
                Image img = ImageUtil.byteArrayToImage(item.ImageBinary);
                e.Graphics.DrawImage(img, e.Bounds.X + 2, e.Bounds.Y + 2, e.Bounds.Height - 4, e.Bounds.Height - 4);
                e.Graphics.DrawString(st, this.Font, Brushes.Black, new RectangleF(e.Bounds.X + 5 + e.Bounds.Height, e.Bounds.Y + (e.Bounds.Height - this.Font.Height) / 2, listBox.Width + e.Bounds.Height, e.Bounds.Height));
            }
            e.DrawFocusRectangle();
        }

        /// <summary>
        /// Hover selection: IndexFromPoint returns -1 below the last row, which clears the
        /// selection.
        /// </summary>
        private void listBox_MouseMove(object sender, MouseEventArgs e)
        {
            if (listBox.Items.Count <= 0)
                return;
            listBox.SelectedIndex = listBox.IndexFromPoint(e.Location);
        }

        /// <summary>
        /// Wired to btnOK in the designer. Signing runs on the UI thread while the status box is
        /// shown. InvokeAbort catches its own exceptions, so Close runs whatever result was
        /// recorded.
        /// </summary>
        private void AbortBtn_Click(object sender, EventArgs e)
        {
            TipsBox2.Instance.ShowBox("正在取消");
            InvokeAbort();
            TipsBox2.Instance.HideBox();
            this.Close();
        }

        /// <summary>
        /// Counts files whose Code is non-zero. All failed gives -102, none failed gives 0, and a
        /// mix gives -101; for example, 3 files with 1 failure give -101. The all-failed test comes
        /// first, so an empty list gives -102.
        /// </summary>
        private int getFinishCode(List<OutputFile> listFile)
        {
            int count1 = 0;
            for (int i = 0; i < listFile.Count; i++)
            {
                if (listFile[i].Code != 0)
                    count1++;
            }
            if (count1 == listFile.Count)
            { return -102; }
            else if (count1 == 0)
            { return 0; }
            else
            { return -101; }

        }

        /// <summary>
        /// 签章完毕
        /// </summary>
        private void InvokeAbort()
        {
            try
            {
                // The precondition failures below are thrown as LocalException and turned into
                // JSON by the first catch.
                if (null == signInfo)
                {
                    throw new LocalException(-1008);
                }
                if (null == selectedStampItem)
                {
                    throw new LocalException(-1011);
                }
                string pin = TokenReader.PIN;
                // The TSA flag goes into shared preferences, so it stays set after this call.
                AppPreferences.Instance.IsTsa = signInfo.useTsa;
                List<OutputFile> ListFile = iTextSharpUtil.BatchFilesSign(signInfo.InputFileList, pin, this.selectedStampItem);
                int uCode = getFinishCode(ListFile);
                JsonResult = GetResultString(uCode, ListFile);
                // A null serialization result is reported as -1009.
                if (JsonResult == null)
                {
                    throw new LocalException(-1009);
                }
            }
            catch (LocalException ex)
            {
                SystemLogger.Log("签章程序异常-->CommitBtnInvokeMethod", SystemLogger.LogLevel.ERROR, ex);
                // The exception's own error ID becomes the code, with an empty OutputFileList.
                JsonResult = GetResultString(ex.Error.ID);
                
            }
            catch (Exception ex)
            {
                SystemLogger.Log("签章程序异常-->CommitBtnInvokeMethod", SystemLogger.LogLevel.ERROR, ex);
                JsonResult = GetResultString(-1);
            }
            finally
            {
                // Runs on success and on both catch paths.
                this.isFinish = true;
            }
        }

        /// <summary>
        /// Builds {Result, Code, OutputFileList} with an empty list, so consumers always get an
        /// array; for example, -1012 gives the cancel message. A code missing from the table gives
        /// an empty Result.
        /// </summary>
        public string GetResultString(int code)
        {
            string strresult = GetResult(code);
            List<OutputFile> listFile = new List<OutputFile>();
            var ResultItem = new
            {
                Result = strresult,
                Code = code,
                OutputFileList = listFile
            };
            string postData = JsonHelper.SerializeObject(ResultItem);
            return postData;
        }

        /// <summary>
        /// Same shape as the overload above, but carries the per-file outputs from signing.
        /// </summary>
        public string GetResultString(int code, List<OutputFile> list)
        {
            string strresult = GetResult(code);
            var ResultItem = new
            {
                Result = strresult,
                Code = code,
                OutputFileList = list
            };
            string postData = JsonHelper.SerializeObject(ResultItem);
            return postData;
        }

        /// <summary>
        /// Also called by BtnCloudStamp for every failure, so any JsonResult set before it is
        /// replaced by -1012.
        /// </summary>
        private void BtnCancel_Click(object sender, EventArgs e)
        {
            this.isFinish = true;
            JsonResult = GetResultString(-1012);
            this.Close();
        }

        /// <summary>
        /// 连接云端印章管理器
        /// </summary>
        /// <returns></returns>
        private bool login()
        {
            // Returns false after showing a message: a null certificate ID prompts for a
            // certificate, an invalid UKey certificate shows 2008, and any exception shows 1002.
            // No exception leaves this method.
            try
            {
                string certID = TokenReader.getCertTrustID();
                if (certID == null)
                {
                    MessageBox.Show("请选择数字证书");
                    return false;
                }
                bool res = TokenReader.IsUKeyCertValid();
                if (!res)
                {
                    ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(2008));
                    return false;
                }
            }
            catch
            {
                ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(1002));
                return false;
            }
            return true;
        }

        /// <summary>
        /// 从服务器下载印章
        /// </summary>
        public void BtnCloudStamp()
        {
            // The PinForm result picks one of three paths: OK tries login and the stamp download,
            // Abort shows error 1002 and cancels, and anything else cancels. Each failure ends in
            // BtnCancel_Click, which closes the form.
            this.btn_RefreshStamps.Enabled = false;
            //登陆验证

            PinForm frmPin = new PinForm("打开印章管理器");
            DialogResult dlg = frmPin.ShowDialog(this);

            if (dlg == DialogResult.OK)
            {
                bool exceptionflag = false;
                try
                {
                    if (!login())
                    {
                        TipsBox2.Instance.HideBox();
                        this.btn_RefreshStamps.Enabled = true;
                        JsonResult = GetResultString(-1012);
                        BtnCancel_Click(btnCancel, new EventArgs());
                        return;
                    }
                    // Clamped to full opacity, which reveals a form built with opacity 0.
                    this.Opacity = 100;
                    TipsBox2.Instance.ShowBox("连接云端印章管理器");
                    // Downloads the stamps and shares the PIN with SignerParamWindow before
                    // filling the list.
                    List<OBVAVANStamp> list = StampReader.GetStamps(OptionOBVAVAN.StampCache, true);
                    SignerParamWindow.PIN = TokenReader.PIN;
                    this.LoadStamp(list);
                }
                catch (LocalException ex)
                {
                    // The flag delays the cancel until finally, after the status box is hidden and
                    // the button is re-enabled.
                    exceptionflag = true;
                    ExceptionBox.Show(ErrorLevel.ERROR, ex);
                }
                catch (Exception ex)
                {
                    exceptionflag = true;
                    LocalException le = new LocalException(2000, ex.Message);
                    ExceptionBox.Show(ErrorLevel.ERROR, le);
                }
                finally
                {
                    TipsBox2.Instance.HideBox();
                    this.btn_RefreshStamps.Enabled = true;
                    if (exceptionflag)
                        BtnCancel_Click(btnCancel, new EventArgs());
                }
            }
            else if (dlg == DialogResult.Abort)
            {
                ExceptionBox.Show(ErrorLevel.ERROR, new LocalException(1002));
                this.btn_RefreshStamps.Enabled = true;
                BtnCancel_Click(btnCancel, new EventArgs());
                return;
            }
            else
            {
                JsonResult = GetResultString(-1012);
                this.btn_RefreshStamps.Enabled = true;
                BtnCancel_Click(btnCancel, new EventArgs());
            }
        }

        private void BtnCloudStamp_Click(object sender, EventArgs e)
        {
            this.BtnCloudStamp();
        }

        /// <summary>
        /// Accepts any request with a non-null InputFileList, even an empty one; an empty list
        /// later yields -102 from getFinishCode.
        /// </summary>
        public bool CheckBatchSign(BatchSign info)
        {
            if (info == null)
            {
                return false;
            }
            if (info.InputFileList == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// signInfo is stored even when the check fails; a parse exception returns false.
        /// </summary>
        public bool DecodeJson(string jsonStr)
        {

            try
            {
                this.signInfo = JsonHelper.DeserializeJsonToObject<BatchSign>(jsonStr);
                bool check = CheckBatchSign(this.signInfo);
                return check;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// On failure JsonResult becomes -1008 or -1. On success JsonResult is left as it was, null
        /// for a new form, until OK or Cancel sets it.
        /// </summary>
        public bool SetData(string jsonData)
        {
            try
            {
                bool jsonFormat = this.DecodeJson(jsonData);
                if (!jsonFormat)
                {
                    JsonResult = GetResultString(-1008);
                    return false;
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("Error.PDF.06:签章程序异常-->JsonData", SystemLogger.LogLevel.ERROR, ex);
                JsonResult = GetResultString(-1);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null if no outcome has been recorded yet.
        /// </summary>
        public string GetSignResult()
        {
            return this.JsonResult;
        }


        private void BtnRefresh_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Dictionary.Add throws on a duplicate key. Codes 0, -101 and -102 are batch statuses from
        /// getFinishCode; -1 and -1001..-1012 are error codes.
        /// </summary>
        private void InitialResourceCode()
        {
            dicResultCode = new Dictionary<Int32, String>();
            dicResultCode.Add(0, "成功");
            dicResultCode.Add(-1, "出现异常");
            dicResultCode.Add(-101, "部分完成");
            dicResultCode.Add(-102, "全部失败");
            dicResultCode.Add(-1001, "解析PDF有误");
            dicResultCode.Add(-1002, "调用UKey有误");
            dicResultCode.Add(-1003, "调用PDF签名接口出错");
            dicResultCode.Add(-1004, "调用Word签名接口出错");
            dicResultCode.Add(-1005, "创建签署PDF文档失败");
            dicResultCode.Add(-1006, "图像文件有误");
            dicResultCode.Add(-1007, "电子印章有误");
            dicResultCode.Add(-1008, "Json格式或Json数据有误");
            dicResultCode.Add(-1009, "Json序列化出错");
            dicResultCode.Add(-1010, "Json反序列化出错");
            dicResultCode.Add(-1011, "Java端没有配置使用电子印章");
            dicResultCode.Add(-1012, "用户取消签章操作");
        }

        /// <summary>
        /// Unknown codes return an empty string rather than throwing.
        /// </summary>
        private String GetResult(int resultCode)
        {
            try
            {
                String st = "";
                if (dicResultCode.ContainsKey(resultCode))
                {
                    dicResultCode.TryGetValue(resultCode, out st);
                }
                return st;
            }
            catch
            {
                return "出现异常";
            }
        }

        private void BatchSignControl_Load(object sender, EventArgs e)
        {
          // BeginInvoke queues the PIN prompt so it runs after Load returns and the form is being
          // shown, with the form as owner.
          this.BeginInvoke(new InvokeCloudStampFinish(InvokeCloudStamp));
        }
                
        /// <summary>
        /// Returns 0 only when every file's Result is 0, and -1 otherwise; an empty list gives 0.
        /// </summary>
        private static int GetUploadResult(List<UploadFileInfo> list )
        {
            int count = 0;
            for (int i=0; i< list.Count;i++ )
            {
                if (list[i].Result != 0)
                {
                    count++;
                }
            }

            if (count == 0)
            {
                return 0;
            }            
            else if (count < list.Count)
            {
                return -1;
            }
            else
            {
                return -1;
            }
        }

        private static string SetUploadJson(int code, List<UploadFileInfo> list)
        {
            // A null list becomes empty, so the UploadFileList field is always present in the
            // JSON.
            if (list == null)
            {
                list = new List<UploadFileInfo>();
            }
            var ResultItem = new
            {
                UploadFileList = list,
                Code = code
            };

            string postData = JsonHelper.SerializeObject(ResultItem);
            return postData;
        }

        private static Dictionary<string, string> GetUploadJsonObj(string jsonstr)
        {

            // Any parse failure returns null instead of throwing.
            try
            {                
                Dictionary<string,string> obj = JsonHelper.DeserializeJsonToObject<Dictionary<string,string>>(jsonstr);
                return obj;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 批量上传文件
        /// </summary>
        /// <param name="jsonData"></param>
        public static string BatchUploadFile(string jsonData)
        {
            // Static and independent of the form. Validation errors give the thrown code with an
            // empty list. A failure for one file is recorded as -1 for that file, and the loop
            // goes on to the next.
            string result = "";
            try
            {                
                BatchUpload input = JsonHelper.DeserializeJsonToObject<BatchUpload>(jsonData);
                if (input==null)
                {
                    throw new LocalException(-1008);
                }
                if (input.UploadFileList == null)
                {
                    throw new LocalException(-1008);
                }
                if (input.Extension == null)
                {
                    throw new LocalException(-1008);
                }
                string SelectedName = "";
                string pdfname = "";
                List<UploadFileInfo> Flist = new List<UploadFileInfo>();                
                string fileurl = input.UploadPath;
                string extension = input.Extension;
                for (int i = 0; i<input.UploadFileList.Count; i++)
                {
                    UploadFileInfo fileInfo = new UploadFileInfo();
                    try
                    {
                        SelectedName = input.UploadFileList[i];
                        // The optional prefix eats directories ending in / or \, and filename must
                        // contain a dot. For example, C:\docs\a.pdf with Extension up_ gives
                        // up_a.pdf. A name with no dot fails to match, Result then throws, and the
                        // catch records -1.
                        System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex("^(.+[/\\\\])*(?<filename>(.+)\\.(.+))$");
                        System.Text.RegularExpressions.Match match = rx.Match(SelectedName);
                        string returnfilename = match.Result("${filename}");
                        pdfname = extension + returnfilename;
                        int upResult = UploadFile(fileurl, pdfname, SelectedName);
                        fileInfo.FilePath = pdfname;
                        fileInfo.Result = upResult;
                    }
                    catch
                    {
                        fileInfo.FilePath = pdfname;
                        fileInfo.Result = -1;
                    }
                    Flist.Add(fileInfo);
                }
                int unCode = GetUploadResult(Flist);
                result = SetUploadJson(unCode, Flist);
            }
            catch (LocalException ex)
            {
                result = SetUploadJson(ex.Error.ID, null);
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                SystemLogger.Log(SystemLogger.LogLevel.ERROR, msg);
                result = SetUploadJson(-1, null);
            }
            return result;
        }
        
        /// <summary>
        /// Reads the whole file into memory, with its length cast to int, and posts it as fileData
        /// with SavePath set to fileName. Only a trimmed response equal to "true" in quotes,
        /// compared ignoring case, gives 0. Any other response, or an exception, gives -1.
        /// </summary>
        public static int UploadFile(string url, string fileName , string filePath)
        {
            BrimeTor.Util.HttpClient client = new BrimeTor.Util.HttpClient(url);
            try
            {
                Byte[] datas;
                using (BinaryReader reader = new BinaryReader(new FileStream(filePath, FileMode.Open, FileAccess.Read)))
                {
                    datas = reader.ReadBytes((int)reader.BaseStream.Length);
                }

                client.PostingData.Add("SavePath", fileName);
                client.AttachFile(datas,fileName,"fileData");

                String response = client.GetString().Trim();
                if (response.Equals("\"true\"", StringComparison.CurrentCultureIgnoreCase))
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
                SystemLogger.Log(SystemLogger.LogLevel.ERROR, msg);
                return -1;
            }
            return -1;
        }
        
    }
}
