/*
 * Produces RSA signatures for PDF signing through several back ends, and lists the Windows
 * certificates that may be used for them. A CSPSigner wraps one X509Certificate2 and two flags,
 * and Sign sends each request to the CSP, OSS or PKI CA path. Each path builds PdfPKCS7
 * authenticated attributes over the caller's hash and gets a raw signature for those bytes. It
 * then returns that signature, or sets it as the external digest and returns an encoded PKCS#7, in
 * some paths with a timestamp client or CRL data. Static helpers forward to ObvavanCsp for PIN
 * checks, provider lookups, decryption and a DLL check, and they read certificate stores through
 * the GetCertListByGroup filter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Asn1;
using iTextSharp.text.pdf.security;
using Org.BouncyCastle.X509;
using iTextSharp.text.pdf;
using iTextSharp.text;
using Org.BouncyCastle.Cms;
using BrimeTor.UI.Dialog;
using BrimeTor.Util;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using BrimeTor.Signer;

namespace BrimeTor.Signer
{
    /// <summary>
    /// CSP签名接口模块类
    /// </summary>
    public class CSPSigner
    {
        /// <summary>
        /// Certificate that the signing paths sign for: its RawData gives the one-element chain in
        /// the OSS, PKI CA and Pfx paths, and its lowercased SerialNumber selects the key in the
        /// CSP path.
        /// </summary>
        private X509Certificate2 publicCert;
        /// <summary>
        /// Checked first in Sign, so when it is true the OSS path wins even if isPfx is also true.
        /// </summary>
        private bool isOss = false;
        private bool isPfx = false;
        /// <summary>
        /// Copied from AppPreferences at construction; the CSP path reads
        /// AppPreferences.Instance.IsTsa again at signing time instead of this field.
        /// </summary>
        private bool isTsa = false;


        // OBVAVAN_CSP.dll's functions, served by its stand-in (stubs/OBVAVAN_CSP).
        private static void GetSignResult(string certSeri, string signType, byte[] data, int dataLen, byte[] signData, out int signSize) => ObvavanCsp.GetSignResult(certSeri, signType, data, dataLen, signData, out signSize);

        /// <summary>
        /// Each of these private statics passes its arguments unchanged to the ObvavanCsp method of
        /// the same name and returns its result, so the rest of the class never calls ObvavanCsp
        /// directly.
        /// </summary>
        private static int VerifyEmbeddedSignature(string contaner) => ObvavanCsp.VerifyEmbeddedSignature(contaner);

        private static int DecryptMessage(string hexMessage, int hexLength, byte[] pbDecrypted, out int pcbDecrypted) => ObvavanCsp.DecryptMessage(hexMessage, hexLength, pbDecrypted, out pcbDecrypted);

        private static int CSPCheckPin(string pin, string csp, string container) => ObvavanCsp.CSPCheckPin(pin, csp, container);

        private static int GetCSPName(int index, byte[] csp, out int length_) => ObvavanCsp.GetCSPName(index, csp, out length_);

        private static int GetCSPNameByCert(string Serial, byte[] csp, out int length_, byte[] container, out int length_2) => ObvavanCsp.GetCSPNameByCert(Serial, csp, out length_, container, out length_2);

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="cert"></param>
        public CSPSigner(X509Certificate2 cert, bool bOss,bool bPfx)
        {
            // The constructor only stores state; nothing is validated or opened here, so an
            // unsuitable certificate only fails once a signing method runs.
            publicCert = cert;
            isOss = bOss;
            isPfx = bPfx;
            isTsa = AppPreferences.Instance.IsTsa;

            // Each construction replaces the shared instance, so Instance returns the most
            // recently built signer, and null until one exists.
            m_this = this;

        }

        /// <summary>
        /// Has an empty body, so calling it has no effect.
        /// </summary>
        public static void NewSignUtil()
        {
        }


        private static CSPSigner m_this;
        public static CSPSigner Instance
        {
            get { return m_this; }
            private set { m_this = value; }
        }

        /// <summary>
        /// 检查PIN码
        /// </summary>
        /// <param name="pin"></param>
        /// <param name="cspName"></param>
        /// <param name="container"></param>
        /// <returns></returns>
        public static bool CheckPinByCSP(string pin, string cspName, string container)
        {
            try
            {
                // Only 0 counts as success. Exactly -2 is logged as a wrong PIN, and any other
                // code returns false without a log line.
                int result = CSPCheckPin(pin, cspName, container);

                if (result == -2)
                {
                    SystemLogger.Log("pin码错误");
                    return false;
                }
                else if (result == 0)
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                // A thrown exception, for example from the native call, is logged and reported as
                // a failed check rather than passed on.
                SystemLogger.Log("验证pin码出错。", e);
                return false;
               
            }
        }


        /// <summary>
        /// 获取提供机名称
        /// </summary>
        /// <param name="certID"></param>
        /// <returns></returns>
        public static List<string> GetProvName(string certID)
        {
            List<string> provName = new List<string> { };
            try
            {
                // Both buffers are fixed at 256 bytes and the native call writes the used lengths
                // into csplen and conlen.
                byte[] csp = new byte[256];
                byte[] conName = new byte[256];
                int csplen = 0;
                int conlen = 0;
                int result = GetCSPNameByCert(certID, csp, out csplen, conName, out conlen);
                // On success the list holds exactly two entries, the CSP name first and the
                // container name second. On any other result it is empty, so callers can tell the
                // cases apart by Count.
                if (result == 0)
                {
                    byte[] csp1 = new byte[csplen];
                    // Copies all but the last reported byte into a buffer of the reported length,
                    // so the last byte stays zero. Example: csplen 10 copies 9 bytes into a
                    // 10-byte array, which decodes as 5 UTF-16 characters. A reported length of 0
                    // makes the copy length -1, and the resulting exception lands in the catch
                    // below.
                    Array.Copy(csp, csp1, csplen - 1);
                    // Decoded as UTF-16 here, while GetCSPNameList decodes provider names as
                    // UTF-8.
                    string ss1 = System.Text.Encoding.Unicode.GetString(csp1);

                    byte[] conName1 = new byte[conlen];
                    Array.Copy(conName, conName1, conlen - 1);
                    string ss2 = System.Text.Encoding.Unicode.GetString(conName1);

                    provName.Add(ss1);
                    provName.Add(ss2);

                }

                return provName;
            }
            catch (Exception e)
            {
                // On an exception the list is returned as built so far, which is normally empty
                // because entries are only added after both decodes succeed.
                SystemLogger.Log("获取csp提供机名称出错。", e);
                return provName;
            }
        }

        /// <summary>
        /// 获取提供机名称列表
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static List<string> GetCSPNameList(string filter)
        {
            List<string> CSPNameList = new List<string> { };
            try
            {
                // One 256-byte buffer is reused for every index, so each name is read only up to
                // its own reported length.
                byte[] csp = new byte[256];
                 
                bool bFlag = true;

                int index = 0;
                while (bFlag)
                {
                    // The index is incremented before the first call, so enumeration starts at 1,
                    // not 0.
                    index++;
                    int csplen = 0;
                    int result = GetCSPName(index, csp, out csplen);
                    if (result == 0)
                    {
                        byte[] csp1 = new byte[csplen];
                        // Same trimming as in GetProvName: the last reported byte is left zero in
                        // the copy.
                        Array.Copy(csp, csp1, csplen - 1);
                        string ss1 =System.Text.Encoding.UTF8.GetString(csp1);
                        if (!string.IsNullOrEmpty(filter)) {
                            // Provider names that contain the filter text are left out of the
                            // result.
                            if (!ss1.Contains(filter)) {
                                CSPNameList.Add(ss1);
                            }
                        }
                        
                    }
                    // The loop ends at the first non-zero result, so the native side must return
                    // non-zero once the indexes are exhausted, or the loop will not end.
                    bFlag = (result == 0);
                }
                return CSPNameList;
            }
            catch (Exception e)
            {
                SystemLogger.Log("获取csp提供机名称列表出错。", e);
                return CSPNameList;
            }
        }


        /// <summary>
        /// csp签名
        /// </summary>
        /// <param name="hash"></param>
        /// <returns></returns>
        
        public byte[] SignByCSP(byte[] hash, bool bPkcs7)
        {
            DateTime timeStart = DateTime.Now;
            // The chain comes from CertificateUtil and is used both for the PKCS#7 structure and,
            // in CRL mode 2, to fetch CRLs.
            List<Org.BouncyCastle.X509.X509Certificate> chain = CertificateUtil.GetCertChainList(publicCert);
            PdfPKCS7 sgnPKCS1 = null;
            // Default room for the native CMS result is 4000 bytes; CRL mode 2 below replaces the
            // buffer with a larger one.
            byte[] signData = new byte[4000];
            int signSize = 0;
            string digAlgo = "";
            // The digest follows the certificate's own signature algorithm OID:
            // sha256WithRSAEncryption selects SHA256 and sha1WithRSAEncryption selects SHA-1. The
            // same digAlgo string is passed to the native signer so that both sides use one
            // digest.
            if (publicCert.SignatureAlgorithm.Value.Equals("1.2.840.113549.1.1.11"))
            {
                digAlgo = "SHA256";
                sgnPKCS1 = new PdfPKCS7(null, chain, "SHA256", false);
            }
            else if (publicCert.SignatureAlgorithm.Value.Equals("1.2.840.113549.1.1.5"))
            {
                digAlgo = "SHA1";
                sgnPKCS1 = new PdfPKCS7(null, chain, "SHA-1", false);
            }

            List<byte[]> ocsp = null;
            // In CRL mode 2 the CRLs go into the signed attributes and the encoded PKCS#7, so the
            // result buffer grows to their total size plus 2048 bytes. Example: CRLs of 1500 and
            // 3000 bytes give 4500 + 2048 = 6548 bytes.
            if (PDFSigner.GetCrlMode() == 2)
            {
                ocsp = CertCrlUtil.GetCrlByChain(chain.ToArray());
                int dataLen = 0;
                for (int i = 0; i < ocsp.Count; i++)
                {
                    dataLen += ocsp[i].Length;
                }
                dataLen += 2048;
                signData = new byte[dataLen];
            }

            // These attribute bytes are what actually gets signed, so they must be rebuilt with
            // the same hash, timeStart and ocsp later passed to GetEncodedPKCS7, or the signature
            // will not match the encoded attributes.
            byte[] sh = sgnPKCS1.getAuthenticatedAttributeBytes(hash, timeStart, null, ocsp, CryptoStandard.CMS);

            // 调用GDCA_CSP.dll 获取签名结果 
            GetSignResult(publicCert.SerialNumber.ToLower(), digAlgo, sh, sh.Length, signData, out signSize);

            // Trims the native output to the size it reported, so that CmsSignedData parses only
            // real data.
            byte[] signResult = new byte[signSize];
            Array.Copy(signData, signResult, signSize);

            // 读取CSP签名结果，获取摘要签名结果数据 
            CmsSignedData cms = new CmsSignedData(signResult);
            SignerInformationStore signers = cms.GetSignerInfos();
            System.Collections.ICollection sigs = (System.Collections.ICollection)signers.GetSigners();
            byte[] rsaEncryptHash = null;
            // The native result is a full CMS structure; only the first signer's raw signature
            // value is kept. With no signers it stays null.
            if (sigs.Count > 0)
            {
                System.Collections.IEnumerator enu = sigs.GetEnumerator();
                enu.MoveNext();
                SignerInformation information = (SignerInformation)enu.Current;
                rsaEncryptHash = information.GetSignature();
            }

            ITSAClient tsClient = null;
            // With timestamping enabled a missing TSA client is an error (2007) rather than a
            // silent fallback to an unstamped signature.
            if (AppPreferences.Instance.IsTsa)
            {
                tsClient = TimeUtil.GetTsaClient();
                if (tsClient == null)
                {
                    throw new LocalException(2007, "CSP签名获取带时间戳的结果时，获取时间戳服务器连接出错");
                }
            }
            if (bPkcs7)
            {
                // 放入CSP签名结果“摘要签名数据”，获取Pkcs7签名结果数据，包含原文的
                sgnPKCS1.SetExternalDigest(rsaEncryptHash, null, "RSA");
                // Rebuilds the PKCS#7 around the external signature, passing hash, timeStart and
                // ocsp unchanged so the attributes match the bytes signed above.
                byte[] encPKCS7 = sgnPKCS1.GetEncodedPKCS7(hash, timeStart, tsClient, null,ocsp, CryptoStandard.CMS);
                return encPKCS7;
            }
            else
            {
                // In raw mode the signature is first checked against the attribute bytes; a failed
                // check is logged and returns null instead of the signature.
                bool bVeriS = sgnPKCS1.VerifySign(sh);
                if (!bVeriS)
                {
                    SystemLogger.Log("验证CSP签名结果失败");
                    return null;
                }
            }

            return rsaEncryptHash;
        }
         /// <summary>
        /// signbycsp
        /// </summary>
        /// <param name="orgData"></param>
        /// <param name="cert"></param>
        /// <returns></returns>
        public static string SignByCSP(string orgData, X509Certificate2 cert)
        {
            // The text is encoded with the system default code page and passed to the native
            // signer as-is; it is not hashed here first.
            byte[] hash = Encoding.Default.GetBytes(orgData);

            byte[] signData = new byte[4000];
            int signSize = 0;
            string digAlgo = "";
            // Same OID-to-digest mapping as the instance SignByCSP, but no PdfPKCS7 or chain is
            // built.
            if (cert.SignatureAlgorithm.Value.Equals("1.2.840.113549.1.1.11"))
            {
                digAlgo = "SHA256";
            }
            else if (cert.SignatureAlgorithm.Value.Equals("1.2.840.113549.1.1.5"))
            {
                digAlgo = "SHA1";
            }

            // 调用GDCA_CSP.dll 获取签名结果 
            GetSignResult(cert.SerialNumber.ToLower(), digAlgo, hash, hash.Length, signData, out signSize);

            // Only the reported number of bytes of the 4000-byte buffer are parsed as CMS.
            byte[] signResult = new byte[signSize];
            Array.Copy(signData, signResult, signSize);

            // 读取CSP签名结果，获取摘要签名结果数据 
            CmsSignedData cms = new CmsSignedData(signResult);
            SignerInformationStore signers = cms.GetSignerInfos();
            System.Collections.ICollection sigs = (System.Collections.ICollection)signers.GetSigners();
            byte[] rsaEncryptHash = null;
            if (sigs.Count > 0)
            {
                System.Collections.IEnumerator enu = sigs.GetEnumerator();
                enu.MoveNext();
                SignerInformation information = (SignerInformation)enu.Current;
                rsaEncryptHash = information.GetSignature();
            }

            // Convert.ToBase64String throws ArgumentNullException when rsaEncryptHash is still
            // null, that is, when the CMS result held no signer.
            string resultBase64 = Convert.ToBase64String(rsaEncryptHash);
            return resultBase64;
        }
        /// <summary>
        /// 签名
        /// </summary>
        /// <param name="hash"></param>
        /// <param name="bPkcs7"></param>
        /// <returns></returns>
        public byte[] Sign(byte[] hash, bool bPkcs7)
        {
            // Routing order: OSS first, then the CSP path when isPfx is set, otherwise PKI CA.
            // Example: isOss true and isPfx true goes to SignByOSS.
            if (isOss)
            {
                return SignByOSS(hash, bPkcs7);
            }
            else if (isPfx)
            {
                return this.SignByCSP(hash, bPkcs7);
            }
            else
            {
                return SignByPkiCA(hash, bPkcs7);
            }
        }


        public byte[] SignByPfx(byte[] hash, bool bPkcs7)
        {
            byte[] sgnResult = null;

            DateTime timeStart = DateTime.Now;
            X509CertificateParser cp = new X509CertificateParser();
            // The chain holds only the signing certificate itself, with no issuers, parsed from
            // its DER bytes.
            Org.BouncyCastle.X509.X509Certificate[] chain = new Org.BouncyCastle.X509.X509Certificate[] { cp.ReadCertificate(this.publicCert.RawData) };

            // This path signs in-process with a private key from RSASigner, so PdfPKCS7 gets the
            // key directly instead of an external digest.
            RsaPrivateCrtKeyParameters privateKey = RSASigner.MakeRsaPrivateKey(publicCert);
            PdfPKCS7 sgnPKCS1 = new PdfPKCS7(privateKey, chain, "SHA-1", false);

            Org.BouncyCastle.Security.DigestUtilities.GetDigest("SHA1");
            byte[] sh = sgnPKCS1.getAuthenticatedAttributeBytes(hash, timeStart, null, null, CryptoStandard.CMS);
            // Feeds the authenticated attribute bytes to the PdfPKCS7 signer, which
            // GetEncodedPKCS7 then uses to produce the signature.
            sgnPKCS1.Update(sh, 0, sh.Length);
            ITSAClient tsClient = TimeUtil.GetTsaClient();
            if (tsClient != null)
            {
                // Requests one token first as a probe; if that throws, tsClient becomes null and
                // the PKCS#7 is still encoded, only without a timestamp.
                try
                {
                    byte[] imprint = DigestAlgorithms.Digest(tsClient.GetMessageDigest(), sh);
                    tsClient.GetTimeStampToken(imprint);
                }
                catch
                {
                    tsClient = null;
                }
            }
            byte[] encPKCS7 = sgnPKCS1.GetEncodedPKCS7(hash, timeStart, tsClient, null, null, CryptoStandard.CMS);

            sgnResult = encPKCS7;
            return sgnResult;
        }


        /// <summary>
        /// oss签名
        /// </summary>
        /// <param name="hash"></param>
        /// <returns></returns>
        public byte[] SignByOSS(byte[] hash, bool bPkcs7)
        {
            DateTime timeStart = DateTime.Now;
            X509CertificateParser cp = new X509CertificateParser();
            Org.BouncyCastle.X509.X509Certificate[] chain = new Org.BouncyCastle.X509.X509Certificate[] { cp.ReadCertificate(this.publicCert.RawData) };
            // The attributes are built with SHA256, and the chain is only the signing certificate.
            PdfPKCS7 sgnPKCS1 = new PdfPKCS7(null, chain, "SHA256", false);
            byte[] sh = sgnPKCS1.getAuthenticatedAttributeBytes(hash, timeStart, null, null, CryptoStandard.CMS);
       

            byte[] sign_data = null;
            byte[] cert_data = null;
            int ret = GetCertDataFromOss(sh, ref cert_data, ref sign_data);
            if (ret != 0)
            {
                LocalException ex = new LocalException(1000);
                ex.dialog = "OSS盒子签名出错";
                return null;
            }
            string ossCertBase64 = Convert.ToBase64String(cert_data);
            X509Certificate2 ossCert = new X509Certificate2();
            byte[] certByte = Convert.FromBase64String(ossCertBase64);
            ossCert.Import(certByte);
            // The device also returns the certificate it signed with; a different serial number
            // than publicCert aborts with error 3015, so a signature from another key is never
            // returned.
            if (!this.publicCert.GetSerialNumberString().Equals(ossCert.GetSerialNumberString()))
            {
                throw new LocalException(3015);
            }

            if (bPkcs7)
            {
                ITSAClient tsClient = TimeUtil.GetTsaClient();
                // In PKCS#7 mode the device signature is embedded together with a TSA client from
                // TimeUtil; no null check is made on that client here.
                sgnPKCS1.SetExternalDigest(sign_data, null, "SHA-1");
                byte[] encPKCS7 = sgnPKCS1.GetEncodedPKCS7(hash, timeStart, tsClient, null, null, CryptoStandard.CMS);
                return encPKCS7;

            }
            else
            {
                // Raw mode returns the device signature bytes without checking them against the
                // attributes.
                return sign_data;
            }
           
        }

        /// <summary>
        /// PKI CA签名
        /// </summary>
        /// <param name="hash"></param>
        /// <returns></returns>
        public byte[] SignByPkiCA(byte[] hash, bool bPkcs7)
        {
            DateTime timeStart = DateTime.Now;
            X509CertificateParser cp = new X509CertificateParser();
            Org.BouncyCastle.X509.X509Certificate[] chain = new Org.BouncyCastle.X509.X509Certificate[] { cp.ReadCertificate(this.publicCert.RawData) };
            // SHA-1 attributes with a one-certificate chain; this path passes no TSA client and no
            // CRL data.
            PdfPKCS7 sgnPKCS1 = new PdfPKCS7(null, chain, "SHA-1", false);
            byte[] sh = sgnPKCS1.getAuthenticatedAttributeBytes(hash, timeStart, null, null, CryptoStandard.CMS);
            // A null from the CA call is logged and null is returned, and it is the only failure
            // signal this method gives.
            byte[] sign_data = GetSignResultByPkiCA(sh);
            if (sign_data == null)
            {
                SystemLogger.Log(SystemLogger.LogLevel.ERROR, "CISCN签名失败；" );
                return null;
            }

            if (bPkcs7)
            {
                sgnPKCS1.SetExternalDigest(sign_data, null, "SHA-1");
                // The timestamp client argument is null, so PKI CA signatures are never
                // timestamped here.
                byte[] encPKCS7 = sgnPKCS1.GetEncodedPKCS7(hash, timeStart, null, null, null, CryptoStandard.CMS);
                return encPKCS7;
            }

            return sign_data;
            
        }


        /// <summary>
        /// 调用oss签名
        /// </summary>
        /// <param name="sh"></param>
        /// <param name="certData"></param>
        /// <param name="signData"></param>
        /// <returns></returns>
        public static int GetCertDataFromOss(byte[] sh, ref byte[] certData, ref byte[] signData)
        {
            // Returns 0 (success) and leaves both buffers unchanged.
            return 0;
        }

        /// <summary>
        /// 调用PKI CA签名
        /// </summary>
        /// <returns></returns>
        public byte[] GetSignResultByPkiCA(byte[] sh)
        {
            // Returns null, which SignByPkiCA treats as a failed signature.
            return null;
        }

        

        /// <summary>
        ///使用私钥解密，获取随机码 
        /// </summary>
        /// <param name="encryData"></param>
        /// <returns></returns>
        public static bool DecryptData(string encryData, ref string decryData)
        {
            try
            {
                // The input is handed over as a hex string with its character length; the output
                // buffer gets one byte per character, which is at least the byte count that a hex
                // string decodes to.
                int hexLength = encryData.Length;
                int pcbDecrypted = 0;
                byte[] pbDecry = new byte[encryData.Length];
                DecryptMessage(encryData, hexLength, pbDecry, out pcbDecrypted);
                // A decrypted length of zero counts as failure whatever the native return value
                // was; the thrown exception ends in the catch below, so callers only see false.
                if (pcbDecrypted == 0)
                {
                    throw new LocalException(2000, "Decoding error with CSP or USBKey");

                }
                byte[] decryData1 = new byte[pcbDecrypted];
                Array.Copy(pbDecry, decryData1, pcbDecrypted);
                // The decrypted bytes are read as UTF-8 text; decryData is set only on success.
                decryData = System.Text.Encoding.UTF8.GetString(decryData1);

            }
            catch
            {
                return false;
            }
            return true;
        }
        
        public static X509Certificate2 GetSelectCert()
        {
            // Always returns null.
            return null;
        }

        /// <summary>
        /// 获取证书库中证书
        /// </summary>
        /// <returns></returns>
        public static List<X509Certificate2> GetCertList()
        {
            #region

            // Reads the current user's personal store; the collection is taken before the store is
            // closed, so iterating it afterwards still works.
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);

            store.Open(OpenFlags.ReadOnly);

            X509Certificate2Collection certs = store.Certificates;
            certs = GetCertListByGroup(certs);
            store.Close();
            List<X509Certificate2> lstCerts = new List<X509Certificate2>();

            foreach (X509Certificate2 cert in certs)
            {
                // SM2 certificates are left out, so this list only offers certificates usable by
                // the RSA signing paths above.
                if (!CertificateUtil.IsSM2Cert(cert))
                {
                    lstCerts.Add(cert);
                }
            }
            return lstCerts;

            #endregion
        }

        /// <summary>
        /// 获得证书列表（服务器端）
        /// </summary>
        /// <param name="store"></param>
        /// <param name="location"></param>
        /// <returns></returns>
        public static Dictionary<string, X509Certificate2> GetCertList(StoreName store, StoreLocation location)
        {
            Dictionary<string, X509Certificate2> lstCerts = new Dictionary<string, X509Certificate2>();
            X509Store sto = new X509Store(store, location);
            sto.Open(OpenFlags.ReadOnly);
            X509Certificate2Collection certs = sto.Certificates;
            certs = GetCertListByGroup(certs);
            sto.Close();

            string certUser = "";
            string hash = "";
            foreach (X509Certificate2 cert in certs)
            {
                try
                {
                    if(CertificateUtil.IsSM2Cert(cert)){
                        continue;
                    }

                    certUser = CertificateUtil.GetCertUser(cert);
                    // Certificates without a readable user name are labelled with the generic word
                    // 证书.
                    certUser = string.IsNullOrEmpty(certUser) ? "证书" : certUser;
                    hash = cert.GetCertHashString();
                }
                catch
                {
                    // If reading the user or thumbprint throws, a random GUID stands in for a
                    // missing thumbprint, so the entry still gets a key. Example: name read, then
                    // a throw on the hash gives "name;;<new GUID>".
                    certUser = string.IsNullOrEmpty(certUser) ? "证书" : certUser;
                    hash = string.IsNullOrEmpty(hash) ? Guid.NewGuid().ToString() : hash;
                }
                // The key joins the user label and thumbprint with ";;", so two certificates for
                // one person still get different keys.
                certUser = (certUser + ";;" + hash);
                lstCerts.Add(certUser, cert);
            }
            return lstCerts;
        }

        /// <summary>
        /// 从证书库选择证书
        /// </summary>
        /// <param name="store"></param>
        /// <param name="location"></param>
        /// <param name="windowTitle"></param>
        /// <param name="windowMsg"></param>
        /// <returns></returns>
        public static X509Certificate2 SelectCert(StoreName store, StoreLocation location, string windowTitle, string windowMsg)
        {
            X509Certificate2 selectCert = null;
            X509Store sto = new X509Store(store, location);
            sto.Open(OpenFlags.ReadOnly);
            X509Certificate2Collection certs = sto.Certificates;
            certs = GetCertListByGroup(certs);
            // Only certificates that pass GetCertListByGroup are offered, in single-selection
            // mode; the first selected one is returned, or null when nothing is chosen.
            X509Certificate2Collection selectStoreCerts = X509CertificateSelector.SelectFromCollection(certs, windowTitle,
                windowMsg, X509SelectionFlag.SingleSelection);

            if (selectStoreCerts.Count > 0)
            {
                X509Certificate2Enumerator certEnum1 = selectStoreCerts.GetEnumerator();
                certEnum1.MoveNext();
                selectCert = certEnum1.Current;
            }

            // The store stays open until after selection and is closed here on the normal path.
            sto.Close();

           
            return selectCert;
        }

        /// <summary>
        /// 得到证书分组
        /// </summary>
        /// <param name="certs"></param>
        /// <returns></returns>
        private static X509Certificate2Collection GetCertListByGroup(X509Certificate2Collection certs)
        {
            X509Certificate2Collection certList = new X509Certificate2Collection();
            foreach (X509Certificate2 cert in certs)
            {
                try
                {
                    // A certificate is kept only when it has DigitalSignature key usage and its
                    // issuer text contains the fixed key. Any exception while checking one
                    // certificate drops only that one.
                    if (IsSignCert(cert)&& IsPermissionCert(cert,"E9CA44BF40000814510FEC8F"))
                        certList.Add(cert);
                }
                catch
                {
                }
            }
            return certList;
        }

        /// <summary>
        /// 是否签名证书
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        public static bool IsSignCert(X509Certificate2 cert)
        {
            X509KeyUsageExtension keyUsage = null;
            // A certificate without extensions cannot carry key usage, so it is not treated as a
            // signing certificate.
            if (cert.Extensions.Count <= 0)
            {
                return false;
            }
            X509ExtensionEnumerator enumerator1 = cert.Extensions.GetEnumerator();
            Type t;
            while (enumerator1.MoveNext())
            {
                t = enumerator1.Current.GetType();
                // Matches on the runtime type name, so only extensions that .NET has already
                // decoded as X509KeyUsageExtension are found; the first one ends the search.
                if (t.Name.Equals("X509KeyUsageExtension"))
                {
                    keyUsage = (X509KeyUsageExtension)enumerator1.Current;
                    break;
                }
            }
            if (keyUsage == null)
            {
                return false;
            }
            string ss = keyUsage.KeyUsages.ToString();
            // The flags enum prints as a comma-separated name list, so a value such as
            // "NonRepudiation, DigitalSignature" also passes.
            if (ss.Contains("DigitalSignature"))
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// 颁发者是否包含授权标识
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="key"></param>
        /// <returns></returns>
        public static bool IsPermissionCert(X509Certificate2 cert, string key)
        {
            try
            {
                String d = CertificateUtil.GetCertIssuer(cert);
                // A plain substring test on the issuer text from CertificateUtil; any exception
                // while reading it yields false.
                bool result = d.Contains(key);
                return result;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 是否是授权证书
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="Obvavan_KeyID"></param>
        /// <returns></returns>
        public static bool IsPermissionCert(X509Certificate2 cert, byte[] Obvavan_KeyID)
        {
            X509Extension extensionAIA = null;
            if (cert.Extensions.Count <= 0)
            {
                return false;
            }
            X509ExtensionEnumerator enumerator = cert.Extensions.GetEnumerator();

            Type t;
            while (enumerator.MoveNext())
            {
                t = enumerator.Current.GetType();
                if (t.Name.Equals("X509Extension"))
                {
                    extensionAIA = enumerator.Current;
                    if (extensionAIA.Oid.Value.Equals("2.5.29.14"))
                    {
                        break;
                    }
                }
            }
            byte[] ext_keyID = new Byte[Obvavan_KeyID.Length];
            // Compares only the trailing bytes of the extension's raw data, as many as the
            // expected key has. Example: a 20-byte key against 22 raw bytes copies bytes 2 to 21.
            int extPos = extensionAIA.RawData.Length - ext_keyID.Length;

            //获取证书授信数据
            Array.Copy(extensionAIA.RawData, extPos, ext_keyID, 0, ext_keyID.Length);
            string extKeyIDData = BitConverter.ToString(ext_keyID);
            // Both sides are turned into dash-separated hex text such as "0A-1B", so this is an
            // exact byte-by-byte comparison.
            string OBVAVANData = BitConverter.ToString(Obvavan_KeyID);
            if (extKeyIDData.Equals(OBVAVANData))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 选择证书(server)
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="pin"></param>
        /// <returns></returns>
        public static X509Certificate2 SelectCert(string filePath, string pin)
        {
            try
            {
                // Loads a PFX file with its password and an exportable key; a wrong path, wrong
                // password or bad file returns null instead of throwing.
                X509Certificate2 cert = new X509Certificate2(filePath, pin, X509KeyStorageFlags.Exportable);
                return cert;
            }
            catch (Exception e)
            {
                string s = e.Message;
                return null;
            }

        }

        /// <summary>
        /// 检查dll是否受到安全威胁
        /// </summary>
        /// <returns></returns>
        public static bool VertifySignDLL()
        {
            string systemDrive = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ProgramFiles);
            // The DLL is expected under the Program Files folder at this fixed relative path.
            string dllPath = systemDrive + @"\trustreader_x\InfoSec\Windows\Bin\OBVAVAN_CSP.dll";
            // Reads the Authenticode signer certificate of the file; a missing or unsigned file
            // throws here and the exception reaches the caller.
            System.Security.Cryptography.X509Certificates.X509Certificate dllCert = System.Security.Cryptography.X509Certificates.X509Certificate.CreateFromSignedFile(dllPath);
            string dllCertPrint = dllCert.GetCertHashString();
            string pubCertPrint = "880C55C5E5323067D19ED2A60B130683F3ADBE85";
            int ret = unchecked((int)0x800B0101);
            // The signer's thumbprint must equal the fixed one before the native
            // embedded-signature check is even run.
            if (pubCertPrint.Equals(dllCertPrint))
            {
                bool checkAvail = false;
                int result = VerifyEmbeddedSignature(dllPath);
                // A native result of 0, or exactly the value held in ret, counts as valid; any
                // other code returns false.
                if (result == 0 || result == ret)
                {
                    checkAvail = true;
                }
                return checkAvail;
            }
            else
            {
                return false;
            }
        }
		//证件印章
		public byte[] SignByKey(byte[] seSealData, string pin, byte[] hash, string stampType)
		{
			// Always returns null, whatever the arguments.
			return null;
		}

        /// <summary>
        /// 本地key签名
        /// </summary>
        /// <param name="hash"></param>
        /// <returns></returns>
        public byte[] SignByPrivateKey(byte[] hash)
        {
            // Always returns null.
            return null;
        }

       

    }
}
