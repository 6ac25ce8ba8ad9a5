/*
 * Uploads signed seal-operation log records to the enterprise stamp service and keeps failed ones
 * in a local text file for a later retry. UploadLogInf builds an XML record from LogInfoVo,
 * UserInfo and the current stamp, signs it and sends it; if that fails while LoginCheck is 2,
 * RecordLocal appends the record to the file. CheckCert sets the file path, checks the certificate
 * and, when it is valid, online and logging, loads the file with GetRecordLog and starts a
 * background pass that re-sends each stored record. When the pass completes, the file is rewritten
 * with the records that failed plus any appended meanwhile, or deleted if none remain. The path
 * and both record lists are static state shared by these steps, and the lock on obj keeps file
 * appends apart from the rewrite; recordLogFilePath is only assigned in CheckCert, so the file
 * methods rely on it having run.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Security.Cryptography.X509Certificates;

using BrimeTor.UI.Dialog;
using BrimeTor.Signer;
using BrimeTor.Util;
using BrimeTor.Token;
using System.IO;
using System.Net;

using BrimeTor.obvavanEsService;

namespace BrimeTor.Util
{
    /// <summary>
    /// Result of ScanSigner.CheckCert; CheckCert retries stored logs only when CertValid, IsOnline
    /// and IsLog are all true, and copies IsLog into UserInfo.bUploadLog.
    /// </summary>
    public class CertStatus
    {
        public bool CertValid;
        public bool IsLog;
        public string resultMsg;

        /// <summary>用户证书是否可以在线</summary>
        public bool IsOnline;
    }

    /// <summary>
    /// One stored log record; its member names match the anonymous object written by RecordLocal,
    /// so the JSON read back in GetRecordLog fills these fields.
    /// </summary>
    public class LogDataInfo
    {
        public string LogInfoXml;
        public string XmlSigned;

        public string RecordTime;
    }

    public static class UpdateLogUtil
    {
        /// <summary>
        /// Empty until CheckCert assigns it; with an empty path, RecordLocal's write throws and is
        /// logged, and GetRecordLog finds no file.
        /// </summary>
        static string recordLogFilePath = "";       // 日志记录文件路径
        /// <summary>
        /// Filled by GetRecordLog, which clears and returns this same list, so every caller of
        /// GetRecordLog holds a reference to it rather than a separate copy.
        /// </summary>
        static List<LogDataInfo> logDataLocal = new List<LogDataInfo>();        // 8.14

        /// <summary>
        /// Records to write back to the file: those whose re-upload failed during the background
        /// pass, plus records appended to the file while the pass ran.
        /// </summary>
        static List<LogDataInfo> recordLogs = new List<LogDataInfo>();      // 8.14
        /// <summary>
        /// Shared lock for RecordLocal's append and the completion handler's read-and-rewrite, so
        /// an append cannot land between re-reading the file and rewriting it.
        /// </summary>
        static readonly object obj = new object();

        /// <summary>
        /// Log type of removing a signature: removing fills the seal data of LogInfoVo, which
        /// UploadLogInf reads only for the "E" type.
        /// </summary>
        public const string Ondelsealanddel = "E";


        public static CertStatus CheckCert(X509Certificate2 cert)
        {
            recordLogFilePath = AppPreferences.CommonApplicationDir + @"\RecordLog.txt";
            CertStatus certStatus = ScanSigner.CheckCert(cert);
            // IsUploadLog later returns this flag unless logging is switched off in preferences.
            UserInfo.bUploadLog = certStatus.IsLog;
            if (certStatus.CertValid && certStatus.IsOnline && certStatus.IsLog)
            {
                GetRecordLog();
                // A retry pass starts only if the file held at least one record that parsed.
                if (logDataLocal.Count > 0)
                {
                    // Hands the upload pass and its completion handler to ThreadUtil; the handler
                    // signatures are those of BackgroundWorker's DoWork and RunWorkerCompleted
                    // events.
                    ThreadUtil.BeginThread(BackgroundWorker_DoWork_LoadRecord, BackgroundWorker_RunWorkerCompleted_LoadRecord, null);
                }
            }
            return certStatus;
        }

        /// <summary>
        /// Re-sends a stored XML record and its stored signature unchanged, using the same
        /// operation as UploadLogInf. Returns true only when the service's "result" entry is "0"; a
        /// non-zero code, or any exception, gives false.
        /// </summary>
        static bool UploadLocalLog(string _logXmlData, string _signedLogXmlData)
        {
            bool bRet = true;
            try
            {
                obvavanEsService.obvavanEsService stampService = new obvavanEsService.obvavanEsService();
                stampService.Url = AppPreferences.Instance.EnterpriseStampURL;
                string resultData = stampService.sealOperator(Operator.UploadLogInfo, _logXmlData, _signedLogXmlData);

                resultData = TokenReader.sealResultFormat(resultData);
                Map resultMap = ObjectXMLSerializer<Map>.LoadString(resultData);

                Dictionary<string, string> dic = resultMap.Entry; ;
                // If the reply has no "result" key, the dictionary lookup throws, and the catch
                // below turns that into false.
                string resultCode = dic["result"].ToString();
                if (resultCode.Equals("0"))
                {
                    bRet = true;
                }
                else
                {
                    SystemLogger.Log("UploadLocalLog fail with errcode=" + resultCode);
                    bRet = false;
                }

            }
            catch (Exception ex)
            {
                SystemLogger.Log("UploadLocalLog 抛出异常", ex);
                bRet = false;
            }

            return bRet;
        }

        static void BackgroundWorker_DoWork_LoadRecord(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Cleared first so failures from an earlier pass are not written again.
            recordLogs.Clear();
            // Runs off the UI thread and reads logDataLocal without taking the lock.
            foreach (LogDataInfo logData in logDataLocal)
            {
                bool ret = UploadLocalLog(logData.LogInfoXml, logData.XmlSigned);

                if (!ret)
                {
                    recordLogs.Add(logData);
                }
            }
        }

        static void BackgroundWorker_RunWorkerCompleted_LoadRecord(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            lock (obj)
            {
                // Records appended to the file during the pass follow the loaded ones and are kept.
                int loadedCount = logDataLocal.Count;
                // loadedCount has to be read before this call, because GetRecordLog clears and
                // refills the same logDataLocal list. The file still begins with the loaded
                // records, since only appends happen during the pass, so entries past loadedCount
                // are new. Example: 3 records loaded and 2 appended during the pass gives
                // current.Count 5, and indices 3 and 4 are kept.
                List<LogDataInfo> current = GetRecordLog();
                for (int i = loadedCount; i < current.Count; i++)
                {
                    recordLogs.Add(current[i]);
                }
                logDataLocal.Clear();
                if (recordLogs.Count > 0)  // 存在上传失败的日志记录
                {
                    // Overwrites the file with only the kept records, dropping those that
                    // uploaded.
                    RecordLocalFromList();
                    recordLogs.Clear();
                }
                else                        // 日志记录全部上传成功
                {
                    // Every loaded record uploaded and none was added, so the file is removed.
                    if (File.Exists(recordLogFilePath))
                    {
                        File.Delete(recordLogFilePath);
                    }
                }
            }
        }

        /// <summary>
        /// Writes each record in recordLogs as JSON followed by CRLF, "####", CRLF, the same layout
        /// RecordLocal appends and GetRecordLog splits on. It is only called from inside the lock
        /// in the completion handler.
        /// </summary>
        static void RecordLocalFromList()
        {
            // FileMode.Create truncates the file, so afterwards it holds only the records in
            // recordLogs.
            FileStream fs = new FileStream(recordLogFilePath, FileMode.Create, FileAccess.Write);
            StreamWriter sw = new StreamWriter(fs);
            try
            {
                string strData;
                foreach (LogDataInfo logData in recordLogs)
                {
                    strData = JsonHelper.SerializeObject(logData);
                    sw.Write(strData);
                    sw.Write("\r\n");
                    sw.Write("####");
                    sw.Write("\r\n");
                }
            }
            catch (Exception ex)
            {
                // A write error is logged and not rethrown; the finally block still closes the
                // writer.
                SystemLogger.Log("本地保存日志记录异常", ex);
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }




        /// <summary>发送日志信息</summary>
        public static void UploadLogInf(string signType, string extraData)  // ok1  E = 添加支持多印章功能
        {
            // Declared outside the try so the finally block can store whatever record was built if
            // the upload does not succeed.
            string reqXml = "";
            string reqXmlSigned = "";
            bool bUploadLog = false;
            try
            {
                // Type "E" takes seal name, ID and size from LogInfoVo; any other type takes them
                // from UserInfo.CurrentStamp.
                bool isDefSeal = (signType != "E");   // 8.30 添加E类型

                string fileHash = LogInfoVo.FileHash;  // 当前（最后）文件摘要值        6.19 有可能证书无此字段     显示案件后，填充章一个个邮戳，此值为最后加章后的文件摘要（已加了xx个邮戳） 
                string sigValue = LogInfoVo.SignVal;   // 签名信息     已有
                string fileBfHash = LogInfoVo.FileBeforeHash;  // 文档加章前哈希值

                string fileAfHash = LogInfoVo.FileAfterHash;   // 文档加章后哈希值  

                string comInfo = ComputerInfoUtil.GetComputerInfo(); // 本地机器信息

                string certID = CertificateUtil.GetCertOnlyID(UserInfo.cert);  // 7.22 证书ID使用唯一ID， 由名称和颁发者
                string sealName = isDefSeal ? UserInfo.CurrentStamp.Name : LogInfoVo.SealName;    // 印章名称
                string sealID = isDefSeal ? UserInfo.CurrentStamp.ID : LogInfoVo.SealID;          // 印章ID，

                // A seal without an ID is logged under the certificate ID instead.
                if (string.IsNullOrEmpty(sealID))
                {
                    sealID = certID;
                }

                string fileName = UserInfo.FilePath;  // 盖章文件名
                // Only the file name is sent, not its directory.
                fileName = Path.GetFileName(fileName);

                string stampAddress = "地址";     // 盖章地址
                // 印章宽高 7,22新增
                string sealWidth = isDefSeal ? UserInfo.CurrentStamp.Width.ToString() : LogInfoVo.sealWidth.ToString();
                string sealHeight = isDefSeal ? UserInfo.CurrentStamp.Height.ToString() : LogInfoVo.sealHeight.ToString();
                // 盖章时间
                DateTime currTime = DateTime.Now;
                string stampTime = currTime.ToString("yyyy-MM-dd HH:mm:ss");
                // 9.17 签名方式
                string sign_type = signType;         // 签名方式（盖章方式（单页盖章P/单盖章O/多盖章M/平均易地盖章E））

                // Only an exactly empty string gives the first label; a null extraData is not
                // equal to "", so it gives the third-party label.
                string ext_data = extraData == "" ? "来自-电子印章系统" : "来自-第三方系统";

                string certSNum = UserInfo.cert.SerialNumber;  // 证书序列号
                string appid = AppPreferences.Instance.AppID;  //  20160104 从偏好配置获取AppID 匹配 前端签名控件


                // The record is built by string concatenation; FileName and ExtData go through
                // SecurityElement.Escape, which replaces XML special characters such as < and &.
                reqXml = @"<Data>" +
                      @"<AppId>" + appid + @"</AppId>" +  // 客户端（集成我司盖章控件的产品） 标识 ID
                      @"<SealName>" + sealName + @"</SealName>" +        // 印章名称
                      @"<SealID>" + sealID + @"</SealID>" +        // 7.22 印章ID，如果是平台印章 ID 是印章ID，否则已证书ID替代
                      @"<CertID>" + certID + @"</CertID>" +        // 证书ID（的唯一ID，由名称+颁发者生成）
                      @"<FileName>" + System.Security.SecurityElement.Escape(fileName) + @"</FileName>" +
                      @"<StampAddress>" + stampAddress + @"</StampAddress>" + // 盖章地址 // 8.30把Add写成了Address，造成长得不一致，add改为Address
                      // 新增印章宽高  7.22 update 添加功能标识（默认盖章、客户端印章）
                      @"<SealWidth>" + sealWidth + @"</SealWidth>" +   // 印章宽度
                      @"<SealHeight>" + sealHeight + @"</SealHeight>" + // 印章高度   
                      @"<StampTime>" + stampTime + @"</StampTime>" +
                      @"<SignType>" + sign_type + @"</SignType>" +           // 9.17 盖章方式（盖章方式（单页盖章P/单盖章O/多盖章M/平均易地盖章E））
                      @"<DataFrom>" + ext_data + @"</DataFrom>" +
                      @"<CertSeriNum>" + certSNum + @"</CertSeriNum>" +
                      @"<ComputerInfo>" + comInfo + @"</ComputerInfo>" +
                      @"<FileHash>" + fileHash + @"</FileHash>" +
                      @"<SignVal>" + sigValue + @"</SignVal>" +
                      @"<FileBeforeHash>" + fileBfHash + @"</FileBeforeHash>" +
                      @"<FileAfterHash>" + fileAfHash + @"</FileAfterHash>" +
                      @"<ExtData>" + System.Security.SecurityElement.Escape(extraData) + @"</ExtData>" +
                      @"</Data>";

                // The signature covers this exact XML string, and the same pair is stored locally
                // on failure, so a later re-upload sends the identical text and signature.
                RSASigner signer = new RSASigner();  // 日志签名
                reqXmlSigned = signer.SignData(reqXml);

                obvavanEsService.obvavanEsService stampService = new obvavanEsService.obvavanEsService();
                stampService.Url = AppPreferences.Instance.EnterpriseStampURL;
                string resultData = stampService.sealOperator(Operator.UploadLogInfo, reqXml, reqXmlSigned);

                resultData = TokenReader.sealResultFormat(resultData);
                Map resultMap = ObjectXMLSerializer<Map>.LoadString(resultData);

                Dictionary<string, string> dic = resultMap.Entry; ;
                string resultCode = dic["result"].ToString();
                if (resultCode.Equals("0"))
                {
                    bUploadLog = true;
                }
                else
                {
                    SystemLogger.Log("日志记录服务器返回结果错误 errcode=" + resultCode);
                    bUploadLog = false;
                }

            }
            catch (WebException)  // 上传日志服务器关闭了，不处理日志记录
            {
                // An unreachable service leaves bUploadLog false, so the finally block may store
                // the record locally.
                bUploadLog = false;
            }
            catch (LocalException ex)
            {
                // LocalException goes to the caller, but the finally block runs first, so the
                // record can still be stored.
                throw ex;
            }
            catch (Exception ex)
            {
                // Any other error is logged and swallowed, with bUploadLog still false.
                SystemLogger.Log("UploadLogInf 上传日志抛出异常", ex);
            }
            finally
            {
                // Records are kept locally only when the upload did not succeed and LoginCheck is
                // 2; in every other mode a failed record is dropped.
                if (!bUploadLog && AppPreferences.Instance.LoginCheck == 2)    // 当前模式：只记录不校验  记录日志信息在本地
                {
                    RecordLocal(reqXml, reqXmlSigned);
                }
            }
        }

        /// <summary>
        /// Appends one record with the current time to the log file under the lock, creating the
        /// file if it is missing. Returns true after a successful write and false if anything in
        /// the try throws, for example when recordLogFilePath has not been set.
        /// </summary>
        public static bool RecordLocal(string _logInfXml, string _reqXmlSigned)  // ok2 记录日志到本地
        {
            SystemLogger.Log("进入 RecordLocal本地记录XML...");
            bool bRet = false;
            try
            {
                lock (obj)
                {
                    // Member names match LogDataInfo so GetRecordLog can read the record back into
                    // that type.
                    var logRecord = new
                    {
                        LogInfoXml = _logInfXml,
                        XmlSigned = _reqXmlSigned,
                        RecordTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss")
                    };

                    string jsonStr = JsonHelper.SerializeObject(logRecord);

                    FileStream fs = new FileStream(recordLogFilePath, FileMode.Append, FileAccess.Write);
                    StreamWriter sw = new StreamWriter(fs);
                    sw.Write(jsonStr);
                    sw.Write("\r\n");
                    sw.Write("####");  // 8.14
                    sw.Write("\r\n");
                    // Closing the writer also closes the underlying FileStream.
                    sw.Close();
                }

                bRet = true;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("进入 RecordLocal本地记录XML...", ex);
            }

            return bRet;
        }

        // 获取本地记录文件日志信息
        public static List<LogDataInfo> GetRecordLog()  // ok3
        {
            // Reads the whole file, splits it on "####" and parses each piece into logDataLocal,
            // which it clears first and returns. A missing or empty file yields an empty list. The
            // method takes no lock itself; the completion handler calls it while holding obj.
            SystemLogger.Log("进入 GetRecordLog 获取本地记录XML...");
            try
            {
                logDataLocal.Clear();
                if (!File.Exists(recordLogFilePath))
                {
                    // LocalException is used here only to leave early; the first catch below
                    // swallows it quietly.
                    throw new LocalException(-1231, "日志记录文件不存在");
                }

                string strData = File.ReadAllText(recordLogFilePath);
                if (string.IsNullOrEmpty(strData))
                {
                    throw new LocalException(-1232, "日志记录为空");
                }

                string[] split = { "####" };
                string[] recordLogs = strData.Split(split, StringSplitOptions.RemoveEmptyEntries);
                // Passed to DeserializeAnonymousType as the type template for each parsed record.
                LogDataInfo logData = new LogDataInfo();


                foreach (string log in recordLogs)
                {
                    // Skips near-empty pieces such as the trailing "\r\n" left after the last
                    // separator, which has length 2.
                    if (log.Length < 10)
                    {
                        continue;
                    }
                    logData = JsonHelper.DeserializeAnonymousType(log, logData);
                    logDataLocal.Add(logData);
                }
            }
            catch (LocalException)   // 日志记录文件不存在，或者日志记录为空
            {
            }
            catch (Exception ex)
            {
                // An error such as a piece that fails to parse stops the loop; records parsed
                // before it stay in the list, and the rest are not loaded.
                SystemLogger.Log("进入 GetRecordLog 获取本地记录XML...", ex);
            }

            return logDataLocal;
        }
    }
}
