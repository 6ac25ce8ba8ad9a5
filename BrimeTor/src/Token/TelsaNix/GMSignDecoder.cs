/*
 * Parses DER-encoded electronic signature and seal structures with BouncyCastle, keeps the parsed
 * parts in instance fields and checks the seal's own signature and time windows. Decode_GMSign
 * reads the outer signature and stores its time, certificate and values. It then passes the
 * re-encoded embedded seal to Decode_GMSeal, which reads the seal's header, properties, picture
 * and maker certificate and calls VerifyGMSeal on the bytes GetOrgByte rebuilds. VerifyGMSeal
 * compares against the signTime field, so Decode_GMSign has to run first for that check to use a
 * real time. The getters return whatever the latest decode left in the fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography.X509Certificates;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Asn1.Pkcs;
using BrimeTor.Util.Cryptography;
using BrimeTor.Util;
using System.Security.Cryptography;
using System.IO;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using BrimeTor.UI.Dialog;
using System.Runtime.CompilerServices;
using System.Drawing;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;


namespace BrimeTor.Token.TelsaNix
{
    /// <summary>
    /// An instance holds the state of its latest decode, and each call overwrites the fields it
    /// reaches. signTime is the exception: it keeps its earlier value when a new signature carries
    /// a time of an unexpected type.
    /// </summary>
    public class GMSignDecoder
    {
        private X509Certificate2 signCertificate;
        private X509Certificate2 makeSealCertificate;
        /// <summary>
        /// Bytes of the outer structure's second element, the signature over the whole toSign
        /// sequence.
        /// </summary>
        private byte[] signValue;
        private string signAlgOID;
        /// <summary>
        /// Stays DateTime.MinValue until Decode_GMSign sets it, and VerifyGMSeal reads it directly.
        /// </summary>
        private DateTime signTime;
        /// <summary>
        /// These three come from ToDateTime. The verification and the stamp instead use times
        /// parsed from the UTCTime text, so the two can differ.
        /// </summary>
        private DateTime makeSealTime;
        private DateTime sealStartTime;
        private DateTime sealEndTime;
        private byte[] hashData;
        /// <summary>
        /// Holds the seal info's second element, an IA5 string, not the ID string inside the
        /// header.
        /// </summary>
        private string sealId;
        private string sealName;
        /// <summary>
        /// toSignData is the DER of the whole toSign sequence. toSignSeq is the DER of only its
        /// seal element, which is what Decode_GMSeal receives.
        /// </summary>
        private byte[] toSignData;
        private byte[] toSignSeq;
        private int sealWidth;
        private int sealHeight;
        /// <summary>
        /// BouncyCastle form of the signer certificate; signCertificate is built from its DER
        /// encoding.
        /// </summary>
        private Org.BouncyCastle.X509.X509Certificate signingCertificate;
        /// <summary>
        /// Static, so it is shared by every instance. It holds the TimeSpan text of the latest
        /// successful Decode_GMSeal and stays empty until one succeeds.
        /// </summary>
        public static string VerifyGMSealTime = "";

        /// <summary>
        /// Returns true only when the outer structure parses and the embedded seal decodes. The
        /// seal's verification code does not affect the result, because the stamp that carries it
        /// is only checked for null here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool Decode_GMSign(byte[] data)
        {
            bool r = false;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("解码前的签名结构信息:\r\n");
                sb.Append("\r\n");
                // ReadObject takes only the first ASN.1 object from the stream; any bytes after it
                // are not read.
                Asn1InputStream sign_asn1InputStream = new Asn1InputStream(new MemoryStream(data));

                // The `as` casts give null on a type mismatch, so the next indexer call throws a
                // NullReferenceException, and the catch below turns it into false.
                Asn1Sequence sign_asn1Sequence = sign_asn1InputStream.ReadObject() as Asn1Sequence;
                Asn1Sequence toSign = sign_asn1Sequence[0] as Asn1Sequence;
                toSignData = toSign.GetEncoded();
                DerInteger toSignVData = toSign[0] as DerInteger;
                sb.Append("toSign结构版本号：");
                sb.Append(toSignVData);
                sb.Append("\r\n");
                Asn1Sequence authAttr = toSign[1] as Asn1Sequence;
                // Re-encoding this element gives the exact bytes handed to Decode_GMSeal and
                // exposed by no getter other than the field itself.
                toSignSeq = authAttr.GetEncoded();
                string toSignString = Convert.ToBase64String(toSignSeq);
                sb.Append("toSignSeq 编码后的数据：");
                sb.Append(toSignString);
                sb.Append("\r\n");
                // The signing time may arrive as a bit string holding text or as a UTCTime. With
                // any other type, this.signTime keeps its previous value, which is MinValue on a
                // fresh instance.
                if (toSign[2] is DerBitString)
                {
                    DerBitString signTimeBit = toSign[2] as DerBitString;
                    string signTime2 = System.Text.Encoding.UTF8.GetString(signTimeBit.GetBytes());
                    this.signTime = StringUtil.StringToDateTime(signTime2);
                    sb.Append("数据签名时间为：");
                    sb.Append(this.signTime.ToString());
                    sb.Append("\r\n");
                }
                else
                {
                    // This local shadows the field, which is why the assignments below write
                    // through this.
                    Asn1UtcTime signTime = toSign[2] as Asn1UtcTime;
                    if (signTime != null)
                    {
                        string signTimeStr = signTime.ToString();
                        this.signTime = StringUtil.StringToDateTime(signTimeStr);
                        sb.Append("数据签名时间为：");
                        sb.Append(this.signTime.ToString());
                        sb.Append("\r\n");
                    }
                }
                DerBitString hashDataBit = toSign[3] as DerBitString;
                this.hashData = hashDataBit.GetBytes();
                string hashDataBase64 = Convert.ToBase64String(this.hashData);

                sb.Append("数据签名值为：");
                sb.Append(hashDataBase64);
                sb.Append("\r\n");

                // The certificate type string is only logged; nothing below branches on it.
                DerIA5String signCertType = toSign[4] as DerIA5String;
                string signCertTypeStr = signCertType.GetString();
                sb.Append("原印章结构中的类型为：");
                sb.Append(signCertTypeStr);
                sb.Append("\r\n");
                Asn1OctetString sign_cert = toSign[5] as Asn1OctetString;

                byte[] bSignCert = sign_cert.GetOctets();
                // ParseCertificate returns null for a malformed certificate, so GetEncoded on the
                // next line throws and the whole decode returns false.
                this.signingCertificate = ParseCertificate(bSignCert);
                this.signCertificate = new X509Certificate2(this.signingCertificate.GetEncoded());
                string b64 = Convert.ToBase64String(this.signCertificate.RawData);

                sb.Append("数据签名证书为：");
                sb.Append(b64);
                sb.Append("\r\n");

                //5、signAlgorithm
                DerObjectIdentifier signAlgOID = toSign[6] as DerObjectIdentifier;
                this.signAlgOID = signAlgOID.Id;
                sb.Append("数据签名证书算法为：");
                sb.Append(this.signAlgOID);
                sb.Append("\r\n");
                // The signature value sits outside toSign, as the second element of the outer
                // sequence.
                DerBitString signValue = sign_asn1Sequence[1] as DerBitString;
                this.signValue = signValue.GetBytes();
                string b64SignValue = Convert.ToBase64String(this.signValue);

                sb.Append("数据签名值为：");
                sb.Append(b64SignValue);
                sb.Append("\r\n");

                sb.Append("\r\n");
                sb.Append("\r\n");
                sb.Append("\r\n");

                string infoStr = sb.ToString();
                string logPath;
                // In debug mode the log goes to a file named after the signing time to the second.
                // Any existing file of that name is deleted first, so a repeat decode of the same
                // signature starts a fresh log.
                if (AppPreferences.Instance.VerifyMode == "debug")
                {
                    string logFile = this.signTime.ToString("yyyyMMddHHmmss") + ".debug";
                    logPath = AppPreferences.CommonApplicationDir + "\\" + logFile;
                    if (File.Exists(logPath))
                        File.Delete(logPath);
                    SystemLogger.SetLogFilePath(logPath);
                }
                // The text is logged in every mode; only the target file changes.
                SystemLogger.Debug(infoStr);

                // Decode_GMSeal catches its own errors and returns null, so a seal failure shows
                // up only through this null check.
                OBVAVANStamp sesSeal = Decode_GMSeal(this.toSignSeq, "gm");
                if (sesSeal == null)
                {
                    // This throw lands in the catch below, which logs it and returns false.
                    throw new LocalException(-111, "解码印章失败");
                }
                r = true;

            }
            catch (Exception e)
            {
                SystemLogger.Log("原子印章解码异常: ", e);
                r = false;
            }
            finally
            {
                // Runs on success and on failure and whether or not the debug file was set, so
                // later logging always returns to the default file.
                SystemLogger.SetDefalutLogFile();
            }
            return r;
        }



        /// <summary>
        /// Element 0 of the seal is the seal info (header, ID string, properties, picture), and
        /// element 1 is the maker signature (certificate, algorithm OID, signature bits). Explicit
        /// casts throw on any shape mismatch, and the catch turns that into null. A stamp is
        /// returned even when verification fails; the failure code goes into CheckSeSeal.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OBVAVANStamp Decode_GMSeal(byte[] sealData, string stampType)
        {
            try
            {
                // The start of the timing written to VerifyGMSealTime.
                DateTime t1 = DateTime.Now;
                StringBuilder sb = new StringBuilder();
                sb.Append("SES印章数据：\r\n");
                sb.Append("\r\n");
                Asn1InputStream asn1InputStream = new Org.BouncyCastle.Asn1.Asn1InputStream(new MemoryStream(sealData));
                Asn1Sequence sealInfoSequence = asn1InputStream.ReadObject() as Asn1Sequence;
                //1、SES 印章信息  
                Asn1Sequence sealInfo = (Asn1Sequence)sealInfoSequence[0];
                Asn1Sequence header = (Asn1Sequence)sealInfo[0];

                DerIA5String itemString = (DerIA5String)header[0];
                string tmpString = itemString.GetString();
                sb.Append("印章头解析后的数据：");
                sb.Append(tmpString);
                sb.Append("\r\n");

                DerInteger itemInteger = (DerInteger)header[1];
                int value1 = itemInteger.Value.IntValue;
                sb.Append("印章头版本号：");
                sb.Append(value1);
                sb.Append("\r\n");

                itemString = (DerIA5String)header[2];
                tmpString = itemString.GetString();
                sb.Append("印章ID：");
                sb.Append(tmpString);
                sb.Append("\r\n");

                // tmpString is last assigned here, so the stamp's ID argument is this string, not
                // the header ID read above.
                itemString = (DerIA5String)sealInfo[1];
                tmpString = itemString.GetString();
                sb.Append("印章属性列表：");
                sb.Append(tmpString);
                sb.Append("\r\n");
                sealId = tmpString;

                Asn1Sequence esPropery = (Asn1Sequence)sealInfo[2]; // 印章属性结构
                DerInteger propInteger = (DerInteger)esPropery[0];
                int value = propInteger.Value.IntValue;
                sb.Append("印章属性结构版本号：");
                sb.Append(value.ToString());
                sb.Append("\r\n");

                DerUtf8String propString = (DerUtf8String)esPropery[1];
                String sealName = propString.GetString();
                this.sealName = sealName;
                sb.Append("印章名称：");
                sb.Append(sealName);
                sb.Append("\r\n");

                Asn1Sequence certInfo = (Asn1Sequence)esPropery[2];

                byte[] sealCertByte = null;
                // The seal certificate is either wrapped in an octet string or embedded directly
                // as a sequence. In the second case the element's own encoding is parsed.
                if (certInfo[0] is Asn1OctetString)
                {
                    Asn1OctetString binaryInfo = (Asn1OctetString)certInfo[0];
                    sealCertByte = binaryInfo.GetOctets();
                }
                else
                {
                    sealCertByte = certInfo[0].GetEncoded();

                }

                Org.BouncyCastle.X509.X509Certificate CertEnc = ParseCertificate(sealCertByte);
                // This certificate is used only to derive SealCertId on the stamp.
                X509Certificate2 sealCertificate = new X509Certificate2(CertEnc.GetEncoded());
                string b64 = Convert.ToBase64String(sealCertificate.RawData);

                sb.Append("印章证书：");
                sb.Append(b64);
                sb.Append("\r\n");

                Asn1UtcTime makeSealTime = (Asn1UtcTime)esPropery[3];
                this.makeSealTime = makeSealTime.ToDateTime();

                sb.Append("印章制作时间：");
                sb.Append(makeSealTime.ToString());
                sb.Append("\r\n");

                Asn1UtcTime sealStartTime = (Asn1UtcTime)esPropery[4];
                this.sealStartTime = sealStartTime.ToDateTime();

                sb.Append("印章开始时间：");
                sb.Append(sealStartTime.ToString());
                sb.Append("\r\n");

                Asn1UtcTime sealEndTime = (Asn1UtcTime)esPropery[5];
                this.sealEndTime = sealEndTime.ToDateTime();

                sb.Append("印章结束时间：");
                sb.Append(sealEndTime.ToString());
                sb.Append("\r\n");

                // These string-parsed times, not the fields, feed both VerifyGMSeal and the stamp.
                DateTime m_sealStartTime = StringUtil.StringToDateTime(sealStartTime.ToString());
                DateTime m_sealEndTime = StringUtil.StringToDateTime(sealEndTime.ToString());

                Asn1Sequence picInfo = (Asn1Sequence)sealInfo[3];
                DerIA5String imageExt = (DerIA5String)picInfo[0];
                // The type is stored lowercased, so a seal declaring "PNG" produces a stamp with
                // "png".
                string imageType = imageExt.GetString().ToLower(); // 图片格式
                sb.Append("印章图片格式：");
                sb.Append(imageType);
                sb.Append("\r\n");

                Asn1OctetString imageOctets = (Asn1OctetString)picInfo[1];
                byte[] imageBytes = imageOctets.GetOctets();
                sb.Append("印章图片数据：");
                sb.Append(Convert.ToBase64String(imageBytes));
                sb.Append("\r\n");
                // A picture that cannot be decoded throws here, and the method returns null.
                Image imageLoc = ImageUtil.byteArrayToImage(imageBytes);

                DerInteger picxinfo = (DerInteger)picInfo[2];
                DerInteger picyinfo = (DerInteger)picInfo[3];
                // Width and height are taken from the ASN.1 integers, not measured from the
                // decoded image.
                this.sealWidth = picxinfo.Value.IntValue; // 印章图片宽度
                this.sealHeight = picyinfo.Value.IntValue;
                sb.Append("印章图片的宽度：");
                sb.Append(this.sealWidth);
                sb.Append("\r\n");
                sb.Append("印章图片的高度：");
                sb.Append(this.sealHeight);
                sb.Append("\r\n");
                //------------------------------------------------------------
                // eseal info  Signature
                //------------------------------------------------------------
                Asn1Sequence signatureSeq = (Asn1Sequence)sealInfoSequence[1];
                DerOctetString topCertString = (DerOctetString)signatureSeq[0];

                // certEnc, not the seal certificate above, is the certificate whose key and
                // validity VerifyGMSeal checks.
                Org.BouncyCastle.X509.X509Certificate certEnc = ParseCertificate(topCertString.GetOctets());
                this.makeSealCertificate = new X509Certificate2(certEnc.GetEncoded());
                string b64Make = Convert.ToBase64String(this.makeSealCertificate.RawData);
                sb.Append("签章证书： ");
                sb.Append(b64Make);
                sb.Append("\r\n");

                DerObjectIdentifier certSignAlg = (DerObjectIdentifier)signatureSeq[1];
                sb.Append("数据签名证书算法为：");
                sb.Append(certSignAlg.Id);
                sb.Append("\r\n");

                DerBitString certSignature = (DerBitString)signatureSeq[2];
                // The signature goes to Base64 here and VerifyGMSeal decodes it back, so the bytes
                // are unchanged.
                string strCertSignValue = Convert.ToBase64String(certSignature.GetBytes());
                sb.Append("数据签名值为：");
                sb.Append(strCertSignValue);
                sb.Append("\r\n");

                string strInfo = sb.ToString();
                SystemLogger.Debug(strInfo);

                //-------------------------------
                // 查找签名源数据；
                //-------------------------------
                byte[] OrgByte = GetOrgByte(sealInfo, topCertString, certSignAlg);
                // debug is true, so the verification notes go to SystemLogger.Debug.
                int r = VerifyGMSeal(OrgByte, certEnc, strCertSignValue, m_sealStartTime, m_sealEndTime, true);

                string checkeSealType = "gm_yz_encode";
                // A SealFormat of "0" selects gm_encode; any other value keeps gm_yz_encode.
                if (AppPreferences.Instance.SealFormat == "0")
                {
                    checkeSealType = "gm_encode";
                }
                OBVAVANStamp eSeal = new OBVAVANStamp(tmpString, m_sealStartTime, m_sealEndTime, imageLoc, imageBytes, sealWidth, sealHeight, sealName, imageType, checkeSealType, sealData);
                eSeal.Source = stampType;
                eSeal.VersionType = "GMSign";
                eSeal.CheckSeSeal = r;
                eSeal.SealCertId = CertificateUtil.GetCertUserID(sealCertificate);

                DateTime t2 = DateTime.Now;
                // Written only on the success path, so a failed decode leaves the previous timing
                // in place.
                VerifyGMSealTime = (t2 - t1).ToString();
                return eSeal;

            }
            catch (Exception e)
            {
                SystemLogger.Log("印章解码异常:", e);
                return null;
            }

        }

        /// <summary>
        /// Runs seven checks in a fixed order and returns 0 when all of them pass. Each failure
        /// overwrites i, so the result is the code of the last failed check. For example, an
        /// expired certificate (-1) together with a bad signing time (-8) returns -8, while the
        /// expired certificate alone returns -1. Any exception returns -111.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int VerifyGMSeal(byte[] sealData, Org.BouncyCastle.X509.X509Certificate topCert, string b64SignValue, DateTime startTime, DateTime endTime, bool debug)
        {
            try
            {
                int i = 0;
                HashUtil hu = new HashUtil("SHA1");
                MemoryStream ms = new MemoryStream(sealData);
                // 新增base64处理签名值
                byte[] signValue = Convert.FromBase64String(b64SignValue);
                DateTime now = DateTime.Now;
                StringBuilder infoBuilder = new StringBuilder();
                bool ret = topCert.IsValidNow;
                X509Certificate2 topCert2 = new X509Certificate2(topCert.GetEncoded());
                // The CRL update runs before the validity and chain checks below, and it runs even
                // when the certificate is already out of date.
                Util.CertCrlUtil.UpdateCrl(topCert2);
                if (!ret)
                {
                    infoBuilder.Append("签章证书在有效期外；\r\n");
                    infoBuilder.Append("<-------------------->\r\n");
                    i = -1;
                }
                // signValue here is the local decoded from the Base64 parameter, not the field of
                // the same name.
                ret = iTextSharp.text.pdf.SM2.SM2CertUtil.VerifySm2(topCert, sealData, signValue);
                if (!ret)
                {
                    infoBuilder.Append("印章签名校验失败\r\n");
                    infoBuilder.Append("<-------------------->\r\n");
                    i = -2;
                }
                // The comparisons are strict, so a current time exactly equal to either bound
                // fails.
                ret = now < endTime && now > startTime;
                if (!ret)
                {
                    infoBuilder.Append("印章时间验证失败；\r\n");
                    infoBuilder.Append("\r\n");
                    i = -3;
                }

                ret = CertCrlUtil.IsValidCert(topCert2);
                if (!ret)
                {
                    infoBuilder.Append("验证印章证书有效性失败；\r\n");
                    infoBuilder.Append("\r\n");
                    i = -5;
                }

                ret = CertCrlUtil.VerifyCertChain(topCert2);
                if (!ret)
                {
                    infoBuilder.Append("验证印章证书链失败；\r\n");
                    infoBuilder.Append("\r\n");
                    i = -6;
                }

                ret = CertificateUtil.IsSignKey(topCert2);
                if (!ret)
                {
                    infoBuilder.Append("验证印章证书密钥用途失败；\r\n");
                    infoBuilder.Append("\r\n");
                    i = -7;
                }

                // This check compares the field, not a parameter. If no signature decode has set
                // it, it is DateTime.MinValue, which is never greater than startTime, so the check
                // fails.
                ret = ((this.signTime < endTime) && (this.signTime > startTime));
                if (!ret)
                {
                    infoBuilder.Append("签章签名时间验证失败；\r\n");
                    i = -8;
                }

                // The notes are logged even when every check passes, in which case the logged
                // string is empty.
                if (debug)
                    SystemLogger.Debug(infoBuilder.ToString());
                else
                    SystemLogger.Log(infoBuilder.ToString());
                return i;
            }
            catch (Exception e)
            {
                SystemLogger.Log("validate seal excpetion ", e);
                return -111;
            }
        }


        /// <summary>
        /// Rebuilds the signed content as a DER SEQUENCE of seal info, certificate octet string and
        /// algorithm OID, in that order. Reordering the elements changes the bytes, and
        /// VerifyGMSeal would then reject the signature.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Byte[] GetOrgByte(Asn1Sequence sealInfoSeq, DerOctetString TopCertString, DerObjectIdentifier DerAlgID)
        {
            DerSequence sequence = new DerSequence(new Asn1Encodable[]{
                        sealInfoSeq, TopCertString, DerAlgID});
            Byte[] sealIndoToCert = sequence.GetEncoded();
            return sealIndoToCert;
        }

        /// <summary>
        /// Joins the three encodings back to back without the outer SEQUENCE header. For encodings
        /// of 300, 520 and 10 bytes, the array is 830 bytes long with pieces starting at 0, 300 and
        /// 820.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Byte[] GetOrgByte_V1(Asn1Sequence sealInfoSeq, DerOctetString TopCertString, DerObjectIdentifier DerAlgID)
        {
            int sealInfoSeqByteLen = sealInfoSeq.GetEncoded().Length;
            int TopCertStringByteLen = TopCertString.GetEncoded().Length;
            int DerAlgIDByteLen = DerAlgID.GetEncoded().Length;
            int SealToCerByteLen = sealInfoSeqByteLen + TopCertStringByteLen + DerAlgIDByteLen;
            Byte[] sealIndoToCert = new Byte[SealToCerByteLen];
            Array.Copy(sealInfoSeq.GetEncoded(), 0, sealIndoToCert, 0, sealInfoSeqByteLen);
            Array.Copy(TopCertString.GetEncoded(), 0, sealIndoToCert, sealInfoSeqByteLen, TopCertStringByteLen);
            Array.Copy(DerAlgID.GetEncoded(), 0, sealIndoToCert, sealInfoSeqByteLen + TopCertStringByteLen, DerAlgIDByteLen);

            return sealIndoToCert;
        }


        /// <summary>
        /// Reads only elements 0, 1 and 2 of the certificate sequence (the body, the algorithm and
        /// the signature bits) and rebuilds the certificate from them. Any further elements are not
        /// used.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Org.BouncyCastle.X509.X509Certificate ParseCertificate(byte[] octetsByte)
        {
            try
            {
                // The certificate is rebuilt from its three parts. Any parse or cast failure
                // returns null instead of throwing, so callers that call GetEncoded on the result
                // raise a NullReferenceException for a bad certificate.
                Asn1Sequence asn1 = Asn1Sequence.GetInstance(octetsByte);
                Asn1Sequence seq = (Asn1Sequence)asn1[0];
                TbsCertificateStructure tbsCert = TbsCertificateStructure.GetInstance(seq);

                Asn1Sequence aidSeq = (Asn1Sequence)asn1[1];
                AlgorithmIdentifier sigAlgId = AlgorithmIdentifier.GetInstance(aidSeq);

                DerBitString sig = (DerBitString)asn1[2];

                X509CertificateStructure s = new X509CertificateStructure(tbsCert, sigAlgId, sig);

                Org.BouncyCastle.X509.X509Certificate sc = new Org.BouncyCastle.X509.X509Certificate(s);
                return sc;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Walks seal info, then its property sequence (element 2), then that sequence's element 2,
        /// and turns each entry there into a certificate. No exception is caught here: an empty
        /// list fails at the first indexer call, and a single malformed entry makes
        /// ParseCertificate return null, so GetEncoded throws and the whole call fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<X509Certificate2> GetCertListFromSealData(byte[] sealData)
        {
            Asn1InputStream sealis = new Org.BouncyCastle.Asn1.Asn1InputStream(new MemoryStream(sealData));
            Asn1Sequence sealInfos = sealis.ReadObject() as Asn1Sequence;
            Asn1Sequence sealSequence = (Asn1Sequence)sealInfos[0];
            Asn1Sequence sealSignature = (Asn1Sequence)sealSequence[2];
            Asn1Sequence certLists = (Asn1Sequence)sealSignature[2];
            List<X509Certificate2> cerList = new List<X509Certificate2>();
            // The type of the first entry decides the branch for every entry, so a list mixing
            // octet strings with plain sequences throws an InvalidCastException in the first loop.
            if (certLists[0] is Asn1OctetString)
            {
                for (int i = 0; i < certLists.Count; i++)
                {
                    Asn1OctetString signCert = (Asn1OctetString)certLists[i];
                    Org.BouncyCastle.X509.X509Certificate vCert = ParseCertificate(signCert.GetOctets());
                    X509Certificate2 newCert = new X509Certificate2(vCert.GetEncoded());
                    cerList.Add(newCert);
                }
            }
            else
            {
                for (int i = 0; i < certLists.Count; i++)
                {
                    byte[] byteCert = certLists[i].GetEncoded();
                    Org.BouncyCastle.X509.X509Certificate vCert = ParseCertificate(byteCert);
                    X509Certificate2 newCert = new X509Certificate2(vCert.GetEncoded());
                    cerList.Add(newCert);
                }
            }
            return cerList;

        }


        /// <summary>
        /// Only a toSign version of 4 is rejected; any other version that parses returns true.
        /// Input that cannot be read as this shape returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsGMSign(byte[] signData)
        {
            try
            {
                Asn1InputStream signis = new Org.BouncyCastle.Asn1.Asn1InputStream(new MemoryStream(signData));
                Asn1Sequence signInfos = signis.ReadObject() as Asn1Sequence;
                Asn1Sequence toSign = (Asn1Sequence)signInfos[0];
                DerInteger toSignVData = (DerInteger)toSign[0];
                int toSignVersion = toSignVData.Value.IntValue;
                if (toSignVersion == 4)
                {
                    return false;
                }
                return true;
            }
            catch (Exception e)
            {
                SystemLogger.Log("IS  GM  SIGN EXCPETION", e);
                return false;
            }
        }

        /// <summary>
        /// Accepts only seal header versions 1 and 2; every other version, or unreadable input,
        /// returns false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsGMSeal(byte[] sealData)
        {
            try
            {
                Asn1InputStream asn1InputStream = new Org.BouncyCastle.Asn1.Asn1InputStream(new MemoryStream(sealData));

                Asn1Sequence sealInfoSequence = asn1InputStream.ReadObject() as Asn1Sequence;
                //1、SES 印章信息  
                Asn1Sequence sealInfo = (Asn1Sequence)sealInfoSequence[0];
                Asn1Sequence header = (Asn1Sequence)sealInfo[0];
                DerInteger itemInteger = (DerInteger)header[1];
                int value1 = itemInteger.Value.IntValue;
                if (value1 == 1 || value1 == 2)
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                SystemLogger.Log("IS   GM  SEAL EXCPETION", e);
                return false;
            }
        }

        /// <summary>
        /// Like the getters below, it returns the value left by the latest decode. Before
        /// Decode_GMSign runs, the certificates and arrays are null and the times are
        /// DateTime.MinValue.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public X509Certificate2 GetSignCert()
        {
            return this.signCertificate;
        }

        /// <summary>
        /// Set only by Decode_GMSeal, so it is also filled when that method is called directly
        /// without a signature decode.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public X509Certificate2 GetMakeSealCert()
        {
            return this.makeSealCertificate;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] GetSignValue()
        {
            return this.signValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSignAlgOID()
        {
            return this.signAlgOID;
        }

        /// <summary>
        /// The bytes of toSign element 3, kept exactly as they were decoded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] GetHashData()
        {
            return this.hashData;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime GetSignTime()
        {
            return this.signTime;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] GetToSignData()
        {
            return this.toSignData;
        }

        /// <summary>
        /// The seal info's second string, the same value used as the stamp's ID.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSealID()
        {
            return this.sealId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetSealName()
        {
            return this.sealName;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetSealWidth()
        {
            return this.sealWidth;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetSealHeight()
        {
            return this.sealHeight;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime GetMakeSealTime()
        {
            return this.makeSealTime;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime GetSealStartTime()
        {
            return this.sealStartTime;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DateTime GetSealEndTime()
        {
            return this.sealEndTime;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Org.BouncyCastle.X509.X509Certificate GetSigningCertificate()
        {
            return this.signingCertificate;
        }
    }
}
