/*
 * Talks to a local HTTP service to verify and sign OFD documents. OFDHttpClient posts JSON bodies
 * to paths under one fixed localhost address (login, verify, getHash, signCommit) and turns the
 * replies into objects or flags, logging and swallowing the exceptions it catches. OfdSigner sits
 * on top and produces the JSON strings handed back to callers, writing its result and error
 * strings to one static field shared by its three methods. Signing takes two steps in order:
 * getHash returns a base64 hash for a page and rectangle, then PostSignData builds GM or GB
 * to-be-signed data from that hash, has it signed and commits it.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using BrimeTor.Logger;

namespace SimpleHttp
{
    //OFD签章对象
    public class OFDVerifyInfo
    {
        public providerVo provider;
        public struct providerVo
        {
            public string company;
            public string providerName;
            public string version;
        }
        public signPosVo signPos;
        public struct signPosVo
        {
            private Single bottom;
            private Single left;
            private Single right;
            private Single top;
        }
        public string signatureDat;
        public string signatureDateTime;
        public string signatureMethod;
        public bool valid;
        /// <summary>
        /// Not filled from the reply itself; GetOFDVerifyInfo sets it afterwards from the decoded
        /// signatureDat.
        /// </summary>
        public CertificateVo signCert;
    }

    public class CertificateVo
    {
        public string SerialNumber;                   //证书序列号
        public string SignatureAlgorithm;
        public string FriendlyName;
        public string IssuerName;
        public string IssuerID;
        public string SubjectName;
        public string Thumbprint;                     //指纹
        public string keySize;                     //位数

        public int Version;                           //版本号
        public DateTime NotAfter;                     //有效期止
        public DateTime NotBefore;                    //有效期始

        /// <summary>
        /// A null certificate returns at once and leaves every field at its default: null strings,
        /// zero Version and DateTime.MinValue dates.
        /// </summary>
        public CertificateVo(X509Certificate2 cert)
        {
            if (cert == null)
                return;

            string sigAlog = CertificateUtil.GetCertAlgName(cert);

            this.SerialNumber = cert.SerialNumber;
            this.SignatureAlgorithm = sigAlog;
            // FriendlyName gets the same algorithm name as SignatureAlgorithm, not the
            // certificate's own friendly name.
            this.FriendlyName = sigAlog;
            this.IssuerName = cert.Issuer;
            this.IssuerID = CertificateUtil.GetCertIssuerID(cert);
            this.SubjectName = cert.Subject;
            this.Thumbprint = cert.Thumbprint;
            // OID 1.2.840.10045.2.1 marks an elliptic-curve public key, whose size is taken from
            // the encoded key length minus its one leading byte, times 8, so a 65-byte encoding
            // gives (65-1)*8 = 512bit. Other key types report the key object's KeySize, e.g.
            // 2048bit for a 2048-bit RSA key.
            if (cert.PublicKey.Oid.Value.Equals("1.2.840.10045.2.1"))
            {
                byte[] keyData = cert.PublicKey.EncodedKeyValue.RawData;
                int keyLen = (keyData.Length - 1) * 8;
                this.keySize = keyLen.ToString() + "bit";
            }
            else
            {
                this.keySize = cert.PublicKey.Key.KeySize.ToString() + "bit";
            }

            this.Version = cert.Version;
            this.NotAfter = cert.NotAfter;
            this.NotBefore = cert.NotBefore;
        }
    }



    public class SignPosInfo
    {
        public string filePath;
        public string sealId;
        public int pageNo;
        public positionVo position;
        /// <summary>
        /// positionVo is a struct held in a field, not a property, so GetSignRes can set
        /// spos.position.top and the others in place without reassigning the whole struct.
        /// </summary>
        public struct positionVo
        {
            public float top;
            public float left;
            public float right;
            public float bottom;
        }
    }

    /// <summary>
    /// Body of the signCommit request: ToSignData and SignVal are base64 strings, and signType is
    /// V2 for GM seals or V4 for GB seals, as PostSignData sets them.
    /// </summary>
    public class SignDataInfo
    {
        public string ToSignData;
        public string SignVal;
        public string signType;
    }


    //印章基本信息
    public class SealInfoVo
    {
        public string StampName;
        public string StampID;
        public string TrustID;
        public string ImageBinary;
        public float Width;
        public float Height;

        public SealInfoVo()
            {
            }

        /// <summary>
        /// The image bytes become base64 text, width and height are converted to single precision,
        /// and TrustID starts empty for the caller to fill.
        /// </summary>
        public SealInfoVo(BrimeTor.Token.OBVAVANStamp stamp)
        {
            StampName = stamp.Name;
            StampID = stamp.ID;
            TrustID = "";
            ImageBinary = Convert.ToBase64String(stamp.ImageBinary);
            Width = System.Convert.ToSingle(stamp.Width);
            Height = System.Convert.ToSingle(stamp.Height);
        }
    }

    public class OFDHttpClient
    {
        /// <summary>
        /// Every request goes to this base address plus a path; for example, localUrl plus "verify"
        /// is the verification endpoint.
        /// </summary>
        static string localUrl = @"http://localhost:53620/";

        /// <summary>
        /// Sends the stamp list, wrapped in q&lt;...&gt;, to the login path. GetCertOnlyID runs
        /// first inside the try, so a certificate it cannot handle also ends in false, as does a
        /// reply that is JSON but not an object, because the cast to JObject fails.
        /// </summary>
        public static bool PostLoginData(List<BrimeTor.Token.OBVAVANStamp> listSeal, X509Certificate2 cert)
        {
            try
            {
                string trustID = CertificateUtil.GetCertOnlyID(cert);
                List<SealInfoVo> listSealVo = new List<SealInfoVo>();
                foreach (BrimeTor.Token.OBVAVANStamp seal in listSeal)
                {
                    SealInfoVo sealVo = new SealInfoVo(seal);
                    sealVo.TrustID = trustID;
                }
                string postUrl = "login";
                string url = localUrl + postUrl;
                q<List<BrimeTor.Token.OBVAVANStamp>> obj = new q<List<BrimeTor.Token.OBVAVANStamp>>(listSeal);
                var jsonData = BrimeTor.Util.JsonHelper.SerializeObject(obj);

                var result = BrimeTor.Util.HttpClient.PostHttp(url, jsonData, "text/html;charset=UTF-8");

                // Only parsing is checked, not the returned code.
                JObject json = (JObject)JsonConvert.DeserializeObject(result);

                return true;
            }
            catch (Exception exp)
            {
                SystemLogger.Log("PostSealData", exp);
                return false;
            }
        }

        /// <summary>
        /// Posts the file path, wrapped in r&lt;string&gt;, to the verify path and deserializes the
        /// reply as a list with one entry per signature. Any exception is logged, and the method
        /// returns whatever verifyInfos holds at that point: null if the failure came before
        /// deserialization or deserialization gave null, otherwise the list with the entries
        /// processed so far.
        /// </summary>
        public static List<OFDVerifyInfo> GetOFDVerifyInfo(string OFDFilePath)
        {
            List<OFDVerifyInfo> verifyInfos = null;
            try
            {
                string postUrl = "verify";
                string url = localUrl + postUrl;
                r<string> obj = new r<string>(OFDFilePath);
                var obJson = BrimeTor.Util.JsonHelper.SerializeObject(obj);
                var result = BrimeTor.Util.HttpClient.PostHttp(url, obJson, "text/html;charset=UTF-8");

                verifyInfos = BrimeTor.Util.JsonHelper.DeserializeJsonToList<OFDVerifyInfo>(result);

                foreach (OFDVerifyInfo ofdInfo in verifyInfos)
                {
                    // Entries without signature data keep a null signCert.
                    if (string.IsNullOrEmpty(ofdInfo.signatureDat))
                        continue;
                    // When neither decoder finds a certificate this is null, and CertificateVo
                    // then leaves all its fields empty.
                    X509Certificate2 cert = GetCertFromSignatureDat(ofdInfo.signatureDat);
                    ofdInfo.signCert = new CertificateVo(cert);
                    // Once the certificate is taken, the base64 data is overwritten with the fixed
                    // text "signatureDat", so the list that callers serialize carries that text
                    // instead of the encoded signature.
                    ofdInfo.signatureDat = "signatureDat";
                }
            }
            catch (Exception exp)
            {
                SystemLogger.Log("GetOFDVerifyInfo", exp);
            }

            return verifyInfos;
        }

        /// <summary>
        /// Sends the page number, seal ID and rectangle to getHash. A non-JSON reply or any other
        /// exception is logged, and the empty string is returned.
        /// </summary>
        public static string GetOFDHashValue(SignPosInfo signInfo)
        {
            string fileHash = "";
            try
            {
                string postUrl = "getHash";
                string url = localUrl + postUrl;

                var jsonData = BrimeTor.Util.JsonHelper.SerializeObject(signInfo);
                var result = BrimeTor.Util.HttpClient.PostHttp(url, jsonData, "text/html;charset=UTF-8");

                JObject json = (JObject)JsonConvert.DeserializeObject(result);
                // Only resCode "0" yields a hash; any other code, or a missing key, leaves the
                // empty string, and PostSignData returns false for an empty hash.
                if (json["resCode"].ToString() == "0")
                {
                    fileHash = json["hash"].ToString();
                }
            }
            catch (Exception exp)
            {
                SystemLogger.Log("GetOFDHashValue", exp);
            }

            return fileHash;
        }

        /// <summary>
        /// Decodes the base64 data and tries the GM structure first, trying GB only when GM yields
        /// no certificate. Invalid base64 or an exception from either decoder is logged and gives
        /// null, so GB is never tried after a GM exception.
        /// </summary>
        static X509Certificate2 GetCertFromSignatureDat(string base64Dat)
        {
            X509Certificate2 cert = null;
            try
            {
                if (string.IsNullOrEmpty(base64Dat))
                    return null;
                //GM Decode
                byte[] datBit = Convert.FromBase64String(base64Dat);

                BrimeTor.Token.TelsaNix.GMSignDecoder decodeGM = new BrimeTor.Token.TelsaNix.GMSignDecoder();
                decodeGM.Decode_GMSign(datBit);
                cert = decodeGM.GetSignCert();
                if (cert == null)
                {
                    BrimeTor.Token.TelsaNix.GBSignDecoder decodeGB = new BrimeTor.Token.TelsaNix.GBSignDecoder();
                    decodeGB.Decode_GBSign(datBit);
                    cert = decodeGB.GetSignCert();
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("ParserSignatureDat", ex);
            }

            return cert;
        }


        /// <summary>
        /// Needs the base64 hash from GetOFDHashValue, so a getHash call must come before this one
        /// for the same document and position.
        /// </summary>
        public static bool PostSignData(BrimeTor.Token.OBVAVANStamp seal,  string container, string fileHash)
        {
            try
            {
                string postUrl = "signCommit";
                string url = localUrl + postUrl;

                if (string.IsNullOrEmpty(fileHash))
                    return false;

                // Text that is not base64 throws FormatException here, which the catch below turns
                // into false.
                byte[] hashToSign = Convert.FromBase64String(fileHash);
                byte[] toSignBytes = null;
                string toSignString = "";
                string signType = "";

                // VersionType picks the to-be-signed format and its signType label: GM gives V2
                // and also embeds the current user's certificate, GB gives V4. Any other value
                // leaves toSignBytes null, so Convert.ToBase64String throws ArgumentNullException
                // and the method returns false.
                if (seal.VersionType == "GM")
                {
                    toSignBytes = BrimeTor.Token.TokenReader.CreateToSignData_GM(seal.RawData, hashToSign, BrimeTor.Util.UserInfo.cert);
                    signType = "V2";
                }
                else if (seal.VersionType == "GB")
                {
                    toSignBytes = BrimeTor.Token.TokenReader.CreateToSignData_GB(seal.RawData, hashToSign);
                    signType = "V4";
                }

                toSignString = Convert.ToBase64String(toSignBytes);

                // The container name and the base64 to-be-signed data go to GetSignValue, whose
                // returned signature value is sent as SignVal.
                string signValue = BrimeTor.Util.OBVAVANWebUtil.GetSignValue(container, toSignString);

                SignDataInfo signInfo = new SignDataInfo();

                signInfo.signType = signType;
                signInfo.SignVal = signValue;
                // ToSignData is the same base64 text as toSignString.
                signInfo.ToSignData = Convert.ToBase64String(toSignBytes);

                var signInfoData = BrimeTor.Util.JsonHelper.SerializeObject(signInfo);

                var result = BrimeTor.Util.HttpClient.PostHttp(url, signInfoData, "text/html;charset=UTF-8");

                JObject json = (JObject)JsonConvert.DeserializeObject(result);

                // A non-JSON reply or a missing result code throws; only resCode "0" counts as
                // success.
                return json["resCode"].ToString() == "0";
            }
            catch (Exception exp)
            {
                SystemLogger.Log("CreateSignaureDat", exp);
                return false;
            }
        }


        /// <summary>
        /// Builds the same to-be-signed data as PostSignData and has it signed, then decodes the
        /// base64 signature and wraps it with that data into a full GM or GB signature structure.
        /// GM embeds the user's certificate in the first step, GB in the second. Any exception,
        /// including an unknown VersionType reaching Convert.ToBase64String(null), is logged and
        /// gives null.
        /// </summary>
        private static byte[] CreateSignaureDat(BrimeTor.Token.OBVAVANStamp seal, string container, string fileHash)
        {
            try
            {
                byte[] hashToSign = Convert.FromBase64String(fileHash);

                byte[] toSignBytes = null;
                string toSignString = "";

                if (seal.VersionType == "GM")
                {
                    toSignBytes = BrimeTor.Token.TokenReader.CreateToSignData_GM(seal.RawData, hashToSign, BrimeTor.Util.UserInfo.cert);
                }
                else if (seal.VersionType == "GB")
                {
                    toSignBytes = BrimeTor.Token.TokenReader.CreateToSignData_GB(seal.RawData, hashToSign);
                }

                toSignString = Convert.ToBase64String(toSignBytes);

                string signValue = BrimeTor.Util.OBVAVANWebUtil.GetSignValue(container, toSignString);

                byte[] b64SignBit = Convert.FromBase64String(signValue);
                byte[] signData = null;

                if (seal.VersionType == "GM")
                {
                    signData = BrimeTor.Token.TokenReader.CreateGMSignData(toSignBytes, b64SignBit);
                }
                else if (seal.VersionType == "GB")
                {
                    signData = BrimeTor.Token.TokenReader.CreateGBSignData(toSignBytes, b64SignBit,BrimeTor.Util.UserInfo.cert);
                }

                return signData;
            }
            catch (Exception exp)
            {
                SystemLogger.Log("CreateSignaureDat", exp);
                return null;
            }
        }


    }

    public class OfdSigner
    {
        /// <summary>
        /// Each call overwrites it, and the method returns the value it last wrote.
        /// </summary>
        static string strErr = "";
        //HTTP返回未签名的OFD验证结果
        public static string GetVerifyInfo(string OFDFilePath)
        {
            // GetOFDVerifyInfo logs its own exceptions and may return null, which is still wrapped
            // in t<...> and serialized. This catch only sees failures of the wrapping or
            // serialization.
            try
            {
                var verifyInfo = OFDHttpClient.GetOFDVerifyInfo(OFDFilePath);

                t<List<OFDVerifyInfo>> tree = new t<List<OFDVerifyInfo>>(verifyInfo);

                string json = BrimeTor.Util.JsonHelper.SerializeObject(tree);

                return json;
            }
            catch (Exception exp)
            {
                SystemLogger.Log("OFD GetVerifyInfo", exp);
                strErr = OBVAVAN.Util.PdfSigner.GetErrString(exp);
                return strErr;
            }
        }


        //登录页面复制印章数据到本地
        public static string GetLoginRes(List<BrimeTor.Token.OBVAVANStamp> listSeal,X509Certificate2 cert)
        {
            try
            {
                // PostLoginData catches its own exceptions, so its failures arrive here as false
                // with code -1; the catch below handles only what is thrown outside it.
                bool bRes = OFDHttpClient.PostLoginData(listSeal, cert);
                if (bRes)
                {
                    strErr = OBVAVAN.Util.PdfSigner.GetErrString(0, "success");
                }
                else
                {
                    strErr = OBVAVAN.Util.PdfSigner.GetErrString(-1, "faile");
                }
            }
            catch (Exception exp)
            {
                SystemLogger.Log("GetLoginRes", exp);
                strErr = OBVAVAN.Util.PdfSigner.GetErrString(exp);
            }

            return strErr;
        }

        //获取文件HASH值及数字签名数据
        public static string GetSignRes(OBVAVAN.Util.sealInfo _sealInfo, List<BrimeTor.Token.OBVAVANStamp> listSeal)
        {
            try
            {
                // The rectangle maps LX to left, LY to top, RX to right and RY to bottom.
                SignPosInfo spos = new SignPosInfo();
                spos.filePath = "";
                spos.pageNo = _sealInfo.PageIdx;
                spos.sealId = _sealInfo.StampID;
                spos.position.top = _sealInfo.LY;
                spos.position.left = _sealInfo.LX;
                spos.position.bottom = _sealInfo.RY;
                spos.position.right = _sealInfo.RX;

                // The hash is requested before the seal is looked up, so getHash is called even
                // when no stamp matches the ID.
                string fileHash = OFDHttpClient.GetOFDHashValue(spos);

                BrimeTor.Token.OBVAVANStamp seal = null;
                // If IDs repeat, the last matching stamp wins. With no match, seal stays null,
                // PostSignData throws inside its own try and returns false, and the result is code
                // -1.
                foreach (BrimeTor.Token.OBVAVANStamp st in listSeal)
                {
                    if (st.ID == _sealInfo.StampID)
                    {
                        seal = st;
                    }
                }

                // GetSignValue receives an empty container name.
                string container = "";
                bool bRes = OFDHttpClient.PostSignData(seal, container, fileHash);
                if (bRes)
                {
                    strErr = OBVAVAN.Util.PdfSigner.GetErrString(0, "success");
                }
                else
                {
                    strErr = OBVAVAN.Util.PdfSigner.GetErrString(-1, "faile");
                }
            }
            catch (Exception exp)
            {
                SystemLogger.Log("GetLoginRes", exp);
                strErr = OBVAVAN.Util.PdfSigner.GetErrString(exp);
            }

            return strErr;
        }

    }
}
