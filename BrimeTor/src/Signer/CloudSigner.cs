/*
 * Produces signature blocks for PDF stamps by sending data to a remote signing service and
 * wrapping the returned signature value. Sign is the entry point and picks a path by certificate
 * type. The "standard" path, SignByCloud, checks the seal against the user certificate and its
 * validity period, then builds stamp-type-specific data to be signed and wraps the service's
 * signature. Every other type goes to SingByEvent on the instance held in the static _Instance,
 * which the constructor sets, so an instance must be constructed first. That path posts a request
 * built by BuildUserData and GetCloudSignData, then packs the result into CMS with iTextSharp,
 * optionally with a timestamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;
using System.Drawing;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using System.Security.Cryptography.X509Certificates;
using BrimeTor.Token;
using BrimeTor.Util;
using BrimeTor.UI.Dialog;
using System.Security.Cryptography;
using BrimeTor.UI.PdfViewer;
using System.Runtime.CompilerServices;

namespace BrimeTor.Signer
{
    /// <summary>
    /// Holds the signer's identity, a business number and attachment paths for one event-signing
    /// request, and exposes the most recently constructed object through Instance.
    /// </summary>
    public class CloudSigner
    {
        // 签章人姓名
        private string pPersonName = null;
        // app_id
        private string appId = null;
        // 附件列表
        private List<string> AttachFileList = null;
        // 附件信息
        private List<AttachInfoVo> AttachInfoList = new List<AttachInfoVo>();

        /// <summary>
        /// Serial number from the constructor, sent as clientBusId inside PositionInfoVo.
        /// </summary>
        string busiNo;

        // 签章单位名称和政务签章人证件号码
        private string pName1;
        /// <summary>
        /// Identifier from the constructor, sent as the idcard field of UserInfoVo.
        /// </summary>
        private string pId;

        /// <summary>
        /// Set by every constructor call, so the newest instance wins. Until one is constructed it
        /// is null, and Sign's event path then throws inside its try and returns null after
        /// logging.
        /// </summary>
        private static CloudSigner _Instance;

        /// <summary>
        /// 时间戳
        /// </summary>
        iTextSharp.text.pdf.security.ITSAClient tsa = null;

        /// <summary>
        /// 签章默认构造函数
        /// </summary>
        /// <param name="_userName"></param>
        /// <param name="_userID"></param>
        /// <param name="_serialNum"></param>
        /// <param name="_AttachFile"></param>
        ///
        [MethodImpl(MethodImplOptions.NoInlining)]
        public CloudSigner(string _userName, string _userID, string _serialNum, List<string> _AttachFile)
        {
            // Fixed organisation name, sent as clientName in PositionInfoVo.
            pName1 = "示例机构";
            //微服务Key
            appId = BrimeTor.UI.Dialog.AppPreferences.Instance.AppID;

            // Replaces the list created by the field initializer; BuildUserData clears and refills
            // it on every request.
            AttachInfoList = new List<AttachInfoVo>();

            // Only the list reference is kept. The files are read when BuildUserData runs, so they
            // must still exist at signing time.
            AttachFileList = _AttachFile;
            pPersonName = _userName;
            pId = _userID;
            busiNo = _serialNum;
            // Publishes this object for the static Sign, which has no instance of its own.
            _Instance = this;
        }

        public static CloudSigner Instance
        {

            get
            {
                return _Instance;
            }
        }


        /// <summary>
        /// 调用云端进行签名，主接口
        /// </summary>
        /// <param name="hash">签名hash值</param>
        /// <param name="stampType">签章类型</param>
        /// <param name="seSealData">印章数据</param>
        /// <returns></returns>
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Sign(byte[] hash,string stampType,byte[] seSealData)
        {
            // Stays null when a non-LocalException failure is caught below.
            byte[] result = null;
            try
            {
                //标准版特殊处理
                if (UserInfo.GetCertType() == "standard")
                {
                    // Only the "standard" type uses stampType and seSealData; the event path
                    // ignores both and signs just the hash.
                    result = SignByCloud(hash,stampType,seSealData);
                }
                else
                {
                    //事件数据
                    result = Instance.SingByEvent(hash);
                }
            }
            catch (LocalException le)
            {
                // LocalException is passed on so callers get its code and message, such as 2008 or
                // 2009 from SignByCloud. Any other exception is logged and Sign returns null.
                throw le;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("调用云端签名异常", ex);
            }
            return result;

        }


        /// <summary>
        /// 调用云端进行签名
        /// </summary>
        /// <param name="hash">签名hash值</param>
        /// <param name="stampType">签章类型</param>
        /// <param name="seSealData">印章数据</param>
        /// <returns></returns>
        /// 
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] SignByCloud(byte[] hash, string stampType, byte[] seSealData)
        {
            byte[] result = null;
            try
            {
                #region 检验、填充签章数据
                //印章图片和印章信息数据
                if (stampType != "scan")
                {
                    // For every stamp type except "scan", the certificates carried by the seal
                    // must include the current user certificate, or signing stops with code 2008.
                    List<X509Certificate2> certList = TokenReader.GetCertListFromSealData(seSealData, stampType);
                    if (!certList.Contains(UserInfo.cert))
                    {
                        throw new LocalException(2008, "该印章与签名证书不匹配！");
                    }
                    //检验印章的有效性
                    if (UserInfo.CurrentStamp.StartTime > DateTime.UtcNow ||
                        UserInfo.CurrentStamp.EndTime < DateTime.UtcNow)
                    {
                        throw new LocalException(2009,
                            "印章超出使用期限");
                    }
                    //如果电子印章为空则不打印，并返回
                    if (seSealData == null)
                    {
                        // A null seal ends the call with a log entry and a null result rather than
                        // an exception.
                        SystemLogger.Log("电子印章为空");
                        return null;
                    }
                }

                #endregion


                // The "scan" type skips all seal checks. One signingTime is captured and passed to
                // both GetHash and GetSignVal, so the time inside the wrapped result matches the
                // time that was signed.
                if (stampType == "scan")
                {
                    DateTime signingTime = DateTime.Now;
                    byte[] hash2 = ScanSigner.GetHash(hash, signingTime);
                    string userCertID = CertificateUtil.GetCertOnlyID(UserInfo.cert);
                    string signedData = ScanSigner.CloudKeySignData(hash2, UserInfo.authId, userCertID);
                    result = ScanSigner.GetSignVal(
                     hash, signingTime, signedData);
                }
                else
                    if (stampType == "gmEsp")
                    {
                        //生成待签名原文
                        byte[] gmToSignData = BrimeTor.Token.TokenReader.CreateToSignData_GM(seSealData, hash,
                            UserInfo.cert);
                        // For "gmEsp", the data to sign combines seal, hash and certificate. The
                        // service returns a Base64 signature, which is decoded and wrapped
                        // together with that same data.
                        string userCertID = CertificateUtil.GetCertOnlyID(UserInfo.cert);
                        string signVal64 = ScanSigner.CloudKeySignData(gmToSignData, UserInfo.authId, userCertID);
                        byte[] signVal2 = Convert.FromBase64String(signVal64);
                        result = TokenReader.CreateGMSignData(gmToSignData, signVal2);
                    }
                    else if (stampType == "espStandard")
                    {
                        // For "espStandard", the certificate is left out of the data to sign and
                        // is supplied only when the result is wrapped.
                        byte[] toSignData_GB = BrimeTor.Token.TokenReader.CreateToSignData_GB(seSealData, hash);
                        string userCertID = CertificateUtil.GetCertOnlyID(UserInfo.cert);
                        string signVal64 = ScanSigner.CloudKeySignData(toSignData_GB, UserInfo.authId, userCertID);
                        byte[] signVal2 = Convert.FromBase64String(signVal64);
                        result = TokenReader.CreateGBSignData(toSignData_GB, signVal2, UserInfo.cert);
                    }

                // Any other stamp type matches no branch and returns null.
                return result;
            }
            catch (LocalException le)
            {
                // Validation failures go to the caller, as in Sign.
                throw le;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("调用云端签名异常", ex);
                // Other failures, including service or decoding errors, are logged and turned into
                // a null result.
                return null;
            }

        }

        /// <summary>
        /// 调用云端进行时间戳签名
        /// </summary>
        /// <param name="hash">签名hash值</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] SingByEvent(byte[] hash)
        {
            try
            {
                // Captured once and reused for GetHash and GetEncodedPKCS7 below, so both see the
                // same signing time.
                DateTime signingTime = DateTime.Now;

                //获取原文hash
                byte[] localHash = ScanSigner.GetHash(hash, signingTime);

                byte[] signVal = null;
                string base64Cert = "";
                DateTime signTime = DateTime.Now;

                #region 发送签名请求
                // If the request fails, base64Cert stays null, the next Convert.FromBase64String
                // throws, and the outer catch returns null. The returned signTime is not used
                // afterwards.
                GetCloudSignData(localHash, out signVal, out base64Cert, out signTime);
                #endregion

                // 4.PDF签章流程
                #region 处理签名结果
                //获取签名证书(客户端本地密钥正确时提取证书无意义，但在线签名返回的证书主体、有效期等信息为空字符串)
                byte[] signCert = Convert.FromBase64String(base64Cert);
                // Replaces the global user certificate with the one returned by the service; the
                // chain below is built from it.
                UserInfo.SetUserCert(new X509Certificate2(signCert));

                // GetTsa also assigns the tsa field itself; it returns null when timestamping is
                // turned off or the client cannot be created.
                tsa = GetTsa();

                if (tsa != null)
                {
                    try
                    {
                        //2014.09.01修改不应该直接用hash，而应该用签名的hash
                        localHash = iTextSharp.text.pdf.security.DigestAlgorithms.Digest(tsa.GetMessageDigest(), signVal);
                        tsa.GetTimeStampToken(localHash);
                    }
                    catch
                    {
                        tsa = null;
                    }
                }

                Org.BouncyCastle.X509.X509CertificateParser cp = new Org.BouncyCastle.X509.X509CertificateParser();
                // One-element chain holding only the signer certificate, converted to BouncyCastle
                // form from its raw DER bytes.
                Org.BouncyCastle.X509.X509Certificate[] chain = new Org.BouncyCastle.X509.X509Certificate[]{  
                        cp.ReadCertificate(UserInfo.cert.RawData)
                };


                // No private key is given; the signature value is injected afterwards, with SHA1
                // as the digest name.
                iTextSharp.text.pdf.security.PdfPKCS7 sgn = new iTextSharp.text.pdf.security.PdfPKCS7(null, chain, "SHA1", false);
                // Supplies the service's RSA signature bytes as the external digest that the
                // PKCS#7 structure will carry.
                sgn.SetExternalDigest(signVal, null, "RSA");

                // Uses the caller's original hash and the signingTime captured above, the same
                // inputs given to ScanSigner.GetHash before the remote call. The result is
                // DER-encoded CMS.
                var encodedPKCS7 = sgn.GetEncodedPKCS7(hash, signingTime, tsa, null, null, iTextSharp.text.pdf.security.CryptoStandard.CMS);
                return encodedPKCS7;
                #endregion

            }
            catch (Exception ex)
            {
                SystemLogger.Log("调用云端签名异常", ex);
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void GetCloudSignData(byte[] hash, out byte[] signVal, out string base64Cert, out DateTime cal)
        {
           
            // Outputs get defaults first, so every failure path below leaves a null signature, a
            // null certificate and the local current time.
            signVal = null;
            base64Cert = null;
            cal=DateTime.Now;
            try
            {
                //构造
                string uri = BrimeTor.UI.Dialog.AppPreferences.Instance.EventSignURL;
                string str = BuildUserData(hash);

                //2014.09.05板砖当前时间作为POST报文参数
                string timeStamp = cal.ToString("yyyy-MM-dd hh:mm:ss");

                // The envelope carries the Base64 user data plus fixed fields set in PostDataVo.
                PostDataVo postData = new PostDataVo(timeStamp, str);
                string material = JsonHelper.SerializeObject(postData);
                //2014.08.29
                uri += "CloudEventSign";
                string responseDataVo = HttpClient.PostHttp(uri, material, "utf-8");
                //2014.08.12解析返回数据并返回
                GetDataVo getDataVo = new GetDataVo();
                // The default instance only serves as the type template for deserialization.
                getDataVo = JsonHelper.DeserializeAnonymousType(responseDataVo, getDataVo);

                // 验证签名及错误处理
                if (getDataVo.code == 0)
                {
                    //2014.09.26对获取的日志进行解密
                    var de64 = Convert.FromBase64String(getDataVo.data);
                    responseDataVo = Encoding.UTF8.GetString(de64);

                    SignResultVo signResult = new SignResultVo();
                    signResult = JsonHelper.DeserializeAnonymousType(responseDataVo, signResult);
                    SignDataVo signData = signResult.signData;

                    // The signature arrives Base64-encoded and is decoded here. The certificate
                    // stays Base64 for the caller, and signTime is parsed with DateTime.Parse
                    // under the current culture.
                    signVal = Convert.FromBase64String(signData.signedData);
                    base64Cert = signData.cert;
                    cal = DateTime.Parse(signData.signTime);
                }
                else
                {
                    // A non-zero code is only logged with the service message; the caller sees the
                    // default outputs.
                    SystemLogger.Log("调用云端签名异常1：" + getDataVo.msg);
                }
            }
            catch (Exception ex)
            {
                // Transport and parsing errors are logged and not rethrown, so the caller must
                // detect failure from the null outputs.
                SystemLogger.Log("调用云端签名异常2", ex);
                
            }
        }

        /// <summary>
        /// 生成签名请求的用户数据（JSON字符串的BASE64编码）
        /// </summary>
        /// <param name="toBeSignedData"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private string BuildUserData(byte[] toBeSignedData)
        {
            try
            {
                // Assembles the nested request object from constructor fields, fixed literals and
                // the data to sign, which is Base64-encoded.
                UserDataVo userDataVo = new UserDataVo();

                PositionInfoVo positionInfo = new PositionInfoVo(busiNo, pName1);
                TimeInfoVo timeInfo = new TimeInfoVo(DateTime.Now);
                CertInfoVo certInfo = new CertInfoVo(pPersonName, "TELECOM", "SHACCOM");
                var to_be_signed_data_64 = Convert.ToBase64String(toBeSignedData);
                EventInfoVo eventInfo = new EventInfoVo(
                    "PC", "TELECOM", "GZSHA_RSA", to_be_signed_data_64);
                UserInfoVo userInfo = new UserInfoVo(
                    pPersonName, pId, "13000000000");

                //2014.08.22重新捋个附件列表
                AttachInfoList.Clear();
                for (int i = 0; i < AttachFileList.Count; i++)
                {
                    string signTarget = AttachFileList[i];
                    // Each whole file is loaded into memory. A missing or unreadable path throws,
                    // and the method returns null.
                    var att_value_b = File.ReadAllBytes(signTarget);
                    //　文件内容
                    string attValue = Convert.ToBase64String(att_value_b);

                    //　文件名称
                    att_value_b = Encoding.UTF8.GetBytes(signTarget);
                    // The attachment id is the Base64 of the path's UTF-8 bytes, for example
                    // "a.pdf" becomes "YS5wZGY=". The second constructor slot, attachName,
                    // receives the literal tag, and the file content goes in attachValue.
                    var signTarget64 = Convert.ToBase64String(att_value_b);
                    AttachInfoVo att = new AttachInfoVo(
                             signTarget64, // 附件ID
                         "TEXT_BASE64", attValue);             　　// 附件内容

                    AttachInfoList.Add(att);
                }

                // All seven UserDataVo fields are filled here, since the struct has no
                // constructor.
                userDataVo.appId = appId;
                userDataVo.certInfo = certInfo;
                userDataVo.positionInfo = positionInfo;
                userDataVo.timeInfo = timeInfo;
                userDataVo.userInfo = userInfo;
                userDataVo.attachList = AttachInfoList;
                userDataVo.eventInfo = eventInfo;
                //2014.08.22调用JSON.stringify对参数进行JSON对象转换
                string strUserData = JsonHelper.SerializeObject(userDataVo);

                //2014.09.03因为JQuery的参数传递问题，先把原来的JSON字符串加上"转义成UTF-8的bytes组，并对字节组进行BASE64编码
                byte[] b = Encoding.UTF8.GetBytes(strUserData);
                // The JSON is turned into UTF-8 bytes and then Base64, so the envelope's data
                // field holds only Base64 characters.
                var str = Convert.ToBase64String(b);

                return str;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("生成Json字符串异常！", ex);
                // A null return makes PostDataVo send a null data field.
                return null;
            }
        }



        [MethodImpl(MethodImplOptions.NoInlining)]
        private iTextSharp.text.pdf.security.ITSAClient GetTsa()
        {
            try
            {
                //配置tsa参数！！！
                bool IsTsa = BrimeTor.UI.Dialog.AppPreferences.Instance.IsTsa;
                // Timestamping only happens when the IsTsa preference is on; otherwise signatures
                // carry no timestamp.
                if (IsTsa == true)
                {
                    string Tsp = BrimeTor.UI.Dialog.AppPreferences.Instance.TsaURL;
                    string Tuser = BrimeTor.UI.Dialog.AppPreferences.Instance.TsaUser;
                    string Tpasswd = BrimeTor.UI.Dialog.AppPreferences.Instance.TsaPasswd;

                    // URL, user and password come from preferences. 4096 is the token size
                    // estimate and SHA1 the digest. The client is also stored in the field that
                    // SingByEvent uses.
                    tsa = new iTextSharp.text.pdf.security.TSAClientBouncyCastle(Tsp, Tuser, Tpasswd, 4096,"SHA1");
                    return tsa;

                }
                else
                {
                    return null;
                }
            }
            catch
            {
                // Any failure to read preferences or create the client means signing goes ahead
                // without a timestamp.
                return null;
            }
        }

        #region 测试函数
        //开始签章
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool StartSigning()
        {
            try
            {
                // Delegates to PDFSigner with a fixed prefix; any exception becomes false.
                bool result = PDFSigner.SignStamp("DateTime_");
                return result;

            }
            catch
            {
                return false;
            }
        }
        //清理缓存
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearCache()
        {
            
        }
        //初始化pdf测试
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void InitPDFReader()
        {
            // Delegates directly, with no exception handling, unlike StartSigning.
            PDFSigner.InitPdfReader();
        }

        /// <summary>
        /// Runs the event path end to end: it constructs an instance, which also sets Instance,
        /// with two attachment files, then signs a fixed Base64-decoded value.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SignByCloud_test()
        {
            try
            {
                //配置文件
                string _AttachFileList1 = @"C:\Users\tester\Desktop\test\1.pdf";
                string _AttachFileList2 = @"C:\Users\tester\Desktop\test\2.pdf";
                List<string> _AttachFileList = new List<string>();
                 _AttachFileList.Add(_AttachFileList1);
                 _AttachFileList.Add(_AttachFileList2);

                 CloudSigner cloud = new CloudSigner("测试用户",
                    "11111111111", "CYSGC2600000266000000015", _AttachFileList);

                string pdfHash = "9bVGLkiCtYr1wwuA8P0mG30EykPhcvzJPbeQGSNNuLWz9QVEET9MQG1nfOwoxPX5f6wmyb0cswGIpcyMyU4Wa0VkwGeS4NGfnebQEGfUYQlzdzU1wOpFzThtxD8WKNPUXUij6ERK5atl3GmgKP4mJlBjN66uiXxCxB++W4sohONRhlzjtpuc6ouBk12S5awsn8y1wU55BjZAI47dlZFSX5OUdj1pVAsJSKxrvox2KfdJq4M2APyv34l/XC+k6PKKtJMcCB4orNBfQfej7VmSeUyHEttg4suahmF6I6ZB1zqgLbO2gQjuiDYeegVUKHNJHjKSPIGppfSu9OXAzvuitw==";

                 byte[] pdfHashBytes = Convert.FromBase64String(pdfHash);
                 // The result is discarded; exceptions are caught and only their message is read.
                 byte[] result = cloud.SingByEvent(pdfHashBytes);
             }
             catch (Exception ex){string me = ex.Message;}
        }


       [MethodImpl(MethodImplOptions.NoInlining)]
        public static void HandSignTest()
        {
            try
            {
                // Scale factor applied to the image's physical size.
                float BILI = 0.2f;
                //对签名图片进行缩放
                Image imgfile = System.Drawing.Image.FromFile("C:\\a.jpg");
                byte[] data = ImageUtil.ImageToBytes(imgfile);
                // Converts pixels to millimetres and scales: 500 px at 96 DPI gives 500 / 96 ×
                // 25.4 ≈ 132.3 mm, times 0.2 ≈ 26.5 mm.
                float imgWidth = (float)(imgfile.Width / imgfile.HorizontalResolution * 25.4 * BILI);
                float imgHeight = (float)(imgfile.Height / imgfile.VerticalResolution * 25.4 * BILI);
                string stampId = Guid.NewGuid().ToString();
                // A fresh GUID serves as both the stamp id and part of its name; start and end
                // times are both the current time.
                BrimeTor.Token.OBVAVANStamp seal = new BrimeTor.Token.OBVAVANStamp(stampId, "签章名称" + stampId,
                imgWidth, imgHeight, data, System.DateTime.Now, System.DateTime.Now);
                BrimeTor.Token.TokenInfo ttt = new BrimeTor.Token.TokenInfo(1, "资源ID", "资源名字", "afasdf");
                // The static token info is set before the stamp is appended to the viewer.
                PdfViewControl.CurrentTokenInfo = ttt;
                seal.Source = "app";

                // Any failure, such as a missing image file, is silently ignored.
                PdfViewControl.Instance.AppendStamp(ttt, seal);
            }
            catch
            { 
            }

        }
        #endregion
        /// <summary>
        /// 2014.08.15抽象一个POST请求报文用的实体类
        /// </summary>
        public struct PostDataVo
        {
            /// <summary>
            /// Every request uses isEnc false, an empty signInfo and the same tranSeq. clientId is
            /// re-read from preferences on each construction.
            /// </summary>
            public PostDataVo(string _timestamp, string _data)
            {
                this.timestamp = _timestamp;
                this.data = _data;
                this.signInfo = "";
                this.isEnc = false;
                tranSeq = "12345";
                //2014.09.29添加对微服务中心的请求头部
                this.clientId = BrimeTor.UI.Dialog.AppPreferences.Instance.AppID;
                this.clientType = "sdk";
            }
            public string timestamp;
            public string data;
            public string signInfo;
            public bool isEnc;
            public string tranSeq;

            public string clientId;
            public string clientType;
        }
        public struct PositionInfoVo
        {

            public PositionInfoVo(string _clientBusId, string _clientName)
            {
                this.clientBusId = _clientBusId;
                this.clientName = _clientName;
            }
            public string clientBusId;
            public string clientName;
        }
        public struct TimeInfoVo
        {

            public TimeInfoVo(DateTime _clientTime)
            {
                // The time is turned into text once, at construction.
                this.clientTime = _clientTime.ToString("yyyy-MM-dd hh:mm:ss");
            }


            public string clientTime;
        }
        public struct CertInfoVo
        {

            public CertInfoVo(string _cn, string _certType, string _certAlg)
            {
                this.cn = _cn;
                this.certType = _certType;
                this.certAlg = _certAlg;
            }
            public string cn;
            public string certType;
            public string certAlg;
        }
        public struct EventInfoVo
        {


            public EventInfoVo(string _signWay, string _dataType, string _signAlg, string _signData)
            {
                this.signWay = _signWay;
                this.dataType = _dataType;
                this.signAlg = _signAlg;
                this.signData = _signData;
            }

            public string signWay;
            public string dataType;
            public string signAlg;
            public string signData;
        }
        public struct UserInfoVo
        {

            public UserInfoVo(string _name, string _idcard, string _telephone)
            {
                this.name = _name;
                this.idcard = _idcard;
                this.telephone = _telephone;
            }
            public string name;
            public string idcard;
            public string telephone;
        }
        public struct AttachInfoVo
        {

            public AttachInfoVo(string _attachId, string _attachName, string _attachValue)
            {
                this.attachId = _attachId;
                this.attachName = _attachName;
                this.attachValue = _attachValue;
            }

            public string attachId;
            public string attachName;
            public string attachValue;
        }
        /// <summary>
        /// 2014.08.15根据Java后台的ebmsapi\response\ResponseDataVO.java文件抽象的结构体
        /// </summary>
        public struct GetDataVo
        {
            /// <summary>
            /// GetCloudSignData deserializes into a default instance and never calls this
            /// constructor, so these fixed values do not apply to parsed responses.
            /// </summary>
            public GetDataVo(string _timestamp, string _data, string _signInfo,
                int _code, string _msg)
            {
                this.timestamp = _timestamp;
                this.data = _data;
                this.signInfo = _signInfo;
                this.code = _code;
                this.msg = _msg;
                //2014.09.06使用固定值
                this.isEnc = false;
                this.tranSeq = "12345";
            }
            public string timestamp;
            public string data;
            public string signInfo;
            public bool isEnc;
            public string tranSeq;
            public int code;
            public string msg;
        }
        /// <summary>
        /// 2014.08.08根据Java后台的eventsign\model\SignResultVO.java文件抽象的结构体
        /// </summary>
        public struct SignResultVo
        {
            /// <summary>
            /// Only signData is read in this class; busiNo is carried but not used.
            /// </summary>
            public SignResultVo(string _busiNo, SignDataVo _signData)
            {
                this.busiNo = _busiNo;
                this.signData = _signData;
            }
            public string busiNo;
            public SignDataVo signData;

        }
        public struct SignDataVo
        {
            /// <summary>
            /// signedData is read as a Base64 signature, cert is decoded by SingByEvent, and
            /// signTime is parsed; certSn is not read in this class.
            /// </summary>
            public SignDataVo(string _certSn, string _cert, string _signedData, string _signTime)
            {
                this.certSn = _certSn;
                this.cert = _cert;
                this.signedData = _signedData;
                this.signTime = _signTime;
            }
            public string certSn;
            public string cert;
            public string signedData;
            public string signTime;
        }
        /// <summary>
        /// 2014.08.22JSON.stringfy(对象)必要的结构
        /// </summary>
        public struct UserDataVo
        {
            /// <summary>
            /// Serialized as a whole by BuildUserData; attachList refers to the instance's reused
            /// AttachInfoList, not a copy.
            /// </summary>
            public PositionInfoVo positionInfo;
            public string appId;
            public TimeInfoVo timeInfo;
            public CertInfoVo certInfo;
            public EventInfoVo eventInfo;
            public UserInfoVo userInfo;
            public List<AttachInfoVo> attachList;
        }
    }
}
