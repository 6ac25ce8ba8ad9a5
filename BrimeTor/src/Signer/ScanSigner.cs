/*
 * Talks to a remote sign server through JSON POST requests to drive QR-code login, remote signing,
 * seal lookup and certificate status checks. It also turns remote signature values into PKCS#7
 * containers for PDF signing. Every request body passes through GetSgin, which adds appId, a
 * time-based business number, a timestamp and a SHA-256 signInfo from GetSignInfo. Each reply is
 * read as a code/data/message envelope, and a nonzero code becomes a LocalException. For seal type
 * 2, Sign builds attribute bytes with GetHash and has the server sign them via GetSignResultV2. It
 * stores the returned value in the static signValue, which GetCertSignVal wraps with the same
 * timestamp.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using iTextSharp.text.pdf.security;
using BrimeTor.UI.Dialog;
using BrimeTor.Util;
using BrimeTor.Util.Cryptography;

namespace BrimeTor.Signer
{
    /// <summary>
    /// 扫码登录类
    /// </summary>
    public class ScanSigner
    {
        /// <summary>
        /// Replaced with AppPreferences.Instance.AppID at the start of every GetSgin call before it
        /// is used, so this initializer is never what a request carries.
        /// </summary>
        private static string appId = "YOUR_APP_ID";
        /// <summary>
        /// secretName and secretData are not reassigned in this class; GetSgin feeds them into
        /// GetSignInfo as the trailing "&amp;name=value" pair of the hashed string, and neither
        /// appears in the request body itself.
        /// </summary>
        private static string secretName = "YOUR_SECRET_NAME";
        private static string secretData = "YOUR_SECRET_DATA";
      
        /// <summary>
        /// Holds the last ScanSignURL read by a request method; each of those reassigns it before
        /// building its endpoint. CloudKeySignData, GetKeySealInfo and CheckCert read the URL into
        /// a local instead and leave this field untouched.
        /// </summary>
        public static string url = "";
        /// <summary>
        /// Base64 signature value that GetCertSignVal decodes; it is set by SetSignVal or by the
        /// seal type "2" branch of Sign. If it is still null when GetCertSignVal runs,
        /// Convert.FromBase64String throws ArgumentNullException.
        /// </summary>
        private static string signValue;

        /// <summary>
        /// 获取登录二维码
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LoginQrcode GetLoginQRCode()
        {
            try
            {
                // The base URL is re-read from preferences on every call, so a changed setting
                // applies to the next request.
                url = AppPreferences.Instance.ScanSignURL;

                string request_url = url + "/signserver/signApi/getLoginQrcode";
                // Base64 of the 16 GUID bytes is always 24 characters ending in "==", and
                // GetSgin's replace step later sends those padding characters backslash-escaped.
                byte[] randomData = Guid.NewGuid().ToByteArray();
                string busId = Convert.ToBase64String(randomData);
                // The busId in the returned LoginQrcode is the kind of value GetLoginResult and
                // GetLoginResultV2 take as their _busId parameter.
                var jsondata = new
                {
                    busId = busId
                };
                string json1 = JsonHelper.SerializeObject(jsondata);
                string s_data = ScanSigner.GetSgin(json1);//签名生成json数据
                string result = HttpClient.PostHttp(request_url, s_data, "application/json");
                
                //做一些读取的操作  
                LoginQrcode login_qrcode = new LoginQrcode();
                // The template instance only tells DeserializeAnonymousType the envelope's shape;
                // data is typed as LoginQrcode through it.
                var template = new
                {
                    code = -1,
                    data = login_qrcode,
                    message = ""
                };
                var result_obj = JsonHelper.DeserializeAnonymousType(result, template);
                // Only code 0 is accepted; any other code is raised with the server's own code and
                // message, and data is read only after this check.
                if (result_obj.code != 0)
                {
                    throw new LocalException(result_obj.code, result_obj.message);
                }
                login_qrcode = result_obj.data;

                return login_qrcode;
                
            }
            catch (LocalException ex)
            {

                // Both catches rethrow and nothing is logged here, so HTTP, JSON and
                // server-reported errors all reach the caller.
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            
          
        }

        /// <summary>
        /// 获取登录结果
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LoginResult GetLoginResult(string _busId)
        {
            try
            {
                // Same envelope flow as GetLoginQRCode, but only busId is sent and the reply's
                // data is read as LoginResult.
                url = AppPreferences.Instance.ScanSignURL;

                string request_url = url + "/signserver/signApi/getLoginResult";
               
                var jsondata = new
                {
                    busId = _busId
                };

                string json1 = JsonHelper.SerializeObject(jsondata);
                string s_data = ScanSigner.GetSgin(json1);//签名生成json数据
                string result = HttpClient.PostHttp(request_url, s_data, "application/json");
                //做一些读取的操作  
                LoginResult login_result = new LoginResult();
                var template = new
                {
                    code = -1,
                    data = login_result,
                    message = ""
                };
                var result_obj = JsonHelper.DeserializeAnonymousType(result, template);
                if (result_obj.code != 0)
                {
                    throw new LocalException(result_obj.code, result_obj.message);
                }
                login_result = result_obj.data;
                return login_result;
            }
            catch (LocalException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            

        }
        /// <summary>
        /// Posts the same body to the same getLoginResult endpoint as GetLoginResult; the only
        /// difference is that the reply's data is read as LoginResultV2, which has a user block and
        /// a sealInfoDto list instead of signCert and signValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LoginResultV2 GetLoginResultV2(string _busId)
        {
            try
            {
                url = AppPreferences.Instance.ScanSignURL;

                string request_url = url + "/signserver/signApi/getLoginResult";
               
                var jsondata = new
                {
                    busId = _busId
                };

                string json1 = JsonHelper.SerializeObject(jsondata);
                string s_data = ScanSigner.GetSgin(json1);//签名生成json数据
                string result = HttpClient.PostHttp(request_url, s_data, "application/json");
                //做一些读取的操作  
                LoginResultV2 login_result = new LoginResultV2();
                var template = new
                {
                    code = -1,
                    data = login_result,
                    message = ""
                };
                var result_obj = JsonHelper.DeserializeAnonymousType(result, template);
                if (result_obj.code != 0)
                {
                    throw new LocalException(result_obj.code, result_obj.message);
                }
                login_result = result_obj.data;
                return login_result;
            }
            catch (LocalException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }

        /// <summary>
        /// 获取签名二维码
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LoginQrcode GetSignQRCode(byte[] hash, string _certId, string _sealId)
        {
            try
            {
                url = AppPreferences.Instance.ScanSignURL;

                string request_url = url + "/signserver/signApi/getSignQrcode";
              
                // The hash travels Base64-encoded beside certId and sealId. The reply reuses the
                // LoginQrcode shape, and its busId is what GetSignResult takes.
                string str_hash = Convert.ToBase64String(hash);

                var jsondata = new
                {
                    certId = _certId,
                    sealId = _sealId,
                    hash = str_hash
                };

                string json1 = JsonHelper.SerializeObject(jsondata);
                string s_data = ScanSigner.GetSgin(json1);//签名生成json数据
                string result = HttpClient.PostHttp(request_url, s_data, "application/json");

                //做一些读取的操作  
                LoginQrcode login_qrcode = new LoginQrcode();
                var template = new
                {
                    code = -1,
                    data = login_qrcode,
                    message = ""
                };
                var result_obj = JsonHelper.DeserializeAnonymousType(result, template);
                if (result_obj.code != 0)
                {
                    throw new LocalException(result_obj.code, result_obj.message);
                }
                login_qrcode = result_obj.data;
                return login_qrcode;
            }
            catch (LocalException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }
          
        }

        /// <summary>
        /// 获取签章结果
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static signResult GetSignResult(string _busId)
        {
            try
            {
                url = AppPreferences.Instance.ScanSignURL;

                // Polls with busId alone; the reply carries result, certId, signCert and
                // signValue.
                string request_url = url + "/signserver/signApi/getSignResult";

                var jsondata = new
                {
                    busId = _busId
                };

                string json1 = JsonHelper.SerializeObject(jsondata);
                string s_data = ScanSigner.GetSgin(json1);//签名生成json数据
                string result = HttpClient.PostHttp(request_url, s_data, "application/json");
                //做一些读取的操作  
                signResult sign_result = new signResult();
                var template = new
                {
                    code = -1,
                    data = sign_result,
                    message = ""
                };
                var result_obj = JsonHelper.DeserializeAnonymousType(result, template);
                if (result_obj.code != 0)
                {
                    throw new LocalException(result_obj.code, result_obj.message);
                }
                sign_result = result_obj.data;
                return sign_result;
            }
            catch (LocalException ex)
            {

                throw ex;

            }
            catch (Exception ex)
            {

                throw ex;
            }

        }
        /// <summary>
        /// Uses the same getSignResult endpoint as GetSignResult but sends authId, certId, sealId
        /// and the Base64 hash in one request, so no busId is involved. Sign passes the attribute
        /// bytes from GetHash as hash, not the raw document hash.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static signResultV2 GetSignResultV2(byte[] hash,string _authId, string _certId, string _sealId)
        {
            try
            {
                url = AppPreferences.Instance.ScanSignURL;

                string request_url = url + "/signserver/signApi/getSignResult";

                string str_hash = Convert.ToBase64String(hash);


                var jsondata = new
                {
                    authId = _authId,
                    certId = _certId,
                    sealId = _sealId,
                    hash = str_hash
                };

                string json1 = JsonHelper.SerializeObject(jsondata);

                string s_data = ScanSigner.GetSgin(json1);//签名生成json数据

                string result = HttpClient.PostHttp(request_url, s_data, "application/json");
           
                //做一些读取的操作  
                signResultV2 sign_result = new signResultV2();
                var template = new
                {
                    code = -1,
                    data = sign_result,
                    message = ""
                };
                var result_obj = JsonHelper.DeserializeAnonymousType(result, template);
                if (result_obj.code != 0)
                {
                    throw new LocalException(result_obj.code, result_obj.message);
                }
                sign_result = result_obj.data;

                return sign_result;
            }
            catch (LocalException ex)
            {
                // Server-reported errors are logged here before rethrowing; other exceptions
                // propagate without a log entry.
                SystemLogger.Log(Core.SystemMessage.GetSignResultV2, ex);
                throw ex;

            }
            catch (Exception ex)
            {

                throw ex;
            }


        }
        /// <summary>
        /// 计算签名值
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte[] GetCertSignVal(byte[] a, DateTime b)
        {
            try
            {
                // Reads the shared signValue rather than a parameter, so Sign or SetSignVal must
                // have stored the Base64 signature first. b must be the same time value GetHash
                // used when it built the bytes that were signed.
                byte[] extSignature = Convert.FromBase64String(signValue);
                byte[] signVal = ScanSigner.GetP7SignVal(a, extSignature, b);

                return signVal;
            }
            catch (Exception ex)
            {

                // Logs and rethrows, including the ArgumentNullException or FormatException raised
                // by a missing or malformed signValue.
                SystemLogger.Log(Core.SystemMessage.GetSignVal, ex);
                throw ex;
            }
            
        }
        /// <summary>
        /// 计算签名值
        /// </summary>
        /// <param name="signVal"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] GetSignVal(byte[] hash, DateTime cal,string signVal)
        {
            try
            {
                // Same work as GetCertSignVal, but the Base64 signature arrives as an argument, so
                // it does not depend on the shared signValue field.
                byte[] extSignature = Convert.FromBase64String(signVal);
                byte[] signVal_ = ScanSigner.GetP7SignVal(hash, extSignature, cal);

                return signVal_;
            }
            catch (Exception ex)
            {

                SystemLogger.Log(Core.SystemMessage.GetSignVal, ex);
                throw ex;
            }

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetSignVal(String val)
        {
            signValue = val;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] GetP7SignVal(byte[] hash, byte[] extSignature, DateTime cal)
        {
            //tsa客户端
            ITSAClient tsaClient = null;
            // When TSA is enabled, a missing TSA client is a hard error with code 2007 instead of
            // signing without a timestamp. When TSA is disabled, tsaClient stays null and no
            // timestamp token is requested.
            if (AppPreferences.Instance.IsTsa)
            {
                tsaClient = TimeUtil.GetTsaClient();
                if (tsaClient == null)
                {
                    throw new LocalException(2007, Core.SystemMessage.ErrTsaConfig);
                }
            }
            // The chain comes from UserInfo.cert, the same certificate GetPdfPKCS7 uses, so the
            // digest algorithm and the signing algorithm chosen below agree.
            List<Org.BouncyCastle.X509.X509Certificate> certChain = CertificateUtil.GetCertChainList(UserInfo.cert);
            //生成摘要对象1
            PdfPKCS7 pdfPKCS7 = ScanSigner.GetPdfPKCS7();
            int methond = AlgorithmID.GetSginMethod(UserInfo.cert);
            // The algorithm name given to SetExternalDigest follows the certificate's signing
            // method: "RSA" for SHA256/RSA and an OID string for SM3/SM2. For any other method, no
            // external signature is set on the object.
            if (methond.Equals(AlgorithmID.SDG_SHA256_RSA))
            {
                pdfPKCS7.SetExternalDigest(extSignature, null, "RSA");
            }
            else if (methond.Equals(AlgorithmID.SDG_SM3_SM2))
            {
                pdfPKCS7.SetExternalDigest(extSignature, null, "1.2.156.10197.1.501");
            }

            //获取CRL列表
            List<byte[]> crlBytesList = null;
            //判断是否启用CRL验证组件
            if (PDFSigner.GetCrlMode() == 2)
            {
                //获取最新的有本地缓存的CRL吊销列表
                crlBytesList = CertCrlUtil.GetCrlByChain(certChain.ToArray());
            }

            // The container is built from the same hash and cal that GetHash was given, and the
            // CRL list is gathered the same way when CRL mode is 2. This lets p reproduce the
            // attribute bytes the remote side signed, which VerifySign then checks extSignature
            // against.
            byte[] signVal

                        = pdfPKCS7.GetEncodedPKCS7(hash, cal, tsaClient, null, crlBytesList, CryptoStandard.CMS);
            byte[] p = pdfPKCS7.getAuthenticatedAttributeBytes(hash, cal, null, crlBytesList, CryptoStandard.CMS);
            //验证pk7签名
            bool result = pdfPKCS7.VerifySign(p);
            // A failed check is logged and returns null instead of throwing, so callers receive
            // null rather than a container that did not verify.
            if (!result)
            {
                SystemLogger.Log(BrimeTor.Core.SystemMessage.ErrSVSes);
                return null;
            }
            return signVal;

        }



  
        /// <summary>
        /// Produces the authenticated-attribute bytes the remote service signs for seal type 2. The
        /// caller keeps the original hash and cal so that GetCertSignVal can rebuild the same
        /// attributes afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] GetHash(byte[] hash, DateTime cal)
        {
            //生成摘要对象1

            PdfPKCS7 pdfPKCS7 = ScanSigner.GetPdfPKCS7();


            //获取CRL列表
            List<byte[]> crlBytesList = null;
            //判断是否启用CRL验证组件
            if (PDFSigner.GetCrlMode() == 2)
            {
                //获取最新的有本地缓存的CRL吊销列表
                crlBytesList = CertCrlUtil.GetCrlByChain(pdfPKCS7.Certificates);
            }

            // No OCSP response is included; only the optional CRL list from CRL mode 2 goes into
            // the attributes.
            byte[] p = pdfPKCS7.getAuthenticatedAttributeBytes(hash, cal, null, crlBytesList, CryptoStandard.CMS);


            return p;
        }

        /// <summary>
        /// Creates a PdfPKCS7 with no private key, holding the user's certificate chain. The digest
        /// is chosen from the certificate's signing method: "SHA256" for SHA256/RSA, an OID string
        /// for SM3/SM2, and "SHA1" for anything else.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PdfPKCS7 GetPdfPKCS7()
        {


            List<Org.BouncyCastle.X509.X509Certificate> certChain = CertificateUtil.GetCertChainList(UserInfo.cert);
            PdfPKCS7 pdfPKCS7 = null;

            int methond = AlgorithmID.GetSginMethod(UserInfo.cert);
            if (methond.Equals(AlgorithmID.SDG_SHA256_RSA))
            {
                pdfPKCS7 = new PdfPKCS7(null, certChain, "SHA256", false);
            }
            else if (methond.Equals(AlgorithmID.SDG_SM3_SM2))
            {
                pdfPKCS7 = new PdfPKCS7(null, certChain, "1.2.156.10197.1.401", false);
            }
            else
            {
                pdfPKCS7 = new PdfPKCS7(null, certChain, "SHA1", false);
            }
            return pdfPKCS7;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Sign_V1(byte[] hash, string _certId, string _sealId)
        {

            // One time value is captured and reused for both GetHash and GetCertSignVal, so both
            // steps build attributes from the same time.
            DateTime calendar = DateTime.Now;
            byte[] signData = GetHash(hash, calendar);

            // The form is shown only when IsScanSignV2 is false; when it is true, the method
            // returns null without any dialog.
            bool ret = IsScanSignV2();
            if (false == ret)
            {
                ScanLoginForm scanLogin = new ScanLoginForm(Core.SystemMessage.ConfigUidPwd);
                scanLogin.SetSignParam(signData, _certId, _sealId);
                DialogResult drSSL = scanLogin.ShowDialog();
                if (drSSL == DialogResult.OK)
                {
                    // GetCertSignVal reads the shared signValue, so it must have been stored, for
                    // example through SetSignVal, by the time the dialog returns OK. A cancelled
                    // dialog falls through to null.
                    return GetCertSignVal(hash, calendar);
                }
            }
            return null;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] Sign(byte[] hash, string _certId, string _sealId,string sealType,byte[] seSealData)
        {
            // Any sealType other than "2", "3" or "4" leaves valueSign null, which is returned as
            // is.
            byte[] valueSign = null;
            try
            {
                if (sealType == "2")
                {
                    DateTime calendar = DateTime.Now;

                    byte[] signData = GetHash(hash, calendar);
                    // When the current stamp's Source is not the literal "time印", the caller's IDs
                    // are replaced by the certificate's unique ID and the first stamp StampReader
                    // returns for that source. An empty stamp list makes [0] throw, which ends in
                    // the logged null return.
                    if (UserInfo.CurrentStamp.Source!="time印")
                    {
                        _certId = CertificateUtil.GetCertOnlyID(UserInfo.cert);
                        _sealId = BrimeTor.Token.StampReader.GetStamps("time印",false)[0].ID;
                    }
                   
                    // signData, the attribute bytes, is what the server signs. Its signValue goes
                    // into the shared field because GetCertSignVal reads it from there.
                    signResultV2 res_result = GetSignResultV2(signData, UserInfo.authId, _certId, _sealId);


                    signValue = res_result.signValue;


                    // hash and calendar are passed again so GetP7SignVal rebuilds exactly the
                    // attributes that were just signed.
                    valueSign = GetCertSignVal(hash, calendar);
                }
                else if (sealType == "3")
                {
                    //**国密
                    byte[] toSignData = BrimeTor.Token.TokenReader.CreateToSignData_GM(seSealData, hash, UserInfo.cert);
                    // If CloudKeySignData returns null, Convert.FromBase64String throws
                    // ArgumentNullException; the general catch logs it as SignFail and Sign
                    // returns null.
                    string certSign = CloudKeySignData(toSignData, UserInfo.authId, _certId);
                    byte[] sgSign = Convert.FromBase64String(certSign);
                    valueSign = BrimeTor.Token.TokenReader.CreateGMSignData(toSignData, sgSign);

                }
                else if (sealType == "4")
                {
                    //***国标
                    byte[] toSignData = BrimeTor.Token.TokenReader.CreateToSignData_GB(seSealData, hash);
                    // Handles null the same way as type 3; only the GB data builders differ, and
                    // CreateGBSignData also takes the certificate.
                    string certSign = CloudKeySignData(toSignData, UserInfo.authId, _certId);
                    byte[] sgSign = Convert.FromBase64String(certSign);
                    valueSign = BrimeTor.Token.TokenReader.CreateGBSignData(toSignData, sgSign,UserInfo.cert);

                }
                return valueSign;
            }

            catch (LocalException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                SystemLogger.Log(Core.SystemMessage.SignFail, ex);
            }
            
            return null;
        }

        /// <summary>
        /// 获取签名TSAClient, 设置时间戳相关信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ITSAClient GetTsaClient()
        {
            // Returns null when TSA is off or when reading settings or building the client throws.
            // Otherwise it builds a BouncyCastle TSA client with 0x1000 (4096) as its token size
            // estimate.
            try
            {
                //获取时间戳开启状态
                bool isOpenTsa = AppPreferences.Instance.IsTsa;
                if (isOpenTsa)
                {
                    //获取 TSA服务器地址
                    string url = AppPreferences.Instance.TsaURL;
                    //获取 TSA用户名
                    string userName = AppPreferences.Instance.TsaUser;
                    //获取 TSA密码
                    String passwd = AppPreferences.Instance.TsaPasswd;
                    //获取 时间戳HashID
                    String tsaHash = AppPreferences.Instance.TsaHash;
                    // An empty or null hash setting falls back to "SHA1".
                    tsaHash = String.IsNullOrEmpty(tsaHash) ? "SHA1" : tsaHash;
                    //TsaClient
                    ITSAClient itsaClient = new iTextSharp.text.pdf.security.TSAClientBouncyCastle(url, userName, passwd, 0x1000, tsaHash);
                    return itsaClient;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }


        /// <summary>
        /// 加密接口json数据
        /// </summary>
        /// <param name="a"></param>
        /// <returns></returns>
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetSgin(string a)
        {
            // Wraps the JSON body a into the envelope every request sends: appId comes from
            // preferences on each call, and signInfo hashes appId, bussNo, a and timestamp
            // together with the secret pair.
            appId = AppPreferences.Instance.AppID;

            DateTime now = DateTime.Now;
            // bussNo and timestamp both come from the same now through the same conversion, so
            // within one call they are always identical strings.
            string bussNo = TimeUtil.ConvertDateTimeToInt(now).ToString();
            //****需要签名杂凑数值****
            string timestamp = TimeUtil.ConvertDateTimeToInt(now).ToString();
            // signInfo is computed over the raw a, before the escaping applied below.
            string signinfo = GetSignInfo(appId, bussNo, a, timestamp, secretName, secretData);


            var jsondata = new
            {
                appId = appId,
                bussNo = bussNo,
                data = a,
                timestamp = timestamp,
                signInfo = signinfo
            };
            //序列化，并且去除转义
            string json = JsonHelper.SerializeObject(jsondata);
            // Every "/", "+" and "=" in the whole serialized envelope, including inside the
            // embedded data string and signInfo, gets a backslash prefix. For example, a busId
            // ending "ab==" goes out as "ab\=\=".
            json = json.Replace("/", @"\/").Replace("+", @"\+").Replace("=", @"\=");


            return json;

        }


        //***需要签名杂凑数值****
        /**
	 * @param appId 平台应用编码
	 * @param bussNo 业务流水号
	 * @param secretName 密钥字典里的名称
	 * @param secretData 密钥字典里的密钥值
	 * @param data 接口传输的明文数据信息（如：{"keyword":[{"first":{"value":"785"}}...]}）
	 * 
	 * @return 签名数据
	 */
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSignInfo(String appId,
                                         String bussNo,
                                         String data,
                                         String timestamp,
                                         String secretName,
                                         String secretData)
        {
            // Builds "appId=..&bussNo=..&data=..&timestamp=.." and then appends
            // "&secretName=secretData". For example, appId A, bussNo 1, data {}, timestamp 1 and
            // secret pair N/D give "appId=A&bussNo=1&data={}&timestamp=1&N=D". That text is
            // Base64-encoded from its UTF-8 bytes, and the Base64 text is hashed with SHA-256.
            SHA256Managed sHA256Managed = new SHA256Managed();
            String info
                = string.Format("appId={0}&bussNo={1}&data={2}&timestamp={3}", appId,
                                bussNo, data, timestamp);
            StringBuilder secret = new StringBuilder();
            secret.Append("&");
            secret.Append(secretName);
            secret.Append("=");
            secret.Append(secretData);
            String _str = secret.ToString();
            info += _str;

            byte[] b = Encoding.UTF8.GetBytes(info);
            info = Convert.ToBase64String(b);
            // Base64 text is pure ASCII, so the bytes read through Encoding.Default match its
            // ASCII bytes on any ASCII-compatible code page.
            byte[] inputBytes = Encoding.Default.GetBytes(info);
            byte[] result = sHA256Managed.ComputeHash(inputBytes);
            // The 32-byte digest is turned into the string sent as signInfo by
            // StringUtil.ByteToStringUnicode.
            string data_Signature = StringUtil.ByteToStringUnicode(result);
            return data_Signature;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsScanSignV2()
        {
            try
            {
                // V2 is decided by a plain substring test of the configured URL against one fixed
                // address; any other URL counts as not V2.
                bool ret = AppPreferences.Instance.ScanSignURL.Contains("http://203.0.113.46:81");
                return ret;
            }
            catch (Exception ex)
            {
                // A failure such as a missing URL setting is logged and treated as V2, which makes
                // Sign_V1 return null without showing its form.
                SystemLogger.Log(Core.SystemMessage.IsScanSignV2, ex);
                return true;
            }


        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CloudKeySignData(byte[] hash, string _authId, string _certId)
        {
            try
            {
                // Posts to getSignResult with authId, certId, an empty sealId and the Base64
                // bytes.
                string url_x = AppPreferences.Instance.ScanSignURL;

                string request_url = url_x + "/signserver/signApi/getSignResult";

                
                string str_hash = Convert.ToBase64String(hash);


                var jsondata = new
                {
                    authId = _authId,
                    certId = _certId,
                    
                    sealId = "",
                    hash = str_hash
                };

                string json1 = JsonHelper.SerializeObject(jsondata);

                string s_data = ScanSigner.GetSgin(json1);//签名生成json数据

                string result = HttpClient.PostHttp(request_url, s_data, "application/json");

                //做一些读取的操作  
                signResultV2 sign_result = new signResultV2();
                var template = new
                {
                    code = -1,
                    data = sign_result,
                    message = ""
                };
                var result_obj = JsonHelper.DeserializeAnonymousType(result, template);
                if (result_obj.code != 0)
                {
                    throw new LocalException(result_obj.code, result_obj.message);
                }
                sign_result = result_obj.data;
                // Returns the Base64 signValue only when result is "OK"; otherwise it returns
                // null. A nonzero envelope code throws LocalException, and any other exception is
                // logged and also yields null.
                if (sign_result.result != "OK")
                {
                    return null;
                }

                return  sign_result.signValue;
            }
            catch (LocalException ex)
            {
                throw ex;

            }
            catch (Exception ex)
            {
                SystemLogger.Log(Core.SystemMessage.CloudKeySignData, ex);
                return null;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static getkeySealResult GetKeySealInfo(string _certId, string _userId, string _passwd)
        {
            try
            {

                // Calls findKeySealBase64Data under manageApi with the credentials nested as
                // user_info. Unlike the login and sign lookups, it logs non-local errors before
                // rethrowing them.
                string url_x = AppPreferences.Instance.ScanSignURL;

                string request_url = url_x +"/signserver/manageApi/findKeySealBase64Data";


                // The password is sent as Base64 of its ASCII bytes; for example, "abc" becomes
                // "YWJj".
                _passwd = Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(_passwd));
                var userInfo = new
                {
                    userId = _userId,
                    passwd = _passwd
                };
                var jsondata = new
                {
                    user_info = userInfo,
                    certId = _certId
                };

                string json1 = JsonHelper.SerializeObject(jsondata);
                string s_data = ScanSigner.GetSgin(json1);//签名生成json数据
                string result = HttpClient.PostHttp(request_url, s_data, "application/json");
                //做一些读取的操作  
                getkeySealResult user_result = new getkeySealResult();
                var template = new
                {
                    code = -1,
                    data = user_result,
                    message = ""
                };
                var result_obj = JsonHelper.DeserializeAnonymousType(result, template);
                if (result_obj.code != 0)
                {
                    throw new LocalException(result_obj.code, result_obj.message);
                }
                user_result = result_obj.data;
             
                return user_result;
            }
            catch (LocalException ex)
            {
                throw ex;

            }
            catch (Exception ex)
            {
                SystemLogger.Log(Core.SystemMessage.GetKeySealInfo, ex);
                throw ex;
            }

     
        }
       
        /// <summary>
        /// Reply data of both getLoginQrcode and getSignQrcode; busId is the value the matching
        /// result lookup takes as _busId.
        /// </summary>
        public class LoginQrcode
        {

            public String busId;
            public String title;

            public String imageData;
        }

        /// <summary>
        /// Reply data of getLoginResult in the shape read by GetLoginResult, with a signing
        /// certificate, a signature value and the seal list.
        /// </summary>
        public class LoginResult
        {
            public String result;
            public String signCert;
            public String signValue;
            public List<sealInfo> sealInfoList;

        }
        /// <summary>
        /// The shape GetLoginResultV2 reads from the same endpoint, with the seal list under
        /// sealInfoDto and a nested userInfo block.
        /// </summary>
        public class LoginResultV2
        {
            public String result;
            public List<sealInfo> sealInfoDto;
            public userInfo userInfo;

        }

        /// <summary>
        /// Per-seal entry used by both login result shapes.
        /// </summary>
        public class sealInfo
        {
            public String sealCertId;
            public String sealCert;
            public String sealFomat;
            public String sealGMData;
        }

        public class userInfo
        {
            public String authId;
            public String userCert;
            public String signValue;

        }

        /// <summary>
        /// Reply data of getSignResult as read by GetSignResult when polling by busId.
        /// </summary>
        public class signResult
        {
           
            public String result;
            public String certId;
            public String signCert;
            public String signValue;
        }

        /// <summary>
        /// Reply data read by GetSignResultV2 and CloudKeySignData; signValue is Base64, and
        /// CloudKeySignData treats result "OK" as success.
        /// </summary>
        public class signResultV2
        {
            public String result;
            public String certId;
           
            public String signValue;
        }
        /// <summary>
        /// Reply data of GetKeySealInfo; sealInfo holds one strSealData per seal, each wrapping a
        /// single sealData string.
        /// </summary>
        public class getkeySealResult
        {
          
            public string certId;
            public string authId;
            public string sealCert;
            public List<strSealData> sealInfo;

            public struct strSealData
            {
                public string sealData;
            }
        }
        /// <summary>
        /// 实现方法：查询证书是否被吊销
        /// 接口名称：/signserver/signApi/checkUserStatus
        /// 用途：验证证书是否已经被吊销
        /// 输入：
        ///         code:int结果
        ///         message:描述信息
        ///         data{            
        ///         result:result
        ///         isLog:是否吊销
        ///         resultMsg:返回信息}
        ///         only:证书唯一标识
        /// 
        /// 输出：code：错误码；messgage：错误信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static CertStatus CheckCert(System.Security.Cryptography.X509Certificates.X509Certificate2 cert)
        {
            // Starts from defaults: online and valid, with IsLog true only when LoginCheck is 2. A
            // WebException just sets IsOnline to false, and other non-local errors are logged; in
            // both cases the defaults are returned instead of an exception.
            CertStatus certStatus = new CertStatus();
            //配置证书有效性默认为true,是否吊销默认false
            certStatus.IsOnline = true;
            certStatus.CertValid = true;
            //只有参数为2的时候才启用吊销服务接口
            if (AppPreferences.Instance.LoginCheck == 2)
            {
                certStatus.IsLog = true;
            }
            try
            {
                string url_x = AppPreferences.Instance.ScanSignURL;

                string request_url = url_x + "/signserver/signApi/checkUserStatus";

                // The app ID is sent inside the body here as well as in the GetSgin envelope.
                string appId = AppPreferences.Instance.AppID;
                string uniqueId = CertificateUtil.GetCertOnlyID(cert);

                var obj = new
                {
                    appId = appId,
                    uniqueId = uniqueId
                };
                string json1 = JsonHelper.SerializeObject(obj);
                string s_data = ScanSigner.GetSgin(json1);//签名生成json数据
                string result = HttpClient.PostHttp(request_url, s_data, "application/json");
                //做一些读取的操作  
                CheckCertResult checkResult = new CheckCertResult();
                var template = new
                {
                    code = -1,
                    data = checkResult,
                    message = ""
                };
                var result_obj = JsonHelper.DeserializeAnonymousType(result, template);
                if (result_obj.code != 0)
                {
                    throw new LocalException(result_obj.code, result_obj.message);
                }
                checkResult = result_obj.data;
                // isLog arrives as a string; Convert.ToInt32 maps null to 0 and throws
                // FormatException on non-numbers, which the general catch logs before any field
                // below changes. For example, isLog "1" with result "OK" gives IsLog true and
                // CertValid true, while isLog "0" with result "FAIL" gives false for both.
                int isLog = Convert.ToInt32(checkResult.isLog);
                certStatus.IsLog = isLog == 1;
                certStatus.CertValid = checkResult.result == "OK";
                certStatus.resultMsg = checkResult.resultMsg;
            }
            catch (System.Net.WebException)
            {
                certStatus.IsOnline = false;
            }
            catch (LocalException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                SystemLogger.Log(Core.SystemMessage.CheckCert, ex);
            }
            return certStatus;
        }     
        
        /// <summary>
        /// Reply data of checkUserStatus: result "OK" marks the certificate valid, isLog "1" sets
        /// IsLog, and resultMsg is copied into CertStatus.
        /// </summary>
        public class CheckCertResult
        {
            public String result;
            public String resultMsg;
            public String isLog;

        }
    }
}
