using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Web;
using System.Management;
using System.Text;
using BrimeTor.Util.Cryptography;
using BrimeTor.Token;
using Org.BouncyCastle.X509;
using iTextSharp.text.pdf.security;
using iTextSharp.text.pdf;
using iTextSharp.text;
using System.Windows.Forms;
using BrimeTor.UI.Dialog;
using BrimeTor.UI;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Signer;
using System.Security.Cryptography.X509Certificates;
using BrimeTor.Verifier;
using System.Drawing;
using Rectangle = iTextSharp.text.Rectangle;

namespace BrimeTor.Util
{
    /// <summary>
    /// Every member is static, so all callers share the cache fields below as well as the static
    /// settings this class writes into UserInfo, TokenReader, PDFSigner and StampReader.
    /// </summary>
    public class TrustWebPdfUtil
    {
        /// <summary>
        /// Verification objects per document, keyed by StringUtil.GetKeyFromFile and kept in the
        /// order of the PDF's signature names, so a count comparison is enough to extend or trim a
        /// cached list when signatures are added or removed.
        /// </summary>
        static Dictionary<string, List<VerifySignObject>> dicVerifySignObject = new Dictionary<string, List<VerifySignObject>>();
        /// <summary>
        /// Guards dicVerifySignObject and the assignment of VerifySigner.listVerify, which
        /// GetSignatureInfo and GetVerifyInfo both perform.
        /// </summary>
        static object lck = new object();
        
        static readonly object obj = new object();

        /// <summary>
        /// 获取PDF文件的签名信息
        /// </summary>
        /// <param name="filePath">文件物理路径</param>
        /// <param name="password">PDF文件密码</param>
        /// <returns>签名信息字符串</returns>
        public static string GetSignatureInfo(string filePath, string password,bool bAddFileData,bool bFirstOpen)
        {
            //获取印章坐标

            PdfReader pdfReader = null;
            // Opens the PDF, records the first widget of each signature field, reconciles the
            // cached verification list with the current signature names, and returns everything as
            // one JSON object; failures are logged and rethrown, and the reader is closed in
            // finally.
            try
            {
                // The password is passed straight to PDFSigner.CreatePDFReader, which opens both
                // plain and protected files.
                pdfReader = PDFSigner.CreatePDFReader(filePath, password);
                // Signature names come back in the PDF's order; the cache logic below treats list
                // positions as matching these names one to one.
                List<string> listNameSignature = pdfReader.AcroFields.GetSignatureNames().ToList();
                // TotalPage in the JSON is the page count of the whole document.
                int pageCount = pdfReader.NumberOfPages;
                // Width and Height in the JSON describe page 1 only; each signature then carries
                // the size of its own page.
                Size tempSize = iTextSharpUtil.GetPDFPageSize(pdfReader, 1);
                List<signatureInfo> signatures = new List<signatureInfo>();
                // A field that throws (for example one with no widget, so fieldPosition[0] fails)
                // is swallowed and simply missing from signature_list, which can then be shorter
                // than the name list.
                for (int i = 0; i < listNameSignature.Count; i++)
                {
                    Bitmap bmp = null;
                    try
                    {

                        string name = listNameSignature[i];
                        IList<FieldPosition> fieldPosition = pdfReader.AcroFields.GetFieldPositionList(name);
                        // Only the first widget of a field is used; its rectangle is in PDF user
                        // space, with the origin at the bottom-left corner of the page.
                        Rectangle rect = fieldPosition[0].position;
                        int page = fieldPosition[0].page;
                        // rectF is built from Left, Top, Right, Bottom in that order, so the
                        // second value is the upper edge.
                        rectF rect2 = new rectF(rect.Left, rect.Top, rect.Right, rect.Bottom);
                        // The JSON carries no image bytes for a signature, only its position and
                        // page.
                        byte[] bitmapBinary = new Byte[0];
                        // The dpi value sent to the caller is fixed at 96.
                        int dpi = 96;
                        // GetPageSize falls back to page 1 for an out-of-range page, prefers the
                        // art box, and returns null on failure; a null here throws on the next
                        // line and the field is left out.
                        var pageSize = GetPageSize(pdfReader, page);
                        float tempWidth = pageSize[0];
                        float tempHeight = pageSize[1];
                        signatureInfo sigInfo = new signatureInfo(rect2, page, bitmapBinary, name, dpi, tempWidth, tempHeight);
                        signatures.Add(sigInfo);
                    }
                    catch
                    {
                    }
                    finally
                    {
                        if (bmp != null)
                        {
                            bmp.Dispose();
                            bmp = null;
                        }
                    }
                }

                //遍历印章对象
                List<VerifySignObject> listVerification = null;
                // Collects only those signature names that are not yet covered by the cached list.
                List<string> listSignName = new List<string>();


                // Cache lookup, update and the VerifySigner.listVerify assignment all happen under
                // one lock, so two documents opened at once cannot interleave their updates.
                lock (lck)
                {

                    // The key is derived from both the path and the opened reader, so the same
                    // path with changed content can map to a different entry.
                    string key = StringUtil.GetKeyFromFile(filePath, pdfReader);
                    // On a first open any cached list is dropped, forcing a full parse of all
                    // signatures from the PDF.
                    if (bFirstOpen == true)
                    {
                        if (dicVerifySignObject.ContainsKey(key))
                        {
                            dicVerifySignObject.Remove(key);
                        }
                    }

                    // Reconciles by count: a cache with 2 entries and a file with 3 names parses
                    // only the name at index 2 and appends it; a file with 1 name removes cached
                    // entries from index 1 onward. New signatures are therefore assumed to be
                    // appended at the end.
                    if (dicVerifySignObject.ContainsKey(key))
                    {
                        listVerification = dicVerifySignObject[key];
                        if (listNameSignature.Count > listVerification.Count)
                        {
                            for (int i = listVerification.Count; i < listNameSignature.Count; i++)
                            {
                                listSignName.Add(listNameSignature[i]);
                            }
                            // Parses only the names beyond the cached count, which avoids
                            // re-verifying signatures already checked.
                            List<VerifySignObject> listNewItem = StampReader.GetVerifySignObjectFromPDF(pdfReader, listSignName);
                            listVerification.AddRange(listNewItem);
                        }
                        else if (listNameSignature.Count < listVerification.Count)
                        {
                            // Everything from the current name count onward is removed, e.g. 3
                            // cached and 1 name gives RemoveRange(1, 2).
                            int indexUp = listNameSignature.Count;
                            int deleteCount = listVerification.Count - listNameSignature.Count;
                            listVerification.RemoveRange(indexUp, deleteCount);
                        }
                        // The same list instance is removed and reinserted under the same key.
                        dicVerifySignObject.Remove(key);
                        dicVerifySignObject.Add(key, listVerification);
                    }
                    else
                    {
                        // No cache entry: every signature in the PDF is parsed.
                        listVerification = StampReader.GetVerifySignObjectFromPDF(pdfReader);
                        // An empty list is not cached, so a file without signatures is parsed
                        // again on its next call.
                        if (listVerification.Count != 0)
                        {
                            dicVerifySignObject.Add(key, listVerification);
                        }
                    }
                    // VerifySigner.listVerify receives the same list instance held in the cache,
                    // so later changes to it through either reference are seen by both.
                    VerifySigner.listVerify = listVerification;
                }

                byte[] fileData = null;
                // When requested, the whole file is read into the JSON data field; the cast to int
                // limits this to files under 2 GB.
                if (bAddFileData)
                {
                    BinaryReader sr = new BinaryReader(new FileStream(filePath, FileMode.Open, FileAccess.Read));
                    fileData = sr.ReadBytes((int)sr.BaseStream.Length);
                    sr.Close();
                }
                byte[] lb = Encoding.UTF8.GetBytes(filePath);
                // The path is sent as Base64 of its UTF-8 bytes, e.g. "C:\a.pdf" becomes
                // "QzpcYS5wZGY=".
                filePath = Convert.ToBase64String(lb);

                // code 0 with an empty message marks success; signature_list holds positions and
                // verify_list the verification objects.
                var msgObject = new { code = 0, message = "", FilePath = filePath, TotalPage = pageCount, Width = tempSize.Width, Height = tempSize.Height, signature_list = signatures, verify_list = listVerification, data = fileData };
                string jsonMsg = JsonHelper.SerializeObject(msgObject);
                return jsonMsg;
            }
            catch (Exception ex)
            {
                // The exception is logged and passed on, so callers see the original failure while
                // the finally block still closes the reader.
                SystemLogger.Log("GetPDFFileInfo time : ", ex);
                
                throw ex;
            }
            finally
            {
                // The reader is closed on every path and a full garbage collection is forced after
                // each call.
                if (pdfReader != null)
                {
                    pdfReader.Close();
                    pdfReader = null;
                }
                System.GC.Collect();
            }
        }

        public static string ConvertToJson(List<BrimeTor.Token.OBVAVANStamp> orgListStamp, X509Certificate2 cert)
        {
            // Builds one StampData per stamp carrying the token's trust ID and the certificate's
            // user name; any failure, including the LocalException -1001 thrown for a null
            // certificate, is logged and turned into an empty string, so the error code never
            // reaches the caller.
            try
            {
                var listStamp = new List<StampData>();
                if (cert == null)
                {
                    throw new LocalException(-1001, "未插入正确的印签");
                }
                // The user name put on every stamp comes from the certificate passed in, not from
                // the stamps.
                string userName = CertificateUtil.GetCertUser(cert);
                // The same trust ID of the current token is attached to all stamps in the list.
                string certTrustID = TokenReader.getCertTrustID();

                // FilePath in this JSON holds the stamp folder rather than a document path.
                string stampFolder = AppPreferences.StampFolder;

                for (int i = 0; i < orgListStamp.Count; i++)
                {
                    var obvaVanStamp = orgListStamp[i];
                    // StampData takes trust ID, stamp ID, width, height, name, user, image bytes
                    // and source in that order.
                    var stamper = new StampData(certTrustID, obvaVanStamp.ID, obvaVanStamp.Width, obvaVanStamp.Height, obvaVanStamp.Name, userName, obvaVanStamp.ImageBinary, obvaVanStamp.Source);
                    listStamp.Add(stamper);
                }
                // Stamp_list keeps the order of the input list.
                var jsonObjs = new { code = 0, message = "", FilePath = stampFolder, Stamp_list = listStamp };
                string jsonData = JsonHelper.SerializeObject(jsonObjs);
                return jsonData;
            }
            catch (Exception ex)
            {
                SystemLogger.Log(" ", ex);
                return "";
            }
        }


        public static string ConvertToJson(List<BrimeTor.Token.OBVAVANStamp> orgListStamp)
        {
            // Uses the certificate held in UserInfo.cert; when none is set the overload above
            // returns an empty string.
            var cert = UserInfo.cert;
            string jsonData = ConvertToJson(orgListStamp, cert);           

            return jsonData;
        }

        /// <summary>
        ///  获取印章列表
        /// </summary>
        /// <param name="stampType">印章类型:scanseal,hyseal,hyong,tempseal</param>
        /// <returns></returns>
        public static List<BrimeTor.Token.OBVAVANStamp> GetStampList(string stampType, bool bRefresh)
        {
            // Delegates to StampReader.GetStamps with the given list kind and refresh flag; an
            // exception is logged and yields null instead of an empty list, so callers must test
            // for null.
            try
            {
                List<BrimeTor.Token.OBVAVANStamp> listStamp = StampReader.GetStamps(stampType, bRefresh);
                return listStamp;
            }
            catch (Exception ex)
            {
                SystemLogger.Log(" ", ex);
                return null;
            }
        }

        public static bool SetStampList(List<BrimeTor.Token.OBVAVANStamp> listSeal)
        {
            // Four buckets, one per stamp list kind StampReader.SetStamps accepts.
            List<BrimeTor.Token.OBVAVANStamp> listScan = new List<BrimeTor.Token.OBVAVANStamp>();
            List<BrimeTor.Token.OBVAVANStamp> listHyseal = new List<BrimeTor.Token.OBVAVANStamp>();
            List<BrimeTor.Token.OBVAVANStamp> listHyong = new List<BrimeTor.Token.OBVAVANStamp>();
            List<BrimeTor.Token.OBVAVANStamp> listTemp = new List<BrimeTor.Token.OBVAVANStamp>();
            try
            {
                foreach (var item in listSeal)
                {
                    // Sources are StampSource constants, which is why they can be case labels;
                    // eSeal and localseal share one bucket, and smartseal, QRCode and qrcode
                    // stamps fall to default and are dropped.
                    switch (item.Source)
                    {
                        case StampSource.scanSeal:
                            listScan.Add(item);
                            break;
                        case StampSource.eSeal:
                        case StampSource.localseal:
                            listHyseal.Add(item);
                            break;
                        case StampSource.trustseal:
                            listHyong.Add(item);
                            break;
                        case StampSource.tempseal:
                            listTemp.Add(item);
                            break;
                        default:
                            break;
                    }
                }

                // Only the first non-empty bucket in the order scan, eSeal, trust, temp is stored;
                // a list with one scan stamp and two text stamps stores only the scan stamp. Local
                // stamps are stored under the eSeal kind.
                if (listScan.Count > 0)
                {
                    StampReader.SetStamps(StampSource.scanSeal, listScan);
                }
                else if (listHyseal.Count > 0)
                {
                    StampReader.SetStamps(StampSource.eSeal, listHyseal);
                }
                else if (listHyong.Count > 0)
                {
                    StampReader.SetStamps(StampSource.trustseal, listHyong);
                }
                else if (listTemp.Count > 0)
                {
                    StampReader.SetStamps(StampSource.tempseal, listTemp);
                }

                // True even when no stamp matched a bucket; false only when grouping or SetStamps
                // throws.
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 根据文本签署PDF文件
        /// </summary>
        /// <param name="InFileName">输入PDF文件路径</param>
        /// <param name="password">密码</param>
        /// <param name="pin">PIN码</param>
        /// <param name="stampID">选择印章ID</param>
        /// <param name="keyword">关键字</param>
        /// <param name="mode">关键词匹配方式</param>
        /// <param name="keywordOffsetX">X轴偏移量(指定关键词的中心点为原点)</param>
        /// <param name="keywordOffsetY">Y轴偏移量(指定关键词的中心点为原点)</param>
        /// <returns>返回详细说明</returns>
        public static int SignByKeyword(string InFileName, string password, string pin, string stampID, string keyword,string mode, int keywordOffsetX, int keywordOffsetY)
        {
            // Maps the caller's match-mode text to KeyWordUtil's index: all -1, first 0, appoint
            // 1, pattern 2, form 3; an unrecognised mode stays 0 and behaves like first.
            int modIndex = 0;
            if (mode== TrustWebLang.StrSignWordMode_ALL)
            {
                modIndex = -1;
            }
            else if (mode == TrustWebLang.StrSignWordMode_First || mode == TrustWebLang.StrSignWordMode_First_En)
            {
                modIndex = 0;
            }
            else if (mode == TrustWebLang.StrSignWordMode_Appoint || mode == TrustWebLang.StrSignWordMode_Appoint_En)
            {
                modIndex = 1;
            }
            else if (mode == TrustWebLang.StrSignWordMode_Pattern)
            {
                modIndex = 2;
            }
            else if (mode == TrustWebLang.StrSignWordMode_Form)
            {
                modIndex = 3;
            }

            
            // The machine check runs after mode mapping but before any signing; failure returns
            // -11 instead of throwing.
            if (!ComputerInfoUtil.CheckComputerInfo())
            {
                SystemLogger.Log("SignOperationManager.SignByKeyWord : ComputerInfoUtil.CheckComputerInfo is false !");
                return -11;
            }
            // The keyword signer's result code is returned unchanged; the PDF password is not
            // forwarded.
            return KeyWordUtil.SingByKeyWord(InFileName, pin, stampID, keyword, modIndex, keywordOffsetX, keywordOffsetY);
        }

        /// <summary>
        /// 微软签署印章PDF文件
        /// </summary>
        /// <param name="InFileName">输入PDF文件路径</param>
        /// <param name="password">输入PDF文件合法密码</param>
        /// <param name="pin">PIN码(省略固定为空字符串);</param>
        /// <param name="listStamp">盖章信息列表</param>
        /// <param name="OutFileName">输出PDF文件路径</param>
        /// <param name="bSignPerPage">True:每页盖章,影响印章应用位置选择页面时生效;False:此功能，在DLL内为具体的某页签名</param>
        /// <param name="bSignPageSeal">True:每页盖骑缝章，放在页面右侧边中间</param>
        /// <param name="bLockFile">True:收回授权文件，不允许任何修改并递归锁定印章</param>
        /// <param name="bConvertPosition">True:已完全确定盖章坐标位置(以当前页面左下角为原点的毫米坐标)</param>
        /// <returns>成功返回签名文件路径,非0失败</returns>
        public static string PdfPagesSigned(string InFileName, string password, string pin, List<SignInfo> listStamp, string OutFileName, bool bSignPerPage, bool bSignPageSeal,bool bLockFile,bool bConvertPosition)
        {
            PdfReader reader = null;
            FileStream ouStream = null;
            // UserInfo.FilePath is set before anything can fail, so it names this input even when
            // signing is refused.
            UserInfo.FilePath = InFileName;
            #region 日志相关
            // The lock flag is read by PDFSigner during signing and reset to false in finally, so
            // it never leaks into the next call.
            PDFSigner.IsLock = bLockFile;
            // flag is the outcome text uploaded to the log: it stays "Click" on success and takes
            // the error text or issue on failure.
            string flag = "Click";
            // logType stays empty for a single-stamp signing; only seam and multi-page signings
            // name their kind.
            string logType = "";
            #endregion
            try
            {
                // An empty stamp list returns null before any file is opened; the finally block
                // still runs and may upload a log.
                if (listStamp.Count==0)
                {
                    return null;
                }
                #region 读取pdf阅读器
                reader = PDFSigner.CreatePDFReader(InFileName, password);
                #endregion
                //转换坐标位置
                if (bConvertPosition)
                {
                    // The page size of the first stamp's page is used to convert every stamp in
                    // the list.
                    var pageSize = GetPageSize(reader, (int)listStamp[0].atPage);
                    // Scaling must come before RotaLocation: the fractions are first turned into
                    // points, then the vertical axis is flipped against the page height in points.
                    ConvertPosition(pageSize[0], pageSize[1], listStamp);
                    RotaLocation(listStamp, pageSize[1]);
                }

                #region 记录印章操作的方式
                // Page seal wins over per-page signing when both flags are set; with neither set
                // the single-stamp path is used.
                string type = UploadLogType.type_stampToOne;
                if (bSignPageSeal == true)
                {
                    type = UploadLogType.type_stampToPageSeal;
                    logType = TrustWebLang.StrSignSeam;
                }
                else if (bSignPerPage == true)
                {
                    type = UploadLogType.type_stampMulti;
                    logType = TrustWebLang.StrSignPage;
                }

                // More than one stamp always overrides the choice above, e.g. bSignPageSeal with 2
                // stamps signs as type_stampMultiToLocation while logType still names the seam
                // seal.
                if(listStamp.Count>1)
                {
                    type = UploadLogType.type_stampMultiToLocation;
                }
                #endregion

                // Checked after coordinate conversion but before any output file is created; both
                // refusals are LocalExceptions that the catch below passes on.
                if (!ComputerInfoUtil.CheckComputerInfo())
                {
                    throw new LocalException(-7011, TrustWebLang.StrCheckExceptionFailed);
                }
                // PDFSigner.IsAllowedSign is set to true by GetVerifyInfo and can be cleared
                // elsewhere; false here refuses signing with -7012.
                if (PDFSigner.IsAllowedSign == false)
                {
                    throw new LocalException(-7012, TrustWebLang.StrCheckLisenceTimeout);
                }
                
#region 配置临时文件
                // A GUID temp name keeps concurrent signings from sharing a file, and OutFileName
                // is only touched once signing has succeeded.
                string poneName = Guid.NewGuid().ToString();
                string tempFile = AppPreferences.TempFolder + poneName + ".pdf";
                #endregion
                // FileMode.Create truncates any existing file with that name.
                ouStream = new FileStream(tempFile, FileMode.Create, FileAccess.Write);
                // SignAllInfo rethrows only the exception kinds mapped below; any other failure
                // comes back as false.
                bool isSigned = SignAllInfo(reader, pin, listStamp, type, ouStream);
                                
                // The reader and the output stream are closed before hashing and copying, so the
                // temp file is complete and no longer held open; finally closes them again only if
                // still set.
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }

                if (ouStream != null)
                {
                    ouStream.Close();
                    ouStream = null;
                }

                if (isSigned)
                {
                    // The hash is recorded from the finished temp file before it is copied to the
                    // output path.
                    PDFSigner.RecordFileHash(tempFile, OutFileName);
                    // An existing output file is overwritten.
                    File.Copy(tempFile, OutFileName, true);
                }
                // The temp file is removed whether or not signing succeeded; DeleteFile ignores
                // errors.
                DeleteFile(tempFile);

                return isSigned ? OutFileName : null;
            }
            #region 错误信息为用户界面提供
            catch (LocalException ex)
            {
                // LocalException keeps its code; its issue text becomes the logged outcome before
                // it is rethrown.
                flag = ex.Error.Issue;
                throw ex;               
            }
            catch (IOException ex)
            {
                SystemLogger.Log(" ", ex);
                flag = ex.Message;
                // I/O failures are logged and rethrown as LocalException 2004 with the original
                // message.
                throw new LocalException(2004, ex.Message);
            }
            catch (UnauthorizedAccessException ex)
            {
                SystemLogger.Log(" ", ex);
                flag = ex.Message;
                // Access failures are logged and rethrown as LocalException 2005.
                throw new LocalException(2005, ex.Message);
            }
            catch (System.OutOfMemoryException ex)
            {
                flag = ex.Message;
                // Out-of-memory is rethrown as LocalException 2006 without being logged first.
                throw new LocalException(2006, ex.Message);
            }
            catch (Exception ex)
            {
                // Any other exception is logged and the method returns null instead of throwing.
                flag = ex.Message;
                SystemLogger.Log(" ", ex);
                return null;
            }
#endregion
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }

                if (ouStream != null)
                {
                    ouStream.Close();
                    ouStream = null;
                }
                // The lock flag is cleared on every exit so a later unlocked signing is not
                // affected.
                PDFSigner.IsLock = false;

                #region 上传日志
                // The log upload runs in finally, so refused, failed and successful signings are
                // all reported with their outcome text.
                if (UserInfo.IsUploadLog())
                {
                    UpdateLogUtil.UploadLogInf(logType, flag);
                }
                #endregion

                System.GC.Collect();
            }
        }

        /// <summary>
        /// 调整印章定位坐标系为 (左下角为原点)
        /// </summary>
        /// <param name="listSignInfo"></param>
        /// <param name="pageHeight"></param>
        public static void RotaLocation(List<SignInfo> listSignInfo, float pageHeight)
        {
            // Flips the vertical axis: for page height 842, ly 100 and ry 150 give height 50, then
            // ly = 842 - 150 = 692 and ry = 742, so ry ends up as the upper edge. Errors are
            // swallowed, leaving earlier items already changed.
            try
            {
                foreach (var item in listSignInfo)
                {
                    float heigh = Math.Abs(item.pos.ly - item.pos.ry);
                    item.pos.ly = pageHeight - item.pos.ry;
                    item.pos.ry = item.pos.ly + heigh;
                }
            }
            catch { }
        }

        /// <summary>
        /// 转换定位坐标系为(左上角为原点)
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="listSignInfo"></param>
        public static void ConvertPosition(float width, float height, List<SignInfo> listSignInfo)
        {
            // Boxes whose width and height both exceed 1 are taken as absolute and skipped; any
            // other box is treated as page fractions. For width 595 and height 842, lx 0.1, ly
            // 0.2, rx 0.3, ry 0.3 become 59.5, 168.4, 178.5 and 252.6.
            try
            {
                foreach (var si in listSignInfo)
                {
                    float h = Math.Abs(si.pos.ly - si.pos.ry);
                    float w = Math.Abs(si.pos.lx - si.pos.rx);
                    // A box with only one side of 1 or less is still scaled on both axes.
                    if (w > 1 && h > 1)
                    {
                        continue;
                    }               
                    float lx = width * si.pos.lx;
                    float ly = height * si.pos.ly;
                    float rx = width * si.pos.rx;
                    float ry = height * si.pos.ry;
                    si.pos.lx = lx;
                    si.pos.ly = ly;
                    si.pos.rx = rx;
                    si.pos.ry = ry;
                }
            }
            catch
            {
            }
        }

        public static List<SizeF> GetAllPageSize(string file, string passwd)
        {
            // Returns one size per page, pages 1 to N; an open failure is swallowed and gives an
            // empty list, and a failure part way leaves the sizes read so far.
            PdfReader reader = null;
            List<SizeF> pf = new List<SizeF>();
            try
            {
                reader = PDFSigner.CreatePDFReader(file, passwd);
                int count = reader.NumberOfPages;
                for (int i = 1; i <= count; i++)
                {
                    var size = GetPageSize(reader, i);
                    // A null from GetPageSize throws here and ends the loop through the catch.
                    var size2 = new SizeF(size[0], size[1]);
                    pf.Add(size2);
                }
            }
            catch (Exception e)
            {
                string tmpmsg = e.Message;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                reader = null;
            }
            return pf;
        }

        public static float[] GetPageSize(PdfReader reader, int atPage)
        {
            // Returns [width, height] in points for a page, or null on any exception.
            try
            {
                // An out-of-range page number silently measures page 1 instead.
                if (atPage < 1 || atPage > reader.NumberOfPages)
                {
                    atPage = 1;
                }
                // The rotation-aware size swaps width and height for pages rotated by 90 or 270
                // degrees.
                Rectangle pageSize = reader.GetPageSizeWithRotation(atPage);
                float width = pageSize.Width;
                float height = pageSize.Height;
                // When the page defines an art box it replaces the page size, so the reported size
                // excludes margins outside that box.
                Rectangle rectF2 = reader.GetBoxSize(atPage, "art");
                if (rectF2 != null)
                {
                    var rotation = pageSize.Rotation;
                    // The art box is rotated 90 degrees per step of the page rotation, e.g. once
                    // for 90 and three times for 270, so its width and height match the rotated
                    // page.
                    while (rotation > 0)
                    {
                        rectF2 = rectF2.Rotate();
                        rotation -= 90;
                    }
                    width = rectF2.Width;
                    height = rectF2.Height;
                }

                List<float> lf = new List<float>();
                
                lf.Add(width);
                lf.Add(height);
                var size2 = lf.ToArray();
                return size2;
            }
            catch
            {
                return null;
            }
        }

#region 盖章服务 Methods
        private static bool SignAllInfo(PdfReader reader, string pin, List<SignInfo> signInfoList, string type, Stream ouStream)
        {
            bool isSigned = false;
            // The PIN is stored in the static TokenReader.PIN before signing and stays there after
            // this call.
            BrimeTor.Token.TokenReader.PIN = pin;
            try
            {


                // Several stamps fill DocumentPDU.ListStampPDU, cleared first so stamps from an
                // earlier call are not signed again, and StampPDU points at the first entry.
                if (signInfoList.Count > 1)
                {
                    BookContainer.DocumentPDU.ListStampPDU.Clear();

                    foreach (var item in signInfoList)
                    {
                        StampPDU pdu = ConvertToPDU(item);
                        BookContainer.DocumentPDU.ListStampPDU.Add(pdu);
                    }
                    BookContainer.DocumentPDU.StampPDU = BookContainer.DocumentPDU.ListStampPDU[0];
                }
                else if (signInfoList.Count == 1)
                {
                    var signInfo = signInfoList[0];
                    // A single stamp only sets StampPDU; ListStampPDU keeps whatever it held
                    // before.
                    BookContainer.DocumentPDU.StampPDU = ConvertToPDU(signInfo);
                }
                else
                {
                    // No stamps: nothing is signed and false is returned.
                    SystemLogger.Log("SignOperationManager.SignAllInfo : argument signInfoList  is null .");
                    return false;
                }


                // Dispatches on the type chosen by PdfPagesSigned; an unrecognised type signs
                // nothing and returns false.
                if (UploadLogType.type_stampToOne.Equals(type))
                {
                    isSigned = PDFSigner.SignOneStamp(reader, pin, ouStream);
                }
                else if (UploadLogType.type_stampMulti.Equals(type))
                {
                    isSigned = PDFSigner.SignManyStamps(reader, pin, ouStream);
                }
                else if (UploadLogType.type_stampToPageSeal.Equals(type))
                {
                    isSigned = PDFSigner.SignPageStamps(reader, pin, ouStream);
                }
                else if (UploadLogType.type_stampMultiToLocation.Equals(type))
                {
                    isSigned = PDFSigner.SignLocationStamp(reader, pin, ouStream);
                }

            }
            catch (System.OutOfMemoryException es)
            {
                // These four kinds are rethrown so PdfPagesSigned can map them to its
                // LocalException codes; every other exception is swallowed and yields false.
                throw es;
            }
            catch (LocalException error)
            {
                throw error;
            }
            catch (UnauthorizedAccessException error)
            {
                throw error;
            }
            catch (IOException error)
            {
                throw error;
            }
            catch
            {
            }
            return isSigned;
        }

        private static StampPDU ConvertToPDU(SignInfo signInfo)
        {
            try
            {
                // The PDU's origin is lx/ly and its size the absolute span of the box, so the
                // corner order in SignInfo does not affect the size.
                StampPDU pdu;
                float x = signInfo.pos.lx;
                float y = signInfo.pos.ly;
                float w = Math.Abs(signInfo.pos.lx - signInfo.pos.rx);
                float h = Math.Abs(signInfo.pos.ly - signInfo.pos.ry);
                // The stored stamp is looked up only for its VersionType; if the lookup fails or
                // finds nothing, the catch logs and returns null.
                BrimeTor.Token.OBVAVANStamp obvaVanStamp = StampReader.GetStampByID(signInfo.sealID);
                pdu = new StampPDU(x, y, w, h);
                pdu.AtPage = signInfo.atPage;
                // The image comes from the request's stampData, not from the stored stamp.
                pdu.ImageBinary = signInfo.stampData;
                pdu.Image = ImageUtil.byteArrayToImage(pdu.ImageBinary);
                // Every PDU carries the trust ID of the current token.
                pdu.TrustID = TokenReader.getCertTrustID();
                pdu.VersionType = obvaVanStamp.VersionType;
                // A fresh GUID is given to each PDU, including several made from the same stamp.
                pdu.Guid = Guid.NewGuid().ToString();
                pdu.StampID = signInfo.sealID;
                // A page list is copied to the static PDFSigner.listPage, and a single page also
                // becomes PAGES_OF_A_STAMP; both stay set for later signings until something else
                // overwrites them.
                if (signInfo.listPage!=null)
                {
                    if (signInfo.listPage.Count>0)
                    {
                        PDFSigner.listPage = signInfo.listPage;
                        if(signInfo.listPage.Count==1)
                        {
                            PDFSigner.PAGES_OF_A_STAMP = signInfo.listPage[0];
                        }
                    }
                }
                w = (float)(w / 72f * 25.4);
                h = (float)(h / 72f * 25.4);
                return pdu;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("SignOperationManager.ConvertToPDU : ", ex);
                return null;
            }
        }
#endregion

        /// <summary>
        /// Deletion errors are ignored so cleanup never hides the result of the main operation.
        /// </summary>
        private static void DeleteFile(string file)
        {
            try
            {
                File.Delete(file);
            }
            catch
            { }
        }

        private static StampPDU ConvertSigntoPDU(iTextSharp.text.pdf.PdfReader reader, BrimeTor.Token.OBVAVANStamp stampInfo, System.Drawing.Bitmap image, int page, float Height)
        {
            var imageTemp = ImageUtil.byteArrayToImage(stampInfo.ImageBinary);
            // Ratio of the supplied image's width to the stored stamp image's width, used to scale
            // the stamp width.
            float w_h = (float)image.Width / (float)imageTemp.Width;
            // Millimetres to points times the ratio, e.g. a 40 mm stamp with an image half as wide
            // gives 40 * 72 / 25.4 * 0.5 ≈ 56.7 points; the height is converted without the ratio.
            float width = Convert.ToSingle(stampInfo.Width * 72 / 25.4 * w_h);
            float height = Convert.ToSingle(stampInfo.Height * 72 / 25.4);
            // The rotation-aware page size is used, so the placement follows the page as
            // displayed.
            Rectangle rectangle = reader.GetPageSizeWithRotation(page);
            float sourceH = Math.Abs(rectangle.Top - rectangle.Bottom);
            float sourceW = Math.Abs(rectangle.Right - rectangle.Left);
            //如果想放到页面底部，用这个值 
            float x = sourceW - width;
            // x puts the stamp's right edge on the page's right edge; y is the page height minus
            // the Height argument.
            float y = sourceH - Height;
           
            StampPDU StampPDU = new StampPDU(x, y, width, height);
            // Trust ID and certificate serial are left empty for this PDU.
            StampPDU.TrustID = "";
            StampPDU.CertSN = "";
            StampPDU.Guid = Guid.NewGuid().ToString();

            StampPDU.AtPage = page;
            StampPDU.Rotation = 0;
            StampPDU.Image = image;
            StampPDU.ImageBinary = DealImage.GetByteImage(image);
            StampPDU.StamerName = stampInfo.Name;
            StampPDU.StampID = stampInfo.ID;
            StampPDU.VersionType = stampInfo.VersionType;

            // The physical size fields hold the pixel width and height of the supplied image as
            // text.
            StampPDU.PhysicsWidth = Convert.ToString(image.Width);
            StampPDU.PhysicsHight = Convert.ToString(image.Height);

            // Only the decoded copy of the stored image is disposed; the supplied image stays in
            // the PDU.
            imageTemp.Dispose();
            imageTemp = null;

            return StampPDU;
        }

        /// <summary>
        /// 通过文件ID打开文档
        /// </summary>
        /// <param name="file"></param>
        /// <param name="fileType"></param>
        /// <param name="tempFile"></param>
        /// <returns></returns>
        public static string OpenFileByID(string file, string fileType, string tempFile)
        {
            try
            {
                // fileType is appended as given, so it must include the dot, e.g. ".pdf".
                string temp = AppPreferences.TempFolder + Guid.NewGuid().ToString() + fileType;
                if (file.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                {
                    try {
                        if (!DownLoadFile.HttpDownloadFile(temp, file))
                        {
                            // Failures return fixed error text instead of JSON, so callers tell
                            // success from failure by the content of the string.
                            return "Error DownLoadFile";
                        }
                    }
                    catch (Exception ex) {
                        SystemLogger.Log("GetPDFFileInfo:File:", ex);
                        return "Error DownLoad Exception";
                    }

                }
                else
                {
                    temp = file;
                }
                // Opens without password, includes the file bytes and forces a fresh verification
                // cache.
                return GetSignatureInfo(temp, "", true, true);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetPDFFileInfo:File:", ex);
                // Any failure of GetSignatureInfo, which rethrows, ends here as error text.
                return "Error action";
            }
        }

        /// <summary>
        /// 撤销指定字段名的现有印章并生成新的文件,撤销印章方法
        /// </summary>
        /// <param name="fileName">PDF文件</param>
        /// <param name="password">原PDF文档的打开密码，为空时为""</param>
        /// <param name="fieldName">需撤销印章的字段名，可用GetStampInfo获取，一般是按签名顺序名为signature1,signature2,signature3依次命名的</param>
        /// <returns>成功或失败</returns>
        public static string RemoveStamp(string fileName, string password, string fieldName)
        {
            PdfReader reader = null;
            string flag = "Click";

            try
            {
                // Removal requires a user certificate to have been set, e.g. through SetUserCert
                // or SetContainer.
                X509Certificate2 userCert = UserInfo.cert;
                if (userCert == null)
                {
                    throw new LocalException(-4002, TrustWebLang.StrCheckNullCert);
                }

                reader = PDFSigner.CreatePDFReader(fileName, password);
                // GetPDFSignCert returns null when the field's signature cannot be read.
                X509Certificate2 signCert = GetPDFSignCert(reader, fieldName);

                //验证其印签者为本证书
                #region local
                if (!StampReader.IsSameCert(signCert))
                {
                    // Only the certificate that made the signature may remove it.
                    throw new LocalException(-4003, TrustWebLang.StrCurrentCertNotRemoveSeal);
                }
                #endregion

#region 本地解析印章
                // The signature info cached by StampReader is rebuilt from the still-open reader
                // before the field is removed.
                StampReader.ResetDicSignatureInfo(reader);
                #endregion

                byte[] bOutFile = null;
                // The new document bytes are returned through bOutFile; the input file is not
                // changed yet.
                iTextSharpUtil.RemoveStamp(reader, fieldName, ref bOutFile);
                
                #region 隐藏印章后的文件处理
                // The reader is closed before the input path is overwritten further down.
                reader.Close();
                reader = null;
                #endregion

                #region 记录
                if (UserInfo.IsUploadLog())
                {
                    // The original file is read before it is overwritten so its hash can be
                    // recorded next to the hash of the new bytes.
                    var stampFileContent = File.ReadAllBytes(fileName);
                    PDFSigner.RecordFileHash(bOutFile, stampFileContent);
                    
                }
                #endregion

                // The result replaces the input file in place and the same path is returned.
                File.WriteAllBytes(fileName, bOutFile);
                return fileName;
            }
            catch (LocalException ex)
            {
                // Both catches record the outcome for the log upload and rethrow.
                flag = ex.Error.Issue;
                throw ex;
            }
            catch (Exception ex)
            {
                flag = ex.Message;
                SystemLogger.Log("撤销印章 ", ex);
                throw ex;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
                #region 上传日志
                // The upload uses the name of OperationType.Remove as its operation mode and runs
                // on success and failure alike.
                if (UserInfo.IsUploadLog())
                {
                    string operationMode = UploadLogType.OperationType.Remove.ToString();
                    UpdateLogUtil.UploadLogInf(operationMode, flag);
                }
                #endregion
                System.GC.Collect();
            }
        }


        #region ***撤销印章***
        /// <summary>
        /// 自动撤销最后一次印章
        /// </summary>
        /// <param name="file"></param>
        /// <param name="pin"></param>
        /// <param name="cert"></param>
        /// <param name="outData"></param>
        /// <returns></returns>
        public static int AutoRemoveStamp(string file,string pin, X509Certificate2 cert,ref byte[] outData)
        {
            PdfReader reader = null;
            try
            {
                // The PIN is checked against the certificate before anything is downloaded; a
                // wrong PIN returns -2.
                int verifyTimes = 0;
                if (!CheckPin(cert, pin, out verifyTimes))
                {
                    return -2;
                }

                string temp = "";
                if (file.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
                {
                    string stampFile = AppPreferences.TempFolder + Guid.NewGuid().ToString() + ".pdf";
                    if (!DownLoadFile.HttpDownloadFile(stampFile, file))
                    {
                        return -3;
                    }
                    temp = stampFile;
                }
                else
                {
                    temp = file;
                }
                // The document is opened without a password.
                reader = PDFSigner.CreatePDFReader(temp, "");
                // Only the last signature in the document is considered for removal.
                string signatureName = iTextSharpUtil.GetLastSignature(reader);
                AcroFields field = reader.AcroFields;
                // iTextSharp's PKCS#7 reading is used here, unlike GetPDFSignCert, which also
                // handles other SubFilter formats.
                PdfPKCS7 pkcs7 = field.VerifyPKCS7(signatureName);
                X509Certificate2 signCert = CertificateUtil.ConvertToX509Certificate2(pkcs7.SigningCertificate);
                // X509Certificate.Equals compares issuer and serial number; a signature by another
                // certificate returns -4.
                if (!cert.Equals(signCert))
                {
                    return -4;
                }
                // The new document is returned in outData; neither the local file nor the
                // downloaded copy is rewritten.
                iTextSharpUtil.RemoveStamp(reader, signatureName, ref outData);
                return 0;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("AutoRemoveStamp : ", ex);
                // Any exception, including an unreadable signature, gives -1.
                return -1;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }
        }
        #endregion

        private static void DeleteAllSignField(PdfReader reader, List<string> fieldNames, ref byte[] resultData)
        {
            MemoryStream memoryStream = new MemoryStream();
            // The stamper writes the edited document into memory instead of a file.
            PdfStamper stamper = new PdfStamper(reader, memoryStream);
            AcroFields fields = stamper.AcroFields;
            foreach (string fieldName in fieldNames)
            {
                fields.RemoveField(fieldName);
            }
            // Closing the stamper finishes writing the output; ToArray before Close would give an
            // incomplete document.
            stamper.Close();
            resultData = memoryStream.ToArray();
            memoryStream = null;
        }

        #region 获取PDF文件签名证书
        /// <summary>
        /// 获取PDF文件签名证书 V3.0
        /// </summary>
        /// <param name="reader">PDF文件阅读器</param>
        /// <param name="fieldName">签名域名称</param>
        /// <returns></returns>
        public static X509Certificate2 GetPDFSignCert(PdfReader reader, string fieldName)
        {
            try
            {
                AcroFields acroFields = reader.AcroFields;
                // The signature dictionary supplies the SubFilter name and the raw Contents bytes.
                PdfDictionary pdfDictionary = acroFields.GetSignatureDictionary(fieldName);
                PdfName pdfName = pdfDictionary.GetAsName(PdfName.SUBFILTER);
                // PdfName.ToString includes the leading slash, which is why the literals below
                // start with one.
                string subFilter = pdfName.ToString();
                PdfString signSTR = pdfDictionary.GetAsString(PdfName.CONTENTS);
                byte[] signOri = signSTR.GetOriginalBytes();

                X509Certificate2 signCert = null;
                // These two SubFilter names are decoded with GMSignDecoder.
                if (subFilter == "/ITextSharp.text.pdf.PdfName.ETSI_CADES_DETACHED.GB" ||
                    subFilter == "/ITextSharp.text.pdf.PdfName.ETSI_CADES_DETACHED.GM")
                {
                    BrimeTor.Token.TelsaNix.GMSignDecoder gMSignDecoder = new BrimeTor.Token.TelsaNix.GMSignDecoder();
                    gMSignDecoder.Decode_GMSign(signOri);
                    signCert = gMSignDecoder.GetSignCert();
                }
                else if (subFilter == "/ITextSharp.text.pdf.PdfName.ETSI_CADES_DETACHED.RSA")
                {
                    // This SubFilter name is decoded with GBSignDecoder.
                    BrimeTor.Token.TelsaNix.GBSignDecoder gBSignDecoder = new BrimeTor.Token.TelsaNix.GBSignDecoder();
                    gBSignDecoder.Decode_GBSign(signOri);
                    signCert = gBSignDecoder.GetSignCert();
                }
                else
                {
                    // Any other SubFilter is read as a PKCS#7 signature through iTextSharp.
                    PdfPKCS7 v_pkcs7 = acroFields.VerifyPKCS7(fieldName);
                    Org.BouncyCastle.X509.X509Certificate Org_Cert = v_pkcs7.SigningCertificate;
                    byte[] certByte = Org_Cert.GetEncoded();
                    signCert = new X509Certificate2(certByte);

                }
                return signCert;
            }
            catch (Exception ex)
            {
                // A missing field or an unreadable signature is logged and gives null.
                SystemLogger.Log("", ex);
                return null;
            }            
        }
        #endregion

        public static int CheckCertValid(X509Certificate2 cert)
        {
            // Returns -1 when CertificateUtil.IsCertOutOfDate(cert) is false, -2 when
            // CertCrlUtil.IsValidCert(cert) is false, and 0 when both pass; the date check runs
            // first.
            if (!CertificateUtil.IsCertOutOfDate(cert))
            {
                return -1;
            }
            if (!CertCrlUtil.IsValidCert(cert))
            {
                return -2;
            }
            return 0;
        }

        public static bool CheckPin(X509Certificate2 cert, string pin,out int times)
        {
            // times starts at 5 and is passed by ref to TokenReader.CheckIn, which can change it
            // before it is returned.
            times = 5;
            bool b = TokenReader.CheckIn(cert,pin, ref times);
            return b;
        }

        #region httpClient
        /// <summary>
        /// Http方式印章提醒
        /// </summary>
        public static bool NoticeStampHttp(string stampType,string pin)
        {
            try
            {
                // The service address is AppPreferences.IpUrl plus a fixed path.
                var ipUrl = AppPreferences.IpUrl + "/TrustWebWCF/notifyWCF/";
                // The payload is JSON, then its UTF-8 bytes in Base64, prefixed with "data=", the
                // same wrapping SetStampHttp and GetStampHttp use.
                var Obj1 = new { StampType = stampType, Pin = pin ,Method="stampWindow"};
                string jsonPos = JsonHelper.SerializeObject(Obj1);
                var lb = System.Text.Encoding.UTF8.GetBytes(jsonPos);
                string atPos = Convert.ToBase64String(lb);
                atPos = "data=" + atPos;
                
                // The timeout is TrustWebLang.StrHttpOverTimer, passed as text.
                string revert = HttpClient.GetHttp(ipUrl, atPos, TrustWebLang.StrHttpOverTimer);
                // Only a null reply counts as failure; any returned text, including an error body,
                // gives true.
                if (revert == null)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                 SystemLogger.Log("NoticeStampHttp Error", ex);
                 return false;
            }
        }

        /// <summary>
        /// Http 设置印章列表到服务器
        /// </summary>
        /// <param name="listSeal"></param>
        /// <param name="cert"></param>
        /// <returns></returns>
        public static bool SetStampHttp(List<BrimeTor.Token.OBVAVANStamp> listSeal, X509Certificate2 cert)
        {
            try
            {
                var ipUrl = AppPreferences.IpUrl + "/TrustWebWCF/editWCF/";
                // The stamp list and the certificate are serialized together by JsonHelper and
                // sent by POST.
                var Obj1 = new { SealList = listSeal, Cert = cert };
                string jsonPos = JsonHelper.SerializeObject(Obj1);
                var lb = System.Text.Encoding.UTF8.GetBytes(jsonPos);
                string atPos = Convert.ToBase64String(lb);
                atPos = "data=" + atPos;
               
                // As in NoticeStampHttp, any non-null reply is taken as success.
                string revert = HttpClient.PostHttp(ipUrl, atPos, TrustWebLang.StrHttpOverTimer);
                if (revert == null)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("NoticeStampHttp Error", ex);
                return false;
            }
        }

        public static bool ClearStampHttp()
        {
            try
            {
                var ipUrl = AppPreferences.IpUrl + "/TrustWebWCF/clear_StampListWCF/";

                // The reply is ignored and the shorter control timeout applies; false comes only
                // from an exception.
                HttpClient.GetHttp(ipUrl, "", TrustWebLang.StrClearTip);
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("", ex);
                return false;
            }
        }

        /// <summary>
        /// Http获取服务器端所有印章
        /// </summary>
        /// <param name="stampType"></param>
        /// <param name="pin"></param>
        /// <returns></returns>
        public static List<BrimeTor.Token.OBVAVANStamp> GetStampHttp(string stampType, string pin)
        {
            try
            {
                var ipUrl = AppPreferences.IpUrl + "/TrustWebWCF/stampWCF/";
                // The service is asked for scan stamps unless the kind is recognised below.
                string tempType = TrustWebLang.StrScanSealType;
                #region stampType 转换
                // Scan, eSeal and temp kinds keep their own text, smartseal is sent as
                // TrustWebLang.StrCloudUnitName, and any other kind falls back to the scan text.
                if (stampType == StampSource.scanSeal)
                {
                    tempType = TrustWebLang.StrScanSealType;
                }
                else if (stampType == StampSource.eSeal)
                {
                    tempType = StampSource.eSeal;
                }
                else if (stampType == StampSource.smartseal)
                {
                    tempType = TrustWebLang.StrCloudUnitName;
                }
                else if (stampType == StampSource.tempseal)
                {
                    tempType = StampSource.tempseal;
                } 
                #endregion
                var Obj1 = new { StampType = tempType, Pin = pin, Method ="stampWindow"};
                string jsonPos = JsonHelper.SerializeObject(Obj1);
                var lb = System.Text.Encoding.UTF8.GetBytes(jsonPos);
                string atPos = Convert.ToBase64String(lb);
                atPos = "data=" + atPos;
                               
                string revert = HttpClient.GetHttp(ipUrl, atPos, TrustWebLang.StrHttpOverTimer);
                // An empty or null reply gives null, the same as a failure.
                if (string.IsNullOrEmpty(revert))
                {
                    return null;
                }

                List<StampData> list = new List<StampData>();
                // The anonymous object is only a shape for DeserializeAnonymousType: the reply is
                // expected as code, message and a StampList of StampData.
                var a0 = new { code = 0, message = "", StampList = list };
                var a0_1 = JsonHelper.DeserializeAnonymousType(revert, a0);
                if (a0_1 == null)
                {
                    return null;
                }
                List<BrimeTor.Token.OBVAVANStamp> listStamp = new List<BrimeTor.Token.OBVAVANStamp>();
                if (a0_1.StampList != null)
                {
                    foreach (var item in a0_1.StampList)
                    {
                        // The service sizes are in points and OBVAVANStamp takes millimetres: 72
                        // points give 25.4 mm and 113.4 points about 40 mm.
                        float width = (float)( item.Width/ 72f * 25.4);
                        float height = (float)(item.Height/ 72f * 25.4);
                        // Start and end times are both set to now and Source is not set on these
                        // stamps.
                        var obvaVanStamp = new BrimeTor.Token.OBVAVANStamp(item.StampID, item.StampName, width, height, item.ImageBinary, DateTime.Now, DateTime.Now);
                        listStamp.Add(obvaVanStamp);
                    }
                }
                return listStamp;
            }
            catch (System.Net.WebException ex)
            {
                // Network and other failures are logged alike and give null.
                SystemLogger.Log("", ex);
                return null;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("", ex);
                return null;
            }
        }
        #endregion httpClient

        /// <summary>
        /// 获取文件签名证书
        /// </summary>
        /// <param name="signatureName">签名域名</param>
        /// <returns>签名证书</returns>
        public static X509Certificate2 GetSignatueCert(string filePath, string passWord, string signatureName)
        {
            try
            {
                //创建阅读器
                PdfReader reader = PDFSigner.CreatePDFReader(filePath, passWord);
                //获取数字签名域
                AcroFields field = reader.AcroFields;
                // A PKCS#7 signature is read first; if that throws, the field is read as an SES
                // signature through SESVerifier.GetSESCert, and null is returned when both fail.
                try
                {
                    PdfPKCS7 pkcs7 = field.VerifyPKCS7(signatureName);
                    Org.BouncyCastle.X509.X509Certificate signCert = pkcs7.SigningCertificate;
                    byte[] certByte = signCert.GetEncoded();
                    X509Certificate2 cert = new X509Certificate2(certByte);
                    return cert;
                }
                catch
                {
                    try
                    {
                        X509Certificate2 cert = BrimeTor.Verifier.SESVerifier.GetSESCert(signatureName, field);
                        return cert;
                    }
                    catch
                    {
                        return null;
                    }
                    
                }
            }
            catch (Exception Err)
            {
                SystemLogger.Log("GetSignatueCert Error", Err);
                return null;
            }
        }

        /// <summary>
        /// Aligns positions and verification objects by field name: positions [s1, s2, s3] with
        /// objects for s1 and s3 leave both lists as s1, s3, in position order.
        /// </summary>
        private static void DealOffset(ref List<signatureInfo2> pathList, ref List<VerifySignObject> certList)
        {
            try
            {
                var signOperation = new Dictionary<string, VerifySignObject>();
                foreach (VerifySignObject cert in certList)
                {
                    // A duplicate FieldName makes Add throw before anything is cleared, so both
                    // lists stay as they were.
                    signOperation.Add(cert.FieldName, cert);
                }
                // certList is the cached list instance, shared with dicVerifySignObject and
                // VerifySigner.listVerify, so clearing and refilling it changes those too.
                certList.Clear();

                List<signatureInfo2> newPathList = new List<signatureInfo2>();
                newPathList.AddRange(pathList);
                pathList.Clear();
                foreach (var path in newPathList)
                {
                    if (signOperation.ContainsKey(path.signatureName))
                    {
                        // Objects whose field has no position entry are dropped.
                        certList.Add(signOperation[path.signatureName]);
                        pathList.Add(path);
                    }
                }
            }
            catch
            { }
        }

        /// <summary> 
        /// V2.0,兼容没有解析证书，签名文件过大导致解析失败录等问题
        /// 获取印鉴坐标，证书信息
        /// </summary>
        /// <param name="filePath">签名PDF文件名</param>
        /// <param name="passWord">签名文件打开密码</param>
        public static string GetVerifyInfo(string filePath, string passWord, bool bFirstOpen)
        {
            PdfReader reader = null;
            try
            {
                // Stores the path in UserInfo.FilePath, as PdfPagesSigned does.
                UserInfo.FilePath = filePath;
                // Opening a file for verification re-enables signing for PdfPagesSigned.
                PDFSigner.IsAllowedSign = true;
                reader = PDFSigner.CreatePDFReader(filePath, passWord);
                List<string> listNameSignature = reader.AcroFields.GetSignatureNames().ToList();
                List<signatureInfo2> pathList = new List<signatureInfo2>();

                //获取所有签名关键字信息(一般都是 signature,signature1,signature2...)
                for (int i = 0; i < listNameSignature.Count; i++)
                {
                    // A field that throws is skipped and left out of pathList.
                    try
                    {
                        string name = listNameSignature[i];
                        IList<FieldPosition> fieldPosition = reader.AcroFields.GetFieldPositionList(name);
                        // A field without a widget still gets an entry, with an empty rectangle on
                        // page 1 and zero page size, so unlike GetSignatureInfo it is not dropped.
                        if (fieldPosition.Count == 0)
                        {
                            signatureInfo2 sig2 = new signatureInfo2(new rectF(0, 0, 0, 0), 1, name, 0, 0);
                            pathList.Add(sig2);
                            continue;
                        }
                        Rectangle recF = fieldPosition[0].position;
                        int page = fieldPosition[0].page;

                        // Left, Top, Right, Bottom in PDF user space, the origin at the page's
                        // bottom-left.
                        rectF rect = new rectF(recF.Left, recF.Top, recF.Right, recF.Bottom);


                        // The field page's own size, with the art-box preference of GetPageSize.
                        var spageSize = GetPageSize(reader, page);
                        float tempWidth = spageSize[0];
                        float tempHeight = spageSize[1];
                        signatureInfo2 sig = new signatureInfo2(rect, page, name, tempWidth, tempHeight);
                        pathList.Add(sig);
                    }
                    catch
                    { }
                }

                //获取印章和盖章操作
                List<VerifySignObject> listVerification = null;
                int pageCount = reader.NumberOfPages;

                List<string> listSignName = new List<string>();
               
                // Same cache handling as in GetSignatureInfo: drop on first open, extend or trim
                // by name count, or parse all when not cached.
                lock (lck)
                {
                    string key = StringUtil.GetKeyFromFile(filePath, reader);
                    if (bFirstOpen == true)
                    {
                        if (dicVerifySignObject.ContainsKey(key))
                        {
                            dicVerifySignObject.Remove(key);
                        }
                    }
                    if (dicVerifySignObject.ContainsKey(key))
                    {

                        listVerification = dicVerifySignObject[key];
                        if (listNameSignature.Count > listVerification.Count)
                        {
                            for (int i = listVerification.Count; i < listNameSignature.Count; i++)
                            {
                                listSignName.Add(listNameSignature[i]);
                            }
                            List<VerifySignObject> listNewItem = StampReader.GetVerifySignObjectFromPDF(reader, listSignName);
                            listVerification.AddRange(listNewItem);
                        }
                        else if (listNameSignature.Count < listVerification.Count)
                        {
                            int indexUp = listNameSignature.Count;
                            int deleteCount = listVerification.Count - listNameSignature.Count;
                            listVerification.RemoveRange(indexUp, deleteCount);
                        }
                        dicVerifySignObject.Remove(key);
                        dicVerifySignObject.Add(key, listVerification);
                    }
                    else
                    {
                        listVerification = StampReader.GetVerifySignObjectFromPDF(reader);
                        if (listVerification.Count != 0)
                        {
                            dicVerifySignObject.Add(key, listVerification);
                        }
                    }

                    VerifySigner.listVerify = listVerification;   
                }
                

                // Stores the current file's size in UserInfo for later use.
                UserInfo.CurrentFileSize = FileConvertUtil.GetFileSize(filePath);

                // When some positions were skipped or some signatures failed to parse, DealOffset
                // pairs the two lists by field name.
                if (pathList.Count != listVerification.Count)
                {
                    DealOffset(ref pathList, ref listVerification);
                }

                byte[] lb = Encoding.UTF8.GetBytes(filePath);
                filePath = Convert.ToBase64String(lb);

                // The path is sent Base64-encoded; certInfo carries positions and sealList the
                // verification objects.
                var msgObject = new { code = 0, message = "", filePath = filePath, certInfo = pathList, sealList = listVerification };
                string jsonMsg = JsonHelper.SerializeObject(msgObject);
                return jsonMsg;
            }
            catch (Exception ex)
            {
                // Logged and rethrown; the reader is still closed by finally.
                SystemLogger.Log("GetVerifyInfo : ", ex);
                throw ex;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }
        }

        public static string GetConfigInfo(string type)
        {
            string jsonMsg = "";
            try
            {
                // Only "watermark" and "draw" are supported; any other type throws LocalException
                // -2222.
                switch (type)
                {
                    
                    case "watermark":  //添加纯文本水印
                        // The watermark setting holds text and font size separated by '|'; a value
                        // without '|' makes sl[1] throw, which is logged and rethrown.
                        if (AppPreferences.Instance.WaterMaskText != "")
                        {
                            string[] sl = AppPreferences.Instance.WaterMaskText.Split('|');
                            string text = sl[0];
                            string fontsize = sl[1];
                            // Expiry, background colour, opacity and MD5 are fixed values, not
                            // read from settings.
                            var minute = 15;
                            var bgColor = "#EDEDFD";
                            var waterAlpha = 0.1f;
                            var encryptMD5 = "";
                            var msgObject = new { code = 0, message = "", waterText = text, FontSize = fontsize, expirationHRS = minute, bgColor = bgColor, waterAlpha = waterAlpha, bgMD5 = encryptMD5 };
                            jsonMsg = JsonHelper.SerializeObject(msgObject);
                        }
                        break;
                    case "draw":
                        // The draw configuration is produced only when the QR text setting equals
                        // this exact marker; otherwise jsonMsg stays empty.
                        if (AppPreferences.Instance.QRCodeText == "belnenor.draw.qrcode")
                        {
                            var cert = TokenReader.GetX509Certificate2();
                            if (cert == null)
                            {
                                // The signer's name comes from the token certificate, so a missing
                                // token gives LocalException -2001.
                                throw new LocalException(-2001, "未获取证书，无法获取签署信息");
                            }
                            var user = CertificateUtil.GetCertUser(cert);
                            // The sign date is formatted as yyyyMMdd, e.g. 20240105 for 5 January
                            // 2024.
                            string time = DateTime.Now.ToString("yyyyMMdd");
                            StringBuilder sbd = new StringBuilder();
                            sbd.Append("CN=");
                            sbd.Append(user);
                            sbd.Append(",T=代签名,OU=签署人");
                            sbd.Append("，SignTime=");
                            sbd.Append(time);

                            string name = sbd.ToString();
                            var msgObject2 = new { code = 0, message = "", text = name, margin = 2f, scale = 2, errorCorrect = 1, fgColor = "#000000" };
                            jsonMsg = JsonHelper.SerializeObject(msgObject2);
                        }
                        break;
                    default:
                        throw new LocalException(-2222, "不支持的配置属性");
                }

                // An empty watermark setting or an unmatched marker leaves jsonMsg empty and ends
                // in LocalException -2012.
                if (string.IsNullOrEmpty(jsonMsg))
                {
                    throw new LocalException(-2012, TrustWebLang.StrCheckFailed);
                }
                return jsonMsg;
            }
            catch (LocalException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("", ex);
                throw ex;
            }
        }

        public static void StartTask(string taskName)
        {
            try
            {
                // ProcessName has no extension, so taskName must match it and also be something
                // Process.Start can launch; all errors are swallowed.
                Process[] ps = Process.GetProcesses();
                foreach (Process p in ps)
                {
                    if (p.ProcessName == taskName)
                    {  //判断是否已经启动 
                        return;
                    }
                }
                Process.Start(taskName);
            }
            catch
            {
            }
        }

        #region 页面盖章(签名)方法
        /// <summary>
        /// 单页中小图签名(骑缝章签名)
        /// </summary>
        /// <param name="reader">pdf</param>
        /// <param name="outStream">输出流</param>
        /// <param name="listPDU">盖章信息</param>
        private static void SignPageSeal(PdfReader reader, Stream outStream, List<StampPDU> listPDU)
        {
            // Page seals are drawn entirely by PDFSigner.CreatePageSealSignature.
            PDFSigner.CreatePageSealSignature(reader, outStream, listPDU);
        }

        /// <summary>
        /// 设置页面位置
        /// </summary>
        /// <param name="pageRect">页面大小</param>
        /// <param name="stampPDU">印章信息</param>
        /// <returns>位置信息 [x,y,w,h]</returns>
        private static float[] GetPageLocation(Rectangle pageRect, StampPDU stampPDU)
        {
            try
            {
                // Converts a PDU's x, y, width and height into two corners with the vertical axis
                // flipped, e.g. height 842, x 100, y 50, w 80, h 80 give [100, 792, 180, 712].
                float width = pageRect.Width;
                float height = pageRect.Height;
                float x = stampPDU.X;
                float y = stampPDU.Y;

                float w = stampPDU.Width;
                float h = stampPDU.Height;

                float[] values = new float[4];
                int rotaDegree = -MainForm.RotaDegree;
                rotaDegree = rotaDegree >= 0 ? rotaDegree : rotaDegree + 360;
                values[0] = x;
                values[1] = height - y;
                values[2] = w + x;
                values[3] = height - (h + y);
                return values;
            }
            catch (Exception ex)
            {
                // Errors are logged and give null.
                SystemLogger.Log("GetPageLocation : ", ex);
                return null;
            }
        }
        #endregion

        /// <summary>
        /// 获取所有印章列表
        /// </summary>
        /// <returns></returns>
        public static string[] GetCertNameList()
        {
            string[] itemArray = null;
            try
            {
                itemArray = null;
                // For CSP the names are the keys of the current user's personal store list;
                // otherwise the token's certificate names are used.
                if (AppPreferences.Instance.CertType == "CSP")
                {
                    //Certificates of current user except ROOT and CA certificates
                    var dic = CSPSigner.GetCertList(StoreName.My, StoreLocation.CurrentUser);
                    List<string> itemList = new List<string>();
                    foreach (string key in dic.Keys)
                    {
                        itemList.Add(key);
                    }
                    itemArray = itemList.ToArray();
                }
                else
                {
                    // An empty token list triggers a token check and one reread.
                    List<string> itemList = TokenReader.GetCertList();
                    if (itemList.Count == 0)
                    {
                        TokenReader.CheckOBVAVAN_Ukey();
                        itemList = TokenReader.GetCertList();
                    }
                    itemArray = itemList.ToArray();
                }

            }
            catch (Exception ex)
            {
                // Null on error, so callers must distinguish null from an empty array.
                SystemLogger.Log("InitCertList : ", ex);
                itemArray = null;
            }

            return itemArray;
        }

        public static bool CheckCertPin_CSP(string certID,string pin)
        {
            try
            {
                // An empty ID is refused before the store is read.
                if (string.IsNullOrEmpty(certID))
                {
                    return false;
                }
                var dic = CSPSigner.GetCertList(StoreName.My, StoreLocation.CurrentUser);
                X509Certificate2 cert = null;
                string key1 = "";
                // Substring match without break, so the last matching key wins when several
                // contain the ID.
                foreach (string key in dic.Keys)
                {
                    if (key.Contains(certID))
                    {                        
                        key1 = key;
                    }
                }
                if (dic.ContainsKey(key1))
                {
                    dic.TryGetValue(key1, out cert);
                }
                if (cert != null)
                {
                    // The certificate is made the user certificate before the PIN is checked, so
                    // it stays set even when the PIN is wrong.
                    UserInfo.SetUserCert(cert);
                }
                // The provider list is looked up by the lowercase serial; index 0 is the provider
                // name and index 1 the key container.
                List<string> sl = CSPSigner.GetProvName(cert.SerialNumber.ToLower());

                string[] sarray = sl.ToArray();
                string cspName = sarray[0];
                string keyStr = sarray[1];
                if (string.IsNullOrEmpty(cspName))
                {
                    return false;
                }
                bool bPin = false;
                // Providers whose name passes this Contains test are accepted without a PIN check.
                if (cspName.Contains("InfoCERT"))
                {
                    bPin = true;
                }
                else
                {
                    bPin = CSPSigner.CheckPinByCSP(pin, cspName, keyStr);
                }
                return bPin;
            }
            catch (Exception ex)
            {
                // Any failure, including a certificate that was not found, gives false.
                SystemLogger.Log("InitCertList : ", ex);
                return false;
            }
        }

        public static void SetUserCert(X509Certificate2 cert)
        {
            // A null certificate is ignored; otherwise the user certificate is set first and then
            // its CRL is refreshed.
            if (cert != null)
            {
                UserInfo.SetUserCert(cert);
                CertCrlUtil.UpdateCrl(cert);
            }           
        }

        public static bool IsSameCert()
        {
            // Without a user certificate there is nothing to compare, so false.
            if (UserInfo.cert == null)
            {
                return false;
            }
            // The token is re-read first, so the comparison uses the certificate currently in the
            // device.
            TokenReader.CheckOBVAVAN_Ukey();
            if (TokenReader.CertList.Count == 0)
            {
                return false;
            }
            X509Certificate2 lastCert = TokenReader.CertList[0];
            // Equality is by issuer and serial number, comparing the first token certificate with
            // UserInfo.cert.
            bool isSame = lastCert.Equals(UserInfo.cert);
            return isSame;
        }

        public static string GetSignCert()
        {
            try
            {                
                // Null when reading the token throws.
                string signCert = TokenReader.GetSignCert();
                return signCert;
            }
            catch
            {
                return null;
            }
        }

        public static void ResetUKey()
        {

            try
            {
                // Logs out and reinitializes the token; any error is swallowed.
                TokenReader.LoginOut();
                TokenReader.Initialize();
            }
            catch
            {
            }
        }


        /// <summary>
        /// 清除标签
        /// </summary>
        public static void Clear(bool bLogOut)
        {
            // Clears the stamp list, the user certificate and the stored PIN; logging out of the
            // token is optional.
            StampReader.ClearStampList();
            UserInfo.SetUserCert(null);
            TokenReader.PIN = "";
            if (bLogOut)
            {
                TokenReader.LoginOut();
            }
        }

        /// <summary>
        /// 设置当前使用的密码设备
        /// </summary>
        /// <param name="container">机构名称</param>
        public static void SetContainer(string container)
        {
            // No container resets to the first certificate.
            if (string.IsNullOrEmpty(container))
            {
                TokenReader.CertIndex = 0;
                return;
            }

            if (AppPreferences.Instance.CertType == "UKEY")
            {
                // FindCertIndex returns -1 when nothing matches, and that value is stored
                // unchanged.
                int n = FindCertIndex(container);
                TokenReader.CertIndex = n;
                return;
            }
            else if (AppPreferences.Instance.CertType == "CSP")
            {
                // The index counts keys in the store list's enumeration order up to the first key
                // containing the container text; with no match, CertIndex and the user certificate
                // are left unchanged.
                var dic = CSPSigner.GetCertList(StoreName.My, StoreLocation.CurrentUser);
                X509Certificate2 cert = null;
                int count = 0;
                foreach (string key in dic.Keys)
                {
                    if (key.Contains(container))
                    {
                        dic.TryGetValue(key, out cert);
                        break;
                    }
                    count++;
                }
                if (cert != null)
                {
                    TokenReader.CertIndex = count;
                    UserInfo.SetUserCert(cert);
                    return;
                }
            }
            else
            {
                // Any other certificate type resets to index 0.
                TokenReader.CertIndex = 0;
            }            
        }

        /// <summary>
        /// uKey方式下根据输入的设备名，定位设备索引，找不到是-1
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        private static int FindCertIndex(string container)
        {
            try
            {
                if (string.IsNullOrEmpty(container))
                {
                    return -1;
                }

                // The first certificate name containing the text wins, e.g. "Dept" matches "Sales
                // Dept" before "Dept B" if that comes first.
                List<string> list = TokenReader.GetCertList();
                for (int i = 0; i < list.Count; i++)
                {
                    string item = list[i];
                    
                    if (item.Contains(container))
                    {
                        return i;
                    }
                }

                return -1;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("SetContainer : ", ex);
                return -1;
            }
        }

        #region 印章水印
        public static int AddWaterMask(string filePath, string text, int fontSize, int RotaDegree,
            float Opacity,int pageNum,bool allPage)
        {
            try
            {
                // Linear page mode is always off for this overload.
                bool linearPage = false;
                // Five fixed positions as page fractions, paired by index, e.g. (0.5, 0.5) is the
                // centre and (0.2, 0.8) lies near the left edge.
                float[] X = { 0.35f, 0.5f, 0.65f, 0.20f, 0.80f };
                float[] Y = { 0.2f, 0.5f, 0.8f, 0.8f, 0.2f };              
                // A tick-based temp name; the watermarked copy only replaces the original when the
                // result is 0.
                string tempFile = AppPreferences.TempFolder + DateTime.Now.Ticks + ".pdf";
                // The text colour is fixed to black here; AddWaterMark lets the caller choose.
                int nResult = iTextSharpUtil.AddWaterMask(filePath, tempFile, text, X, Y, RotaDegree, fontSize, Color.Black, Opacity, 
                pageNum,allPage,linearPage);
                if(nResult==0)
                {
                    File.Copy(tempFile,filePath,true);
                    FileConvertUtil.DeleteFile(tempFile);
                }
                return nResult;
            }
            catch(IOException eo)
            {
                SystemLogger.Log("", eo);
                // I/O failures give -4 and any other failure -1.
                return -4;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("", ex);
                return -1;
            }
            finally
            {
                // Memory is released after every call, successful or not.
                MemoryManage.ClearMemory();
            }
        }

        public static int AddWaterMark(string filePath, string filePWD, string text, int fontSize, string style,
    float Opacity, Color fontColor, List<int> pageList)
        {
            try
            {
                float[] A = null;
                float[] B = null; ;
                // The style selects the position fractions: "single" the centre, "transverse" five
                // scattered points, "latitude" 5 horizontal and 6 vertical fractions; an unknown
                // style leaves both arrays null. The style itself is also passed on to the drawing
                // routine.
                switch (style)
                {
                    case "single":
                        A = new float[] { 0.5f };
                        B = new float[] { 0.5f };
                        break;
                    case "transverse":
                        A = new float[] { 0.35f, 0.5f, 0.65f, 0.20f, 0.80f };
                        B = new float[] { 0.2f, 0.5f, 0.8f, 0.8f, 0.2f };
                        break;
                    case "latitude":
                        A = new float[] { 0.1f, 0.3f, 0.5f, 0.7f, 0.9f };
                        B = new float[] { 0.10f, 0.26f, 0.42f, 0.58f, 0.74f, 0.9f };
                        break;
                    default:
                        break;
                }
                // Rotation is fixed at 45 degrees in this overload.
                int RotaDegree = 45;
                bool linearPage = false;
                string tempFile = AppPreferences.TempFolder + DateTime.Now.Ticks + ".pdf";
                int nResult = iTextSharpUtil.AddWaterMask(filePath, tempFile, text, A, B, RotaDegree, fontSize, fontColor, Opacity,
                pageList, linearPage, style);
                if (nResult == 0)
                {
                    File.Copy(tempFile, filePath, true);
                    FileConvertUtil.DeleteFile(tempFile);
                }
                return nResult;
            }
            catch(LocalException es)
            {
                // LocalException is passed on; I/O failures give -4 and others -1.
                throw es;
            }
            catch (IOException eo)
            {
                SystemLogger.Log("AddWaterMask", eo);
                return -4;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("AddWaterMask", ex);
                return -1;
            }
            finally
            {
                MemoryManage.ClearMemory();
            }
        }
        #endregion

        private static int GetErrorCorrectionLevelByListCount(List<QRCodeInfo> listQRCodeInfo)
        {
            // Returns 1 for a single entry and 2 for any other count, including zero.
            if (listQRCodeInfo.Count == 1)
            {
                return 1;
            }
            return 2;
        }

        #region 添加二维码水印
        public static int AddQRCode(string filePath, string QRCodePath, bool bSignature, 
            List<QRCodeInfo> listQRCodeInfo,string pin)
        {
            try
            {
                // A missing PDF gives -1 before the QR image is read.
                if (!File.Exists(filePath))
                {
                    return -1;
                }

                // Positions are required; an empty list throws LocalException -9.
                if (listQRCodeInfo.Count==0)
                {
                    throw new LocalException(-9, "行政审批二维码的定位信息为空");
                }
                // The QR image file is read once here and again below when signing.
                byte[] QRCodeImg = File.ReadAllBytes(QRCodePath);
                var image = iTextSharp.text.Image.GetInstance(QRCodeImg);
                if (image == null)
                {
                    return -2;
                }
                string tempFile = AppPreferences.TempFolder + DateTime.Now.Ticks + ".pdf";                
                // Signing mode turns the QR image into a temporary stamp and signs it as a seal
                // instead of drawing a plain watermark.
                if (bSignature)
                {
                    string templateID = Guid.NewGuid().ToString();
                    string name = "行政审批专用二维码章";
                    MemoryStream ms = new MemoryStream(File.ReadAllBytes(QRCodePath));
                    System.Drawing.Image imageTemp = System.Drawing.Image.FromStream(ms);
                    DateTime now = DateTime.Now;
                    var endTime = now.AddDays(10);
                    // Pixels become millimetres at 72 per inch, e.g. a 144-pixel wide image gives
                    // 50.8 mm.
                    float width = (float)(imageTemp.Width * 25.4 / 72.0);
                    float height = (float)(imageTemp.Height * 25.4 / 72.0);

                    int level = 0;

                    OBVAVANStamp obvaVanStamp = new OBVAVANStamp(templateID, name, width, height, QRCodeImg, now, endTime);
                    // Marking the source as QRCode lets IsTempStamp treat this stamp as temporary.
                    obvaVanStamp.Source = StampSource.QRCode;
                    level = GetErrorCorrectionLevelByListCount(listQRCodeInfo);
                    // With several positions every PageIdx is appended to the static
                    // PDFSigner.listPage, which is not cleared first, so pages from an earlier
                    // call remain.
                    if (level == 2)
                    {
                        foreach (var item in listQRCodeInfo)
                        {
                            PDFSigner.listPage.Add(item.PageIdx);
                        }
                    }
                    imageTemp.Dispose();
                    imageTemp = null;
                    // The first entry supplies page and position for the signing call.
                    var qRCodeInfo = listQRCodeInfo[0];
                    // Signing returns 0 on success and -1 on failure; this path does not touch
                    // tempFile.
                    bool bSigned = PDFSigner.SignFileWithPosition_X(filePath, pin, qRCodeInfo.PageIdx, qRCodeInfo.LX, qRCodeInfo.LY, obvaVanStamp, level);                   
                    if (bSigned)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }                 
                }
                else
                {
                    //判断水印类型是文字，还是二维码
                    if (AppPreferences.Instance.QRCodeText == "belnenor.draw.qrcode")
                    {
                        // With the draw marker set, the QR code is drawn without the supplied
                        // image or positions.
                        iTextSharpUtil.AddQRCode(filePath, tempFile);
                    }
                    else
                    {                       
                        iTextSharpUtil.AddQRCode(filePath, tempFile, image, listQRCodeInfo);
                    }
                }

                // The drawn copy replaces the original and 0 is returned.
                File.Copy(tempFile, filePath, true);
                return 0;
            }
            catch (LocalException es)
            {
                throw es;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("QRCodeSigner.AddQRCode ", ex, new StackFrame(true));
                // Other failures are logged with the current stack frame and rethrown.
                throw ex;
            }
        }

        public static int AddQRCode(string filePath, string text, List<int> listPage, float X, float Y,
            float scale, int errorCorrect)
        {
            try
            {
              
                Stream stream = new MemoryStream();
                // The QR code is generated from the text at the given scale and error-correction
                // level; a null image gives -3.
                iTextSharp.text.Image image = ImageUtil.GetQRCodeImage(text, scale, errorCorrect, ref stream);
                if (image == null)
                    {
                        return -3;
                    }
                // The target file is checked after the image is built; a missing file gives -4.
                if(!File.Exists(filePath))
                {
                    return -4;
                }

                string tempFile = AppPreferences.TempFolder + DateTime.Now.Ticks + ".pdf";
                // The copy replaces the original only on result 0; I/O failures give -6 and others
                // -1.
                int nResult = iTextSharpUtil.AddQRCode(filePath, tempFile, image, listPage, X, Y, UploadLogType.type_AddQRCode);
                if (nResult == 0)
                {
                    File.Copy(tempFile, filePath, true);
                    FileConvertUtil.DeleteFile(tempFile);
                }
                return nResult;
            }
            catch (IOException eo)
            {
                SystemLogger.Log("AddQRCode error >> ", eo);
                return -6;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("AddQRCode error >> ", ex);
                return -1;
            }
            finally
            {
                MemoryManage.ClearMemory();
            }
        }
        #endregion

        #region ***远程录音远程视频***
        /// <summary>
        /// 录制音/视频文件
        /// </summary>
        /// <param name="filePath">服务端地址</param>
        /// <param name="url"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string UploadFile(string filePath, string url, string fileName)
        {
            SystemLogger.Log("UploadAudioOrViedo Entry!  url :" + url + " fileName : " + fileName);
            // A multipart POST with the businessId field and the file attached under binaryData.
            HttpClient request = new HttpClient(url);
            try
            {
                request.PostingData.Add("businessId", fileName); 
                request.AttachFile(null, filePath, "binaryData");
                // The service's reply is trimmed and returned as is.
                string result = request.GetString().Trim();
                SystemLogger.Log("UploadAudioOrViedo result Success result = :" + result);
                return result; //result = OK 操作成功；error 失败；
            }
            catch (Exception ex)
            {
                SystemLogger.Log("UploadAudioOrViedo exception : ", ex);
                // On failure the exception message is returned in place of the reply, so callers
                // can only tell them apart by their text.
                return ex.Message;
            }
            finally
            {
                System.GC.Collect();
            }
        }
        #endregion

        #region ActivityX调用
        /// <summary>
        /// 下载文件
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static bool DownLoadFile_X(string url,string fileName)
        {
            try
            {
                // HttpDownloadFile takes the local file name first and the URL second.
                bool b = DownLoadFile.HttpDownloadFile(fileName, url);
                return b;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("DownloadFile_X exception : ", ex);
                return false;
            }
            finally
            {
                System.GC.Collect();
            }
        }
        #endregion

        #region 签名 V3.9

        public static string GetSignVal(string pin, byte[] hash,string signType)
        {
            try
            {
                // The first token certificate becomes the user certificate before signing.
                X509Certificate2 cert = TokenReader.GetX509Certificate2(0);
                UserInfo.SetUserCert(cert);
                // SM2 signs the supplied hash with the key through the signer factory under the
                // name "SHA-256" and returns Base64.
                if (signType == "SM2")
                {
                    var signer = SignerFactory.NewInstance(DateTime.Now, cert, false, "", "", "");
                    byte[] sign = signer.SignByKey(null, pin, hash, "SHA-256");
                    string resultVal = Convert.ToBase64String(sign);
                    return resultVal;
                }
                else
                {
                    // Other types set the token's signing method from the certificate's algorithm,
                    // then sign the hash through the SES call, which returns a string directly.
                    int signType_ = AlgorithmID.GetSginMethod(cert);
                    NativeTokenReader.SES_SetSignMethod(signType_);
                    
                    string resultVal = TokenReader.SESSignData(pin, hash);                  
                    return resultVal;
                }
            }
            catch (Exception ex)
            {
                // Any failure is logged and gives null.
                SystemLogger.Log("PDFSigner.SignPDF_X : ", ex);
                return null;
            }
        }
        #endregion 

        #region 获取云盾印章列表
        public static List<OBVAVANStamp> GetYSTStamp()
        {
            try
            {
                // Service start codes -1 and -2 become LocalExceptions -7001 and -7002; any other
                // code continues to the stamp query.
                int result = YSTSigner.InitYSTService();
                if (result == -1)
                {
                    throw new LocalException(-7001, "云盾用户登录失败");
                }
                if (result == -2)
                {
                    throw new LocalException(-7002, "加载云盾服务失败");
                }
                List<OBVAVANStamp> listStamp = YSTSigner.GetYSTStamp();                
                return listStamp;
            }
            catch (LocalException ex)
            {
                // Both catches rethrow; only non-local errors are logged first.
                throw ex;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("TrustWebPdfUtil.GetYSTStamp error : ", ex);
                throw ex;
            }
        }

        #endregion
        #region 扫码登录**
        public static string GetLoginQRCode_V2(string QRCodeType)
        {
            try
            {
                // The type is matched case-insensitively; a null type throws and is logged and
                // rethrown.
                QRCodeType = QRCodeType.ToLower();
                if ("ugms".Equals(QRCodeType))
                {
                    // "ugms" returns the QR image and title; busId and title are stored in
                    // UserInfo for GetLoginResult_V2.
                    var loginRevert = ScanSigner.GetLoginQRCode();
                    string stampFolder = AppPreferences.StampFolder;
                    // A missing title becomes an empty string in both the JSON and
                    // UserInfo.Scan_Title.
                    var title = string.IsNullOrEmpty(loginRevert.title) ? "" : loginRevert.title;
                    var jsonObjs = new { code = 0, message = "", FilePath = stampFolder, scanStamp = loginRevert.imageData, Title = title };
                    UserInfo.busId = loginRevert.busId;
                    UserInfo.Scan_Title = title;
                    string jsonData = JsonHelper.SerializeObject(jsonObjs);                    
                    return jsonData;
                }
                else if ("login".Equals(QRCodeType))
                {
                    // "login" is accepted but returns an empty string; any other type throws
                    // LocalException -1101.
                    return "";
                }
                else
                {
                    throw new LocalException(-1101, "鉴别码错误，不支持使用此扫描账号验证方式！");
                }

            }
            catch (LocalException ex)
            {                
                throw ex;
            }
            catch (Exception ex)
            { 
                SystemLogger.Log("TrustWebPdfUtil.GetLoginQRCode_V2 error : ", ex);
                throw ex;
            }
        }

        public static string GetLoginResult_V2()
        {
            try
            {
                // Polls with the busId stored by GetLoginQRCode_V2, so that method must have run
                // first.
                string busId = UserInfo.busId;
                ScanSigner.LoginResultV2 loginResult = ScanSigner.GetLoginResultV2(busId);
                 // Only a result of exactly "success" logs the user in; anything else returns an
                 // empty string.
                 if (loginResult.result == "success")
                {
                       UserInfo.authId = loginResult.userInfo.authId;
                       // The reply's seal data fills the scan stamp list, which is then read
                       // without refreshing.
                       StampReader.InitScanStamp(loginResult.sealInfoDto);
                       List<OBVAVANStamp> listStamp = StampReader.GetStamps(StampSource.scanSeal,false);
                       // The user certificate arrives as Base64 DER.
                       byte[] asBytes = Convert.FromBase64String(loginResult.userInfo.userCert);

                       X509Certificate2 loginCert = new X509Certificate2(asBytes);

                       // The token certificate list is replaced by this single login certificate,
                       // so later calls that read TokenReader.CertList see it.
                       TokenReader.CertList.Clear();
                       TokenReader.CertList.Add(loginCert);
                       
                       // On a conversion failure ConvertToJson returns an empty string, the same
                       // value as an unfinished login.
                       string jsonData = TrustWebPdfUtil.ConvertToJson(listStamp, loginCert);
                       return jsonData;
                }
                return "";
            }
            catch (LocalException le)
            {                
                throw le;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #region app重启动服务
        /// <summary>
        /// 查找进程是否已启动
        /// </summary>
        /// <param name="name">进程名</param>
        /// <returns></returns>
        private static bool SearchProcessIsRun(string name)
        {
            try
            {
                // Compares process names without extension; any failure to list processes gives
                // false.
                Process[] ps = Process.GetProcesses();
                foreach (Process p in ps)
                {
                    if (p.ProcessName == name)
                    {  //判断是否已经启动 
                        return true;
                    }
                }
                return false;
            }
            catch
            { return false; }
        }

        public static bool RestartService(string exeName, string arg)
        {
            try
            {
                SystemLogger.Log("SearchProcess：" );
                // The executable must sit in the program folder; a missing file is logged and
                // gives false.
                var name = AppPreferences.ProgramFileDir + @"\" + exeName;
                if (!File.Exists(name))
                {
                    SystemLogger.Log("程序集丢失：" + name);
                    return false;
                }
                // An empty argument starts the program without arguments.
                if (string.IsNullOrEmpty(arg))
                {
                    Process.Start(name);
                }
                else
                {
                    Process.Start(name, arg);
                }
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("加载App出错：", ex);
                return false;
            }
        }

        /// <summary>
        /// 重新加载印章服务配置 HTTP
        /// </summary>
        /// <returns></returns>
        public static bool ReLoadConfig_http()
        {
            try
            {
                var ipUrl = AppPreferences.IpUrl + "/TrustWebWCF/reLoadConfig/";
                // Success requires the reply to contain ResultCode.Success; a null reply makes
                // Contains throw, which the catch turns into false.
                string reloadResult = HttpClient.GetHttp(ipUrl, "", TrustWebLang.StrClearTip);
                if (reloadResult.Contains(ResultCode.Success))
                {
                    return true;
                }
                else
                {
                    return false;
                } 
            }
            catch (Exception ex)
            {
                SystemLogger.Log("重启服务操作出错 http", ex);
                return false;
            }
        }

        public static bool RestartService_http()
        {
            try
            {
                // A stopped service is started with the argument "SetTime"; a running one is asked
                // over HTTP to restart, and that reply is ignored.
                if (!SearchProcessIsRun("StampTrustServices"))
                { 
                    return RestartService("StampTrustServices.exe", "SetTime");
                }
                var ipUrl = AppPreferences.IpUrl + "/TrustWebWCF/reStartStampApp/";
                HttpClient.GetHttp(ipUrl, "", TrustWebLang.StrClearTip);
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("重启服务操作出错 http", ex);
                return false;
            }
        }

        /// <summary>
        /// 启动印章服务，没启用才启动，启动过直接返回true
        /// </summary>
        /// <returns></returns>
        public static bool StartServices()
        {
            try
            {
                // Starts the service only when no process of that name is running; a running
                // service gives true at once.
                if (!SearchProcessIsRun("StampTrustServices"))
                {
                    return RestartService("StampTrustServices.exe", "SetTime");
                }
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("启动服务操作出错 http", ex);
                return false;
            }            
        }

#endregion
        /// <summary>
        /// 设定当前使用的印章
        /// </summary>
        /// <param name="sealID">设定内存的印章</param>
        /// <returns>是否成功</returns>
        public static bool SetCurrentStamp(string sealID)
        {
            try
            {
                // The first stamp with the ID becomes UserInfo.CurrentStamp; no match or an
                // exception gives false.
                List<OBVAVANStamp> listStamp = StampReader.GetAllStamp();
                foreach (OBVAVANStamp item in listStamp)
                {
                    if (item.ID == sealID)
                    {
                        UserInfo.CurrentStamp = item;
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

        public static bool IsTempStamp(string sealID)
        {
            // Text stamps and both QR code sources count as temporary; an ID with no stamp ends in
            // the catch, leaving the result false.
            bool isTempStamp = false;
            OBVAVANStamp stamp = null;
            try
            {
                List<OBVAVANStamp> listStamp = StampReader.GetAllStamp();
                foreach (OBVAVANStamp item in listStamp)
                {
                    if (item.ID == sealID)
                    {
                        stamp = item;
                        break;
                    }
                }

                if (stamp.Source == StampSource.tempseal ||
                    stamp.Source == StampSource.QRCode ||
                    stamp.Source == StampSource.qrcode
                    )
                {
                    isTempStamp = true;
                }
            }
            catch
            {
            }
            return isTempStamp;
        }

        public static bool NeedCreateIniFile(string configField)
        {
            try
            {
                // An empty field list needs no file, so false.
                if (string.IsNullOrEmpty(configField))
                {
                    return false;
                }
                // A missing config.ini means it must be created.
                string ipUrl2 = AppPreferences.ProgramFileDir + "\\config.ini";
                if (!File.Exists(ipUrl2))
                {
                    return true;
                }

                //读取文件字段 [[login],[menu]]
                Dictionary<string, string> cfgDic = SystemLogger.ReadIniFile(ipUrl2);
                // An unreadable file also means it must be created.
                if (cfgDic == null)
                {
                    return true;
                }
                string[] fieldArray = configField.Split('|');

                List<string> cfgList = new List<string>();
                // Values are taken in the order ReadIniFile returns them, across the whole file.
                foreach (string key in cfgDic.Values)
                {
                    cfgList.Add(key);
                }
                //比较字段是否相同
                if (fieldArray.Length != cfgList.Count)
                {
                    return true;
                }
                StringBuilder sb1 = new StringBuilder();
                StringBuilder sb2 = new StringBuilder();
                // The values are compared concatenated, e.g. "a|b" against values a and b gives
                // "ab" on both sides, so no rewrite.
                for (int i = 0; i < cfgList.Count; i++)
                {
                    sb1.Append(fieldArray[i]);
                    sb2.Append(cfgList[i]);
                }
                string txt1 = sb1.ToString();
                string txt2 = sb2.ToString();
                if (txt1 == txt2)
                {
                    return false;
                }

                return true;

            }
            catch (Exception ex)
            {
                SystemLogger.Log("TrustWebPdfUtil.NeedCreateIniFile  : ", ex);
                // Any error asks for the file to be recreated.
                return true;
            }
        }

        public static bool CreateTrustStampIni()
        {
            try
            {
                var Loginconfig = AppPreferences.Instance.LoginModeV4;
                var Menuconfig = AppPreferences.Instance.StampMenuV4;
                // The file is rewritten only when the login or the menu fields differ from it.
                if (!NeedCreateIniFile(Loginconfig) && !NeedCreateIniFile(Menuconfig))
                {
                    return true;
                }

                // Login fields become login1, login2 and so on, e.g. "a|b" gives login1=a and
                // login2=b under LoginMode.
                string[] fieldArray = Loginconfig.Split('|');
                string ipUrl2 = AppPreferences.ProgramFileDir + "\\config.ini";
                Dictionary<string, string> cfgDic = new Dictionary<string, string>();
                for (int i = 0; i < fieldArray.Length; i++)
                {
                    int index = i + 1;
                    string value = fieldArray[i];
                    string key = "login" + index;
                    cfgDic.Add(key, value);
                }
                bool isCreate = SystemLogger.CreateIniFile(ipUrl2, "LoginMode", cfgDic, false);
                // The dictionary is reused for the menu section, which gets keys menu1, menu2 and
                // so on.
                cfgDic.Clear();
                fieldArray = Menuconfig.Split('|');
                for (int i = 0; i < fieldArray.Length; i++)
                {
                    int index = i + 1;
                    string value = fieldArray[i];
                    string key = "menu" + index;
                    cfgDic.Add(key, value);
                }
                // The result of the first write is overwritten, so only the StampMenu write
                // decides the return value.
                isCreate = SystemLogger.CreateIniFile(ipUrl2, "StampMenu", cfgDic, true);
                return isCreate;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("TrustWebPdfUtil.CreateTrustStampIni error  : ", ex);
                return false;
            }
        }

        public static string CreateWaterMaskPreview(string fileName, string passwd, string text,
            Color fontColor, int fontSize, string Style)
        {
            Graphics graphics2 = null;
            // The preview is cached under an MD5 of file name, text, font size, colour and style,
            // so the same request reuses the same PNG.
            StringBuilder sb = new StringBuilder();
            sb.Append(fileName);
            sb.Append(text);
            sb.Append(fontSize);
            sb.Append(fontColor.ToArgb());
            sb.Append(Style);
            string code = sb.ToString();
            byte[] temp = HashUtil.ComputeHash(AlgorithmKey.MD5, code);
            string md5 = StringUtil.ByteToStringUnicode(temp);
            string path = AppPreferences.TempFolder + "/" + md5 + ".png";
            // An existing preview over 72 bytes is reused without redrawing; a smaller file is
            // treated as broken and rebuilt.
            if (File.Exists(path))
            {
                int geLen = (int)FileConvertUtil.GetFileSize(path, FSizeUnit.BYTE);
                if (geLen > 72)
                {
                    return path;
                }
            }
            try
            {
                //保存第一页为png
                FileConvertUtil.DeleteFile(path);
                // Page 1 of the PDF is rendered into the preview path first, and the watermark is
                // then drawn over it.
                MupdfLib.WriteToPng(fileName, 1, 200, path);

                byte[] imgbyte = File.ReadAllBytes(path);
                // The PNG is loaded from a memory copy so that image.Save can overwrite the same
                // path it came from.
                MemoryStream ms = new MemoryStream(imgbyte);
                System.Drawing.Image image = System.Drawing.Image.FromStream(ms);
                graphics2 = Graphics.FromImage(image);
                // One text image is drawn at every position of the chosen style.
                System.Drawing.Image imgWaterMask = ImageUtil.CreateImageByText(text, fontColor,fontSize);

                //单个印章
                if (Style.Equals("单"))
                {
                    // Centred placement, e.g. a 1700 × 2200 image and a 400 × 100 mark put it at
                    // (650, 1050); the halves use integer division, dropping half a pixel for odd
                    // sizes.
                    float X0 = image.Width / 2;
                    float Y0 = image.Height / 2;
                    float w1 = imgWaterMask.Width / 2;
                    float h1 = imgWaterMask.Height / 2;
                    float imgWaterMaskX = X0 - w1;
                    float imgWaterMaskY = Y0 - h1;
                    graphics2.DrawImage(imgWaterMask, imgWaterMaskX, imgWaterMaskY);
                }
                //横四纵五印章
                else if (Style.Equals("横"))
                {
                    float w2 = imgWaterMask.Width / 2;
                    float h2 = imgWaterMask.Height / 2;

                    // Five positions as fractions of the rendered page, paired by index.
                    float[] X = { 0.2f, 0.5f, 0.8f, 0.35f, 0.65f };
                    float[] Y = { 0.2f, 0.5f, 0.8f, 0.8f, 0.2f };

                    int cx = X.Length;
                    for (int i = 0; i < cx; i++)
                    {
                        float imgWaterMaskX = image.Width * X[i] - w2;
                        float imgWaterMaskY = image.Height * Y[i] - h2;
                        graphics2.DrawImage(imgWaterMask, imgWaterMaskX, imgWaterMaskY);
                    }
                }
                //菱形交叉印章
                else if (Style.Equals("菱"))
                {
                    // This style uses a second text image built with an extra argument of 30.
                    System.Drawing.Image imgWaterMask2 = ImageUtil.CreateImageByText(text, fontColor,fontSize,30);
                    float w2 = imgWaterMask2.Width / 2;
                    float h2 = imgWaterMask2.Height / 2;

                    float[] X = { 0.1f, 0.3f, 0.5f, 0.7f, 0.9f };
                    float[] Y = { 0.1f, 0.26f, 0.42f, 0.58f, 0.74f, 0.9f };
                    int cx = X.Length;
                    int cy = Y.Length;
                    // All 5 × 6 = 30 combinations of the two fraction lists are drawn, forming a
                    // grid.
                    for (int j = 0; j < cy; j++)
                    {
                        for (int i = 0; i < cx; i++)
                        {
                            float imgWaterMaskX = image.Width * X[i] - w2;
                            float imgWaterMaskY = image.Height * Y[j] - h2;
                            graphics2.DrawImage(imgWaterMask2, imgWaterMaskX, imgWaterMaskY);
                        }
                    }

                }

                // The preview overwrites the rendered page at the same path.
                image.Save(path);
                image.Dispose();
                image = null;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("CreateWaterMaskPreview Error:", ex);
                // A failed preview gives an empty path.
                path = "";
            }
            finally
            {

                // The Graphics object is disposed on every path.
                if (graphics2 != null)
                {
                    graphics2.Dispose();
                }             
                graphics2 = null;
            }
            
            return path;
        }

        public static string CreateQRCodePreview(string QRCodeContent, int ErrorCorrectionLevel, float QRCodeScale)
        {
            string path = "";
            System.Drawing.Image image = null;
            try
            {
                // Empty content throws LocalException -4011 before anything is drawn.
                if (string.IsNullOrEmpty(QRCodeContent))
                {
                    throw new LocalException(-4011, "印章内容为空，无法预览印章");
                }
                // The file name depends only on the content, so a preview with another scale or
                // level overwrites the same file.
                byte[] temp = HashUtil.ComputeHash(AlgorithmKey.MD5, QRCodeContent);
                string md5 = StringUtil.ByteToStringUnicode(temp);
                path = AppPreferences.TempFolder + "/QRCode" + md5 + ".png";

                Stream stream = new MemoryStream();
                // The QR code image is written into the memory stream and then loaded and saved as
                // PNG.
                ImageUtil.GetQRCodeImage(QRCodeContent, QRCodeScale, ErrorCorrectionLevel, ref stream);
                image = System.Drawing.Image.FromStream(stream);
                image.Save(path);

                return path;
            }
            catch (LocalException es)
            {
                // LocalException is rethrown; other failures give an empty path.
                throw es;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("CreateQRCodePreview Error:", ex);
                return "";
            }
            finally
            {

                // The image is disposed in finally, also after a successful save.
                if (image != null)
                {
                    image.Dispose();
                }
                image = null;
            }
        }

        /// <summary>
        /// 获取所有附件
        /// </summary>
        /// <param name="file"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static List<string> GetAttachments(string file,string pwd)
        {
            List<string> listFilePath = new List<string>();
            PdfReader reader = null;
            try
            {
                reader = PDFSigner.CreatePDFReader(file, pwd);
                // Attachment names are read through iTextSharpUtil from the opened document.
                listFilePath = iTextSharpUtil.GetAttachments(reader);

                return listFilePath;
            }
            catch(LocalException le)
            {
                // LocalException is rethrown; other errors are logged and the list built so far,
                // possibly empty, is returned.
                throw le;
            }
            catch(Exception ex)
            {
                SystemLogger.Log("", ex);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }
            return listFilePath;
        }

        public static string OpenAttachment(string filePath,string attachment)
        {
            PdfReader reader = null;
            try
            {
                // The document is opened without a password.
                reader = PDFSigner.CreatePDFReader(filePath,"");
                byte[] attachData = iTextSharpUtil.ExtractAttachments(reader,attachment);
               
                // The attachment name is appended to the temp folder directly, as elsewhere in
                // this class.
                string attachPath = AppPreferences.TempFolder + attachment;
                // Names that resolve outside the temp folder, such as "..\\x.pdf", are refused
                // before anything is written.
                if (!IsInsideFolder(AppPreferences.TempFolder, attachPath))
                {
                    throw new ArgumentException("attachment");
                }
                File.WriteAllBytes(attachPath,attachData);
                return attachPath;
            }
            catch(Exception ex)
            {
                SystemLogger.Log("", ex);
                // Every failure, the refusal included, is logged and rethrown as LocalException
                // -1.
                throw new LocalException(-1,"获取附件出错");
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }
        }

        private static bool IsInsideFolder(string folder, string path)
        {
            // Appending "_" lets GetDirectoryName return the folder itself for a path ending in a
            // separator, e.g. "C:\\Tmp\\" gives "C:\\Tmp\\_" and then "C:\\Tmp".
            string baseDir = Path.GetDirectoryName(Path.GetFullPath((folder ?? "") + "_"));
            // The trailing separator keeps a sibling such as "C:\\Tmp2" from matching "C:\\Tmp".
            if (!baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseDir += Path.DirectorySeparatorChar;
            }
            // GetFullPath resolves ".." first, so "C:\\Tmp\\..\\x" becomes "C:\\x" and fails the
            // prefix test; the test ignores case.
            string fullPath = Path.GetFullPath(path);
            return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
        }

        public static void SaveFontInfo(string FontSize,string FontFamily,string FontColor,string Style)
        {
             // The stored order is size, family, colour, style, and it replaces the previous list.
             List<string> listFont = new List<string>();
             listFont.Add(FontSize);
             listFont.Add(FontFamily);
             listFont.Add(FontColor);
             listFont.Add(Style);
             UserInfo.ListFontInfo = listFont;
        }

        public static bool SignByFieldNames(string filePath, string pin, List<string> fieldNameList,int stampIndex)
        {
            // The result of PDFSigner.SignFileWithFieldName is returned unchanged.
            bool bResult = PDFSigner.SignFileWithFieldName(filePath, pin, fieldNameList, stampIndex);

            return bResult;
        }

        /// <summary>
        /// 是否为网络文件
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static bool IsOnlineFile(string filePath)
        {
            
            if (string.IsNullOrEmpty(filePath))
            {
                return false;
            }
            if (filePath.StartsWith("http://") || filePath.StartsWith("http%3A%2F%2F"))
            {
                return true;
            }
            return false;
        }

        public static VerifySignObject.CertChainDO GetCertChain(string certID)
        {
            try
            {
                // An empty ID throws LocalException -1110.
                if (string.IsNullOrEmpty(certID))
                {
                    throw new LocalException(-1110, "参数为空!");
                }

                // The chain object is built from the ID alone.
                VerifySignObject.CertChainDO certChain = new VerifySignObject.CertChainDO(certID);
                return certChain;
            }
            catch (LocalException er)
            {
                throw er;
            }
            catch (Exception ex)
            {
                // Non-local errors are logged and rethrown.
                SystemLogger.Log("执行错误：（预留值： 1:盖章时间格式错误, 2: 盖章时长非法时间格式错误,3:其它原因）", ex);
                throw ex;
            }
        }

        public static bool UpdateCertChain( )
        {
            try
            {
                // Fetch the chain data, remove duplicate files, then load the trusted chain; true
                // unless one of the steps throws.
                StampReader.GetCertChainData();
                CertificateUtil.DeleteRepeatFile();

                CertificateUtil.LoadTrustCertChain();
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("执行错误：（预留值： 1:盖章时间格式错误, 2: 盖章时长非法时间格式错误,3:其它原因）", ex);
                return false;
            }
        }


        #region 易签保
        public static string Ep_GetSignInfoFromFile(string file)
        {
            try
            {
                // Timing is logged with the file name after the signature data is read.
                DateTime dtBegin = DateTime.Now;
                byte[] bytes = File.ReadAllBytes(file);
                MergeSignUtil mup = new MergeSignUtil();
                // The signature data string from MergeSignUtil is returned unchanged; errors give
                // an empty string.
                string result = mup.GetSignDataFromPdf(bytes);
                DateTime dtEnd = DateTime.Now;

                StringBuilder sb = new StringBuilder();
                string s = (dtEnd - dtBegin).ToString();
                sb.Append("易签保 >>> GetSignInfoFromFile 耗时 : ");
                sb.Append(s);
                sb.Append(",File : ");
                sb.Append(file);
                SystemLogger.Log(sb.ToString());
               return result;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("易签保 >>>  Ep_GetSignInfoFromFile 异常！", ex);
                return "";
            }
        }

        public  static bool Ep_MergeSign(string StampData, string pdfPath, string password)
        {
            try 
            {
                SystemLogger.Log("盖章开始！开始生成印章数据！！！");
                DateTime dtBegin = DateTime.Now;
                // The whole PDF is read into memory and merged with the stamp data.
                byte[] pdfFileBytes = File.ReadAllBytes(pdfPath);

                byte[] byteOfSignedFile = null;
                MergeSignUtil signUp = new MergeSignUtil();

                bool b = signUp.MergeSignatrue_Ep(StampData, pdfFileBytes, password, ref byteOfSignedFile);
                // A failed merge returns false and leaves the file unchanged.
                if (!b)
                {
                    return false;
                }

                // The signed bytes overwrite the input file.
                File.WriteAllBytes(pdfPath, byteOfSignedFile);
                DateTime dtEnd = DateTime.Now;
                
                StringBuilder sb = new StringBuilder();
                string s = (dtEnd -dtBegin).ToString();
                sb.Append("易签保 >>> 盖章 耗时 : ");
                sb.Append(s);
                sb.Append(",File : ");
                sb.Append(pdfPath);
                SystemLogger.Log(sb.ToString());
                // Memory is released on both the success and the failure path.
                MemoryManage.ClearMemory();
                return b;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("易签保 >>>  Ep_MergeSign 异常！", ex);
                MemoryManage.ClearMemory();
                return false;
            }
        }

        #endregion

        /// <summary>
        /// 加载印章
        /// </summary>
        /// <returns></returns>
        public static string Ep_GetStampInfo()
        {
            try
            {
                // The token is re-checked and initialized; on failure it logs out and tries once
                // more, and that result is only logged.
                TokenReader.CheckOBVAVAN_Ukey();
                bool b;
                bool bResult = TokenReader.Initialize();
                if (!bResult)
                {
                    TokenReader.LoginOut();
                    b = TokenReader.Initialize();
                    SystemLogger.Log("GetStampInfo Entry Initialize : " + b.ToString());
                }
                StringBuilder sb = new StringBuilder();
                // Scan stamps are reloaded from their source.
                var lstStamp2 = StampReader.GetStamps(StampSource.scanSeal, true);
                // No stamps gives null.
                if (lstStamp2.Count == 0)
                {
                    return null;
                }
                // Stamps are joined as "1.Name@Base64|2.Name@Base64", numbered from 1 with no
                // trailing separator.
                for (int i = 0; i < lstStamp2.Count; i++)
                {
                    var stamp = lstStamp2[i];
                    int j = i + 1;
                    sb.Append(j.ToString() + ".");
                    sb.Append(stamp.Name);
                    sb.Append("@");
                    var imageBase64 = Convert.ToBase64String(stamp.ImageBinary);                   
                    sb.Append(imageBase64);

                    if (i < lstStamp2.Count - 1)
                    {
                        sb.Append("|");
                    }
                }
                string resultData = sb.ToString();
                return resultData;
            }
            catch (Exception)
            {
                // Any failure gives an empty string.
                return "";
            }
            finally
            {
                //clear
                StampReader.Clear(true);
            }
            
        }

        #region 获取证书列表
        public static List<X509Certificate2> GetCertList(bool bRefresh)
        {
            // Returns the live TokenReader.CertList instance rather than a copy; refreshing
            // re-reads the token first.
            if (!bRefresh)
            {
                return TokenReader.CertList;
            }
            else
            {
                TokenReader.CheckOBVAVAN_Ukey();
                return TokenReader.CertList;
            }
        }

        public static string GetFirstCertID()
        {
           
            try
            {
                // An empty list triggers one refresh; still empty gives null.
                if (TokenReader.CertList.Count == 0)
                {
                    GetCertList(true);
                }

                if (TokenReader.CertList.Count == 0)
                {
                    return null;
                }
                X509Certificate2 cert = TokenReader.CertList[0];
                // The "USER-" prefix is removed from the certificate's user ID.
                string certID = CertificateUtil.GetCertUserID(cert).Replace("USER-", "");
                return certID;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("获取印章列表: ", ex);
                return null;
            }
        }
        #endregion
        static List<SealNode> GetExcelList(string certID)
        {
            // The seal order file is Base64 text of UTF-8 JSON in the common application folder; a
            // missing file gives null.
            string fileName = AppPreferences.CommonApplicationDir + @"\Stamps.belnenornfig";
            try
            {
                if (!File.Exists(fileName))
                {
                    return null;
                }
                string temp = File.ReadAllText(fileName, Encoding.UTF8);
                var as1 = Convert.FromBase64String(temp);
                string json = Encoding.UTF8.GetString(as1);
                // "USER-" is removed from the whole JSON before parsing, so certificate IDs are
                // compared without it.
                json = json.Replace("USER-", "");
                List<SealNode> list = JsonHelper.DeserializeJsonToList<SealNode>(json);
                List<SealNode> list2 = new List<SealNode>();
                // Only entries for the given certificate are kept, sorted by SealIndex in
                // ascending order.
                foreach (var item in list)
                {
                    if (item.CertID == certID)
                    {
                        list2.Add(item);
                    }
                }                
                list2.Sort((a, b) => { return a.SealIndex.CompareTo(b.SealIndex); });

                return list2;
            }
            catch (Exception ex)
            {
                // Read or parse errors are logged and give null.
                SystemLogger.Log("Load CN: ", ex);
                return null;
            }
        }

        public static void SortListStamp(List<OBVAVANStamp> list)
        {
            try
            {
                // The order list is chosen by the current user certificate.
                string curCertID = CertificateUtil.GetCertOnlyID(UserInfo.cert);
                var listSealNode = GetExcelList(curCertID);
                // No order list leaves the stamp list untouched.
                if (listSealNode == null || listSealNode.Count == 0)
                {
                    return;
                }
                List<OBVAVANStamp> tempList = new List<OBVAVANStamp>();

                // Stamps are arranged in the order of the nodes, and stamps not named there are
                // removed; nodes B, A over stamps A, B, C give B, A.
                foreach (var node in listSealNode)
                {
                    string id = node.SealID;
                    foreach (var item in list)
                    {
                        if (item.ID == id)
                        {
                            tempList.Add(item);
                        }
                    }
                }

                // The caller's list object is changed in place.
                list.Clear();
                list.AddRange(tempList);
            }
            catch
            {
            }
        }
    }
}
