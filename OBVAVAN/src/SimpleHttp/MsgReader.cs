/*
 * Turns JSON request strings from callers into calls on PdfSigner and TrustWebPdfUtil, and hands
 * back a JSON or plain result string, a bool or an int for each request. Most methods follow one
 * pattern: parse the argument (usually through GetObjectFromJson with a FuncType tag, or
 * GetJObjectFromJson), call a helper, then turn any LocalException or other exception into an
 * error string with GetErrString. State carried between calls lives partly in PdfSigner statics
 * (PIN, SealType, mapPassword, OpenFilePath) and partly in this class: ThreadID lets a newer QR
 * login poll stop an older one, and the reader fields at the end keep a file open across chunked
 * SendFileData calls. Call order matters. GetStampList sets the seal type and can cache stamps
 * that the signing methods later rely on. OpenFileEx records passwords that GetVerifyInfo looks up
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;

using OBVAVAN.Util;
using System.IO;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using BrimeTor.Verifier;
using BrimeTor.UI.Dialog;
using System.Threading;
using BrimeTor.Util;
using BrimeTor.Token;
using System.Diagnostics;
using System.Security.Permissions;
using System.Timers;
using Newtonsoft.Json.Linq;


namespace SimpleHttp
{
    /// <summary>
    /// Stateless apart from ThreadID and the chunked-read fields; every public method is meant to
    /// be called with a raw request string and to report failures through its return value rather
    /// than by throwing.
    /// </summary>
    public static class MsgReader
    {
        /// <summary>
        /// Holds the managed thread id of the most recent GetQRCodeStamp caller. A poll loop that
        /// finds a different id here knows a newer poll has started, and it ends itself.
        /// </summary>
        private static string ThreadID = "";
       // 读取文件
       public static string OpenFile(string arg)
       {
           // Resolves openType to a local PDF path, reads its signature info and registers the
           // file with PdfSigner; any exception becomes an error string instead of propagating.
           try
           {
               string strRet = null;
               // The cast matches the FuncType tag; a mismatched object type throws
               // InvalidCastException, which the general catch below reports.
               OBVAVAN.Util.OpenFileObject openfileObject = (OBVAVAN.Util.OpenFileObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.OpenFile);
               string openType = openfileObject.openType;
               string strFilePath = "";
               // A missing openType makes Equals throw NullReferenceException, so the request ends
               // in the general catch rather than the "bad parameter" error below.
               if (openType.Equals("Local"))
               {
                   string strPassword = "";
                   // A supplied password means this is a retry of a file already chosen, so the
                   // path is taken from PdfSigner.currFilePath instead of prompting the user
                   // again; without a password the user is asked to pick a file.
                   if (openfileObject.password != null)
                   {
                       strPassword = openfileObject.password;
                       strFilePath = PdfSigner.currFilePath;
                   }
                   else
                   {
                       strFilePath = PdfSigner.GetSelectFilePath();
                   }
                   // The password (empty when none was given) goes to GetSignatureInfo, whose
                   // result string is what the caller receives.
                   strRet = PdfSigner.GetSignatureInfo(strFilePath, strPassword);
               }
               else if (openType.Equals("Online"))
               {
                   string file_url = openfileObject.fileUrl;

                   // The null check only guards the log line; whatever GetHttpFile returned, null
                   // included, is passed on to SaveAsFile.
                   byte[] DownloadBytes = PdfSigner.GetHttpFile(file_url);
                   if (DownloadBytes != null)
                   {
                       SystemLogger.Log("GetHttpFile lenth = " + DownloadBytes.Length);
                   }

                   // The file name comes from the current tick count, for example
                   // 638000000000000000.pdf. TempFolder is concatenated directly, so it must
                   // already end with a path separator.
                   string msg = DateTime.Now.Ticks + ".pdf";
                   strFilePath = PdfSigner.TempFolder + msg;
                   PdfSigner.SaveAsFile(DownloadBytes, strFilePath);
                   strRet = PdfSigner.GetSignatureInfo(strFilePath, "");
               }
               else if ("base64" == openType)
               {
                   // For "base64" the fileUrl field carries the PDF content itself, not a
                   // location; a malformed string throws FormatException and lands in the general
                   // catch.
                   byte[] decbuff = Convert.FromBase64String(openfileObject.fileUrl);
                   strFilePath = PdfSigner.TempFolder + DateTime.Now.Ticks + ".pdf";
                   PdfSigner.SaveAsFile(decbuff, strFilePath);
                   strRet = PdfSigner.GetSignatureInfo(strFilePath, "");
               }
               else
               {
                   // Any other openType, including a different letter case such as "local", is
                   // rejected with code -1001.
                   throw new LocalException(-1001, "请求参数不正确"); ;
               }

               // Registration happens only after GetSignatureInfo returned, so a file whose info
               // could not be read is not added to the open-file list.
               PdfSigner.AddOpenFile(strFilePath);

               return strRet;
           }
           catch (LocalException e)
           {
               // LocalExceptions are expected failures and are returned without logging;
               // unexpected exceptions below are logged first.
               string strError = PdfSigner.GetErrString(e);
               return strError;
           }
           catch (Exception e)
           {
               SystemLogger.Log("OpenFile", e);
               string strError = PdfSigner.GetErrString(e);
               return strError;
           }
       }

        #region Token接口
        /// <summary>
        /// With an empty argument the token path is used. If IsSameCert reports that the
        /// certificate has changed, the cached stamp list is cleared without logout, so stamps from
        /// the previous certificate are not offered. Any non-empty argument switches to the X509
        /// store listing.
        /// </summary>
        public static string GetCertList(string arg)
        {
            if (string.IsNullOrEmpty(arg))
            {
                bool bSameCert = TrustWebPdfUtil.IsSameCert();
                if (!bSameCert)
                {
                    // 清除印章列表
                    ClearStampList(false);
                }

                string strRet = PdfSigner.GetCertList();
                return strRet;
            }

            return GetCertList_X509();
        }
        /// <summary>
        /// Passes straight through to PdfSigner.GetCertListEx with no error wrapping, so exceptions
        /// reach the caller.
        /// </summary>
        public static string GetCertListEx()
        {
            string strRet = PdfSigner.GetCertListEx();
            return strRet;
        }

        /// <summary>
        /// Returns the DER bytes of PdfSigner.LoginCert as base64. A null LoginCert throws here;
        /// GetCertInfo calls this inside its own try and turns that into an error JSON.
        /// </summary>
        public static string GetLoginCert()
        {
            byte[] certBytes = PdfSigner.LoginCert.RawData;
            string b64Cert = Convert.ToBase64String(certBytes);
            return b64Cert;
        }

        /// <summary>
        /// Any failure, such as bad base64 or bytes that are not a certificate, yields false.
        /// LoginCert is assigned only after the certificate has been built, so it keeps its
        /// previous value on failure.
        /// </summary>
        public static bool SetLoginCert(string b64CertString)
        {
            try
            {
                byte[] certBytes = Convert.FromBase64String(b64CertString);
                PdfSigner.LoginCert = new X509Certificate2(certBytes);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Serializes the X509 certificates that TrustWebPdfUtil.GetCertList(false) returns. An
        /// empty list and any exception both give "", so callers cannot tell "no certificates" from
        /// an error.
        /// </summary>
        public static string GetCertList_X509()
        {
            try
            {
                List<X509Certificate2> certs = TrustWebPdfUtil.GetCertList(false);
                if (certs.Count == 0)
                {
                    return "";
                }

                string strRet = JsonHelper.SerializeObject(certs);
                return strRet;
            }
            catch (Exception e)
            {
                SystemLogger.Log("GetCertList_X509", e);
                return "";
            }
        }

        // 清空印章
        public static void ClearStampList(bool bLogOut)
        {
            PdfSigner.ClearAllStamp(bLogOut);
        }

        #endregion

        /// <summary>
        /// The argument is not read. Stamps for the configured stamp type are returned through
        /// GetStamps(configType, false, true), whose second and third arguments are the isConn and
        /// isBase64 flags named in GetStampList. Any failure returns the literal "error", not a
        /// JSON error object.
        /// </summary>
        public static string GetOBVAVANStampList(string arg)
        {
            try
            {
                string strCertType = PdfSigner.GetCertType();

                string configType = PdfSigner.GetConfigStampType();

                string strAlign = PdfSigner.GetStamps(configType, false, true);
                return strAlign;
            }
            catch (Exception e)
            {
                SystemLogger.Log("GetOBVAVANStampList", e);
                return "error";
            }
        }

        /// <summary>
        /// Stores the stamp list and certificate that the request supplies. Every failure, whatever
        /// its cause, is reported as code -2012.
        /// </summary>
        public static string SetStampList(string arg)
        {
            try
            {
                SetStampObject setStampObject =
                    (SetStampObject) PdfSigner.GetObjectFromJson(arg, (int) FuncType.SetStampList);
                string strRet = PdfSigner.SetStamps(setStampObject.StampList, setStampObject.Cert);
                return strRet;
            }
            catch (Exception e)
            {
                SystemLogger.Log("SetStampList", e);
                LocalException ex = new LocalException(-2012, "设置印章数据失败");
                string strError = PdfSigner.GetErrString(ex);
                return strError;
            }
        }

        /// <summary>
        /// Reads only the stamps already cached for the current PdfSigner.SealType; it never
        /// contacts a token or service. No cache gives -1113, and other failures are reported as
        /// -1012.
        /// </summary>
        public static string GetStampCache()
        {
            string retStamps = "";

            try
            {
                if (PdfSigner.HasStampList(PdfSigner.SealType))
                {
                    retStamps = PdfSigner.GetStamps(PdfSigner.SealType, false, false);
                }
                else
                {
                    throw new LocalException(-1113, "无印章缓存");
                }

                return retStamps;
            }
            catch (LocalException e)
            {
                SystemLogger.Log("GetStampCache", e);
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
            catch (Exception e)
            {
                SystemLogger.Log("GetStampCache", e);
                LocalException ex = new LocalException(-1012, "印章数据解析失败");
                string strError = PdfSigner.GetErrString(ex);
                return strError;
            }
        }

        /// <summary>
        /// Chooses the stamp source from stampType, then either returns cached stamps or checks the
        /// PIN and loads them. "2" runs the QR scan login and "3" loads YST stamps; both return at
        /// once. "1" switches SealType to the configured type and falls through. Any other value
        /// falls through with whatever SealType is already set.
        /// </summary>
        public static string GetStampList(string arg)
        {
            try
            {
                GetStampObject getstampObject = (GetStampObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.GetStampList);
                string stampType = getstampObject.stampType;
                string pin = getstampObject.pin;
                string certName = getstampObject.certName;
                bool isConn = false;
                bool isBase64 = false;

                // A null stampType throws here, and the request is reported as -1012 by the
                // general catch.
                if (stampType.Equals("2"))
                {
                    // The QR poll can block for about two minutes. The cert type and seal type are
                    // set after it returns, even when it returned an error or timeout string.
                    string strRet = GetQRCodeStamp();
                    String certType3 = "QRCodeCert";
                    PdfSigner.SetUserCertType(certType3);    // 设置用户证书类型
                    String sealType3 = "ScanStamp";
                    PdfSigner.SetSealType(sealType3);    // 设置印章类型
                    return strRet;
                }
                else if (stampType.Equals("3"))
                {
                    // YST stamps are fetched first; SealType becomes "YSTStamp" whatever the fetch
                    // returned.
                    string strRet = GetYSTStamp();
                    String sealType3 = "YSTStamp";
                    PdfSigner.SetSealType(sealType3);    // 设置印章类型
                    return strRet;
                }
                else if (stampType.Equals("1"))
                {
                    string seal = PdfSigner.GetConfigStampType();
                    PdfSigner.SetSealType(seal);         // 设置印章类型
                }

                string strAlign = "";

                // The PIN is rejected only when both the stored PIN and the supplied one are
                // non-empty and differ. For example, stored "1234" with supplied "1111" gives -2,
                // while an empty supplied PIN passes on to the cache check.
                if (!string.IsNullOrEmpty(PdfSigner.PIN)
                    && !string.IsNullOrEmpty(pin) && PdfSigner.PIN != pin)
                {
                    strAlign = PdfSigner.GetErrString(-2, "PIN码不正确");
                    return strAlign;
                }

                // A cached list for the current seal type is returned without any PIN
                // verification, with isConn false.
                if (PdfSigner.HasStampList(PdfSigner.SealType))
                {
                    strAlign = PdfSigner.GetStamps(PdfSigner.SealType, isConn, isBase64);
                    return strAlign;
                }

                // Past the cache, a PIN is required, except for ScanStamp, which authenticates by
                // QR scan instead.
                if (string.IsNullOrEmpty(pin) && PdfSigner.SealType != "ScanStamp")
                {
                    strAlign = PdfSigner.GetErrString(-1, "PIN码为空");
                    return strAlign;
                }

                string retCert = "";
                // On failure CheckPin writes the error JSON into retCert, and that text goes back
                // to the caller as is.
                if (!PdfSigner.CheckPin(certName, pin, out retCert))
                {
                    return retCert;
                }

                // Only after a successful PIN check are stamps requested with isConn true.
                strAlign = PdfSigner.GetStamps(PdfSigner.SealType, true, isBase64);
                return strAlign;
            }
            catch (LocalException e)
            {
                SystemLogger.Log("GetStampList", e);
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
            catch (Exception e)
            {
                SystemLogger.Log("GetStampList", e);
                LocalException ex = new LocalException(-1012, "印章数据解析失败");
                string strError = PdfSigner.GetErrString(ex);
                return strError;
            }
        }

        /// <summary>
        /// Signs a PDF from a request that lists seal positions. It stores the PIN, sets the crypto
        /// container and checks the trust ID. It then builds one SignInfo per usable seal, signs by
        /// position or by keyword, and returns either a success code, path JSON or fresh signature
        /// info. Positions are used exactly as sent, and filePath arrives as base64 of a UTF-8
        /// path.
        /// </summary>
        public static string PdfSigned(string arg)
        {
            try
            {
                #region 读取网页发来的印章数据

                SystemLogger.Log("PdfSigned begin");
                StampFileObject stampObject =
                    (StampFileObject) PdfSigner.GetObjectFromJson(arg, (int) FuncType.PdfSigned);
                string sealFilePath = stampObject.filePath;
                // A non-empty PIN in the request replaces PdfSigner.PIN for this and all later
                // calls. An empty one keeps the PIN from an earlier call.
                if (!string.IsNullOrEmpty(stampObject.pin)) //修复签章没有输入pin
                {
                    PdfSigner.PIN = stampObject.pin;
                }

                string pin = PdfSigner.PIN;
                string trustID = stampObject.trustId;
                // An empty or missing container defaults to "RSA". The container must be set
                // before any signing helper runs.
                if (string.IsNullOrEmpty(stampObject.container))
                {
                    stampObject.container = "RSA";
                }

                TrustWebPdfUtil.SetContainer(stampObject.container);

                List<sealInfo> sealInfos = stampObject.listStamps;

                List<SignInfo> listSign = new List<SignInfo>();
                
                String strSealType = PdfSigner.SealType;
                // Seal types that log in by scan or cloud key skip the trust ID check. For the
                // others a failed check returns "", not an error JSON.
                bool isCheckTrustID = !(strSealType =="ScanStamp" || strSealType == "CloudKeyStamp");
                if (isCheckTrustID)
                {
                    if (!PdfSigner.CheckTrustID(trustID)) //修复扫一扫线上代签无pin码问题
                    {
                        return "";
                    }
                }
                
                for (int i = 0; i < sealInfos.Count; i++)
                {
                    sealInfo seal = sealInfos[i];

                    // Coordinates are taken as sent; PdfSigned_OCX converts them against the page
                    // size instead.
                    rectF rf = new rectF(seal.LX, seal.LY, seal.RX, seal.RY);
                    SignInfo signInfo = new SignInfo();
                    signInfo.atPage = seal.PageIdx;
                    signInfo.pos = rf;
                    string sealAttr = seal.SealAttr;
                    // QR-code stamps take their image from a fixed file in the preferences temp
                    // folder, and no sealID is set for them. A missing file throws and is reported
                    // by the general catch.
                    if (seal.StampID.Contains("QRCodeStamp"))
                    {
                        string femaleImg = BrimeTor.UI.Dialog.AppPreferences.TempFolder + "QRCodeStamp.dat";
                        signInfo.stampData = File.ReadAllBytes(femaleImg);
                    }
                    else
                    {
                        // SealAttr is a JSON array of page numbers such as "[1,3,5]", which
                        // becomes listPage for multi-page placement.
                        if (!String.IsNullOrEmpty(sealAttr))
                        {
                            List<int> listPage1 = new List<int>();
                            signInfo.listPage = JsonHelper.DeserializeAnonymousType(sealAttr, listPage1);
                        }

                        // StampData is looked up by stamp ID with the Rota value passed along.
                        signInfo.stampData = PdfSigner.GetStampData(seal.StampID, seal.Rota);
                        signInfo.sealID = seal.StampID;
                    }

                    // Seals whose image data came back null are dropped silently; if all of them
                    // are dropped, the request fails with -3 below.
                    if (signInfo.stampData != null)
                    {
                        listSign.Add(signInfo);
                    }
                }

                if (listSign.Count == 0)
                {
                    string strRet = PdfSigner.GetErrString(-3, "签章数据为空");
                    SystemLogger.Log("PdfSigned: 签章数据为空");
                    return strRet;
                }

                string strReturn = null;
                // The last four characters decide the path form. A path shorter than four
                // characters makes Substring throw ArgumentOutOfRangeException, which the general
                // catch reports. For a ".tmp" name no signing happens and strReturn, still null,
                // is returned.
                string sSuffix = sealFilePath.Substring(sealFilePath.Length - 4, 4);
                if (!sSuffix.Equals(".tmp"))
                {
                    // The path arrives base64-encoded; ReplaceBase64Symbols runs before decoding,
                    // and the bytes are then read as UTF-8 to get the real file path.
                    sealFilePath = PdfSigner.ReplaceBase64Symbols(sealFilePath);
                    byte[] BytesOfPrintf = Convert.FromBase64String(sealFilePath);
                    sealFilePath = System.Text.Encoding.UTF8.GetString(BytesOfPrintf);

                    // File size and start time are used only for the timing log after signing.
                    float filesize = FileConvertUtil.GetFileSize(sealFilePath, "mb");
                    DateTime dbegin = DateTime.Now;


                    #endregion

                    #region 盖章

                    string strDstPdf = sealFilePath;

                    // A container name containing "local" turns the watermark off for this
                    // signing.
                    bool stampWaterMask = true;
                    if (stampObject.container.Contains("local"))
                    {
                        stampWaterMask = false;
                    }

                    // Without a keyword the positional list is signed. With a keyword only the
                    // first seal's StampID is used and the placement comes from the keyword
                    // search, so the positions in listSign are ignored.
                    if (string.IsNullOrEmpty(stampObject.keyword))
                    {
                        strDstPdf = PdfSigner.PdfSigned(sealFilePath, pin, listSign, strDstPdf,
                            stampObject.bSignPerPage, stampObject.bPagesSeal, stampObject.bLockFile, 
                            stampWaterMask);
                    }
                    else
                    {
                        string sealId = sealInfos[0].StampID;
                        strDstPdf = PdfSigner.PdfSigned(sealFilePath, pin, sealId, stampObject.keyword,
                            stampObject.keywordMode, stampObject.keywordOffset);
                    }

                    #endregion 

                    #region 返回签章后的文件数据（base64）

                    DateTime dEnd = DateTime.Now;
                    PdfSigner.Log("PdfSigned ", filesize, (dEnd - dbegin).ToString());

                    // A "local" container reports plain success; a file registered through
                    // OpenFileEx gets path JSON back; otherwise the signed file's signature info
                    // is read with PdfSigner.pdfPassword.
                    if (stampObject.container.Contains("local"))
                    {
                        strReturn = PdfSigner.GetErrString(0, "success");
                    }
                    else if (PdfSigner.IsOpenExFile(strDstPdf))
                    {
                        strReturn = PdfSigner.GetFilePathJson(strDstPdf);
                    }
                    else
                    {
                        strReturn = PdfSigner.GetSignatureInfo(strDstPdf, PdfSigner.pdfPassword);
                    }

                    #endregion
                    
                }

                SystemLogger.Log("PdfSigned end");
                return strReturn;
            }
            catch (LocalException e)
            {
                SystemLogger.Log("PdfSigned", e);
                string strError = PdfSigner.GetErrString(e);
                return strError;

            }
            catch (Exception e)
            {
                SystemLogger.Log("PdfSigned", e);
                string strError = PdfSigner.GetErrString(e);
                return strError;
            } finally
            {
                // A full collection is forced after every signing attempt, successful or not.
                System.GC.Collect();
            }
        }
        
        /// <summary>
        /// Identical to PdfSigned_OCX; the request is forwarded unchanged.
        /// </summary>
        public static string PdfSigned_percent(string arg)
        {
            return PdfSigned_OCX(arg);
        }
        
        /// <summary>
        /// Signs a PDF given by a plain path. Seal rectangles are converted against each page's
        /// size, optional page ranges are applied and, for a single seal, a time stamp image can be
        /// added. Unlike PdfSigned, the trust check depends on the user's cert type, the watermark
        /// is always off, and the result is only a success or failure code.
        /// </summary>
        public static string PdfSigned_OCX(string arg)
        {
            string strReturn = "";
            try
            {
                #region 读取网页发来的印章数据

                SystemLogger.Log("PdfSigned_OCX begin");
                StampFileObject stampObject = (StampFileObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.PdfSigned);
                // strReturn first holds the request's file path, which is used directly as the
                // path to sign (no base64 decoding), and later the source for the suffix check.
                strReturn = stampObject.filePath;
                if (!string.IsNullOrEmpty(stampObject.pin))  //修复签章没有输入pin
                {
                    PdfSigner.PIN = stampObject.pin;
                }

                string pin = PdfSigner.PIN;
                string trustID = stampObject.trustId;
                if (string.IsNullOrEmpty(stampObject.container))
                {
                    stampObject.container = "RSA";
                }
                
                List<sealInfo> sealInfos = stampObject.listStamps;
                // A request with no seal list fails with -4 before any file is read.
                if (sealInfos == null)
                {
                    throw new LocalException(-4, "签章位置不存在");
                }

                List<SignInfo> listSign = new List<SignInfo>();
                // Page sizes are read once with an empty password, and each seal's page index is
                // checked against this list.
                List<SizeF> szFiles = TrustWebPdfUtil.GetAllPageSize(stampObject.filePath, "");
                for (int i = 0; i < sealInfos.Count; i++)
                {
                    sealInfo seal = sealInfos[i];
                    // PageIdx counts from 1. For example, PageIdx 3 gives index 2; 0 or a negative
                    // value is clamped to the first page; an index at or beyond the page count
                    // fails with -5.
                    int atPage = seal.PageIdx - 1;
                    atPage = atPage < 0 ? 0 : atPage;
                    if (atPage >= szFiles.Count)
                    {
                        throw new LocalException(-5, "输入的页码超出文档范围");
                    }
                    // ConvertToAbsPos maps the request coordinates onto the page size and returns
                    // them as lx, ly, rx, ry in that order.
                    float[] fTemp = PdfSigner.ConvertToAbsPos(szFiles[atPage], seal.LX, seal.LY, seal.RX, seal.RY);
                    float lx = fTemp[0];
                    float ly = fTemp[1];
                    float rx = fTemp[2];
                    float ry = fTemp[3];
                    rectF rf = new rectF(lx, ly, rx, ry);
                    SignInfo signInfo = new SignInfo();
                    signInfo.atPage = seal.PageIdx;
                    signInfo.pos = rf;
                    string sealAttr = seal.SealAttr;
                    if (!String.IsNullOrEmpty(sealAttr))
                    {
                        List<int> listPage1 = new List<int>();
                        signInfo.listPage = JsonHelper.DeserializeAnonymousType(sealAttr, listPage1);
                    }

                    // When both are present, PageRange replaces the list parsed from SealAttr,
                    // because it is applied second.
                    if (!string.IsNullOrEmpty(seal.PageRange))
                    {
                        List<int> listPage2 = StringUtil.GetNumFromString(seal.PageRange);
                        signInfo.listPage = listPage2;
                    }
                    
                    signInfo.stampData = PdfSigner.GetStampData(seal.StampID, seal.Rota);
                    signInfo.sealID = seal.StampID;
                    if (signInfo.stampData != null)
                    {
                        listSign.Add(signInfo);
                    }
                }

                if (listSign.Count == 0)
                {
                    string strRet = PdfSigner.GetErrString(-3, "签章数据为空");
                    SystemLogger.Log("PdfSigned: 签章数据为空");
                    return strRet;
                }

                #endregion

                // The first seal becomes the current stamp. The temp-stamp check below and any
                // keyword signing both use this first seal.
                string sealId = sealInfos[0].StampID;
                TrustWebPdfUtil.SetCurrentStamp(sealId);

                // A time stamp is suppressed for multi-page or per-page sealing and for temporary
                // stamps.
                if (stampObject.bPagesSeal || stampObject.bSignPerPage || TrustWebPdfUtil.IsTempStamp(sealId))
                {
                    stampObject.bShowTime = false;
                }
                
                // A time stamp is added only when exactly one seal survived. It sits 10 units past
                // the seal's ry and is centred horizontally. For example, a seal from lx 100 to rx
                // 200 (width 100) and a stamp width of 60 give an offset of 20, so the stamp spans
                // 120 to 180.
                if (stampObject.bShowTime && listSign.Count == 1)
                {
                    // 只支持单张印章，T+S
                    OBVAVANStamp stamp = PdfSigner.CreateTimeStamp();

                    // The current stamp is switched to the generated time stamp, so later reads of
                    // the current stamp see it rather than the first seal.
                    TrustWebPdfUtil.SetCurrentStamp(stamp.ID);
                    
                    SignInfo sealInfo = listSign[0];

                    float lx = sealInfo.pos.lx;
                    float ly = sealInfo.pos.ry + 10;
                    
                    float titleWidth = Math.Abs(sealInfo.pos.rx- sealInfo.pos.lx);
                    float offet = (titleWidth - stamp.Width) / 2.0f;
                    lx += offet;
                    
                    SignInfo signInfo2 = new SignInfo();
                    signInfo2.atPage = sealInfo.atPage;
                    signInfo2.sealID = stamp.ID;
                    signInfo2.stampData = stamp.ImageBinary;
                    rectF rf = new rectF(lx, ly, lx + stamp.Width, ly + stamp.Height);
                    signInfo2.pos = rf;
                    listSign.Add(signInfo2);
                }

                string title = BrimeTor.Util.UserInfo.CurrentStamp.Source;
                bool isYST = title == "云实体印章";
                string certType = BrimeTor.Util.UserInfo.GetCertType();
                // QR, cloud and YST certificates skip the trust ID check; for other cert types a
                // failed check returns "".
                bool isCheckTrust = !(certType == "QRCodeCert" || certType == "CloudCert" || certType == "YSTCert");
                if (isCheckTrust)
                {
                    if (!PdfSigner.CheckTrustID(trustID)) //修复扫一扫线上代签无pin码问题
                    {
                        return "";
                    }
                }

                string strReturn2 = null;
                // Same four-character suffix rule as PdfSigned: a path shorter than four
                // characters throws, and a ".tmp" path returns null without signing.
                string sSuffix = strReturn.Substring(strReturn.Length - 4, 4);
                if (!sSuffix.Equals(".tmp"))
                {
                    #region 盖章
                    string strDstPdf = strReturn;
                    if (string.IsNullOrEmpty(stampObject.keyword))
                    {
                        // The last argument turns the watermark off for every OCX signing,
                        // whatever the container.
                        strDstPdf = PdfSigner.PdfSigned(strReturn, pin, listSign, strDstPdf, stampObject.bSignPerPage, stampObject.bPagesSeal, stampObject.bLockFile, false);
                    }
                    else
                    {
                        string sealId2 = sealInfos[0].StampID;
                        strDstPdf = PdfSigner.PdfSigned(strReturn, pin, sealId2, stampObject.keyword, stampObject.keywordMode, stampObject.keywordOffset);
                    }
                    // Success is judged only by whether the signer returned a non-empty output
                    // path.
                    if (!string.IsNullOrEmpty(strDstPdf))
                    {
                        strReturn2 = PdfSigner.GetErrString(0, "success");
                    }
                    else
                    {
                        strReturn2 = PdfSigner.GetErrString(-1, "unknown error");
                    }

                    #endregion
                }

                SystemLogger.Log("PdfSigned_OCX end");
                return strReturn2;
            }
            catch (LocalException e)
            {
                SystemLogger.Log("PdfSigned_OCX", e);
                bool isTokenCanceled = e.Error.ID.Equals(2004);
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
            catch (Exception e)
            {
                SystemLogger.Log("PdfSigned_OCX", e);
                string strError = PdfSigner.GetErrString(e);
                return strError;
            } finally
            {
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Runs an external executable with the file name and a fixed flag, waits for it to exit,
        /// then logs its standard output. Any failure to start or read it is only logged.
        /// </summary>
        static void ShowProcess(string fileName)
        {
            try
            {
                SystemLogger.Log("ShowProcess");
                Process p = new Process();
                p.StartInfo.FileName = "handle64.exe";
                p.StartInfo.Arguments = fileName + " /accepteula";
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                p.WaitForExit();
                string output = p.StandardOutput.ReadToEnd();
                SystemLogger.Log("OutPut: " + output);
            }
            catch (Exception e)
            {
                SystemLogger.Log("ShowProcess",e);
            }
        }
        
        // 时间戳盖章
        public static string StampTime(string arg)
        {
            // Configures the time stamp server from the request. isTsa goes through bool.Parse,
            // which accepts "true" or "false" in any letter case; any other text throws
            // FormatException and becomes an error JSON.
            string strRet = "";

            try
            {
                StampTimeObject stampTimeObject = (StampTimeObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.StampTime);
                string url = stampTimeObject.serverUrl;
                string pwd = stampTimeObject.password;
                string userName = stampTimeObject.userName;
                bool isTsa = bool.Parse(stampTimeObject.isTsa);
                PdfSigner.stampTime(url, pwd, userName, isTsa);
                strRet = PdfSigner.GetErrString(0,"success");

            }
            catch (Exception e)
            {
                SystemLogger.Log("StampTime", e);
                strRet = PdfSigner.GetErrString(e);
            }

            return strRet;
        }
        

        #region 移除签章

        /// <summary>
        /// 移除签章
        /// </summary>
        public static string RemoveSignature(string arg)
        {
            // fileName is either a ".tmp" name relative to TempFolder or a base64 UTF-8 path. The
            // container defaults to "RSA" when empty, and both branches call RemoveStamp the same
            // way. A "local" container reports success or failure by whether a result path came
            // back; otherwise the caller gets path JSON or the file's new signature info.
            try
            {
                SystemLogger.Log("RemoveSignature");
                RemoveStampObject removeStampObject = (RemoveStampObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.RemoveSignature);
                string strTempUpload = removeStampObject.fileName;

                if (string.IsNullOrEmpty(removeStampObject.container))
                {
                    removeStampObject.container = "RSA";
                }

                TrustWebPdfUtil.SetContainer(removeStampObject.container);

                // The suffix check is case-sensitive, so a ".TMP" name is treated as base64 and
                // fails to decode.
                if (!strTempUpload.EndsWith(".tmp"))
                {
                    byte[] BytesOfPrintf = Convert.FromBase64String(strTempUpload);
                    strTempUpload = System.Text.Encoding.UTF8.GetString(BytesOfPrintf);
                }
                else
                {
                    strTempUpload = PdfSigner.TempFolder + strTempUpload;
                }

                string password = "";
                string signatureName = removeStampObject.signatureName;


                #region  移除pdf签章信息

                string strReturn = "";
                if (removeStampObject.container.Contains("local"))
                {
                    string result = PdfSigner.RemoveStamp(strTempUpload, password, signatureName);
                    if (!string.IsNullOrEmpty(result))
                    {
                        strReturn = PdfSigner.GetErrString(0, "success");

                    }
                    else
                    {
                        strReturn = PdfSigner.GetErrString(-1, "unknown error");
                    }
                }
                else
                {
                    // The result is the path RemoveStamp returned, which is then reported like a
                    // freshly signed file in PdfSigned.
                    string result = PdfSigner.RemoveStamp(strTempUpload, password, signatureName);
                    if (PdfSigner.IsOpenExFile(result))
                    {
                        strReturn = PdfSigner.GetFilePathJson(result);
                    }
                    else
                    {
                        strReturn = PdfSigner.GetSignatureInfo(result, PdfSigner.pdfPassword);
                    }
                }

                #endregion

                return strReturn;

            }
            catch (LocalException e)
            {

                string strError = PdfSigner.GetErrString(e);
                return strError;

            }
            catch (Exception e)
            {
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
        }

        public static string RemoveSignature_OCX(string arg)
        {
            // Removes a signature and reports only success or failure. The file name is passed to
            // RemoveStamp unchanged, without base64 decoding or the TempFolder prefix.
            try
            {
                SystemLogger.Log("RemoveSignature_OCX");
                RemoveStampObject removeStampObject = (RemoveStampObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.RemoveSignature);
                string strTempUpload = removeStampObject.fileName;

                // Only a null container gets the "RSA" default here; an empty string is passed to
                // SetContainer as is.
                if (removeStampObject.container == null)
                {
                    removeStampObject.container = "RSA";
                }

                TrustWebPdfUtil.SetContainer(removeStampObject.container);
                
                string password = "";
                string signatureName = removeStampObject.signatureName;

                #region  移除pdf签章信息

                string strReturn = PdfSigner.RemoveStamp(strTempUpload, password, signatureName);
                // Success means RemoveStamp returned a non-empty path.
                bool bOK = string.IsNullOrEmpty(strReturn) ? false : true;
                string strRet = "";
                if (bOK)
                {
                    strRet = PdfSigner.GetErrString(0, "success");

                }
                else
                {
                    strRet = PdfSigner.GetErrString(-1, "fail");
                }
                
                

                #endregion

                return strRet;

            }
            catch (LocalException e)
            {

                string strError = PdfSigner.GetErrString(e);
                return strError;

            }
            catch (Exception e)
            {
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
        }

        

        /// <summary>
        /// 自动移除签章
        /// </summary>
        public static string AutoRemoveStamp(string arg)
        {
            // Non-".tmp" paths are base64-decoded as in RemoveSignature, but ".tmp" names are
            // passed on without the TempFolder prefix. The helper's result string is returned
            // unchanged.
            try
            {
                AutoRemoveStampObject removeStampObject = (AutoRemoveStampObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.AutoRemoveStamp);
                string strTempUpload = removeStampObject.filePath;

                if (!strTempUpload.EndsWith(".tmp"))
                {
                    byte[] BytesOfPrintf = Convert.FromBase64String(strTempUpload);
                    strTempUpload = System.Text.Encoding.UTF8.GetString(BytesOfPrintf);
                }

                string strRet = PdfSigner.AutoRemoveStamp(strTempUpload, removeStampObject.pin);
                return strRet;
            }
            catch (LocalException e)
            {

                string strError = PdfSigner.GetErrString(e);
                return strError;

            }
            catch (Exception e)
            {
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
        }
        #endregion

        #region 验证签章

        /// <summary>
        /// 验证签章
        /// </summary>
        public static string VerifySign(string arg)
        {
            // Uses the same path rules as RemoveSignature, base64 for full paths and the
            // TempFolder prefix for ".tmp" names. It returns the certificate info of the named
            // signature, read with an empty password.
            try
            {
                OBVAVAN.Util.VerifySignObject verifySignObject = (OBVAVAN.Util.VerifySignObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.VerifySign);
                string strTempUpload = verifySignObject.fileName;
                if (!strTempUpload.EndsWith(".tmp"))
                {
                    byte[] BytesOfPrintf = Convert.FromBase64String(strTempUpload);
                    strTempUpload = System.Text.Encoding.UTF8.GetString(BytesOfPrintf);
                }
                else
                {
                    strTempUpload = PdfSigner.TempFolder + strTempUpload;
                }

                string password = "";
                string signatureName = verifySignObject.signatureName;
                string strRet = PdfSigner.GetSignatureCert(strTempUpload, password, signatureName);
                return strRet;

            }
            catch (LocalException e)
            {
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
            catch (Exception e)
            {
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
        }
        #endregion

        public static string GetVerifyResult(string arg)
        {
            // Only "Local" requests are handled: fileUrl is used directly as the path, with the
            // request's password. Any other openType leaves strRet null, and null is returned.
            try
            {
                string strRet = null;
                OpenFileObject openfileObject = (OpenFileObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.OpenFile);
                string openType = openfileObject.openType;

                SystemLogger.Log("open file = " + openfileObject.fileUrl);
             
                if (openType.Equals("Local"))
                {
                    strRet = PdfSigner.GetVerifyInfo(openfileObject.fileUrl, openfileObject.password);
                }

                return strRet;
            }
            catch (LocalException e)
            {
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
            catch (Exception e)
            {
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
        }

        // 打开文件
        public static string OpenFileEx(string arg)
        {
            // Resolves the request to a local path without reading any signature info, and returns
            // the path JSON. A non-empty password is stored in mapPassword under the raw fileUrl,
            // where GetVerifyInfo later finds it by the decoded path.
            try
            {
                string strRet = null;
                OpenFileObject openfileObject = (OpenFileObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.OpenFile);
                string openType = openfileObject.openType;
                string fileUrl = openfileObject.fileUrl;

                if (!string.IsNullOrEmpty(openfileObject.password))
                {
                    // The indexer overwrites any password stored earlier for the same key.
                    PdfSigner.mapPassword[fileUrl] = openfileObject.password;
                }

                if (!string.IsNullOrEmpty(fileUrl))
                {
                    SystemLogger.Log("open file = " + fileUrl);
                }
                
                string strFilePath = "";
                if (openType == "Local")
                {
                    // A "Local" request with no fileUrl opens a file picker; otherwise fileUrl is
                    // taken as the path.
                    if (string.IsNullOrEmpty(fileUrl))
                    {
                        strFilePath = PdfSigner.GetSelectFilePath();
                    }
                    else
                    {
                        strFilePath = fileUrl;
                    }
                }
                else if (openType == "Online")
                {
                    // "Online" downloads only when IsOnlineFile accepts the URL; anything else is
                    // treated as a path that already exists locally.
                    if (TrustWebPdfUtil.IsOnlineFile(fileUrl))
                    {
                        byte[] DownloadBytes = PdfSigner.GetHttpFile(fileUrl);
                        if (DownloadBytes != null)
                        {
                            SystemLogger.Log("GetHttpFile lenth = " + DownloadBytes.Length);
                        }

                        string msg = DateTime.Now.Ticks + ".pdf";
                        strFilePath = PdfSigner.TempFolder + msg;
                        PdfSigner.SaveAsFile(DownloadBytes, strFilePath);
                    }
                    else
                    {
                        strFilePath = fileUrl;
                    }
                }
                else if (openType == "base64")
                {
                    byte[] decbuff = Convert.FromBase64String(openfileObject.fileUrl);
                    strFilePath = PdfSigner.TempFolder + DateTime.Now.Ticks + ".pdf";
                    PdfSigner.SaveAsFile(decbuff, strFilePath);
                }
                else
                {
                    // Unknown types are rejected with -1; the comparison is exact, so "local" or
                    // "BASE64" fail here.
                    throw new LocalException(-1,"指令参数type不正确"); ;
                }
                
                strRet = PdfSigner.GetFilePathJson(strFilePath);
                
                // Files opened this way are registered with the extra true flag. IsOpenExFile
                // later detects them, and the signing and removal methods then return path JSON
                // instead of signature info.
                PdfSigner.AddOpenFile(strFilePath, true);
                
                return strRet;
            }
            catch (LocalException e)
            {
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
            catch (Exception e)
            {
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
        }
        
       /// <summary>
       /// Decodes the base64 filePath, looks up a password that OpenFileEx may have stored for that
       /// path, and reads signature info with the third flag false. A missing filePath becomes ""
       /// before decoding.
       /// </summary>
       public static string GetVerifyInfo(string arg)
        {
            try
            {
               JObject jarr = PdfSigner.GetJObjectFromJson(arg);

               string filePath = jarr["filePath"] == null ? "" : jarr["filePath"].ToString();
                string strRet = "";
                string path = StringUtil.Base64StringToString(filePath);
                string password = "";
                    
                // Keys are compared exactly, so the lookup succeeds only when OpenFileEx was given
                // the same path text that is decoded here.
                if (PdfSigner.mapPassword.ContainsKey(path))
                {
                    password = PdfSigner.mapPassword[path];
                }
                strRet = PdfSigner.GetSignatureInfo(path, password, false);
                    
                return strRet;
            }
            catch (LocalException e)
            {
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
            catch (Exception e)
            {
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
        }

        // 获取文件数据
        public static string SendFileData(string arg)
        {
            // The lock serializes chunked reads, because the open reader, file size and position
            // are shared statics.
            lock (locker)
            {
            
                try
                {
                    // Returns the next readSize bytes of a file as base64, together with readPos,
                    // the number of bytes still unread. The reader stays open between calls, so
                    // repeated calls walk through the file.
                    JObject jarr = PdfSigner.GetJObjectFromJson(arg);
                    string filePath = jarr["filePath"] == null ? "" : jarr["filePath"].ToString();
                    string strReadSize = jarr["readSize"] == null ? "" : jarr["readSize"].ToString();
                    // A missing readSize becomes "", which Convert.ToInt32 rejects with
                    // FormatException; a negative size makes ReadBytes throw. Both come back as
                    // error JSON.
                    int readSize = Convert.ToInt32(strReadSize);
                    
                    // The path arrives base64-encoded, as in PdfSigned, and is decoded to a UTF-8
                    // string.
                    filePath = PdfSigner.ReplaceBase64Symbols(filePath);
                    byte[] BytesOfPrintf = Convert.FromBase64String(filePath);
                    filePath = System.Text.Encoding.UTF8.GetString(BytesOfPrintf);
                    if (!File.Exists(filePath))
                    {
                        throw new LocalException(-1,"文件不存在");
                    }
                    
                    FileInfo fi = new FileInfo(filePath);
                    // The size is read again on every call, so readPos reflects the file's current
                    // length.
                    m_FileSize = fi.Length;

                    byte[] byteData = null;
                    // A reader left open on a different file is closed first, and the new file
                    // starts from byte 0. FileStream.Name holds the absolute path, so it is
                    // compared with GetFullPath of the request, ignoring case.
                    if (fileReader != null && !string.Equals(((FileStream)fileReader.BaseStream).Name, Path.GetFullPath(filePath), StringComparison.OrdinalIgnoreCase))
                    {
                        fileReader.Close();
                        fileReader = null;
                    }
                    if (fileReader == null)
                    {
                        FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                        fileReader = new BinaryReader(fs);
                    }

                    // ReadBytes returns fewer bytes than requested at the end of the file, and
                    // readSize in the reply reports the real count.
                    byteData = fileReader.ReadBytes(readSize);

                    long fsPos = fileReader.BaseStream.Position;
                    // Example: a 10000-byte file read with readSize 4096 gives readPos 5904, then
                    // 1808; the third call returns 1808 bytes with readPos 0, closing the reader.
                    // The next request for that file starts again from byte 0.
                    readPos = m_FileSize - fsPos;
                    readPos = readPos < 0 ? 0 : readPos;
                    if (readPos == 0)
                    {
                        fileReader.Close();
                        fileReader = null;
                    }

                    string fileData = Convert.ToBase64String(byteData);
                    var fileObj = new {fileData = fileData, readPos = readPos, readSize = byteData.Length};
                    var obj = new { retCode = 0, retMsg = "Success", fileInfo = fileObj };
                    string strRet = JsonHelper.SerializeObject(obj);
                    return strRet;
                }
                catch (LocalException e)
                {
                    string strError = PdfSigner.GetErrString(e);
                    return strError;
                }
                catch (Exception e)
                {
                    string strError = PdfSigner.GetErrString(e);
                    return strError;
                }
            }
        }

        // 获取云印章
        /// <summary>
        /// 登录云签署，获取印章数据
        /// </summary>
        public static string LoginCloudKey(string arg)
        {
            try
            {
                // certID, userID and passwd are all required; a missing one makes ToString throw
                // on null, and the error is logged and returned as error JSON.
                JObject body = PdfSigner.GetJObjectFromJson(arg);
                var certID = body["certID"].ToString();
                var userID = body["userID"].ToString();
                var passwd = body["passwd"].ToString();
                string strAlign = PdfSigner.GetCloudKeyStamp(certID,userID,passwd);
                return strAlign;
            }
            catch (LocalException e)
            {
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
            catch (Exception e)
            {
                SystemLogger.Log("LoginCloudKey", e);
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
        } 
        
        
        // 添加水印
        public static int AddWaterMask(string arg)
        {
            // Returns the helper's int result, or -1 for any exception, including a malformed
            // request; a full collection follows either way.
            try
            {
                AddWaterMaskObject addWaterMaskObject = (AddWaterMaskObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.AddWaterMask);
                string filePath = addWaterMaskObject.filePath;
                string text = addWaterMaskObject.text;
                int fontSize = addWaterMaskObject.fontSize;
                int rotaDegree = addWaterMaskObject.rotaDegree;
                float opacity = addWaterMaskObject.opacity;
                int pageNum = addWaterMaskObject.pageNum;
                bool allPage = addWaterMaskObject.allPage;
                int ret = TrustWebPdfUtil.AddWaterMask(filePath,text, fontSize, rotaDegree, opacity, pageNum, allPage);
                return ret;
            }
            catch
            {
                return -1;
            } finally
            {
                System.GC.Collect();
            }
        }
        
        // 添加二维码
        public static int AddQRCode_V3(string arg)
        {
            // Places QR-code text on the listed pages at X, Y with the given scale and
            // error-correction level; any exception gives -1.
            try
            {
                AddQRCodeObject addQRCodeObject = (AddQRCodeObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.AddQRCode);
                string filePath = addQRCodeObject.filePath;
                string text = addQRCodeObject.text;
                List<int> pageNum = addQRCodeObject.pageNum;
                float x = addQRCodeObject.X;
                float y = addQRCodeObject.Y;
                float scale = addQRCodeObject.scale;
                int errorCorrect = addQRCodeObject.errorCorrect;
                int ret = TrustWebPdfUtil.AddQRCode(filePath, text, pageNum, x, y, scale, errorCorrect);
                return ret;
            }
            catch
            {
                return -1;
            } finally
            {
                System.GC.Collect();
            }
        }
        
    
        
         // 文件上传
        public static string UpLoadFile(string arg)
        {
            // Returns the helper's result string, or null when anything throws.
            try
            {
                UpLoadFileObject upObject = (UpLoadFileObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.UpLoadFile);
                string strResult = TrustWebPdfUtil.UploadFile(upObject.filePath, upObject.url,upObject.fileName);
                return strResult;
            }
            catch
            {
                return null;
            }
        }

         /// <summary>
        /// 根据url和存储路径下载文件
        /// </summary>
        public static bool DownLoadFile(string arg)
        {
            // Returns the helper's bool, or false when anything throws.
            try
            {
                DownLoadFileObject downObj = (DownLoadFileObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.DownLoadFile);
                bool strResult = TrustWebPdfUtil.DownLoadFile_X(downObj.url, downObj.filePath);
                return strResult;
            }
            catch
            {
                return false;
            }
        }


        // 获取sign数据
        public static string GetSignValue(string arg)
        {
            try
            {
                // signData is base64 and is decoded to bytes before signing with the given PIN and
                // signType. An empty signature yields retCode -1 with "Error".
                GetSignValueObject getObj = (GetSignValueObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.GetSignValue);
                byte[] data = Convert.FromBase64String(getObj.signData);
                string strRet = TrustWebPdfUtil.GetSignVal(getObj.pin, data, getObj.signType);
                int retCode = string.IsNullOrEmpty(strRet) ? -1 : 0;
                string retMsg = string.IsNullOrEmpty(strRet) ? "Error" : "Success";
                var resultObj = new { retCode = retCode, retMsg = retMsg, signValue = strRet };
                string strJson = JsonHelper.SerializeObject(resultObj);
                return strJson;
            }
            catch (Exception e)
            {
                return PdfSigner.GetErrString(e);
            }
        }
        
        // 获取当前签名证书
        public static string GetCertInfo(string arg)
        {
            try
            {
                GetCertObject getObj = (GetCertObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.GetCertInfo);
                // certType is lower-cased, so "Sign" and "LOGIN" are accepted. A null certType
                // throws and becomes error JSON, and any other value leaves the result empty,
                // giving retCode -1.
                string strType = getObj.certType.ToLower();
                string strRet = "";
                if ("sign" == strType)
                {
                    strRet = TrustWebPdfUtil.GetSignCert();
                }
                else if ("login" == strType)
                {
                    strRet = GetLoginCert();
                }

                int retCode = string.IsNullOrEmpty(strRet) ? -1 : 0;
                string retMsg = string.IsNullOrEmpty(strRet) ? "Error" : "Success";
                var resultObj = new {retCode = retCode, retMsg = retMsg, certContent = strRet};
                string strJson = JsonHelper.SerializeObject(resultObj);
                return strJson;
            }
            catch (Exception e)
            {
                return PdfSigner.GetErrString(e);
            }
        }
        
        
        //重启程序
        public static void StartSerivce()
        {
            try
            {
                // Any failure to restart the service is swallowed without logging.
                TrustWebPdfUtil.RestartService("TrustStampService.exe","3");
            }
            catch
            {
                
            }

        }

        // 延时
        public static void Sleep(int seconds)
        {
            // The argument is in seconds. Values above about 2147483 overflow the millisecond
            // product, and negatives other than those giving -1 make Thread.Sleep throw.
            Thread.Sleep(seconds * 1000);
        }
        
        // 退出进程异步
        public static void Exist_Asyn()
        {
            // A one-shot timer (AutoReset false) fires once after 1000 ms. The method returns at
            // once, and the process ends about a second later.
            System.Timers.Timer existTimer = new System.Timers.Timer(1000);
            existTimer.Elapsed += new ElapsedEventHandler(existTimer_Elapsed);
            existTimer.AutoReset = false;
            existTimer.Enabled = true;
            existTimer.Start();
        }
        
        // 退出进程
        private static void existTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Environment.Exit ends the whole process from the timer's thread-pool thread,
            // whatever other requests are running.
            Environment.Exit(0);
        }

        // 登录 获取扫码二维码
        public static string GetQRCodeImage(string arg)
        {
            try
            {
                // QRCodeType is lower-cased before being passed on; a null type throws and becomes
                // error JSON.
                GetQRCodeObject getObj = (GetQRCodeObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.GetQRCodeImage);
                string strType = getObj.QRCodeType.ToLower();
                string img = TrustWebPdfUtil.GetLoginQRCode_V2(strType);

                return img;
            }
            catch (LocalException e)
            {
                return PdfSigner.GetErrString(e);
            }
            catch (Exception e)
            {
                return PdfSigner.GetErrString(e);
            }
        }

        /// <summary>
        /// Polls the QR login result up to 60 times, 2 seconds apart, so about two minutes plus the
        /// polls' own time. It returns the first non-empty result. Each call overwrites ThreadID
        /// with its own thread id, so a call on another thread makes an older loop stop with -1004,
        /// whose message is the prompt title. A repeat call on the same thread does not stop an
        /// earlier loop. Running out of attempts gives -1003.
        /// </summary>
        public static string GetQRCodeStamp()
        {
            ThreadID = Thread.CurrentThread.ManagedThreadId.ToString();
            string strId = Thread.CurrentThread.ManagedThreadId.ToString();

            try
            {
                string strLogin = "";

               string qrTitle = "使用数信签或云签署App扫一扫以登录印章";
                // A configured Scan_Title replaces the default app name inside the same prompt
                // sentence.
                if(!string.IsNullOrEmpty(BrimeTor.Util.UserInfo.Scan_Title))
                {
                    StringBuilder sb = new StringBuilder();
                    sb.Append("使用");
                    sb.Append(BrimeTor.Util.UserInfo.Scan_Title);
                    sb.Append("扫一扫以登录印章");
                    qrTitle = sb.ToString();

                }
                for (int i = 0; i < 60; ++i)
                {
                    // 获取登录结果
                    strLogin = TrustWebPdfUtil.GetLoginResult_V2();
                    if (!string.IsNullOrEmpty(strLogin))
                    {
                        string strRet = strLogin;
                        return strRet;
                    }
                    // 取消
                    if (ThreadID != strId)
                    {
                        throw new LocalException(-1004, qrTitle);
                    }

                    Thread.Sleep(2000);
                }

                throw new LocalException(-1003, "操作超时");
                
            }
            catch (LocalException e)
            {
                string strRet = PdfSigner.GetErrString(e);
                return strRet;
            }
            catch (Exception)
            {
                LocalException ex = new LocalException(-1012, "印章数据解析失败");
                string strRet = PdfSigner.GetErrString(ex);
                return strRet;
            }
        }

        /// <summary>
        /// An empty or null stamp list fails with -7007; otherwise the stamps are converted to JSON
        /// with the current user certificate.
        /// </summary>
        public static string GetYSTStamp()
        {
            try
            {
                List<OBVAVANStamp> stamps = TrustWebPdfUtil.GetYSTStamp();
                if (stamps == null || stamps.Count == 0)
                {
                    throw new LocalException(-7007, "印章数据为空");
                }

                string strRet = TrustWebPdfUtil.ConvertToJson(stamps, BrimeTor.Util.UserInfo.cert);
                return strRet;
            }
            catch (LocalException e1)
            {
                return PdfSigner.GetErrString(e1);
            }
            catch (Exception)
            {
                LocalException e2 = new LocalException(-1012, "印章数据解析失败");
                return PdfSigner.GetErrString(e2);
            }
        }


        /// <summary>
        /// Renders the seal text to an image with the given font settings, then returns the seal ID
        /// that PdfSigner assigns to that image path.
        /// </summary>
        public static string CreateStamp(string arg)
        {
            try
            {
                GetSealTextObject getObj = (GetSealTextObject)PdfSigner.GetObjectFromJson(arg, (int)FuncType.CreateStamp);
                string strImgPath = PdfSigner.CreateStampByText(getObj.sealText, getObj.fontSize,getObj.fontFamily,getObj.fontColor,getObj.bSave);
                string retSealID = PdfSigner.GetSealID(strImgPath);
                return retSealID;
            }
            catch (LocalException e)
            {
                return PdfSigner.GetErrString(e);
            }
            catch (Exception e)
            {
                SystemLogger.Log("CreateStamp", e);
                return PdfSigner.GetErrString(e);
            }
        }
        
        // 生成时间戳
        public static string CreateTimeStamp(string arg)
        {
            // Missing fields become "", except style, which must parse as an int: a missing or
            // non-numeric style throws FormatException and becomes error JSON. Font size and
            // colour are passed on as strings.
            try {

                JObject body = PdfSigner.GetJObjectFromJson(arg);
                string title = body["fontText"] == null ? "" : body["fontText"].ToString();
                string fontSize = body["fontSize"] == null ? "" : body["fontSize"].ToString();
                string fontFamily = body["fontFamily"] == null ? "" : body["fontFamily"].ToString();
                string fontColor = body["fontColor"] == null ? "" : body["fontColor"].ToString();
                string strstyle = body["style"] == null ? "" : body["style"].ToString();
                int style = Convert.ToInt32(strstyle);
                
                string strTimeStamp = PdfSigner.CreateTimeStamp(title, fontSize, fontFamily, fontColor, style);
                return strTimeStamp;
             }
             catch (LocalException le)
             {
                 return PdfSigner.GetErrString(le);
             }
             catch (Exception e)
             {
                 return PdfSigner.GetErrString(e);
             }
        }

        // 使用文件路径获取签名信息
        public static string GetSignatureData(string arg)
        {

            // FileName is required (-1111 when empty). A name ending in ".pdf" is used as a path;
            // anything else is decoded as base64 of a UTF-8 path. The check is case-sensitive, so
            // ".PDF" goes down the base64 route.
            try
            {
                JObject body0 = PdfSigner.GetJObjectFromJson(arg);
                string filePath = body0["FileName"] == null ? "" : body0["FileName"].ToString();
                if (string.IsNullOrEmpty(filePath))
                {
                    throw new LocalException(-1111, "FileName is empty");
                }

                if (!filePath.EndsWith(".pdf"))
                {
                    byte[] BytesOfPrintf = Convert.FromBase64String(filePath);
                    filePath = System.Text.Encoding.UTF8.GetString(BytesOfPrintf);
                }

                string signData = TrustWebPdfUtil.Ep_GetSignInfoFromFile(filePath);
                var obj = new { retCode = 0, retMsg = "Success", signData=signData };
                string strJson = JsonHelper.SerializeObject(obj);
                return strJson;
            }
            catch (LocalException e)
            {
                SystemLogger.Log("GetSignatureData", e);
                return PdfSigner.GetErrString(e);
            }
            catch (Exception e)
            {
                SystemLogger.Log("GetSignatureData", e);
                return PdfSigner.GetErrString(e);
            }
        }
        
        // 获取ukey印章
        public static string GetUkeyStamp(string arg)
        {
            // The argument is not read. On failure the error is only logged and "" is returned,
            // not error JSON.
            string strRet = "";
            try
            {
                string strSeal = TrustWebPdfUtil.Ep_GetStampInfo();
                var obj = new { sealContent = strSeal };
                strRet = JsonHelper.SerializeObject(obj);
            }
            catch (Exception e)
            {
                SystemLogger.Log("GetUkeyStamp", e);
            }
            return strRet;
        }
        
        // 添加水印图片
        public static string WaterMarkPreivew(string arg)
        {
            // All fields are read as strings, and missing ones become "". An empty preview image
            // gives -1; any exception gives -2 with the same message.
            try
            {
                JObject body = PdfSigner.GetJObjectFromJson(arg);
                string filePath = body["filePath"] == null ? "" : body["filePath"].ToString();
                string content = body["text"] == null ? "" : body["text"].ToString();
                string style = body["style"] == null ? "" : body["style"].ToString();
                string fontSize = body["fontSize"] == null ? "" : body["fontSize"].ToString();
                string fontColor = body["fontColor"] == null ? "" : body["fontColor"].ToString();
                string alpha = body["alpha"] == null ? "" : body["alpha"].ToString();
                string strPiaque = PdfSigner.WaterMarkPreivew(filePath, content, style, fontSize, fontColor,alpha);
                if (string.IsNullOrEmpty(strPiaque))
                {
                    return PdfSigner.GetErrString(-1, "水印预览图生成失败");
                }
                var data = new {retCode = 0, retMsg = "Success", image = strPiaque};
                string ret = JsonHelper.SerializeObject(data);
                return ret;
            }
            catch (Exception e)
            {
                SystemLogger.Log("WaterMarkPreivew", e);
                return PdfSigner.GetErrString(-2, "水印预览图生成失败");

            }
        }
        
        /// <summary>
        /// Missing fields become "" before the preview is rendered; an empty image gives -1 and an
        /// exception -2.
        /// </summary>
        public static string QRCodePreview(string arg)
        {
            try
            {
                JObject body = PdfSigner.GetJObjectFromJson(arg);
                string content = body["text"] == null ? "" : body["text"].ToString();
                string scale = body["QRCodeScale"] == null ? "" : body["QRCodeScale"].ToString();
                string errLevel = body["QRCodeLevel"] == null ? "" : body["QRCodeLevel"].ToString();

                string image = PdfSigner.QRCodePreview(content, errLevel, scale);
                if (string.IsNullOrEmpty(image))
                {
                    return PdfSigner.GetErrString(-1, "二维码预览图生成失败");
                }
                
                var data = new {retCode = 0, retMsg = "Success", image = image};
                string ret = JsonHelper.SerializeObject(data);
                return ret;
            }
            catch (Exception e)
            {
                SystemLogger.Log("QRCodePreview", e);
                return PdfSigner.GetErrString(-2, "二维码预览图生成失败");

            }
        }

        // 添加水印
        public static string AddWaterMark(string arg)
        {
            // A nonzero helper result becomes the error code returned with the failure message.
            // LocalExceptions keep their own code, and other exceptions are logged and reported as
            // -111.
            try
            {
                JObject body = PdfSigner.GetJObjectFromJson(arg);
                string filePath = body["filePath"] == null ? "" : body["filePath"].ToString();
                string content = body["text"] == null ? "" : body["text"].ToString();
                string style = body["style"] == null ? "" : body["style"].ToString();
                string fontSize = body["fontSize"] == null ? "" : body["fontSize"].ToString();
                string fontColor = body["fontColor"] == null ? "" : body["fontColor"].ToString();
                string alpha = body["alpha"] == null ? "" : body["alpha"].ToString();
                string pageRange = body["pageRange"] == null ? "" : body["pageRange"].ToString();

                int ret = PdfSigner.AddWaterMark(filePath, content,style,fontSize, fontColor,alpha, pageRange);
                if (ret == 0)
                {
                    var data = new {retCode = 0, retMsg = "Success"};
                    string strRet = JsonHelper.SerializeObject(data);
                    return strRet;
                }

                return PdfSigner.GetErrString(ret, "添加水印失败");
            }
            catch (LocalException e)
            {
                return PdfSigner.GetErrString(e);
            }
            catch (Exception e)
            {
                SystemLogger.Log("AddWaterMark",e);
                return PdfSigner.GetErrString(-111, "添加水印失败");
            }
        }
        
        /// <summary>
        /// This request uses capitalized keys (FilePath, QRCodePath, ListQRCodeInfo). When
        /// ListQRCodeInfo holds an array or object, ToString passes it on as JSON text, and
        /// bSignature is passed on as a string, not parsed to bool.
        /// </summary>
        public static string AddQRCode_V4(string arg)
        {
            try
            {
                string strJson = "";
                JObject body = PdfSigner.GetJObjectFromJson(arg);

                string filePath = body["FilePath"] == null ? "" : body["FilePath"].ToString();
                string qrCodePath = body["QRCodePath"] == null ? "" : body["QRCodePath"].ToString();

                string bSignature = body["bSignature"] == null ? "" : body["bSignature"].ToString();
                string strList = body["ListQRCodeInfo"] == null ? "" : body["ListQRCodeInfo"].ToString();
               
                int ret = PdfSigner.AddQrCode_V4(filePath, qrCodePath, bSignature, strList);

                if (ret == 0)
                {
                    strJson = PdfSigner.GetErrString(0, "success");
                }
                else
                {
                    strJson = PdfSigner.GetErrString(ret, "添加二维码失败");
                }

                return strJson;
            }
            catch (LocalException e)
            {
                return PdfSigner.GetErrString(e);
            }
            catch (Exception)
            {
                return PdfSigner.GetErrString(-111, "添加二维码失败");
            }
        }

        /// <summary>
        /// 获取配置信息
        /// </summary>
        public static string GetConfigInfo(string arg)
        {
            // Returns the helper's text for the named config item directly, without wrapping it in
            // a retCode object.
            try
            {
                JObject body = PdfSigner.GetJObjectFromJson(arg);
                string strConfigItem = body["configItem"] == null ? "" : body["configItem"].ToString();
                string strInfo = TrustWebPdfUtil.GetConfigInfo(strConfigItem);
                return strInfo;
            }
            catch (LocalException e)
            {
                return PdfSigner.GetErrString(e);
            }
            catch (Exception e)
            {
                SystemLogger.Log("GetConfigInfo", e);
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
        }
        
        // 根据域名称签章
        public static string SignFileByFieldName(string arg)
        {
            // The request is deserialized against an anonymous template that gives its shape: file
            // path, list of field names, PIN and stamp index. Success or failure comes only from
            // the helper's bool.
            try
            {
                string strConfigItem = PdfSigner.GetJsonString(arg);
                var template = new { FilePath = "", FieldNameList = new List<string>(), Pin = "", StampIndex = 1 };
                    
                var obj = JsonHelper.DeserializeAnonymousType(strConfigItem, template);
                string filePath = obj.FilePath;
                List<string> fieldNameList = obj.FieldNameList;
                string pin = obj.Pin;
                int nStampType = obj.StampIndex;
                bool bRet = TrustWebPdfUtil.SignByFieldNames(filePath, pin, fieldNameList,nStampType);
                string strJson = "";
                if (bRet)
                {
                    strJson = PdfSigner.GetErrString(0, "Success");
                }
                else
                {
                    strJson = PdfSigner.GetErrString(-1, "Falie");
                }
                return strJson;
            }
            catch (Exception e)
            {
                SystemLogger.Log("SignFileByFieldName",e);
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
            
        }

        // 获取附件列表
        public static string GetAttachmentList(string arg)
        {
            // Attachments are listed with an empty password, and the names are returned in
            // attachList.
            string strRet = "";

            try
            {
                JObject body = PdfSigner.GetJObjectFromJson(arg);
                string filePath = body["filePath"] == null ? "" : body["filePath"].ToString();
                List<string> strList = TrustWebPdfUtil.GetAttachments(filePath, "");
                var data = new {retCode = 0, retMsg = "Success", attachList = strList};
                strRet = JsonHelper.SerializeObject(data);
            }
            catch (LocalException e)
            {
                strRet = PdfSigner.GetErrString(e);
            }
            catch (Exception e)
            {
                strRet = PdfSigner.GetErrString(e);
            }

            return strRet;
        } 
        
        // 打开附件
        public static string OpenAttachment(string arg)
        {
            string strRet = "";

            // Extracts the named attachment with the helper and returns the path it was saved to.
            try
            {
                JObject body = PdfSigner.GetJObjectFromJson(arg);
                string filePath = body["filePath"] == null ? "" : body["filePath"].ToString();
                string attachment = body["attachment"] == null ? "" : body["attachment"].ToString();
                
                string saveTo = TrustWebPdfUtil.OpenAttachment(filePath, attachment);
                var data = new {retCode = 0, retMsg = "Success", savePath = saveTo};
                strRet = JsonHelper.SerializeObject(data);
            }
            catch (LocalException e)
            {
                strRet = PdfSigner.GetErrString(e);
            }
            catch (Exception e)
            {
                strRet = PdfSigner.GetErrString(e);
            }

            return strRet;
        }

        // 获取证书链
        public static string GetCertChain(string arg)
        {
            string strRet = "";

            // Looks up the certificate chain for an issuer ID; a missing issuerId is passed on as
            // "".
            try
            {
                JObject body = PdfSigner.GetJObjectFromJson(arg);
                string issuerId = body["issuerId"] == null ? "" : body["issuerId"].ToString();

                BrimeTor.Verifier.VerifySignObject.CertChainDO certChain = TrustWebPdfUtil.GetCertChain(issuerId);
                var obj = new {retCode = 0, retMsg = "Success", certChain = certChain};
                strRet = JsonHelper.SerializeObject(obj);
            }
            catch (LocalException e)
            {
                strRet = PdfSigner.GetErrString(e);
            }
            catch (Exception e)
            {
                strRet = PdfSigner.GetErrString(e);
            }

            return strRet;
        }
        
        // 合并签章数据
        public static string MergeSignData(string arg)
        {
            // Both FileName and signData are required, and each gives -1 when empty. FileName
            // follows the same ".pdf"-or-base64 rule as GetSignatureData, and the merge is done
            // with an empty password.
            try
            {
                JObject body = PdfSigner.GetJObjectFromJson(arg);
                string filePath = body["FileName"] == null ? "" : body["FileName"].ToString();
                string signData = body["signData"] == null ? "" : body["signData"].ToString();

                if(string.IsNullOrEmpty(filePath))
                {
                    return PdfSigner.GetErrString(-1, "filePath is empty");
                }

                if(string.IsNullOrEmpty(signData))
                {
                    return PdfSigner.GetErrString(-1, "signData is empty");
                }

                if (!filePath.EndsWith(".pdf"))
                {
                    byte[] BytesOfPrintf = Convert.FromBase64String(filePath);
                    filePath = System.Text.Encoding.UTF8.GetString(BytesOfPrintf);
                }

                 bool bRet = TrustWebPdfUtil.Ep_MergeSign(signData, filePath, "");

                string strRet = "";
                if (bRet)
                {
                    strRet = PdfSigner.GetErrString(0, "Success");
                }
                else
                {
                    strRet = PdfSigner.GetErrString(-1, "Fail");
                }
                return strRet;
            }
            catch (Exception e)
            {
                SystemLogger.Log("MergeSignData", e);
                string strError = PdfSigner.GetErrString(e);
                return strError;
            }
        }
        // 印章盖章参数设置
        public static bool StampSetup(string arg)
        {
            // The helper's bool is returned on success; when anything throws, the exception is
            // logged and true is returned.
            try
            {
                StampSetupObject stampSetupObj =
                    (StampSetupObject) PdfSigner.GetObjectFromJson(arg, (int) FuncType.StampSetup);
                bool ret = PdfSigner.StampSetup(stampSetupObj);
                return ret;
            }
            catch (Exception e)
            {
                SystemLogger.Log("StampSetup", e);
                return true;
            }
        }
        
        // 移除签章工具
        public static bool ClearStampTool()
        {
            // Clears the stamp list with the logout flag set, then calls ThreadUtil.SendToProcess;
            // only an exception from these calls gives false.
            try
            {
				ClearStampList(true);
                ThreadUtil.SendToProcess(5778);
                return true;
            }
            catch (Exception e)
            {
                SystemLogger.Log("ClearStampTool", e);
                return false;
            }
        }

        public static bool FileSave()
        {
            try
            {

                // The save dialog is shown inside ButtomForm and the chosen name is read back from
                // the dialog object. If the user cancels, FileName stays empty, File.Copy throws,
                // and false is returned.
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Title = "请选择文件另存为路径";
                saveFileDialog1.DefaultExt = ".pdf";
                saveFileDialog1.Filter = "pdf files (*.pdf)|*.pdf";

                ButtomForm frm = new ButtomForm(saveFileDialog1,false);
                frm.ShowDialog();
                if (string.IsNullOrEmpty(PdfSigner.OpenFilePath))
                {
                    SystemLogger.Log("PdfSigner.OpenFilePath == null" );
                    return false;
                }
                // Copies the currently open file to the chosen location, overwriting any existing
                // file there.
                File.Copy(PdfSigner.OpenFilePath, saveFileDialog1.FileName, true);
                return true;
            }
            catch (Exception e)
            {
                SystemLogger.Log("FileSave", e);
                return false;
            }
        }

        /// <summary>
        /// 将打开的文件保存到指定的位置
        /// </summary>
        public static bool FileSave(string arg)
        {
            // An empty filePath falls back to the dialog version. Otherwise the target directory
            // must already exist and a file must be open; the copy overwrites any existing target.
            try
            {
                FileSaveObject fileSaveObject = (FileSaveObject) PdfSigner.GetObjectFromJson(arg, (int) FuncType.FileSave);
                if (string.IsNullOrEmpty(fileSaveObject.filePath))
                {
                    return FileSave();
                }

                string directoryName = Path.GetDirectoryName(fileSaveObject.filePath);
                if (!Directory.Exists(directoryName))
                {
                    SystemLogger.Log("DirectoryPath not exist" );
                    return false;
                }
                
                if (string.IsNullOrEmpty(PdfSigner.OpenFilePath))
                {
                    SystemLogger.Log("PdfSigner.OpenFilePath == null" );
                    return false;
                }
                File.Copy(PdfSigner.OpenFilePath, fileSaveObject.filePath, true);
                return true;
            }
            catch (Exception e)
            {
                SystemLogger.Log("FileSave", e);
                return false;
            }
        }

        
        /// <summary>
        /// Length of the file being read by SendFileData, refreshed on every call.
        /// </summary>
        private static long m_FileSize = 0;
        /// <summary>
        /// Bytes left to read after the latest SendFileData chunk; 0 means the reader has been
        /// closed.
        /// </summary>
        private static long readPos = 0;
        /// <summary>
        /// Reader kept open between SendFileData calls so each call continues where the last one
        /// stopped; null when no file is mid-read.
        /// </summary>
        private static BinaryReader fileReader = null;
        /// <summary>
        /// Lock object for SendFileData, which reads and writes the three fields above.
        /// </summary>
        private static object locker = new object();
    }
}
