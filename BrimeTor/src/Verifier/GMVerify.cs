/*
 * Verifies one PDF signature field whose Contents hold an SES seal structure, and keeps the
 * outcome and the signature's details in fields that the accessors expose. Verify() reads the
 * field's signature dictionary, decodes the Contents with GMSignDecoder, checks the signing date
 * against the certificate, and can require a system-trusted certificate. It then runs the SM2
 * signature check and compares the seal's embedded hash with a digest taken over the PDF's signed
 * byte range. The second Verify overload checks raw seal bytes against a hash the caller supplies,
 * with no PDF involved. Only the constructor that takes a reader sets up the dictionary that
 * Verify() and GetGMSignInfo read.
 */
using BrimeTor.Token.TelsaNix;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.security;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

using BrimeTor.Signer;
using BrimeTor.UI.Dialog;
using iTextSharp.text.pdf.SM2;
using System.Management;

namespace BrimeTor.Verifier
{
    /// <summary>
    /// Each instance covers a single signature field, and its result fields are filled as side
    /// effects of the Verify calls.
    /// </summary>
    public class GMVerify:IVerifier
    {
        private PdfReader m_oPdfReader;
        private AcroFields m_oAcroFields;
        private String m_fieldName;
        private PdfDictionary m_oPdfSignDic;
        private String m_signerName = null;
        private String m_reason = null;
        private String m_location = null;
        private DateTime m_signDate;
        private Boolean m_isVerified = false;
        private X509Certificate2 m_signCert;
        private TimeStampToken m_timeStamp;
        private Boolean m_verifyResult = false;
        private String m_hashAlgorithmOid = "1.3.14.3.2.26";        // 签章使用的HASH算法的OID
        private Boolean m_verifyHash = false;                          // 是否校验HASH值
        private String m_signMethod ="1.2.156.10197.1.501.1.1";           // 签名方法
        private String m_signTool ="1.2.156.10197.1.501.1.1";// 签名工具及格式版本号
        private String m_hashAlgorithmName  = "SHA-1";                 // 摘要值算法，默认为SHA-1摘要算法
        private String m_signAlgorithmOid ="1.2.156.10197.1.501.1";             // 签名方法OID
        private String m_ocsp = "33eddd01b3ebf77b14b45c3d7ef15b10de9c2e63";
        private String m_verifyResultString = "";        // 验证签名结果
        /// <summary>
        /// SignatureInfo sets this when the dictionary has an /M entry, and Verify then keeps that
        /// date instead of the seal's own signing time.
        /// </summary>
        private Boolean m_hasMTimeDic = false;
        /// <summary>
        /// Comes from CertificateUtil.IsTrustCert, and it also picks which success message Verify
        /// writes.
        /// </summary>
        private Boolean m_isTrust = false;
        /// <summary>
        /// Set to "SES" only after Decode_GMSign accepts the Contents.
        /// </summary>
        private string m_sealFormat = "";

        /// <summary>
        /// Filled by FillSealInfoDo and null until a decode passes in Verify().
        /// </summary>
        private SealInfoDo m_sealInfoDo;
        /// <summary>
        /// 构造函数
        /// </summary>
        public GMVerify()
        {
            // Leaves the reader, field name and dictionary null, so only the byte-array Verify
            // overload is meaningful. Verify() would fall into its catch block and return false,
            // and GetGMSignInfo would return null.
            m_hashAlgorithmName = UtilClass.SignHashAlg;
            m_hashAlgorithmOid = "";
            m_signMethod = "";
            m_signTool = "";
            m_hashAlgorithmOid = "";
            m_signAlgorithmOid = "";
            m_ocsp = "";
        }
   
        public GMVerify(PdfReader oPdfReader, String fieldname, AcroFields afield)
        {
            m_hashAlgorithmName = UtilClass.SignHashAlg;
            m_hashAlgorithmOid = "";
            m_signMethod = "";
            m_signTool = "";
            m_hashAlgorithmOid = "";
            m_signAlgorithmOid = "";
            m_ocsp = "";



            m_oPdfReader = oPdfReader;
            m_oAcroFields = afield;
            m_fieldName = fieldname;
            // Every later read (M, Reason, Location, Contents and the byte range) goes through
            // this dictionary.
            m_oPdfSignDic = m_oAcroFields.GetSignatureDictionary(fieldname);
        }
        /// <summary>
        /// 签名验证算法
        /// </summary>
        /// <returns></returns>
        public Boolean Verify()
        {//Ses签名验证
            // Returns the earlier result only when the Verified setter has been set to true,
            // because nothing else in this class sets the flag.
            if (m_isVerified)
            {
                return m_verifyResult;
            } 
            try
            {
                SignatureInfo();
                SignatureMechInfo();
                byte[] signData = GetContents();
                GMSignDecoder oGMSignDecoder = new GMSignDecoder();
                bool hasPass = oGMSignDecoder.Decode_GMSign(signData);
                // On rejected data the message is set and false is returned, while m_verifyResult
                // keeps its prior value.
                if (!hasPass)
                {
                    m_verifyResultString = "SES数据不合规";
                    return false;
                }

                m_sealFormat = "SES";
                FillSealInfoDo(oGMSignDecoder);

                X509Certificate2 signCert = oGMSignDecoder.GetSignCert();

                // If the dictionary carried /M, the date parsed by SignatureInfo is kept.
                // Otherwise the seal's own signing time is used.
                m_signDate = m_hasMTimeDic ? m_signDate : oGMSignDecoder.GetSignTime();

                m_signerName = CertificateUtil.GetCertUser(signCert);
                m_signCert = signCert;
                m_isTrust = CertificateUtil.IsTrustCert(m_signCert);

                SignaturePermissions obj = null;
                // The permissions are built from this signature's dictionary with no earlier
                // permissions. If fill-in is not allowed, a static flag on PDFSigner is cleared,
                // and this code never sets it back.
                obj = new SignaturePermissions(m_oPdfSignDic, obj);
                if (!obj.FillInAllowed)
                {
                    PDFSigner.IsAllowedSign = false;
                }

                // The date is checked before any cryptography, and a failure returns early with
                // its own message.
                bool dateRes = PDFSigner.CheckSignDate(m_signCert,m_signDate);
                if (!dateRes)
                {//签章时间异常
                    m_verifyResult = false;
                    m_verifyResultString = "签章时间校验异常";
                    return m_verifyResult;
                }

                // The preference is matched by substring. When it is present, an untrusted
                // certificate is rejected before the signature math runs.
                if (AppPreferences.Instance.VerifyMode.Contains("指定只认系统信任证书"))
                {
                    if (!m_isTrust) {
                        m_verifyResult = false;
                        m_verifyResultString = "识别的签章证书不是系统信任证书";
                        return m_verifyResult;

                    }
                }


                byte[] toSignData = oGMSignDecoder.GetToSignData();
                byte[] signValue = oGMSignDecoder.GetSignValue();
                
                Org.BouncyCastle.X509.X509Certificate signCertX509 =oGMSignDecoder.GetSigningCertificate();
                // The SM2 check proves that the seal's to-be-signed data matches its signature
                // value under the seal's certificate, but not that it belongs to this PDF.
                bool dosm2Verify = SM2CertUtil.VerifySm2(signCertX509, toSignData, signValue);
                if (dosm2Verify)
                {

                    // The digest uses the algorithm set by SignatureMechInfo and is fed the
                    // document bytes covered by the signature's byte range. Comparing it with the
                    // hash stored in the seal ties the seal to this exact document content.
                    IDigest aMessageDigest = DigestUtilities.GetDigest(this.m_hashAlgorithmName);
                    m_oAcroFields.UpdateByteRange(aMessageDigest, m_oPdfSignDic);
                    byte[] mdbytes = new byte[aMessageDigest.GetDigestSize()];
                    aMessageDigest.DoFinal(mdbytes, 0);
                    byte[] UniqueHandvalue = oGMSignDecoder.GetHashData();
                    bool ismached = Org.BouncyCastle.Utilities.Arrays.AreEqual(mdbytes, UniqueHandvalue);
                    if (ismached)
                    {
                        m_verifyResult = true;
                    }
                    else
                    {
                        m_verifyResult = false;
                        m_verifyResultString = "摘要匹配失败";
                    }
                }
                else
                {
                    // m_verifyResult is not assigned here, so it stays false unless it was set
                    // earlier.
                    m_verifyResultString = "SM2验签失败";
                }
            }
            catch (Exception ex)
            {
                // This catches any failure, including the LocalException from GetContents and a
                // missing dictionary. The result becomes false, and the message keeps whatever
                // value it had.
                SystemLogger.Log("SES签章验证不合规", ex);
                m_verifyResult = false;
            }
            // Only a passing result gets a message here, and an untrusted certificate adds a
            // marker to it.
            if (m_verifyResult)
            {
                if (m_isTrust)
                {
                    m_verifyResultString = "验证通过";
                }
                else {
                    m_verifyResultString = "验证通过[非信任证书]";
                }
               
            }
            return m_verifyResult;
        }
        /// <summary>
        /// Works on raw seal bytes against a hash the caller computed, with no PDF reader. Of the
        /// result fields it sets only m_signDate and m_verifyResult, and any exception ends in
        /// false.
        /// </summary>
        public Boolean Verify(byte[] orgHash, byte[] sesSignature)
        {

            m_verifyResult = false;
            try
            {
                GMSignDecoder oGMSignDecoder = new GMSignDecoder();
                oGMSignDecoder.Decode_GMSign(sesSignature);
                X509Certificate2 signCert = oGMSignDecoder.GetSignCert();
                m_signDate = oGMSignDecoder.GetSignTime();

                bool dateRes = PDFSigner.CheckSignDate(signCert, m_signDate);

                if (!dateRes)
                {//签章时间异常
                    m_verifyResult = false;

                    return m_verifyResult;
                }

                byte[] toSignData = oGMSignDecoder.GetToSignData();
                byte[] signValue = oGMSignDecoder.GetSignValue();

                Org.BouncyCastle.X509.X509Certificate signCertX509 = oGMSignDecoder.GetSigningCertificate();
                bool dosm2Verify = SM2CertUtil.VerifySm2(signCertX509, toSignData, signValue);
                byte[] UniqueHandvalue = oGMSignDecoder.GetHashData();
                // Both conditions must hold. For example, a valid SM2 signature whose embedded
                // hash differs from orgHash still yields false.
                dosm2Verify = dosm2Verify && Org.BouncyCastle.Utilities.Arrays.AreEqual(orgHash, UniqueHandvalue);
                if (dosm2Verify)
                {
                    m_verifyResult = true;
                }
                else
                {
                    m_verifyResult = false;

                }


            }
            catch
            {

            }
            return m_verifyResult;



        }
        /// <summary>
        /// 签章的具体信息
        /// </summary>
        private void FillSealInfoDo(GMSignDecoder oGMSignDecoder)
        {
            // Each call replaces the previous SealInfoDo. The dates are stored as text in the form
            // year-month-day with a 24-hour time.
            m_sealInfoDo = new SealInfoDo();

            m_sealInfoDo.MakeSealDate = oGMSignDecoder.GetMakeSealTime().ToString("yyyy-MM-dd HH:mm:ss");
            m_sealInfoDo.SealExpireDate = oGMSignDecoder.GetSealEndTime().ToString("yyyy-MM-dd HH:mm:ss");
            m_sealInfoDo.SealID = oGMSignDecoder.GetSealID();
            m_sealInfoDo.SealName = oGMSignDecoder.GetSealName();

        }

        /// <summary>
        /// 获取GM签名信息
        /// </summary>
        /// <returns>GMSignDecoder 或 null（异常）</returns>
        public GMSignDecoder GetGMSignInfo()
        {
            // The decoder is returned whatever Decode_GMSign reports, and null comes back only
            // when an exception is thrown, such as when Contents is missing.
            try
            {
                byte[] signData = GetContents();
                GMSignDecoder oGMSignDecoder = new GMSignDecoder();
                oGMSignDecoder.Decode_GMSign(signData);
                return oGMSignDecoder;
            }
            catch
            {

            }
            return null;
        }
        /// <summary>
        /// 获取签章基本信息
        /// </summary>
        private void SignatureInfo()
        {
            string str = string.Empty;
            try
            {
                // /M is optional. When it is absent, the date stays unset here and Verify takes
                // the seal's time instead.
                PdfString m = m_oPdfSignDic.GetAsString(PdfName.M);
                if (m != null)
                {

                    str = m.ToString();
                    m_signDate = PdfDate.Decode(str.ToString());
                    m_hasMTimeDic = true;
                }
                else {
                    m_hasMTimeDic = false;
                }
                PdfString reasonString = m_oPdfSignDic.GetAsString(PdfName.REASON);
                // ToUnicodeString decodes the PDF text string, and a missing entry leaves the
                // previous value, which is null initially.
                str = reasonString != null ? reasonString.ToUnicodeString() : null;

                if (str != null)
                {
                    m_reason = str;
                }

                PdfString locationString = m_oPdfSignDic.GetAsString(PdfName.LOCATION);
                str = locationString != null ? locationString.ToUnicodeString() : null;

                if (str != null)
                {

                    m_location = str;
                }
            }
            catch
            {

            }
        }
        #region 签章算法信息
        private void SignatureMechInfo()
        {
            // Fills the algorithm descriptors mostly from UtilClass settings. Any exception is
            // swallowed, leaving the empty strings set by the constructor.
            try
            {
                if (m_fieldName.Contains("BRIMETOR-PDF/C45.67.0A") || m_fieldName.Contains("BRIMETOR-PDF/45.67.0A") || m_fieldName.Contains("BRIMETOR-PDF"))
                {
                    m_signTool = UtilClass.SignTool;
                }
                else if(m_fieldName.Contains("upholdshusnewandlifeif1.1")){
                    m_signTool = UtilClass.SignTool;
                }
                else
                {
                    m_signTool = UtilClass.SignTool;
                }
                m_signMethod = UtilClass.SM2SignMethod;
                m_hashAlgorithmName = UtilClass.SignHashAlg;
                // This hash OID is a fixed string here, not derived from m_hashAlgorithmName.
                m_hashAlgorithmOid = "1.2.840.113549.1.1.11";
                m_signAlgorithmOid = UtilClass.SignAlgOid;

                m_ocsp = UtilClass.OCSP;
            }
            catch
            {
                
            }
        }
     

        #endregion
        private byte[] GetContents()
        {

            try
            {
                // GetOriginalBytes yields the raw bytes of the Contents string, which is the
                // encoded seal. A missing entry or any other failure is rethrown as LocalException
                // code 2000.
                PdfString contents = m_oPdfSignDic.GetAsString(PdfName.CONTENTS);

                Byte[] outc = contents.GetOriginalBytes();
                return outc;
            }
            catch
            {
                throw new LocalException(2000, "解析签名数据异常");
            }


        }

    

        #region 访问器

        /// <summary>
        /// 签名人
        /// </summary>
        public string SigncertificateName
        {

            get { return this.m_signerName; }

            set { m_signerName = value; }
        }
        /// <summary>
        /// 签名说明
        /// </summary>
        public string Reason
        {

            get { return m_reason; }

            set { m_reason = value; }
        }
        /// <summary>
        /// 签名地点
        /// </summary>
        public string Location
        {

            get { return m_location; }

            set { m_location = value; }
        }
        /**
         * 返回签名的真实日期
         * D:20120724151921
         * @return
         */
        public DateTime SignDate
        {

            // After Verify(), this holds the /M date if one was present, otherwise the seal's
            // signing time.
            get { return this.m_signDate; }

            set { this.m_signDate = value; }
        }
        /// <summary>
        /// 检验状态
        /// </summary>
        public Boolean Verified
        {

            // Setting this to true makes the parameterless Verify return the stored VerifyResult
            // without re-checking.
            get
            {
                return this.m_isVerified;
            }

            set
            {
                this.m_isVerified = value;
            }
        }


        /// <summary>
        /// 签名证书
        /// </summary>
        public X509Certificate2 SignCert
        {

            get { return this.m_signCert; }

            set
            {
                this.m_signCert = value;
            }
        }

        /// <summary>
        /// 用于签证的时间戳
        /// </summary>
        public TimeStampToken TimeStamp
        {

            // Nothing in this class fills this, so it holds only what a caller assigns.
            get { return this.m_timeStamp; }

            set { this.m_timeStamp = value; }
        }

        /// <summary>
        /// 签名的验证结果
        /// </summary>
        public Boolean VerifyResult
        {

            // The setter can overwrite the result that Verify computed. A later cached Verify()
            // call then returns the overwritten value.
            get { return m_verifyResult; }

            set { m_verifyResult = value; }
        }

        /// <summary>
        /// 是否校验了HASH值
        /// </summary>
        public Boolean VerifyHash
        {
            get { return this.m_verifyHash; }
        }

        /// <summary>
        /// 用于签名的HASH算法配置
        /// </summary>
        public String HashMethod
        {

            get { return this.m_hashAlgorithmName; }

            set { this.m_hashAlgorithmName = value; }
        }

        /// <summary>
        /// 签名方法
        /// </summary>
        public String SignMethod
        {

            get { return this.m_signMethod; }

            set { this.m_signMethod = value; }
        }
        /// <summary>
        /// 签章工具及格式版本
        /// </summary>
        public String SignTool
        {

            get { return this.m_signTool; }

            set { this.m_signTool = value; }
        }
        /// <summary>
        /// HASH算法对应的OID
        /// </summary>
        public String HashAlgID
        {

            get { return this.m_hashAlgorithmOid; }

            set { this.m_hashAlgorithmOid = value; }
        }
        /// <summary>
        /// 签名算法对应的OID
        /// </summary>
        public String SignAlgID
        {

            get { return this.m_signAlgorithmOid; }

            set { this.m_signAlgorithmOid = value; }
        }
        /// <summary>
        /// OCSP应答
        /// </summary>
        public String Ocsp
        {

            get { return this.m_ocsp; }

            set { this.m_ocsp = value; }
        }
        /// <summary>
        /// 签名的验证结果提示信息
        /// </summary>
        public String VerifyResultString
        {

            // Empty until Verify writes a message. After an exception it can stay empty even
            // though the result is false.
            get { return m_verifyResultString; }

        }

        public Boolean IsTrust
        {

            get
            {
                return this.m_isTrust;
            }
        }

        public string SealFormat
        {
            // Empty until a Verify() decode passes.
            get { return this.m_sealFormat; }
        }

        public SealInfoDo SealInfo { get { return this.m_sealInfoDo; } }

        #endregion
    }

    /// <summary>
    /// Plain holder for seal details read from a decoded SES structure, with the dates already
    /// formatted as text.
    /// </summary>
    public class SealInfoDo
    {
        public string SealID;

        public string SealName;

        public string MakeSealDate;

        public string SealExpireDate;
    }
}
