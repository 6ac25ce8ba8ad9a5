using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;
using System.Text;

using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;

using iTextSharp.text;
using iTextSharp.text.pdf;

using OBVAVAN.Util;
using BrimeTor.Util;

using BrimeTor.UI.Dialog;
using BrimeTor.Token;
using BrimeTor.MyException;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Threading;
using System.ComponentModel;

namespace OBVAVAN.Util
{
    /*----javascript client API ------*/
    public class PdfSigner
    {
        /// <summary>
        /// Backing value for CurrentTrustID; it holds the empty string until a caller sets it.
        /// </summary>
        private static string  trustID = "";
        /// <summary>
        /// Maps the hash string of a file path to its named mutex. Only InitMutex adds entries and
        /// GetMutex reads them, so each path gets at most one Mutex object in this process.
        /// </summary>
        private static Dictionary<string, Mutex> mapMutex = new Dictionary<string, Mutex>();
        /// <summary>
        /// Threshold in minutes that IsTimeOut compares against the gap between two calls.
        /// </summary>
        public static int timeoutSpan = 30;
        public static int stampType = 0;
        /// <summary>
        /// Last file read by GetSignatureInfo or GetVerifyInfo, exposed through OpenFilePath.
        /// </summary>
        private static string openFilePath;
        /// <summary>
        /// Password that GetVerifyInfo last received, returned by GetFilePWD.
        /// </summary>
        private static string filePWD;

        /// <summary>
        /// Path to flag: true when the file was registered as opened through the "Ex" route.
        /// AutoRemoveStamp reads the flag to choose its response shape.
        /// </summary>
        private static Dictionary<string, bool> mapOpenFile = new Dictionary<string, bool>();
        public static Dictionary<string, string> mapPassword = new Dictionary<string, string>();
        /// <summary>
        /// Results of background signature reads. The key is the Base64 form of the file name and
        /// the value is the JSON from GetSignatureInfo, which may be an error JSON. Writes happen
        /// under verifyLocker.
        /// </summary>
        public static Dictionary<string, string> mapVerifyInfo = new Dictionary<string, string>();
        /// <summary>
        /// Created in Init; stampTime and StampSetup call SaveAppPreferences through it, so they
        /// depend on Init having run.
        /// </summary>
        private static AppPreferences appref;
        /// <summary>
        /// Stamp type captured from the preferences at Init, kept as the baseline that
        /// ReSetConfigStampType restores after SetConfigStampType changes it.
        /// </summary>
        private static string m_StampType;

        /// <summary>
        /// Serializes WaterMarkPreivew calls so only one preview is built at a time.
        /// </summary>
        private static object locker_watermark = new Object();
        private static object locker_getStamp = new Object();
        /// <summary>
        /// Paths written by PdfSigned or RemoveStamp. GetSignatureInfo and GetVerifyInfo remove one
        /// occurrence and pass bRefresh false for that single read; later reads refresh again.
        /// </summary>
        private static List<string> listSignFile = new List<string>(); 

        /// <summary>
        /// Set by SetStamps and CheckPin and cleared by ClearAllStamp. GetStamps returns it as the
        /// certificate when the configured CertType is "CSPCert".
        /// </summary>
        public static X509Certificate2 LoginCert;
        /// <summary>
        /// Seal type set through SetSealType (for example "CloudKeyStamp" in GetCloudKeyStamp) and
        /// reset to "" by ClearAllStamp.
        /// </summary>
        static string _sealType;

        /// <summary>
        /// Both folders are copied from AppPreferences in Init and stay null until then.
        /// </summary>
        public static string TempFolder = null;
        public static string CertFolder = null;

        static List<OBVAVANStamp> stampList;
        public static string OpenFilePath
        { get { return openFilePath; } }
        /// <summary>
        /// Reset to null whenever the user picks a new file through GetSelectFilePath.
        /// </summary>
        public static string currFilePath = null;
        /// <summary>
        /// PDF password used by both PdfSigned overloads, with null treated as "".
        /// GetSelectFilePath resets it to null.
        /// </summary>
        static string m_Password = null;
        /// <summary>
        /// Stored only after CheckPin passes every check, then passed to AddQRCode. ClearAllStamp
        /// empties it.
        /// </summary>
        public static string PIN = "";

        public static string GetFilePWD()
        {
            return filePWD;
        }

        /// <summary>
        /// Guards the writes to mapVerifyInfo made by background GetSignatureInfoWorker threads.
        /// </summary>
        static object verifyLocker = new object();

        public static string CurrentTrustID { get => trustID; set => trustID = value; }

        /// <summary>
        /// Creates the mutex for a file once and registers it under the hash key. Any failure, in
        /// hashing or in creating the Mutex, is only logged, so GetMutex later returns null and
        /// callers run unlocked.
        /// </summary>
        static void InitMutex(string filePath)
        {            
            try
            {               
                //获取文件的SHA1哈希值
                byte[] bb = BrimeTor.Util.Cryptography.HashUtil.ComputeHash("SHA1", filePath);
                // The hash bytes become the string used both as the dictionary key and as the OS
                // mutex name, so every caller that hashes the same path reaches the same lock.
                string strHashValue = StringUtil.ByteToStringUnicode(bb);

                // Only the first call for a key creates a Mutex; repeat calls for the same file
                // reuse it.
                if (!mapMutex.ContainsKey(strHashValue))
                {
                    string name = strHashValue;
                    // initiallyOwned is false, so creating the mutex does not lock it. A named
                    // mutex is shared by name across processes on the machine, not only within
                    // this one.
                    Mutex mt = new Mutex(false, name);
                    mapMutex.Add(name, mt);
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("InitMutex", ex);
            }

        }
      
        /// <summary>
        /// Looks up the mutex by recomputing the same hash as InitMutex. It returns null when
        /// hashing fails or when InitMutex (run by GetVerifyInfo) never registered this path;
        /// callers treat null as "no locking".
        /// </summary>
        public static Mutex GetMutex(string filePath)
        {          
            string strHashValue;
            try
            {
                byte[] bb = BrimeTor.Util.Cryptography.HashUtil.ComputeHash("SHA1", filePath);
                strHashValue = StringUtil.ByteToStringUnicode(bb);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetMutex", ex);
                return null;
            }
            if (mapMutex.ContainsKey(strHashValue) == false)
            {
                return null;
            }
            return mapMutex[strHashValue];
        }
        /// <summary>
        /// Runs the startup steps in order: load preferences and capture the stamp type, copy the
        /// folders, load error codes, update the certificate chain, empty the temp folder, import
        /// the local certificate, make sure a disk GUID exists, and create the stamp ini. An
        /// exception stops the remaining steps, and only its stack trace is logged.
        /// </summary>
        public static void Init()
        {
            try
            {
                
                appref = new AppPreferences();
                // m_StampType is captured here so ReSetConfigStampType can later undo any
                // SetConfigStampType change.
                m_StampType = AppPreferences.Instance.StampType;

                TempFolder = AppPreferences.TempFolder;
                CertFolder = AppPreferences.CertFolder;
                BrimeTor.MyException.ErrorCodeBook.Intialize();
                TrustWebPdfUtil.UpdateCertChain();
                // Clears leftovers such as the converted files written by ConvertToPDF in earlier
                // runs.
                DeleteAllTempFiles();
                AddCertFile();

                InitDiskGuid();
                TrustWebPdfUtil.CreateTrustStampIni();
            }
            catch (Exception ex)
            {
                SystemLogger.Log(ex.StackTrace);
            }
        }

        /// <summary>
        /// Swaps in a freshly loaded preferences object only when loading returns one. On null or
        /// an exception it returns false and the old Instance stays active. m_StampType is not
        /// recaptured.
        /// </summary>
        public static bool ReLoadConfig()
        {
            try
            {
                var newObj = AppPreferences.LoadAppPreferences();
                if (newObj == null) return false;
                AppPreferences.Instance = newObj;
                return true;

            }
            catch (Exception ex)
            {
                SystemLogger.Log("ReLoadConfig", ex);
                return false;
            }
        
        }
        /// <summary>
        /// 添加证书文件
        /// </summary>
        static void AddCertFile()
        {
            // Imports localhost.pfx from the cert folder into the current user's personal store.
            // UserKeySet with PersistKeySet keeps the private key in the user profile after this
            // object is gone. A missing file or a bad password is logged and Init goes on.
            try
            {
                var certPath = AppPreferences.CertFolder + "localhost.pfx";
                var password = "123456";
                var cert = new X509Certificate2(certPath, password, X509KeyStorageFlags.UserKeySet | X509KeyStorageFlags.PersistKeySet);

                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                // MaxAllowed opens the store with the highest access the user has, which Add needs
                // for writing.
                store.Open(OpenFlags.MaxAllowed);
                store.Add(cert);
                store.Close();

            }
            catch (Exception ex)
            {

                SystemLogger.Log("AddCertFile", ex);
            }

        }
        /// <summary>
        /// 初始化硬盘GUID
        /// </summary>
        static void InitDiskGuid()
        {
            // A GUID is created only when GetDiskGuid returns null or empty, so an existing one is
            // never replaced.
            string str = ComputerInfoUtil.GetDiskGuid();
            if (String.IsNullOrEmpty(str))
            {
                ComputerInfoUtil.CreateDiskGuid();
            }
        }


        /// <summary>
        /// 获取证书类型
        /// </summary>
        /// <returns></returns>
        public static string GetCertType()
        {

            // Returns the configured certificate type, or an empty string when no preferences are
            // loaded.
            if (AppPreferences.Instance != null)
            {


                return AppPreferences.Instance.CertType;
            }
            return string.Empty;
        }

        public static string SealType
        {
            get { return _sealType; }
        }
        public static void SetSealType(string sealType)
        {
            _sealType = sealType;
        }
        
        public static void SetUserCertType(string val)
        { 
            BrimeTor.Util.UserInfo.SetCertType(val);
            
        }

        //获取配置文件中印章模式
        public static string GetConfigStampType()
        {
            // Returns an empty string when no preferences are loaded.
            if (AppPreferences.Instance != null)
            {
                return AppPreferences.Instance.StampType;
            }
            return string.Empty;
        }
        public static void SetConfigStampType(string _stampType)
        {
            // Changes only the in-memory preferences, without saving them, and does nothing when
            // none are loaded.
            if (AppPreferences.Instance != null)
            {
                AppPreferences.Instance.StampType = _stampType;
            }
        }
        public static void ReSetConfigStampType()
        {
            // Returns without change when Init captured no stamp type. Unlike SetConfigStampType,
            // it assumes Instance is not null.
            if (String.IsNullOrEmpty(m_StampType)) return;
            AppPreferences.Instance.StampType = m_StampType;
        }

        /// <summary>
        /// 删除文件
        /// </summary>
        /// <returns></returns>
        bool DeleteTempFiles()
        {
            // Deletes only the top-level files of the temp folder, because GetFiles is not
            // recursive. Returns false when the folder is missing or a delete fails, and files
            // deleted before that failure stay deleted.
            var tempFolder = AppPreferences.TempFolder;

            if (Directory.Exists(tempFolder))
            {
                var dirInfo = new DirectoryInfo(tempFolder);
                var files = dirInfo.GetFiles();
                try
                {
                    foreach (FileInfo file in files)
                    {
                        File.Delete(file.FullName);
                    }
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// 盖时间章
        /// </summary>
        /// <param name="serverUrl"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        public static void stampTime(string serverUrl, string password, string userName, bool isTsa)
        {
            // Stores the time-stamp server URL, credentials and on/off flag in the preferences and
            // saves them; it places no stamp itself. It needs appref from Init.
            AppPreferences.Instance.TsaURL = serverUrl;
            AppPreferences.Instance.TsaPasswd = password;
            AppPreferences.Instance.TsaUser = userName;
            AppPreferences.Instance.IsTsa = isTsa;

            appref.SaveAppPreferences(AppPreferences.Instance);

        }

        /// <summary>
        /// True while SelectFile or SaveFile is showing its dialog, so IsOpenLock lets other code
        /// see that a dialog is up.
        /// </summary>
        static bool bOpenLock = false;

        public static bool IsOpenLock()
        {
            return bOpenLock;
        }
        /// <summary>
        /// Shows a single-select open dialog inside a ButtomForm and returns the path that form
        /// reports. The filter also offers Office and WPS formats, although GetSelectFilePath
        /// accepts only PDFs.
        /// </summary>
        public static string SelectFile()
        { 
            bOpenLock = true;
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.AutoUpgradeEnabled = true;
            dialog.Multiselect = false;
            dialog.Title = "请选择文件";
            // Each filter entry is a "label|patterns" pair, and the pairs are joined by further
            // "|" characters, so the concatenated pieces must keep that alternation.
            dialog.Filter = "所有文件(*.pdf;*.doc;*.docx;*.xlsx;*xls;*.pptx;*.ppt;*.wps;*.et;*.dps;*.rtf)|*.pdf;*.doc;*.docx;*.xlsx;*xls;*.pptx;*.ppt;*.wps;*.et;*.dps;*.rtf" +
                              "|PDF文件 (*.PDF)|*.pdf|Word文件(*.doc;*.docx)|*.doc;*.docx|Excel文件(*.xlsx;*xls)|*.xlsx;*xls|PowerPoint文件(*.ppt;*.pptx)" +
                              "|*.ppt;*.pptx|WPS文字文件(*.wps)|*.wps|WPS表格文件(*.et)|*.et|WPS演示文件(*.dps)|*.dps";
            SimpleHttp.ButtomForm buttomForm = new SimpleHttp.ButtomForm(dialog, true);
            buttomForm.ShowDialog();
            bOpenLock= false;
            return buttomForm.FilePath;
        }
        public static string GetFilePathJson(string fileName)
        {

            // The path is Base64 encoded before it goes into the data field of a success JSON with
            // code 0.
            var fp = StringUtil.StringToBase64String(fileName);
            var dp = new { code = 0, message = "Success", data = fp };
            string comRes = JsonHelper.SerializeObject(dp);
            return comRes;
        }

        /// <summary>
        /// 缓存文件，是否用OpenViewEx打开的
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="bOpenEx"></param>
        public static void AddOpenFile(string filePath, bool bOpenEx = false)
        {
            // Registers or overwrites the "Ex" flag for a path; removing first keeps Add from
            // throwing on an existing key.
            if (mapOpenFile.ContainsKey(filePath))
            {
                mapOpenFile.Remove(filePath);
                mapOpenFile.Add(filePath, bOpenEx);
            }
            else
            {
                mapOpenFile.Add(filePath, bOpenEx);
            }

        }

        /// <summary>
        /// Unregistered paths report false.
        /// </summary>
        public static bool IsOpenExFile(string filePath)
        {
            var res = false;
            if (mapOpenFile.ContainsKey(filePath))
            {
                res = mapOpenFile[filePath];
            }
            return res;
        }
        /// <summary>
        /// 调出打开文件对话框
        /// </summary>
        /// <returns></returns>
        public static string GetSelectFilePath()
        {
            // Resets the current path and password, then lets the user pick a file. An empty pick
            // raises LocalException 4005 and a non-PDF file raises 4006; both reach the caller.
            try
            {
                currFilePath = null;
                m_Password = null;
                var filePath = PdfSigner.SelectFile();
                if (String.IsNullOrEmpty(filePath))
                {
                    throw new LocalException(4005, "用户取消打开文档");
                }
                if (FileConvertUtil.IsPdf(filePath) == false)
                {
                    throw new LocalException(4006, "只能打开PDF文档");
                }
                return filePath;
            }
            catch (LocalException lex)
            {
                throw lex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        

        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="data"></param>
        public static void SaveFile(byte[] data)
        {
            // Asks for a target path in a save dialog and writes data there. Any failure,
            // including an unusable or empty path, is only logged, and the caller gets no result
            // either way.
            try
            {
                bOpenLock = true;
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "pdf files (*.pdf)|*.pdf";
                dialog.FileName = "";
                dialog.AddExtension = true;
                SimpleHttp.ButtomForm buttomForm = new SimpleHttp.ButtomForm(dialog, false);
                buttomForm.ShowDialog();
                bOpenLock = false;
                var filePath = buttomForm.FilePath;

                SaveAsFile(data, filePath);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("SaveFile", ex);
            }
        }
        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="data"></param>
        /// <param name="toFileName"></param>
        public static void SaveAsFile(byte[] data, string toFileName)
        {
            // FileMode.Create truncates an existing file, so the target ends up holding exactly
            // data. Exceptions go to the caller.
            BinaryWriter bw = new BinaryWriter(new FileStream(toFileName, FileMode.Create, FileAccess.Write));
            bw.Write(data);
            bw.Flush();
            bw.Close();

        }

        /// <summary>
        /// 获取http文件
        /// </summary>
        /// <param name="httpFile"></param>
        /// <returns></returns>
        public static byte[] GetHttpFile(String httpFile)
        {
            // A path starting with "http" in any case, which includes "https", is downloaded;
            // anything else is read from disk. Any failure, including a null argument, is logged
            // and gives null.
            SystemLogger.Log("file path:" + httpFile);
            try
            {
                if (httpFile.StartsWith("http", StringComparison.CurrentCultureIgnoreCase))
                {
                    var bb = iTextSharpUtil.DownLoadHttpFile(httpFile);
                    return bb;
                }
                else
                {
                    var bb = File.ReadAllBytes(httpFile);
                    return bb;
                }

            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetHttpFile", ex);
                return null;
            }

        }

        /// <summary>
        /// 删除所有临时文件
        /// </summary>
        public static bool DeleteAllTempFiles()
        {
            // Same deletion as DeleteTempFiles but static and used by Init. The inner rethrow is
            // caught by the outer handler, so the result is true only when the folder exists and
            // every top-level file was deleted.
            try
            {
                var tempFolder = AppPreferences.TempFolder;

                if (Directory.Exists(tempFolder))
                {
                    var dirInfo = new DirectoryInfo(tempFolder);
                    var files = dirInfo.GetFiles();
                    try
                    {
                        foreach (FileInfo file in files)
                        {
                            File.Delete(file.FullName);
                        }
                        return true;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
                return false;
            }
            catch 
            {
                return false;
            }
        }
        /// <summary>
        /// 删除临时文件
        /// </summary>
        /// <param name="fileName"></param>
        public static void DeleteTempFile(string fileName)
        {
            // Deletes the given path when it exists, so a missing file is not an error; a failed
            // delete goes to the caller.
            var tempFolder = AppPreferences.TempFolder;

            try
            {
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
            catch (Exception ex)
            {
                throw ex;

            }
        }
        public static string pdfPassword
        {
            get { return m_Password; }
        }

        /// <summary>
        /// 获取签名信息 异步 
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <param name="password">密码</param>
        public static void GetSignatureInfo_Asyn(String fileName, String password)
        {
            // Replaces a null password with "" and runs GetSignatureInfoWorker on a background
            // thread. The result arrives later in mapVerifyInfo under the Base64 form of fileName.
            password= password == null ? "" : password;
            var para = new String[] { fileName, password };
            ThreadUtil.BeginThread(GetSignatureInfoWorker, null, para);
        }
        private static void GetSignatureInfoWorker(object sender, DoWorkEventArgs e)
        {
            // The argument array packed by GetSignatureInfo_Asyn: index 0 is the file name, index
            // 1 the password.
            var para = (String[])e.Argument;
            var fileName = para[0];
            var password = para[1];
            var encodeFile = StringUtil.StringToBase64String(fileName);
            // bAddFileData is false here, unlike the default. GetSignatureInfo catches its own
            // errors, so resultData is always a string, which may be error JSON.
            var resultData = GetSignatureInfo(fileName, password, false );
            lock (verifyLocker) {
                // A newer result replaces an older one for the same file.
                if (mapVerifyInfo.ContainsKey(encodeFile))
                {
                    mapVerifyInfo.Remove(encodeFile);
                    mapVerifyInfo.Add(encodeFile, resultData);
                }
                else {
                    mapVerifyInfo.Add(encodeFile, resultData);
                }
            }
          
        }
        /// <summary>
        /// 获取签名信息
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public static string GetSignatureInfo(String fileName, String password, bool bAddFileData = true)
        {
            // Asks TrustWebPdfUtil for the signature data and logs the file size in MB and the
            // elapsed time. A null fileName raises LocalException -101, and that error, like every
            // other failure, comes back as error JSON rather than an exception. openFilePath is
            // set only on success.
            try
            {
                var fileSize = FileConvertUtil.GetFileSize(fileName, "mb");
                var di1 = DateTime.Now;
                password = password == null ? "" : password;
                if (fileName == null) throw new LocalException(-101);

                var bRefresh = true;
                // After PdfSigned or RemoveStamp this file is in listSignFile; one entry is
                // removed and bRefresh becomes false for this read only.
                if (listSignFile.Contains(fileName))
                {
                    bRefresh = false;
                    listSignFile.Remove(fileName);
                }

                var resultData = TrustWebPdfUtil.GetSignatureInfo(fileName, password, bAddFileData, bRefresh);



                openFilePath = fileName;
                DateTime di2 = DateTime.Now;
                Log("GetSignatureInfo ", fileSize, ((di2 - di1).ToString()));

                return resultData;
            }
            catch (LocalException lex)
            {
                var com_res = GetErrString(lex);
                return com_res;
            }
            catch (Exception e)
            {
                var com_res = GetErrString(e);
                return com_res;
            }
        }

     


        /// <summary>
        /// 复位STAMP,在登录前必须复位
        /// </summary>
        public static void ClearAllStamp(bool bLogOut)
        {

            // Resets the signing state in TrustWebPdfUtil together with PIN, LoginCert and the
            // seal type, so a later login starts from an empty state.
            TrustWebPdfUtil.Clear(bLogOut);
            PIN = "";
            LoginCert = null;
            _sealType = "";
        }

         /// <summary>
         /// Each certificate entry is "name#container", and the name itself may contain '#', so the
         /// last segment is taken as the container and the earlier ones are joined back together.
         /// Example: "A#B#C1" gives name "A#B" and container "C1". RemoveEmptyEntries drops empty
         /// segments, and an entry with fewer than two segments makes splitList[1] throw to the
         /// caller.
         /// </summary>
         public static string GetCertListEx()
        {

            var nameList = TrustWebPdfUtil.GetCertNameList();
            var certList = new certObject[nameList.Length];
            for (int i = 0; i < nameList.Length; i++)
            {
                var certInfo = nameList[i];
                var splitList = certInfo.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                var certName = splitList[0];
                var certContaimer = splitList[1];
                if (splitList.Length > 2)
                {
                    var strSb = new System.Text.StringBuilder();
                    // nn is the index of the last segment, the container. The loop rebuilds the
                    // name from segments 0 to nn-1.
                    var nn = splitList.Length - 1;
                    for (int j = 0; j < nn; j++)
                    {
                        if (j != 0)
                        {
                            strSb.Append("#");
                        }
                        strSb.Append(splitList[j]);
                    }
                    certName = strSb.ToString();
                    certContaimer = splitList[nn];

                }
                certList[i] = new certObject()
                {
                    certName = certName,
                    certContaimer = certContaimer
                };
            }
            // The array is wrapped in a code 0 success object, unlike GetCertList.
            var res = new { code = 0, message = "Success", data = certList };
            return JsonHelper.SerializeObject(res);
        }
        /// <summary>
        /// 获取证书列表
        /// </summary>
        /// <returns></returns>
        public static string GetCertList()
        {
            // Uses the same name/container split as GetCertListEx but returns the bare JSON array
            // without the code/message wrapper.
            var nameList = TrustWebPdfUtil.GetCertNameList();
            var certList = new certObject[nameList.Length];
            for (int i = 0; i < nameList.Length; i++)
            {
                var certInfo = nameList[i];
                var splitList = certInfo.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                var certName = splitList[0];
                var certContaimer = splitList[1];
                if (splitList.Length > 2)
                {
                    var strSb = new System.Text.StringBuilder();
                    var nn = splitList.Length - 1;
                    for (int j = 0; j < nn; j++)
                    {
                        if (j != 0)
                        {
                            strSb.Append("#");
                        }
                        strSb.Append(splitList[j]);
                    }
                    certName = strSb.ToString();
                    certContaimer = splitList[nn];

                }
                certList[i] = new certObject()
                {
                    certName = certName,
                    certContaimer = certContaimer
                };
            }            
            return JsonHelper.SerializeObject(certList);
        }

        /// <summary>
        /// 获取拥证可用印章列表
        /// </summary>
        /// <returns></returns>
        public static bool HasStampList(string stampType)
        {
            // An empty stampType falls back to the configured type, and the list is requested
            // without a refresh. The result is true only when the list is non-empty and
            // UserInfo.cert is set.
            bool bRefresh = false;
            if (String.IsNullOrEmpty(stampType))
            {
                stampType = GetConfigStampType();
            }
            var list = GetStampList(stampType,bRefresh);

            var ret = false;
            if (list.Count > 0 && BrimeTor.Util.UserInfo.cert != null) { ret = true; };
            return ret;
        }
        /// <summary>
        /// Thin pass-through so every stamp list request in this class goes through TrustWebPdfUtil
        /// with an explicit refresh flag.
        /// </summary>
        private static List<OBVAVANStamp> GetStampList(string stampType, bool bRefresh)
        {
            var list = TrustWebPdfUtil.GetStampList(stampType,bRefresh);
            return list;
        }
        /// <summary>
        /// 获取所有印章
        /// </summary>
        /// <returns></returns>
        public static List<OBVAVANStamp> GetAllStampList()
        {
            // Returns every stamp regardless of type; GetStampData searches this list by ID.
            var list = StampReader.GetAllStamp();
            return list;
        }
        /// <summary>
        /// 加水印预览
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="text"></param>
        /// <param name="style"></param>
        /// <param name="FontSize"></param>
        /// <param name="FontColor"></param>
        /// <param name="alpha"></param>
        /// <returns></returns>
        public static string WaterMarkPreivew(string filePath, string text, string style, string FontSize, string FontColor, string alpha)
        {
            // FontSize goes through Convert.ToInt32, so a non-numeric size throws to the caller.
            // The lock is held for the whole preview build.
            lock (locker_watermark)
            {
                var colorVal = StringUtil.GetColorFromString(FontColor, alpha);
                var size = Convert.ToInt32(FontSize);
                //加水印函数
                var res = TrustWebPdfUtil.CreateWaterMaskPreview(filePath, "", text, colorVal, size, style);
                return res;
            }
        }
        /// <summary>
        /// 二维码预览
        /// </summary>
        /// <param name="text"></param>
        /// <param name="level"></param>
        /// <param name="scale"></param>
        /// <returns></returns>
        public static string QRCodePreview(string text, string level, string scale)
        {
            // The scale is parsed with the invariant culture, so "1.5" is read the same way on any
            // system locale.
            var errorLevel = Convert.ToInt32(level);
            var fScale = (float)Convert.ToDouble(scale, System.Globalization.CultureInfo.InvariantCulture);
            var res = TrustWebPdfUtil.CreateQRCodePreview(text, errorLevel, fScale);
            return res;
        }
        /// <summary>
        /// 添加水印
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="text"></param>
        /// <param name="style"></param>
        /// <param name="FontSize"></param>
        /// <param name="FontColor"></param>
        /// <returns></returns>
        public static int AddWaterMark(string filePath, string text, string style, string FontSize, string FontColor, string alpha, string PageRange)
        {
            // Locks the file's mutex if one exists, builds the colour and page list, and adds the
            // watermark. A LocalException (such as -112 for a bad page range) goes to the caller,
            // and any other failure returns -111. The mutex is thread-affine, so releasing it in
            // finally on the same thread is what keeps WaitOne and ReleaseMutex paired.
            var fileLock = GetMutex(filePath);
            try
            {

                if (fileLock != null)
                {
                    fileLock.WaitOne();
                }
                else
                {
                    SystemLogger.Log("AddWaterMark fileLock == null");
                }
                // The first and last characters are stripped before splitting. Example:
                // "(255,0,0)" becomes "255,0,0", giving red 255, green 0, blue 0. A value with
                // more wrapper characters makes Convert.ToByte fail, which leads to -111.
                var strRGB = FontColor.Substring(1, FontColor.Length - 2);
                var bytes = strRGB.Split(',');
                var red = Convert.ToByte(bytes[0]);
                var green = Convert.ToByte(bytes[1]);
                var blue = Convert.ToByte(bytes[2]);

                // The colour is always fully opaque; transparency travels separately as alphaVal.
                var colorVal = System.Drawing.Color.FromArgb(255,
                                   red, green, blue);

                // Invariant culture, so "0.5" parses on any locale.
                var alphaVal = (float)Convert.ToDouble(alpha, System.Globalization.CultureInfo.InvariantCulture);


                var size = Convert.ToInt32(FontSize);
                var listPage = GetPageList(PageRange);
                // An empty list means no token of PageRange parsed, so the watermark is refused
                // before the file is touched.
                if (listPage.Count == 0)
                {
                    throw new LocalException(-112, "输入的页码格式不正确");
                }
                //加水印函数
                var res = TrustWebPdfUtil.AddWaterMark(filePath, "", text, size, style, alphaVal, colorVal, listPage);
                //延时200毫秒
                Thread.Sleep(200);
                // The 200 ms pause runs inside the try block, so the file stays locked until
                // finally releases it afterwards.
                return res;
            }
            catch (LocalException lex)
            {
                throw lex;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("AddWaterMark", ex);
                return -111;
            }
            finally
            {
                if (fileLock != null)
                {
                    fileLock.ReleaseMutex();
                }
            
            }
        }

        /// <summary>
        /// 获取页码列表
        /// </summary>
        /// <param name="textPage"></param>
        /// <returns></returns>
        public static List<int> GetPageList(string textPage)
        {
            // Splits on commas. "a-b" adds every page from a to b inclusive, and a plain number
            // adds that page. Example: "1,3-5,x" gives [1,3,4,5]. Unparsable tokens are skipped,
            // an unparsable range end counts as 0 (so "5-" adds nothing and "-3" adds 0 to 3),
            // "5-3" adds nothing, and duplicates are kept. A null input ends in the catch and
            // returns an empty list.
            var listPage = new List<int>();
            try
            {
                var splitList = textPage.Split(',');

                for (int i = 0; i < splitList.Length; i++)
                {
                    var pageNum = 0;
                    var bConvert = false;
                    var item = splitList[i];
                    //连续的
                    if (item.Contains("-"))
                    {
                        int n1 = 0, n2 = 0;
                        var group1 = item.Split('-');
                        // Only the first two parts of the range are read, so "3-4-5" is treated as
                        // 3 to 4.
                        bConvert = int.TryParse(group1[0], out pageNum);
                        if (bConvert)
                        {
                            n1 = pageNum;
                        }
                        bConvert = int.TryParse(group1[1], out pageNum);
                        if (bConvert)
                        {
                            n2 = pageNum;
                        }
                        for (int j = n1; j <= n2; j++)
                        {
                            listPage.Add(j);
                        }
                    }
                    else
                    {
                        bConvert = int.TryParse(item, out pageNum);
                        if (bConvert)
                        {
                            listPage.Add(pageNum);
                        }
                    }


                }
            }
            catch (Exception)
            {
            }
            return listPage;
        }

        /// <summary>
        /// 添加二维码V4
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="QrCodePath"></param>
        /// <param name="strSignature"></param>
        /// <param name="jsonListQRCodeInfo"></param>
        /// <returns></returns>
        public static int AddQrCode_V4(string filePath, string QrCodePath, string strSignature,
             string jsonListQRCodeInfo)
        {
            
            // Locks the file's mutex if present, then converts each QR code's fractional corners
            // into page coordinates before calling AddQRCode with the stored PIN. strSignature
            // must parse as a boolean ("true"/"false"). PageIdx is 1-based, so 0 or a page past
            // the end throws and the call returns -111. A LocalException goes to the caller.
            var fileLock = GetMutex(filePath);
            try
            {
                if (fileLock != null)
                {
                    fileLock.WaitOne();
                }
                else
                {
                    SystemLogger.Log("AddQrCode fileLock == null");
                }
                var listQRCodeInfo = BrimeTor.Util.JsonHelper.DeserializeJsonToList<QRCodeInfo>(jsonListQRCodeInfo);
                var boolSignature = Convert.ToBoolean(strSignature);
                var pageSize = BrimeTor.Util.TrustWebPdfUtil.GetAllPageSize(filePath, "");
                foreach (var item in listQRCodeInfo)
                {
                    // Example: on a 595×842 page, LX 0.1 and LY 0.5 become 59.5 and 421.
                    var vXY = ConvertToAbsPos(pageSize[item.PageIdx - 1], item.LX, item.LY, item.RX, item.RY);
                    item.LX = vXY[0];
                    item.LY = vXY[1];
                    item.RX = vXY[2];
                    item.RY = vXY[3];
                }
                var res = BrimeTor.Util.TrustWebPdfUtil.AddQRCode(filePath, QrCodePath, boolSignature, listQRCodeInfo, PIN);

                //延时200毫秒
                Thread.Sleep(200);
                return res;
            }
            catch (LocalException lex)
            {
                throw lex;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("AddQrCode_V4", ex);
                return -111;
            }
            finally
            {
                if (fileLock != null)
                {
                    fileLock.ReleaseMutex();
                }

            }
        }
        /// <summary>
        /// 创建时间章
        /// </summary>
        /// <param name="text"></param>
        /// <param name="FontSize"></param>
        /// <param name="FontFamily"></param>
        /// <param name="FontColor"></param>
        /// <returns></returns>
        public static string CreateTimeStamp(string text, string FontSize, string FontFamily, string FontColor, int Style)
        {
            // Builds a one-off time seal from text. Its ID is "TimeSeal_" plus the current ticks,
            // which GetStampData recognises by prefix. The font settings are saved with the
            // caller's original colour string, and the stamp is returned as a JSON list with one
            // element.
            var fontColor = StringUtil.GetColorFromString(FontColor);
            var strID = "TimeSeal_" + DateTime.Now.Ticks.ToString();
            var strColor = ColorTranslator.ToHtml(fontColor);
            var stamp = StampReader.GetStampByText(text, FontSize, FontFamily, strColor, "OnceMode");
            stamp.ID = strID;
            var arrayList = new List<OBVAVANStamp>();
            arrayList.Add(stamp);
            var jsonString = TrustWebPdfUtil.ConvertToJson(arrayList);
            TrustWebPdfUtil.SaveFontInfo(FontSize, FontFamily, FontColor, Style.ToString());
            return jsonString;
        }


        /// <summary>
        /// 盖时间章
        /// </summary>
        /// <returns></returns>
        public static OBVAVANStamp CreateTimeStamp()
        {
            // Builds a date-time seal from the saved font settings, with the colour fixed to
            // black. Style keys "style0" to "style3" map to 0 to 3, and any other value stays 1.
            // Any failure is logged and returns null.
            try
            {
                var config = AppPreferences.Instance;
                var fontInfo = StampReader.DecodeFontInfo(config.FontInfo);
                var FontFamily = fontInfo[0];
                var FontSize = fontInfo[1];
                var Style = fontInfo[2];
                var style = 1;
                switch (Style)
                {
                    case "style0": style = 0; break;
                    case "style1": style = 1; break;
                    case "style2": style = 2; break;
                    case "style3": style = 3; break;
                }
                var strID = "TimeSeal_" + DateTime.Now.Ticks.ToString();
                var strColor = ColorTranslator.ToHtml(System.Drawing.Color.Black);
                //保存字体信息
                TrustWebPdfUtil.SaveFontInfo(FontSize, FontFamily, strColor, style.ToString());

                var stamp = StampReader.GetStampByDateTime();
                stamp.ID = strID;

                return stamp;

            }
            catch (Exception ex)
            {
                SystemLogger.Log("CreateTimeSeal", ex);
                return null;
            }
        }

        /// <summary>
        /// 根据文本生成印章
        /// </summary>
        /// <param name="text"></param>
        /// <param name="FontSize"></param>
        /// <param name="FontFamily"></param>
        /// <param name="FontColor"></param>
        /// <returns></returns>
        public static string CreateStampByText(string text, string FontSize, string FontFamily, string FontColor, bool bSave)
        {

            // Creates or reuses a text stamp. The lookup ID is the lowercase hex MD5 of text,
            // size, family and HTML colour joined without separators, so identical inputs give the
            // same ID. bSave picks the user-defined list and "SaveMode"; otherwise the text-stamp
            // list and "TempMode". Both lists are refreshed first. The result is the found or
            // generated stamp's ID, or "" when generation returns null.
            var colorStr = "";
            if (!String.IsNullOrEmpty(FontColor))
            {
                //RGB(0,0,0)             
                FontColor = FontColor.Substring(1, FontColor.Length - 2);
                // The colour must look like "(r,g,b)"; after stripping the outer characters,
                // "(0,0,0)" becomes "0,0,0" and then "#000000". An empty colour leaves colorStr as
                // "".
                var bytes = FontColor.Split(',');

                var red = Convert.ToByte(bytes[0]);
                var green = Convert.ToByte(bytes[1]);
                var blue = Convert.ToByte(bytes[2]);

                var colorVal = System.Drawing.Color.FromArgb(255,
                                   red, green, blue);

                colorStr = ColorTranslator.ToHtml(colorVal);
            }
            var strB = text + FontSize + FontFamily + colorStr;
            var md5 = System.Security.Cryptography.MD5.Create();
            var digestBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(strB));

            var MD5Str = new StringBuilder();

            foreach (byte b in digestBytes)
            {
                // "x2" writes each byte as two lowercase hex digits, giving a 32-character ID.
                MD5Str.Append(b.ToString("x2"));
            }
            var strID = MD5Str.ToString();
            if (bSave)
            {
                List<OBVAVANStamp> list = GetStampList("用户自定义",true);
                OBVAVANStamp tempStamp = null;
                foreach(var stamp in list)
                {
                    if (stamp.ID == strID)
                    {
                        tempStamp = stamp;break;
                    }
                }
                
                if(tempStamp == null) tempStamp = StampReader.GetStampByText(text, FontSize, FontFamily, colorStr,"SaveMode");
                var jsonString = tempStamp == null ? "" : tempStamp.ID;
                return jsonString;
            }
            else
            {
                List<OBVAVANStamp> list = GetStampList("文字制章", true);
                OBVAVANStamp tempStamp = null;
                foreach (var stamp in list)
                {
                    if (stamp.ID == strID)
                    {
                        tempStamp = stamp; break;
                    }
                }

                if (tempStamp == null) tempStamp = StampReader.GetStampByText(text, FontSize, FontFamily, colorStr, "TempMode");
                var jsonString = tempStamp == null ? "" : tempStamp.ID;
                return jsonString;
            }
        }

        /// <summary>
        /// 设置印章设置
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static bool StampSetup(StampSetupObject obj)
        {
            // Copies the setup into the preferences and stores the font as
            // "fontType|fontSize|fontLine" in FontInfo before saving. Any exception, such as a
            // null obj or appref not yet set by Init, returns false.
            try
            {
                AppPreferences.Instance.UseAlphaStamp = obj.UseAlphaStamp;
                AppPreferences.Instance.AlphaStamp = obj.AlphaStamp;
                AppPreferences.Instance.StampType = obj.StampMode;
                AppPreferences.Instance.UserType = obj.UserType.ToString();
                var fontInfo = new StringBuilder();
                fontInfo.Append(obj.fontType);
                fontInfo.Append("|");
                fontInfo.Append(obj.fontSize);
                fontInfo.Append("|");
                fontInfo.Append(obj.fontLine);
                AppPreferences.Instance.FontInfo = fontInfo.ToString();
                appref.SaveAppPreferences(AppPreferences.Instance);
                return true;

            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// 设置印章列表和用户证书
        /// </summary>
        /// <param name="listSeal"></param>
        /// <param name="cert"></param>
        /// <returns></returns>
        public static string SetStamps(List<OBVAVANStamp> listSeal, X509Certificate2 cert)
        {
            // The UKey check runs first, so if it throws, neither the stamp list nor the
            // certificate changes and the JSON has code -1. LoginCert is updated only after
            // TrustWebPdfUtil has accepted both.
            try
            {
                TokenReader.CheckOBVAVAN_Ukey();
                TrustWebPdfUtil.SetStampList(listSeal);
                TrustWebPdfUtil.SetUserCert(cert);
                LoginCert = cert;
                var comRes = GetErrString(0, "success");
                return comRes;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("SetStamps", ex);
                return GetErrString(-1, "error");
            }
        }

        /// <summary>
        /// 读取印章集合
        /// </summary>
        /// <param name="stampType">印章库ExternStamp(远程),TempStamp(本地)</param>
        /// <returns></returns>
        public static string GetStamps(string stampType, bool bRefresh,bool bUseOBVAVANType)
        {
            // Runs under locker_getStamp. With bUseOBVAVANType the result is {stampList, Cert},
            // with LoginCert for "CSPCert" and the token certificate otherwise, and it is returned
            // even when the list is empty. Without it, a non-empty list becomes stamp JSON and an
            // empty one becomes error -1002.
            lock (locker_getStamp)
            {
                var list = GetStampList(stampType, bRefresh);
                String jsonList = "";

                if (bUseOBVAVANType)
                {
                    X509Certificate2 cert = null;

                    if (AppPreferences.Instance.CertType == "CSPCert")
                    {
                        cert = LoginCert;
                    }
                    else
                    {
                        cert = BrimeTor.Token.TokenReader.GetX509Certificate2();
                    }

                    var data = new { stampList = list, Cert = cert };
                    jsonList = JsonHelper.SerializeObject(data);
                }
                else if (list.Count > 0)
                {

                    jsonList = TrustWebPdfUtil.ConvertToJson(list);
                }
                else
                {
                    jsonList = GetErrString(-1002, "印章数据获取失败");
                }
                return jsonList;
            }

        }
        /// <summary>
        /// 获取印章数据
        /// </summary>
        /// <param name="StampID"></param>
        /// <returns></returns>
        public static byte[] GetStampData(string StampID, int rota)
        {
            var stampType = AppPreferences.Instance.StampType;
            var list = GetAllStampList();
            // Time seals are not in the stored list, so a fresh date-time image is built. The
            // rotation is ignored and CurrentStamp is left unchanged.
            if (StampID.StartsWith("TimeSeal"))
            {
                var stamp = StampReader.GetStampByDateTime();
                return stamp.ImageBinary;
            }
            // Linear search by exact ID. A match sets UserInfo.CurrentStamp and returns its bytes,
            // rotated when rota is not 0. Without a match the method returns null.
            for (int i = 0; i < list.Count; i++)
            {
                var item = list[i];
                if (item.ID == StampID)
                {
                    var bb = item.ImageBinary;
                    if (rota != 0)
                    {
                        bb = RotaImage(bb, rota);
                    }

                    UserInfo.CurrentStamp = item;


                    return bb;
                }
            }
            return null;
        }

        /// <summary>
        /// 获取二维码印章
        /// { "data": "AFC6F07DF4EEA84D9304C955CF57BFBD", "code": 0, "message": "Success" }
        /// 查询印章ID 
        /// </summary>
        /// <returns></returns>
        public static string GetQRCodeStamp()
        {
            // Polls GetLoginResult_V2 up to 30 times, 2 seconds apart, so roughly a minute plus
            // call time, and returns the first non-empty answer unchanged. Otherwise
            // LocalException -1003 becomes error JSON.
            try
            {
                var jsondata = "";
                for (var i = 0; i < 30; i++)
                {
                    jsondata = TrustWebPdfUtil.GetLoginResult_V2();
                    if (!String.IsNullOrEmpty(jsondata))
                    {
                        return jsondata;
                    }
                    System.Threading.Thread.Sleep(2000);
                }

                throw new LocalException(-1003, "操作超时");

            }
            catch (LocalException lex)
            {

                return GetErrString(lex);
            }
            catch (Exception ex)
            {
                return GetErrString(ex);
            }
        }


        /// <summary>
        /// 旋转印章
        /// </summary>
        /// <param name="imageData"></param>
        /// <returns></returns>
        static byte[] RotaImage(byte[] imageData, int Rota)
        {
            // RotateFlip turns the image clockwise by 90, 180 or 270 degrees. Other values leave
            // it unrotated, but it is still re-encoded through ImageUtil.ImageToBytes.
            MemoryStream ms = new MemoryStream(imageData);
            // GDI+ needs the source stream open for as long as the Image is used, so ms must
            // outlive img.
            System.Drawing.Image img = System.Drawing.Image.FromStream(ms);

            switch (Rota)
            {
                case 90: //向右旋转90
                    img.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    break;
                case 180:
                    img.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    break;
                case 270:
                    img.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    break;
                default: break;
            }
            var data = ImageUtil.ImageToBytes(img);
            return data;
        }
        /// <summary>
        /// 是否超时
        /// </summary>
        /// <returns></returns>
        static DateTime dt = DateTime.Now;
        /// <summary>
        /// Measures the time since the previous call, or since the class loaded on the first call,
        /// then resets the reference. It reports whether the gap between two consecutive calls
        /// exceeded timeoutSpan minutes. Example: calls at 10:00 and 10:31 give true, and a call at
        /// 10:35 then gives false.
        /// </summary>
        public static bool IsTimeOut()
        {
            try
            {
                TimeSpan ts = DateTime.Now - dt;
                dt = DateTime.Now;
                return ts.TotalMinutes > timeoutSpan ? true : false;
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// 记录日志
        /// </summary>
        /// <param name="Message"></param>
        /// <param name="StackTrace"></param>
        public static void LogErrorMsg(string Message, String StackTrace)
        {
            // Writes "Message: StackTrace" at ERROR level. A failure while logging is swallowed so
            // it never hides the original error.
            try
            {
                StringBuilder strb = new StringBuilder();
                strb.Append(Message);
                strb.Append(": ");
                strb.Append(StackTrace);
                String logStr = strb.ToString();
                SystemLogger.Log(SystemLogger.LogLevel.ERROR, logStr);
            }
            catch
            {

            }

        }


        /// <summary>
        /// 返回错误代码
        /// </summary>
        /// <param name="code"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static string GetErrString(int code, string msg)
        {
            // Serializes an ErrorResult with the given code and message; the JSON layout is up to
            // ErrorResult and JsonHelper.
            var errRes = new ErrorResult(code, msg);
            var res = JsonHelper.SerializeObject(errRes);

            return res;
        }
        /// <summary>
        /// 返回异常代码
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static string GetErrString(Exception ex)
        {
            // Unexpected exceptions always map to code -1 with the exception message, after the
            // message and stack trace are logged.
            var errorId = -1;
            LogErrorMsg(ex.Message, ex.StackTrace);
            var errRes = new ErrorResult(errorId, ex.Message);
            var res = JsonHelper.SerializeObject(errRes);
            return res;
        }
        /// <summary>
        /// 返回自定义异常代码
        /// </summary>
        /// <param name="lex"></param>
        /// <returns></returns>
        public static string GetErrString(LocalException lex)
        {
            // Code and text come from the LocalException's error entry rather than its Message.
            var errorId = lex.Error.ID;
            var message = lex.Error.Issue;
            LogErrorMsg(message, lex.StackTrace);
            var errRes = new ErrorResult(errorId, message);
            var res = JsonHelper.SerializeObject(errRes);

            return res;
        }



        /// <summary>
        /// 获取版本
        /// </summary>
        /// <returns></returns>
        public static string GetVersion()
        {

            // Reads the "version" key from version.ini in the program folder and falls back to
            // "V4" when it is missing or empty.
            var path = AppPreferences.ProgramFileDir + "\\version.ini";
            var version = SystemLogger.ReadIniFile(path, "version");

            if (String.IsNullOrEmpty(version))
            {
                version = "V4";
            }
            var succRes = new { code = 0, message = "Success", data = version };

            var res = JsonHelper.SerializeObject(succRes);

            return res;
        }
        public static string GetSealID(string id)
        {
            // An empty id gives code -1; otherwise the id is returned unchanged as data.
            if (String.IsNullOrEmpty(id))
            {
                return GetErrString(-1, "faile");
            }
            var data = new { code = 0, message = "Success", data = id };
            var res = JsonHelper.SerializeObject(data);
            return res;
        }

        /// <summary>
        /// 校验PIN
        /// </summary>
        /// <param name="pin"></param>
        /// <returns></returns>
        public static bool CheckPin(string certID, string pin, out string strErr)
        {
            // Looks up the certificate by container, refreshes its CRL and sets LoginCert before
            // any check, so LoginCert changes even when the PIN is wrong. Validity result -1
            // throws CertExpired and -2 throws CertRevoked. A wrong PIN returns false with
            // PinError JSON in strErr. When LoginCheck is not 0, a certificate that is online and
            // invalid throws CertRevoked, and an offline check does not block. PIN is stored only
            // after every check passes.
            strErr = "";
            var resultCode = 0;
            var cert = TokenReader.GetCertByContainer(certID);

            BrimeTor.Util.CertCrlUtil.UpdateCrl(cert);

            LoginCert = cert;
            var result = TrustWebPdfUtil.CheckCertValid(cert);
            if (result == -1)
            {
                throw new LocalException(ErrorCodeBook.CertExpired);
            }
            if (result == -2)
            {
                throw new LocalException(ErrorCodeBook.CertRevoked);
            }
            if (cert == null)
            {
                throw new LocalException(ErrorCodeBook.CertGetError);
            }
            //validate pin
            var result2 = TrustWebPdfUtil.CheckPin(cert, pin,out resultCode);

            if (!result2)
            {  
                var strError = "输入的pin码错误，请重新输入";
                 
                var errRes = new ErrorResult(ErrorCodeBook.PinError, strError);
                strErr = JsonHelper.SerializeObject(errRes);
                return false;
            }


            if (AppPreferences.Instance.LoginCheck != 0)
            {
                var certStatus = BrimeTor.Util.UpdateLogUtil.CheckCert(cert);
                if (certStatus.IsOnline && (certStatus.CertValid == false))
                {
                    throw new LocalException(ErrorCodeBook.CertRevoked, certStatus.resultMsg);
                }
            }
            PIN = pin;
            return true;
        }
        /// <summary>
        /// 验证时间章TrustID 
        /// </summary>
        /// <param name="trustId">数字证书ID</param>
        /// <returns></returns>
        public static bool CheckTrustID(string trustId)
        {
            // If the token yields no trust ID, the UKey check runs once and the read is retried;
            // still none raises LocalException 1000. The comparison with trustId is ordinal and
            // case-sensitive, and a mismatch raises 3007.
            var certTrustID = TokenReader.getCertTrustID();
            if (certTrustID == null)
            {
                TokenReader.CheckOBVAVAN_Ukey();
                certTrustID = TokenReader.getCertTrustID();
                if (certTrustID == null)
                {
                    throw new LocalException(1000);
                }
            }
            if (certTrustID != trustId)
            {
                throw new LocalException(3007);
            }
            return true;
        }

        public static bool ConvertToPDF(string filePath, ref byte[] data)
        {

            var tempFileName = string.Empty;
            var tempPdfFileName = string.Empty;

            var filename = iTextSharpUtil.GetFileName(filePath);

            // A name ending in ".pdf" (any case) returns true and leaves data unchanged.
            if (!filename.EndsWith(".pdf", StringComparison.CurrentCultureIgnoreCase))
            {

                try
                {
                    // The ticks prefix makes the temp name unique. Example: "report.docx" becomes
                    // "<ticks>_report.docx", and then "<ticks>_report.pdf" is the conversion
                    // target. Both temp files stay in TempFolder until Init clears it.
                    tempFileName = BrimeTor.UI.Dialog.AppPreferences.TempFolder + DateTime.Now.Ticks + "_" + filename;
                    BinaryWriter bw = new BinaryWriter(new FileStream(tempFileName, FileMode.OpenOrCreate, FileAccess.Write));
                    bw.Write(data);
                    bw.Close();

                    var file = new FileInfo(tempFileName);
                    var tempFileName2 = file.Name.Replace(file.Extension, ".pdf");
                    tempPdfFileName = BrimeTor.UI.Dialog.AppPreferences.TempFolder + tempFileName2;

                    // A failed conversion or any exception returns false, and data keeps the
                    // original bytes.
                    if (BrimeTor.Util.FileConvertUtil.Convert2PDF(tempFileName, tempPdfFileName) == false)
                    {
                        return false;
                    }


                    var sw = new BinaryReader(new FileStream(tempPdfFileName, FileMode.Open, FileAccess.Read));
                    // The length cast to int limits this to files under 2 GB.
                    data = sw.ReadBytes((int)sw.BaseStream.Length);
                    sw.Close();
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        public static string PdfSigned(string filePath, string pin, List<SignInfo> listSignInfo,
            string outFilePath, bool bSignPerPage, bool bPageSeal, bool bLockFile, bool bConvertPosition)
        {
           

                try
                {
                    // A null outFilePath raises LocalException -101 before anything is signed.
                    if (outFilePath == null) throw new LocalException(-101);
                    var password = m_Password == null ? "" : m_Password;

                    //签名
                    var resFile = TrustWebPdfUtil.PdfPagesSigned(filePath, password, pin, listSignInfo,
                         outFilePath, bSignPerPage, bPageSeal, bLockFile, bConvertPosition);
                    // A non-empty result path is recorded so the next signature or verify read of
                    // that file uses bRefresh false.
                    if (!String.IsNullOrEmpty(resFile)) { listSignFile.Add(resFile); }
                    return resFile;
                }
                catch (LocalException lex)
                {
                    throw lex;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
           

        }
        public static string PdfSigned(string filePath, string pin, string stampID, string keyword, string mode, string keywordOffset)
        {
            try
            {

                // Signs at a keyword position. The offset comes from keywordOffset, or (0,0) when
                // it is empty. Result code 0 records the file in listSignFile and returns
                // filePath; any other code returns "".
                var password = m_Password == null ? "" : m_Password;

                System.Drawing.Point offset = new System.Drawing.Point(0,0);
                if(!String.IsNullOrEmpty(keywordOffset))
                { 
                    offset = StringUtil.GetPointFromString(keywordOffset);
                }

                var res = TrustWebPdfUtil.SignByKeyword(filePath, password,pin, stampID, keyword, mode,offset.X,offset.Y);
                if (res == 0) { listSignFile.Add(filePath);  return filePath; }
                return "";
            }
            catch (LocalException lex)
            {
                throw lex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// 如果同一个签章
        /// </summary>
        /// <param name="listSignInfo"></param>
        /// <returns></returns>
        private static List<SignInfo> ReBuildSignInfoList(List<SignInfo> listSignInfo)
        {
            // If every entry has the same position as the first, the list collapses to the first
            // entry with listPage holding each entry's atPage; index 0 compares with itself, so
            // its own page is included. Example: three entries at one position on pages 1, 2 and 3
            // give one entry with listPage [1,2,3]. The first item is changed in place. On any
            // position mismatch its listPage is set to null and the original list is returned.
            if (listSignInfo.Count <= 1) return listSignInfo;
            var temp = new List<SignInfo>();
            var itemTemp = listSignInfo[0];
            itemTemp.listPage = new List<int>();
            for (int i = 0; i < listSignInfo.Count; i++)
            {
                var item = listSignInfo[i];
                if (item.pos.Equal(itemTemp.pos))
                {
                    itemTemp.listPage.Add(item.atPage);
                }
                else
                {
                    itemTemp.listPage = null;
                    return listSignInfo;
                }
            }
            temp.Add(itemTemp);
            return temp;
        }

        /// <summary>
        /// 去除盖章
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="password"></param>
        /// <param name="signatureName"></param>
        /// <returns></returns>
        public static string RemoveStamp(string fileName, string password, string signatureName)
        {
            try
            {
                // The input fileName, not resFile, goes into listSignFile, and only when a result
                // path came back.
                var resFile = TrustWebPdfUtil.RemoveStamp(fileName, password, signatureName);

                if (!String.IsNullOrEmpty(resFile)) listSignFile.Add(fileName);
                return resFile;
            }
            catch (LocalException lex)
            {
                throw lex;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// 自动撤销签章
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="pin"></param>
        /// <returns></returns>
        public static string AutoRemoveStamp(string fileName, string pin)
        {
            // Reads the signing certificate from the token first; if that or its Base64 decoding
            // fails, the answer is SignedCertDiff JSON. Result 0 overwrites the original file with
            // the restored bytes. -3 maps to SignTimeError, -4 to RemoveStampCertDiff, and any
            // other code to the generic auto-remove error, all returned as JSON.
            var comRes = "";
            byte[] resData = null;
            X509Certificate2 cert = null;
            string strCertData;
            byte[] certDataD;
            try
            {
                strCertData = BrimeTor.Token.TokenReader.GetSignCert();
                certDataD = Convert.FromBase64String(strCertData);
                cert = new X509Certificate2(certDataD);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("TokenReader.GetSignCert", ex);
                comRes = GetErrString(ErrorCodeBook.SignedCertDiff, "请插入该印章绑定的UKey证书");
                return comRes;
            }

            try
            {

                //还原函数
                var resultCode = BrimeTor.Util.TrustWebPdfUtil.AutoRemoveStamp(fileName, pin, cert, ref resData);
                if (resultCode == 0)
                {
                    var strFile = "";
                    File.WriteAllBytes(fileName, resData);
                    // Files opened through the "Ex" route get only their Base64 path back, and the
                    // others get full signature info. The file is not added to listSignFile, so
                    // this read refreshes.
                    if (IsOpenExFile(fileName))
                    {
                        strFile = PdfSigner.GetFilePathJson(fileName);
                    }
                    else
                    {
                        strFile = PdfSigner.GetSignatureInfo(fileName, "", true);
                    }
                    return strFile;
                }
                if (resultCode == -3)
                {
                    throw new LocalException(ErrorCodeBook.SignTimeError);
                }
                if (resultCode == -4)
                {
                    throw new LocalException(ErrorCodeBook.RemoveStampCertDiff);
                }
                throw new LocalException(ErrorCodeBook.AutoRemovbrimeTorror);
            }
            catch (LocalException lex)
            {
                comRes = GetErrString(lex);
                return comRes;
            }
            catch (Exception ex)
            {
                comRes = GetErrString(ex);
                return comRes;
            }
        }


        /// <summary>
        /// 获取签名盖章证书
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="password"></param>
        /// <param name="signatureName"></param>
        /// <returns></returns>
        public static string GetSignatureCert(string fileName, string password, string signatureName)
        {
            // Wraps the certificate data of the named signature as data in a code 0 JSON; every
            // failure becomes error JSON.
            var comRes = "";
            try
            {
                var publicCert = BrimeTor.Util.TrustWebPdfUtil.GetSignatueCert(fileName, password, signatureName);
                var res = new { code = 0, message = "Success", data = publicCert };

                comRes = BrimeTor.Util.JsonHelper.SerializeObject(res);
                return comRes;
            }

            catch (LocalException lex)
            {
                var strMsg = lex.Error.Issue;

                comRes = GetErrString(lex);
                return comRes;
            }
            catch (Exception ex)
            {
                comRes = GetErrString(ex);
                return comRes;
            }
        }



        /// <summary>
        /// 获取签名盖章内容
        /// </summary>
        /// <param name="file"></param>
        /// <param name="passwd"></param>
        /// <returns></returns>
        public static string GetVerifyInfo(string file, string passwd)
        {
            // Records the file and password as current and creates the per-file mutex that
            // AddWaterMark and AddQrCode_V4 later lock on, then reads verify data. A path in
            // listSignFile is read once with bRefresh false. Failures come back as error JSON.
            var comRes = "";

            try
            {
                openFilePath = file;
                filePWD = passwd;

                InitMutex(file);

                var bRefresh = true;
                if (listSignFile.Contains(file))
                {
                    bRefresh = false;
                    listSignFile.Remove(file);
                }
                var data = BrimeTor.Util.TrustWebPdfUtil.GetVerifyInfo(file, passwd,bRefresh);
                return data;
            }
            catch (LocalException lex)
            {
                var strMsg = lex.Error.Issue;

                comRes = GetErrString(lex);
                return comRes;
            }
            catch (Exception ex)
            {
                comRes = GetErrString(ex);
                return comRes;
            }
        }
        /// <summary>
        /// 获取PDF文件签名信息
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetSignatureInfo(string fileName)
        {
            // Reads the whole file into memory and extracts the signature data with MergeSignUtil,
            // logging the elapsed time. Unlike the other readers, any failure returns "" instead
            // of error JSON.
            try
            {
                var di1 = DateTime.Now;
                var data = File.ReadAllBytes(fileName);
                var merge = new BrimeTor.Util.MergeSignUtil();
                var resultData = merge.GetSignDataFromPdf(data);
                DateTime di2 = DateTime.Now;
                StringBuilder strb = new StringBuilder();
                var dataString = (di2 - di1).ToString();
                strb.Append("debug: 获取签章数据耗时: ");
                strb.Append(dataString);
                strb.Append("  ");
                strb.Append(fileName);
                SystemLogger.Log(strb.ToString());
                return resultData;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetSignatureInfo", ex);
                return "";
            }

        }

        /// <summary>
        /// Loads the cloud stamps for the given credentials and reads the cloud stamp list without
        /// refresh. Only when it has entries are the user certificate type and seal type switched
        /// to cloud values and the chain CRL updated. The list and certificate are returned as JSON
        /// even when empty, and exceptions go to the caller.
        /// </summary>
        public static string GetCloudKeyStamp(string certId, string userId, string passwd)
        {
            try
            {
                BrimeTor.Token.StampReader.InitCloudKeyStamp(certId, userId, passwd);

                var list = BrimeTor.Token.StampReader.GetStamps("云端印章", false);

                if (list.Count > 0) {
                    PdfSigner.SetUserCertType("CloudCert");
                    PdfSigner.SetSealType("CloudKeyStamp");
                    BrimeTor.Util.CertCrlUtil.UpdateCertChainCrl(BrimeTor.Util.UserInfo.cert);
                
                }

                var json = BrimeTor.Util.TrustWebPdfUtil.ConvertToJson(list, BrimeTor.Util.UserInfo.cert);

                return json;

            }
            catch (LocalException lex)
            {
                throw lex;
            }

            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Undoes only the uppercase percent escapes for '+', '/' and '='. Example: "YQ%3D%3D"
        /// becomes "YQ==". Any other escape stays as it is and makes the later Base64 decode fail.
        /// </summary>
        public static String ReplaceBase64Symbols(String strBuff)
        {
            strBuff = strBuff.Replace("%2B", "+");
            strBuff = strBuff.Replace("%2F", "/");
            strBuff = strBuff.Replace("%3D", "=");
            return strBuff;
        }

        /// <summary>
        /// UTF-8 bytes to Base64, for example "a" gives "YQ==". Null or empty input returns null
        /// instead of "".
        /// </summary>
        public static String ConvertToBase64(String str)
        {
            if (!String.IsNullOrEmpty(str))
            {
                byte[] bytes = Encoding.UTF8.GetBytes(str);
                String str2 = Convert.ToBase64String(bytes);
                return str2;
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 转换相对位置为绝对位置，以左下角为坐标原点
        /// </summary>
        /// <param name="PageSize"></param>
        /// <param name="percentLX"></param>
        /// <param name="percentLY"></param>
        /// <param name="percentRX"></param>
        /// <param name="percentRY"></param>
        /// <returns></returns>
        public static float[] ConvertToAbsPos(SizeF PageSize, float percentLX, float percentLY, float percentRX, float percentRY)
        {
            // Multiplies the fractions by the page width and height and returns [LX, LY, RX, RY].
            // Example: on a 600×800 page, 0.1, 0.2, 0.5 and 0.6 give 60, 160, 300 and 480. Any
            // failure other than a LocalException is logged and returns null.
            try
            {
                float WidthAll, HeightAll, LX, LY, RX, RY;

                WidthAll = PageSize.Width;
                HeightAll = PageSize.Height;
                LX = WidthAll * percentLX;
                LY = HeightAll * percentLY;
                RX = WidthAll * percentRX;
                RY = HeightAll * percentRY;

                var list = new List<float>();
                list.Add(LX);
                list.Add(LY);
                list.Add(RX);
                list.Add(RY);
                return list.ToArray();
            }
            catch (LocalException lex)
            {

                throw lex;
            }
            catch (Exception ex)
            {

                SystemLogger.Log("ConvertToAbsPos:", ex);
                return null;
            }
        }

        /// <summary>
        /// 从请求参数反序列化成对象
        /// </summary>
        /// <param name="args">请求参数</param>
        /// <returns></returns>
        public static JObject GetJObjectFromJson(String args)
        {
            // The first nine characters are dropped, the percent escapes are restored, and the
            // Base64 is decoded as UTF-8 JSON. Input shorter than nine characters, bad Base64, or
            // JSON that is not an object all throw to the caller.
            args = args.Substring(9);
            args = ReplaceBase64Symbols(args);
            byte[] resultBuff = Convert.FromBase64String(args);
            String bb = Encoding.UTF8.GetString(resultBuff);
            JObject json = (JObject)JsonConvert.DeserializeObject(bb);
            return json;
        }


        /// <summary>
        /// 从请求参数反序列化成对象
        /// </summary>
        /// <param name="args">请求参数</param>
        /// <returns></returns>
        public static String GetJsonString(String args)
        {
            // Same decoding as GetJObjectFromJson, but it returns the JSON text without parsing
            // it.
            args = args.Substring(9);
            args = ReplaceBase64Symbols(args);
            byte[] resultBuff = Convert.FromBase64String(args);
            String bb = Encoding.UTF8.GetString(resultBuff);
           
            return bb;
        }


        /// <summary>
        /// 记录程序运行时长
        /// </summary>
        /// <param name="fileSize"></param>
        /// <param name="time"></param>
        public static void Log(String title, float fileSize, String time)
        {
            // Example line: "GetSignatureInfo fileSize: 1.5 total time: 00:00:01.2000000". The
            // title is appended without a separator, so callers end it with a space. Logging
            // errors are swallowed.
            try
            {
                StringBuilder strb = new StringBuilder();
                strb.Append(title);
                strb.Append("fileSize: ");
                strb.Append(fileSize);
                strb.Append(" total time: ");
                strb.Append(time);
                strb.Append("\r\n");
                SystemLogger.DebugLog(strb.ToString());
            }
            catch
            {

            }
        }

        /// <summary>
        /// Decodes the request the same way as GetJsonString, then maps it by mode (1 to 18) onto
        /// the matching request object; any other mode returns null. Each anonymous template gives
        /// the expected property names and types, and fields like Stamp are part of the expected
        /// shape but are not copied into the result.
        /// </summary>
        public static Object GetObjectFromJson(String args, int mode)
        {
            args = args.Substring(9);
            args = ReplaceBase64Symbols(args);
            byte[] resultBuff = Convert.FromBase64String(args);
            String bb = Encoding.UTF8.GetString(resultBuff);

            switch (mode)
            {
                case 1:
                    // Mode 1, open file: Url, Type and password become fileUrl, openType and
                    // password.
                    var openFileObject = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb, new { Url = "", Stamp = 1.234, Type = "", password = "" });
                    return new OpenFileObject() { openType = openFileObject.Type, password = openFileObject.password, fileUrl = openFileObject.Url };

                case 2:
                    // Mode 2, stamp query: stamp type, PIN and certificate name.
                    var getStampObject = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb,
                        new { StampType = "", PIN = "", certName = "", Stamp = 1.234 });

                    return new GetStampObject()
                    {
                        stampType = getStampObject.StampType, pin = getStampObject.PIN,
                        certName = getStampObject.certName
                    };

                case 3:
                    var listStampInfo = new List<sealInfo>();
                    // Mode 3, signing request. listStampInfo serves only as the template that
                    // fixes stampInfo's type as a list of sealInfo, and the keyword fields drive
                    // the keyword overload of PdfSigned.
                    var stampFileObject = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb,
                        new { FilePath = "", PIN = "", TrustID = "", Container = "", stampInfo = listStampInfo,
                            keyword = "", keywordMode = "", keywordOffset = "",
                            signPerPage = false,  pagingSeal = false, bLockFile= false, bShowTime=false, Stamp = 1.234 });

                    return new StampFileObject()
                    {
                        filePath = stampFileObject.FilePath, pin = stampFileObject.PIN, trustId = stampFileObject.TrustID,
                        listStamps = stampFileObject.stampInfo,
                        bSignPerPage = stampFileObject.signPerPage, bPagesSeal = stampFileObject.pagingSeal,
                        container = stampFileObject.Container,
                        keyword = stampFileObject.keyword, keywordMode = stampFileObject.keywordMode, keywordOffset = stampFileObject.keywordOffset,
                        bLockFile = stampFileObject.bLockFile, bShowTime = stampFileObject.bShowTime
                        
                    };
                case 4:
                    var stampTimeObject = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb,
                        new { serverUrl = "", password = "", userName = "", isTsa = false ,Stamp = 1.234 });

                    // isTsa arrives as a bool and is stored as its string form, "True" or "False".
                    return new StampTimeObject() { serverUrl = stampTimeObject.serverUrl,
                        password = stampTimeObject.password, userName = stampTimeObject.userName, isTsa = stampTimeObject.isTsa.ToString() };

                case 5:
                    var removeStampObject = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb,
                        new { FilePath = "", SignatureName = "", Container = "", Stamp = 1.234 });
                    // Mode 5, manual stamp removal: file, signature name and container.
                    return new RemoveStampObject() { fileName = removeStampObject.FilePath, signatureName = removeStampObject.SignatureName, container = removeStampObject.Container };
                case 6:
                    var verifySignObject = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb,
                        new { FilePath = "", SignatureName = "", Stamp = 1.234 });
                    return new VerifySignObject() { fileName = verifySignObject.FilePath, signatureName = verifySignObject.SignatureName };
                case 7:
                    var fileSaveObject = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb,
                        new { FilePath = "", Stamp = 1.234 });
                    // Mode 7 carries only a file path.
                    return new FileSaveObject() { filePath = fileSaveObject.FilePath };
                case 8:
                    var autoRemoveStampObject = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb,
                        new { FilePath = "", PIN = "", Stamp = 1.234 });
                    // Mode 8, automatic removal: file and PIN, matching AutoRemoveStamp.
                    return new AutoRemoveStampObject() { filePath = autoRemoveStampObject.FilePath, pin = autoRemoveStampObject.PIN };

                case 9:
                    var addWaterMaskObject = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb,
                        new { FilePath = "", Text = "", FontSize = 20 ,RotaDegree = 0, Opacity = 0.5f,PageNum = 1,AllPage = true});
                    // Mode 9, watermark request. The fields map one-to-one, including the page
                    // number and the all-pages flag.
                    return new AddWaterMaskObject()
                    {
                        filePath = addWaterMaskObject.FilePath,
                        text = addWaterMaskObject.Text,
                        fontSize = addWaterMaskObject.FontSize,
                        rotaDegree = addWaterMaskObject.RotaDegree,
                        opacity = addWaterMaskObject.Opacity,
                        pageNum = addWaterMaskObject.PageNum,
                        allPage = addWaterMaskObject.AllPage
                    };
                case 10:
                    var listPageN = new List<int>();
                    // Mode 10, QR code request. pageNum is a list of pages, and X and Y are the
                    // position values carried with it.
                    var addQRCodeObject = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb,
                        new { FilePath = "", Text = "", pageNum = listPageN, X = 0.5f, Y = 0.5f,
                            scale = 1.5f, errorCorrect = 2 });
                    return new AddQRCodeObject()
                    {
                        filePath = addQRCodeObject.FilePath,
                        text = addQRCodeObject.Text,
                        pageNum = addQRCodeObject.pageNum,
                        X = addQRCodeObject.X,
                        Y = addQRCodeObject.Y,
                        scale = addQRCodeObject.scale,
                        errorCorrect =addQRCodeObject.errorCorrect
                    };
                case 11:
                    var upFileObject = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb,
                        new { FileName = "", FilePath = "", URL = "" });

                    // Mode 11, upload request: file name, local path and URL.
                    return new UpLoadFileObject()
                    {
                        fileName = upFileObject.FileName,
                        filePath = upFileObject.FilePath,
                        url = upFileObject.URL
                    };
                case 12:
                    var downFileObject= BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb,
                        new { FilePath = "", URL = "" });

                    // Mode 12, download request: target path and URL.
                    return new DownLoadFileObject()
                    {
                        filePath = downFileObject.FilePath,
                        url = downFileObject.URL
                    };
                case 13:
                    var signValueObject= BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb,
                        new { signType = "", signData = "", pin = "" });

                    // Mode 13, sign-value request: signType, signData and pin are copied
                    // unchanged.
                    return new GetSignValueObject()
                    {
                        signType = signValueObject.signType,
                        signData = signValueObject.signData,
                        pin = signValueObject.pin
                    };
                case 14:
                    var getCertObject = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb,
                 new { CertType = "" });

                    // Mode 14 carries only the certificate type.
                    return new GetCertObject()
                    {
                        certType = getCertObject.CertType
                    };
                case 15:
                    var getQRCodeObject = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb,
                new { QRCodeType = "", Stamp = 1.234 });
                    // Mode 15 carries only the QR code type.
                    return new GetQRCodeObject() { QRCodeType = getQRCodeObject.QRCodeType };

                case 16:
                    var getSealTextObject = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb,
                        new { sealText = "", fontSize = "", fontFamily = "", fontColor = "", bSave = false ,stamp=1.234});

                    // Mode 16 matches the parameters of CreateStampByText, with the font colour
                    // expected as "(r,g,b)" there.
                    return new GetSealTextObject()
                    {
                        sealText = getSealTextObject.sealText, fontSize = getSealTextObject.fontSize,
                        fontFamily = getSealTextObject.fontFamily,fontColor = getSealTextObject.fontColor, bSave=getSealTextObject.bSave
                    };
                case 17:
                    // Mode 17 deserializes a stamp list together with a certificate, the inputs
                    // that SetStamps expects.
                    var stampData =  new { StampList = new List<OBVAVANStamp>(), Cert = new System.Security.Cryptography.X509Certificates.X509Certificate2(), Stamp = 1.234 };
                    var setStampObject = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb, stampData);
                    return new SetStampObject() { StampList = setStampObject.StampList, Cert = setStampObject.Cert };
                case 18:
                    var stampSetupData = new
                    {
                        UseAlphaStamp = false,
                        AlphaStamp = 0.75f,
                        StampMode = "",
                        UserType = 0,
                        fontType = "",
                        fontSize = "",
                        fontLine = ""
                    };
                    var stampSetupObject = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(bb, stampSetupData);
                    // Mode 18 matches the StampSetupObject that StampSetup writes into the
                    // preferences.
                    return new StampSetupObject()
                    {
                        UseAlphaStamp = stampSetupObject.UseAlphaStamp,
                        AlphaStamp = stampSetupObject.AlphaStamp,
                        StampMode = stampSetupObject.StampMode,
                        UserType = stampSetupObject.UserType,
                        fontType = stampSetupObject.fontType,
                        fontSize = stampSetupObject.fontSize,
                        fontLine = stampSetupObject.fontLine
                    };
                default:
                    return null;
            }

        }

    }

}
