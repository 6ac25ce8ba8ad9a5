/*
 * Verifies one signature field of a PDF read through iTextSharp and exposes what it finds as
 * properties. The constructor looks up the field's signature dictionary once. Verify then reads
 * reason, location and date from it, sets fixed algorithm labels chosen by field name, and streams
 * the bytes covered by /ByteRange. It takes /Contents as the signature blob, gets the signer
 * certificate from it through TokenReader, checks the sign date against that certificate, and
 * hashes the covered bytes for TokenReader.SESVerify. Results are cached in the fields, and
 * GetSESCert extracts the certificate statically without building a verifier.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

using iTextSharp;
using iTextSharp.text.pdf;
using iTextSharp.text.io;
using Org.BouncyCastle;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.X500.Style;
using Org.BouncyCastle.Ocsp;
using BrimeTor.Token;
using BrimeTor.Signer;
using BrimeTor.Util.Cryptography;

namespace BrimeTor.Verifier
{
    /// <summary>
    /// SES签章验签
    /// </summary>
    public class SESVerifier : IVerifier
    {
        /// <summary>
        /// Reader, field collection and field name are kept from the constructor and read by the
        /// private helpers during Verify.
        /// </summary>
        PdfReader MPdfReader;
        AcroFields MAcroFields;
        string Mfieldname;
        /// <summary>
        /// Signature dictionary of the field, looked up once in the constructor and shared by
        /// GetSigProperties, GetSealSignValidityData and GetSealSignValidityCode.
        /// </summary>
        PdfDictionary Msigdic;

        string _SigncertificateName = null;

        /// <summary>
        /// PDF文档签名者名称
        /// </summary>
        public string SigncertificateName
        {
            get { return _SigncertificateName; }
            set { _SigncertificateName = value; }
        }
        string _Reason = null;

        /// <summary>
        /// Reason
        /// </summary>
        public string Reason
        {
            get { return _Reason; }
            set { _Reason = value; }
        }
        string _Location = null;

        /// <summary>
        /// Location
        /// </summary>
        public string Location
        {
            get { return _Location; }
            set { _Location = value; }
        }
        /// <summary>
        /// Stays at DateTime.MinValue when the dictionary has no /M entry, and that value is then
        /// passed to the sign date check.
        /// </summary>
        DateTime _SignDate;

        /// <summary>
        /// Sign time
        /// </summary>
        public DateTime SignDate
        {
            get { return _SignDate; }
            set { _SignDate = value; }
        }

        /// <summary>
        /// Becomes true only when Verify finishes without an exception; resetting it through the
        /// public setter makes the next Verify run again.
        /// </summary>
        bool _Verified = false;

        /// <summary>
        /// Whether the verification is executed
        /// </summary>
        public bool Verified
        {
            get { return _Verified; }
            set { _Verified = value; }
        }

        X509Certificate2 _SignCert = null;

        /// <summary>
        /// PDF文档签名者的证书
        /// </summary>
        public X509Certificate2 SignCert
        {
            get { return _SignCert; }
            set { _SignCert = value; }
        }

        TimeStampToken _TimeStamp = null;

        /// <summary>
        /// 时间戳
        /// </summary>
        public TimeStampToken TimeStamp
        {
            get { return _TimeStamp; }
            set { _TimeStamp = value; }
        }

        bool _VerifyResult = false;

        /// <summary>
        /// Verification result
        /// </summary>
        public bool VerifyResult
        {
            get { return _VerifyResult; }
            set { _VerifyResult = value; }
        }

        bool _VerifyHash = false;

        /// <summary>
        /// Hash verification
        /// </summary>
        public bool VerifyHash
        {
            get { return _VerifyHash; }

        }

        /// <summary>
        /// These defaults match what GetCertificationLevel assigns, so after Verify only _SignTool
        /// can differ from its initial value.
        /// </summary>
        string _HashMethod = "SHA256";

        /// <summary>
        /// Hash algorithm
        /// </summary>
        public string HashMethod
        {
            get { return _HashMethod; }
            set { _HashMethod = value; }
        }

        string _SignMethod = BrimeTor.Global.GlobalValue.SIGN_SES;

        /// <summary>
        /// 签名算法
        /// </summary>
        public string SignMethod
        {
            get { return _SignMethod; }
            set { _SignMethod = value; }
        }

        string _SignTool = BrimeTor.Global.GlobalValue.SIGN_METHOD_2014;

        /// <summary>
        /// Sign tool
        /// </summary>
        public string SignTool
        {
            get { return _SignTool; }
            set { _SignTool = value; }
        }

        string _HashAlgID = BrimeTor.Global.GlobalValue.RAW_HASH_ALGORITHM_SM3;

        /// <summary>
        /// object identifier of hash algorithm
        /// </summary>
        public string HashAlgID
        {
            get { return _HashAlgID; }
            set { _HashAlgID = value; }
        }

        string _SignAlgID = BrimeTor.Global.GlobalValue.RAW_SIGN_ALGORITHM_SM2;

        /// <summary>
        /// object identifier of sign algorithm
        /// </summary>
        public string SignAlgID
        {
            get { return _SignAlgID; }
            set { _SignAlgID = value; }
        }

        string _Ocsp = BrimeTor.Global.GlobalValue.RAW_OCSP_SM2_CFCA;

        /// <summary>
        /// OCSP service
        /// </summary>
        public string Ocsp
        {
            get { return _Ocsp; }
            set { _Ocsp = value; }
        }

        string _VerifyResultString;

        /// <summary>
        /// The verification results in string format
        /// </summary>
        public string VerifyResultString
        {
            get { return _VerifyResultString; }
        }

        /// <summary>
        /// Set from the certificate's trust status during Verify, independently of whether the
        /// signature itself verifies.
        /// </summary>
        bool _IsTrust = false;

        /// <summary>
        /// 是否可信任
        /// </summary>
        public bool IsTrust
        {
            get { return _IsTrust; }
        }

        /// <summary>
        /// Seal format
        /// </summary>
        public string SealFormat
        {
            get
            {
                // Constant, whatever the document contains.
                return "SESSeal";
            }
        }

        /// <summary>
        /// 返回电子印章的信息
        /// </summary>
        public SealInfoDo SealInfo
        {
            get { return null; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="oPdfReader"></param>
        /// <param name="fieldname"></param>
        /// <param name="afield"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SESVerifier(PdfReader oPdfReader, string fieldname, AcroFields afield)
        {
            MPdfReader = oPdfReader;
            MAcroFields = afield;
            Mfieldname = fieldname;
            // Looked up only here, so later Verify calls see the dictionary as it was at
            // construction.
            Msigdic = MAcroFields.GetSignatureDictionary(fieldname);
        }

        /// <summary>
        /// Perform the verification
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Verify()
        {
            // Cached path: a second call returns the stored result without reading the document
            // again.
            if (_Verified)
                return _VerifyResult;
            
            // Runs outside the try block, so any exception here reaches the caller unwrapped and
            // leaves _Verified false.
            GetSigProperties();

            GetCertificationLevel();

            try
            {
                // The stream is lazy; the covered bytes are only read when ComputeHash consumes
                // it.
                Stream contents = GetSealSignValidityData();

                byte[] inPkcs7Signature = GetSealSignValidityCode();

                //从签名中取得证书
                X509Certificate2 cert = GetCertificateInPkcs7(inPkcs7Signature);
                // Certificate, signer name and trust flag are stored before the date check, so
                // callers can see who signed even when the result is false.
                _SignCert = cert;
                _SigncertificateName = CertificateUtil.GetCertUser(cert);
                _IsTrust = CertificateUtil.IsTrustCert(_SignCert);
                // If the date check fails, no hash is computed and the result is false without a
                // cryptographic check.
                bool dateVal = PDFSigner.CheckSignDate(_SignCert, _SignDate);

                if (!dateVal)
                {
                    _VerifyResult = false;
                }
                else
                {
                    // The hasher is picked from the certificate, and the digest covers the
                    // byte-range stream, never the signature blob itself.
                    HashUtil hashUtil = HashFactory.NewInstance(cert);
                    byte[] targetHash = hashUtil.ComputeHash(cert, contents);

                    // SESVerify reports success as 0; any other return code makes the result
                    // false.
                    if (TokenReader.SESVerify(targetHash, inPkcs7Signature).Equals(0))
                        _VerifyResult = true;
                    else
                    {
                        _VerifyResult = false;
                    }
                }
            }
            catch(LocalException eLcl)
            {
                // LocalExceptions from the helpers propagate, and other exception types are not
                // caught at all; either way _Verified stays false, so the next call repeats the
                // whole verification.
                throw eLcl;
            }

            // Reached only on the non-exception path, which is what makes the result cacheable.
            _Verified = true;
            return _VerifyResult;
        }

        /// <summary>
        /// Extract the certificate of the seal from the document.
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static X509Certificate2 GetSESCert(string fieldname,AcroFields af)
        {
            // Unlike GetCertificateInPkcs7, any failure here, such as an unknown field, missing
            // /Contents or unparsable certificate bytes, yields null instead of an exception.
            try
            {
                PdfDictionary msigdic = af.GetSignatureDictionary(fieldname);
                PdfString contents = msigdic.GetAsString(PdfName.CONTENTS);
                byte[] inPkcs7Signature = contents.GetOriginalBytes();
                byte[] certBytes = TokenReader.SESGetCertInSignature(inPkcs7Signature);
                X509Certificate2 certificate = new X509Certificate2(certBytes);

                return certificate;
            }
            catch
            {
                return null;
            }


        }

        /// <summary>
        /// Read the signature properties
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetSigProperties()
        {
            // Each property is overwritten only when its entry exists, so missing entries keep
            // their previous values.
            string btStr = string.Empty;
            PdfString reason = Msigdic.GetAsString(PdfName.REASON);
            btStr = reason != null ? reason.ToUnicodeString() : null;
            if (btStr != null)
                _Reason = btStr;
            PdfString location = Msigdic.GetAsString(PdfName.LOCATION);
            btStr = location != null ? location.ToUnicodeString() : null;
            if (btStr != null)
                _Location = btStr;
            PdfString date = Msigdic.GetAsString(PdfName.M);
            // The date uses ToString instead of ToUnicodeString because PdfDate.Decode parses the
            // PDF date syntax directly from the string.
            btStr = date != null ? date.ToString() : null;
            if (btStr != null)
                _SignDate = PdfDate.Decode(btStr.ToString());
        }

        /// <summary>
        /// Read the signed byte ranges of the PDF document
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Stream GetSealSignValidityData()
        {
            // /ByteRange holds offset/length pairs; for example [0 840 960 240] covers bytes 0 to
            // 839 and 960 to 1199, skipping the /Contents hole from 840 to 959.
            PdfArray intervals = Msigdic.GetAsArray(PdfName.BYTERANGE);

            try
            {
                RandomAccessFileOrArray raf = MPdfReader.SafeFile;
                // CreateRanged joins the ranges into one source that RASInputStream reads as one
                // continuous stream; a missing /ByteRange makes AsLongArray fail here, which
                // becomes error 2000 FILE_PARSE_ERROR.
                Stream s = new RASInputStream(new RandomAccessSourceFactory().CreateRanged(raf.CreateSourceView(), intervals.AsLongArray()));
                return s;
            }
            catch
            {
                throw new LocalException(2000, ErrorMessage.FILE_PARSE_ERROR);
            }
        }

        /// <summary>
        /// Read the signature contents
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private byte[] GetSealSignValidityCode()
        {
            try
            {
                // A missing /Contents entry gives null, and the resulting exception is reported as
                // error 2000 SIGNATURE_PARSE_ERROR.
                PdfString sbtContents = Msigdic.GetAsString(PdfName.CONTENTS);
                byte[] inPkcs7Signature = sbtContents.GetOriginalBytes();

                return inPkcs7Signature;
            }
            catch
            {
                throw new LocalException(2000, ErrorMessage.SIGNATURE_PARSE_ERROR);
            }
        }

        /// <summary>
        /// 从Pkcs7中得到证书
        /// </summary>
        /// <param name="inPkcs7Signature"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private X509Certificate2 GetCertificateInPkcs7(byte[] inPkcs7Signature)
        {
            try
            {
                // TokenReader pulls the certificate bytes out of the signature blob, and
                // X509Certificate2 parses them; either failing becomes error 2000
                // CERTIFICATE_ERROR.
                byte[] signCertBytes = TokenReader.SESGetCertInSignature(inPkcs7Signature);
                X509Certificate2 certificate = new X509Certificate2(signCertBytes);
                return certificate;
            }
            catch
            {
                throw new LocalException(2000, ErrorMessage.CERTIFICATE_ERROR);
            }
        }

        /// <summary>
        /// 字符串转换为字典数据
        /// </summary>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static Dictionary<string, string> ConvertToDict(string stringData)
        {
            Dictionary<string, string> dict = new Dictionary<string, string>();
            try
            {
                // Parses "key=value" pairs separated by commas, e.g. "CN=Foo,O=Bar" gives {CN:
                // Foo, O: Bar}; for a duplicate key the first occurrence wins.
                string[] s = stringData.Split(new char[] { ',' });
                for (int i = 0; i < s.Length; i++)
                {
                    string key = s[i].Split(new char[] { '=' })[0];
                    // Only the text between the first and second '=' is kept, so "a=b=c" stores
                    // "b"; an entry with no '=' throws here, and that error, like a null input, is
                    // rethrown as error 2000 with the original message.
                    string value = s[i].Split(new char[] { '=' })[1];
                    if (!dict.ContainsKey(key))
                    {
                        dict.Add(key, value);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new LocalException(2000, ex.Message);
            }
            return dict;
        }

        /// <summary>
        /// 透过域名获取验印类型
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetCertificationLevel()
        {
            // Any exception, for example from a null field name, is swallowed, and the properties
            // keep whatever values were set before it.
            try
            {
                // Matches by substring in this order, so a name containing both a 2014 name and
                // the development name is classified as 2014, and every other name falls back to
                // the 2012 tool.
                if (Mfieldname.Contains(BrimeTor.Global.GlobalValue.SIGN_FIELD_NAME_2014)
                    || Mfieldname.Contains(BrimeTor.Global.GlobalValue.SIGN_FIELD_NAME_2014_NEW)
                    || Mfieldname.Contains(BrimeTor.Global.GlobalValue.SIGN_FIELD_NAME_2014_ORIGIN))//2014版本章在页尾
                    _SignTool = BrimeTor.Global.GlobalValue.SIGN_METHOD_2014;
                else if (Mfieldname.Contains(BrimeTor.Global.GlobalValue.SIGN_FIELD_NAME_2014_DEV))//2014开发版本章域名
                    _SignTool = BrimeTor.Global.GlobalValue.SIGN_METHOD_2014_DEV;
                else
                {
                    _SignTool = BrimeTor.Global.GlobalValue.SIGN_METHOD_2012;
                }
                // The method and algorithm labels are fixed for all field names; only _SignTool
                // depends on the name.
                _SignMethod = BrimeTor.Global.GlobalValue.SIGN_SES;
                _HashMethod = "SHA256";
                _SignAlgID = BrimeTor.Global.GlobalValue.RAW_SIGN_ALGORITHM_SM2;
                _HashAlgID = BrimeTor.Global.GlobalValue.RAW_HASH_ALGORITHM_SM3;
                _Ocsp = BrimeTor.Global.GlobalValue.RAW_OCSP_SM2_CFCA;
            }
            catch
            {
                //直接忽略,让程序继续运行
            }

    }
}
}
