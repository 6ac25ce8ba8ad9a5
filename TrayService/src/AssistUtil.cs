/*
 * Static helper shared across the tray service that holds the preference objects loaded by
 * InitConfig. It reads and writes the stamp, font and TSA settings, returning the readers' results
 * as "@@"-separated strings. It calls a local HTTP service for the login certificate and the stamp
 * list, and caches the results in static lists. It also starts, finds and kills processes, and
 * saves per-certificate seal ordering to a Base64-encoded JSON file. InitConfig must run first:
 * until then the config readers return "" or false, and SaveStampParam dereferences m_AppPref
 * unchecked. All state is static, and only GetStampData takes the lock.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using BrimeTor.Util;

namespace TrayService
{
    public class AssistUtil
    {
        /// <summary>
        /// Returned by reference from GetStampList. GetStampData first clears this list object and
        /// then swaps in a new one, so a caller still holding the old reference sees it emptied.
        /// </summary>
        private static List<BrimeTor.Token.OBVAVANStamp> listStamp = new List<BrimeTor.Token.OBVAVANStamp>();

        /// <summary>
        /// Holds at most one certificate, because AddCert clears the list before adding.
        /// GetCurrentCertID reads index 0.
        /// </summary>
        private static List<X509Certificate2> listCert = new List<X509Certificate2>();

        /// <summary>
        /// Taken only by GetStampData, so readers of the caches are not synchronised with a running
        /// fetch.
        /// </summary>
        private static Object locker = new Object();

        //印章文件位置
        private static string StampSortPath = BrimeTor.UI.Dialog.AppPreferences.CommonApplicationDir + "\\StampSort.dat";
        public static string GetLogPath()
        {
            // Names a different log file from the one InitConfig gives SystemLogger.
            string logPath = BrimeTor.UI.Dialog.AppPreferences.CommonApplicationDir + "\\Stamp_log.log";
            return logPath;
        }

        //加载Config类
        private static BrimeTor.UI.Dialog.AppPrefs m_AppPref = null;
        /// <summary>
        /// Together with m_AppPref, a non-null value acts as the "initialised" test in ReLoadConfig
        /// and SaveConfigInfo.
        /// </summary>
        private static BrimeTor.UI.Dialog.AppPreferences m_AppPreferences = null;

        public static void InitConfig()
        {
            string logPath = BrimeTor.UI.Dialog.AppPreferences.CommonApplicationDir + "\\StampManager_log.log";
            // Sets the logger path before the preferences load, so errors raised during loading
            // already go to this file.
            SystemLogger.SetLogFilePath(logPath);

            m_AppPreferences = new BrimeTor.UI.Dialog.AppPreferences();
            // m_AppPref is the shared Instance that the setters modify, and m_AppPreferences is
            // the object used to write it to disk.
            m_AppPref = BrimeTor.UI.Dialog.AppPreferences.Instance;
        }

        public static bool ReLoadConfig()
        {
            try
            {
                if (m_AppPref == null || m_AppPreferences ==null)
                {
                    return false;
                }

                // Assigned before the null test, so a null load leaves m_AppPref null. Getters
                // then return "", and this method keeps returning false until InitConfig runs
                // again.
                m_AppPref = BrimeTor.UI.Dialog.AppPreferences.LoadAppPreferences();
                if (m_AppPref == null)
                {
                    return false;
                }
                // Publishes the reloaded object as the shared Instance so other code reading
                // Instance sees the same settings.
                BrimeTor.UI.Dialog.AppPreferences.Instance = m_AppPref;

                return true;
            }
            catch(Exception e)
            {
                SystemLogger.Log("ReLoadConfig", e);
                return false;
            }
        }

        //获取磁盘特征码
        public static string GetDiskGUID()
        {
            string strID = BrimeTor.Util.ComputerInfoUtil.GetDiskGuid();
            if (string.IsNullOrEmpty(strID))
            {
                // When no identifier is stored yet, one is created and then read back.
                BrimeTor.Util.ComputerInfoUtil.CreateDiskGuid();
                strID = BrimeTor.Util.ComputerInfoUtil.GetDiskGuid();
            }
            return strID;
        }

        /// <summary>
        /// 保存印章参数，透明度起作用
        /// </summary>
        /// <param name="opacity"></param>
        public static void SaveStampParam(float opacity)
        {
            // Changes memory only and is never written to disk here. An opacity of 1.0 or more
            // leaves UseAlphaStamp as it was instead of clearing it.
            m_AppPref.AlphaStamp = opacity;
            if (opacity < 1.0f)
            {
                m_AppPref.UseAlphaStamp = true;
            }
        }
        
        /// <summary>
        /// 保存印章信息
        /// </summary>
        /// <param name="bUseAlpha"></param>
        /// <param name="alphaValue"></param>
        /// <param name="stampType"></param>
        /// <param name="sealType"></param>
        /// <param name="fontInfo"></param>
        /// <param name="tsaUrl"></param>
        /// <param name="isTsa"></param>
        /// <param name="certMode"></param>
        public static bool SaveConfigInfo(bool bUseAlpha, string alphaValue, string stampType, string sealType, string fontInfo, string tsaUrl, bool isTsa,string certMode)
        {
            try
            {
                if (m_AppPref == null || m_AppPreferences == null)
                {
                    return false;
                }

                string extraStamp = "";

                //先处理多个盖章模式
                if (stampType == "DigitalLocalStamp")
                {
                    // The combined mode is split. The main type is stored as LocalStamp and
                    // DigitalStamp is merged into ExtraStamp below.
                    stampType = "LocalStamp";
                    extraStamp = "DigitalStamp";
                }

                m_AppPref.UseAlphaStamp = bUseAlpha;
                // Parsed with the current culture. A non-numeric value throws and returns false
                // with nothing saved, although UseAlphaStamp has already changed in memory.
                m_AppPref.AlphaStamp = (float)Convert.ToDouble(alphaValue);
                m_AppPref.StampType = stampType;
                m_AppPref.UserType = sealType;
                m_AppPref.FontInfo = fontInfo;
                m_AppPref.TsaURL = tsaUrl;
                m_AppPref.IsTsa = isTsa;

                //RemoteMode(远程盖章) LocalMode(本地盖章)
                m_AppPref.CertType = certMode;


                //多种盖章模式
                if (!string.IsNullOrEmpty(extraStamp))
                {
                    // For any stamp type other than DigitalLocalStamp, ExtraStamp is left
                    // untouched.
                    if (!string.IsNullOrEmpty(m_AppPref.ExtraStamp))
                    {
                        // Removes any existing copy and puts DigitalStamp first. For example
                        // "A|DigitalStamp|B" gives rest "A|B" and stores "DigitalStamp|A|B", while
                        // an existing "DigitalStamp" alone gives rest "" and stores
                        // "DigitalStamp".
                        string restStamp = string.Join("|", m_AppPref.ExtraStamp.Split('|').Where(s => s != extraStamp).ToArray());
                        if (!string.IsNullOrEmpty(restStamp))
                        {
                            extraStamp = extraStamp + "|" + restStamp;
                        }
                    }
                    m_AppPref.ExtraStamp = extraStamp;
                }

                // Writes the whole preference object, including any earlier in-memory changes such
                // as those from SaveStampParam.
                m_AppPreferences.SaveAppPreferences(m_AppPref);

                return true;
            }
            catch (Exception e)
            {
                SystemLogger.Log("SaveConfigInfo",e);
                return false;
            }
        }

        /// <summary>
        /// 获取盖章类型配置
        /// </summary>
        /// <returns></returns>
        public static string GetStampConfig()
        {
            if (m_AppPref == null)
            {
                return "";
            }

            // An empty ExtraStamp becomes "None". A null one appends nothing, which leaves field 4
            // empty.
            string extraStamp = m_AppPref.ExtraStamp == "" ? "None" : m_AppPref.ExtraStamp;


            //盖章参数顺序 
            StringBuilder sbStampInfo = new StringBuilder(); //盖章信息参数

            //1 使用透明章
            sbStampInfo.Append(m_AppPref.UseAlphaStamp);   //1
            // Gives six fields with five "@@" separators, e.g.
            // "True@@0.8@@LocalStamp@@DigitalStamp@@1@@LocalMode". The bool prints as True/False
            // and the float uses the current culture's decimal mark.
            sbStampInfo.Append("@@");
            

            //2 透明度
            sbStampInfo.Append(m_AppPref.AlphaStamp);      //2
            sbStampInfo.Append("@@");


            //3 盖章类型
            sbStampInfo.Append(m_AppPref.StampType);  //3
            sbStampInfo.Append("@@");

            sbStampInfo.Append(extraStamp);          //4
            sbStampInfo.Append("@@");


            //5 印章单页数量
            sbStampInfo.Append(m_AppPref.UserType);  //5
            sbStampInfo.Append("@@");


            //6 盖章模式
            sbStampInfo.Append(m_AppPref.CertType);


            return sbStampInfo.ToString();
        }

        /// <summary>
        /// 获取字体参数顺序 
        /// </summary>
        /// <returns></returns>
        public static string GetFontConfig()
        {
            if (m_AppPref == null)
            {
                return "";
            }

            //字体信息
            StringBuilder sbFontInfo = new StringBuilder();
            
            // Returned unchanged; a null FontInfo yields "".
            sbFontInfo.Append(m_AppPref.FontInfo);


            return sbFontInfo.ToString();
        }

        /// <summary>
        /// 获取TSA配置
        /// </summary>
        /// <returns></returns>
        public static string GetTSAConfig()
        {
            if (m_AppPref == null)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            string tsaUrl = m_AppPref.TsaURL;
            if(String.IsNullOrEmpty(m_AppPref.TsaURL))
            {
                // A missing URL becomes one space, so the result is never empty, e.g. " @@False".
                tsaUrl = " ";
            }
            sb.Append(tsaUrl);
            sb.Append("@@");
            sb.Append(m_AppPref.IsTsa);

            return sb.ToString();
        }
       
        /// <summary>
        /// 获取版本信息的文件路径
        /// </summary>
        /// <returns></returns>
        public static string GetVersionIniPath()
        {
            //默认路径
            string iniPath = "version.ini";

            try
            {
                string exeIniPath = Application.StartupPath + "\\version.ini";
                if (!File.Exists(exeIniPath))
                {
                    // The bare name resolves against the current working directory, not the
                    // executable's folder.
                    return iniPath;
                }
                return exeIniPath;
            }
            catch
            {
                return iniPath;
            }
        }

        /// <summary>
        /// 是否为该类型印章
        /// </summary>
        /// <returns></returns>
        public static bool IsLorriLixSeal()
        {
            if (m_AppPref == null) { return false;}

            // A null UserType converts to 0 and gives false. A non-numeric one throws
            // FormatException out of this method, since nothing here catches it.
            int nSign = Convert.ToInt32(m_AppPref.UserType);
            return (nSign == 99);
        }





        #region 任务进程操作

        //判断任务进程是否存在
        public static bool IsTaskExist(string taskName)
        {
            try
            {
                System.Diagnostics.Process[] myProcesses = System.Diagnostics.Process.GetProcesses();
                foreach (System.Diagnostics.Process temp in myProcesses)
                {
                    // ProcessName carries no ".exe" extension and the comparison is
                    // case-sensitive, so taskName must be the exact bare name. Any enumeration
                    // error is reported as false.
                    if (temp.ProcessName == taskName)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch 
            {
                return false;
            }
        }

        //关闭任务进程
        public static void TaskKill(string taskName)
        {
            try
            {
                System.Diagnostics.Process[] myProcesses = System.Diagnostics.Process.GetProcesses();
                for (int i = 0; i < myProcesses.Length; i++)
                {
                    if (myProcesses[i].ProcessName == taskName)
                    {
                        // Every matching process is killed. An exception on one stops the loop, so
                        // later matches survive and the error is only logged.
                        myProcesses[i].Kill();
                    }
                }
            }
            catch(Exception e)
            {
                SystemLogger.Log("TaskKill", e);
            }
        }

        //启动任务进程
        public static void StartTask(string taskName)
        {
            try
            {
                // Launch failures are logged and not reported to the caller.
                System.Diagnostics.Process.Start(taskName);
            }
            catch (Exception e)
            {
                SystemLogger.Log("StartTask", e);
            }
        }

        //重启支持服务
        public static bool RestartService()
        {
            try
            {
                //baseDirectory
                string baseDirectoryPath = System.AppDomain.CurrentDomain.BaseDirectory;
                // 需要调用的Windows程序
                string appPath = string.Format("{0}{1}", baseDirectoryPath, "RestartStampService.exe");


                if (!File.Exists(appPath))
                {
                    string strLog = string.Format("找不到文件：{0}", appPath);
                    SystemLogger.Log(strLog);
                    return false;
                }

                // 设置要启动的进程
                System.Diagnostics.ProcessStartInfo proStartInfo = new System.Diagnostics.ProcessStartInfo(appPath);
                proStartInfo.WorkingDirectory = baseDirectoryPath;// 进程的工作目录
                proStartInfo.Arguments = "";// 启动进程的命令行参数
                proStartInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
                proStartInfo.RedirectStandardOutput = false;// 进程的标准输出是否重定向（若为true，则可通过Process.StandardOutput 获取输出）
                // With UseShellExecute true, RedirectStandardOutput must stay false or
                // Process.Start throws.
                proStartInfo.UseShellExecute = true;// 是否根据操作系统外壳程序来启动进程

                // 启动进程
                System.Diagnostics.Process.Start(proStartInfo);
                // Returns as soon as the helper starts; it does not wait for the restart to
                // complete.
                return true;
            }
            catch 
            {
                return false;
            }
        }
        #endregion

        #region 图章列表操作

        /// <summary>
        /// 获取印章列表
        /// </summary>
        /// <returns></returns>
        public static List<BrimeTor.Token.OBVAVANStamp> GetStampList()
        {
            // Returns the cached list itself, not a copy.
            return listStamp;
        }
                
        /// <summary>
        /// 获取登录证书，用于app定位印章
        /// </summary>
        /// <returns></returns>
        public static X509Certificate2 GetLoginCert()
        {
            try
            {
                string url = "http://localhost:53618/getCertInfo"; //ctrlserver
                ReqCertInfo<string> reqCertInfo = new ReqCertInfo<string>("login");
                string strSer = BrimeTor.Util.JsonHelper.SerializeObject(reqCertInfo);
                byte[] btSer = Encoding.UTF8.GetBytes(strSer);
                // The request is JSON {Data:"login"}, UTF-8 encoded, then Base64, and is sent as
                // the jsonData query value.
                strSer = Convert.ToBase64String(btSer);
                string strGet = "jsonData=" + strSer;
                string strRsp = BrimeTor.Util.HttpClient.GetHttp(url, strGet, "text/html;charset=UTF-8");
                
                // The instance only gives DeserializeAnonymousType the target shape; the parsed
                // response replaces its values.
                RspCertInfo<int, string, string> rspCertInfo = new RspCertInfo<int, string, string>(1, "", "");
                rspCertInfo = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(strRsp, rspCertInfo);

                // A null, empty or malformed SignCert throws here or in the certificate
                // constructor, and the method returns null.
                byte[] certByte = Convert.FromBase64String(rspCertInfo.SignCert);
                X509Certificate2 cert = new X509Certificate2(certByte);
                return cert;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 从印章页获取印章数据
        /// </summary>
        /// <returns></returns>
        public static bool GetStampData(string _stampType, string _pin)
        {
            try
            {
                lock (locker)
                {
                    // Cleared before the request, so on any failure the cache is left empty and
                    // false is returned.
                    listStamp.Clear();
                    string url = "http://localhost:53618/getOBVAVANStampList"; //ctrlserver
                    ReqStampList<string, string> reqStampList = new ReqStampList<string, string>(_stampType, _pin);
                    string strSer = BrimeTor.Util.JsonHelper.SerializeObject(reqStampList);
                    byte[] btSer = Encoding.UTF8.GetBytes(strSer);
                    strSer = Convert.ToBase64String(btSer);
                    string strGet = "jsonData=" + strSer;
                    string strRsp = BrimeTor.Util.HttpClient.GetHttp(url, strGet, "text/html;charset=UTF-8");

                    // The empty certificate and list only supply the types for deserialisation.
                    RspStampList<List<BrimeTor.Token.OBVAVANStamp>, X509Certificate2> rspStampList = new RspStampList<List<BrimeTor.Token.OBVAVANStamp>, X509Certificate2>(new List<BrimeTor.Token.OBVAVANStamp>(), new X509Certificate2());
                    rspStampList = BrimeTor.Util.JsonHelper.DeserializeAnonymousType(strRsp, rspStampList);
                    listStamp = rspStampList.StampList;
                    // AddCert ignores a null certificate, so a response without one keeps the
                    // previously cached certificate.
                    AddCert(rspStampList.Cert);

                   

                    return true;
                }

            }
            catch (Exception e)
            {
                SystemLogger.Log("GetStampData",e);
                return false;
            }
        }

        //获取证书列表
        public static List<X509Certificate2> GetCertList(bool bRefresh)
        {
            // Returns the shared list itself.
            return listCert;
        }

        public static void AddCert(X509Certificate2 cert)
        {
            if (cert == null) { return; }
            // Clearing before adding keeps exactly one certificate, the one GetCurrentCertID uses.
            listCert.Clear();
            listCert.Add(cert);
        }

        //清除证书
        public static void ClearCertList()
        {
            listCert.Clear();
        }

        //获取证书ID
        public static string GetCurrentCertID()
        {
            if (listCert.Count == 0)
            {
                return "";
            }

            var ocert = listCert[0];

            //证书唯一ID
            string certId = CertificateUtil.GetCertTrustId(ocert);
            if (string.IsNullOrEmpty(certId))
            {
                certId = CertificateUtil.GetCertUserID(ocert);
            }
            return certId;
        }

        /// <summary>
        /// 保存印章排序
        /// </summary>
        /// <param name="listNode"></param>
        public static void SaveSealNode(List<SealNode> listNode)
        {
            var newSealNode = new List<SealNode>();

            try
            {
                //新增印章并排序
                if (listNode == null || listNode.Count == 0) { return; }

                // Creates an empty file on first use. Its empty text decodes to an empty string,
                // which takes the else branch.
                if (!File.Exists(StampSortPath))
                {
                    StreamWriter sw1;
                    sw1 = File.CreateText(StampSortPath);
                    sw1.Close();
                    sw1 = null;
                }
                var textRead = File.ReadAllText(StampSortPath, Encoding.UTF8);
                var byteRead = Convert.FromBase64String(textRead);
                var strSortTemp = Encoding.UTF8.GetString(byteRead);

                // All nodes are taken to belong to the first node's certificate, and only stored
                // entries with that CertID are replaced. For example, a file holding A1,A2,B1
                // saved with A3,A4 of cert A becomes B1,A3,A4.
                var certID = listNode[0].CertID;
                if (!String.IsNullOrEmpty(strSortTemp))
                {
                    newSealNode = BrimeTor.Util.JsonHelper.DeserializeJsonToList<SealNode>(strSortTemp);

                    var removeList = new List<SealNode>();

                    foreach (var temp in newSealNode)
                    {
                        if (temp.CertID == certID)
                        {
                            removeList.Add(temp);
                        }
                    }
                    // Removal runs in a second pass because removing inside the first foreach
                    // would invalidate its enumerator.
                    foreach (var temp in removeList)
                    {
                        newSealNode.Remove(temp);
                    }

                    newSealNode.AddRange(listNode);
                }
                else
                {
                    newSealNode.AddRange(listNode);
                }

                var writeJson = BrimeTor.Util.JsonHelper.SerializeObject(newSealNode);
                //base64
                var writeBase = StringUtil.StringToBase64String(writeJson);
                /*Write a string to a file.*/
                File.WriteAllText(StampSortPath, writeBase, Encoding.UTF8);
            }
            catch (Exception e)
            {
                SystemLogger.Log("SaveSealNode",e);
            }
            finally
            {
                newSealNode.Clear();
            }
        }

        /// <summary>
        /// 排序，区分单个证书和多个证书情况
        /// </summary>
        /// <param name="list"></param>
        public static void SortListStamp(List<BrimeTor.Token.OBVAVANStamp> list)
        {
            BrimeTor.Util.TrustWebPdfUtil.SortListStamp(list);
        }
        #endregion

        public static string GetApptitle()
        {
            try
            {
                // Before InitConfig, m_AppPref is null, and the resulting exception is caught to
                // return "".
                string title = m_AppPref.Title;
                return title;
            }
            catch
            {
                return "";
            }
           

        }
    }

    /// <summary>
    /// Request body for the certificate query; GetLoginCert passes "login" as Data.
    /// </summary>
    public class ReqCertInfo<T>
    {
        public T Data { get; set; }

        public ReqCertInfo(T _Data)
        {

            Data = _Data;
        }
    }

    /// <summary>
    /// Response shape for the certificate query. Only SignCert, a Base64 certificate, is read by
    /// GetLoginCert.
    /// </summary>
    public class RspCertInfo<T1, T2, T3>
    {
        public T1 State { get; set; }
        public T2 Describe { get; set; }
        public T3 SignCert { get; set; }

        public RspCertInfo(T1 _State, T2 _Describe, T3 _SignCert)
        {
            State = _State;
            Describe = _Describe;
            SignCert = _SignCert;
        }
    }

    /// <summary>
    /// Request body for the stamp list query, carrying the check type and PIN passed to
    /// GetStampData.
    /// </summary>
    public class ReqStampList<T1, T2>
    {
        public T1 CheckType { get; set; }
        public T2 PinCode { get; set; }

        public ReqStampList(T1 _CheckType, T2 _PinCode)
        {
            CheckType = _CheckType;
            PinCode = _PinCode;
        }
    }

    /// <summary>
    /// Response shape for the stamp list query. GetStampData caches StampList and hands Cert to
    /// AddCert.
    /// </summary>
    public class RspStampList<T1, T2>
    {
        public T1 StampList { get; set; }
        public T2 Cert { get; set; }

        public RspStampList(T1 _StampList, T2 _Cert)
        {
            StampList = _StampList;
            Cert = _Cert;
        }
    }
}
