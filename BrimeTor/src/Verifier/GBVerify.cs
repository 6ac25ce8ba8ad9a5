/*
 * Verifies one PDF signature field whose /Contents holds a seal signature that GBSignDecoder
 * parses. Verify() first reads date, reason and location from the signature dictionary and decodes
 * the seal. It then checks the certificate against the signing time, checks the chain when
 * preferences ask for it, and checks the SM2 signature over the decoder's to-be-signed data. Last,
 * it hashes the PDF byte ranges with hashMethod and compares the result with the hash stored in
 * the seal. The outcome, user message, seal info and certificate stay in fields that the
 * properties expose. The byte-array Verify overload checks a seal against a caller-supplied hash
 * and needs no PDF state.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using iTextSharp.text;
using iTextSharp.text.io;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.security;
using iTextSharp.text.pdf.SM2;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.Ess;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.Asn1.Ocsp;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Crypto.Encodings;
using BrimeTor.Token;
using BrimeTor.Token.TelsaNix;
using BrimeTor.Signer;
using BrimeTor.UI.Dialog;
namespace BrimeTor.Verifier
{
    /// <summary>
    /// 国标验证类
    /// </summary>
    public class GBVerify : IVerifier
    {
        #region member variable
        /// <summary>
        /// PDF文件
        /// </summary>
        private PdfReader reader;
        /// <summary>
        /// pdf中的签名
        /// </summary>
        private AcroFields fields;
        /// <summary>
        /// 签名名称
        /// </summary>
        private string name;
        /// <summary>
        /// 要验证的签名字典
        /// </summary>
        private PdfDictionary dic;
        /// <summary>
        /// Filled from CertificateUtil.GetCertUser during Verify(); stays null if verification
        /// stops before that step.
        /// </summary>
        private string signCertificateUserName = null;
        /// <summary>
        /// 签名原因
        /// </summary>
        private string reason;
        /// <summary>
        /// 签名位置
        /// </summary>
        private string location;
        /// <summary>
        /// 签名日期
        /// </summary>
        private DateTime signDate ;
        /// <summary>
        /// 签名证书
        /// </summary>
        private X509Certificate2 signCert = null;
        /// <summary>
        /// 时间戳
        /// </summary>
        private TimeStampToken timeStamp = null;
        /// <summary>
        /// 是否已经验证
        /// </summary>
        private bool verified = false;
        /// <summary>
        /// 验证结果
        /// </summary>
        private bool verifyResult = false;
        /// <summary>
        /// 完整性验证
        /// </summary>
        private bool verifyHash = false;
        /// <summary>
        /// 摘要算法
        /// </summary>
        private string hashMethod = "1.2.156.10197.1.401";
        /// <summary>
        /// 签名算法
        /// </summary>
        private string signMethod = null;
        /// <summary>
        /// 签名工具
        /// </summary>
        private string signTool = null;
        /// <summary>
        /// 摘要算法ASN1编码
        /// </summary>
        private string hashAlgID = null;
        /// <summary>
        /// 签名算法ASN1编码
        /// </summary>
        private string signAlgID = null;
        /// <summary>
        /// User-facing message set on each failure branch and on success; an exception in Verify()
        /// leaves it at its earlier value, null on a fresh object.
        /// </summary>
        private string verifyResultString = null;
        /// <summary>
        /// Set from CertificateUtil.IsTrustCert after decoding; it picks between the two success
        /// messages and, when chain checking is on in preferences, rejects the seal.
        /// </summary>
        private bool isTrust = false;
        /// <summary>
        /// 在线状态协议
        /// </summary>
        private string ocsp = null;
        /// <summary>
        /// 签章格式，首签（firstSign）、再签（resign）
        /// </summary>
        private string sealFormat = null;
        /// <summary>
        /// 印章信息数据库
        /// </summary>
        private SealInfoDo sealInfo = null;
        /// <summary>
        /// True when the dictionary carries /M; the dictionary date then wins over the seal's own
        /// sign time.
        /// </summary>
        private bool signDateSpecified = false;
        #endregion

        #region constructor
        /// <summary>
        /// 构建<code>GBVerify</code>对象
        /// </summary>
        public GBVerify()
        {
            // This constructor leaves reader, fields, name and dic null, so the PDF-based Verify()
            // ends in its catch block and returns false; it suits the byte-array overload.
            hashMethod = "1.2.156.10197.1.401";
            hashAlgID = "2.16.840.1.101.3.4.2.1";
            signAlgID = "1.2.156.10197.1.501";
            signMethod = "1.2.156.10197.1.501";
            signTool = "1.2.156.10197.6.1.2.121.1.3.20";
            ocsp = "1.2.156.10197.6.1.2.84.0";
        }

        /// <summary>
        /// 构建<code>GBVerify</code>对象
        /// </summary>
        /// <param name="oPdfReader">pdf文件</param>
        /// <param name="fieldname">要验证的签名名称</param>
        /// <param name="afield">pdf中的签名</param>
        public GBVerify(PdfReader oPdfReader, string fieldname, AcroFields afield)
        {
            // GetNameFromSignedType sets these same values again at the start of Verify().
            hashMethod = "1.2.156.10197.1.401";
            hashAlgID = "2.16.840.1.101.3.4.2.1";
            signAlgID = "1.2.156.10197.1.501";
            signMethod = "1.2.156.10197.1.501";
            signTool = "1.2.156.10197.6.1.2.121.1.3.20";
            ocsp = "1.2.156.10197.6.1.2.84.0";
            reader = oPdfReader;
            fields = afield;
            name = fieldname;
            // When fieldname matches no signature field, dic is null and Verify() returns false
            // through its catch.
            dic = fields.GetSignatureDictionary(fieldname);
        }
        #endregion

        #region member function
        /// <summary>
        /// 验证方法
        /// </summary>
        /// <returns>验证结果，true表示验证通过，false表示验证失败</returns>
        public bool Verify()
        {
            // verified only changes through the Verified property; once it is set true, the stored
            // result comes back without rechecking anything.
            if (verified == true)
                return verifyResult;

            try
            {
                GetSignatureInfo();
                GetNameFromSignedType();

                byte[] signatureBytes = GetSignatureContents();

                GBSignDecoder _gbSignDecoder = new GBSignDecoder();
                // False means the bytes were not recognized as the seal structure; nothing after
                // this line runs and the message tells the user why.
                bool isSingleSeal = _gbSignDecoder.Decode_GBSign(signatureBytes);

                if (isSingleSeal == false)
                {
                    verifyResultString = "未识别为国浩签章格式。如果签章在Microsoft Office文档主文档中，请使用Microsoft Office TrustReader验证主文档中的签章";
                    return false;
                }

                // Holds a status text, set only once decoding succeeds; it stays null otherwise.
                this.sealFormat = "获取印章信息成功";

                GetSignSealInfo(_gbSignDecoder);
                X509Certificate2 _sesSignCert = _gbSignDecoder.GetSignCert();
                // Example: with /M present the parsed dictionary date stays; without /M, the
                // seal's GetSignTime value is used for the validity check below.
                signDate = signDateSpecified ? signDate: _gbSignDecoder.GetSignTime();

                signCertificateUserName = CertificateUtil.GetCertUser(_sesSignCert);
                signCert = _sesSignCert;
                isTrust = CertificateUtil.IsTrustCert(signCert);
                SignaturePermissions permissions = null;
                // Built from dic with no prior permissions; when form filling is not allowed, the
                // static PDFSigner.IsAllowedSign is cleared, which outlives this object and is
                // never set back to true here.
                permissions = new SignaturePermissions(dic, permissions);
                if (permissions.FillInAllowed == false)
                {
                    PDFSigner.IsAllowedSign = false;
                }
                // A certificate that is not valid at signDate ends verification before any
                // cryptographic check.
                bool b1 = PDFSigner.CheckSignDate(signCert, signDate);
                if (b1 == false)
                {
                    verifyResult = false;
                    verifyResultString = "印章不在印章的有效期内，请修改印章证书有效期。";
                    return false;
                }
                else
                {
                    // Only when the VerifyMode text contains the chain option; otherwise an
                    // untrusted certificate still passes and only changes the success message.
                    if (AppPreferences.Instance.VerifyMode.Contains("证书链验证") && isTrust == false)
                    {
                        verifyResult = false;
                        verifyResultString = "证书链验证失败，证书不受信任";
                        return false;
                    }
                }

                // The signature check uses the decoder's BouncyCastle signing certificate, not the
                // X509Certificate2 copy held in signCert.
                byte[] signData = _gbSignDecoder.GetToSignData();
                byte[] signValue = _gbSignDecoder.GetSignValue();
                var cert = _gbSignDecoder.GetSigningCertificate();
                var b2 = SM2CertUtil.VerifySm2(cert, signData, signValue);
                if (b2 == false)
                {
                    verifyResult = false;
                    verifyResultString = "证书签名验证失败";
                    return false;
                }

                //完整性验证
                IDigest messageDigest = DigestUtilities.GetDigest(hashMethod);// 摘要算法
                // Feeds the digest every byte named by /ByteRange, which is the file without the
                // /Contents value.
                fields.UpdateByteRange(messageDigest, dic);                // 生成原文摘要

                // DoFinal writes the digest into a buffer sized by the algorithm and resets the
                // digest.
                byte[] resultHash = new byte[messageDigest.GetDigestSize()];
                messageDigest.DoFinal(resultHash, 0);                   // 读入摘要算法的结果
                byte[] keepHash = _gbSignDecoder.GetHashData();         // 读入签名携带的原文摘要
                // Compares length and content byte for byte, so a stored hash of another length
                // fails.
                bool b3 = Arrays.AreEqual(resultHash, keepHash);
                if (b3 == true)
                {
                    verifyResult = true;
                }
                else
                {
                    verifyResult = false;
                    verifyResultString = "文档的哈希与印章中存储的哈希不匹配，文档可能被篡改。";
                }
            }
            catch (Exception ex)
            {
                // Any exception yields false; verifyResultString is not set here.
                SystemLogger.Log("验证出现出错", ex);
                verifyResult = false;
            }

            // Reached after a full pass or after a caught exception; only a pass picks the message
            // by isTrust.
            if (verifyResult == true)
            {
                verifyResultString =  isTrust == true ? "印章验证通过" : "印章验证通过，非权威印章";
            }

            return verifyResult;
        }

        /// <summary>
        /// Checks a raw seal signature against a precomputed document hash: validity at the seal's
        /// sign time, then the SM2 signature, then a hash match. It sets no message, no chain check
        /// and no seal info. Because verifyResult is reset first, an exception returns false.
        /// </summary>
        public bool Verify(byte[] orgHash, byte[] sesSignature)
        {
            verifyResult = false;

            try
            {
                GBSignDecoder _gbSignDecoder = new GBSignDecoder();
                // The decode result is ignored here; bytes that do not decode normally fail in a
                // later step or the catch.
                _gbSignDecoder.Decode_GBSign(sesSignature);
                signCert = _gbSignDecoder.GetSignCert();
                // Always the seal's time; the /M date and signDateSpecified are not consulted.
                signDate = _gbSignDecoder.GetSignTime();

                bool b1 = PDFSigner.CheckSignDate(signCert, signDate);
                if (b1 == false)
                {
                    verifyResult = false;
                    return false;
                }

                byte[] signData = _gbSignDecoder.GetToSignData();
                byte[] signValue = _gbSignDecoder.GetSignValue();
                Org.BouncyCastle.X509.X509Certificate cert = _gbSignDecoder.GetSigningCertificate();
                bool puborgchk = SM2CertUtil.VerifySm2(cert, signData, signValue);
                if (puborgchk == true)
                {
                    byte[] keepHash = _gbSignDecoder.GetHashData();         // 读入签名携带的原文摘要
                    // orgHash must come from the same digest algorithm the seal used; comparison
                    // is exact bytes.
                    puborgchk = Arrays.AreEqual(orgHash, keepHash);
                    if (puborgchk == true)
                    {
                        verifyResult = true;
                    }
                    else
                    {
                        verifyResult = false;
                    }
                }
                else
                {
                    verifyResult = false;
                }
            }
            catch
            {

            }
            return verifyResult;
        }

        /// <summary>
        /// Copies seal metadata into a new SealInfoDo; each time becomes 14 digits: year, month,
        /// day, hour, minute, second, 24-hour clock.
        /// </summary>
        private void GetSignSealInfo(GBSignDecoder _gbSignDecoder)
        {
            sealInfo = new SealInfoDo();
            sealInfo.MakeSealDate = _gbSignDecoder.GetMakeSealTime().ToString("yyyyMMddHHmmss");
            sealInfo.SealExpireDate = _gbSignDecoder.GetSealEndTime().ToString("yyyyMMddHHmmss");
            sealInfo.SealID = _gbSignDecoder.GetSealID();
            sealInfo.SealName = _gbSignDecoder.GetSealName();
        }

        /// <summary>
        /// Reads /M, /Reason and /Location from dic. All three share one try, so a failing /M
        /// decode skips the reason and location and leaves signDateSpecified unchanged (false by
        /// default).
        /// </summary>
        private void GetSignatureInfo()
        {
            string tempString = string.Empty;
            try
            {
                PdfString pdfString = dic.GetAsString(PdfName.M);
                if (pdfString != null)
                {
                    tempString = pdfString.ToString();
                    // PdfDate.Decode parses the PDF date string; on failure the catch below
                    // swallows the exception.
                    signDate = PdfDate.Decode(tempString.ToString());
                    signDateSpecified = true;
                }
                else
                {
                    signDateSpecified = false;
                }

                PdfString reasonString = dic.GetAsString(PdfName.REASON);
                tempString = reasonString != null ? reasonString.ToUnicodeString() : null;
                if (tempString != null)
                {
                    reason = tempString;
                }

                PdfString locationString = dic.GetAsString(PdfName.LOCATION);
                tempString = locationString != null ? locationString.ToUnicodeString() : null;
                if (tempString != null)
                {
                    location = tempString;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Chooses signTool from substrings of the field name, tested in order, so a name matching
        /// the first test never reaches "et2". It resets the algorithm and OCSP fields to their
        /// constructor values.
        /// </summary>
        private void GetNameFromSignedType()
        {
            try
            {
                if (name.Contains( "wpsoffice") || name.Contains("WpsOffice") || name.Contains("PDFCreator"))
                {
                    signTool = "1.2.156.10197.6.1.2.121.1.3.20";
                }
                else if (name.Contains("et2"))
                {
                    signTool = "1.2.156.10197.6.1.2.121.1.3.19";
                }
                else
                {
                    signTool = "1.2.156.10197.6.1.2.121.1.3.3";
                }

                hashMethod = "1.2.156.10197.1.401";
                hashAlgID = "2.16.840.1.101.3.4.2.1";
                signAlgID = "1.2.156.10197.1.501";
                signMethod = "1.2.156.10197.1.501";
                ocsp = "1.2.156.10197.6.1.2.84.0";
            }
            catch
            { }
        }
        /// <summary>
        /// Returns the signed bytes named by /ByteRange as one array, or null on any failure; the
        /// stream is closed in every case.
        /// </summary>
        private byte[] GetContents(PdfDictionary dictionary)
        {
            System.IO.Stream inputStream = null;
            try
            {
                PdfArray b = dictionary.GetAsArray(PdfName.BYTERANGE);
                RandomAccessFileOrArray rf = reader.SafeFile;
                // /ByteRange holds offset and length pairs; the ranged source joins those pieces
                // into one stream, skipping the gap that holds /Contents.
                inputStream = new RASInputStream(new RandomAccessSourceFactory().CreateRanged(rf.CreateSourceView(), b.AsLongArray()));
                int length = (int)inputStream.Length;
                byte[] buffer = new byte[length];
                inputStream.Read(buffer, 0, length);
                return buffer;
            }
            catch
            {
                return null;
            }
            finally
            {
                if (inputStream != null)
                {
                    inputStream.Close();
                    inputStream = null;
                }
            }
        }

        /// <summary>
        /// A missing dic or /Contents entry throws inside the try and is reported as LocalException
        /// 2000, which Verify() catches.
        /// </summary>
        private byte[] GetSignatureContents()
        {
            try
            {
                PdfString pdfString = dic.GetAsString(PdfName.CONTENTS);
                // GetOriginalBytes gives the decoded bytes of the hex string rather than its text
                // form.
                byte[] signatureBytes = pdfString.GetOriginalBytes();
                return signatureBytes;
            }
            catch
            {
                throw new LocalException(2000, "Get PKCS7 SignatureValue failed");
            }
        }

        /// <summary>
        /// TokenReader extracts the certificate bytes from the seal; any failure, including
        /// unparsable bytes, becomes LocalException 2000.
        /// </summary>
        private X509Certificate2 GetSigncertInSignature(byte[] signatureBytes)
        {
            try
            {
                byte[] certBytes = TokenReader.SESGetCertInSignature(signatureBytes);
                X509Certificate2 cert = new X509Certificate2(certBytes);
                return cert;
            }
            catch
            {
                throw new LocalException(2000, "Get X509Certificate failed");
            }
        }

        /// <summary>
        /// 获取签章中包含的印章信息
        /// </summary>
        /// <returns></returns>
        public GBSignDecoder GetGBSignInfo()
        {
            try
            {
                byte[] signatureBytes = GetSignatureContents();

                GBSignDecoder _gbSignDecoder = new GBSignDecoder();
                _gbSignDecoder.Decode_GBSign(signatureBytes);
                return _gbSignDecoder;
            }
            catch
            {
                return null;
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// 获取签名者名称
        /// </summary>
        public string SigncertificateName
        {
            // Null until Verify() resolves the certificate user.
            get { return signCertificateUserName; }
            set { signCertificateUserName = value; }
        }
        /// <summary>
        /// 获取签名原因
        /// </summary>
        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }
        /// <summary>
        /// 获取签名位置
        /// </summary>
        public string Location
        {
            get { return location; }
            set { location = value; }
        }
        /// <summary>
        /// 获取签名时间
        /// </summary>
        public DateTime SignDate
        {
            // Before Verify() this is default(DateTime) unless set through this property.
            get { return signDate; }
            set { signDate = value; }
        }
        /// <summary>
        /// 获取是否已经验证过
        /// </summary>
        public bool Verified
        {
            // Setting this true makes the parameterless Verify() return VerifyResult unchanged.
            get { return verified; }
            set { verified = value; }
        }
        /// <summary>
        /// 获取签名证书
        /// </summary>
        public X509Certificate2 SignCert
        {
            // Set from the decoded seal by either Verify overload.
            get { return signCert; }
            set { signCert = value; }
        }
        /// <summary>
        /// 获取签名中的时间戳
        /// </summary>
        public TimeStampToken TimeStamp
        {
            get { return timeStamp; }
            set { timeStamp = value; }
        }
        /// <summary>
        /// 获取验证结果
        /// </summary>
        public bool VerifyResult
        {
            get { return verifyResult; }
            set { verifyResult = value; }
        }
        /// <summary>
        /// 获取是否验证了文档完整性
        /// </summary>
        public bool VerifyHash
        {
            get { return verifyHash; }
        }
        /// <summary>
        /// 获取摘要算法
        /// </summary>
        public string HashMethod
        {
            get { return hashMethod; }
            set { hashMethod = value; }
        }
        /// <summary>
        /// 获取签名算法
        /// </summary>
        public string SignMethod
        {
            get { return signMethod; }
            set { signMethod = value; }
        }
        /// <summary>
        /// 获取签名工具
        /// </summary>
        public string SignTool
        {
            get { return signTool; }
            set { signTool = value; }
        }
        /// <summary>
        /// 获取摘要算法的ASN1编码
        /// </summary>
        public string HashAlgID
        {
            get { return hashAlgID; }
            set { hashAlgID = value; }
        }
        /// <summary>
        /// 获取签名算法的ASN1编码
        /// </summary>
        public string SignAlgID
        {
            get { return signAlgID; }
            set { signAlgID = value; }
        }
        /// <summary>
        /// 获取OCSP服务器
        /// </summary>
        public string Ocsp
        {
            get { return ocsp; }
            set { ocsp = value; }
        }
        /// <summary>
        /// 获取验证提示信息
        /// </summary>
        public string VerifyResultString
        {
            // Null until a Verify() path sets a message; the byte-array overload never sets one.
            get { return verifyResultString; }
        }

        /// <summary>
        /// 获取签名证书是否可信
        /// </summary>
        public bool IsTrust
        {
            get { return isTrust; }
        }
        /// <summary>
        /// 获取签章格式，首签（firstSign）、再签（resign）
        /// </summary>
        public string SealFormat
        {
            // Holds the status text set after a successful decode, not a first-sign or resign
            // code.
            get { return this.sealFormat; }
        }
        /// <summary>
        /// 获取印章信息数据库，包含印章的印章ID等信息
        /// </summary>
        public SealInfoDo SealInfo
        {
            // Null until Verify() gets past decoding.
            get { return this.sealInfo; }
        }
        #endregion
    }
}
