/*
 * Places a seal image on a PDF wherever a keyword is found, digitally signs those places, and
 * overwrites the input file with the result. Each public SingByKeyWord overload opens the file,
 * picks a token stamp by ID or by 1-based index, and calls SingByKeyWordCore. That method finds
 * the keyword positions and has AddSignatureField build one empty signature field per position. It
 * then passes the bytes to SignStampByFields. Field names move between these steps through the
 * static fieldNames list, so field creation must run before signing, and two calls must not run at
 * once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

using System.Windows.Forms;
using System.Management;

using BrimeTor.Signer;

using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.security;
using iTextSharp.text.pdf.parser;

using BrimeTor.Util.Cryptography;

using System.Security.Cryptography.X509Certificates;


using BrimeTor.Token;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;

namespace BrimeTor.Util
{
    public class KeyWordUtil
    {
        /// <summary>
        /// Names of the signature fields created by the latest AddSignatureField call, in the same
        /// order as the positions. SingByKeyWordCore reads it right afterwards. It is static, so
        /// every caller in the process shares it.
        /// </summary>
        static List<String> fieldNames = new List<String>();

        /// <summary>
        /// Set only after fontsdb.dll has been registered. InitResource therefore retries on each
        /// call until the registration succeeds.
        /// </summary>
        static bool isInited = false;
        /// <summary>
        /// 初始化资源库
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void InitResource()
        {
            // Registration happens once per process. Later calls return at once.
            if (isInited)
            {
                return;
            }

            try
            {
                string fontsdb = AppPreferences.ProgramFileDir + "fontsdb.dll";

                // A missing file is logged and the method returns without throwing. isInited stays
                // false, so the next call checks the file again.
                if (!File.Exists(fontsdb))
                {
                    SystemLogger.Log("fontsdb.dll文件找不到");
                    return;
                }

                // Adds the dll to iTextSharp's resource search path, so the library can look for
                // resources such as fonts inside it.
                iTextSharp.text.io.StreamUtil.AddToResourceSearch(fontsdb);
                isInited = true;
            }
            catch (Exception e)
            {
                SystemLogger.Log("资源库初始化异常", e);
                // On failure the flag is cleared, so a later call can try again.
                isInited = false;
            }
        }




        /// <summary>
        /// 根据关键字盖章
        /// </summary>
        /// <param name="file"></param>
        /// <param name="pin"></param>
        /// <param name="stampId"></param>
        /// <param name="keyword"></param>
        /// <param name="mode">匹配模式：0-包含；1-完全匹配</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int SingByKeyWord(String file, String pin, String stampId, String keyword, int mode, int offsetX, int offsetY)
        {
            // Filled from a LocalException's issue text. It is sent by the upload below only if
            // that code is reached.
            string logContent = "";
            string callId = "901222927";

            int result = 0;
            // Publishes the target path in shared UserInfo state before any signing starts.
            UserInfo.FilePath = file;
            InitResource();

            // The reader is opened before the try. A missing or unreadable file therefore throws
            // from here, not from the catch blocks below.
            PdfReader reader = new PdfReader(file);
            try
            {

                // This overload reads stamps with GetAllStamp, while the others call GetStamps("",
                // true).
                List<OBVAVANStamp> stamps = StampReader.GetAllStamp();
                // The PIN is stored in shared TokenReader state for the signing code that runs
                // later.
                TokenReader.PIN = pin;
                if (stamps.Count == 0)
                {
                    SystemLogger.Log("Key is not available!");
                    throw new LocalException(-4002, "印章不存在");
                }
                OBVAVANStamp stamp = null;
                // The loop does not stop at a match. If two stamps share an ID, the last one wins.
                foreach (OBVAVANStamp s in stamps)
                {
                    if (s.ID == stampId)
                    {
                        stamp = s;
                    }
                }
                if (stamp == null)
                {
                    SystemLogger.Log("Stamp is not available!");
                    throw new LocalException(-4003, "印章不相匹配");
                }

                // Failures come back as exceptions: -4001 (keyword not found), -4002 (no stamps)
                // and -4003 (no stamp with this ID). Field or signature failures return -4 or -5,
                // and 0 means the file was rewritten.
                result = SingByKeyWordCore(file, pin, reader, stamp, keyword, mode, offsetX, offsetY);

            }
            catch (LocalException ex)
            {
                logContent = ex.Error.Issue;
                // LocalException is rethrown, so the caller gets the coded error. Any other
                // exception is logged first.
                throw ex;
            }
            catch (System.Exception ex)
            {
                SystemLogger.Log("Error on StampFile", ex);

                throw ex;
            }
            finally
            {
                // Closes the reader even after the core method has closed it, so every exit path
                // releases the file.
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }


            // Reached only when the core call returned normally. The call ID and logContent are
            // uploaded when UserInfo allows log upload.
            if (UserInfo.IsUploadLog())
            {
                UpdateLogUtil.UploadLogInf(callId, logContent);
            }

            return result;
        }

        /// <summary>
        /// 根据关键字盖章
        /// </summary>
        /// <param name="file"></param>
        /// <param name="pin"></param>
        /// <param name="stampId"></param>
        /// <param name="keyword"></param>
        /// <param name="mode">匹配模式：0-包含；1-完全匹配</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int SingByKeyWord(String file, String pin, String stampId, String keyword, int mode)
        {
            // This overload reports errors as return codes instead of exceptions: -2 for no
            // stamps, -7 for an unknown ID, -9 for any exception, and otherwise the core method's
            // code.
            UserInfo.FilePath = file;
            InitResource();

            PdfReader reader = new PdfReader(file);

            try
            {
                List<OBVAVANStamp> stamps = BrimeTor.Token.StampReader.GetStamps("", true);
                TokenReader.PIN = pin;
                if (stamps.Count == 0)
                {
                    SystemLogger.Log("Key is not available!");
                    return -2;
                }
                OBVAVANStamp stamp = null;
                foreach (OBVAVANStamp s in stamps)
                {
                    if (s.ID == stampId)
                    {
                        stamp = s;
                    }
                }
                if (stamp == null)
                {
                    SystemLogger.Log("Stamp is not available!");
                    return -7;
                }

                // Calls the core overload that has no offsets. It returns -6 when the keyword is
                // missing and catches its own exceptions as -1.
                return SingByKeyWordCore(file, pin, reader, stamp, keyword, mode);
            }
            catch (System.Exception ex)
            {
                SystemLogger.Log("Error on StampFile", ex);

                return -9;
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

        /// <summary>
        /// 根据关键字盖章
        /// </summary>
        /// <param name="file"></param>
        /// <param name="pin"></param>
        /// <param name="stampIndex"></param>
        /// <param name="keyword"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static int SingByKeyWord(String file, String pin, int stampIndex, String keyword)
        {
            // This overload does not set UserInfo.FilePath before signing.
            InitResource();

            PdfReader reader = new PdfReader(file);

            try
            {
                List<OBVAVANStamp> stamps = StampReader.GetStamps("", true);
                TokenReader.PIN = pin;
                if (stamps.Count == 0)
                {
                    SystemLogger.Log("Key is not available!");
                    return -2;
                }

                // stampIndex is 1-based. With 3 stamps, index 3 passes this check and selects
                // stamps[2], while index 4 returns -3.
                if (stampIndex > stamps.Count)
                {
                    SystemLogger.Log("印章序号大于印章列表数");
                    return -3;
                }
                OBVAVANStamp stamp = stamps[stampIndex - 1];
                if (stamp == null)
                {
                    SystemLogger.Log("Stamp is not available!");
                    return -7;
                }
                // Always uses match mode 0, which the other overloads document as "contains".
                return SingByKeyWordCore(file, pin, reader, stamp, keyword, 0);
            }
            catch (System.Exception ex)
            {
                SystemLogger.Log("Error on StampFile", ex);

                return -9;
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

        /// <summary>
        /// 按关键字签署PDF
        /// </summary>
        /// <param name="file"></param>
        /// <param name="pin"></param>
        /// <param name="pdfreader"></param>
        /// <param name="stamp"></param>
        /// <param name="keyword"></param>
        /// <param name="mode"></param>
        /// <param name="offsetX"></param>
        /// <param name="offsetY"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static int SingByKeyWordCore(String file, String pin, PdfReader pdfreader, OBVAVANStamp stamp, string keyword, int mode, int offsetX, int offsetY)
        {
            try
            {
                
                // mode is passed through to the position search. The other overloads document 0 as
                // "contains" and 1 as "exact match".
                List<SignaturePos> signaturePosList = PdfPropertyIProcesser.GetKeyWordPositionList(pdfreader, keyword, mode);
                if (signaturePosList.Count == 0)
                {
                    SystemLogger.Log("未找到签署关键字");
                    LocalException ex2 = new LocalException(-4001, "未找到签署关键字");
                    throw ex2;
                }

                // Moves every corner of every hit by the same offsets. With offsetX = 10 and
                // offsetY = -5, lx 100 becomes 110 and ly 500 becomes 495. Only lx and ly feed
                // GetFloatList, so they alone decide where the seal lands.
                foreach (SignaturePos pos in signaturePosList)
                {
                    pos.lx += offsetX;
                    pos.ly += offsetY;
                    pos.rx += offsetX;
                    pos.ry += offsetY;
                }

                byte[] pdfData = null;
                // Stores a PDU built from the stamp in shared BookContainer state before the
                // fields are created and signed.
                BookContainer.DocumentPDU.StampPDU = BrimeTor.Signer.PDFSigner.GenerateStampPDU(stamp, 1);
                // Writes a new PDF with one empty signature field per position into pdfData. It
                // also refills the static fieldNames list that the next call reads.
                bool success = AddSignatureField(pdfreader, stamp, signaturePosList, ref pdfData);
                
                if (!success)
                {
                    SystemLogger.Log("添加印章属性域是失败");
                    return -4;
                }

                byte[] signedData = null;
                
                // Signs the fields named in fieldNames using an empty document password. A
                // LocalException from the signer passes straight through to the caller.
                success = SignStampByFields(pdfData, "", pin, fieldNames, stamp, ref signedData);
                // The original reader is closed before the file is overwritten, so the source PDF
                // is no longer read while its bytes are being replaced.
                pdfreader.Close();
                pdfreader = null;

                if (!success)
                {
                    SystemLogger.Log("数字签名失败");
                    return -5;
                }

                // Replaces the input file in place. Nothing is written when any earlier step
                // fails.
                File.WriteAllBytes(file, signedData);

                return 0;
            }
            catch (LocalException ex)
            {
                throw ex;
            }
            catch (System.Exception ex)
            {
                SystemLogger.Log("Error on StampFile", ex);
                throw ex;
            }
          
        }

        /// <summary>
        /// 按关键字签署PDF
        /// </summary>
        /// <param name="file"></param>
        /// <param name="pin"></param>
        /// <param name="pdfreader"></param>
        /// <param name="stamp"></param>
        /// <param name="keyword"></param>
        /// <param name="mode"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static int SingByKeyWordCore(String file, String pin, PdfReader pdfreader, OBVAVANStamp stamp, string keyword, int mode)
        {
            try
            {
                // This overload maps every outcome to a return code. Only the empty-position case
                // becomes -6, and any exception becomes -1.
                List<SignaturePos> signaturePosList = PdfPropertyIProcesser.GetKeyWordPositionList(pdfreader, keyword,mode);
                if (signaturePosList.Count == 0)
                {
                    SystemLogger.Log("未找到签署关键字");
                    return -6;
                }

                byte[] pdfData = null;
                BookContainer.DocumentPDU.StampPDU = BrimeTor.Signer.PDFSigner.GenerateStampPDU(stamp, 1);
                bool success = AddSignatureField(pdfreader, stamp, signaturePosList, ref pdfData);


                if (!success)
                {
                    SystemLogger.Log("添加印章属性域是失败");
                    return -4;
                }

                byte[] signedData = null;
                success = SignStampByFields(pdfData, "", pin, fieldNames, stamp, ref signedData);
                pdfreader.Close();
                pdfreader = null;

                if (!success)
                {
                    SystemLogger.Log("数字签名失败");
                    return -5;
                }

                File.WriteAllBytes(file, signedData);

                return 0;
            }
            catch (System.Exception ex)
            {
                SystemLogger.Log("Error on StampFile", ex);
                return -1;
            }

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool AddSignatureField(PdfReader pdfreader, OBVAVANStamp stamp, List<SignaturePos> listPos, ref byte[] pdfData)
        {
            try
            {
                DateTime t1 = DateTime.Now;

                

                MemoryStream outpdf = new MemoryStream();
                PdfStamper stamper = null;
                // The stamper runs in append mode (fourth argument true) when the PDF has usage
                // rights, already has signatures, or HasSpecialSignature is true. Append mode
                // writes an incremental update instead of rewriting the file, which keeps earlier
                // signatures and usage rights valid.
                if (pdfreader.HasUsageRights())
                {
                    stamper = new PdfStamper(pdfreader, outpdf, '\0', true);
                }
                else
                {
                    List<String> sigNames = pdfreader.AcroFields.GetSignatureNames().ToList();
                    if (sigNames != null && sigNames.Count > 0)
                    {
                        stamper = new PdfStamper(pdfreader, outpdf, '\0', true);
                    }
                    else
                    {
                        if (StampReader.HasSpecialSignature())
                        {
                            stamper = new PdfStamper(pdfreader, outpdf, '\0', true);
                        }
                        else
                        {
                            // In all other cases the document is rewritten in full.
                            stamper = new PdfStamper(pdfreader, outpdf);
                        }
                    }
                }

                PdfWriter writer = stamper.Writer;

                // Cleared first, so it holds only this call's field names, one per position.
                fieldNames.Clear();
                for (int i = 0; i < listPos.Count; i++)
                {
                    SignaturePos pos = listPos[i];
                    PdfFormField field1 = PdfFormField.CreateSignature(writer);

                    int rotation = pdfreader.GetPageRotation(pos.atPage);

                    // The image is rebuilt from the stamp bytes for each position. Each field
                    // therefore gets its own Image object.
                    Image image = iTextSharpUtil.FromSysImage(stamp.ImageBinary);

                    // Stamp sizes are in millimetres and are converted to PDF points at 72 per
                    // inch. A 40 mm stamp becomes 40 × 72 / 25.4 ≈ 113.4 pt.
                    float widthOBVAVANStamp = (float)(stamp.Width * 72.0f / 25.4);/*GDCA印章的宽度*/
                    float heightOBVAVANStamp = (float)(stamp.Height * 72.0f / 25.4);/*GDCA印章的高度*/
                    // The field rectangle is computed before the swap below, so it always uses the
                    // stamp's unrotated width and height.
                    float[] axis = GetFloatList(pos, widthOBVAVANStamp, heightOBVAVANStamp);

                    // On pages turned by 90 or 270 degrees, the appearance box takes swapped
                    // dimensions.
                    if (rotation == 270 || rotation == 90)
                    {
                        float oldWidth = widthOBVAVANStamp;
                        widthOBVAVANStamp = heightOBVAVANStamp;
                        heightOBVAVANStamp = oldWidth;
                    }

                    PdfAppearance pdfAppearance = PdfAppearance.CreateAppearance(writer, widthOBVAVANStamp, heightOBVAVANStamp);
                    Rectangle signSize = new Rectangle(axis[0], axis[1], axis[2], axis[3]);
                    pdfAppearance.Rectangle(signSize);
                    image.SetAbsolutePosition(0, 0);
                    image.SetDpi(96, 96);
                    // The image is rotated by the page's own rotation. ScaleToFit then shrinks it
                    // into the appearance box while keeping its aspect ratio.
                    image.RotationDegrees = rotation;
                    image.ScaleToFit(pdfAppearance.Width, pdfAppearance.Height);
                    pdfAppearance.AddImage(image);

                    pdfAppearance.Stroke();
                    
                    // A fresh GUID makes each field name unique, even when several positions sit
                    // on the same page.
                    string txtGuid = Guid.NewGuid().ToString();
                    string fieldName = DocumentPDU.PDF_SIGN_FIELD_SIGN_LOCATION + txtGuid;

                    field1.FieldName = fieldName;
                    field1.Name = fieldName;

                    // FLAGS_PRINT makes the field's appearance show when the page is printed.
                    field1.Flags = PdfAnnotation.FLAGS_PRINT;
                    field1.MKBackgroundColor = BaseColor.WHITE;
                    field1.MKBorderColor = BaseColor.BLACK;

                    field1.SetWidget(signSize, PdfAnnotation.HIGHLIGHT_INVERT);
                    field1.SetPage();
                    field1.SetAppearance(PdfAnnotation.APPEARANCE_NORMAL, pdfAppearance);

                    fieldNames.Add(fieldName);
                    // Each field is attached to the page where its keyword was found.
                    stamper.AddAnnotation(field1, pos.atPage);
                }
                // The stamper must be closed before outpdf holds the finished document.
                stamper.Close();
                pdfData = outpdf.ToArray();
                DateTime t2 = DateTime.Now;
                SystemLogger.Log("调用iText添加中间印章属性dll总时间 : " + (t2 - t1).ToString());
                return true;
            }
            catch (System.Exception ex)
            {
                // Any exception becomes false, and the caller maps that to -4.
                SystemLogger.Log("添加印章属性域异常" , ex);
                
                return false;
            }

        }

        /// <summary>
        /// 数字签名印章
        /// </summary>
        /// <param name="pdfData"></param>
        /// <param name="password"></param>
        /// <param name="pin"></param>
        /// <param name="fieldNames"></param>
        /// <param name="stamp"></param>
        /// <param name="pdfSignData"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool SignStampByFields(byte[] pdfData, String password, string pin, List<String> fieldNames, OBVAVANStamp stamp, ref byte[] pdfSignData)
        {
            PdfReader reader = null;
            try
            {
                // Shares the chosen stamp through UserInfo before signing, then leaves the actual
                // signing to PDFSigner.SignStamp.
                UserInfo.CurrentStamp = stamp;

                reader = BrimeTor.Signer.PDFSigner.CreatePDFReader(pdfData, password);

                MemoryStream outStream = new MemoryStream();

                BrimeTor.Signer.PDFSigner.SignStamp(reader, pin, outStream, fieldNames);

                pdfSignData = outStream.ToArray();

                return true;
            }
            catch (LocalException ex)
            {
                // LocalException is rethrown with its code. Every other exception turns into
                // false.
                throw ex;
            }
            catch (System.Exception)
            {
                return false;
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

        /// <summary>
        /// 数字签名印章
        /// </summary>
        /// <param name="pdfData"></param>
        /// <param name="password"></param>
        /// <param name="pin"></param>
        /// <param name="fieldNames"></param>
        /// <param name="imgData"></param>
        /// <param name="pdfSignData"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool SignStampByFields(byte[] pdfData, String password, string pin, List<String> fieldNames, byte[] imgData, ref byte[] pdfSignData)
        {
            // Signs the first named field directly with UserInfo.cert. It reserves a fixed-size
            // Contents entry, hashes everything else, and writes the signature plus extra seal
            // data into that entry.
            PdfReader reader = null;
            PdfStamper stamper = null;

            try
            {
                DateTime t1 = DateTime.Now;

                //1. reload PDF for signing
                reader = BrimeTor.Signer.PDFSigner.CreatePDFReader(pdfData, password);

                MemoryStream outStream = new MemoryStream();

                // A temp file named by the current tick count backs CreateSignature, so large
                // documents need not stay fully in memory.
                string tempPdfFile = AppPreferences.TempFolder + DateTime.Now.Ticks + ".pdf";

                X509Certificate2 cert = UserInfo.cert;
                if (cert == null)
                {
                    // This overload has no separate LocalException catch. The exception falls into
                    // the general catch below, which returns false.
                    throw new LocalException(-2001, "获取证书失败");
                }

                // Append mode adds the signature as an incremental update, so any earlier content
                // and signatures stay unchanged.
                stamper = PdfStamper.CreateSignature(reader, outStream, '\0', tempPdfFile, true);

                String reason = "";
                String location = TimeZone.CurrentTimeZone.StandardName;
                DateTime signTime = DateTime.Now;
                string filter = "Adobe.PPKLite";
                bool isSm2 = AlgorithmID.GetSginMethod(cert).Equals(AlgorithmID.SDG_SM3_SM2);
                // With this flag false, the PPKLite filter is chosen whatever the algorithm is.
                bool isHuaWeiKey = false;

                if (isSm2 && isHuaWeiKey)
                {
                    filter = "Adobe.PPKMS";
                }
                else
                {
                    filter = "Adobe.PPKLite";
                }

                PdfSignatureAppearance signatureAppearance = stamper.SignatureAppearance;

                // NOT_CERTIFIED makes this an approval signature, not a certification signature.
                signatureAppearance.CertificationLevel = PdfSignatureAppearance.NOT_CERTIFIED;

                if (fieldNames.Count == 0)
                {
                    SystemLogger.Log("ERROR!!! 签章属性域名┣错误！");
                }

                // Only the first field name is given to the visible signature, even when
                // AddSignatureField created several fields.
                signatureAppearance.SetVisibleSignature(fieldNames[0]);

                signatureAppearance.Acro6Layers = true;
                // Empty layer texts keep iText from drawing its default description text over the
                // field.
                signatureAppearance.Layer2Text = String.Empty;
                signatureAppearance.Layer4Text = String.Empty;


                PdfDictionary dic = new PdfDictionary();
                dic.Put(PdfName.FT, PdfName.SIG);
                dic.Put(PdfName.M, new PdfDate(DateTime.Now));

                dic.Put(PdfName.REASON, new PdfString(reason, PdfObject.TEXT_UNICODE));
                // The Location entry holds the machine's standard time-zone name, and Reason is
                // left empty.
                dic.Put(PdfName.LOCATION, new PdfString(location, PdfObject.TEXT_UNICODE));

                signatureAppearance.CryptoDictionary = dic;

                Dictionary<PdfName, int> exclusions = new Dictionary<PdfName, int>();

                int estimatedSize = 40960;
                int estimatedSize2 = 20480;

                if (filter.Equals("Adobe.PPKMS"))
                {
                    dic.Put(PdfName.FILTER, new PdfName("SDG.SM2.1", false));
                    dic.Put(PdfName.SUBFILTER, new PdfName("adbe.pkcs7.detached", false));

                    try
                    {
                        // The PPKMS reservation is sized to the image plus 8192 bytes, so a
                        // 30000-byte image reserves 38192 bytes. If imgData is null, the exception
                        // is swallowed and 40960 is kept.
                        estimatedSize = imgData.Length + 8192;
                    }
                    catch
                    {
                    }
                    
                    // Contents is written in hex, which takes two characters per byte, plus two
                    // for the angle brackets. 38192 bytes therefore reserve 76386 characters.
                    exclusions.Add(PdfName.CONTENTS, estimatedSize * 2 + 2);
                }
                else
                {
                    dic.Put(PdfName.FILTER, PdfName.ADOBE_PPKLITE);
                    dic.Put(PdfName.SUBFILTER, PdfName.ADBE_PKCS7_DETACHED);
                    
                    // For PPKLite, 20480 bytes reserve 20480 × 2 + 2 = 40962 characters.
                    exclusions.Add(PdfName.CONTENTS, estimatedSize2 * 2 + 2);
                }

                // Closes the document while leaving the reserved Contents space as a gap. The
                // byte-range stream read next covers everything except that gap.
                signatureAppearance.PreClose2(exclusions, fieldNames);

                HashUtil hashUtil = HashFactory.NewInstance(cert);
                byte[] sign = null;
                byte[] hash = null;
                Stream dataToSign = signatureAppearance.GetRangeStream();
                // The hash algorithm comes from HashFactory based on the certificate, and the hash
                // covers only the byte ranges outside Contents.
                hash = hashUtil.ComputeHash(cert, dataToSign);
                bool _NoHash = false;
                string certISSUER = "";
                string certSN = "";
                string certThumbPrint = "";
                ISigner signer = SignerFactory.NewInstance(signTime, cert, _NoHash, certISSUER, certSN, certThumbPrint);
                String sealmode = UserInfo.GetSealMode();
                // In the soft-protection seal mode, SignByKey signs using imgData and the PIN.
                // Otherwise a CSP signer is used with the certificate.
                bool isProtectMode = sealmode == SealModeConst.软保护;
                if (isProtectMode)
                {
                    sign = signer.SignByKey(imgData, pin, hash, "sha1WithRSA");
                }
                else
                {
                    CSPSigner cspsigner = new CSPSigner(cert, false, true);
                    sign = cspsigner.Sign(hash, true);
                }

                if (sign == null)
                {
                    throw new LocalException(2006);
                }

                byte[] outc = null;

                if (filter.Equals("Adobe.PPKMS"))
                {
                    // The buffer must match the reserved size exactly, because Close writes it
                    // into the space reserved by PreClose2.
                    outc = new byte[estimatedSize];
                }
                else
                {
                    outc = new byte[estimatedSize2];
                }

                PdfDictionary dic2 = new PdfDictionary();

                // The signature starts at byte 0, and unused bytes stay zero. It must stay shorter
                // than 8000 bytes, or the seal data written below would overwrite its tail.
                Array.Copy(sign, 0, outc, 0, sign.Length);

                if (!filter.Equals("Adobe.PPKMS"))
                {
                    //添加签章数据
                    try
                    {
                        string head_tip1 = "#伟通签名系统，印章ID:";
                        string head_tip2 = "#伟通签名系统，印章图片:";
                        string head_tip3 = "#印章版本号:" + UserInfo.HLZT_VERSION;
                        string head_tip4 = "#根证书:";

                        byte[] head_bytes1 = imgData;
                        byte[] head_bytes2 = PDFSigner.GetCurretnSealID();
                        
                        // Encoding.Default turns the Chinese labels into bytes using the system's
                        // code page, so their length in bytes depends on that setting.
                        byte[] tip1_bytes = Encoding.Default.GetBytes(head_tip1);
                        byte[] tip2_bytes = Encoding.Default.GetBytes(head_tip2);
                        // Seal data follows the signature at fixed positions. From byte 8000 come
                        // the first label, the seal ID bytes and the second label. From byte 8200
                        // come the version label, the image bytes and the root-certificate label.
                        int offset = 8000;//前面是印章数据，从第8000开始存放签章数据
                        Array.Copy(tip1_bytes, 0, outc, offset, tip1_bytes.Length);
                        offset += tip1_bytes.Length;
                        Array.Copy(head_bytes2, 0, outc, offset, head_bytes2.Length);
                        offset += head_bytes2.Length;
                        Array.Copy(tip2_bytes, 0, outc, offset, tip2_bytes.Length);

                        offset = 8200;
                        byte[] tip3_bytes = Encoding.Default.GetBytes(head_tip3);
                        byte[] tip4_bytes = Encoding.Default.GetBytes(head_tip4);

                        Array.Copy(tip3_bytes, 0, outc, offset, tip3_bytes.Length);//印章版本信息
                        offset += tip3_bytes.Length;
                        Array.Copy(head_bytes1, 0, outc, offset, head_bytes1.Length);//印章图片数据
                        offset += head_bytes1.Length;
                        Array.Copy(tip4_bytes, 0, outc, offset, tip4_bytes.Length);
                    }
                    catch
                    {
                    }
                }

                // Hex writing matches the reserved length of 2 × buffer size + 2.
                dic2.Put(PdfName.CONTENTS, new PdfString(outc).SetHexWriting(true));

                // Completing the signature fills the reserved gap. Only after that do the stamper
                // and reader close and the output bytes become final.
                stamper.SignatureAppearance.Close(dic2);
                stamper.Close();
                reader.Close();

                pdfSignData = outStream.ToArray();

                DateTime t2 = DateTime.Now;
                SystemLogger.Log("调用iText进行数字签名dll总时间: " + (t2 - t1).ToString());

                return true;
            }
            catch (System.Exception ex)
            {
                SystemLogger.Log("Error on Signature by key ", ex);
                return false;
            }
            finally
            {
                // Closes the stamper and reader again on every exit path, including the failure
                // paths.
                if( stamper !=null )
                {
                    stamper.Close();
                    stamper = null;
                }

                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }
            }

        }


        /// 获取一个 4 个值的数组，表示绘制印章在书签中的位置
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static float[] GetFloatList(SignaturePos signature, float width, float height)
        {
            // Builds the seal rectangle as [left, bottom, right, top]. The left edge sits at the
            // hit's left x, and the seal is centred on its y. With lx 100, ly 500 and a 113.4 pt
            // square seal, the result is [100, 443.3, 213.4, 556.7].
            float lx = signature.lx;
            float lty = signature.ly - height / 2;
            float rx = lx + width;
            float rby = lty + height;

            return new float[] { lx, lty, rx, rby };
        }

        /// <summary>
        /// 获得指定签字域的关键字列表
        /// [pageNum] [ [lx][ly] [rx][ry] ]
        /// </summary>
        /// <param name="pdfreader"></param>
        /// <param name="keyword"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<SignaturePos> GetKeyWordLocationList(PdfReader pdfreader, String keyword)
        {
            // Merges keyword hits per text line. For each group, the first hit gets one rectangle
            // per line, spanning from that line's first hit to its largest right x.
            List<SignaturePos> locationList = new List<SignaturePos>();

            List<List<SignaturePos>> locationList2 = new List<List<SignaturePos>>();

            try
            {

                // Mode -1 is passed to the grouped position search, which returns one list of hits
                // per group.
                locationList2= PdfPropertyIProcesser.GetKeyWordPositionList2(pdfreader,keyword, -1);

                Dictionary<float, float> dictLines = new Dictionary<float, float>();

                List<int> rppLastIndexList = new List<int>();

                for (int i=0;i<locationList2.Count;i++)
                {
                    List<SignaturePos> list1 = locationList2[i];

                    dictLines.Clear();
                    rppLastIndexList.Clear();

                    for (int q = 0; q < list1.Count; q++)
                    {
                        SignaturePos pos = list1[q];
                        // The line key adds the page number to the y value. On page 1, hits at ly
                        // 700 share the key 701.
                        float key1 = pos.ly + pos.atPage;
                        if (!dictLines.ContainsKey(key1))
                        {
                            // The first hit on a line records its index and its right x.
                            dictLines.Add(key1, pos.rx);
                            rppLastIndexList.Add(q);
                        }
                        else
                        {
                            float val1 = 1;
                            dictLines.TryGetValue(key1, out val1);
                            // Later hits on the same line only raise the stored right x when they
                            // reach further right.
                            if (pos.rx > val1)
                            {
                                dictLines.Remove(key1);
                                dictLines.Add(key1, pos.rx);
                            }
                        }
                    }

                    // An empty group makes list1[0] throw. The catch then returns the groups
                    // merged so far.
                    SignaturePos pos0 = list1[0];

                    for (int q = 0; q < rppLastIndexList.Count; q++)
                    {
                        int index=rppLastIndexList[q];

                        SignaturePos pos = list1[index];

                        float key1 = pos.ly + pos.atPage;

                        if (dictLines.ContainsKey(key1))
                        {
                            float val1 = 1f;
                            dictLines.TryGetValue(key1, out val1);

                            // Each rectangle uses the first hit's lx, ly and ry with the line's
                            // largest right x. Hits on one line with rx 120 and 180 therefore give
                            // a rectangle ending at 180.
                            rectF pos2 = new rectF(pos.lx, pos.ly, val1, pos.ry);

                            // All line rectangles of a group are collected on the group's first
                            // hit, which is the only hit returned for that group.
                            pos0.listPos.Add(pos2);

                        }

                    }

                    locationList.Add(pos0);

                }

                return locationList;

            }
            catch (System.Exception ex)
            {
                SystemLogger.Log("Error on GetKeyWordLocationList, PDF keyword extract failed", ex);
                return locationList;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void SignByKeyWord_test()
        {
            try
            {
                // Runs the index overload with a fixed file, PIN, stamp index 1 and keyword. It
                // logs entry and completion, and any exception escaping the call is logged.
                String file = @"C:\KeywordTest\WT_TEMP\sample-0001.pdf";

                String pin = "<PIN>";
                int stampIndex = 1;

                String keyword = "测试专用印章";

                SystemLogger.Log( "/*进入测试模式*/");
                // The return code is not checked. Only whether an exception escapes is logged.
                SingByKeyWord(file, pin, stampIndex, keyword);
                SystemLogger.Log("/*测试模式完成*/");
            }
            catch (System.Exception ex)
            {
                SystemLogger.Log("/*进入测试模式!*/", ex);
            }

        }

    }
}
