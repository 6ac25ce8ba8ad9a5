/*
 * Manual test entry points for the signing stack: reading stamps from a token, placing seals on
 * PDFs by position, keyword, field name or page list, counting and verifying signatures, adding
 * watermarks and QR codes, decoding stamp data files, building ASN.1 signer data and posting JSON
 * to HTTP signing services. Most methods build their inputs from fixed paths and literal values
 * and hand them straight to PDFSigner, TrustWebPdfUtil, StampReader, TokenReader or the HTTP
 * helpers. Many wrap the work in a try/catch that logs the exception, keeps its message in a
 * local, or drops it, so a failure ends the method without reaching the caller. The only shared
 * state is the static fields; InitStampPDU reads currentStamp, which only TestReadStamp assigns.
 * Tests that sign usually check for the key with CheckOBVAVAN_Ukey and log in with a PIN first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using iTextSharp.text.pdf;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using BrimeTor.Verifier;
using BrimeTor.Token;
using Microsoft.Win32.SafeHandles;
using System.Runtime.CompilerServices;
using Org.BouncyCastle.Asn1;
using System.Drawing;
using System.Xml;
using BrimeTor.UI;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Token.TelsaNix;
using iTextSharp.text;
using BrimeTor.Signer;
using BrimeTor.UI.Dialog;
using System.Windows.Forms;
using System.Management;
using System.Drawing.Imaging;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.GZip;
using Microsoft.Win32;
using BrimeTor.UI.ImageProduct;
using System.Security.Cryptography.Xml;
using Org.BouncyCastle.X509;
using iTextSharp.text.pdf.SM2;

namespace BrimeTor.Util.Test
{
    /// <summary>
    /// Every method is static and carries MethodImplOptions.NoInlining, so the JIT keeps each one
    /// as its own call frame rather than folding it into a caller.
    /// </summary>
    public class TestSignUtil
    {
        /// <summary>
        /// Static state shared by every test method. InitStampPDU needs TestReadStamp to have set
        /// currentStamp first.
        /// </summary>
        private static OBVAVANStamp currentStamp ;
        /// <summary>
        /// Starts as an empty string and changes only through SetSavePath.
        /// </summary>
        private static string savePath = "";

        /// <summary>
        /// Reads the stamps registered under "test" from the token through StampReader.GetStamps.
        /// Any exception, including a NullReferenceException when the result is null, is swallowed,
        /// so currentStamp keeps its previous value, which is null if this never succeeded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestReadStamp()
        {
            try
            {
                /*导入印章电子印章数据文件到服务器*/
                /*导入印章电子印章数据文件*/
                System.Collections.Generic.List<OBVAVANStamp> result = StampReader.GetStamps("test", true);
                // Only the first stamp is kept. It becomes the shared current stamp, and its image
                // is written to the temp folder.
                if (result.Count > 0)
                {
                    // An empty list skips this block, so currentStamp and UserInfo.CurrentStamp
                    // keep whatever they held before.
                    currentStamp = result[0];
                    // UserInfo.CurrentStamp is given the same stamp, so other code that reads it
                    // works with the one chosen here.
                    UserInfo.CurrentStamp = currentStamp;
                    // TempFolder is joined by plain concatenation, so it must already end with a
                    // path separator for the file to land inside that folder.
                    string path = AppPreferences.TempFolder + "TestSeal.png";
                    // Replaces any earlier TestSeal.png. A null ImageBinary makes WriteAllBytes
                    // throw, and the empty catch hides that.
                    System.IO.File.WriteAllBytes(path, currentStamp.ImageBinary);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Stores the argument with no checks; null and empty strings are kept as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetSavePath(string strPath)
        {
            savePath = strPath;
        }

        /// <summary>
        /// 签章
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestSignStamp()
        {
            // Signs page 1 at x 130, y 150 with the gold-seal type. Nothing here catches
            // exceptions, so a missing file or a signing error reaches the caller.
            string file = @"D:\tester\官网Pdf文件\一般签章.PDF";
            string pin = "11111111";
            int page = 1;
            float x = 130;
            float y = 150;
            PDFSigner.SignFileWithPosition(file, pin, page, x, y, (int)SignatureType.stGoldSeal);
        }

        /// <summary>
        /// Builds a StampPDU from currentStamp and publishes it through BookContainer.DocumentPDU.
        /// Calling it before TestReadStamp has set currentStamp raises a NullReferenceException in
        /// the first size calculation; the empty catch hides it, and DocumentPDU.StampPDU keeps its
        /// earlier value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void InitStampPDU()
        {
            try
            {
                float webViewWidth = 200;
                float webViewHeight = 200;
                // Converts the stamp size to PDF points at 72 per inch, treating Width and Height
                // as millimetres. For example, a 40 mm seal gives 40 * 72 / 25.4 ≈ 113.4 pt.
                float sealWidth = (float)(currentStamp.Width * 72.0f / 25.4);
                float sealHeight = (float)(currentStamp.Height * 72.0f / 25.4);
                // The 200 x 200 view size and the seal size in points are passed separately, so
                // the view box and the seal drawn inside it can differ in size.
                StampPDU stamp = new StampPDU(webViewWidth, webViewHeight, sealWidth, sealHeight);
                // TrustID and AtPage are fixed values. StampID and ImageBinary are taken from
                // currentStamp so the PDU always describes the stamp that was read.
                stamp.TrustID = "test";
                stamp.AtPage = 1;
                stamp.VersionType = "1.0";//接口里填写签章动作对应的 PDF 前端显示控件信息平台版本号
                stamp.StampID = currentStamp.ID;
                stamp.ImageBinary = currentStamp.ImageBinary;
                // Image is decoded from the same bytes as ImageBinary, so both fields describe one
                // picture. If decoding throws, the catch runs before the assignment below, so no
                // partly built PDU is published.
                stamp.Image = ImageUtil.byteArrayToImage(currentStamp.ImageBinary);
                BookContainer.DocumentPDU.StampPDU = stamp;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 添加二维码
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestAddQRCode()
        {
            string filePath = @"D:\tester\官网Pdf文件\一般签章.PDF";

            // String.Contains compares ordinally and case-sensitively, so the "Pdf文件" segment of
            // this path does not match "PDF文件" and the block is not entered.
            if (filePath.Contains("PDF文件"))
            { 
            }
        }

        /// <summary>
        /// 解除签章
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestAutoRemoveStamp()
        {
            // The target file is both read and written back, so the stamp removal changes the
            // original in place.
            string path = @"D:\tester\官网Pdf文件\套用模板文件_00108973.PDF";
            byte[] buff = null;
            // The certificate comes from the token, so a key must be present and readable before
            // this runs, or the call can fail before removal starts.
            X509Certificate2 cer = TokenReader.GetX509Certificate2();
            TrustWebPdfUtil.AutoRemoveStamp(path, "11111111", cer, ref buff);
            // Writes back over the source file. Throws if buff is still null after the call.
            File.WriteAllBytes(path, buff);
        }

        /// <summary>
        /// 签署文档
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestSignDoc()
        {
            // Reads a PDF, builds a JSON signing request with a display-field block, posts it with
            // a key, and parses the reply against a template. Every failure ends in the catch at
            // the bottom and is only logged.
            try
            {
                string file = @"C:\DOWNLOAD\2020-4-11(4)\跨境汇款委托书-加章.pdf";
                byte[] buffer = File.ReadAllBytes(file);
                string srcData = Convert.ToBase64String(buffer);

                string certsn = "189F3E8521FF68FD6AFDAF26CB0532";
                string postUrl = "http://esign.example:8016/esspservices/keywordsign";
                // sitecode is the current time turned into an integer by TimeUtil and then into
                // its decimal text.
                string sitecode = TimeUtil.ConvertDateTimeToInt(DateTime.Now).ToString();
                string filename = Path.GetFileName(file);
                string title = "借据";
                string source = "XXX";

                SignFieldInfo signInfo = new SignFieldInfo();
                // GetSignFieldInfo fills signInfo through ref and also returns its JSON. Only the
                // JSON string is used, so DisplayField carries a JSON document as a string value
                // nested inside the outer JSON.
                string strSignInfo = GetSignFieldInfo(ref signInfo);

                var docInfo = new { DocID = certsn, Title = title, AccessToken = "11111111", DisplayField = strSignInfo };
                // The same time value is sent as both UserToken and SignatureTime.
                var signData = new { CertSN = certsn, UserToken = sitecode, DocList = docInfo, Source = source, SignatureTime = sitecode };
                // The shape of the payload is set by these anonymous types: DocList holds a single
                // object, not an array, and DisplayField holds a string.
                string postData = JsonHelper.SerializeObject(signData);
                string key = "<API_KEY>";
                // The key travels as PostHttp's third argument. A network or server failure that
                // throws is caught below and logged under the failure text.
                string resultData = HttpClient.PostHttp(postUrl, postData, key);

                // A template object that gives the response type for DeserializeAnonymousType.
                var macInfo = new { savePath = "" };
                var defAnon = new
                {
                    Status = "",
                    Signature = "",
                    MacList = macInfo,
                    Message = "",
                    Success = false
                };

                var anonObj = JsonHelper.DeserializeAnonymousType(resultData, defAnon);
            }
            catch (Exception ex)
            {
                // Covers file reading, HTTP and parsing alike; nothing is rethrown.
                SystemLogger.Log("签名失败", ex);
            }
        }

        /// <summary>
        /// Builds a request signature: six parameters and the key are Base64-encoded and hashed
        /// with SHA-256, and StringUtil.ByteToStringUnicode turns the 32-byte hash into the
        /// returned string. Values are inserted as given, so string.Format turns null into empty
        /// text, and a value containing '&amp;' or '=' is not escaped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSignInfo2(string appId, string bussNo, string relBizNo, string text, string timestamp, string title)
        {
            SHA256Managed crypt = new SHA256Managed();
            // Parameters are joined in fixed alphabetical order as name=value pairs. The receiver
            // must rebuild the exact same string, so the order and names must not change.
            string temp = string.Format("appId={0}&bussNo={1}&relBizNo={2}&text={3}&timestamp={4}&title={5}",
                appId, bussNo, relBizNo, text, timestamp, title);
            string apikey = "<API_KEY>";
            // The key is appended right after the last pair with no separator, for example
            // "…&title=T" followed directly by the key text.
            temp += apikey;

            // The hash input is Base64 of the UTF-8 text with the key appended. Base64 output is
            // pure ASCII, so the Encoding.Default bytes below match the ASCII bytes on any ANSI
            // code page.
            byte[] aScii = Encoding.UTF8.GetBytes(temp);
            temp = Convert.ToBase64String(aScii);

            byte[] aFinal = Encoding.Default.GetBytes(temp);
            // SHA-256 always yields 32 bytes whatever the input length.
            byte[] crypto = crypt.ComputeHash(aFinal);
            string strReturn = StringUtil.ByteToStringUnicode(crypto);
            return strReturn;
        }

        /// <summary>
        /// Fills the caller's SignFieldInfo and returns its JSON. PageNum is 1, X and Y get 0.5 and
        /// 0.6, both paddings are 0, and the image comes from a fixed PNG path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetSignFieldInfo(ref SignFieldInfo signInfo)
        {
            string imageFile = @"C:\DataFile\office&WPS-pdf&WORD&excel\signer.png";
            // A missing image file throws here; this method has no catch, so the exception lands
            // in TestSignDoc's handler.
            byte[] imageBuff = File.ReadAllBytes(imageFile);
            string imgBase64 = Convert.ToBase64String(imageBuff);
            signInfo.PageNum = 1;
            signInfo.X = 0.5f;
            signInfo.Y = 0.6f;
            signInfo.xPadding = 0;
            signInfo.yPadding = 0;
            // Base64 adds about one third to the size: a 30,000-byte PNG becomes 40,000 characters
            // inside the JSON.
            signInfo.imgBase64 = imgBase64;

            string strSignInfo = JsonHelper.SerializeObject(signInfo);
            return strSignInfo;
        }

        /// <summary>
        /// Logs in with the PIN and returns the token certificate as Base64 text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCertData(string pin)
        {
            try
            {
                // A rejected PIN returns an empty string, the same value the catch returns, so a
                // caller sees one result for both cases.
                if (!TokenReader.LoginIn(pin))
                {
                    return "";
                }

                X509Certificate2 cert = TokenReader.GetX509Certificate2();
                // RawData holds the DER encoding, and Convert.ToBase64String inserts no line
                // breaks, so the result is a single Base64 line without PEM header or footer.
                string certData = Convert.ToBase64String(cert.RawData);

                return certData;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Signs page 1 of a source file into a separate destination, using a PNG file's bytes as
        /// the stamp image. The source file is left as it was because dest is a different path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TrustWebPdfUtil_SignTest()
        {
            try
            {
                string file = @"D:\tester\官网Pdf文件\PDF文件关联印章文件SS03-1.pdf";
                string dest = @"D:\tester\官网Pdf文件\1.pdf";
                string picFile = @"D:\tester\官网Pdf文件\白边章.png";

                List<SignInfo> listInfo = new List<SignInfo>();
                SignInfo info = new SignInfo();
                info.atPage = 1;
                // The first and third values differ by 114.3 and the second and fourth by 115.0,
                // so the box is close to square.
                info.pos = new rectF(2240.8f, 1322.2f, 2355.1f, 1207.2f);
                info.stampData = File.ReadAllBytes(picFile);

                listInfo.Add(info);
                // The rect values are given as passed. Here y1 is greater than y2, and
                // PdfPagesSigned receives them unchanged.
                TrustWebPdfUtil.PdfPagesSigned(file, "", "11111111", listInfo, dest,false,false,false, false);
            }
            catch(Exception ex)
            {
                // The message is kept in a local only; the exception never reaches the caller.
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Counts signature fields: the reader comes from PDFSigner.CreatePDFReader and the count
        /// is the number of names AcroFields reports as signatures. Success returns 0 or more.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetSignatureCountFromFile(string file)
        {
            PdfReader reader = null;

            try
            {
                SystemLogger.Log("Usb-key GetSignatureCountFromFile");
                // The reader is opened here and always closed in finally, even when counting
                // fails.
                reader = PDFSigner.CreatePDFReader(file, "", true);
                List<string> names = reader.AcroFields.GetSignatureNames().ToList();
                int nCount = names.Count;

                return nCount;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetSignatureCountFromFile failed", ex);
                // -1 marks a failure so it cannot be confused with a file that has 0 signatures.
                return -1;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
                reader = null;
                // Forces a collection after closing so the file handle held by the reader is
                // released promptly.
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Signs page 1 at (100, 100) with no keyword locator and stamp type 1, returning
        /// PDFSigner's boolean unchanged. Exceptions are not caught here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SignFileWithPosition_X_test()
        {
            string file = @"D:\tester\官网Pdf文件\分别签章.pdf";
            string pin = "11111111";
            int page = 1;
            float x = 100;
            float y = 100;
            // The enum is cast to int because SignFileWithPosition_X takes the locator type as a
            // plain integer.
            int pdfKeyWordType = (int)TextKeyWordLocatorType.tklNone;
            int stampType = 1;
            bool bRet = PDFSigner.SignFileWithPosition_X(file, pin, page, x, y, pdfKeyWordType, stampType);
            return bRet;
        }

        /// <summary>
        /// Opens the given file and runs StampReader.GetVerifySignObjectFromPDF on the reader.
        /// Exceptions are caught into a local message and do not reach the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetVerifyInfo_Test(string file)
        {
            try
            {
                PdfReader reader = PDFSigner.CreatePDFReader(file, "");
                StampReader.GetVerifySignObjectFromPDF(reader);
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Checks for the key, logs in, and signs at the first place the keyword search chooses,
        /// with 1 as the fourth argument to SingByKeyWord.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SignByKeyWord_Test()
        {
            try
            {
                string pin = "11111111";
                TokenReader.CheckOBVAVAN_Ukey();
                // Login must come before SingByKeyWord. Its boolean result is not consulted, so
                // signing is attempted whether or not the PIN was accepted.
                TokenReader.LoginIn("11111111");
                string file = @"D:\tester\官网Pdf文件\一般签章.pdf";
                string keyWord = "总部";
                KeyWordUtil.SingByKeyWord(file, pin, 1, keyWord);
            }
            catch(Exception ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Lists every stamp on the token as name and Base64 image pairs inside one string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetStampInfo_test()
        {
            try
            {
                // The key check comes before any Initialize attempt, so a missing key can fail
                // here before the retry logic runs.
                TokenReader.CheckOBVAVAN_Ukey();

                // If the first Initialize fails, the token is logged out and initialized once
                // more. The result of that retry is only logged, and stamp reading goes ahead
                // either way.
                if (!TokenReader.Initialize())
                {
                    TokenReader.LoginOut();
                    bool fRet = TokenReader.Initialize();
                    SystemLogger.Log("GetStampInfo_test " + fRet.ToString());
                }

                StringBuilder builder = new StringBuilder();
                // A null list makes Count throw; the catch then returns an empty string, and
                // finally still clears the cache.
                List<OBVAVANStamp> result = StampReader.GetStamps("test", true);
                int count = result.Count;

                // No stamps returns null, while an exception returns "". Callers can tell "none
                // found" from "failed" this way.
                if (count == 0)
                    return null;

                // Output format is "1、name||base64#;#2、name||base64". The index is 1-based, and
                // the separator is added only between entries, never after the last.
                for (int i=0;i<count;i++)
                {
                    OBVAVANStamp stamp = result[i];
                    builder.Append((i + 1).ToString() + "、");
                    builder.Append(stamp.Name);
                    builder.Append("||");

                    // The Base64 alphabet has no '|', '#' or ';', so splitting on "||" and "#;#"
                    // never cuts an image apart. Stamp names are inserted as they are, without
                    // escaping.
                    string base64 = Convert.ToBase64String(stamp.ImageBinary);
                    builder.Append(base64);

                    if (i < (count - 1))
                    {
                        builder.Append("#;#");
                    }
                }

                string import = builder.ToString();

                return import;
            }
            catch
            {          
                return "";
            }
            finally
            {
                // Runs on every path, including the early null return, so the reader's stamp cache
                // is cleared after each call.
                StampReader.Clear(false);
            }
        }

        /// <summary>
        /// Decodes one stamp data file with the decoder chosen by flag and writes the first stamp's
        /// image to disk.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReadMoreCA_GMStamp_test()
        {
            try
            {
                List<OBVAVANStamp> stampList = new List<OBVAVANStamp>();
                int flag = 4;
                List<string> dataList = new List<string>();
                byte[] buff = null;

                // flag is fixed at 4, so only the third branch runs as written. The value selects
                // which decoder parses the data file.
                if (flag== 2)
                {
                    buff = File.ReadAllBytes(@"D:\tester\印章数据\测试章3\NetCA金格印章.gsc");
                    string data = Convert.ToBase64String(buff);
                    dataList.Add(data);

                    NetCAStampDecoder decoder = new NetCAStampDecoder();
                    decoder.Read(dataList);

                    if (stampList != null)
                        stampList.Clear();

                    // The decoder's list replaces the cleared one, so only stamps from this file
                    // remain. Only the first one's image is written.
                    stampList = decoder.GetStampList();
                    if (stampList.Count>0)
                    {
                        OBVAVANStamp sealInfo = stampList[0];
                        File.WriteAllBytes(@"D:\tester\印章数据\测试章3\NetCA金格印章_电子印章数据.png", sealInfo.ImageBinary);
                    }
                }
                else if (flag == 3)
                {
                    buff = File.ReadAllBytes(@"D:\tester\印章数据\北京CA印章数据\金格印章数据.txt");
                    // This format is read as text in the system code page. The other two branches
                    // pass the raw file as Base64.
                    string data = Encoding.Default.GetString(buff);
                    dataList.Add(data);

                    BJCAStampDecoder decoder = new BJCAStampDecoder();
                    decoder.Read(dataList);

                    if (stampList != null)
                        stampList.Clear();

                    stampList = decoder.GetStampList();
                    if (stampList.Count > 0)
                    {
                        OBVAVANStamp sealInfo = stampList[0];
                        // ImageBinary is written as it comes under a .pdf name. No conversion
                        // happens, so the file holds whatever format the decoder produced.
                        File.WriteAllBytes(@"D:\tester\印章数据\北京CA印章数据\北京CA印章电子数据.pdf", sealInfo.ImageBinary);
                    }
                }
                else if (flag == 4)
                {
                    // As in the flag 2 branch, the raw file is Base64-encoded before it goes to
                    // the decoder.
                    buff = File.ReadAllBytes(@"C:\SealData\GLAAAQABMXA2GR.gsc");
                    string data = Convert.ToBase64String(buff);
                    dataList.Add(data);

                    SZCAStampDecoder decoder = new SZCAStampDecoder();
                    decoder.Read(dataList);
                    // This branch assigns the decoder's list directly, without clearing the old
                    // list first.
                    stampList = decoder.GetStampList();

                    if (stampList.Count > 0)
                    {
                        OBVAVANStamp sealInfo = stampList[0];
                        File.WriteAllBytes(@"D:\tester\印章数据\深圳cA印章数据\SZCA印章电子数据2.png", sealInfo.ImageBinary);
                    }
                }
            }
            catch(Exception ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Requests a login QR code and then asks for the login result straight away; the results
        /// of both calls are not kept.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestScanSignV2()
        {
            try
            {
                // The argument is a JSON object in a C# string with escaped quotes and is passed
                // through verbatim.
                TrustWebPdfUtil.GetLoginQRCode_V2("{\"ProductName\":\"TrustLineX4签核系统\"}");
                TrustWebPdfUtil.GetLoginResult_V2();
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Serializes every entry of VerifySigner.listVerify and logs them together.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestGetSignatureInfo()
        {
            StringBuilder builder = new StringBuilder();
            // Objects are appended with no separator, so two entries log as "{…}{…}" rather than a
            // JSON array. An empty list logs an empty string.
            for (int i = 0; i < VerifySigner.listVerify.Count; i++)
            {
                VerifySignObject obj = VerifySigner.listVerify[i];
                string strJson = JsonHelper.SerializeObject(obj);
                builder.Append(strJson);
            }

            SystemLogger.Log(builder.ToString());
        }

        /// <summary>
        /// Renders the first 14 pages of one PDF to image files in the current directory.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestGetPdfPage()
        {
            try
            {
                string fileName = @"C:\Users\tester\Desktop\印章签名(3)\印章签名PDF文件\其他\spooler.pdf";
                // Renders pages 0 to 13 at 96 DPI. A null image for a page is skipped instead of
                // saved.
                for (int i = 0; i < 14; i++)
                {
                    // The last argument 14 matches the loop bound. The cast throws if a non-null
                    // image is not a Bitmap, and the empty catch then stops all remaining pages.
                    Bitmap image = (Bitmap)PDFRenderer.GetImageFromPDF(fileName, i, 96, "", 14);
                    // Names run from "0.bmp" to "13.bmp". Image.Save(string) picks the encoder
                    // from the image itself, not from the ".bmp" extension.
                    string resultFile = i + ".bmp";
                    if (image != null)
                        image.Save(resultFile);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Parses an embedded certificate and checks a Base64 signature over a Base64 challenge
        /// with SM2CertUtil.VerifySm2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestSM2SignVal()
        {
            try
            {
                // The verbatim literal keeps its line breaks. Convert.FromBase64String ignores
                // whitespace, so the multi-line text decodes as one block.
                string certData = @"MIIHODCCBSCgAwIBAgIKIEMUYsKZ6fRQ6DANBgkqhkiG9w0BAQsFADAkMQswCQYD
VQQGEwJDTjEVMBMGA1UEChMMV29TaGkgR3JvdXAgQ0EwHhcNMTgwMzEzMTAzNDM2
WhcNMTkwMzEzMTAzNDM2WjBwMQswCQYDVQQGEwJDTjENMAsGA1UECAwE57K+55S4
MQ0wCwYDVQQHDAQ5NTI3MR8wHQYDVQQKDBbmt7HlnLPlr4zmiofkv6Hmga/mioAw
DwYDVQQLDAjpooblr7zopb8xEzARBgNVBAMMCumDkeaVj+WNlzCBmzAQBgcqhkjO
PQIBBgUrgQQAIwOBhgAEAYZ4W8DFVzpLXWT7Fn04j1tZvWRUJSjW4sVWqm1+RAqf
zRIMWUA5ewB/po/+6q5nI4nreBg2VpIPoF+aoT7i0mrwALqtv3Ehqf2A79aAfrdC
WFP/i66HPrwyItpx0kq/85Q+8ivLU9W4udpSTBdAllr8U/IZo+qu2nUyw3mm3senE6OCA
p8wggKbMA4GA1UdDwEB/wQEAwIGwDAdBgNVHSUEFjAUBggrBgEFBQcDAgYIKwYBBQUH
AwQwEwYDVR0gBAwwCjAIBgYqgRwB8UcCMAwGA1UdEwEB/wQCMAAwKQYDVR0RBCIwIIEe
cGFuemhob25nQGhlcm8tc21hcnRjYXJkLmNvbS5jbjAfBgNVHSMEGDAWgBQ5GYt1wN2P
LQDUbUXIzsbPtdAxITAdBgNVHQ4EFgQUDtf32Ewv0566vLgOj7kBzVAev3EwgfYGCisG
AQQBgjcRAgSB5zCB5AIJAOcPtoN+EBWSBgsqgRyG7zqCDIEBMgwn5YyX5Lqs5b+D54G1
6L2v5Lu25pyJ6ZmQ5YWs5Y+46YOR5pWP5Y2vDCfmt7HlnLPlrozmiofmioDmnK/kv6Hl
oLHlronlhajnu4/nkIbpg6gMJ+a3seWcs+Wuj+aKguaKgOacr+S/oeaBr+WuieWFqOe7
j+eQhumDqAynEzU1MTAwMDEwMDE5NDE4NTUfU2lnbkNlcnRpZmljYXRlQXV0aG9yaXR5
aHR0cDovL3NtaS5oZXJvLXNtYXJ0Y2FyZC5jb20uY24vaGVyby1yb290LWNhL2Rv
d25sb2FkL2dyb3VwY2EvY3R5X2NybC9DRFBfTVVMVElfU0lHTjFfMDAxMDEva2xEYWpW
eEhCZ2NBZ2dXeWdyZ2lXYmhEWlBzPS5jcmwwCgYIKoEcge8KgXsBNQQnMCUMCeeBk+iQ
ljIwMgwX56CW56m25awe76yM6K+B5LmmLTAxLTAwMDEwDQYJKoZIhvcNAQELBQADggEB
AEDB45DYslegYfMUJUlq/EFuvbL5cA7QLU8lnQxl0PhR/873MVj/+jafCCdOsD8/q4X2
AwbQkTWoWkFeE0RJUdd//9lBm3pmFK1pMYBEORGQ3YqMasKi9sqj4gQjXuWqSahIlNbD
e7RBDFNMIT9Nsoy3+VfR+O7shBAVbxu1cnVwoTlnpgDmEwq8CgBTuBwwov0sPrd1qN6A
5W/f2j7Y24QxQq0/yZZ7YbcYRMShqHY4IQTKEJoPdxcihdbMNnmX4viA1T8DJ6rhWXYr
dz7RqtshvY1vWrKSQvluEa39IVaZ2aBd0esDiWN5Wbp+ww0RQwUa9Ci36++8HYOwoijT
dfs=";
                byte[] certBuff = Convert.FromBase64String(certData);
                // The certificate is loaded into .NET first; its RawData then goes to the
                // BouncyCastle parser, so both objects hold the same DER bytes.
                X509Certificate2 cert = new X509Certificate2(certBuff);
                string challenge = @"lhDSQMclb1F1OWq/c2KLl2RBoF831u09N3iMeSMH/98ULijA97Q+OeESh4PRO5Fi8/MgOr4zasU45/t2mpssr1oe0LJwI3TK1Pxi2OFYK5x78x0Pr8bVvgOA0qs8cTkWVFSlnuvqGV5RnjSCWo8kHBfOJjQ8lpAEnci8l6GaC7X=";
                string signature = @"AAADlDCCApICpGhiUF+CTWJ6Y5HIthvt2WLZyisYm+NYm7uyKcyiHrbQ3HBp39B9OvqWRSF79QsyVwAAAAACtzCCArMwggI2oAMCAQICCTHN5yKD7LFHuTAIBgYqgRzPVQGDdTAsMSowKAYDVQQDDCHmo4DnsL7mnLrmnoTlubPlj7AtUm9vdC1DQS0xLUZMWDAeFw0xOTA5MjAwOTE4MDBaFw0yMjAxMDExNTE5NTlaMIGAMTUwMwYDVQQDDCzpm4bnsr7mo4DnsL7mnLrmnoQtMDEwMi3lhbTml7rlso0t6Zmi5qOA5bqtMQowCAYDVQQUDAEwMRAwDgYDVQQqDAfkuK3lrpkxGjAYBgNVBAQMEee+iumZteWyuOWIm+WhkemVhzEPMA0GA1UECwwGWGluZ0hhMFkwEwYHKoZIzj0CAQYIKoEcz1UBgi0DQgAEvObab71LMU0ghRe4cMZhlrwRz0lqtWmY+xMgdoL/vE0brAgQ2YsLWNSV6jF3FsFe3zd2xVLdRbiApnId0PpMF6OBvTCBujAfBgNVHSMEGDAWgBQJwQuglcGAWRZYMVzKlzmuDyPrxTBdBglghkgBhvhCAQ0ET0JKU1lTLTEyMzE1V0Tlt6XllYbkv6Hmga/mioDmnK/mnInpmZDlhazlj7jph43luobnpL7kvJrovpPlhaXns7vnu5/lkI7lj7AwKwYJYIZIAYb4QgEEBB5pc2UtY3BzLXJzYS1zaGEyNTYtw7Fyc2EtMjA0OC0wIQYJYIZIAYb4QgEDBBQyMzEzMjQxOTk1MDUyMzM4MDY2OTAIBgYqgRzPVQGDdQNHADBEAiANgTwbv2If6ZIbs37XHVAl+nu9hKsBL2kc1MV77tqKewIgej9TRJdTUfKv7/nei5fpYzapWfuKsi+ZlSIEcVlvH50wggEYAoIBAQCROkut6e9k8aKsWhwJL0ctSODIIWzT4v8jBjj0CfycD6EcgvKwBib28xdHmyLFwXylHvlE9+LUMfh+KyJ7V45r5ggx+GddYbmy1hgAOvZoQCBcYH91J+MXYwROYMcSH5S8+xBpL2HlGz5qVWhGwSqtxPwEM+1yR42kJChXitqFX4ZHj6ewgZnc1NYWRUb6yxng+JBAeE64VfydDxwsM3dq3STXa4hLuePHsQPIxBsbA6yKVhCvw4DSpISrI0CJv+okO8aS5jBIDL9rbzaWRac/+Ga5HZF7qAdfBPf6zguLiiBF0Q69Yqq+zgUxPkk7242QWB/+kgMZkhHKkSV8JqThAiEAjIgXwY3mfde/BajFnthq7eBpeREntg6+TBPURpqxQHoTMBAGCSqBHM9VAYItAwUAMaEDAgEABKKBjTCBijAfBgNVHSMEGDAWgBTeHcN8W/zJAOiUhI6ce4zW00k5CzBdBglghkgBhvhCAQ0ET0JKU1lTLTEzMTU0V0Tlt6XllYbkv6Hmga/mioDmnK/mnInpmZDlhazlj7jph43luobnpL7kvJrovpPlhaXns7vnu5/lkI7lj7AwIAYJKoEcz1UBg3YFAQALFuWNjueZiy3np77kuaYvRVCN4s6jP0IoSbK/8ntNqkXM/aq2LIdpFSgsqJu1Kvs4EY3pVGOjH9LbSdJBpof1PtuKDyvFzoJYuh8j6qkh5GzkZdC+XZVfFBDtoxyhpo90Ao28KMjH5Jh2tXeSvY57uVhRh46mMYAyGCnw177OSUUTULvsFcNncaMZMfzF/qI7TwsUt3KCv5uHa5Weq9W+tSe03Ed0Cio2fE0Q2Oo6pyxXO4+YBBC84bzODv3r42GRVJAbIucVQHJuMexXwvBf+elRBpFw07j4F+zpzNxZT4Ltua+0DCwPd8y+w+ypjeaqY1ELZdauGAyhG2X3LjCCAzwwggMgoAMCAQICETE1MVc5WkRl5t6l5Zw/UkpGzYIwDAYIKoEcz1UBg3UFADAqMSgwJgYDVQQDDB/kuK3lpK7kv6Hmga/nrqHnkIbkuK3lv4PlrZDop4EwHhcNMTkwOTI1MDkyMzU0WhcNMjkwOTI1MDkzMzU0WjAqMSgwJgYDVQQDDB/kuK3lpK7kv6Hmga/nrqHnkIbkuK3lv4PlrZDop4EwWTATBgcqhkjOPQIBBggqgRzPVQGCLQNCAATC7RRIyZA4Yq1wCYFsbBoUTlDfsU6y2sNvn9mvI3XIsRYvKphixVZSeQkSU4TCScWFaFE8jZi1GIIwmVq6bHwmo4IBUTCCAU0wDgYDVR0PAQH/BAQDAgEGMB0GA1UdJQQWMBQGCCsGAQUFBwMCBggrBgEFBQcDBDAMBgNVHRMBAf8EAjAAMDMGA1UdIAEB/wQpMCcwCAYGKoEcAfFHAjAIBgYqgRwB8UcCPzALBglghkgBhvhDAQ4wHwYDVR0jBBgwFoAUCcELoJXBgFkWWDFcypc5rg8j68UwFwYIKoEchu86AQQEC1RydXN0IENPUkUwRwYDVR0fBEAwPjA8oDqgOIY2aHR0cDovL3NtaS5oZXJvLXNtYXJ0Y2FyZC5jb20uY24vcm9vdGNhL2RvYy9yb290LmNybDBXBgNVHQEB/wRNMEuASV89bbMLchfRS+LQT2qIN0f1CpIewovPNzSRs5Er76MLoX7nm4v3bqPFOTmietbJzxXKquEu0VFW9B6TddPHc2brRM3KbrMO/ELCDzAGAiBFMAwGCCqBHM9VAYpkBQADSQAwRgIhAK57C04KV5fqXuM58OSWS3kJRhsFXt7G+ljSBS0et1tIAiEAhc2UXhCd+kmTNqCRrBRJUjMpGe14vne5yEXfvCkMnLswggFMBgkqhkiG9w0BBwGgggE9BIIBOTCCATUEHwAAA5QkBEUgl5SN5rrWTCMfht7X3rhmItm7EkSesNUaZEmIK5wJOuApule1rGDtPagYdfflYDB0ucAJXw0edYABqG8tj+R9O5AKOwSmlAYZ6l0FkXUEsm4QacYjWp9RSPJNTr7BcYV+TkVF9AaWmbd1cnsADAQj5aN7FABa+BGagUCD/yJnCzOVcuCc0GnGBiIDCWy1IDqG1T7K1ZZ9EAi/rwA/3/D9TJImVCV8uAV7rKK/BOumMcdvGMCDs9Ojw3eLWLdmYKOCgrgfrrBS4f7VMabW0O1XcvGR6OYAAMlR9mO55TKzmS2tCBllIXUy66vV6cdxv20pkj3ip5qs2W4p0/P5IS7X2BYXPrs2mHHYyk2SpYt217laARhOVlRvPb5Gj8+sNwiJ0DzmGBHCm+9P4l1LiwlvQ27qioSJaJkQNkugCg==";

                //验签
                X509CertificateParser parserver = new X509CertificateParser();
                Org.BouncyCastle.X509.X509Certificate bcCert = parserver.ReadCertificate(cert.RawData);
                // Arguments are the BouncyCastle certificate, then the signature bytes, then the
                // challenge bytes. The boolean is kept only in flag.
                bool flag = SM2CertUtil.VerifySm2(bcCert, Convert.FromBase64String(signature), Convert.FromBase64String(challenge));
            }
            catch (Exception ex)
            {
                // Parsing and verification errors are logged with an empty message text.
                SystemLogger.Log("", ex);
            }
        }

        /// <summary>
        /// Downloads a file over HTTP and writes it to disk. There is no catch, so a download error
        /// or a null buffer passed to WriteAllBytes reaches the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DownLoad_Test()
        {
            string url = @"https://download.example/Download?groupGuid=00000000000000000000000000000000&moduleName=null";
            byte [] buff = iTextSharpUtil.DownLoadHttpFile(url);
            // "D:ov.pdf" has no backslash after the drive letter, so Windows resolves it against
            // the current directory of drive D.
            File.WriteAllBytes(@"D:ov.pdf", buff);
        }

        /// <summary>
        /// Returns ComputerInfoUtil's string unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetComputerInfo_test()
        {
            string info = ComputerInfoUtil.GetComputerInfo();
            return info;
        }

        /// <summary>
        /// Builds the JSON reply shape for an upload event: Success, ErrMsg and Result at the top
        /// and a nested Data object with FullPath, all filled with fixed values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string UploadFileEvent_test()
        {
            var opInfo = new { FullPath = "11111111" };
            var jsonResult = new { Success = true, ErrMsg = "aaaaaa", Result = true, Data = opInfo };
            string json = JsonHelper.SerializeObject(jsonResult);
            return json;
        }

        /// <summary>
        /// Writes a copy of file to dest with the given text as a watermark. Source and destination
        /// differ, so the original is untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WaterMask_Test()
        {
            string file = @"C:\Users\tester\Desktop\新建文夹\白边章.pdf";
            string dest = @"C:\Users\tester\Desktop\新建文夹\blackcopy.pdf";
            iTextSharpUtil.AddWaterMask(file, dest, @"轻尘");
        }

        /// <summary>
        /// Checks whether file already carries the given watermark text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WaterMask_Test2()
        {
            string file = @"D:\CR_BJCA\客户项目\2014-05\20140515\拍卖文件\测试\相同印章\叠加的pdf文件-盖章页面是相同的印章\一般签章.pdf";
            // The variable named dest holds the watermark text, not a path.
            string dest = @"轻尘";
            bool bResult=iTextSharpUtil.HasWaterMask(file, dest);
        }

        /// <summary>
        /// Creates a text stamp through StampReader and returns only its ID. AddStampByLocation
        /// takes such an ID and resolves it with GetExternStamp. A null stamp makes the ID access
        /// throw to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CreateStamp(string text)
        {
            var stamp = StampReader.GetStampByText(text,"");
            return stamp.ID;
        }

        /// <summary>
        /// Resolves stampID to a stamp and signs filePath at the given page and position. The
        /// signer's boolean is returned unchanged, and exceptions are not caught.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool AddStampByLocation(string filePath, string pin, 
            int page, int posX, int posY, string stampID,int stampType)
        {
            var stamp = StampReader.GetExternStamp(stampID);
            bool fRet = PDFSigner.SignFileWithPosition_X(filePath
                , pin, page, posX, posY, stamp, stampType);
            return fRet;
        }

        /// <summary>
        /// Signs a file at a keyword with a chosen stamp and returns the signer's integer result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int Ep_SignByKeyWord(string file, string pin, string stampID, string keyword)
        {
            try
            {
                // The key check is inside the try, so if it throws, the method also returns -9.
                TokenReader.CheckOBVAVAN_Ukey();
                SystemLogger.Log("UsbKey - SingByKeyWord - 1 -");
                // Returns the signer's result, or -9 if an exception occurs, so callers can tell
                // it apart from the signer's own codes.
                int nRet = KeyWordUtil.SingByKeyWord(file, pin, stampID, keyword, 0);
                SystemLogger.Log("UsbKey - SingByKeyWord - 2 -");
                return nRet;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("UsbKey - SingByKeyWord - error", ex);        
                return -9;
            }
        }

        /// <summary>
        /// Reads a file as a CRL with BouncyCastle and takes its issuer name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestX509Crl()
        {
            try
            {
                string file = @"F:\CR_MAIL\NETCA\证书信任链HTML版.html";
                byte [] buff = File.ReadAllBytes(file);
                X509CrlParser parser = new X509CrlParser();
                // Content that is not a CRL fails either here or when IssuerDN is read below; in
                // both cases the exception is logged.
                X509Crl crl = parser.ReadCrl(buff);
                string strName = crl.IssuerDN.ToString();
                if (strName != "")
                { 
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("", ex);
            }
        }

        /// <summary>
        /// Reads cookie text from a file, lets DownLoadFile.GetCookies build a cookie string from
        /// it, logs only its length, then downloads with both the raw text and that result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestCookie()
        {
            // Inside a verbatim string the doubled backslash stays doubled; Windows path handling
            // treats the repeated separator as one.
            string fileName = @"D:\\cookies.txt";
            string cookieTemp = File.ReadAllText(fileName, Encoding.UTF8);
            string result = DownLoadFile.GetCookies(cookieTemp);
            SystemLogger.Log("COOKIE RESULT\r\n");
            // Only the length is logged, never the cookie itself. The "?? \"\"" turns a null
            // result into a length of 0.
            SystemLogger.Log("cookie length: " + (result ?? "").Length);
            SystemLogger.Log("COOKIE RESULT\r\n");

            string url = @"https://docs.example:8443/manage/docwso/DocWsoDown.asp?key0=358834&key1=00000000-0000-0000-0000-000000000000";
            // Both the raw file text and the processed result are passed, so HttpDownloadFile
            // receives the cookies in both forms.
            DownLoadFile.HttpDownloadFile(url, cookieTemp, result);
        }

        /// <summary>
        /// Signs pages 2 and 3 of one file with the same PNG, in the same box on each page.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestLocationStamp()
        {
            try
            {
                string srcFile = @"D:\tester\PDF文件\C30-07-BLC20160428009合同20190617(1).pdf";
                string picFile = @"D:\tester\官网Pdf文件\白边章.png";
                byte[] pngBuff = File.ReadAllBytes(picFile);
                
                List<SignInfo> listSignInfo = new List<SignInfo>();
                // The two SignInfo entries share one image buffer and differ only in page.
                SignInfo info = new SignInfo();
                info.atPage = 2;
                info.pos = new rectF(100f, 100f, 200f, 200f);
                info.stampData = pngBuff;

                SignInfo info2 = new SignInfo();
                info2.atPage = 3;
                info2.pos = new rectF(100f, 100f, 200f, 200f);
                info2.stampData = pngBuff;

                listSignInfo.Add(info);
                listSignInfo.Add(info2);

                // The key check runs after the list is built but before signing.
                TokenReader.CheckOBVAVAN_Ukey();
                // The source path is passed as the destination too, so the file is signed in
                // place.
                TrustWebPdfUtil.PdfPagesSigned(srcFile, "", "11111111", listSignInfo, srcFile,false,false,false, false);
            }
            catch(Exception ex)
            { 
            }
        }

        /// <summary>
        /// Sets the token certificate as the user certificate and then asks StampReader for a text
        /// stamp. The order means the stamp call runs with a user certificate already set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestExternStamp()
        {
            TokenReader.CheckOBVAVAN_Ukey();
            UserInfo.SetUserCert(TokenReader.GetX509Certificate2());
            StampReader.GetStampByText("轻尘", "");
        }

        /// <summary>
        /// Sorts four integers in place.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestDict()
        {
            List<int> listInt = new List<int>();
            listInt.Add(9);
            listInt.Add(6);
            listInt.Add(3);
            listInt.Add(1);

            // After Sort the list reads 1, 3, 6, 9, and n is 4.
            listInt.Sort();
            int n = listInt.Count;
        }

        /// <summary>
        /// Looks up seal information for a cloud key and then signs a 32-byte buffer, the size of a
        /// SHA-256 digest, with the authId from that lookup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestCloudSign()
        {
            try
            {
                string szSn = "Cloud:<CLOUD_KEY_ID>";
                string szPwd = "<CLOUD_KEY_PASSWORD>";
                string sealId = "test";
                // CloudKeySignData needs the authId this call returns, so the two calls cannot
                // swap places.
                ScanSigner.getkeySealResult GetSealResult = ScanSigner.GetKeySealInfo(szSn, szPwd, sealId);
                string szAuthId = GetSealResult.authId;
                byte[] hashData = new byte[32];
                string szResult = ScanSigner.CloudKeySignData(hashData, szAuthId, szSn);

                if (szResult == "")
                {
                }
            }
            catch
            {                
            }
        }        

        /// <summary>
        /// Serializes an object that mixes plain settings with a list of default QRCodeInfo
        /// entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestJson()
        {
            List<QRCodeInfo> lisInfo = new List<QRCodeInfo>();

            // i runs from 1 to 4, so the list gets four entries.
            for (int i = 1; i < 5; i++)
            {
                QRCodeInfo info = new QRCodeInfo();
                lisInfo.Add(info);
            }

            var tempObj = new { SignatureInfoPos = 0, Restrict = "", host = @"http://docs.example:9836/DocumentTest",
                signpage = "", preDate = false, ListZBLY = lisInfo };
            string json = JsonHelper.SerializeObject(tempObj);

            if (json != "")
            { 
            }
        }

        /// <summary>
        /// Extracts signature data from a source PDF, merges it into the bytes of dest, and
        /// overwrites dest only when the merge reports success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestMergeSign()
        {
            try
            {
                string source = @"D:\tester\官网Pdf文件\PDF文件关联印章文件SS03-1.PDF";
                string dest = @"D:\tester\官网Pdf文件\1.pdf";
                byte[] buff = File.ReadAllBytes(source);
                MergeSignUtil msUtil = new MergeSignUtil();

                string signData = msUtil.GetSignDataFromPdf(buff);
                byte[] srcBuff = File.ReadAllBytes(dest);
                byte[] resultBuff = null;
                // resultBuff starts null and is filled through ref. It is written only when fRet
                // is true, so a failed merge leaves dest unchanged.
                bool fRet = msUtil.MergeSignatrue_Ep(signData, srcBuff, "",ref resultBuff);
                
                if (fRet)
                { 
                    File.WriteAllBytes(dest, resultBuff);
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Takes the last signature whose name starts with "obvavan", extracts the revision it
        /// covers, and writes that revision to a separate file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestRemoveSignature()
        {
            string file = @"C:\SignatureInfosPatch\客户-贷后管理资料0604(7)(1).pdf";
            // Opened with a plain iTextSharp PdfReader, not through PDFSigner.CreatePDFReader.
            PdfReader reader = new PdfReader(file);

            string sigName = "";
            List<string> listName = reader.AcroFields.GetSignatureNames().ToList();
            // If several signature names start with "obvavan", the last one in the list wins. If none
            // match, sigName stays "".
            foreach (string name in listName)
            {
                if (name.StartsWith("obvavan"))
                {
                    sigName = name;
                }
            }

            using (MemoryStream os = new MemoryStream())
            {
                using (PdfStamper stamper = new PdfStamper(reader, os))
                {
                    AcroFields form = stamper.AcroFields;

                    // The bytes written out come from the extracted revision stream, not from the
                    // stamper's output stream os.
                    using (Stream os2 = form.ExtractRevision(sigName))
                    {
                        // ExtractRevision gives the document as it stood when sigName was signed,
                        // so baData holds that earlier revision, sized from the stream's length.
                        byte[] baData = new byte[os2.Length];
                        os2.Read(baData, 0, baData.Length);
                        form.RemoveField(sigName);

                        // The stamper and reader are closed before writing the file. The using
                        // block then disposes the stamper a second time.
                        stamper.Close();
                        reader.Close();
                        File.WriteAllBytes(@"D:\tester\官网Pdf文件\remove.pdf", baData);
                    }
                }
            }
        }

        /// <summary>
        /// Clears the value of each signature field while the fields stay in the form, and writes
        /// the result to a different file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestClearPdfSign()
        {
            string file = @"D:\tester\官网Pdf文件\钢铁侠.pdf";
            PdfReader reader = new PdfReader(file);
            MemoryStream os = new MemoryStream();
            // The stamper writes into memory; nothing reaches disk until File.WriteAllBytes below.
            PdfStamper stamper = new PdfStamper(reader, os);

            try
            {
                AcroFields form = stamper.AcroFields;
                List<string> listNames = form.GetSignatureNames().ToList();

                foreach (string name in listNames)
                {
                    form.ClearSignatureField(name);
                }

                // The stamper must be closed before os.ToArray(), or the output PDF would be
                // incomplete.
                stamper.Close();
                // Set to null so the finally block does not close it a second time.
                stamper = null;
                byte[] buffData = os.ToArray();

                // The output path differs from the input path, so the source PDF is not
                // overwritten.
                File.WriteAllBytes(@"D:\tester\官网Pdf文件\一般签章.PDF", buffData);
                reader.Close();
                // Set to null for the same reason, so finally only closes the reader when an
                // exception skipped this point.
                reader = null;

            }
            catch
            {
            }
            finally
            {
                if(stamper !=null)
                    stamper.Close();

                if(reader !=null)
                    reader.Close();
            }
        }

        /// <summary>
        /// Signs each blank signature field of one file in turn, writing into the same file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestSignFileByFieldName()
        {
            string file = @"D:\tester\官网Pdf文件\钢铁侠.pdf";
            // This reader is only used to list blank signature field names.
            PdfReader reader = PDFSigner.CreatePDFReader(file, "");
            // Blank field names are gathered first and the reader is closed. Each
            // SignFileWithFieldName call below then opens the file itself.
            List<string> listNames = reader.AcroFields.GetBlankSignatureNames().ToList();
            reader.Close();

            foreach (string name in listNames)
            {
                // Each call signs one field in place. The next iteration then signs the file that
                // already holds the previous signature.
                bool bRet = PDFSigner.SignFileWithFieldName(file, "11111111", name, (int)SignatureType.stGoldSeal);
            }
        }

        /// <summary>
        /// Loads an image, turns one colour transparent and saves the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestMakeTransparent()
        {
            string resPng = @"D:\CR_MAIL\客户\资料\财政厅CA\0102-中小企业发展担保机构重新评级-20190214\testfile\未标题-1白底.png";
            // Bitmap(string) reads the file from the path; a missing file throws, and nothing here
            // catches it.
            Bitmap bimp = new Bitmap(resPng);
            // Only exact red pixels become transparent, and near-red shades stay opaque.
            bimp.MakeTransparent(System.Drawing.Color.Red);
            bimp.Save(@"D:\test.bmp");
        }

        /// <summary>
        /// For each of eight font sizes, lays the text out within width 500 and renders it as a red
        /// text stamp.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestTextTypesetting()
        {
            string text = "Hello World Welcome you!";
            int width = 500;
            int index = 0;
            float[] attr = new float[] { 5.25f, 10.50f, 20.0f, 30.0f, 40.0f, 50.0f, 60.0f, 72.0f };
            for (int i = 0; i < attr.Length; i++)
            {
                float fontSize = attr[i];
                // TextTypesetting returns the laid-out string, and that string, not the original
                // text, is what gets rendered.
                string img = StampReader.TextTypesetting(text, fontSize, width, index);
                // fontSize.ToString() follows the current culture, so 5.25 becomes "5,25" where
                // the decimal separator is a comma.
                var stamp = StampReader.GetStampByText(img, fontSize.ToString(), "#FF0000", "", "");

                // The loop index names each file, so text0.png holds size 5.25 and text7.png holds
                // size 72.
                string strFile = @"D:\tester\印章数据\印章结果\text" + i + ".png";
                File.WriteAllBytes(strFile, stamp.ImageBinary);

                if (img != "")
                {
                }
            }

            if (attr.Length > 0)
            {
            }
        }

        /// <summary>
        /// Same merge as TestMergeSign, without a try/catch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TextMerge()
        {
            string file = @"D:\tester\官网Pdf文件\SS03.PDF";
            string dest = @"D:\tester\官网Pdf文件\1.pdf";
            byte[] buff = File.ReadAllBytes(file);
            MergeSignUtil msUtil = new MergeSignUtil();

            string signData = msUtil.GetSignDataFromPdf(buff);
            byte[] srcBuff = File.ReadAllBytes(dest);
            byte[] resultBuff = null;
            bool fRet = msUtil.MergeSignatrue_Ep(signData, srcBuff, "", ref resultBuff);
            // Here the write depends on resultBuff being non-null, not on fRet, so a merge that
            // fills the buffer but returns false still overwrites dest.
            if (resultBuff!=null)
            { 
                File.WriteAllBytes(dest, resultBuff);
            }
        }

        /// <summary>
        /// Opens a PDF in the viewer singleton, waits for its worker, closes the file, and opens it
        /// again, which exercises the close-then-reopen path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void testPdf()
        {
            try
            {
                string srcFileName = @"D:\tester\客户项目\测试-5月14号起诉书\拍卖文件\sample.pdf";
                PdfViewControl.Instance.DirectOpenPDFFile(srcFileName);
                // The wait sits between opening and closing, so CloseFile follows the worker's
                // run, with 1000 as the limit passed in.
                PdfViewControl.Instance.WaitForWorkerFinish(1000);
                PdfViewControl.Instance.CloseFile();
                PdfViewControl.Instance.DirectOpenPDFFile(srcFileName);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("testPdf", ex);
            }
        }

        /// <summary>
        /// Builds three watermark previews of one file in black with value 40, one for each
        /// direction string: 横向, 斜向 and 纵向.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestWaterMarkPreview()
        {
            string srcFile = @"D:\tester\PDF文件\任务书.pdf";
            // The output is a folder path ending in a backslash, not a file name.
            string objFile = @"D:\tester\PDF文件\";
            int savewater = 40;

            TrustWebPdfUtil.CreateWaterMaskPreview(srcFile, "", objFile, Color.Black, savewater, "横向");
            TrustWebPdfUtil.CreateWaterMaskPreview(srcFile, "", objFile, Color.Black, savewater, "斜向");
            TrustWebPdfUtil.CreateWaterMaskPreview(srcFile, "", objFile, Color.Black, savewater, "纵向");
        }

        /// <summary>
        /// Adds the 斜向 watermark with value 20 and transparency 0.5 to the listed pages.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestAddWaterMark()
        {
            string srcFile = @"D:\tester\PDF文件\任务书.pdf";
            string objFile = @"D:\tester\PDF文件\";
            int savewater = 20;
            // Only pages named in this list are passed, here 1, 2 and 3.
            List<int> pageIdx = new List<int>();
            pageIdx.Add(1);
            pageIdx.Add(2);
            pageIdx.Add(3);
            float fTransparency = 0.5f;
            int nRet = TrustWebPdfUtil.AddWaterMark(srcFile, "", objFile, savewater, "斜向",
                fTransparency, Color.Black, pageIdx);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestQrCode()
        {
            string srcFile = @"D:\tester\官网Pdf文件\PDF文件关联印章文件SS03-1.PDF";
            string destFile = @"D:\temp\k1.png";
            // rotation and scale go to CreateQRCodePreview as given. srcFile is only used later,
            // by AddQRCode.
            int rotation = 2;
            float scale = 2f;
            // A null or empty preview path skips everything else, including the login.
            string preview=TrustWebPdfUtil.CreateQRCodePreview(destFile, rotation, scale);
            if (!String.IsNullOrEmpty(preview))
            {
                // Image.FromFile keeps the preview file locked until the Dispose call at the end.
                System.Drawing.Image image = System.Drawing.Image.FromFile(preview);

                List<QRCodeInfo> listInfo = new List<QRCodeInfo>();
                // Runs once with PageIdx 1. Coordinates are given as left and right corners in
                // page units.
                for (int i = 1; i < 2; i++)
                {
                    QRCodeInfo info = new QRCodeInfo();
                    info.PageIdx = i;
                    info.LX = 73.5464630f;
                    info.LY = 149.2920146f;
                    info.RX = 140.164684f;
                    info.RY = 215.940237f;
                    listInfo.Add(info);
                }

                bool flag = true;
                if (flag)
                {
                    // The token is logged in before AddQRCode whenever signing is requested, since
                    // flag is true.
                    TokenReader.LoginIn("11111111");
                }

                int result1=TrustWebPdfUtil.AddQRCode(srcFile, preview, flag, listInfo, "11111111");
                // The preview image is disposed only after AddQRCode has used the preview file.
                image.Dispose();
            }
        }

        /// <summary>
        /// Lists the attachments of a PDF, wraps the names in a JSON object, then extracts one
        /// attachment to a .doc path and wraps that result the same way. The empty catch means
        /// every path ends at the final return.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string TestAttachment()
        {
            try
            {
                string srcFile = @"F:\\111.pdf";

                // The empty second argument goes to GetAttachments as it is.
                List<string> listNames = TrustWebPdfUtil.GetAttachments(srcFile, "");
                var tempObj = new { AttachNumber = 0, Notes="", attachmentInfo=listNames};
                string info = JsonHelper.SerializeObject(tempObj);

                if (info == "")
                {
                } 

                string objFile = @"d:\2181007000396027826副本.doc";
                // OpenAttachment gets the PDF path and the target file path; its result string
                // becomes attachmentInfo below.
                string strResult = TrustWebPdfUtil.OpenAttachment(srcFile, objFile);

                var tempObj2 = new { AttachNumber = 0, Notes = "", attachmentInfo = strResult };
                string info2 = JsonHelper.SerializeObject(tempObj2);

                if (info2 == "")
                {
                } 
            }
            catch
            { 
            }

            // Returns an empty string on success and on failure alike.
            return "";
        }

        /// <summary>
        /// Decodes two stamp data files with one decoder and writes the first two images out.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestNetCAStamp()
        {
            try
            {
                byte[] buff1 = File.ReadAllBytes(@"D:\tester\印章数据\测试章3\NetCA印章数据.gsc");
                byte[] buff2 = File.ReadAllBytes(@"D:\tester\印章数据\测试章3\NetCA印章数据2.gsc");

                // Read here takes raw bytes, while ReadMoreCA_GMStamp_test passes a list of Base64
                // strings to the same decoder type.
                NetCAStampDecoder netca = new NetCAStampDecoder();
                // One decoder reads both files, and GetStampList is expected to return their
                // stamps in read order.
                netca.Read(buff1);
                netca.Read(buff2);
                List<OBVAVANStamp> stampList = netca.GetStampList();

                File.WriteAllBytes(@"D:\tester\印章数据\测试章3\NetCA印章数据.png", stampList[0].ImageBinary);
                // Needs at least two stamps. Fewer throws here, and the exception is swallowed.
                File.WriteAllBytes(@"D:\tester\印章数据\测试章3\NetCA印章数据2.png", stampList[1].ImageBinary);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Posts two JSON requests in sequence, one to list the attachments of a file and one to
        /// save an attachment, both without a key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestAttachment_http()
        {
            try
            {
                string url = "http://sign.example:8888/ewsvrest/api/v1/GetAttachments";
                // The verbatim literal keeps each doubled backslash as two characters, so the file
                // name sent contains "\\" pairs.
                var tempObj = new { FileName = @"C:\\temp\\附件\\表格附件.pdf" };
                string json1 = JsonHelper.SerializeObject(tempObj);

                string result = HttpClient.PostHttp(url, json1, "");
                // A null reply stops the method before the second request is sent.
                if (result == null)
                    return;

                url = "http://sign.example:8888/ewsvrest/api/v1/SaveAttachment";
                var tempObj2 = new { FileName = @"C:\\temp\\附件\\表格附件.pdf", Param = @"数字证书信任服务平台测试.docx" };
                string json2 = JsonHelper.SerializeObject(tempObj2);
                result = HttpClient.PostHttp(url, json2, "");

                if (result == null)
                    return;

                Dictionary<int, string> map = new Dictionary<int, string>();
            }
            catch(Exception ex)
            {
                string msg = ex.Message;
                if (msg == "")
                {
                }
            }
        }

        /// <summary>
        /// Renders a fixed date string as a red text stamp at font size "11.625" and writes the
        /// image to a file on drive D.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestTimeStamp2()
        {
            DateTime now = DateTime.Now;
            string test1 = now.ToString("yyyy-MM-dd HH:mm:ss");
            string test2 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            string date = "2020-04-09 14:36:22";
            string fontColor = "#FF0000";

            // Font size goes in as text, not as a number, so the format of "11.625" is what
            // GetStampByText receives.
            var stamp = StampReader.GetStampByText(date, "11.625", fontColor, "", "");
            File.WriteAllBytes(@"D:\test.png", stamp.ImageBinary);
        }

        /// <summary>
        /// Makes two calls to one endpoint: the first sends text-stamp settings and gets back a
        /// stamp list, the second places the first returned stamp on page 1 of a PDF.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestTimeStamp()
        {
            try
            {
                /*印章生成接口*/
                String url = "http://sign.example:8888/ewsvrest/api/v1/SignBySealID";
                String date = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                String font_size = "20.0";
                String font_color = "#FF0000";
                String font_type = "宋体";
                String image_attribute = "1";
                var tempObj = new { Date = date, FontSize = font_size, FontColor = font_color, FontType = font_type, ImageAttribute = image_attribute };
                string json1 = JsonHelper.SerializeObject(tempObj);
                // "7" is sent as PostHttp's third argument, and the second call below passes it
                // too.
                String result = HttpClient.PostHttp(url, json1, "7");

                // This object is only a shape template for DeserializeAnonymousType. Its values
                // are replaced by the response.
                var tempObj2 = new { Status = 0, Attribute = "TEXT", Message = "", StampList = new List<StampData>() };
                // tempObj2 is reassigned with the parsed reply. The next step reads StampList[0],
                // so a reply with no stamps throws and the empty catch ends the method.
                tempObj2 = JsonHelper.DeserializeAnonymousType(result, tempObj2);

                /*印章签章*/
                StampData stampData = tempObj2.StampList[0];
                // The second request goes to the same URL as the first.
                url = "http://sign.example:8888/ewsvrest/api/v1/SignBySealID";
                sealInfo info = new sealInfo();
                info.StampID = stampData.StampID;
                info.PageIdx = 1;
                info.Rota = 0;
                byte[] imageBuff = File.ReadAllBytes(@"C:\SealData\seal.png");
                // The image is loaded only to read its pixel size for RX and RY; its bytes are not
                // sent.
                System.Drawing.Image image = System.Drawing.Image.FromStream(new MemoryStream(imageBuff));
                // LX and LY at 0 anchor the seal at the page origin, so RX and RY alone set its
                // size.
                info.LX = 0f;
                info.LY = 0f;
                // RX and RY are fractions of the page, not points. The image pixels are divided by
                // 3 and then by 595 or 841, the A4 width and height in points. For example, a 300
                // x 300 image gives RX = 100 / 595 ≈ 0.168 and RY = 100 / 841 ≈ 0.119.
                info.RX = image.Width / 3f / 595f;
                info.RY = image.Height / 3f / 841f;
                List<sealInfo> sealList = new List<sealInfo>();
                sealList.Add(info);

                String src_dir = @"D:\tester\官网Pdf文件\一般签章.PDF";
                // SealList carries sealInfo entries, so its fields become the per-seal data of the
                // request.
                var tempObj4 = new { SrcFile = src_dir, TrustID = "11111111", DestFile = @"C:\SealData\signed.pdf", Attr = "", SealList = sealList };
                string json2 = JsonHelper.SerializeObject(tempObj4);
                // The reply is stored in result and not parsed.
                result = HttpClient.PostHttp(url, json2, "7");
            }
            catch
            { 
            }
        }

        /// <summary>
        /// Lists the installed printers and then prints through a new PagePrint.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestPrinter()
        {
            string strList = PagePrint.GetAllPrinter();
            if (strList == "")
            { 
            }

            string filename = "";
            PagePrint print = new PagePrint();
            // filename is an empty string here, and it is passed to PrintFile as it is.
            print.PrintFile(filename);
        }

        /// <summary>
        /// Groups a list into chunks of pageSize items, each chunk joined into one string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestList()
        {
            List<string> list = new List<string>();

            for (int i = 0; i < 4; i++)
            {
                // The list ends up as "我是0" to "我是3".
                string temp = "我是" + i;
                list.Add(temp);
            }

            // With pageSize 2 the same input would give two chunks, "我是0#;#我是1" and "我是2#;#我是3".
            int pageSize = 5;
            StringBuilder builder = new StringBuilder();
            List<string> tempList = new List<string>();
            int count = list.Count;
            int nPageCount = 0;
            // Walks the list in chunks of pageSize. Each chunk is joined with "#;#" into one
            // string. With 4 items and pageSize 5 this gives a single chunk of all 4.
            for (int i = 0; i < count; i += pageSize)
            { 
                nPageCount = 0;
                int idx = i;

                for (; nPageCount < pageSize; nPageCount++)
                {
                    // The last chunk may be short, so this stops at the end of the list instead of
                    // reading past it.
                    if (idx >= count)
                        break;

                    builder.Append(list[idx]);
                    builder.Append("#;#");
                    idx++;
                }

                string strTemp = builder.ToString();
                // Strips the trailing "#;#" (3 chars). Each chunk holds at least one item because
                // i < count, so the string is never shorter than 3.
                strTemp = strTemp.Remove(strTemp.Length - 3);
                tempList.Add(strTemp);
                // The builder is reused across chunks, so it must be emptied here or the next
                // chunk would carry the previous one.
                builder.Clear();
            }

            if (tempList.Count > 0)
            { 
            }
        }

        /// <summary>
        /// Re-encodes each file found directly in one folder as JPEG.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GifToJpg()
        {
            try
            {
                string path = @"C:\Users\tester\Documents\TrustWeb_Data\InitSealData";

                DirectoryInfo dir = new DirectoryInfo(path);
                // GetFiles without options is not recursive, so only files at the top of the
                // folder are converted.
                FileInfo[] fileArr = dir.GetFiles();
                DirectoryInfo[] dirInfoArr = dir.GetDirectories();

                byte[] buff = null;
                string newFileName = "";

                foreach (FileInfo info in fileArr)
                {
                    buff = File.ReadAllBytes(info.FullName);

                    if (buff != null)
                    {
                        newFileName = info.FullName.Replace(@"TrustWeb_Data\InitSealData", @"TrustWeb_Data\InitSealData");
                        // Only a ".seal" extension becomes ".jpg"; a name without it is used
                        // unchanged as the save target.
                        newFileName = newFileName.Replace(@".seal", @".jpg");
                        // A file that does not decode as an image throws, and the catch ends the
                        // whole loop, so later files stay unconverted.
                        System.Drawing.Image image = ImageUtil.byteArrayToImage(buff);
                        image.Save(newFileName, System.Drawing.Imaging.ImageFormat.Jpeg);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Builds fixed input bytes, reads the token certificate and calls CreateGBSigner with
        /// them.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestCreateGBSigner()
        {
            byte [] sealData = File.ReadAllBytes(@"D:\tester\官网Pdf文件\icon256x256.png");
            byte [] hash = new byte[32];

            for (int i=0;i<32;i++)
            {
                // Fills the hash with the bytes 0x01 to 0x20. signValue below is filled the same
                // way with 0x01 to 0x48, so the output is reproducible.
                hash[i] = (byte)(i + 1);
            }

            byte[] signValue = new byte[72];

            for (int i = 0; i < 72; i++)
            {
                signValue[i] = (byte)(i + 1);
            }

            // The key check and certificate read come last because only CreateGBSigner needs the
            // certificate, to embed its bytes and read its OID.
            TokenReader.CheckOBVAVAN_Ukey();
            X509Certificate2 signCert = TokenReader.GetX509Certificate2();
            CreateGBSigner(sealData, hash, signValue, signCert);
        }

        /// <summary>
        /// Builds a nested DER structure from seal data, a hash, a signature value and a
        /// certificate, and writes its encoding to a fixed file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreateGBSigner(byte[] sealData, byte[] hash,
            byte[] signValue, X509Certificate2 signCert)
        {
            try
            {
                // The element order is fixed: type, seal, sign time, hash, random. Readers of this
                // ASN.1 structure rely on these positions.
                Asn1Encodable[] encVector = new Asn1Encodable[5];
                // The type element is the integer 4.
                DerInteger type = new DerInteger(4);
                // The seal data must already be a DER-encoded SEQUENCE. Anything else throws, and
                // the catch below logs it.
                Asn1Sequence seq = Asn1Sequence.GetInstance(sealData);
                DateTime utcTime = DateTime.UtcNow;
                // The sign time is taken in UTC, as GeneralizedTime here expects.
                DerGeneralizedTime signTimeDer = new DerGeneralizedTime(utcTime);
                // DerBitString(byte[]) records zero unused bits, so 32 hash bytes encode as 33
                // content bytes: one for the unused-bit count and 32 of data.
                DerBitString hashDer = new DerBitString(hash);
                // The random element is a fixed ASCII text, so every output carries the same
                // value.
                string random = "TrustWeb2018";
                DerIA5String randomDer = new DerIA5String(random);

                encVector[0] = type;
                encVector[1] = seq;
                encVector[2] = signTimeDer;
                encVector[3] = hashDer;
                encVector[4] = randomDer;

                DerSequence sImageSignInfo = new DerSequence(encVector);
                // The certificate goes in as an OCTET STRING of its DER bytes, not as a parsed
                // certificate structure.
                DerOctetString certDer = new DerOctetString(signCert.RawData);
                // The OID is read from the certificate's own signature algorithm, not from the
                // algorithm that produced signValue.
                string oid = signCert.SignatureAlgorithm.Value;

                DerObjectIdentifier digestOidDer = new DerObjectIdentifier(oid);
                DerBitString signDer = new DerBitString(signValue);

                // The outer sequence is image sign info, certificate bytes, algorithm OID,
                // signature, in that order.
                DerSequence SignValue = new DerSequence(
                    new Asn1Encodable[] { sImageSignInfo, certDer, digestOidDer, signDer });

                // GetEncoded gives the DER bytes of the outer sequence; each run overwrites the
                // same output file.
                byte[] arraySignValue = SignValue.GetEncoded();
                File.WriteAllBytes(@"D:\tester\官网Pdf文件\GB_Signer.ASN1", arraySignValue);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("创建ASN1数据失败", ex);
                return;
            }
        }

        /// <summary>
        /// Loads a JPEG through iTextSharp and writes what it exposes as OriginalData to a .txt
        /// path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestItextImage()
        {
            try
            {
                string pic = @"D:\tester\杂项\测试\印章好.jpeg";
                string data = @"D:\tester\官网Pdf文件\印章.txt";
                byte [] buff = File.ReadAllBytes(pic);
                // A file iTextSharp cannot read as an image throws here, and the empty catch hides
                // it.
                iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(buff);
                File.WriteAllBytes(data, image.OriginalData);
            }
            catch
            {
            }
        }        

        /// <summary>
        /// Signs a PDF at a keyword using the first stamp on the token.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestSignKeyWord()
        {
            try
            {
                string srcFile = @"D:\tester\文档如何加盖\api\es-api-integration-java-maven\doc\标准文档\2020046503-样例申请审批书.pdf";
                // Order is key check, login, stamp read, signing; stamps are read only after
                // login.
                TokenReader.CheckOBVAVAN_Ukey();
                TokenReader.LoginIn("11111111");
                List<OBVAVANStamp> result = StampReader.GetStamps("test", true);
                // Throws if the token holds no stamps, and the exception is logged below.
                OBVAVANStamp stamp = result[0];

                string stampID = stamp.ID;
                // Searches for the keyword text and places the seal there, using the first stamp
                // read from the token.
                TrustWebPdfUtil.SignByKeyword(srcFile, "", "11111111", stampID, "申请人客户经理", "申请人",1,1);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("", ex);
            }
        }

        /// <summary>
        /// Builds an XML request with a token, sends it as the "Token" parameter of the
        /// GetTokenList SOAP operation, and turns the escaped angle brackets in the reply back into
        /// markup.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestWebServices()
        {
            string version = "1.0.0.1";
            string token = "000";
            string inputtoken = @"<request><clienttype>1</clienttype><accesstoken>{1}</accesstoken>" +
                "<custno>11111111</custno></request>";
            inputtoken = inputtoken.Replace("{0}", version);
            // Replacing "{1}" puts the token into the request, giving
            // "<accesstoken>000</accesstoken>".
            inputtoken = inputtoken.Replace("{1}", token);
            Hashtable table = new Hashtable();
            table.Add("Token", inputtoken);

            string url = "https://ws.example:9443/frame/manage?wsdl";
            // There is no catch here, so a failing SOAP call or a null document reaches the
            // caller.
            XmlDocument doc = WebServicesUtil.QuerySoapWebService(url, "GetTokenList", table);
            string temp = doc.OuterXml.ToString();

            if (!String.IsNullOrEmpty(temp))
            {
                // The SOAP reply carries the inner XML entity-escaped, so &lt; and &gt; are turned
                // back into angle brackets.
                temp = temp.Replace(@"&lt;", @"<");
                // Only &lt; and &gt; are replaced, so other entities such as &amp; stay escaped in
                // temp.
                temp = temp.Replace(@"&gt;", @">");
            }
        }

        /// <summary>
        /// Lists the user certificates and then logs in to a key with a PIN and a second
        /// identifier.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestCertClient()
        {
            OBVAVANWebUtil.GetUserCertList();
            // The results of both calls are not kept.
            OBVAVANWebUtil.LoginUkey("11111111", "201611290001");
        }

        /// <summary>
        /// Reads signature information from one PDF with an empty second argument and the flags
        /// false and true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestGetSignInfo()
        {
            string file = @"D:\tester\官网Pdf文件\印章签名\GM国密印章-1_副本.pdf";
            TrustWebPdfUtil.GetSignatureInfo(file,"", false, true);
        }

        /// <summary>
        /// Parses a comma-separated list of numbers into a float array.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestString()
        {
            string pos = "18.40,747.90,65.40,794.90";
            // The input holds four comma-separated values, so splitting on commas gives four
            // numbers.
            float[] list = StringUtil.StringToNum<float>(pos);
            if (list.Length > 0)
            {
            }
        }

        /// <summary>
        /// Loads an image from bytes, makes the bitmap's default colour transparent, and saves it
        /// as PNG.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestMakeImageAlpha()
        {
            byte[] buff = File.ReadAllBytes(@"D:\tester\印章数据\印章结果\测试印章.png");
            // GDI+ needs the stream to stay open for the Bitmap's lifetime; it is not closed here,
            // so the image stays valid through Save.
            MemoryStream stream = new MemoryStream(buff);
            System.Drawing.Bitmap image = new System.Drawing.Bitmap(stream);
            // With no argument, MakeTransparent uses the system default transparent colour for the
            // bitmap.
            image.MakeTransparent();
            image.Save(@"D:\tester\印章数据\印章结果\测试印章2.png", ImageFormat.Png);
        }

        /// <summary>
        /// Serializes an object with five fixed properties.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestJson2()
        {
            var tempOjb = new { tag0="xxxxx", tag1="uuuu", signpage=1, score=0, signatureInfoPos = 0 };
            string json = JsonHelper.SerializeObject(tempOjb);
            if (json != "")
            { 
            }
        }

        /// <summary>
        /// Loads the trusted chain and then builds a CertChainDO node from an embedded Base64
        /// certificate.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestCertChain()
        {
            CertificateUtil.LoadTrustCertChain();
            // The pieces are joined at compile time into one string with no line breaks.
            string strBase64 = "MIIGxzCCBK+gAwIBAgIKMhMICQonLB32vTANBgkqhkiG9w0BAQsFADBNMQswCQYD" +
  "VQQGEwJDTjENMAsGA1UECgwEQk9DTTENMAsGA1UECwwEQk9DTTEZMBcGA1UEAwwQ" +
  "Qk9DTSBDQSBDWkNISEQwHhcNMTkwODI4MDA0OTU2WhcNMjIwODI4MDA0OTU2WjCB" +
  "kDELMAkGA1UEBhMCQ04xCzAJBgNVBAgMAkhOMQ0wCwYDVQQHDARDU0hBMQ8wDQYD" +
  "VQQKDAZDWkNISEQxETAPBgNVBAsMCFlXRUhDWkZWMTYwNAYDVQQDDC1DWkNISEQg" +
  "WUlXRUhDWkZWSU5GT1NFQyAgQ0EwMDAwMDEgKFNNIFNJR04gQ0EpMIGbMBAGByqG" +
  "zj0CAQYFK4EEACMDgYYABAGmIDg0UAyR9CFGfr/Tf27eifi5pTXyjeaXBMvjndPm" +
  "OCDVUXyqbT3NhCPyL/Gio9gmZT2tFTWc+4Xw4Hg82nlJYgCtxdIm5oysSKv3LuDO" +
  "m9mib1LiKKTvJfhh0I+duXtOJU7lxz8E2MCN+71UCzeXFOghq1TLkRahWIhA6Mo4" +
  "9qOCAq4wggKqMA4GA1UdDwEB/wQEAwIGwDAdBgNVHSUEFjAUBggrBgEFBQcDAgYI" +
  "KwYBBQUHAwQwEwYDVR0gBAwwCjAIBgYqgRwB8UcCMB8GA1UdIwQYMBaAFHaxdRfp" +
  "rkxqTi9eSao0tKW1ogAeMB0GA1UdDgQWBBTOwfNKU/yk7P9bR/Y9TfMtdezN+jC5" +
  "BggqgRyG7zoCAQgEra6JrqMwAiAxNTRBMTVFNUVBNjc3MTVBMDQxMDIyNTcwMTdG" +
  "MzM2RTMzODRBNzdGQzgxMjYwQzk3NUU1MEU4MjlBRDMwNDksMEQ5QTQwMEY2RUI2" +
  "OEU2OEE0QkVFNEE2ODhDMDFGRTk4NzlDQzNCQTM4OUZDQTBDMEM1NkE1MTQxMjVD" +
  "NzQxRUEzgboChoG5ubm6MH0GB4GBgC8BAQJyMHACAQESNkNoaW5hIFNhbmNhaSBZ" +
  "aW5nWGlhbmdUb25nQ2VydGlmaWNhdGUgU3lzdGVtIChTTTIpGoGxUjI6Q1cxMjF2" +
  "MTIxLDAvMAsGCSqGSIb3TQEBAwEBAgIDqDALgQl0ZXN0QGJwY3MgggoIi6OEt4sp" +
  "qqqxMH4GA1UdHwR3MHUwc6BxoG+GbWxkYXA6Ly9sZGFwMTI3LmJvY20uY24vY249" +
  "Q1pDSEhEJTIwQ0EwMDAwMDEwJTIwKFNNJTIwU0lHTiUyMENBKSxvdT1CT0NNLG89" +
  "QkVJSklORyUyMENBLGM9Q04/Y2VydGlmaWNhdGVSZXZvY2F0aW9uTGlzdDCBhAYD" +
  "VR0jBH0wgXuAFDrgQ7gN2Y+N7aZsqe2mNQ7v1Eu8oW6kbDBqMQswCQYDVQQGEwJD" +
  "TjENMAsGA1UECgwEQk9DTTENMAsGA1UECwwEQk9DTTEYMBYGA1UECwwPQmVpSmlu" +
  "ZyBST09UIENBMRgwFgYDVQQDDA9hY0pEVkVQRVlCS3BCRnU2ggoC8PG9zOKQnp0w" +
  "DQYJKoZIhvcNAQELBQADgYEAwyAqUM3QmudJolfXScAGrbgVaJmCrWOOJk0ZlEte" +
  "FmljeONPaVD5aRQyCH8qzGxSAEpkb1Kuoe+114FOEiThkbvDVBqulJ+Ssft9LzHt" +
  "Y1FHqecjI2o3Rr/NPxjLQBIJ2b4wAqm7joa57JrHGK2wA7IHUlhAkwiAGR2QrN3d" +
  "uhA=";

            // LoadTrustCertChain has already run at this point, so any chain data it loads is in
            // place when the node is built.
            VerifySignObject.CertChainDO node = new VerifySignObject.CertChainDO(strBase64);
        }

        /// <summary>
        /// Fetches verify information for one PDF as a string, with true as the third argument.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestGetSMSealInfo()
        {
            string file = @"D:\tester\官网Pdf文件\GetSealNumber.PDF";
            string result = TrustWebPdfUtil.GetVerifyInfo(file, "", true);
            if (result == "")
            { 
            }
        }

        /// <summary>
        /// Reads a DER certificate file and Base64-encodes it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ConvertDerToBase64()
        {
            try
            {
                string file = @"D:\tester\PDF文件\CA人工审核表\1\bank.cer";
                byte [] buff = File.ReadAllBytes(file);
                // Base64 gives 4 characters per 3 bytes, rounded up with padding: a 1,000-byte
                // file becomes 1,336 characters.
                string result = Convert.ToBase64String(buff);
                if (result == "")
                { 
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads Base64 text, decodes it and writes the raw bytes to a .bmp path without checking
        /// their format.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ConvertBase64ToDer()
        {
            string file = @"D:\tester\PDF文件\CA人工审核表\1\蓝色.txt";
            // A trailing newline is fine because FromBase64String ignores whitespace; any other
            // non-Base64 character makes it throw.
            string temp = File.ReadAllText(file, Encoding.ASCII);
            byte[] buff =Convert.FromBase64String(temp);
            File.WriteAllBytes(@"D:\tester\PDF文件\CA人工审核表\1\blue.bmp", buff);
        }

        /// <summary>
        /// Calls RSAPcks10Helper.GenerateCSR with four subject attributes, "BC" and 1024, and
        /// writes the returned request and private key to two files.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TestGenerateCSR()
        {
            // Dictionary.Add throws on a duplicate key, so each attribute name can appear only
            // once.
            Dictionary<string, string> attrList = new Dictionary<string, string>();
            attrList.Add("shuzixingqiu", "bankTest");
            attrList.Add("CN", "bankTest");
            attrList.Add("T", "operator1");
            attrList.Add("E", "123@mail.example");

            // Both arrays are replaced through out before use, so their starting sizes have no
            // effect.
            byte[] priKey = new byte[1024];
            byte[] pkcs10CSR = new byte[2048];

            int n = 1024;
            RSAPcks10Helper.GenerateCSR(attrList, out priKey, out pkcs10CSR, "BC", n);

            string csrFile = @"D:\user\测试头\pkcs10.csr";
            string keyFile = @"D:\user\测试头\pkcs10.key";
            File.WriteAllBytes(csrFile, pkcs10CSR);
            File.WriteAllBytes(keyFile, priKey);
        }

        /// <summary>
        /// One seal entry for the SignBySealID request built in TestTimeStamp: the stamp ID, page
        /// index, rotation, two corner positions and an attribute string.
        /// </summary>
        public struct sealInfo
        {
            public string StampID;
            public int PageIdx;
            public int Rota;
            /// <summary>
            /// LX and LY mark one corner and RX and RY the other; TestTimeStamp sets the first pair
            /// to 0.
            /// </summary>
            public float LX;
            public float LY;
            public float RX;
            public float RY;
            public string SealAttr;
        }
    } 
}
