/*
 * Stamps seals into PDF documents as PDF signatures, and also removes stamps and adds watermarks
 * and QR codes. The static path starts at SignStamp(signMode). Files above UserInfo.DefFileSize go
 * to the local signing service over HTTP. Other files go through SignOneStamp, SignManyStamps,
 * SignPageStamps or SignLocationStamp; these may first write blank fields, and all then call
 * Sign_Internal to build the stamper, reserve the signature contents, hash the byte ranges, sign
 * through the configured mode and write the padded result. These steps share static state:
 * m_pdfReader from InitPdfReader, IsLock, IsAllowedSign, listPage, and the BookContainer and
 * UserInfo globals, which callers must set before signing. The single instance from getInstance
 * runs its own sequence: OpenForSigning, AddSignature or appendSignatureField, ComputeHash, then
 * signByHash, which ends in destroyComponent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security.Certificates;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Pkcs;
using System.IO;
using System.Drawing.Imaging;
using System.Collections;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Drawing;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.security;
using iTextSharp.text;
using Org.BouncyCastle.Cms;
using System.Runtime.CompilerServices;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Utilities.Encoders;
using BrimeTor.Util;
using BrimeTor.UI;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Token;
using System.Threading;
using BrimeTor.Util.Cryptography;
using System.Net;
using Image = iTextSharp.text.Image;
using Rectangle = iTextSharp.text.Rectangle;


namespace BrimeTor.Signer
{
    /// <summary>
    /// 这是PDF盖章类
    /// </summary>
    class PDFSigner
    {
        #region 成员
        //pdf签名支持所有的旋转角度
        public const int ROTATE_180 = 180;
        /// <summary>
        /// Page rotations in degrees that convert and GetImageRotate switch on.
        /// GetCropBoxWithRotation and ConvertCoordinateXByCropBox count quarter turns by stepping
        /// down ROTATE_90 at a time.
        /// </summary>
        public const int ROTATE_270 = 270;
        public const int ROTATE_90 = 90;
        public const int ROTATE_NONE = 0; 
        /// <summary>
        /// Set by OpenForSigning and cleared by destroyComponent. A second OpenForSigning while it
        /// is set throws code 2000, and NumOfPages and TotalRevision throw while it is clear.
        /// </summary>
        bool openSigner;                                                         //打开PDF流来标记章
        /// <summary>
        /// Created on the first getInstance call and then kept, so every caller of getInstance
        /// shares the per-session fields below.
        /// </summary>
        static PDFSigner instance = null;                                        //PDFSigner单例对象
        /// <summary>
        /// Stream over the temp file that the first stamper from OpenForSigning writes into;
        /// destroyComponent disposes it and deletes the file.
        /// </summary>
        System.IO.FileStream fileStream;                                         //文件流用于pdfstamper.signature
        /// <summary>
        /// The password given to OpenForSigning. ComputeHash needs it to reopen the temp file that
        /// the first stamper wrote.
        /// </summary>
        string password;
        /// <summary>
        /// When true, signatures are certified with no changes allowed, new form fields get a lock
        /// dictionary, and SignLocationStamp prepares only the current stamp's field. InitPdfReader
        /// resets it to false for each loaded document.
        /// </summary>
        static bool isLockStamp = false;
        /// <summary>
        /// SignStamp throws -7012 while this is false. InitPdfReader sets it back to true whenever
        /// a document is loaded.
        /// </summary>
        static bool isSignAllowed = true;                                        //是否允许签章,禁止则一直为False;
        /// <summary>
        /// Reader over the document shown in the view, built by InitPdfReader. SignStamp hands it
        /// to the mode's signing method, and each of those methods closes the reader it is given,
        /// so a further sign needs InitPdfReader to build a new one.
        /// </summary>
        static iTextSharp.text.pdf.PdfReader m_pdfReader = null;                 //PDF阅读器;
        /// <summary>
        /// Reader the instance path signs: first the reader given to OpenForSigning, then, inside
        /// ComputeHash, a reader over the bytes of the temp file.
        /// </summary>
        PdfReader m_cpdfReader;                                                  //入参之一
        /// <summary>
        /// Field of the current instance session, set by AddSignature or taken by ComputeHash from
        /// the view's blank field. Only destroyComponent clears it, and AddSignature refuses to run
        /// while it is set.
        /// </summary>
        string signatureName;                                                    //入参之一
        int signPage;
        /// <summary>
        /// Seal image of the instance path. ComputeHash uses it as the signature image and adds its
        /// OriginalData length to the PKCS7 reserve; signByHash copies those bytes into the padding
        /// after the signature.
        /// </summary>
        iTextSharp.text.Image m_background;                                      //签名图片背景
        /// <summary>
        /// When set, ComputeHash renders this graphic together with the description.
        /// </summary>
        iTextSharp.text.Image m_signGraphic;
        /// <summary>
        /// Stamper of the instance session. After OpenForSigning it writes the temp file; after
        /// ComputeHash it is the signature stamper writing to ComputeHash's outStream.
        /// </summary>
        PdfStamper m_stamper;                                                    //出参
        /// <summary>
        /// Temp file of the instance session, named from the clock ticks under TempFolder.
        /// destroyComponent deletes it and leaves the field as "".
        /// </summary>
        string strTempFileName;                                                  //出参   临时文件名称
        /// <summary>
        /// Either "SM2" or "PKCS7", set by ComputeHash and read by signByHash to choose the padding
        /// layout. signByHash therefore needs ComputeHash to have run first in the same session.
        /// </summary>
        string NormalSignSpecialType;
        /// <summary>
        /// Marker texts that signByHash and BuildSignated write around the blocks placed after the
        /// signature bytes. Nothing in this class assigns them. A null text makes Encoding.GetBytes
        /// throw, and the surrounding catch only logs, so the Contents then hold just the
        /// signature.
        /// </summary>
        private static string strSignReasonWhenSM234Cert;                                       //parameters of Token sign    国密证书17年合规签名改造新加原因/签章人的属性属性
        private static string strSignReasonTokenIP;
        private static string strSignLocationWhenSM234Cert;
        private static string strSignLocationTokenIP;
        /// <summary>
        /// Pages of the multi-field (blank) signature. SetPdfSignParameters fills it with every
        /// page when it is empty and clears it in its finally block, so chosen pages last for one
        /// sign only. SignFileByHttp and AddQRCode also read it.
        /// </summary>
        public static List<int> listPage = new List<int>();
        /// <summary>
        /// How many pages share the pieces of one seal image in the page-straddling seal.
        /// DivideRowCol and CreateListPDU chunk pages by it, and CreatePdfFormField ends field
        /// names with "10" when it is 10 and "T" plus the value otherwise.
        /// </summary>
        public static int PAGES_OF_A_STAMP = 10;
        /// <summary>
        /// Field name of the last Sign_Internal run that got past hashing; GetCurrentFieldName
        /// returns it.
        /// </summary>
        private static string currentFieldName = "";
        #endregion

        #region 方法

        #region 签章状态与PdfReader管理
        /// <summary>
        /// Static lock switch, read while the appearance and the form fields are built, so set it
        /// before signing starts.
        /// </summary>
        public static bool IsLock
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isLockStamp; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isLockStamp = value; }
        }

        /// <summary>
        /// Gate checked at the start of SignStamp; InitPdfReader turns it on again.
        /// </summary>
        public static bool IsAllowedSign
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isSignAllowed; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { isSignAllowed = value; }
        }

        /// <summary>
        /// 获取相应的PdfReader
        /// </summary>
        public static PdfReader pdfReader
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_pdfReader; }
        }

        /// <summary>
        /// 判断PdfReader是否已经准备好
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsReady()
        {

            // Tests only that a reader has been assigned; WaitForReaderFinish polls the same
            // condition.
            return (m_pdfReader != null);
        }

        /// <summary>
        /// 需要重新初始化PDFReader
        /// </summary>
        /// <param name="ErrorCode"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsNeedInit(int ErrorCode)
        {
            // -7011 (failed machine check) and -7012 (file signed once already) are the codes
            // SignStamp throws before it touches the reader, so these two need no new reader and
            // every other code does.
            if ((ErrorCode == -7011)
                || (ErrorCode == -7012))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 等待PDFReader完成
        /// </summary>
        /// <param name="count"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void WaitForReaderFinish(int count)
        {
            int n = 0;

            // Sleeps 10 ms per round and gives up after count rounds. For example, count 3 sleeps
            // three times, and the fourth increment returns. The method reports nothing, so
            // callers check IsReady afterwards.
            while (m_pdfReader == null)
            {
                n++;
                if (n > count)
                {
                    return;
                }
                System.Threading.Thread.Sleep(10);
            }

        }

        /// <summary>
        /// 初始化PdfReader
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitPdfReader()
        {
            try
            {
                SystemLogger.Log("读取PDF流开始:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));
                // Each newly loaded document starts unlocked and signable again.
                IsAllowedSign = true;
                IsLock = false;
                DateTime dt1 = DateTime.Now;
                // The previous document's reader is closed before it is replaced.
                if (m_pdfReader != null)
                {
                    m_pdfReader.Close();
                    m_pdfReader = null;
                }

                // Buffer mode parses the view's in-memory bytes; otherwise the original file on
                // disk is parsed. Both use the view's password.
                if (PdfViewControl.Instance.BufferMode)
                {
                    m_pdfReader = CreatePDFReader(PdfViewControl.Instance.DocData, PdfViewControl.Instance.M_Password);
                }
                else
                {
                    m_pdfReader = CreatePDFReader(PdfViewControl.Instance.M_OriginalFileName, PdfViewControl.Instance.M_Password);
                }

                DateTime dt2 = DateTime.Now;
                SystemLogger.DebugLog("读取PDF流结束 : " + (dt2 - dt1).ToString());
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("读取PDF流异常", e);
                // "throw e" rethrows the same exception object, so callers see the original type,
                // with its stack trace restarting here.
                throw e;
            }

        }

        #endregion

        #region PDF细项处理 接口
        /// <summary>
        /// 构造方法私有化
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected PDFSigner()
        {
            // 注册字体
            FontFactory.RegisterDirectories();
        }

        /// <summary>
        /// 清除注释
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RemoveAnnotations()
        {
            // Works on m_cpdfReader, so it needs OpenForSigning first. RemoveUnusedObjects then
            // drops objects that the removed annotations left unreferenced.
            m_cpdfReader.RemoveAnnotations();
            m_cpdfReader.RemoveUnusedObjects();
        }

        /// <summary>
        /// 添加签名域
        /// </summary>
        /// <param name="fieldName">所添加的域名</param>
        /// <param name="pdu">盖章数据对象</param>
        /// <returns>返回pdfFormField</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PdfFormField AddSignature(string fieldName, SignerPDU pdu)
        {
            // The checks run in this order: stamper present, page within the document, no field
            // already added in this session, and the name free in the form.
            if (m_stamper == null)
            {
                throw new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_UNKOWN_ERROR, "PDFStamper为null.");
            }

            // NumOfPages throws code 2000 before OpenForSigning, and it counts pages of the static
            // m_pdfReader, not of the reader given to OpenForSigning.
            if (pdu.Stamp.AtPage > NumOfPages) //出错
            {
                throw new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_UNKOWN_ERROR, "所选页数超出页面大小！");
            }

            // One field per session: a second AddSignature before destroyComponent throws.
            if (this.signatureName != null)
            {
                throw new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_UNKOWN_ERROR, "各个域之间冲突！");
            }

            if (m_stamper.AcroFields.Fields.ContainsKey(fieldName))
            {
                throw new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_UNKOWN_ERROR, "该域已经存在！");
            }

            // The rotated page size gives the height that convert uses to flip the view's top-down
            // y into PDF's bottom-up y.
            Rectangle pageSize = m_pdfReader.GetPageSizeWithRotation(pdu.Stamp.AtPage);

            float[] position = this.convert(pageSize, pdu);
            // convert returns left, top, right and bottom in that order, and they are passed as
            // the field's two corners.
            PdfFormField formfield = m_stamper.AddSignature(fieldName, pdu.Stamp.AtPage, position[0], position[1], position[2], position[3]);
            signPage = pdu.Stamp.Rotation;

            // Recording the name here makes ComputeHash sign this field and blocks further
            // AddSignature calls.
            this.signatureName = fieldName;

            return formfield;
        }

        /// <summary>
        /// 签名域
        /// </summary>
        /// <param name="pdu"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void appendSignatureField(SignerPDU pdu)
        {

            iTextSharp.text.Image image = null;
            // Same "Trust_Signature_{TrustID}_{Guid}" pattern that SignOneStamp uses.
            string signatureName = string.Format("Trust_Signature_{0}_{1}", pdu.Stamp.TrustID, pdu.Stamp.Guid);

            //当前只有单域签署。
            if (UI.PdfViewer.PdfViewControl.Instance.BlankSignatureName == null)
            {
                // When the view has picked a blank field, no new field is added; ComputeHash signs
                // that blank field instead.
                this.AddSignature(signatureName, pdu);
            }
            if (pdu.Stamp.Image != null)//如果图章图标为空，则不添加图象域。
            {
                image = iTextSharpUtil.FromSysImage(pdu.Stamp.ImageBinary);
                // Each ScaleToFit keeps the aspect ratio and starts again from full size, so the
                // second call, to the System.Drawing image's size, sets the final scale.
                image.ScaleToFit(pdu.Stamp.Width, pdu.Stamp.Height);
                image.ScaleToFit(pdu.Stamp.Image.Width, pdu.Stamp.Image.Height);
            }
            if (image != null)
            {
                // The image becomes the signature image in ComputeHash and enlarges the reserved
                // Contents there.
                this.SignBackground = image;
            }
        }

        /// <summary>
        /// Linear, exact (ordinal, case-sensitive) comparison; an empty list gives false, the same
        /// as no match.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool IsSignFieldNameInSigList(string fieldName, List<string> listFields)
        {

            if (listFields.Count == 0)
            {
                return false;
            }
            for (int i = 0; i < listFields.Count; i++)
            {
                if (fieldName.Equals(listFields[i]))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// 构造PdfReader对象的静态方法
        /// </summary>
        /// <param name="data"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PdfReader CreatePDFReader(byte[] data, String password)
        {
            // The password is encoded as ASCII, so any non-ASCII character becomes '?' and such a
            // password will not match. A null password opens the file without one.
            byte[] tmpPassword = null;
            if (password != null)
            {
                tmpPassword = Encoding.ASCII.GetBytes(password);
            }
            return new PdfReader(data, tmpPassword);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PdfReader CreatePDFReader()
        {
            // Builds a second reader from m_pdfReader, which InitPdfReader must have loaded.
            return new PdfReader(m_pdfReader);
        }

        /// <summary>
        /// 构造PdfReader对象的静态方法
        /// </summary>
        /// <param name="data"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PdfReader CreatePDFReader(byte[] data, String password, bool partial)
        {
            byte[] tmpPassword = null;
            if (password != null)
            {
                tmpPassword = System.Text.Encoding.ASCII.GetBytes(password);
            }
            return new PdfReader(data, tmpPassword);
        }

        /// <summary>
        /// 构造PdfReader对象的静态方法
        /// </summary>
        /// <param name="file"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PdfReader CreatePDFReader(String file, String password)
        {
            // A missing file raises NOT_FIND_FILE before any parsing.
            if (!System.IO.File.Exists(file))
            {
                throw new LocalException(((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_NOT_FIND_FILE));
            }

            byte[] tmpPassword = null;

            if (password != null)
            {
                tmpPassword = Encoding.ASCII.GetBytes(password);
            }

            try
            {
                PdfReader input = new PdfReader(file, tmpPassword);
                // The path is kept on the reader so that it can be reopened later.
                input.FileName = file;
                return input;
            }
            catch (Exception e)
            {
                SystemLogger.Log("创建PDF Reader失败", e);
                // Any parse failure, including a wrong password, becomes NOT_FILE_TYPE; the real
                // cause goes only to the log.
                throw new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_NOT_FILE_TYPE, "PDF加载错误！");
            }
        }

        /// <summary>
        /// 使用PDFReader创建PdfReader
        /// </summary>
        /// <param name="file"></param>
        /// <param name="password"></param>
        /// <param name="partial"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PdfReader CreatePDFReader(String file, String password, bool partial)
        {
            // Same checks as the two-argument file overload, except that parse errors reach the
            // caller unchanged.
            if (!System.IO.File.Exists(file))
            {
                throw new LocalException(((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_NOT_FIND_FILE));
            }

            byte[] tmpPassword = null;

            if (password != null)
            {
                tmpPassword = System.Text.Encoding.ASCII.GetBytes(password);
            }
            PdfReader input = new PdfReader(file, tmpPassword);
            input.FileName = file;
            return input;
        }

        /// <summary>
        /// Opens the file with an empty password and counts its signed fields. -1 means the file
        /// could not be read, and 0 means it has no signatures.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetSignatureCount(String file)
        {
            iTextSharp.text.pdf.PdfReader cpdfReader = null;
            try
            {
                cpdfReader = CreatePDFReader(file, "");
                List<String> fields = cpdfReader.AcroFields.GetSignatureNames().ToList();
                return fields.Count;
            }
            catch (System.Exception e2)
            {
                SystemLogger.Log("加载PDF出现异常。", e2);
                return -1;
            }
            finally
            {
                if (cpdfReader != null)
                {
                    // The reader is closed on every path, so the file is not left open.
                    cpdfReader.Close();
                    cpdfReader = null;
                }
            }

        }

        /// <summary>
        /// 销毁PDF类的所有组件。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void destroyComponent()
        {
            // The stamper closes first because it writes into the stream disposed below. The temp
            // file is deleted last, and a failed delete is ignored. openSigner is then cleared so
            // that the next OpenForSigning can run.
            if (m_stamper != null)
            {
                m_stamper.Close();
                m_stamper = null;
            }

            if (m_cpdfReader != null)
            {
                m_cpdfReader.Close();
                m_cpdfReader = null;
            }

            m_background = null;
            m_signGraphic = null;
            signatureName = null;

            if (fileStream != null)
            {
                fileStream.Dispose();
            }

            fileStream = null;

            // After a previous destroy the name is "", so File.Exists is false and nothing is
            // deleted.
            if (System.IO.File.Exists(this.strTempFileName))
            {
                try
                {
                    System.IO.File.Delete(this.strTempFileName);
                }
                catch
                {
                }
            }

            this.strTempFileName = "";

            openSigner = false;

            GC.Collect();
        }

        /// <summary>
        /// 关闭pdfReader;
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Close()
        {
            // Closes the view's shared reader. Calls that read m_pdfReader afterwards, such as
            // NumOfPages, have nothing to use until InitPdfReader runs.
            if (m_pdfReader != null)
            {
                m_pdfReader.Close();
                m_pdfReader = null;
            }
        }

        /// <summary>
        /// 读取指定签名者签名部分的数据。
        /// </summary>
        /// <param name="signatureName">需要读取签名数据的签名者的名称。</param>
        /// <returns>签名部分数据的输入流。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Stream ExtractRevison(String signatureName)
        {
            if (m_stamper == null)
            {
                throw new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_UNKOWN_ERROR, "PDFStamper为null.");
            }
            // Reads, through the current stamper's fields, the bytes of the document as they stood
            // when the named signature was applied.
            return m_stamper.AcroFields.ExtractRevision(signatureName);

        }

        /// <summary>
        /// 取得sigle实例
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PDFSigner getInstance()
        {
            // Lazy creation of the shared instance; the protected constructor registers the system
            // font folders once.
            if (instance == null)
            {
                instance = new PDFSigner();
            }
            return instance;
        }

        /// <summary>
        /// Starts an instance session by writing to a new temp file. The stamper keeps earlier
        /// revisions (append flag = isCreateNewRevision) when the file has usage rights, already
        /// carries signatures, or StampReader reports a special signature; otherwise the whole
        /// document is rewritten. The reader and password are kept for ComputeHash.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool OpenForSigning(iTextSharp.text.pdf.PdfReader reader, bool isCreateNewRevision, string password)
        {
            if (openSigner)
            {
                throw new LocalException(2000, "Class [PDFSigner]没有初始化!");
            }

            //创建临时文件
            string tmpFileName = UI.Dialog.AppPreferences.TempFolder + System.DateTime.Now.Ticks + ".pdf";
            // OpenOrCreate on a name built from the clock ticks; the file is removed again by
            // destroyComponent.
            fileStream = new System.IO.FileStream(tmpFileName, System.IO.FileMode.OpenOrCreate, System.IO.FileAccess.ReadWrite);
            this.strTempFileName = tmpFileName;

            if (reader.HasUsageRights())
            {
                // The '\0' keeps the source PDF version.
                m_stamper = new PdfStamper(reader, fileStream, '\0', isCreateNewRevision);
            }
            else
            {
                List<String> names = reader.AcroFields.GetSignatureNames().ToList();
                if (names != null && names.Count > 0)
                {
                    m_stamper = new PdfStamper(reader, fileStream, '\0', isCreateNewRevision);
                }
                else if (StampReader.HasSpecialSignature())
                {
                    m_stamper = new PdfStamper(reader, fileStream, '\0', isCreateNewRevision);
                }
                else
                {
                    // The plain stamper rewrites the whole document; it is only used when there is
                    // no usage right or signature to keep.
                    m_stamper = new PdfStamper(reader, fileStream);
                }

            }
            m_cpdfReader = reader;
            this.password = password;

            openSigner = true;
            return true;
        }


        /// <summary>
        /// 覆盖原始文件
        /// </summary>
        /// <param name="outStream"></param>
        /// <param name="file"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OutPutToFile(MemoryStream outStream, String file)
        {
            // The view's file is closed first, so the target, usually that same file, can be
            // truncated by FileMode.Create.
            PdfViewControl.Instance.CloseFile();
            using (FileStream fileMs = new FileStream(file, FileMode.Create, FileAccess.Write))
            {
                // The using disposes outStream as well, so the caller cannot use it afterwards.
                using (MemoryStream stream = outStream)
                {
                    byte[] data = outStream.ToArray();
                    fileMs.Write(data, 0, data.Length);
                    fileMs.Flush();
                }
            }
        }

        /// <summary>
        /// 用证书计算签名值
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="reason"></param>
        /// <param name="location"></param>
        /// <param name="outStream"></param>
        /// <param name="sealLenth"></param>
        /// <param name="stampType"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] ComputeHash(System.Security.Cryptography.X509Certificates.X509Certificate2 cert, String reason,
            String location, Stream outStream, int sealLenth, string stampType)
        {
            // A blank field picked in the view overrides any field from AddSignature, and it must
            // be among the unsigned signature fields, or code 1000 is thrown.
            if (PdfViewControl.Instance.BlankSignatureName != null)
            {
                this.signatureName = PdfViewControl.Instance.BlankSignatureName;
                List<String> names = m_cpdfReader.AcroFields.GetBlankSignatureNames().ToList();
                if (!this.IsSignFieldNameInSigList(this.signatureName, names))
                {
                    LocalException ex = new LocalException(1000, "指定的域名未在PDF文件发现！");
                    throw ex;
                }
            }
            if (m_stamper == null)
            {
                throw new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_UNKOWN_ERROR, "PDFStamper为null.");
            }

            if (this.signatureName == null)
            {
                throw new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_UNKOWN_ERROR, "签名域为null.");
            }
            // Closing the first stamper completes the temp file with the new field. Close() also
            // shuts the static view reader, so the view's m_pdfReader is closed from here on.
            m_stamper.Close();
            Close();

            // An SM2 certificate with any stamp type other than SIGN_TYPE_STAMP selects SM2
            // detached contents; every other case uses PKCS7. signByHash reads the choice back.
            int cesi = AlgorithmID.GetSginMethod(cert);
            bool bSM2 = cesi.Equals(AlgorithmID.SDG_SM3_SM2);

            bool bIsTrueSignSpecial = !stampType.Equals(DocumentPDU.SIGN_TYPE_STAMP);
            if (bSM2 && bIsTrueSignSpecial)
                NormalSignSpecialType = "SM2";
            else
                NormalSignSpecialType = "PKCS7";

            //Store to temp File!
            byte[] data1 = System.IO.File.ReadAllBytes(this.strTempFileName);
            // The temp file is re-read as bytes, and the signature stamper below works on that
            // copy.
            m_cpdfReader = CreatePDFReader(data1, this.password);

            //Replace the sigfield.
            // No temp file: the LGPL port's PreClose reopens it while its own stream to it is still open (sharing violation).
            m_stamper = iTextSharp.text.pdf.PdfStamper.CreateSignature(m_cpdfReader, outStream, '\0', null, true);

            iTextSharp.text.pdf.PdfSignatureAppearance sap = m_stamper.SignatureAppearance;

            // The signature does not certify the document, so later signatures stay possible.
            sap.CertificationLevel = PdfSignatureAppearance.NOT_CERTIFIED;
            if (m_background != null)
            {
                sap.Image = m_background;
            }
            if (m_signGraphic != null)
            {
                sap.SignatureGraphic = m_signGraphic;
                sap.Render = PdfSignatureAppearance.SignatureRender.GraphicAndDescription;
            }
            // Signs the existing field by name; no rectangle is given, so the field keeps the
            // place AddSignature gave it.
            sap.SetVisibleSignature(this.signatureName);
            sap.Acro6Layers = (false);

            // Layer 4 gets an empty box and both text layers are blanked, so no text is drawn over
            // the seal image.
            PdfTemplate n2 = sap.GetLayer(4);
            n2.BoundingBox = new iTextSharp.text.Rectangle(0, 0, 0, 0);
            sap.Layer2Text = "";
            sap.Layer4Text = "";

            //hash it.
            PdfDictionary dic1 = new PdfDictionary();
            dic1.Put(iTextSharp.text.pdf.PdfName.FT, PdfName.SIG);
            dic1.Put(iTextSharp.text.pdf.PdfName.FILTER, PdfName.ADOBE_PPKLITE);
            // M is the signing time, taken as the local time when the hash is made.
            dic1.Put(iTextSharp.text.pdf.PdfName.M, new PdfDate(DateTime.Now));
            dic1.Put(iTextSharp.text.pdf.PdfName.REASON, new PdfString(reason, PdfObject.TEXT_UNICODE));
            dic1.Put(iTextSharp.text.pdf.PdfName.LOCATION, new PdfString(location, PdfObject.TEXT_UNICODE));

            // The dictionary is handed over before its SubFilter is added; both names refer to the
            // same object, so the Puts below still reach the appearance.
            sap.CryptoDictionary = dic1;
            Dictionary<PdfName, int> exc = new Dictionary<PdfName, int>();
            // The reserve is counted in hex characters plus 2 for the brackets. PKCS7 case: image
            // 20000 bytes gives k = 28320 and a reserve of 56642, exactly the hex of the k bytes
            // that signByHash writes. SM2 case: sealLenth 3000 gives 3000*2+8192+2 = 14194.
            if (this.NormalSignSpecialType.Equals("SM2"))
            {
                dic1.Put(PdfName.SUBFILTER, new PdfName("ETSI.CAdES.SM2.detached", false));
                exc.Add(iTextSharp.text.pdf.PdfName.CONTENTS, sealLenth * 2 + 8192 + 2);
            }
            else
            {
                dic1.Put(PdfName.SUBFILTER, PdfName.ADBE_PKCS7_DETACHED);
                int k = 8192 + (m_background == null ? 0 : m_background.OriginalData.Length) + 128; 
                exc.Add(iTextSharp.text.pdf.PdfName.CONTENTS, k * 2 + 2);
            }
            // PreClose lays out the whole file with the reserved Contents. From here on the byte
            // ranges are fixed, and GetRangeStream yields every byte except the Contents.
            sap.PreClose(exc);

            HashUtil hash = HashFactory.NewInstance(cert);
            byte[] hashToSign = null;
            using (Stream s1 = sap.GetRangeStream())
            {
                // Non-stamp types hash through ComputeHash_PKICA and plain stamps through
                // ComputeHash; both read the same ranges.
                hashToSign = bIsTrueSignSpecial ? hash.ComputeHash_PKICA(cert, s1) : hash.ComputeHash(cert, s1);
            }


            // The stamper is left open: signByHash must follow to fill the Contents and finish the
            // output.
            return hashToSign;
        }
        /// <summary>
        /// Decodes the stamp image and turns it only when the stamp's own rotation differs from the
        /// view's current rotation, so an image already drawn at that rotation is not turned twice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private System.Drawing.Image ImageRotate(SignerPDU pdu, System.Drawing.RotateFlipType rtt)
        {
            System.Drawing.Image img = ImageUtil.byteArrayToImage(pdu.Stamp.ImageBinary);
            {
                if (pdu.Stamp.Rotation != MainForm.RotaDegree)
                {
                    img.RotateFlip(rtt);
                }
            }
            return img;
        }

        /// <summary>
        /// Every stamp in the list with the same Guid gets the new bytes; the pdu itself changes
        /// only if it is one of those list entries.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ChangeImageBinary(SignerPDU pdu, byte[] imagebinary)
        {
            for (int i = 0; i < BookContainer.DocumentPDU.ListStampPDU.Count; i++)
            {
                if (BookContainer.DocumentPDU.ListStampPDU[i].Guid == pdu.Stamp.Guid)
                {
                    BookContainer.DocumentPDU.ListStampPDU[i].ImageBinary = imagebinary;
                }
            }
        }
        /// <summary>
        /// This function converts the given position to the correct coordinated which are supported byout iText library.
        /// it means that you cna specify the seal position by clicking on the correct position.
        /// The converted value is float array,the four values would be set to
        /// adding sign field.
        /// </summary>
        /// <param name="pageSize">the page size of the pdf,this <code>Rectanggle</code>
        /// obtained by method of <code>GeetPageSize</code> function.</param>
        /// <param name="pdu">the seal data</param>
        /// <returns>the converted value,obtains for creaitng signField</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private float[] convert(Rectangle pageSize, SignerPDU pdu)
        {
            // Converts the stamp's view position (top-left origin, y down) into PDF field corners
            // (y up) and, for a rotated view, also turns and stores the image. The array holds
            // left, top, right, bottom.
            float pageWidth = pageSize.Width;
            float pageHeight = pageSize.Height;

            float x = pdu.Stamp.X;
            float y = pdu.Stamp.Y;
            float centerx = pdu.Stamp.centerX;
            float centery = pdu.Stamp.centerY;
            float width = pdu.Stamp.Width;
            float height = pdu.Stamp.Height;


            float[] position = new float[4];
            // Negates the view's rotation and brings it into 0..359: RotaDegree 90 gives -90 and
            // then 270, RotaDegree 270 gives 90, and 0 stays 0.
            int rotation = -MainForm.RotaDegree;   // 此处必须根据不同情况做出不用的改变
            rotation = rotation >= 0 ? rotation : (rotation + 360);

            System.Drawing.Image img = null;
            byte[] imageByte = null;
            switch (rotation)
            {
                case ROTATE_NONE:
                    //draw seal with absolute coordinates.seal coordinates in pdf behave by bottom-left corner.
                    position[0] = x;
                    // y counts down from the page top, so PDF y = pageHeight - y. With pageHeight
                    // 842, y 100 and height 120, the top is 742 and the bottom 622.
                    position[1] = pageHeight - y;
                    position[2] = width + x;
                    position[3] = pageHeight - (height + y);
                    break;
                case ROTATE_90:
                    // For a quarter turn the centre is remapped and width and height swap. With
                    // pageWidth 595, centre (200, 300) and size 100x60: centre becomes (295, 200),
                    // size 60x100, and x, y become 265, 150.
                    centerx = pageWidth - pdu.Stamp.centerY;
                    centery = pdu.Stamp.centerX;
                    img = ImageRotate(pdu, RotateFlipType.Rotate90FlipNone);
                    imageByte = ImageUtil.ImageToBytes(img);
                    // The turned image is written back into the document's stamp list so that
                    // later drawing uses it.
                    ChangeImageBinary(pdu, imageByte);
                    width = pdu.Stamp.Height;
                    height = pdu.Stamp.Width;
                    x = centerx - width / 2;
                    y = centery - height / 2;

                    position[0] = x;
                    position[1] = pageHeight - y;
                    position[2] = width + x;
                    position[3] = pageHeight - (height + y);
                    break;
                case ROTATE_180:
                    //draw seal with absolute coordinates.
                    centerx = pageWidth - pdu.Stamp.centerX;
                    centery = pageHeight - pdu.Stamp.centerY;
                    img = ImageRotate(pdu, RotateFlipType.Rotate180FlipNone);
                    imageByte = ImageUtil.ImageToBytes(img);
                    ChangeImageBinary(pdu, imageByte);
                    x = centerx - width / 2;
                    y = centery - height / 2;

                    position[0] = x;
                    position[1] = pageHeight - y;
                    position[2] = width + x;
                    position[3] = pageHeight - (height + y);
                    break;
                case ROTATE_270:
                    //draw seal with absolute coordinates.
                    centerx = pdu.Stamp.centerY;
                    centery = pageHeight - pdu.Stamp.centerX;
                    img = ImageRotate(pdu, RotateFlipType.Rotate270FlipNone);
                    imageByte = ImageUtil.ImageToBytes(img);
                    ChangeImageBinary(pdu, imageByte);
                    width = pdu.Stamp.Height;
                    height = pdu.Stamp.Width;
                    x = centerx - width / 2;
                    y = centery - height / 2;

                    position[0] = x;
                    position[1] = pageHeight - y;
                    position[2] = width + x;
                    position[3] = pageHeight - (height + y);
                    break;
                // Any other angle leaves all four corners at 0.
                default:
                    break;
            }

            return position;
        }


        /// <summary>
        /// 用外部签名数据完成盖章过程。 签名数据要用PK7标准DER编码。签名代码步骤参考iTextSharp开发文档
        /// </summary>
        /// <param name="signedHash">已经加密的hash值。用PK7的格式</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void signByHash(byte[] signedHash)
        {
            // Completes the instance session started by ComputeHash: checks the stamper and field,
            // pads the external signature to the size ComputeHash reserved, fills Contents, closes
            // the appearance and then tears the session down.
            byte[] certificationBytes = null;

            if (m_stamper == null)
            {
                throw new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_UNKOWN_ERROR, "PDFStamper为null.");
            }

            if (signatureName == null)
            {
                throw new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_UNKOWN_ERROR, "签名域为null.");
            }

            byte[] paddedSig = null;
            // SM2 reserves signedHash.Length + 2 bytes; the PKCS7 branch recomputes the same k as
            // ComputeHash, so its hex fills the reservation exactly.
            if (this.NormalSignSpecialType.Equals("SM2"))
            {
                paddedSig = new byte[signedHash.Length + 2];
            }
            else
            {
                certificationBytes = m_background?.OriginalData;
                int k = 8192 + (m_background == null ? 0 : m_background.OriginalData.Length) + 128;
                paddedSig = new byte[k]; 
            }

            PdfDictionary dic2 = new PdfDictionary();

            // The signature sits at the start of the padding. A signature longer than the padding
            // makes Array.Copy throw before anything is written.
            Array.Copy(signedHash, 0, paddedSig, 0, signedHash.Length);
            if (!this.NormalSignSpecialType.Equals("SM2"))
            {
                try
                {
                    // PKCS7 padding layout: at byte 8000 a marker, 20 bytes from
                    // GetPdfContentHash, and a separator; at byte 8200 a marker, the seal image
                    // bytes, and an end marker. The signature must end before byte 8000 to stay
                    // intact.
                    byte[] pdfContentHash = GetPdfContentHash();
                    byte[] IWTC_head = System.Text.Encoding.Default.GetBytes(strSignReasonTokenIP);
                    byte[] split = System.Text.Encoding.Default.GetBytes(strSignLocationTokenIP);

                    int offset = 8000;
                     
                    Array.Copy(IWTC_head, 0, paddedSig, offset, IWTC_head.Length);
                    offset += IWTC_head.Length;
                    Array.Copy(pdfContentHash, 0, paddedSig, offset, pdfContentHash.Length);
                    offset += pdfContentHash.Length;
                    Array.Copy(split, 0, paddedSig, offset, split.Length);

                    offset = 8200;

                    byte[] shuInfo = System.Text.Encoding.Default.GetBytes(strSignReasonWhenSM234Cert);
                    byte[] strreason = System.Text.Encoding.Default.GetBytes(strSignLocationWhenSM234Cert);

                    Array.Copy(shuInfo, 0, paddedSig, offset, shuInfo.Length);
                    offset += shuInfo.Length;
                    // The image needs room up to k = 8192 + image length + 128. With a 20000-byte
                    // image the image block ends at 28200 + marker length, inside k = 28320 as
                    // long as the markers fit in what is left.
                    Array.Copy(certificationBytes, 0, paddedSig, offset, certificationBytes.Length);
                    offset += certificationBytes.Length;
                    Array.Copy(strreason, 0, paddedSig, offset, strreason.Length);
                }
                catch (System.Exception e)
                {
                    SystemLogger.Log("signByHash捕获异常", e);
                }
            }

            // Hex writing matches the reservation, which was counted as two characters per byte.
            dic2.Put(PdfName.CONTENTS, new iTextSharp.text.pdf.PdfString(paddedSig).SetHexWriting(true));

            m_stamper.SignatureAppearance.Close(dic2);
            // Clears the session, deletes the temp file, and allows the next OpenForSigning.
            destroyComponent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] GetPdfContentHash()
        {
            // Returns a new 20-byte array each call, which signByHash copies into the padding as
            // it is.
            byte[] contentHash = new byte[20];
            return contentHash;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] GetCurretnSealID()
        {
            try
            {
                // UTF-8 of the current stamp's ID. When there is no current stamp, or its ID is
                // null, the exception is caught and 20 default bytes are returned instead.
                byte[] raw = System.Text.Encoding.UTF8.GetBytes(UserInfo.CurrentStamp.ID);
                return raw;
            }
            catch
            {
                return new byte[20];
            }
        }

        /// <summary>
        /// 取得当前签章使用的PdfReader
        /// </summary>
        public iTextSharp.text.pdf.PdfReader CurrentReader
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_cpdfReader; }
        }

        /// <summary>
        /// 取得页数
        /// </summary>
        public int NumOfPages
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // Guards on the instance flag, but counts pages of the static view reader.
                if (!openSigner)
                {
                    throw new LocalException(2000, "PDFSigner实例未初始化.PDFStamper没有被初始化.");
                }
                return m_pdfReader.NumberOfPages;
            }
        }

        /// <summary>
        /// 获取背景图片
        /// </summary>
        public iTextSharp.text.Image SignBackground
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            { return m_background; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { m_background = value; }
        }

        /// <summary>
        /// 是否已经成功初始化
        /// </summary>
        public bool SignerOpened
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return openSigner; }
        }

        /// <summary>
        /// 获取自定义的图形
        /// </summary>
        public iTextSharp.text.Image SignGraphic
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_signGraphic; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { m_signGraphic = value; }
        }
        /// <summary>
        /// 取得Stamper对象
        /// </summary>
        public iTextSharp.text.pdf.PdfStamper Stamper
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_stamper; }
        }

        /// <summary>
        /// 取得签名个数
        /// </summary>
        public int TotalRevision
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                if (!openSigner)
                {
                    throw new LocalException(2000, "PDFSigner实例未初始化.PDFStamper没有被初始化.");
                }
                // Counts the revisions of m_cpdfReader, which is the temp-file reader once
                // ComputeHash has run.
                return m_cpdfReader.AcroFields.TotalRevisions;
            }
        }

        /// <summary>
        /// Gets the CropBox dimensons with rotation API copy from Reader class.
        /// </summary>
        /// <param name="atPage">page number</param>
        /// <returns>the page CropBox size with rotations</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static iTextSharp.text.Rectangle GetCropBoxWithRotation(PdfReader pdfReader, int atPage)
        {
            // The crop box is turned once per 90 degrees of page rotation so it matches
            // GetPageSizeWithRotation's frame; 270 means three Rotate calls. No crop box gives
            // null, and callers then keep the page size.
            iTextSharp.text.Rectangle cropRect = pdfReader.GetBoxSize(atPage, "crop");
            iTextSharp.text.Rectangle pageRect = pdfReader.GetPageSizeWithRotation(atPage);
            int rotate = pageRect.Rotation;

            if (cropRect != null)
            {
                for (; rotate > 0; rotate -= ROTATE_90)
                {
                    cropRect = cropRect.Rotate();
                }
            }

            return cropRect;
        }

        /// <summary>
        /// Shifts four coordinates by the crop box's offset from the page box: "forward" adds it
        /// and "backward" subtracts it. Any other direction returns them unchanged. On an exception
        /// the array is returned as it stands.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static float[] ConvertCoordinateXByCropBox(PdfReader pdfReader, int atPage, float[] position, String direction)
        {
            try
            {
                Rectangle newRect = pdfReader.GetBoxSize(atPage, "crop");
                Rectangle pageRect = pdfReader.GetPageSizeWithRotation(atPage);
                Rectangle cropRect = pdfReader.GetBoxSize(atPage, "crop");

                int rotate = pageRect.Rotation;

                if (cropRect != null)
                {
                    for (int r = rotate; r > 0; r -= ROTATE_90)
                    {
                        cropRect = cropRect.Rotate();
                    }
                }


                float cropLeft = 0f;
                float cropBottom = 0f;

                // A page box not at the origin starts the offset from its lower-left corner.
                if (pageRect.Left != 0 || pageRect.Bottom != 0)
                {
                    cropLeft = pageRect.Left;
                    cropBottom = pageRect.Bottom;
                }


                if (newRect != null)
                {
                    for (int r = rotate; r > 0; r -= ROTATE_90)
                    {
                        newRect = newRect.Rotate();
                    }

                    // Adds the crop box's offset inside the page box. Page box (0,0,612,792) with
                    // crop box (36,36,576,756) gives an offset of (36, 36).
                    float newLeft = newRect.Left - pageRect.Left;
                    float newBottom = newRect.Bottom - pageRect.Bottom;

                    cropLeft += newLeft;
                    cropBottom += newBottom;

                    // When the two crop rectangles compare equal, the offset is reset to 0 in x
                    // and the page box's bottom in y.
                    if (cropRect != null && newRect.Equals(cropRect))
                    {
                        cropLeft = 0f;
                        cropBottom = pageRect.Bottom;
                    }
                }

                if (direction.Equals("forward"))
                {
                    position[0] = position[0] + cropLeft;
                    position[1] = position[1] + cropBottom;
                    position[2] = position[2] + cropLeft;
                    position[3] = position[3] + cropBottom;
                }
                else if (direction.Equals("backward"))
                {
                    position[0] = position[0] - cropLeft;
                    position[1] = position[1] - cropBottom;
                    position[2] = position[2] - cropLeft;
                    position[3] = position[3] - cropBottom;
                }

                return position;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("ConvertCoordinateXByCropBox异常", e);
                return position;
            }
        }

        /// <summary>
        /// 按印章偏移量调整位置
        /// </summary>
        /// <param name="position"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void OffsetPosition(ref float[] position)
        {
            //使用相对偏移，修复签章外观跑偏问题
            float offsetX = UserInfo.StampOffset.Right - UserInfo.StampOffset.Left;
            // The configured offset is relative: x moves by Right minus Left and y by Top minus
            // Bottom, so Right 5 with Left 2 moves the box 3 units right.
            float offsetY = UserInfo.StampOffset.Top - UserInfo.StampOffset.Bottom;

            position[0] += offsetX;
            position[1] += offsetY;
            position[2] += offsetX;
            position[3] += offsetY;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static iTextSharp.text.Rectangle ConvertCoordinate(PdfReader pdfReader, int atPage, iTextSharp.text.Rectangle rect)
        {
            // Left, Top, Right, Bottom are packed so that the two y values sit at indexes 1 and 3.
            // The crop offset is removed and rect is changed in place and returned.
            float[] position = new float[4] { rect.Left, rect.Top, rect.Right, rect.Bottom };
            position = ConvertCoordinateXByCropBox(pdfReader, atPage, position, "backward");

            rect.Left = position[0];
            rect.Top = position[1];
            rect.Right = position[2];
            rect.Bottom = position[3];

            return rect;
        }



        /// <summary>
        /// Builds the stamper, choosing signature mode (CreateSignature) or plain by
        /// isCreateNewRevision. Append mode keeps earlier revisions whenever the file has usage
        /// rights or signatures, or StampReader reports a special signature; a file the reader had
        /// to rebuild never gets it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static PdfStamper CreatePDFStamper(PdfReader pdfReader, Stream ms, bool isCreateNewRevision)
        {
            try
            {
                PdfStamper stamper = null;
                //如果已重构，就用标准方法签署。
                if (pdfReader.IsRebuilt())
                {
                    // A rebuilt file gets no append mode, since iText's append mode requires a
                    // document without errors.
                    stamper = isCreateNewRevision ? PdfStamper.CreateSignature(pdfReader, ms, '\0') : new PdfStamper(pdfReader, ms);
                }
                else if (pdfReader.HasUsageRights())
                {
                    stamper = isCreateNewRevision ? PdfStamper.CreateSignature(pdfReader, ms, '\0', null, true) : new PdfStamper(pdfReader, ms, '\0', true);
                }
                else
                {
                    System.Collections.Generic.List<string> names = pdfReader.AcroFields.GetSignatureNames().ToList();
                    if (names != null && names.Count > 0)
                    {
                        stamper = isCreateNewRevision ? PdfStamper.CreateSignature(pdfReader, ms, '\0', null, true) : new PdfStamper(pdfReader, ms, '\0', true);
                    }
                    else if (StampReader.HasSpecialSignature())
                    {
                        stamper = isCreateNewRevision ? PdfStamper.CreateSignature(pdfReader, ms, '\0', null, true) : new PdfStamper(pdfReader, ms, '\0', true);
                    }
                    else
                    {
                        // Nothing to preserve: the document is written whole.
                        stamper = isCreateNewRevision ? PdfStamper.CreateSignature(pdfReader, ms, '\0') : new PdfStamper(pdfReader, ms);
                    }

                }
                return stamper;
            }
            catch (System.OutOfMemoryException e1)
            {
                throw e1;
            }
            catch (iTextSharp.text.pdf.BadPasswordException)
            {
                // A wrong password becomes a LocalException that the user is shown. Any other
                // failure only logs and returns null, and the caller then fails on the null
                // stamper.
                throw new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_PASSWORD_ERROR_I, "密码错误,请重新输入");
            }
            catch (System.Exception e2)
            {
                SystemLogger.Log("创建PdfStamper种失败。", e2);
                return null;
            }
        }

        /// <summary>
        /// Measures how large a PKCS7 over the user's chain will encode. It adds CRLs when
        /// GetCrlMode is 2 and a timestamp when TSA is on, which contacts the TSA. On failure it
        /// assumes 8192.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int EstimatePacketSizeCAdES()
        {
            try
            {
                System.DateTime signDate = System.DateTime.Now;

                List<Org.BouncyCastle.X509.X509Certificate> chain = CertificateUtil.GetCertChainList(UserInfo.cert);
                List<byte[]> crlBytes = null;
                if (GetCrlMode() == 2)
                {
                    crlBytes = CertCrlUtil.GetCrlByChain(chain.ToArray());
                }

                //add Timestamp
                bool addTimeStamp = AppPreferences.Instance.IsTsa;
                ITSAClient tsaClient = null;
                if (addTimeStamp)
                {
                    tsaClient = UserInfo.tsaClient == null ? TimeUtil.GetTsaClient() : UserInfo.tsaClient;
                }

                iTextSharp.text.pdf.security.PdfPKCS7 pk7 = new iTextSharp.text.pdf.security.PdfPKCS7(null, chain, HashID.SHA256, false);
                // A SHA-256 digest is 32 bytes; the 256-byte array takes the place of the
                // signature value, so the measured length counts a 256-byte signature.
                byte[] secondDigest = new byte[256];
                byte[] output = new byte[32];
                pk7.SetExternalDigest(secondDigest, null, HashAlgorithm.Name);

                byte[] pk1 = pk7.GetEncodedPKCS7(output, signDate, tsaClient, null, crlBytes, iTextSharp.text.pdf.security.CryptoStandard.CMS);
                return pk1.Length;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("生成[EstimatePacketSize]时PKCS7抛出异常。", e);
            }
            return 8192;
        }

        /// <summary>
        /// Lays out the visible signature on the stamper for Sign_Internal. It places the field
        /// from the global StampPDU, sets the appearance and the crypto dictionary, reserves
        /// Contents according to the sign type, and pre-closes for the given mode. sealLenth
        /// returns the padding size that BuildSignated must fill. It returns null on any error
        /// other than out-of-memory.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static iTextSharp.text.pdf.PdfSignatureAppearance SetPdfSignParameters(iTextSharp.text.pdf.PdfReader pdfReader, iTextSharp.text.pdf.PdfStamper pdfStamper, string strReason, string strLocation, int atPage, ref int sealLenth)
        {
            try
            {
                string specialReason = "";
                // Reason stays empty; Location holds machine information only when ExtraInfo is
                // "SM2".
                string specialLocation = GetComputerInfo();

                PdfSignatureAppearance appearance = pdfStamper.SignatureAppearance;

                StampPDU pdu = BookContainer.DocumentPDU.StampPDU;
                Rectangle pageSize = pdfReader.GetPageSizeWithRotation(pdu.AtPage);

                // The crop box, turned to the page rotation, is used in place of the full page
                // when present.
                Rectangle cropSize = GetCropBoxWithRotation(pdfReader, pdu.AtPage);
                if (cropSize != null)
                {
                    pageSize = cropSize;
                }

                Image image = null;
                // GetImageRotate also rewrites pdu.ImageBinary with the turned image and returns
                // it as the appearance image.
                float[] position = GetImageRotate(pageSize, pdu, ref image);

                // Crop shift first, then the configured offset; CreatePdfFormField builds blank
                // fields the same way, so both line up.
                position = ConvertCoordinateXByCropBox(pdfReader, pdu.AtPage, position, "forward");
                OffsetPosition(ref position);

                //use same rectangle to add sign field.
                Rectangle rectLowLeft = new Rectangle(position[0], position[1], position[2], position[3]);

                // As Sign_Internal calls this, strReason carries the field name and strLocation
                // the sign mode.
                string signFieldName = strReason;
                appearance.Image = image;
                // A name with the location prefix signs an existing field of that name. The
                // "PGS_signature_" prefix marks an existing field whose real name follows it, and
                // it is removed before use. Any other name creates a new field at the computed
                // rectangle.
                if (signFieldName.StartsWith(DocumentPDU.PDF_SIGN_FIELD_SIGN_LOCATION))
                {
                    appearance.SetVisibleSignature(signFieldName);
                }
                else if (signFieldName.StartsWith("PGS_signature_"))
                {
                    signFieldName = signFieldName.Substring("PGS_signature_".Length);
                    appearance.SetVisibleSignature(signFieldName);
                }
                else
                {
                    appearance.SetVisibleSignature(rectLowLeft, pdu.AtPage, signFieldName);
                }

                bool isSM2Cert = CertificateUtil.IsSM2Cert(UserInfo.cert);
                // Acro6Layers is switched off only when the preference is on and the certificate
                // is not SM2; InitImagePdfTemplate tests the same condition.
                if (AppPreferences.Instance.Acro6Layers && !isSM2Cert)
                {
                    appearance.Acro6Layers = (false);
                }
                else
                {
                    appearance.Acro6Layers = (true);
                }

                // No layer text is drawn over the seal image.
                PdfTemplate n2 = appearance.GetLayer(4);
                n2.BoundingBox = new Rectangle(0, 0, 0, 0);
                appearance.Layer2Text = "";
                appearance.Layer4Text = "";

                appearance.CertificationLevel = PdfSignatureAppearance.NOT_CERTIFIED;
                // With the lock on, the document is certified and accepts no further changes.
                if (IsLock)
                {
                    appearance.CertificationLevel = PdfSignatureAppearance.CERTIFIED_NO_CHANGES_ALLOWED;
                }

                PdfDictionary dic2 = new PdfDictionary();
                dic2.Put(PdfName.FT, PdfName.SIG);

                DateTime dt = DateTime.Now;

                // Stamps whose ID begins "TIME_" take the signing time stored in UserInfo instead
                // of the current time.
                if (UserInfo.CurrentStamp.ID.StartsWith("TIME_"))
                {
                    dt = UserInfo.TimeSeal_DateTime; //For Time Seal! 
                }
                dic2.Put(PdfName.M, new PdfDate(dt));
                dic2.Put(PdfName.REASON, new PdfString(specialReason, PdfObject.TEXT_UNICODE));          //原因属性
                dic2.Put(PdfName.LOCATION, new PdfString(specialLocation, PdfObject.TEXT_UNICODE));      //省市信息
                appearance.CryptoDictionary = dic2;

                Dictionary<PdfName, int> exc = new Dictionary<PdfName, int>();

                // Used only when the stamp's raw data cannot be found.
                int estimatedSealSize = 10240;

                byte[] CertData = null;
                OBVAVANStamp stamp = StampReader.GetStampByID(pdu.StampID);
                if (stamp != null)
                {
                    CertData = stamp.RawData;
                }

                estimatedSealSize = CertData == null ? estimatedSealSize : CertData.Length;

                string signSpecial = GetNormalSignSpecialType();
                // SM2 reserve: raw stamp 3000 bytes gives sealLenth 3000*2+2048+2 = 8050 and a
                // reserve of 16102 hex characters, which is exactly what BuildSignated's 8050-byte
                // padding writes.
                if (signSpecial.Equals(DocumentPDU.SIGN_TYPE_SIGN_SM2))
                {
                    dic2.Put(PdfName.FILTER, new PdfName("OBVAVAN.SM2", false));           //set the filter of sm2
                    dic2.Put(PdfName.SUBFILTER, new PdfName("ETSI.CAdES.SM2.detached", false));
                    sealLenth = (estimatedSealSize * 2) + 2048 + 2;
                    exc.Add(iTextSharp.text.pdf.PdfName.CONTENTS, sealLenth * 2 + 2);
                }
                else if (signSpecial.Equals("SM2_Bobile"))
                {
                    dic2.Put(PdfName.FILTER, new PdfName("OBVAVAN.SM2", false));           //set the filter of sm2
                    dic2.Put(PdfName.SUBFILTER, new PdfName("sha256ECDSA", false));
                    sealLenth = (estimatedSealSize * 2) + 2048 + 2;
                    exc.Add(iTextSharp.text.pdf.PdfName.CONTENTS, sealLenth * 2 + 2);
                }
                else
                {
                    dic2.Put(PdfName.FILTER, PdfName.ADOBE_PPKLITE);
                    dic2.Put(PdfName.SUBFILTER, PdfName.ADBE_PKCS7_DETACHED);
                    // PKCS7: estimate 3000 with a 20000-byte image gives sealLenth 24024. A null
                    // image throws here, and the method then returns null.
                    int Estimated_Size = EstimatePacketSizeCAdES();
                    sealLenth = Estimated_Size + image.OriginalData.Length+1024 ;
                    exc.Add(iTextSharp.text.pdf.PdfName.CONTENTS, sealLenth * 2 + 2);
                }

                // Blank mode pre-closes this one field on the pages in listPage, or on all pages
                // when it is empty. Page-seal mode covers every blank "PGS_signature_" field, and
                // location mode every blank field with the location prefix. Any other mode uses
                // the plain PreClose.
                if (strLocation.Equals(DocumentPDU.PDF_SIGN_FIELD_SIGN_BLANK))
                {
                    List<string> listField = new List<string>();
                    listField.Add(signFieldName);
                    if (listPage.Count == 0)
                    {
                        listPage = InitListPage(pdfReader.NumberOfPages);
                    }
                    appearance.PreClose3(exc, listField, listPage, IsLock);
                }
                else if (strLocation.Equals(DocumentPDU.PDF_SIGN_FIELD_SIGN_PDFSPC))
                {
                    List<string> listField = GetBlankSignatures(pdfReader, "PGS_signature_");
                    appearance.PreClose2(exc, listField);
                }
                else if (strLocation.Equals(DocumentPDU.PDF_SIGN_FIELD_SIGN_LOCATION))
                {
                    List<string> listField = GetBlankSignatures(pdfReader, DocumentPDU.PDF_SIGN_FIELD_SIGN_LOCATION);
                    appearance.PreClose2(exc, listField);
                }
                else
                {
                    appearance.PreClose(exc, IsLock);
                }
                return appearance;
            }
            catch (System.OutOfMemoryException e)
            {
                throw e;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("交付硬件数据出错", e);
                return null;
            }
            finally
            {
                // listPage is cleared whether signing went well or not.
                listPage.Clear();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetComputerInfo()
        {
            // An empty ExtraInfo, any value other than "SM2", or a failure all give "".
            try
            {
                string special = "";

                if (string.IsNullOrEmpty(AppPreferences.Instance.ExtraInfo))
                {
                    return "";
                }

                if ("SM2" == AppPreferences.Instance.ExtraInfo)
                {
                    special = ComputerInfoUtil.GetComputerInfo();
                }

                return special;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 获取空白域
        /// </summary>
        /// <param name="pdfReader"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<string> GetBlankSignatures(iTextSharp.text.pdf.PdfReader pdfReader, string filter)
        {
            // Keeps the unsigned signature fields whose names start with filter, in the order the
            // form lists them.
            List<string> ret = new List<string>();
            List<string> names = pdfReader.AcroFields.GetBlankSignatureNames().ToList();
            foreach (string name in names)
            {
                if (name.StartsWith(filter))
                {
                    ret.Add(name);
                }
            }
            return ret;
        }

        //初始化页码列表
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<int> InitListPage(int pageCount)
        {
            // Pages 1 to pageCount; 0 or less gives an empty list.
            List<int> ret = new List<int>();
            for (int i = 1; i <= pageCount; i++)
            {
                ret.Add(i);
            }
            return ret;
        }

        /// <summary>
        /// 获取当前印章的原始数据
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] GetRawStampData()
        {
            // Raw stamp bytes looked up by the global StampPDU's StampID; null when the stamp is
            // unknown or the lookup fails.
            try
            {
                StampPDU pdu = BookContainer.DocumentPDU.StampPDU;
                OBVAVANStamp stamp = StampReader.GetStampByID(pdu.StampID);
                byte[] raw = null;
                if (stamp != null)
                {
                    raw = stamp.RawData;
                }
                return raw;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("获取印章原始数据异常", e);
                return null;
            }
        }

        /// <summary>
        /// 取得签名类型
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetNormalSignSpecialType()
        {
            // An SM2 certificate with version SIGN_TYPE_SIGN_SM2 gives that type, an SM2
            // certificate with "SM2_Bobile" gives "SM2_Bobile", and every other case gives
            // "PKCS7". An RSA certificate is therefore always PKCS7.
            try
            {
                X509Certificate2 cert = UserInfo.cert;
                bool isSM2 = AlgorithmID.GetSginMethod(cert).Equals(AlgorithmID.SDG_SM3_SM2);
                string versionType = GetStampVersionType();
                string special = "PKCS7";
                if (isSM2 && versionType == DocumentPDU.SIGN_TYPE_SIGN_SM2)
                {
                    special = DocumentPDU.SIGN_TYPE_SIGN_SM2;
                }
                else if (isSM2 && versionType == "SM2_Bobile")
                {
                    special = "SM2_Bobile";
                }
                else
                {
                    special = "PKCS7";
                }
                return special;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("获取签名类型异常", e);
                return "PKCS7";
            }
        }

        /// <summary>
        /// 取得当前印章的版本类型
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetStampVersionType()
        {
            try
            {
                StampPDU pdu = BookContainer.DocumentPDU.StampPDU;
                string versionType = pdu.VersionType;
                return versionType;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("获取印章版本异常", e);
                // A failure reads as a plain stamp, which GetNormalSignSpecialType turns into
                // PKCS7.
                return DocumentPDU.SIGN_TYPE_STAMP;
            }
        }

        /// <summary>
        /// 计算签名范围的摘要
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="appearance"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] ComputeRangeHash(X509Certificate2 cert, PdfSignatureAppearance appearance)
        {
            // Digest of the signed ranges with the hash HashFactory picks for the certificate; any
            // failure gives null.
            try
            {
                HashUtil hash = HashFactory.NewInstance(cert);
                byte[] hashValue = null;
                using (Stream s = appearance.GetRangeStream())
                {
                    hashValue = hash.ComputeHash(cert, s);
                }
                return hashValue;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("计算摘要异常", e);
                return null;
            }
        }

        /// <summary>
        /// 硬件加密签名，返回签名数据
        /// </summary>
        /// <param name="hashValue"></param>
        /// <param name="raw_stamp"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] HardSign(byte[] hashValue, byte[] raw_stamp)
        {
            // Signs the range digest through the configured seal mode and returns the full
            // signature data from that signer. The bare signature value is only extracted for the
            // log. LocalExceptions pass through; other failures give null.
            try
            {
                bool allowWebTimeStampping = AppPreferences.Instance.IsTsa;
                string webTimeStampURLAddress = AppPreferences.Instance.TsaURL;
                string webTimeStampUserName = AppPreferences.Instance.TsaUser;
                string webTimeStampPasswd = AppPreferences.Instance.TsaPasswd;
                System.Security.Cryptography.X509Certificates.X509Certificate2 dn_cert = UserInfo.cert;
                System.DateTime dt = System.DateTime.Now;

                string pin = TokenReader.PIN;

                StampPDU pdu = BookContainer.DocumentPDU.StampPDU;
                byte[] signVal = null;

                string signMode = UserInfo.GetSealMode();
                bool isSM2Cert = AlgorithmID.GetSginMethod(dn_cert).Equals(AlgorithmID.SDG_SM3_SM2);
                // For a non-SM2 certificate the global stamp's VersionType is overwritten with the
                // plain stamp type, which later code such as BuildSignated's type then sees.
                pdu.VersionType = isSM2Cert ? pdu.VersionType : DocumentPDU.SIGN_TYPE_STAMP;

                // Token mode signs with the token key through SignerFactory, using the TSA
                // settings. Scan, new-scan, cloud and YST modes each call their own signer. Any
                // other mode leaves signVal null, which fails below.
                switch (signMode)
                {
                    case AppPreferences.TOKEN_MODE:
                        ISigner signer = SignerFactory.NewInstance(dt, dn_cert, allowWebTimeStampping, webTimeStampURLAddress, webTimeStampUserName, webTimeStampPasswd);
                        signVal = signer.SignByKey(raw_stamp, pin, hashValue, pdu.VersionType);
                        break;
                    case AppPreferences.SCAN_MODE:
                        CSPSigner signer00 = new CSPSigner(dn_cert, false, true);
                        signVal = signer00.Sign(hashValue, true);
                        break;
                    case AppPreferences.SCANNEW_MODE:
                        signVal = ScanSigner.Sign(hashValue, UserInfo.CurrentStamp.SealCertId, UserInfo.CurrentStamp.ID, pdu.VersionType, raw_stamp);
                        break;
                    case AppPreferences.CLOUD_MODE:
                        signVal = CloudSigner.Sign(hashValue, pdu.VersionType, raw_stamp);
                        break;
                    case AppPreferences.YST_MODE:
                        signVal = YSTSigner.Sign(hashValue, pdu.VersionType, raw_stamp);
                        break;
                    default:
                        break;
                }

                byte[] signResult;
                if (signVal == null)
                {
                    SystemLogger.Log("BufferingStamp.Sign return null");
                    LocalException localException = new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_GENERATE_SIGN_RESULT_FAIL);
                    throw localException;
                }

                // Decoded only for the log: the returned value is signVal, not signResult.
                signResult = GetPkcs1FromPkcs7(signVal, pdu.VersionType);
               
                LogInfoVo.FileHash = StringUtil.ByteToStringUnicode(hashValue);
                LogInfoVo.SignVal = StringUtil.ByteToStringUnicode(signResult);

                return signVal;
            }
            catch (LocalException e1)
            {
                throw e1;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("硬件签名异常", e);
                return null;
            }
        }
        /// <summary>
        /// Writes the signature into the reserved Contents and closes the stamper. The parameter
        /// named pkcs1 holds HardSign's full signature data, and specialLocation holds the sign
        /// type. The padding is sealLenth bytes, as SetPdfSignParameters reserved. A signature
        /// longer than that makes the copy throw, and the method returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool BuildSignated(iTextSharp.text.pdf.PdfStamper pdfStamper, byte[] pkcs1, string specialLocation, iTextSharp.text.Image background, int sealLenth)
        {
            try
            {
                byte[] certificationBytes = null;
                byte[] paddedSig = null;
                int pkcs1Length = pkcs1.Length;
                int start = pkcs1Length + 32;
                paddedSig = new byte[sealLenth];

                PdfDictionary dic2 = new PdfDictionary();


                Array.Copy(pkcs1, 0, paddedSig, 0, pkcs1.Length);
                // The PKCS7 trailer starts 32 bytes after the signature: marker, seal ID,
                // separator, a 32-byte gap, marker, image bytes, end marker. A trailer past
                // sealLenth throws inside the inner try and is only logged, keeping the blocks
                // copied before it.
                if (specialLocation.Equals("PKCS7"))
                {
                    try
                    {
                        certificationBytes = background.OriginalData;
                        byte[] seal_ID = GetCurretnSealID();
                        byte[] head = Encoding.Default.GetBytes(strSignReasonTokenIP);
                        byte[] division = Encoding.Default.GetBytes(strSignLocationTokenIP);
                        int offset = start;
                        Array.Copy(head, 0, paddedSig, offset, head.Length);
                        offset += head.Length;
                        Array.Copy(seal_ID, 0, paddedSig, offset, seal_ID.Length);
                        offset += seal_ID.Length;
                        Array.Copy(division, 0, paddedSig, offset, division.Length);
                        offset = offset + division.Length + 32;

                        byte[] IWTC_head = Encoding.Default.GetBytes(strSignReasonWhenSM234Cert);
                        byte[] IWTC_divison = Encoding.Default.GetBytes(strSignLocationWhenSM234Cert);

                        Array.Copy(IWTC_head, 0, paddedSig, offset, IWTC_head.Length);
                        offset += IWTC_head.Length;
                        Array.Copy(certificationBytes, 0, paddedSig, offset, certificationBytes.Length);
                        offset += certificationBytes.Length;
                        Array.Copy(IWTC_divison, 0, paddedSig, offset, IWTC_divison.Length);
                    }
                    catch (System.Exception e)
                    {
                        SystemLogger.Log("signByHash捕获异常", e);
                    }
                }


                dic2.Put(PdfName.CONTENTS, new iTextSharp.text.pdf.PdfString(paddedSig).SetHexWriting(true));
                // Closing the appearance writes Contents; the stamper close then finishes the
                // output stream.
                pdfStamper.SignatureAppearance.Close(dic2);
                pdfStamper.Close();
                pdfStamper = null;

                return true;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("signByHash捕获异常", e);
                return false;
            }

        }

        /// <summary>
        /// Fraction of the page height from the bottom up to the stamp's Y. Height 842 and Y 200
        /// give 642 / 842, about 0.762.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static float GetTempCurrentScale(PdfReader pdfReader)
        {
            int page = BookContainer.DocumentPDU.StampPDU.AtPage;
            Rectangle pageRect = pdfReader.GetPageSizeWithRotation(page);
            StampPDU stamppdu = BookContainer.DocumentPDU.StampPDU;
            float positionY = pageRect.Height - stamppdu.Y;
            float percent = positionY / pageRect.Height;
            return percent;
        }

        /// <summary>
        /// Picks the decoder by version: "SM2_Bobile" uses the GB decoder, SIGN_TYPE_SIGN_SM2 the
        /// GM decoder, and anything else PKCS7. A decode failure is logged and gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] GetPkcs1FromPkcs7(byte[] signData, string versionType)
        {
            byte[] pkcs = null;
            try
            {
                if (versionType == "SM2_Bobile")
                {
                    Token.TelsaNix.GBSignDecoder gb = new Token.TelsaNix.GBSignDecoder();
                    gb.Decode_GBSign(signData);
                    pkcs = gb.GetSignValue();
                }
                else if (versionType == DocumentPDU.SIGN_TYPE_SIGN_SM2)
                {
                    Token.TelsaNix.GMSignDecoder gm = new Token.TelsaNix.GMSignDecoder();
                    gm.Decode_GMSign(signData);
                    pkcs = gm.GetSignValue();
                }
                else
                {
                    Token.TelsaNix.P7SignDecoder p7 = new Token.TelsaNix.P7SignDecoder();
                    p7.Decode_P7Sign(signData);
                    pkcs = p7.GetSignValue();
                }
            }
            catch (Exception e)
            {
                SystemLogger.Log("GetPkcs1FromPkcs7异常", e);
            }
            return pkcs;
        }

        /// <summary>
        /// 取得一定比例的旋后的PDF坐标系。
        /// </summary>
        /// <param name="pageSize"> 页面大小</param>
        /// <param name="pdu"></param>
        /// <param name="percentOfOrigScreen"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static float[] GetPositionByPercent(iTextSharp.text.Rectangle pageSize, StampPDU pdu, float percentOfOrigScreen)
        {
            // Puts the box's top at that fraction of this page's height and keeps the stamp's X
            // and size. With height 842 and fraction 0.762 the top is about 641.6, and a 120-high
            // stamp ends at 521.6.
            try
            {
                float pageHeight = pageSize.Height;
                float posX = pdu.X;
                float width = pdu.Width;
                float height = pdu.Height;
                float[] position = new float[4];

                float left = posX;
                float top = pageHeight * percentOfOrigScreen;
                float right = width + posX;
                float bottom = pageHeight * percentOfOrigScreen - height;

                float addbottom = 0;

                // A box below the page bottom is lifted until its bottom is 0: height 100 with
                // fraction 0.762 gives top 76.2 and bottom -43.8, which become 120 and 0.
                if (bottom < 0)
                {
                    addbottom = -bottom;
                }

                position[0] = left;
                position[1] = top + addbottom;
                position[2] = right;
                position[3] = bottom + addbottom;

                return position;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("取得一定比例的旋后的PDF坐标系时，抛出异常。", e);
                return null;
            }
        }

        /// <summary>
        /// 依据原始屏幕坐标系取得总百分比的PDF坐标系。
        /// </summary>
        /// <param name="pageSize"></param>
        /// <param name="pdu"></param>
        /// <param name="background"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static float[] GetImageRotate(iTextSharp.text.Rectangle pageSize, StampPDU pdu, ref iTextSharp.text.Image background)
        {
            // Static form of convert for a StampPDU. It also rewrites pdu.ImageBinary with the
            // image turned to the view's rotation and returns it as background. Each call turns
            // the stored image again, so two calls for the same pdu under a rotated view turn it
            // twice. Any failure returns null.
            try
            {
                int half = DocumentPDU.PageMargin;
                float pageWidth = pageSize.Width;
                float pageHeight = pageSize.Height;

                // Integer division: a PageMargin of 11 moves X and Y back by 5.
                float x = pdu.X - half / 2;
                float y = pdu.Y - half / 2;
                float centerx = pdu.centerX;
                float centery = pdu.centerY;
                float width = pdu.Width;
                float height = pdu.Height;
                float[] position = new float[4];

                //采数据库数据
                System.Drawing.Image iSealImage = ImageUtil.byteArrayToImage(pdu.ImageBinary);
                int rotation = -MainForm.RotaDegree;   // 此处必须根据不同情况做出不用的改变
                rotation = rotation >= 0 ? rotation : (rotation + 360);
                switch (rotation)
                {
                    case ROTATE_NONE:
                        position[0] = x;
                        position[1] = pageHeight - y;
                        position[2] = width + x;
                        position[3] = pageHeight - (height + y);
                        // Even without rotation the image is re-encoded through ImageToBytes.
                        pdu.ImageBinary = ImageUtil.ImageToBytes(iSealImage);
                        break;
                    case ROTATE_90:
                        centerx = pageWidth - pdu.centerY;
                        centery = pdu.centerX;
                        width = pdu.Height;
                        height = pdu.Width;
                        x = centerx - width / 2;
                        y = centery - height / 2;

                        position[0] = x;
                        position[1] = pageHeight - y;
                        position[2] = width + x;
                        position[3] = pageHeight - (height + y);

                        iSealImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        pdu.ImageBinary = ImageUtil.ImageToBytes(iSealImage);
                        break;
                    case 180:
                        centerx = pageWidth - pdu.centerX;
                        centery = pageHeight - pdu.centerY;
                        x = centerx - width / 2;
                        y = centery - height / 2;

                        position[0] = x;
                        position[1] = pageHeight - y;
                        position[2] = width + x;
                        position[3] = pageHeight - (height + y);

                        iSealImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        pdu.ImageBinary = ImageUtil.ImageToBytes(iSealImage);
                        break;
                    case 270:
                        centerx = pdu.centerY;
                        centery = pageHeight - pdu.centerX;
                        width = pdu.Height;
                        height = pdu.Width;
                        x = centerx - width / 2;
                        y = centery - height / 2;

                        position[0] = x;
                        position[1] = pageHeight - y;
                        position[2] = width + x;
                        position[3] = pageHeight - (height + y);
                        iSealImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        pdu.ImageBinary = ImageUtil.ImageToBytes(iSealImage);

                        //if you rotate the image by 90,the StampPDU's width height should be swicth into another,or it will lead to wrong
                        //value of signature's form field;
                        pdu.SetSize(width, height);
                        break;
                }

                // null when the final bytes cannot be decoded.
                background = MakeImage(pdu.ImageBinary);

                return position;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("取得一定比例的旋后的PDF坐标系时，抛出异常。", e);
                return null;
            }
        }

        /// <summary>
        /// 由binary生成image
        /// </summary>
        /// <param name="bin"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static iTextSharp.text.Image MakeImage(byte[] bin)
        {
            // Any decode failure gives null rather than an exception.
            iTextSharp.text.Image img = null;
            try
            {
                img = iTextSharp.text.Image.GetInstance(bin);
            }
            catch
            {
            }
            return img;
        }


        /// <summary>
        /// 同时实现PDF文档的分割
        /// </summary>
        /// <param name="p"></param>
        /// <param name="atPage"></param>
        /// <param name="endPage"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CreateListPDU(PdfReader p, int atPage, int endPage)
        {
            // Cuts the current stamp image into pieces and makes one StampPDU per page for pages
            // atPage+1 to endPage, adding them to PSStampPDU. Up to 2*PAGES_OF_A_STAMP-1 pages get
            // one piece each. Longer runs get PAGES_OF_A_STAMP pieces, reused round by round
            // through listPages.
            try
            {
                int AllocNum = endPage - atPage;

                if (AllocNum <= 0)
                {
                    return;
                }

                OBVAVANStamp stamp = UserInfo.CurrentStamp;

                if (stamp == null)
                {
                    SystemLogger.Log("CurrentStamp is null.");
                }

                int splitNum = 1; // split number of image splitted from 印大图
                List<int> listAlloc = null;

                if (AllocNum <= PAGES_OF_A_STAMP)
                {
                    splitNum = AllocNum;
                }
                else if (AllocNum < PAGES_OF_A_STAMP * 2)
                {
                    splitNum = AllocNum;
                }
                else
                {
                    splitNum = PAGES_OF_A_STAMP;
                    listAlloc = new List<int>();
                    // With AllocNum 20 and PAGES 10: 20/9 = 2, 20%9 = 2 > 1, so 3 rounds starting
                    // at pages 1, 11 and 21. Round three stops at once because 21 > 20.
                    int NumOfAlloc = AllocNum / (PAGES_OF_A_STAMP - 1) + ((AllocNum % (PAGES_OF_A_STAMP - 1) > 1) ? 1 : 0);
                    listAlloc.Add(1);

                    for (int i = 1; i < NumOfAlloc; i++)
                    {
                        listAlloc.Add(i * PAGES_OF_A_STAMP + 1);
                    }
                }

                System.Drawing.Image img = ImageUtil.byteArrayToImage(stamp.ImageBinary);
                Bitmap pic1 = new Bitmap(img);

                List<Bitmap> listBitMap = BrimeTor.Util.DealImage.SpilitImage(pic1, splitNum); //印大图切割成 splitNum个小图
                StampPDU tempPDU = null;

                if (listAlloc == null)
                {
                    int j = 0;
                    for (int i = atPage; i < endPage; i++)
                    {
                        // GenerateStamp receives 1-based page numbers.
                        tempPDU = PdfViewControl.GenerateStamp(p, listBitMap[j], i + 1);  //每个split完的小图生成1个stamppdu
                        BookContainer.DocumentPDU.PSStampPDU.Add(tempPDU);                //原始的 PSStampPDU加入该stamppdu
                        j++;
                    }
                }
                else
                {
                    for (int i = 0; i < listAlloc.Count; i++)
                    {
                        for (int j = 0; j < PAGES_OF_A_STAMP; j++) //每个小图分配PAGES_OF_A_STAMP次
                        {
                            if (listAlloc[i] + j > AllocNum) break;

                            // The first round creates the PDUs; later rounds add pages to
                            // PSStampPDU[j]. That index assumes the first-round PDUs sit at the
                            // start of PSStampPDU, which holds when this is the first call after
                            // the list was cleared.
                            if (i == 0)//如果是第二轮分配，就不用再Generate了
                            {
                                tempPDU = PdfViewControl.GenerateStamp(p, listBitMap[j], listAlloc[i] + j);
                                tempPDU.listPages = new List<int>();
                                int page = listAlloc[i] + j; //初始化首张
                                tempPDU.listPages.Add(page);
                                BookContainer.DocumentPDU.PSStampPDU.Add(tempPDU);
                                continue;
                            }

                            //赋页码的时候使用原始的stamppdu
                            tempPDU = BookContainer.DocumentPDU.PSStampPDU[j];
                            int idx = listAlloc[i] + j;
                            tempPDU.listPages.Add(idx);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // A missing current stamp is logged above and then fails on ImageBinary; the
                // exception ends up here.
                SystemLogger.Log(" create the [Signer Info List] has an error", e);
            }
        }


        /// <summary>
        /// 在指定的页面上添加骑缝章签名域
        /// </summary>
        /// <param name="pdfReader"></param>
        /// <param name="ms"></param>
        /// <param name="listPDU"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CreatePageSealSignature(PdfReader pdfReader, System.IO.Stream ms, List<StampPDU> listPDU)
        {
            // Writes the page-straddling seal pieces as unsigned fields, with the plain stamper
            // and no new revision. All boxes sit at the global StampPDU's vertical fraction.
            // LocalExceptions pass through; other failures are only logged, and the caller goes on
            // with what was written.
            try
            {
                PdfStamper pdfStamper = CreatePDFStamper(pdfReader, ms, false);
                PdfWriter pdfWriter = pdfStamper.Writer;
                float tempScale = GetTempCurrentScale(pdfReader);
                float[] pos = new float[4];
                Dictionary<string, PdfFormField> dicDFFName = new Dictionary<string, PdfFormField>();

                for (int i = 0; i < listPDU.Count; i++)
                {
                    dicDFFName.Clear();

                    iTextSharp.text.pdf.PdfFormField formfield;

                    StampPDU pdu = listPDU[i];
                    // A piece with no listPages goes to its one page.
                    if (pdu.listPages == null) //相对于单域
                    {
                        Rectangle pageSize = pdfReader.GetPageSizeWithRotation(pdu.AtPage);
                        pos = GetPositionByPercent(pageSize, pdu, tempScale);
                        Rectangle Rect = new Rectangle(pos[0], pos[1], pos[2], pos[3]);
                        Rect.Normalize();

                        int atPage = pdu.AtPage;
                        int rotation = pageSize.Rotation;

                        PdfTemplate template = InitImagePdfTemplate(pdfWriter, Rect, rotation, pdu, 1.3f);

                        formfield = CreatePdfFormField(pdfWriter, Rect, template);
                        pdfStamper.AddAnnotation(formfield, atPage);
                    }
                    else //p多域
                    {
                        StringBuilder sbSize = new StringBuilder();
                        string strSize = "";
                        for (int k = 0; k < pdu.listPages.Count; k++)
                        {
                            // Pages with equal width, height and rotation share one field: 595 x
                            // 842 at rotation 0 gives the key "5958420".
                            sbSize.Clear();
                            int atPage = pdu.listPages[k];

                            Rectangle pageSize = pdfReader.GetPageSizeWithRotation(atPage);
                            pos = GetPositionByPercent(pageSize, pdu, tempScale);
                            Rectangle Rect = new Rectangle(pos[0], pos[1], pos[2], pos[3]);
                            Rect.Normalize();

                            int rotation = pageSize.Rotation;

                            int pageWidth1 = (int)(pageSize.Width);
                            int pageHeight1 = (int)(pageSize.Height);

                            sbSize.Append(pageWidth1.ToString());
                            sbSize.Append(pageHeight1.ToString());
                            sbSize.Append(rotation.ToString());


                            strSize = sbSize.ToString();
                            iTextSharp.text.pdf.PdfFormField formfield2 = null;
                            if (dicDFFName.ContainsKey(strSize))
                            {
                                formfield2 = dicDFFName[strSize];
                            }
                            else
                            {
                                PdfTemplate template = InitImagePdfTemplate(pdfWriter, Rect, rotation, pdu, 1.3f);
                                formfield2 = CreatePdfFormField(pdfWriter, Rect, template);
                                // The widget is moved across so its right edge meets the page's
                                // right edge: page right 595 and box right 120 move it by 475.
                                int xcenter = (int)(pageSize.Right - Rect.Right);
                                Rectangle rect1 = new Rectangle(Rect);
                                rect1.Right += xcenter;
                                rect1.Left += xcenter;

                                formfield2.SetWidget(rect1, PdfAnnotation.HIGHLIGHT_INVERT);
                                dicDFFName.Add(strSize, formfield2);
                            }

                            if (formfield2 != null)
                            {
                                pdfStamper.AddAnnotation(formfield2, atPage);
                            }
                        }
                    }

                }

                // Closing writes the fields into ms.
                pdfStamper.Close();
            }
            catch (LocalException e2)
            {
                throw e2;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("pdfstamper guid  happens exception .", e);
            }
        }

        /// <summary>
        /// 创建 PdfFormField
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="pdfWriter"></param>
        /// <param name="strFieldName"></param>
        /// <param name="pdu"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static iTextSharp.text.pdf.PdfFormField CreatePdfFormField(iTextSharp.text.pdf.PdfReader p1, iTextSharp.text.pdf.PdfWriter pdfWriter, string strFieldName, StampPDU pdu)
        {
            // Lays out a blank field the way SetPdfSignParameters lays out a signed one (crop box,
            // GetImageRotate, forward shift, offset), so the field and a later signature on it
            // match.
            Rectangle pageSize = p1.GetPageSizeWithRotation(pdu.AtPage);
            int rotation = pageSize.Rotation;

            Rectangle newRect = GetCropBoxWithRotation(p1, pdu.AtPage);
            if (newRect != null)
            {
                pageSize = newRect;
            }
            Image img = null;
            float[] pos = GetImageRotate(pageSize, pdu, ref img);
            pos = ConvertCoordinateXByCropBox(p1, pdu.AtPage, pos, "forward");
            OffsetPosition(ref pos);
            Rectangle rectangle = new Rectangle(pos[0], pos[1], pos[2], pos[3]);
            iTextSharp.text.pdf.PdfTemplate template = InitImagePdfTemplate(pdfWriter, rectangle, rotation, pdu);

            PdfFormField formField = CreatePdfFormField(pdfWriter, rectangle, template, strFieldName);
            return formField;
        }

        /// <summary>
        /// 创建PdfFormField
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="rectangle"></param>
        /// <param name="pdfTemplate"></param>
        /// <param name="strFieldName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static PdfFormField CreatePdfFormField(iTextSharp.text.pdf.PdfWriter writer, iTextSharp.text.Rectangle rectangle, PdfTemplate pdfTemplate, string strFieldName)
        {
            PdfFormField formField = PdfFormField.CreateSignature(writer);
            formField.FieldName = strFieldName;
            formField.Flags = 132;
            formField.MKBackgroundColor = iTextSharp.text.BaseColor.WHITE;
            formField.MKBorderColor = iTextSharp.text.BaseColor.BLACK;
            if (rectangle != null)
            {
                formField.SetWidget(rectangle, iTextSharp.text.pdf.PdfAnnotation.HIGHLIGHT_INVERT);
            }

            formField.SetPage();

            if (pdfTemplate != null)
            {
                formField.SetAppearance(iTextSharp.text.pdf.PdfAnnotation.APPEARANCE_NORMAL, pdfTemplate);
            }
            // With the lock on, the field carries a lock dictionary that allows no changes once it
            // is signed.
            if (IsLock)
            {
                formField.Put(PdfName.LOCK, writer.AddToBody(new PdfSigLockDictionary(PdfSigLockDictionary.LockPermissions.NO_CHANGES_ALLOWED)).IndirectReference);
            }

            return formField;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static PdfFormField CreatePdfFormField(PdfWriter writer, Rectangle rectangle, PdfTemplate pdfTemplate)
        {
            // Field names look like "PGS_signature_<guid>_10". This prefix is what page-seal
            // signing looks for among blank fields.
            string guid = PAGES_OF_A_STAMP == 10 ? PAGES_OF_A_STAMP.ToString() : "T" + PAGES_OF_A_STAMP;
            string strFieldName = "PGS_signature_" + System.Guid.NewGuid().ToString() + "_" + guid;
            PdfFormField formField = CreatePdfFormField(writer, rectangle, pdfTemplate, strFieldName);
            return formField;
        }

        /// <summary>
        /// 以图像模板形式签名
        /// </summary>
        /// <param name="pdfWriter"></param>
        /// <param name="rectangle"></param>
        /// <param name="rotation"></param>
        /// <param name="pdu"></param>
        /// <param name="isTrueSign"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static PdfTemplate InitImagePdfTemplate(iTextSharp.text.pdf.PdfWriter pdfWriter, iTextSharp.text.Rectangle rectangle, int rotation, StampPDU pdu, float isTrueSign)
        {
            // Builds the field's appearance: the stamp image fitted into the stamp size, with
            // width and height swapped on 90 and 270 pages and the image turned by the page
            // rotation. ImageBinary must decode, or SetAbsolutePosition fails on null.
            rectangle.Normalize();

            float pdfSizeX = pdu.Width;
            float pdfSizeY = pdu.Height;
            if (rotation == PDFSigner.ROTATE_270 || rotation == PDFSigner.ROTATE_90)
            {
                pdfSizeX = pdu.Height;
                pdfSizeY = pdu.Width;
            }

            Image img = MakeImage(pdu.ImageBinary);
            img.SetAbsolutePosition(0, 0);
            img.SetDpi(96, 96);
            img.RotationDegrees = rotation;
            img.ScaleToFit(pdfSizeX, pdfSizeY);

            PdfTemplate t = null;
            bool isSM2Cert = CertificateUtil.IsSM2Cert(UserInfo.cert);
            // Acro6 layers only when preferred and the certificate is not SM2;
            // SetPdfSignParameters applies the same rule.
            if (AppPreferences.Instance.Acro6Layers && !isSM2Cert)
            {
                t = PdfAppearance.CreateAppearance_Acro6Layers(pdfWriter, pdfSizeX, pdfSizeY, 1f, img);
            }
            else
            {
                t = PdfAppearance.CreateAppearance(pdfWriter, pdfSizeX, pdfSizeY);
                t.AddImage(img);
                t.Stroke();
            }
            t.Rectangle(rectangle);
            return t;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static PdfTemplate InitImagePdfTemplate(iTextSharp.text.pdf.PdfWriter pdfWriter, iTextSharp.text.Rectangle rectangle, int rotation, StampPDU pdu)
        {
            return InitImagePdfTemplate(pdfWriter, rectangle, rotation, pdu, isTrueSign: 1.0f);

        }

        /// <summary>
        /// 获取当前签章域名
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCurrentFieldName()
        {
            return currentFieldName;
        }

        /// <summary>
        /// 签的内容只是签名
        /// </summary>
        /// <param name="ms"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SignStamp(PdfReader pdfReader, string pin, System.IO.Stream ms, List<string> fieldNames)
        {
            string specialReason = DocumentPDU.PDF_SIGN_FIELD_SIGN_LOCATION;
            // Signs only the first name, in location mode; an empty list throws
            // ArgumentOutOfRangeException.
            bool ret = Sign_Internal(pdfReader, pin, ms, fieldNames[0], specialReason);

            return ret;
        }

        /// <summary>
        /// Shared sign step: stamper in signature mode, layout and reserve, range hash, HardSign,
        /// then BuildSignated. In its finally block it closes the stamper, the given reader and ms.
        /// A MemoryStream's ToArray still works after closing, which is how callers read the
        /// result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool Sign_Internal(iTextSharp.text.pdf.PdfReader pdfReader, string pin, Stream ms, string fieldName, string specialReason)
        {
            iTextSharp.text.pdf.PdfStamper pdfStamper = null;
            try
            {
                pdfStamper = CreatePDFStamper(pdfReader, ms, true);

                StampPDU pdu = BookContainer.DocumentPDU.StampPDU;

                string certType = UserInfo.GetSealMode();
                // New-scan mode without a certificate takes the token's first certificate.
                if (UserInfo.cert == null && certType == AppPreferences.SCANNEW_MODE)
                {
                    UserInfo.SetUserCert(TokenReader.GetX509Certificate2(0));
                }

                // In new-scan mode, a stamp from the debug source signs with its own seal
                // certificate.
                if (certType == AppPreferences.SCANNEW_MODE && UserInfo.CurrentStamp.Source == AppPreferences.DEBUG)
                {
                    X509Certificate2 debugCert = StampReader.GetSealCertByID(UserInfo.CurrentStamp.ID);
                    UserInfo.SetUserCert(debugCert);
                }


                X509Certificate2 cert = UserInfo.cert;
                byte[] raw_stamp = GetRawStampData();

                int sealLenth = 0;
                iTextSharp.text.pdf.PdfSignatureAppearance appearance = SetPdfSignParameters(pdfReader, pdfStamper, fieldName, specialReason, pdfReader.NumberOfPages, ref sealLenth);

                if (appearance == null)
                {
                    throw new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_UNKOWN_ERROR);
                }


                byte[] hashValue = ComputeRangeHash(cert, appearance);
                // Recorded once the hash exists, before signing, so a failed signature still
                // leaves the name here.
                currentFieldName = fieldName;


                byte[] pkcs1 = HardSign(hashValue, raw_stamp);
                if (pkcs1 == null)
                {
                    throw new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_GENERATE_SIGN_RESULT_FAIL);
                }

                // Read after HardSign, which may already have set VersionType to the plain stamp
                // type.
                string specialLocation = GetNormalSignSpecialType();
                // pdu.ImageBinary has already been turned by GetImageRotate.
                iTextSharp.text.Image background = MakeImage(pdu.ImageBinary);

                return BuildSignated(pdfStamper, pkcs1, specialLocation, background, sealLenth);
            }
            catch (System.OutOfMemoryException e1)
            {
                throw e1;
            }
            catch (LocalException e2)
            {
                throw e2;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("SignBuilding:签字错误。", e);
                return false;
            }
            finally
            {
                if (pdfStamper != null)
                {
                    try
                    {
                        // BuildSignated has normally closed it already; an error from closing
                        // again is ignored.
                        pdfStamper.Close();
                    }
                    catch
                    { }
                    pdfStamper = null;
                }

                if (pdfReader != null)
                {
                    pdfReader.Close();
                    pdfReader = null;
                }
                // iTextSharp 5 closed the output when the signature closed; the LGPL port only rewinds it.
                ms.Close();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SignOneStamp(PdfReader pdfReader, string pin, System.IO.Stream ms)
        {
            // Single stamp with a new "Trust_Signature_{trustID}_{guid}" field. An empty TrustID
            // falls back to the token certificate's ID. The ONE mode matches no special PreClose
            // branch, so the plain PreClose is used.
            try
            {
                StampPDU pdu = BookContainer.DocumentPDU.StampPDU;

                string guid = System.Guid.NewGuid().ToString();
                string trustID = pdu.TrustID;

                if (string.IsNullOrEmpty(trustID))
                {
                    trustID = TokenReader.getCertTrustID();
                }
                string signatureName = string.Format("Trust_Signature_{0}_{1}", trustID, guid);

                string specialReason = DocumentPDU.PDF_SIGN_FIELD_SIGN_ONE;

                bool ret = Sign_Internal(pdfReader, pin, ms, signatureName, specialReason);

                return ret;
            }
            catch (System.OutOfMemoryException e1)
            {
                throw e1;
            }
            catch (LocalException e2)
            {
                throw e2;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("脚本多域盖章出错。", e);
                return false;
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SignManyStamps(PdfReader pdfReader, string pin, System.IO.Stream ms)
        {
            // The field name is the blank-mode prefix plus a new guid; the mode makes
            // SetPdfSignParameters spread it over listPage.
            try
            {
                string guid = System.Guid.NewGuid().ToString();

                string fieldName = DocumentPDU.PDF_SIGN_FIELD_SIGN_BLANK + guid;

                string specialReason = DocumentPDU.PDF_SIGN_FIELD_SIGN_BLANK;

                bool ret = Sign_Internal(pdfReader, pin, ms, fieldName, specialReason);

                return ret;
            }
            catch (System.OutOfMemoryException e1)
            {
                throw e1;
            }
            catch (LocalException e2)
            {
                throw e2;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("脚本多域盖章出错。", e);
                return false;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SignPageStamps(PdfReader pdfReader, string pin, System.IO.Stream ms)
        {
            // Page-straddling seal: needs two or more pages. Writes the pieces as blank fields
            // into a middle stream (memory or temp file), reopens that, and signs in page-seal
            // mode with an empty field name so that all "PGS_signature_" fields are covered. The
            // temp file is deleted at the end; in buffer mode sPath is "" and the delete error is
            // ignored.
            string sPath = "";
            try
            {
                if (pdfReader.NumberOfPages < 2)
                {
                    return false;
                }

                Stream midStream = null;
                if (PdfViewControl.Instance.BufferMode)
                {
                    midStream = new MemoryStream();
                }
                else
                {
                    // 存储签名的输出文件///
                    sPath = AppPreferences.TempFolder + System.Guid.NewGuid().ToString() + ".pdf";
                    midStream = new System.IO.FileStream(sPath, FileMode.Create, FileAccess.Write);
                }

                List<int> listRowCol = DivideRowCol(pdfReader.NumberOfPages);
                BookContainer.DocumentPDU.PSStampPDU.Clear();

                for (int i = 0; i < listRowCol.Count; i++)
                {
                    if (i == 0)
                    {
                        // DivideRowCol returns one or two chunks. 25 pages give [20, 5], so the
                        // calls cover pages 1..20 and 21..25.
                        CreateListPDU(pdfReader, 0, listRowCol[i]);
                    }
                    else
                    {
                        int tmp = listRowCol[i - 1] + listRowCol[i];
                        CreateListPDU(pdfReader, listRowCol[i - 1], tmp);
                    }
                }


                CreatePageSealSignature(pdfReader, midStream, BookContainer.DocumentPDU.PSStampPDU);
                // The LGPL port's PdfStamper.Close leaves its output open; iTextSharp 5 closed it
                midStream.Close();

                // The source reader is closed here, and newReader, over the middle document, is
                // what gets signed.
                pdfReader.Close();
                pdfReader = null;
                PdfReader newReader = null;
                if (PdfViewControl.Instance.BufferMode)
                {
                    MemoryStream mid = midStream as MemoryStream;
                    byte[] data = mid.ToArray();
                    newReader = CreatePDFReader(data, "");
                }
                else
                {
                    FileStream fileMid = midStream as FileStream;
                    string path = fileMid.Name;
                    newReader = CreatePDFReader(path, "");
                }
                string fieldName = "";
                bool ret = Sign_Internal(newReader, pin, ms, fieldName, DocumentPDU.PDF_SIGN_FIELD_SIGN_PDFSPC);

                return ret;
            }
            catch (System.OutOfMemoryException e1)
            {
                throw e1;
            }
            catch (LocalException e2)
            {
                throw e2;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("筛章接口离场外圈。", e);
                return false;
            }
            finally
            {
                DeleteFile(sPath);
            }
        }
        //rowCol行列值 区块化签章外圈数据的切割
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<int> DivideRowCol(int a)
        {
            // Splits a page count into a PAGES_OF_A_STAMP multiple and a rest, so the short tail
            // is never a single page. With PAGES 10: 7 gives [7], 25 gives [20, 5], 23 gives [10,
            // 13], and 10 gives [10, 0], whose second chunk CreateListPDU skips.
            int rowCol = PAGES_OF_A_STAMP;
            List<int> temp = new List<int>();
            if (a < PAGES_OF_A_STAMP)
            {
                temp.Add(a);
                return temp;
            }
            int divideRest = a % rowCol;
            int MutileToFive = a - divideRest;

            // A rest under half a chunk joins the last full chunk: 21 gives [10, 11], and 11 gives
            // [0, 11].
            if (divideRest != 0 && divideRest < rowCol / 2)
            {
                MutileToFive -= rowCol;
                divideRest += rowCol;
            }
            // Reached only when rowCol/2 is 1 or less, which is the one case the rule above cannot
            // catch.
            if (divideRest == 1)
            {
                MutileToFive -= rowCol;
                divideRest += rowCol;
            }

            temp.Add(MutileToFive);
            temp.Add(divideRest);

            return temp;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SignLocationStamp(PdfReader pdfReader, string pin, System.IO.Stream ms)
        {
            // Location stamps: writes one blank "Trust_Blank_Location"+Guid field per stamp in
            // ListStampPDU, or only for the current stamp when locked, into a temp file. It then
            // reopens that file and signs the first name in location mode. If the temp file cannot
            // be made, sPath is null and CreatePDFReader throws NOT_FIND_FILE.
            string sPath = "";
            try
            {
                List<string> signatureNames = new List<string>();
                if (IsLock)
                {
                    string currentsignatureName = "Trust_Blank_Location" + BookContainer.DocumentPDU.StampPDU.Guid;
                    signatureNames.Add(currentsignatureName);
                }
                else
                {
                    foreach (StampPDU stampPDU in BookContainer.DocumentPDU.ListStampPDU)
                    {
                        string currentsignatureName = "Trust_Blank_Location" + stampPDU.Guid;
                        signatureNames.Add(currentsignatureName);
                    }
                }

                sPath = CreateBlankSignature(pdfReader, signatureNames);
                pdfReader.Close();
                pdfReader = null;
                PdfReader newReader = null;
                newReader = CreatePDFReader(sPath, "");
                bool ret = Sign_Internal(newReader, pin, ms, signatureNames[0], DocumentPDU.PDF_SIGN_FIELD_SIGN_LOCATION);
                return ret;
            }
            catch (LocalException e2)
            {
                throw e2;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("POI印章增加位置印模的时候抛出异常。", e);
                return false;
            }
            finally
            {
                DeleteFile(sPath);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsPDFComplete(string fileName)
        {
            // A file counts as complete when it parses without a password and has at least one
            // page.
            PdfReader reader = null;
            try
            {
                if (string.IsNullOrEmpty(fileName))
                {
                    return false;
                }

                reader = CreatePDFReader(fileName, null);
                int numOfPages = reader.NumberOfPages;
                return numOfPages > 0;
            }
            catch (Exception e)
            {
                SystemLogger.Log("IsPDFComplete执行发生异常", e);
                return false;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }

                GC.Collect();
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CreateBlankSignature(iTextSharp.text.pdf.PdfReader pdfReader, List<string> fieldNameList)
        {
            // Writes blank fields into a new temp file and returns its path, or null on failure.
            // Name i is paired with ListStampPDU[i], so the list must hold at least as many stamps
            // as names. The stamper and file are closed in the finally block, after the path is
            // chosen.
            iTextSharp.text.pdf.PdfStamper stamper = null;
            System.IO.FileStream fo = null;
            try
            {
                string m_strTempFileName = AppPreferences.TempFolder + System.Guid.NewGuid().ToString() + ".pdf";
                fo = new System.IO.FileStream(m_strTempFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                stamper = CreatePDFStamper(pdfReader, fo, false);
                PdfWriter writer = stamper.Writer;
                for (int i = 0; i < fieldNameList.Count; i++)
                {
                    string strFieldName = fieldNameList[i];
                    StampPDU pdu = BookContainer.DocumentPDU.ListStampPDU[i];
                    PdfFormField formfield = CreatePdfFormField(pdfReader, writer, strFieldName, pdu);
                    stamper.AddAnnotation(formfield, pdu.AtPage);
                }
                return m_strTempFileName;
            }
            catch (Exception e)
            {

                SystemLogger.Log("CreateBlankSignature执行发生异常", e);
                return null;
            }
            finally
            {
                if (stamper != null)
                {

                    stamper.Close();
                    stamper = null;
                }

                if (fo != null)
                {
                    fo.Close();
                    fo = null;
                }
            }
        }

        /// <summary>
        /// 盖章
        /// </summary>
        /// <param name="signMode"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SignStamp(string signMode)
        {
            //==================检测机器码
            if (!ComputerInfoUtil.CheckComputerInfo())
            {
                // Order of checks: machine check, once-only gate, then size; a large file never
                // reaches the local PDF code.
                throw new LocalException(-7011, "盖章失败,Java读取配置信息出错.");
            }

            if (!IsAllowedSign)
            {
                throw new LocalException(-7012, "盖章失败,该文件只允许被签署一次.");
            }

            if (UserInfo.CurrentFileSize > UserInfo.DefFileSize)
            {
                return SignFileByHttp(PdfViewControl.Instance.M_OriginalFileName, signMode);
            }

            System.IO.Stream ms = null;
            try
            {
                string password = TokenReader.PIN;

                string file = "";
                // Buffer mode collects the output in memory; file mode writes a temp file.
                if (PdfViewControl.Instance.BufferMode)
                {
                    ms = new MemoryStream();
                }
                else
                {
                    file = AppPreferences.TempFolder + System.Guid.NewGuid().ToString() + ".pdf";
                    ms = new System.IO.FileStream(file, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                }

                bool ret = false;

                if (signMode.Equals(DocumentPDU.PDF_SIGN_FIELD_SIGN_PDFSPC))
                {
                    // The page-straddling seal needs two or more pages.
                    if (m_pdfReader.NumberOfPages < 2)
                    {
                        throw new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_PAGENUM_NOT_ENOUGH);
                    }

                    ret = SignPageStamps(m_pdfReader, password, ms);
                }
                else if (signMode.Equals(DocumentPDU.PDF_SIGN_FIELD_SIGN_BLANK))
                {
                    ret = SignManyStamps(m_pdfReader, password, ms);
                }
                else if (signMode.Equals(DocumentPDU.PDF_SIGN_FIELD_SIGN_LOCATION))
                {
                    ret = SignLocationStamp(m_pdfReader, password, ms);
                }
                else
                {
                    ret = SignOneStamp(m_pdfReader, password, ms);
                }

                if (ret == false)
                {
                    return false;
                }

                if (PdfViewControl.Instance.BufferMode)
                {
                    MemoryStream memoryStream = ms as MemoryStream;
                    byte[] data = memoryStream.ToArray();

                    // In buffer mode the result is written back only if the original file exists
                    // on disk.
                    if (System.IO.File.Exists(PdfViewControl.Instance.M_OriginalFileName))
                    {
                        System.IO.File.WriteAllBytes(PdfViewControl.Instance.M_OriginalFileName, data);
                    }
                }
                else
                {
                    // File mode copies over the original only after the output parses; the hashes
                    // of both files are logged first.
                    if (IsPDFComplete(file))
                    {
                        RecordFileHash(file, PdfViewControl.Instance.M_OriginalFileName);

                        System.IO.File.Copy(file, PdfViewControl.Instance.M_OriginalFileName, true);
                    }
                    else
                    {
                        throw new LocalException(-7013, "由于文件来源为加载窗口，文件完整性受到破坏，无法保存，请尝试关闭加载项并重新打开文件后盖章。");
                    }
                    DeleteFile(file);
                }

                return true;
            }
            catch (LocalException e)
            {
                SystemLogger.Log("PDFSigner.signStamp发生异常", e);
                throw e;
            }
            catch (System.OutOfMemoryException e1)
            {
                throw e1;
            }
            catch (IOException e)
            {
                SystemLogger.Log("PDFSigner.signStamp发生异常", e);
                throw new LocalException(2004);
            }
            catch (UnauthorizedAccessException e)
            {
                SystemLogger.Log("PDFSigner.signStamp发生异常", e);
                throw new LocalException(2004);
            }
            catch (Exception e)
            {
                SystemLogger.Log("PDFSigner.signStamp发生异常", e);
                return false;
            }
            finally
            {
                if (ms != null)
                {
                    // In file mode Sign_Internal has already closed ms; closing a stream twice is
                    // harmless.
                    ms.Close();
                }
                ms = null;
                MemoryManage.ClearMemory();
            }
        }

        /// <summary>
        /// Asks the local signing service to stamp the file in place. The path is Base64 inside
        /// JSON, and the JSON is Base64 again after "/StampFile?". Right and bottom are X plus
        /// width and Y plus height in view coordinates. Page-seal mode sends [PAGES_OF_A_STAMP] and
        /// blank mode sends listPage, each as JSON text nested in the request.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SignFileByHttp(string filePath, string signMode)
        {
            try
            {
                StampPDU pdu = BookContainer.DocumentPDU.StampPDU;

                float version = 1.234f;
                string drawType = System.Convert.ToString(9409);

                //Encode Base64
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(filePath);
                string base64_filePath = Convert.ToBase64String(bytes);

                string password = TokenReader.PIN;

                int atPage = pdu.AtPage;
                int rotation = pdu.Rotation;
                bool isSignBlank = false;
                bool isSignPGS = false;

                float l = pdu.X;
                float t = pdu.Y;
                float r = pdu.Width + l;
                float b = pdu.Height + t;

                string listPages = "";

                if (signMode == DocumentPDU.PDF_SIGN_FIELD_SIGN_PDFSPC)
                {
                    List<int> temp = new List<int>();
                    temp.Add(PAGES_OF_A_STAMP);
                    listPages = JsonHelper.SerializeObject(temp);
                    isSignPGS = true;
                }
                else if (signMode == DocumentPDU.PDF_SIGN_FIELD_SIGN_BLANK)
                {
                    listPages = JsonHelper.SerializeObject(listPage);
                    isSignBlank = true;
                }

                var updateStamp = new { StampID = pdu.StampID, AtPage = atPage, Rotation = rotation, Left = l, Top = t, Right = r, Bottom = b, ListPages = listPages };
                System.Collections.ArrayList numStampList = new System.Collections.ArrayList();
                numStampList.Add(updateStamp);

                var updatePdf = new { TrustID = pdu.TrustID, DrawType = drawType, FilePath = base64_filePath, Password = password, Version = version, StampList = numStampList, IsSignBlank = isSignBlank, IsSignPGS = isSignPGS };
                string json2 = JsonHelper.SerializeObject(updatePdf);
                byte[] bytes2 = System.Text.Encoding.UTF8.GetBytes(json2);
                json2 = Convert.ToBase64String(bytes2);

                string data = Constant.FILE_SIGN_URL + json2;

                string method = "GET";



                string _return;
                // The view's reader is closed before the service is asked to work on the file.
                if (m_pdfReader != null)
                {
                    m_pdfReader.Close();
                }
                _return = HttpClient.GetHttp(method, data, Constant.FILE_SIGN_URL_NAME);

                // Matched by substring, "OK" first: a reply containing both "OK" and "Exception"
                // counts as success.
                if (_return.Contains("OK"))
                {
                    return true;
                }
                else if (_return.Contains("InvalidData"))
                {
                    throw new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_CODE_PASSWORD_ERROR_I);
                }
                else if (_return.Contains("Exception"))
                {
                    throw new LocalException(2004);
                }
                else
                {
                    return false;
                }

            }
            catch (LocalException e)
            {
                throw e;
            }
            catch (System.Net.WebException)
            {
                // No reply from the service becomes 2001.
                throw new LocalException(2001);
            }
            catch (Exception e)
            {
                SystemLogger.Log("JAVA经典版的盖章代码时，抛出异常。", e);
                return false;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemoveStamp(string signtureName, string OutFileName)
        {
            // Large files: the view is closed, the field's name is looked up through the static
            // reader, and the service removes the stamp in place; its result is not checked. The
            // file is then copied to OutFileName if that is another path.
            if (UserInfo.CurrentFileSize > UserInfo.DefFileSize)
            {
                string tempPath = PdfViewControl.Instance.M_OriginalFileName;

                PdfViewControl.Instance.CloseFile(false);

                string fieldname = iTextSharpUtil.GetPreFieldName(pdfReader, signtureName);
                RemoveStampWSP(tempPath, fieldname);
                if (!tempPath.Equals(OutFileName))
                {
                    System.IO.File.Copy(tempPath, OutFileName, true);
                }
            }
            else
            {
                iTextSharpUtil.RemoveStamp(signtureName, OutFileName);
            }


        }

        /// <summary>
        /// Removes the last signature's stamp when it was made with the current certificate.
        /// Results: 0 success, -1 no certificate, -6 download failed, -2 file missing, -3 PIN login
        /// failed, -4 different signer, -5 nothing removed, -101 exception. The result overwrites
        /// the input file, or the downloaded copy for http addresses.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int RemoveStamp(string file, string pin, string saveFile)
        {
            PdfReader pdfReader = null;
            try
            {
                if (file == saveFile)
                {
                    // Same path for input and output means no extra copy at the end.
                    saveFile = "";
                }

                X509Certificate2 cert = UserInfo.cert;

                if (cert == null)
                {
                    return -1;
                }

                string orgFile = "";

                if (file.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    string tmp = AppPreferences.TempFolder + System.Guid.NewGuid().ToString() + ".pdf";
                    //下载到临时目录
                    if (!DownLoadFile.HttpDownloadFile(tmp, file))
                    {
                        return -6;
                    }
                    orgFile = tmp;
                }
                else
                {
                    orgFile = file;
                }


                if (!File.Exists(orgFile))
                {
                    return -2;
                }
                if (!TokenReader.LoginIn(pin))
                {
                    return -3;
                }

                pdfReader = CreatePDFReader(orgFile, "");
                string firstSignature = iTextSharpUtil.GetLastSignature(pdfReader);
                AcroFields af = pdfReader.AcroFields;

                PdfPKCS7 pk = af.VerifyPKCS7(firstSignature);
                X509Certificate2 checkCert = CertificateUtil.ConvertToX509Certificate2(pk.SigningCertificate);
                // X509Certificate2.Equals compares issuer and serial number, so any other
                // certificate of the same user gives -4.
                if (!cert.Equals(checkCert))
                {
                    return -4;
                }

                //清除印模
                byte[] originalData = null;
                iTextSharpUtil.RemoveStamp(pdfReader, firstSignature, ref originalData);

                if (originalData == null)
                {
                    return -5;
                }
                // The reader is closed before the file is overwritten.
                pdfReader.Close();
                pdfReader = null;
                File.WriteAllBytes(orgFile, originalData);

                if (!string.IsNullOrEmpty(saveFile))
                {
                    File.Copy(orgFile, saveFile, true);
                }


                return 0;
            }
            catch (Exception e)
            {
                SystemLogger.Log("调用移除印模接口抛处异常", e);
                return -101;
            }
            finally
            {
                if (pdfReader != null)
                {
                    pdfReader.Close();
                    pdfReader = null;
                }
            }
        }


        /// <summary>
        /// Asks the service to remove a field's stamp: "/RemoveStamp?" plus the Base64 of JSON with
        /// a Base64 path. A reply containing "OK" is success; errors give false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool RemoveStampWSP(string filePath, string fieldname)
        {
            try
            {
                string drawType = System.Convert.ToString(9409);
                string base64_filePath = System.Convert.ToBase64String(Encoding.UTF8.GetBytes(filePath));

                double version = 1.234;

                var updatePdf = new { FilePath = base64_filePath, FieldName = fieldname, DrawType = drawType, Version = version };
                string json2 = JsonHelper.SerializeObject(updatePdf);
                //UTF-8,因此不会乱码
                byte[] bytes2 = System.Text.Encoding.UTF8.GetBytes(json2);
                json2 = Convert.ToBase64String(bytes2);

                string data = Constant.FILE_REMOVESTAMP_URL + json2;

                string method = "GET";

                string result = HttpClient.GetHttp(method, data, Constant.FILE_SIGN_URL_NAME);

                if (result.Contains("OK"))
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                SystemLogger.Log("RemoveStampWSP", e);
                return false;
            }


        }

        #region 公共仓印模接口

        /// <summary>
        /// Watermark through the local service. Unlike the stamp requests, the path goes into the
        /// JSON as plain text, and only the whole JSON is Base64.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool AddWaterMaskByHttp(string filePath, string text, int fontSize, int rotaDegree, float opacity, int pageNum, bool allPage)
        {
            try
            {
                var watermaskPdf = new { FilePath = filePath, Text = text, FontSize = fontSize, RotaDegree = rotaDegree, Opacity = opacity, PageNum = pageNum, AllPage = allPage };
                string json2 = JsonHelper.SerializeObject(watermaskPdf);
                byte[] bytes2 = System.Text.Encoding.UTF8.GetBytes(json2);
                json2 = Convert.ToBase64String(bytes2);

                string data = Constant.FILE_ADDWATERMASK_URL + json2;

                string method = "GET";

                string result = HttpClient.GetHttp(method, data, Constant.FILE_SIGN_URL_NAME);

                if (result.Contains("OK"))
                {
                    return true;
                }
                return false;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("印天下方法调用失败:AddWaterMaskByHttp", e);
                return false;
            }
        }

        /// <summary>
        /// QR code through the local service, with the same plain-path JSON and "OK" test.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool AddQRCodeByHttp(string filePath, string text, List<int> listPage, float _X, float _Y, float scale, int errorCorrect)
        {
            try
            {
                var qrcodePdf = new { FilePath = filePath, Text = text, ListPage = listPage, X = _X, Y = _Y, Scale = scale, ErrorCorrect = errorCorrect };
                string json2 = JsonHelper.SerializeObject(qrcodePdf);
                byte[] bytes2 = System.Text.Encoding.UTF8.GetBytes(json2);
                json2 = Convert.ToBase64String(bytes2);

                string data = Constant.FILE_ADDQRCODE_URL + json2;

                string method = "GET";

                string result = HttpClient.GetHttp(method, data, Constant.FILE_SIGN_URL_NAME);

                if (result.Contains("OK"))
                {
                    return true;
                }
                return false;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("印天下方法调用失败:AddQRCodeByHttp", e);
                return false;
            }
        }



        /// <summary>
        /// 返回公共仓印模所在位置
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fieldName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static fieldPosition GetFieldPostion(string filePath, string fieldName)
        {
            // First position of the named field as page, left, bottom, right, top; null when the
            // field is missing or the file cannot be read.
            PdfReader pdfReader = null;
            try
            {
                byte[] raw = System.IO.File.ReadAllBytes(filePath);
                pdfReader = CreatePDFReader(raw, "");
                pdfReader.AcroFields.GetBlankSignatureNames();
                IList<FieldPosition> list = pdfReader.AcroFields.GetFieldPositionList(fieldName);
                Rectangle rect = list[0].position;
                int page = list[0].page;
                fieldPosition fp = new fieldPosition(page, rect.Left, rect.Bottom, rect.Right, rect.Top);
                return fp;
            }
            catch (Exception e)
            {
                SystemLogger.Log("GetFieldPostion发生异常", e);
                return null;
            }
            finally
            {
                if (pdfReader != null)
                {
                    pdfReader.Close();
                    pdfReader = null;
                }
            }
        }

        /// <summary>
        /// Logs in with the PIN, picks the stamp by index and signs every named blank field. An
        /// index with no stamp makes the sign step fail and return false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SignFileWithFieldName(string filePath, string pin, List<string> fieldNameList, int stampIndex)
        {
            try
            {
                if (!TokenReader.LoginIn(pin))
                {
                    SystemLogger.Log("登录过程异常。");
                    return false;
                }

                OBVAVANStamp CurStamp = GetStamp(pin, stampIndex);

                return SignFileWithFieldName_Raw(filePath, pin, fieldNameList, CurStamp);
            }
            catch (Exception e)
            {
                SystemLogger.Log("SignFile_X发生异常", e);
                return false;
            }
        }

        /// <summary>
        /// Same as the list overload for one field name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SignFileWithFieldName(string filePath, string pin, string fieldName, int stampIndex)
        {
            try
            {
                if (!TokenReader.LoginIn(pin))
                {
                    SystemLogger.Log("登录过程异常。");
                    return false;
                }

                OBVAVANStamp CurStamp = GetStamp(pin, stampIndex);

                return SignFileWithFieldName_Raw(filePath, pin, fieldName, CurStamp);
            }
            catch (Exception e)
            {
                SystemLogger.Log("SignFile_X发生异常", e);
                return false;
            }
        }

        /// <summary>
        /// Sets the global stamp state for the file (size, StampPDU on page 1, CurrentStamp). The
        /// field must be blank, and the "PGS_signature_" prefix makes SetPdfSignParameters sign
        /// that existing field. The file is written only on success.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool SignFileWithFieldName_Raw(string filePath, string pin, string fieldName, OBVAVANStamp selectStamp)
        {
            PdfReader pdfReader = null;
            try
            {
                UserInfo.CurrentFileSize = FileConvertUtil.GetFileSize(filePath, "K");
                BookContainer.DocumentPDU.StampPDU = GenerateStampPDU(selectStamp, 1);
                UserInfo.CurrentStamp = selectStamp;
                MemoryStream ms = new MemoryStream();

                pdfReader = CreatePDFReader(filePath, "");
                List<string> names = pdfReader.AcroFields.GetBlankSignatureNames().ToList();
                if (!names.Contains(fieldName))
                {
                    SystemLogger.Log("公共印模：未找到印章域");
                    return false;
                }
                fieldName = "PGS_signature_" + fieldName;
                bool ret = Sign_Internal(pdfReader, pin, ms, fieldName, DocumentPDU.PDF_SIGN_FIELD_SIGN_ONE);
                if (ret)
                {
                    // ms was closed by Sign_Internal, but ToArray still returns its bytes.
                    System.IO.File.WriteAllBytes(filePath, ms.ToArray());
                }
                return ret;
            }
            catch (Exception e)
            {
                SystemLogger.Log("SignFile_X发生异常", e);
                return false;
            }
            finally
            {
                if (pdfReader != null)
                {
                    pdfReader.Close();
                    pdfReader = null;
                }

            }
        }
        /// <summary>
        /// Checks every name first, then signs one field per round. Each round reads the previous
        /// round's output, so each signature is a new revision over the last. The file is written
        /// only after all rounds succeed; the first failure throws and the method returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool SignFileWithFieldName_Raw(string filePath, string pin, List<string> fieldNameList, OBVAVANStamp selectStamp)
        {
            PdfReader pdfReader = null;
            try
            {
                UserInfo.CurrentFileSize = FileConvertUtil.GetFileSize(filePath, "K");
                BookContainer.DocumentPDU.StampPDU = GenerateStampPDU(selectStamp, 1);
                UserInfo.CurrentStamp = selectStamp;


                pdfReader = CreatePDFReader(filePath, "");
                List<string> names = pdfReader.AcroFields.GetBlankSignatureNames().ToList();
                foreach (string fieldName in fieldNameList)
                {
                    if (!names.Contains(fieldName))
                    {
                        SystemLogger.Log("公共印模：未找到印章域:" + fieldName);
                        return false;
                    }
                }

                bool retAll = false;
                byte[] data = null;

                foreach (string fieldName in fieldNameList)
                {
                    MemoryStream ms = new MemoryStream();
                    string tempFieldName = "PGS_signature_" + fieldName;
                    retAll = Sign_Internal(pdfReader, pin, ms, tempFieldName, DocumentPDU.PDF_SIGN_FIELD_SIGN_ONE);
                    if (retAll)
                    {
                        data = ms.ToArray();
                        // Sign_Internal closed the previous reader; the next round reads the new
                        // bytes.
                        pdfReader = CreatePDFReader(data, "");
                    }
                    else
                    {
                        throw new LocalException((int)LocalException.LocalErrorCode.ENCRYPTE_ERROR_DATA, "印模域未签名:" + fieldName);
                    }
                }

                if (data != null)
                {
                    System.IO.File.WriteAllBytes(filePath, data);
                }

                return retAll;
            }
            catch (Exception e)
            {
                SystemLogger.Log("SignFile_X发生异常", e);
                return false;
            }
            finally
            {
                if (pdfReader != null)
                {
                    pdfReader.Close();
                    pdfReader = null;
                }

            }
        }

        /// <summary>
        /// Logs in, picks the stamp by index, and places one stamp on the given page and position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SignFileWithPosition(string filePath, string pin, int page, float posX, float posY, int stampIdx)
        {
            try
            {
                if (!TokenReader.LoginIn(pin))
                {
                    SystemLogger.Log("登录过程异常。");
                    return false;
                }

                OBVAVANStamp CurStamp = GetStamp(pin, stampIdx);

                bool ret = SignFileWithPosition_X(filePath, pin, page, posX, posY, CurStamp, 1);

                return ret;
            }
            catch (Exception e)
            {
                SystemLogger.Log("SignFile_X发生异常", e);
                return false;
            }
        }

        /// <summary>
        /// As SignFileWithPosition, but with the stamp type: 1 one stamp, 2 blank multi-page, 3
        /// page-straddling, 4 location.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SignFileWithPosition_X(string filePath, string pin, int page, float posX, float posY, int stampIdx, int stampType)
        {
            try
            {
                if (!TokenReader.LoginIn(pin))
                {
                    SystemLogger.Log("登录过程异常。");
                    return false;
                }

                OBVAVANStamp CurStamp = GetStamp(pin, stampIdx);

                bool ret = SignFileWithPosition_X(filePath, pin, page, posX, posY, CurStamp, stampType);

                return ret;
            }
            catch (Exception e)
            {
                SystemLogger.Log("SignFile_X发生异常", e);
                return false;
            }
        }

        /// <summary>
        /// A null stamp gives false. Token certificates log in here; other types are expected to be
        /// logged in already. http addresses are downloaded first.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SignFileWithPosition_X(string filePath, string pin, int page, float posX, float posY, OBVAVANStamp selectStamp, int stampType)
        {
            try
            {
                if (selectStamp == null)
                {
                    SystemLogger.Log("选择印章出错。");
                    return false;
                }
                string certType = UserInfo.GetCertType();

                //如果是Token证书需要登录，其他类型证书提前登录
                if (certType == AppPreferences.TOKEN && !TokenReader.LoginIn(pin))
                {
                    SystemLogger.Log("登录过程异常。");
                    return false;
                }

                filePath = GetDownloadFile(filePath);
                UserInfo.CurrentFileSize = FileConvertUtil.GetFileSize(filePath, "K");

                bool ret = SignFileWithPosition_Raw(selectStamp, filePath, pin, page, posX, posY, stampType);

                return ret;
            }
            catch (LocalException e1)
            {
                throw e1;
            }
            catch (Exception e)
            {
                SystemLogger.Log("SignFile_X发生异常", e);
                return false;
            }
        }
        /// <summary>
        /// Index into the stamps StampReader returns with false, or with true when that list is
        /// empty. An index out of range or any failure gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static OBVAVANStamp GetStamp(string password, int stampIndex)
        {
            try
            {
                List<OBVAVANStamp> stamps = StampReader.GetStamps("", false);

                if (stamps.Count == 0)
                {
                    stamps = StampReader.GetStamps("", true);
                }

                OBVAVANStamp stamp = stamps[stampIndex];

                return stamp;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Builds the StampPDU at the given place, checks the file and page, signs into a temp file
        /// by type, and copies that over signFile only on success. Unknown types leave ret false.
        /// FileNotFoundException is caught before IOException because it derives from it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool SignFileWithPosition_Raw(OBVAVANStamp selectStamp, string signFile, string pin, int page, float posX, float posY, int stampType)
        {
            PdfReader reader = null;
            try
            {
                StampPDU pdu = GenerateStampPDU_PosX(selectStamp, page, posX, posY);

                BookContainer.DocumentPDU.StampPDU = pdu;

                reader = CreatePDFReader(signFile, "");
                bool docVerify = iTextSharpUtil.VerifyFile(reader);
                if (!docVerify)
                {
                    throw new LocalException(2001, "pdf文件已经损坏.");
                }
                if (page > reader.NumberOfPages)
                {
                    throw new LocalException(2000, "指定的印章所在页数超出PDF的大小");
                }
                string tmpMasterDocFile = AppPreferences.TempFolder + System.Guid.NewGuid().ToString() + ".pdf";
                Stream ms = new System.IO.FileStream(tmpMasterDocFile, System.IO.FileMode.Create, System.IO.FileAccess.Write);
                bool ret = false;
                UserInfo.CurrentStamp = selectStamp;

                // Each signing method closes reader, so the Close after this is a second one.
                if (stampType == 1)
                {
                    ret = SignOneStamp(reader, pin, ms);
                }
                else if (stampType == 2)
                {
                    ret = SignManyStamps(reader, pin, ms);
                }
                else if (stampType == 3)
                {
                    ret = SignPageStamps(reader, pin, ms);
                    // Pieces are cleared after type 3, and the one-stamp list after type 4, so the
                    // next sign starts empty.
                    BookContainer.DocumentPDU.PSStampPDU.Clear();
                }
                else if (stampType == 4)
                {
                    BookContainer.DocumentPDU.ListStampPDU.Add(pdu);
                    ret = SignLocationStamp(reader, pin, ms);
                    BookContainer.DocumentPDU.ListStampPDU.Clear();
                }

                if (reader != null)
                {
                    reader.Close();
                    reader = null;
                }

                if (ret)
                {
                    System.IO.File.Copy(tmpMasterDocFile, signFile, true);
                }

                // The current stamp is cleared whether or not signing succeeded.
                UserInfo.CurrentStamp = null;


                DeleteFile(tmpMasterDocFile);

                return ret;
            }
            catch (LocalException e)
            {
                throw e;
            }
            catch (System.IO.FileNotFoundException e)
            {
                SystemLogger.Log("function[SignPDFWithPosition]", e);
                throw new LocalException(2011);
            }
            catch (System.UnauthorizedAccessException e)
            {
                SystemLogger.Log("function[SignPDFWithPosition]", e);
                throw new LocalException(2004);
            }
            catch (System.IO.IOException e)
            {
                SystemLogger.Log("function[Sign Pdf With Position]", e);
                throw new LocalException(2004);
            }
            catch (Exception)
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
        /// 从PKCS7签名数据中取出签名值
        /// </summary>
        /// <param name="signedData"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] GetPkcs1FromPkcs7(byte[] signedData)
        {
            // Parses the CMS SignedData and returns the first signer's signature value. No signer,
            // or a parse failure, gives null.
            try
            {
                CmsSignedData cms = new CmsSignedData(signedData);
                SignerInformationStore signers = cms.GetSignerInfos();
                System.Collections.ICollection cColl = (System.Collections.ICollection)signers.GetSigners();

                byte[] certificationBytes = null;
                if (cColl.Count > 0)
                {

                    System.Collections.IEnumerator enumerator = cColl.GetEnumerator();
                    enumerator.MoveNext();
                    SignerInformation signer1 = (SignerInformation)enumerator.Current;
                    certificationBytes = signer1.GetSignature();
                }
                return certificationBytes;
            }
            catch (System.Exception e)
            {
                SystemLogger.Log("GetPkcs1FromPkcs7执行发生异常。", e);
                return null;
            }

        }

        /// <summary>
        /// Stamp size comes from millimetres to points (mm * 72 / 25.4): 40 mm gives about 113.39.
        /// posX and posY carry that width and height; the stamp is placed at (100, 100) with
        /// rotation 0 and a new Guid.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StampPDU GenerateStampPDU(OBVAVANStamp CurrentStamp, int page)
        {
            float posX = Convert.ToSingle((CurrentStamp.Width * 72.0f) / 25.4);
            float posY = Convert.ToSingle((CurrentStamp.Height * 72.0f) / 25.4);
            float X = 100.0f;
            float Y = 100.0f;

            StampPDU pdu = new StampPDU(X, Y, posX, posY);
            pdu.TrustID = TokenReader.getCertTrustID();
            pdu.CertSN = "";
            pdu.Guid = System.Guid.NewGuid().ToString();
            pdu.AtPage = page;
            pdu.Rotation = 0;
            pdu.Image = ImageUtil.byteArrayToImage(CurrentStamp.ImageBinary);
            pdu.ImageBinary = CurrentStamp.ImageBinary;
            pdu.StamerName = CurrentStamp.Name;
            pdu.StampID = CurrentStamp.ID;
            pdu.VersionType = CurrentStamp.VersionType;
            return pdu;
        }

        /// <summary>
        /// As GenerateStampPDU, but at the caller's position.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static StampPDU GenerateStampPDU_PosX(OBVAVANStamp CurrentStamp, int page, float posX, float posY)
        {
            float drawPosX = Convert.ToSingle((CurrentStamp.Width * 72.0f) / 25.4);
            float drawPosY = Convert.ToSingle((CurrentStamp.Height * 72.0f) / 25.4);

            float X = posX;
            float Y = posY;

            StampPDU pdu = new StampPDU(X, Y, drawPosX, drawPosY);
            pdu.TrustID = TokenReader.getCertTrustID();
            pdu.CertSN = "";
            pdu.Guid = System.Guid.NewGuid().ToString();
            pdu.AtPage = page;
            pdu.Rotation = 0;
            pdu.Image = ImageUtil.byteArrayToImage(CurrentStamp.ImageBinary);
            pdu.ImageBinary = CurrentStamp.ImageBinary;
            pdu.StamerName = CurrentStamp.Name;
            pdu.StampID = CurrentStamp.ID;
            pdu.VersionType = CurrentStamp.VersionType;
            return pdu;
        }

        /// <summary>
        /// Addresses starting with "http" (any case, so https as well) are downloaded into the temp
        /// folder; a failed download gives null. Local paths are returned unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetDownloadFile(string filePath)
        {
            try
            {
                string tmpMasterDocFile;
                if (filePath.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    tmpMasterDocFile = AppPreferences.TempFolder + System.Guid.NewGuid().ToString() + ".pdf";
                    //下载到临时目录
                    if (DownLoadFile.HttpDownloadFile(tmpMasterDocFile, filePath))
                    {
                        return tmpMasterDocFile;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return filePath;
                }

            }
            catch (Exception e)
            {
                SystemLogger.Log("获取下载文件过程异常。", e);
                return null;
            }
        }
        /// <summary>
        /// Every error is ignored, including a null or empty path.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void DeleteFile(string filePath)
        {
            try
            {
                System.IO.File.Delete(filePath);
            }
            catch
            { }
        }

        /// <summary>
        /// Places the view's QR image on the pages in listPage. Its bottom edge is measured from
        /// the page bottom and turned into fractions: height 842, Y 100 and image height 80 give
        /// 662 and about 0.786. On success the view is closed, the result replaces the source, and
        /// the file reopens at the page shown before.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void AddQRCode()
        {
            try
            {
                System.Drawing.Image img = PdfViewControl.Instance.QRCode.Image;
                int page = PdfViewControl.Instance.QRCode.PDU.AtPage;
                float pageWidth = BookView.Instance[page].PDU.PageWidth;
                float pageHeight = BookView.Instance[page].PDU.PageHeight;
                float posy = pageHeight - PdfViewControl.Instance.QRCode.PDU.Y - img.Height;

                float posx = PdfViewControl.Instance.QRCode.PDU.X / pageWidth;
                float posY = posy / pageHeight;

                string sourFile = PdfViewControl.Instance.M_OriginalFileName;
                string targetFile = AppPreferences.TempFolder + System.DateTime.Now.Ticks + ".pdf";

                iTextSharp.text.Image qr = iTextSharpUtil.FromSysImage(img);
                int ret = iTextSharpUtil.AddQRCode(sourFile, targetFile, qr, listPage, posx, posY, "TYPE94");
                if (ret == 0)
                {
                    string passwd = PdfViewControl.Instance.M_Password;

                    int pagenum = PdfViewControl.Instance.Current_PageNum;
                    PdfViewControl.Instance.CloseFile();

                    System.IO.File.Copy(targetFile, sourFile, true);
                    FileConvertUtil.DeleteFile(targetFile);

                    PdfViewControl.Instance.OpenFileSynchronous(sourFile, 1, passwd);
                    PdfViewControl.Instance.GotoPage(pagenum);
                }
            }
            catch (LocalException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                SystemLogger.Log("加入二维条码出错。", e);
            }
        }
        #endregion


        #endregion

        #region CRL获取方式
        /// <summary>
        /// CRL获取策略
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetCrlMode()
        {
            // CRL mode 2 makes EstimatePacketSizeCAdES count the chain's CRLs in the reserve.
            return AppPreferences.Instance.CrlMode;
        }
        #endregion
        #region 包含签名时间验证
        /// <summary>
        /// 验证签名者证书是否是吊销的
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="signDate"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSignExpird(X509Certificate2 cert, DateTime signDate)
        {
            // True when the revocation date is earlier than the sign time; the same instant or
            // later gives false. A null certificate gives false.
            if (cert == null)
            {
                return false;
            }

            DateTime revokeDate = CertCrlUtil.GetCertRevocationDate(cert);
            int i = revokeDate.CompareTo(signDate);

            if (i < 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 验证签名日期是否无效
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="signDate"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSignDateInvalid(X509Certificate2 cert, DateTime signDate)
        {
            // True outside the certificate's validity window; the NotBefore and NotAfter instants
            // themselves count as valid.
            if (cert == null)
            {
                return false;
            }

            if (signDate > cert.NotAfter || signDate < cert.NotBefore)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// 验证签名者证书是否有效
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="signDate"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckSignDate(X509Certificate2 cert, DateTime signDate)
        {
            // Valid only when neither check fails.
            bool revoked = IsSignExpird(cert, signDate);
            bool invalid = IsSignDateInvalid(cert, signDate);
            if (revoked || invalid)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region 记录签名文件的Hash值
        /// <summary>
        /// 记录原件 和 签后件的哈希值
        /// </summary>
        /// <param name="signFileData"></param>
        /// <param name="oldFileData"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RecordFileHash(byte[] signFileData, byte[] oldFileData)
        {
            // SHA-256 of the signed and the original bytes, stored as text in LogInfoVo; errors
            // are only logged.
            try
            {
                try
                {
                    string alg = HashAlgorithm.Name;
                    byte[] signed = HashUtil.ComputeHash(alg, signFileData);
                    byte[] original = HashUtil.ComputeHash(alg, oldFileData);
                    LogInfoVo.FileAfterHash = StringUtil.ByteToStringUnicode(signed);
                    LogInfoVo.FileBeforeHash = StringUtil.ByteToStringUnicode(original);
                }
                catch (Exception e)
                {
                    SystemLogger.Log("获取文件哈希值RecordFileHash异常", e);
                }

            }
            finally
            {
                GC.Collect();
            }
        }

        /// <summary>
        /// Skipped when LoginCheck is 0 or either file is missing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RecordFileHash(string signFile, string oldFile)
        {
            try
            {
                try
                {
                    if (UI.Dialog.AppPreferences.Instance.LoginCheck == 0)
                    {
                        return;
                    }
                    if (!File.Exists(signFile) || !File.Exists(oldFile))
                        return;
                    byte[] signData = File.ReadAllBytes(signFile);
                    byte[] oldData = File.ReadAllBytes(oldFile);
                    RecordFileHash(signData, oldData);
                }
                catch (Exception e)
                {
                    SystemLogger.Log("获取文件哈希值RecordFileHash异常", e);
                }

            }
            finally
            {
                GC.Collect();
            }
        }
        #endregion
        #endregion

        #region 属性
        /// <summary>
        /// 返回签名域
        /// </summary>
        public string SignatureName
        {
            // Name of the instance session's field; null when no session is open.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return signatureName; }
        }

        /// <summary>
        /// 取得临时文件名称
        /// </summary>
        public string TmpFile
        {
            // "" after destroyComponent.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return strTempFileName; }
        }

        /// <summary>
        /// 取得pdf文件读取密码。
        /// </summary>
        public string Passwd
        {
            // Password given to the last OpenForSigning.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return password; }
        }
        #endregion
    }
}
