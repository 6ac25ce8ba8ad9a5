/*
 * Holds one signature's verification result from a PDF, for callers to read through properties. A
 * verifier run fills it in two steps. First, a constructor takes the revision, field name, signing
 * time, signer name, tamper flag, trust flag, reason, location, timestamp token and certificates.
 * Then SetSignInfo copies algorithm names and IDs, OCSP status, the hash check, the seal format
 * and the seal details from an IVerifier. Certificates are kept as X509Certificate2 and wrapped on
 * demand in CertificateVo, which flattens their common properties. CertChainDO lists a chain as
 * root, then CA, then the certificate itself.
 */
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace BrimeTor.Verifier
{
    /// <summary>
    /// 验章对象，调用端可通过对此对象的属性访问获取验章结果中想要的属性，文件中有怎样的印章，调用端便会解析出相应对象，缩减了端调用的开发复杂度
    /// </summary>
    public class VerifySignObject
    {
        int estampRevision;
        string estampFieldName;
        /// <summary>
        /// Seal details are public fields filled only by SetSignInfo, and only when the verifier
        /// carries seal information; otherwise they stay null.
        /// </summary>
        public string SealID;
        public string SealName;
        public string MakeSealDate;
        public string SealExpireDate;
        /// <summary>
        /// 签章时间
        /// </summary>
        DateTime estampSignDate;
        /// <summary>
        /// 签章人
        /// </summary>
        string estampSignCertificateName;
        /// <summary>
        /// 验章异常信息
        /// </summary>
        string estampNeedReverify;
        /// <summary>
        /// 验章结果，若未经篡改，值为true，若篡改，值为false
        /// </summary>
        bool estampIsValid;
        /// <summary>
        /// 验证印章的完整性，声明在后续对象被安全地保证未经篡改，返回true，则印章保护的对象未经篡改，否则返回false。
        /// </summary>
        bool estampVerifyHash;

        /// <summary>
        /// Trust result exactly as passed to the constructor; kept apart from the tamper result
        /// held in estampIsValid.
        /// </summary>
        bool estampIsTrust;
        /// <summary>
        /// 验章原因，当verify返回false，通过此属性获取异常信息
        /// </summary>
        string estampReason;
        /// <summary>
        /// 签章地点
        /// </summary>
        string estampLocation;
        /// <summary>
        /// 签章时间戳
        /// </summary>
        Org.BouncyCastle.Tsp.TimeStampToken estampTimeStamp;
        /// <summary>
        /// 摘要算法
        /// </summary>
        string estampHashAlg;
        /// <summary>
        /// 摘要算法标识
        /// </summary>
        string estampHashAlgID;
        /// <summary>
        /// 签名算法
        /// </summary>
        string estampSignAlg;
        /// <summary>
        /// 签名算法标识
        /// </summary>
        string estampSignAlgID;
        /// <summary>
        /// 是否符合OCSP协议对证书有效性的验证结果,0:失效，1:有效，-1:挂起
        /// </summary>
        string estampOcsp;

        /// <summary>
        /// Set by SetSignInfo from the verifier, or taken over by the copy constructor; null until
        /// one of these runs.
        /// </summary>
        string estampSignTool;

        /// <summary>
        /// Signer certificate as passed to the constructor; when it is null, CertInfo also returns
        /// null.
        /// </summary>
        X509Certificate2 estampSignCert;
        /// <summary>
        /// Only the constructor that takes a timestamp certificate sets this; otherwise
        /// GetTimeStampCert and TspCertInfo return null.
        /// </summary>
        X509Certificate2 estampTimeStampCert;

        /// <summary>
        /// User name of the timestamp certificate from CertificateUtil.GetCertUser; empty when that
        /// certificate is null, and null when the shorter constructor is used.
        /// </summary>
        string estampTspCertName;

        /// <summary>
        /// Comes from the verifier through SetSignInfo and can be overwritten later through the
        /// SealFormat setter.
        /// </summary>
        string estampSealFormat;

        public VerifySignObject(int revision, string fieldname, DateTime signdate, string signcertificatename, bool istamper, bool isTrust, string reason, string location, Org.BouncyCastle.Tsp.TimeStampToken timeStampToken,X509Certificate2 signCert)
        {
            estampRevision = revision;
            estampFieldName = fieldname;
            estampSignDate = signdate;
            estampSignCertificateName = signcertificatename;
            // The raw reason is kept here as given, null included, for IsTamper; the next line
            // stores a copy with null turned into an empty string, for Reason.
            estampNeedReverify = reason;
            estampReason = string.IsNullOrEmpty(reason) ? "" : reason;
            estampLocation = string.IsNullOrEmpty(location) ? "" : location;
            // The stored flag is the inverse of the tamper flag: istamper true gives IsValid
            // false.
            estampIsValid = !istamper;
            estampIsTrust = isTrust;
            estampTimeStamp = timeStampToken;
            estampSignCert = signCert;
        }
        /// <summary>
        /// Same assignments as the constructor above, plus the timestamp certificate and its user
        /// name.
        /// </summary>
        public VerifySignObject(int revision, string fieldname, DateTime signdate, string signcertificatename, bool istamper, bool isTrust, string reason, string location, Org.BouncyCastle.Tsp.TimeStampToken timeStampToken, X509Certificate2 timeStampCert,X509Certificate2 signCert)
        {
            estampRevision = revision;
            estampFieldName = fieldname;
            estampSignDate = signdate;
            estampSignCertificateName = signcertificatename;
            estampNeedReverify = reason;
            estampReason = string.IsNullOrEmpty(reason) ? "" : reason;
            estampLocation = string.IsNullOrEmpty(location) ? "" : location;
            estampIsValid = !istamper;
            estampIsTrust = isTrust;
            estampTimeStamp = timeStampToken;
            estampSignCert = signCert;

            estampTimeStampCert = timeStampCert;
            estampTspCertName = timeStampCert == null ? "" : CertificateUtil.GetCertUser(timeStampCert);
        }
        /// <summary>
        /// Builds a copy of another result, reading some values through its properties and others
        /// straight from its fields.
        /// </summary>
        public VerifySignObject(VerifySignObject obj)
        {
            estampRevision = obj.estampRevision;
            estampFieldName = obj.FieldName;
            estampSignDate = obj.SignDate;
            estampSignCertificateName = obj.SignCertificateName;
            estampReason = obj.estampReason;
            estampNeedReverify = obj.estampNeedReverify;
            estampLocation = obj.estampLocation;
            estampIsValid = obj.IsValid;
            estampIsTrust = obj.estampIsTrust;
            estampTimeStamp = obj.TimeStamp;
            estampSignCert = obj.estampSignCert;
            estampHashAlg = obj.estampHashAlg;
            estampSignAlg = obj.estampSignAlg;
            estampSignTool = obj.estampSignTool;
        }

        /// <summary>
        /// Fills the algorithm, OCSP, hash, format and seal fields from the verifier's properties
        /// as they are at the time of the call; calling it again overwrites them.
        /// </summary>
        public void SetSignInfo(IVerifier verifier)
        {
            estampHashAlg = verifier.HashMethod;
            estampSignAlg = verifier.SignMethod;
            estampSignTool = verifier.SignTool;
            estampHashAlgID = verifier.HashAlgID;
            estampSignAlgID = verifier.SignAlgID;
            estampOcsp = verifier.Ocsp;
            estampVerifyHash = verifier.VerifyHash;
            estampSealFormat = verifier.SealFormat;
            // Without seal information the four seal fields keep whatever values they already had.
            if (verifier.SealInfo != null)
            {
                SealID = verifier.SealInfo.SealID;
                SealName = verifier.SealInfo.SealName;
                MakeSealDate = verifier.SealInfo.MakeSealDate;
                SealExpireDate = verifier.SealInfo.SealExpireDate;
            }
        }

        /// <summary>
        /// 印章在pdf文件中的顺序序列号，根据此属性的排序，可以输出文件中包含的印章序列
        /// </summary>
        public int Revision
        {
            get { return estampRevision; }

            set { estampRevision = value; }
        }
        /// <summary>
        /// 印章在页面对应的场域名，通过此属性可定位是第几个印章域
        /// </summary>
        public string FieldName
        {
            get { return estampFieldName; }

            set { estampFieldName = value; }
        }
        /// <summary>
        /// 签章时间
        /// </summary>
        public DateTime SignDate
        {
            get { return estampSignDate; }

            set { estampSignDate = value; }
        }
        /// <summary>
        /// 印章操作员名称
        /// </summary>
        public string SignCertificateName
        {
            get { return estampSignCertificateName; }

        }//签章人
        /// <summary>
        /// 验章异常信息
        /// </summary>
        public string IsTamper
        {
            // Returns the reason string exactly as given to the constructor, which may be null,
            // rather than a boolean.
            get { return estampNeedReverify; }

        }//验章异常信息
        /// <summary>
        /// 验章结果，指示印章是否未经篡改且签名有效
        /// </summary>
        public bool IsValid
        {
            get { return estampIsValid; }
            set { estampIsValid = value; }
        }//验章结果
        /// <summary>
        /// 验章识别码验证结果
        /// 
        /// 验证印章的完整性，声明在后续对象被安全地保证未经篡改，返回true，则印章保护的对象未经篡改，否则返回false。
        /// </summary>
        public bool VerifyHash
        {
            get { return estampVerifyHash; }
            set { estampVerifyHash = value; }
        }
        public bool IsTrust
        {
            get { return estampIsTrust; }
            set { estampIsTrust = value; }
        }
        /// <summary>
        /// 验章原因描述。若验章结果(IsValid属性)为false，则此处会给出原因説明
        /// </summary>
        public string Reason
        {
            // Never null after the constructors above, because a null or empty reason is stored as
            // an empty string.
            get { return estampReason; }

        }//验章原因,若结果为验章发现篡改.此处是篡改的详细原因
        /// <summary>
        /// 签章地点
        /// </summary>
        public string Location
        {
            get { return estampLocation; }

        }//印章地点
        /// <summary>
        /// 印章时间戳
        /// </summary>
        public Org.BouncyCastle.Tsp.TimeStampToken TimeStamp
        {
            get { return estampTimeStamp; }

        }//签名时间戳
        /// <summary>
        /// 摘要算法
        /// </summary>
        public string HashAlg
        {
            get { return estampHashAlg; }

        }//摘要算法
        /// <summary>
        /// 摘要算法标识
        /// </summary>
        public string HashAlgId
        {
            get { return estampHashAlgID; }

        }//摘要算法标识
        /// <summary>
        /// 签名算法
        /// </summary>
        public string SignAlg
        {
            get { return estampSignAlg; }

        }//签名算法
        /// <summary>
        /// 签名算法标识
        /// </summary>
        public string SignAlgId
        {
            get { return estampSignAlgID; }

        }//签名算法标识
        /// <summary>
        /// OCSP响应
        /// </summary>
        public string Ocsp
        {
            get { return estampOcsp; }

        }//0:失效，1:有效，-1:挂起
        /// <summary>
        /// 签名工具
        /// </summary>
        public string SignTool
        {
            get { return estampSignTool; }

        }//签名工具

        /// <summary>
        /// 获取签名证书信息
        /// </summary>
        /// <returns></returns>
        public X509Certificate2 GetSignCert()
        {
            return estampSignCert;
        }
        /// <summary>
        /// 获取时间戳的证书信息
        /// </summary>
        /// <returns></returns>
        public X509Certificate2 GetTimeStampCert()
        {
            return estampTimeStampCert;
        }
        /// <summary>
        /// 获取时间戳对应的证书名，相当于时间戳操作员
        /// </summary>
        public string TspCertName
        {
            get { return estampTspCertName; }
        }
        /// <summary>
        /// 印章格式
        /// </summary>
        public string SealFormat
        {
            get { return estampSealFormat; }

            set { estampSealFormat = value; }
        }

        /// <summary>
        /// 获取验章指纹中的签名证书对象
        /// </summary>
        public CertificateVo CertInfo
        {
            // Builds a new CertificateVo on every read, so repeated reads give separate objects;
            // null when no signer certificate was stored.
            get { return estampSignCert == null ? null : new CertificateVo(estampSignCert); }
        }

        /// <summary>
        /// 获取验章指纹中的签名时间证书对象
        /// </summary>
        public CertificateVo TspCertInfo
        {
            // Same on-demand wrapping for the timestamp certificate, null when none was stored.
            get { return estampTimeStampCert == null ? null : new CertificateVo(estampTimeStampCert); }
        }


        /// <summary>
        /// Certificate chain for one certificate as a list of CertificateVo, ordered root first,
        /// then CA, then the certificate itself for the certificate-based constructor, together
        /// with an ID from CertificateUtil.
        /// </summary>
        public class CertChainDO
        {
            public CertChainDO(X509Certificate2 cert)
            {
                // The ID is read from the given certificate through CertificateUtil.GetCertUserID.
                certID = CertificateUtil.GetCertUserID(cert);

                listCertChain = new List<CertificateVo>();
                CertificateVo vo = new CertificateVo(cert);
                List<CertInfo> lstCertInfo = CertificateUtil.GetCertChain(cert);
                // With no chain found, the list holds only the given certificate.
                if (lstCertInfo == null || lstCertInfo.Count == 0)
                {
                    listCertChain.Add(vo);
                    return;
                }
                X509Certificate2 ca = null;
                X509Certificate2 root = null;
                // If several non-root entries come back, the loop keeps only the last one as the
                // CA; the same holds for root entries.
                foreach (var c in lstCertInfo)
                {
                    if (c.IsRoot)
                        root = c.cert;
                    else
                        ca = c.cert;
                }
                // Only the root and CA that the chain holds are wrapped, as in the ID-based
                // constructor below.
                if (root != null)
                {
                    CertificateVo rootVo = new CertificateVo(root);
                    listCertChain.Add(rootVo);
                }
                if (ca != null)
                {
                    CertificateVo caVo = new CertificateVo(ca);
                    listCertChain.Add(caVo);
                }
                // The given certificate is always added last, so a complete chain reads root, CA,
                // signer.
                listCertChain.Add(vo);


            }

            /// <summary>
            /// Builds the chain from a stored ID; unlike the other constructor, this list never
            /// contains a leaf certificate and stays empty when the lookup finds nothing.
            /// </summary>
            public CertChainDO(string _certID)
            {
                certID = _certID;
                listCertChain = new List<CertificateVo>();

                List<CertInfo> lstCertInfo = CertificateUtil.GetCertChainByID(certID);
                if (lstCertInfo == null || lstCertInfo.Count == 0)
                {
                    return;
                }
                X509Certificate2 ca = null;
                X509Certificate2 root = null;
                foreach (var c in lstCertInfo)
                {
                    if (c.IsRoot)
                        root = c.cert;
                    else
                        ca = c.cert;
                }
                if (root != null)
                {
                    CertificateVo rootVo = new CertificateVo(root);
                    listCertChain.Add(rootVo);
                }

                if (ca != null)
                {
                    CertificateVo caVo = new CertificateVo(ca);
                    listCertChain.Add(caVo);
                }


            }
            public string certID;
            public List<CertificateVo> listCertChain;
        }

        /// <summary>
        /// 封装验章时返回的X509Certificate2的常用属性
        /// </summary>
        public class CertificateVo
        {
            /// <summary>
            /// Copies the certificate's common properties into public fields; the user name and the
            /// issuer ID come from CertificateUtil.
            /// </summary>
            public CertificateVo(X509Certificate2 cert)
            {
                SerialNumber = cert.SerialNumber;
                SignatureAlgorithm = cert.SignatureAlgorithm.FriendlyName;
                FriendlyName = cert.FriendlyName;
                IssuerName = cert.Issuer;
                IssuerID = CertificateUtil.GetCertIssuerID(cert);
                CertName = CertificateUtil.GetCertUser(cert);
                SubjectName = cert.Subject;
                Thumbprint = cert.Thumbprint;
                // For RSA, the size is the modulus length in bits, e.g. 2048. An EC key gives one
                // coordinate of its encoded point; other key types use the key's own reported size.
                if (cert.PublicKey.Oid.Value.Equals("1.2.840.113549.1.1.1"))//rsa
                {
                  // The size is read as a float and then formatted, so a 2048-bit modulus gives
                  // "2048位".
                  float len= cert.PublicKey.Key.KeySize;
                    keySize = len+ "位";
                }
                else if (cert.PublicKey.Oid.Value.Equals("1.2.840.10045.2.1"))//ec
                {
                    // Example: an uncompressed P-256 point is 65 bytes, one format byte plus two
                    // 32-byte coordinates, so (65 - 1) * 4 = 256 gives "256位".
                    keySize = (cert.PublicKey.EncodedKeyValue.RawData.Length - 1) * 4 + "位";
                }
                else
                {
                    keySize = cert.PublicKey.Key.KeySize + "位";
                }

                Version = cert.Version;
                NotAfter = cert.NotAfter;
                NotBefore = cert.NotBefore;
                // RawData is the certificate's DER encoding, so a caller can rebuild an
                // X509Certificate2 from it.
                RawData = cert.RawData;
            }
            public string SerialNumber;
            public string SignatureAlgorithm;
            public string FriendlyName;
            public string CertName;
            public string IssuerName;
            public string IssuerID;
            public string SubjectName;
            public string Thumbprint;
            public string keySize;
            public int Version;
            public DateTime NotAfter;
            public DateTime NotBefore;
            public byte[] RawData;

        }


    }
}
