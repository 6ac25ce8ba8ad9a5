/*
 * Keeps certificate revocation lists (CRLs) for a fixed set of names both on disk and in memory,
 * and answers revocation checks against them. initCrlPath maps each name to a download URL in
 * inputCrlUrl. ReadAllCrl or DownLoadAllCrl then record the existing or downloaded file paths in
 * revokedCrlPath, and getOldCrlInfo parses those files into revokedCrlinfo, keyed by each CRL's
 * authority key identifier. Lookups match a certificate's space-free issuer ID against those keys,
 * so they find nothing until a load has run. The Update methods download again any CRL whose
 * NextUpdate has passed, or a missing CRL whose issuer name matches a configured name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Utilities.Collections;
using BrimeTor.UI.Dialog;

namespace BrimeTor.Util
{
    /// <summary>
    /// Pairs a parsed CRL with the file base name it was read from (crlName), the key it is indexed
    /// under (crlID) and its download URL; downLoadCrl uses crlName and url to refresh the file.
    /// </summary>
    class MyX509Crl
    {
        public X509Crl crl;
        public string crlName;
        public string crlID;
        public string url;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public MyX509Crl(X509Crl _crl, String _name, String _crlID, String _url)
        {
            crl = _crl;
            crlName = _name;
            crlID = _crlID;
            url = _url;
        }
    }

	public class CertCrlUtil
	{
        //设置crl地址
        static Dictionary<string, string> inputCrlUrl = new Dictionary<string, string>();

        /// <summary>
        /// Keyed by the hex ID from getKeyID; rebuilt from scratch by each getOldCrlInfo call.
        /// </summary>
        static Dictionary<string, MyX509Crl> revokedCrlinfo = new Dictionary<string, MyX509Crl>();

        /// <summary>
        /// File paths of local CRLs; cleared by initCrlPath, filled by ReadAllCrl or
        /// DownLoadAllCrl, and read by getOldCrlInfo.
        /// </summary>
        static List<string> revokedCrlPath = new List<string>();

        //客户端定时获取证书链crl，检查是否更新，如果更新则下载

        #region CRL下载地址

        static string SHCA1128_url = BrimeTor.UI.Dialog.AppPreferences.CrlUrl + "SHCA1128.crl";
        /// <summary>
        /// Like the field above, these static URLs are built once when the type is initialised, so
        /// a later change to AppPreferences.CrlUrl does not reach them.
        /// </summary>
        static string SHCA4096_url = BrimeTor.UI.Dialog.AppPreferences.CrlUrl + "SHCA4096.crl";
        static string SHECCCA_url = BrimeTor.UI.Dialog.AppPreferences.CrlUrl + "SHECCCA.crl";
        static string SHECCROOTCA_url = BrimeTor.UI.Dialog.AppPreferences.CrlUrl + "SHECCROOTCA.crl";
        static string SHJTUCA128_url = BrimeTor.UI.Dialog.AppPreferences.CrlUrl + "SHJTUCA128.crl";
        static string SHRootCA_url = BrimeTor.UI.Dialog.AppPreferences.CrlUrl + "SHRootCA.crl";
        static string TestCA129_url = BrimeTor.UI.Dialog.AppPreferences.CrlUrl + "TestCA129.crl";
        static string TESTCAEnv_url = BrimeTor.UI.Dialog.AppPreferences.CrlUrl + "TESTCAEnv.crl";

        #endregion

        #region 检查并更新CRL
        
        /// <summary>
        /// 检查证书是否有效
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool IsValidCert(X509Certificate2 cert)
        {
            // Returns false only when a loaded CRL for the issuer lists the certificate; CrlMode
            // 0, a missing CRL and any exception all give true.
            try
            {
                //0、选择不验证则直接返回
                if (AppPreferences.Instance.CrlMode == 0)
                {
                    return true;
                }

                //1、检查证书是否被吊销，未吊销返回true
                String certIssuerID = CertificateUtil.GetCertIssuerID(cert);
                // Spaces are removed so the ID has the same form as the keys from getKeyID, which
                // strips spaces too.
                certIssuerID = certIssuerID.Replace(" ", "");
                X509Crl crl = GetCrlByID(certIssuerID);
                if (crl == null)
                { return true; }

                X509CertificateParser infocert = new X509CertificateParser();
                // BouncyCastle's IsRevoked needs its own certificate type, so the DER bytes are
                // parsed again.
                Org.BouncyCastle.X509.X509Certificate cerOne = infocert.ReadCertificate(cert.RawData);

                bool b = crl.IsRevoked(cerOne);

                return !(b);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("\x0020\x9a8c\x8bc1\x8bc1\x4e66\x662f\x5426\x88ab\x540a\x9500\x9519\x8bef\x002e", ex);
                // A failed check is logged and treated as not revoked.
                return true;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool VerifyCertChain(X509Certificate2 cert)
        {
            // Embedded Base64 certificate used as the only accepted match.
            String RootCertStr = "\x004d\x49\x49\x46\x6a\x44\x43\x43\x42\x43\x79\x67\x41\x77\x49\x42\x41\x67\x49\x45\x54\x57\x30\x66\x6a\x41\x4e\x42\x67\x6b\x71\x68\x6b\x69\x47\x39\x77\x30\x42\x41\x51\x73\x46\x41\x44\x42\x5a\x4d\x51\x73\x77\x43\x51\x59\x44\x56\x51\x51\x47\x45\x77\x4a\x44\x54\x6a\x45\x55\x4d\x42\x49\x47\x41\x31\x55\x45\x43\x68\x4d\x4c\x55\x31\x56\x44\x4c\x6b\x5a\x45\x49\x45\x78\x44\x51\x54\x45\x75\x4d\x43\x77\x47\x41\x31\x55\x45\x43\x78\x4d\x6c\x51\x30\x46\x54\x4c\x6b\x5a\x45\x49\x45\x78\x44\x51\x53\x42\x43\x65\x53\x41\x35\x49\x44\x47\x67\x4e\x53\x42\x42\x64\x79\x41\x78\x4d\x7a\x41\x7a\x4d\x44\x63\x30\x4d\x7a\x41\x65\x46\x77\x30\x78\x4f\x44\x41\x32\x4d\x44\x63\x77\x4d\x44\x52\x61\x46\x77\x30\x79\x4e\x6a\x41\x32\x4d\x44\x63\x77\x4d\x44\x52\x61\x4d\x48\x34\x78\x58\x6a\x42\x63\x42\x67\x4e\x56\x42\x41\x6f\x54\x56\x51\x30\x75\x52\x67\x51\x67\x54\x45\x4e\x42\x49\x45\x4a\x34\x49\x44\x6b\x67\x4d\x43\x30\x67\x63\x33\x56\x6a\x5a\x53\x42\x48\x59\x58\x4a\x33\x61\x57\x6c\x75\x63\x79\x42\x39\x4c\x53\x34\x78\x44\x7a\x41\x4e\x42\x67\x4e\x56\x42\x41\x73\x6d\x4c\x53\x35\x57\x62\x69\x42\x47\x53\x43\x35\x4f\x5a\x53\x42\x4c\x51\x53\x35\x53\x51\x53\x35\x54\x4c\x69\x35\x47\x4c\x69\x35\x44\x51\x53\x31\x51\x51\x53\x35\x53\x51\x53\x30\x77\x4c\x51\x59\x44\x56\x51\x51\x4c\x45\x79\x56\x45\x51\x55\x4d\x75\x52\x67\x51\x67\x54\x45\x4e\x42\x49\x45\x4a\x34\x49\x44\x6b\x67\x4e\x43\x5a\x78\x64\x58\x52\x49\x59\x6d\x46\x54\x62\x7a\x41\x70\x4d\x57\x41\x30\x74\x54\x4f\x7a\x49\x79\x4e\x30\x55\x78\x4f\x57\x67\x78\x4d\x4a\x37\x6a\x6a\x39\x77\x6c\x46\x77\x4a\x63\x41\x30\x6b\x6a\x4b\x73\x41\x69\x58\x31\x2f\x31\x54\x74\x53\x59\x33\x6f\x37\x38\x31\x45\x55\x78\x4c\x34\x35\x66\x4c\x71\x50\x78\x58\x79\x67\x59\x54\x78\x43\x55\x69\x4f\x39\x54\x31\x6b\x2b\x2b\x6b\x30\x6b\x30\x41\x30\x51\x31\x67\x2b\x54\x31\x43\x57\x66\x6c\x68\x4c\x51\x38\x45\x58\x76\x37\x50\x63\x49\x31\x37\x79\x50\x59\x59\x4c\x45\x50\x50\x69\x44\x6a\x79\x49\x49\x43\x5a\x52\x53\x74\x49\x65\x63\x6e\x6c\x2b\x4a\x39\x36\x65\x41\x6f\x47\x72\x51\x4a\x57\x4c\x70\x36\x46\x31\x67\x30\x4f\x61\x4a\x78\x47\x43\x69\x74\x49\x52\x38\x66\x55\x42\x74\x41\x76\x4b\x69\x6a\x38\x34\x49\x67\x66\x69\x6f\x4b\x44\x43\x49\x49\x2f\x47\x38\x61\x70\x45\x4c\x79\x39\x76\x42\x62\x56\x32\x30\x2f\x43\x43\x39\x78\x61\x6f\x64\x74\x48\x6e\x6b\x63\x47\x4c\x42\x41\x64\x38\x4d\x45\x4f\x39\x75\x71\x4e\x70\x36\x6f\x62\x36\x4a\x73\x6c\x67\x6c\x39\x72\x2f\x32\x4b\x79\x48\x32\x57\x37\x62\x38\x52\x54\x76\x48\x36\x2b\x41\x6c\x45\x43\x73\x56\x32\x2f\x32\x71\x52\x4d\x37\x52\x36\x77\x36\x58\x6f\x52\x76\x51\x6a\x53\x76\x64\x43\x74\x56\x6a\x4d\x4c\x50\x61\x7a\x4b\x47\x58\x4a\x43\x44\x34\x6f\x44\x48\x73\x41\x43\x45\x77\x31\x35\x57\x31\x72\x41\x44\x48\x2f\x30\x78\x76\x6c\x4d\x37\x54\x37\x49\x39\x38\x62\x34\x32\x53\x6f\x4c\x33\x76\x4d\x5a\x62\x45\x6c\x52\x3d";
            try
            {
                byte[] val = Convert.FromBase64String(RootCertStr);
                X509Certificate2 RootCert = new X509Certificate2(val);

                // X509Certificate.Equals compares issuer and serial number, so this tests the
                // given certificate against the single embedded one rather than building a chain.
                return cert.Equals(RootCert);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("\x009a8c\x8bc1\x8bc1\x4e66\x94fe\x662f\x5426\x662f\x57fa\x4e8e\x76ee\x6807\x7684\x9519\x8bef\x3002", ex);
                // A decode failure or any other exception gives false.
                return false;
            }
        }

        /// <summary>
        /// 获得目标证书链中的crl
        /// </summary>
        /// <param name="chain"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static List<byte[]> GetCrlByChain(Org.BouncyCastle.X509.X509Certificate[] chain)
        {
            // Each certificate in the chain is looked up by issuer ID; those with no loaded CRL
            // are skipped, so the list can be shorter than the chain or empty.
            List<byte[]> crlChain = new List<byte[]>();

            try
            {
                for (int i = 0; i < chain.Length; i++)
                {
                    Org.BouncyCastle.X509.X509Certificate cert = chain[i];
                    string certIssuerID = getCertIssuerID(cert);
                    X509Crl crl = GetCrlByID(certIssuerID);
                    if (crl != null)
                    {
                        byte[] bcrl = crl.GetEncoded();
                        crlChain.Add(bcrl);
                    }
                }
                return crlChain;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("\x83b7\x53d6\x8bc1\x4e66\x94fe\x4e2d\x6240\x6709\x0043\x0052\x004c\x4fe1\x606f\x9519\x8bef\x3002", ex);
                // null on exception, which callers can tell apart from an empty list.
                return null;
            }
        }

        #region 更新CRL

        /// <summary>
        /// 读取本地已下载的crl
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void ReadAllCrl()
        {
            try
            {
                // initCrlPath clears revokedCrlPath, so the path list is rebuilt from scratch on
                // each call.
                initCrlPath();
                string rootfolder = AppPreferences.CrlFolder;
                // A missing folder leaves the path list empty, so later lookups find no CRL.
                if (!Directory.Exists(rootfolder)) return;
                string ppath;
                foreach (KeyValuePair<string, string> pair in inputCrlUrl)
                {
                    // Plain concatenation, so CrlFolder must carry its own trailing separator:
                    // folder "crls/" and key "A" give "crls/A.crl".
                    ppath = rootfolder + pair.Key + ".crl";
                    // Only existing files are recorded; parsing happens later in getOldCrlInfo.
                    if (File.Exists(ppath))
                    {
                        revokedCrlPath.Add(ppath);
                    }
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("\x8bfb\x53d6\x8bc1\x4e66\x94fe\x62a5\x9519\xff0c\x653e\x5f03\x0043\x0052\x004c\x022e", ex);
            }
        }

        /// <summary>
        /// 启动客户端时下载所有crl
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool DownLoadAllCrl()
        {
            try
            {
                initCrlPath();
                string rootfolder = AppPreferences.CrlFolder;
                bool isSucceed;
                foreach (KeyValuePair<string, string> pair in inputCrlUrl)
                {
                    string ppath = rootfolder + pair.Key + ".crl";
                    // A path is recorded only when HttpDownloadFile reports success.
                    isSucceed = DownLoadFile.HttpDownloadFile(ppath, pair.Value);
                    if (isSucceed)
                    {
                        revokedCrlPath.Add(ppath);
                    }
                }
                // Returns true even when no download succeeded; false comes only from an
                // exception. revokedCrlinfo is not refreshed here.
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("\x4e0b\x8f7d\x8bc1\x4e66\x94fe\x302b\x0043\x0052\x004c\x9519\x8bef\x3002", ex);
                return false;
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void downLoadCrl(string url, string fileName)
        {
            try
            {
                string rootfolder = AppPreferences.CrlFolder;

                // The file is named after fileName, which must be a configured key for
                // getOldCrlInfo to load it later.
                string ppath = rootfolder + fileName + ".crl";
                byte[] crlBytes = null;
                bool isSucceed = DownLoadFile.HttpDownloadFile(out crlBytes, url);
                // The file is written only on success with non-null bytes, so a failed download
                // leaves any existing file unchanged. Neither path list nor map is updated here,
                // so callers reload.
                if (isSucceed && crlBytes != null)
                {
                    File.WriteAllBytes(ppath, crlBytes);
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("\x4e0b\x8f7d\x8bc1\x4e66\x94fe\x302b\x0043\x0052\x004c\x9519\x8bef\x3002", ex);
            }
        }

        //定时判断证书链是否被更新，如果更新则更新crl 
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void UpdateCertChainCrl(X509Certificate2 userCert)
        {
            try
            {
                // Collects the user certificate plus every non-root certificate of its chain; root
                // entries get no CRL check.
                List<CertInfo> infos = CertificateUtil.GetCertChain(userCert);
                List<X509Certificate2> certs = new List<X509Certificate2>();
                certs.Add(userCert);
                foreach (CertInfo info in infos)
                {
                    if (!info.IsRoot)
                    { certs.Add(info.cert); }
                }
                // With only the user certificate, the single-certificate path in UpdateCrl is used
                // instead.
                if (certs.Count == 1)
                {
                    UpdateCrl(certs[0]);
                    return;
                }

                //每次更新都获得现有已加载的crl
                ReadAllCrl();
                // Reloads paths and the parsed map so expiry is judged on the current files.
                getOldCrlInfo();

                bool hasNewCrl = false;
                for (int i = 0; i < certs.Count; i++)
                {
                    X509Certificate2 cert = certs[i];
                    string certIssuerID = CertificateUtil.GetCertIssuerID(cert);
                    certIssuerID = certIssuerID.Replace(" ", "");
                    string certIssuer = CertificateUtil.GetCertIssuer(cert);//颁发者
                    certIssuer = certIssuer.Replace(" ", "");
                    // First looks for a loaded CRL by issuer key ID; failing that, matches the
                    // space-free issuer name against the configured names to fetch a missing CRL.
                    if (revokedCrlinfo.ContainsKey(certIssuerID))
                    {
                        MyX509Crl info = revokedCrlinfo[certIssuerID];
                        // A CRL without NextUpdate makes .Value throw; the outer catch logs it and
                        // the rest of the chain is not checked.
                        DateTime updatedate = info.crl.NextUpdate.Value.ToLocalTime();
                        DateTime newtime = DateTime.Now;
                        // E.g. NextUpdate 10:00 local and now 10:05 give CompareTo > 0, so the
                        // file is downloaded again; this does not set hasNewCrl, so the map keeps
                        // the old CRL until the next reload.
                        if (newtime.CompareTo(updatedate) > 0)
                        {
                            downLoadCrl(info.url, info.crlName);
                        }
                    }
                    else if (inputCrlUrl.ContainsKey(certIssuer))
                    {
                        string ppath = inputCrlUrl[certIssuer];
                        downLoadCrl(ppath, certIssuer);
                        hasNewCrl = true;
                    }
                }
                // Reloads only when a previously missing CRL was fetched.
                if (hasNewCrl)
                {
                    ReadAllCrl();
                    getOldCrlInfo();
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("\x66f4\x65b0\x0043\x0052\x004c\x9519\x8bef\x3002", ex);
            }

            

        }

        //每次操作前更新CRL
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void UpdateCrl(X509Certificate2 cert)
        {
            // Same check as in UpdateCertChainCrl, for one certificate.
            if (cert == null) return;
            try
            {
                //每次更新都获得现有已加载的crl
                ReadAllCrl();
                getOldCrlInfo();

                string certIssuerID = CertificateUtil.GetCertIssuerID(cert);
                certIssuerID = certIssuerID.Replace(" ", "");
                string certIssuer = CertificateUtil.GetCertIssuer(cert);//颁发者
                certIssuer = certIssuer.Replace(" ", "");

                if (revokedCrlinfo.ContainsKey(certIssuerID))
                {
                    MyX509Crl info = revokedCrlinfo[certIssuerID];
                    DateTime updatedate = info.crl.NextUpdate.Value.ToLocalTime();
                    DateTime newtime = DateTime.Now;
                    if (newtime.CompareTo(updatedate) > 0)
                    {
                        downLoadCrl(info.url, info.crlName);
                    }
                }
                else if (inputCrlUrl.ContainsKey(certIssuer))
                {
                    string ppath = inputCrlUrl[certIssuer];
                    downLoadCrl(ppath, certIssuer);
                    
                    // A newly fetched CRL is loaded at once so the next lookup can find it.
                    ReadAllCrl();
                    getOldCrlInfo();
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("\x66f4\x65b0\x0043\x0052\x004c\x9519\x8bef\x3002", ex);
            }
            

        }

        //在线每次操作前更新所有CRL
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void UpdateAllCrl()
        {
            List<MyX509Crl> list2update = new List<MyX509Crl>();
            try
            {
                // Does not call ReadAllCrl, so it parses whatever paths were last recorded; if
                // none were, nothing is updated.
                getOldCrlInfo();
                foreach (KeyValuePair<string, MyX509Crl> pair in revokedCrlinfo)
                {
                    MyX509Crl info = pair.Value;
                    DateTime updatedate = info.crl.NextUpdate.Value.ToLocalTime();
                    DateTime newtime = DateTime.Now;
                    if (newtime.CompareTo(updatedate) > 0)
                    {
                        // Expired entries are collected first and downloaded after the
                        // enumeration; the map is not reloaded afterwards.
                        list2update.Add(info);
                    }
                }
                foreach (MyX509Crl info in list2update)
                {
                    downLoadCrl(info.url, info.crlName);
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("\x66f4\x65b0\x0043\x0052\x004c\x9519\x8bef\x3002", ex);
            }
        }

        #endregion


        #region 辅助

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void initCrlPath()
        {
            // Clearing before the Add calls keeps repeated calls from throwing on duplicate keys.
            revokedCrlPath.Clear();
            inputCrlUrl.Clear();
            // Each key serves as the CRL file base name and as the issuer name matched in the
            // Update methods.
            inputCrlUrl.Add("\x0053\x0048\x0043\x0041\x0031\x0031\x0032\x0038", SHCA1128_url);
            inputCrlUrl.Add("\x0053\x0048\x0043\x0041\x0034\x0030\x0039\x0036", SHCA4096_url);
            inputCrlUrl.Add("\x0053\x0048\x0045\x0043\x0043\x0043\x0041", SHECCCA_url);
            inputCrlUrl.Add("\x0053\x0048\x0045\x0043\x0043\x0052\x004f\x004f\x0054\x0043\x0041", SHECCROOTCA_url);
            inputCrlUrl.Add("\x0053\x0048\x004a\x0054\x0055\x0043\x0041\x0031\x0032\x0038", SHJTUCA128_url);
            inputCrlUrl.Add("\x0053\x0048\x0052\x006f\x006f\x0074\x0043\x0041", SHRootCA_url);
            inputCrlUrl.Add("\x0054\x0065\x0073\x0074\x0043\x0041\x0031\x0032\x0039", TestCA129_url);
            inputCrlUrl.Add("\x0054\x0045\x0053\x0054\x0043\x0041\x0045\x006e\x0076", TESTCAEnv_url);
        }

        /// <summary>
        /// 获得所有crl信息
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void getOldCrlInfo()
        {
            // Each file is parsed on its own; a file that fails is logged and skipped.
            revokedCrlinfo.Clear();
            foreach (string path in revokedCrlPath)
            {
                try
                {
                    byte[] revoke = File.ReadAllBytes(path);
                    // The file base name must be a key of inputCrlUrl; otherwise the indexer
                    // throws and the file is skipped.
                    string key = Path.GetFileNameWithoutExtension(path);
                    X509CrlParser parser = new X509CrlParser();
                    X509Crl mycrl = parser.ReadCrl(revoke);

                    string mykey = getKeyID(mycrl);
                    string myinputurl = inputCrlUrl[key];
                    MyX509Crl value = new MyX509Crl(mycrl, key, mykey, myinputurl);

                    // When two files yield the same key ID, the first one read is kept.
                    if (!revokedCrlinfo.ContainsKey(mykey))
                    {
                        revokedCrlinfo.Add(mykey, value);
                    }
                }
                catch (Exception ex)
                {
                    SystemLogger.Log("\x52\x65\x61\x64\x43\x72\x6c\x53\x69\x67\x6e\x65\x72\x4b\x65\x79\x49\x64\x9519\x8bef\x3002", ex);
                }
            }
        }
        /// <summary>
        /// 获取证书颁发者标识
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string getCertIssuerID(Org.BouncyCastle.X509.X509Certificate cert)
        {
            // Converts to X509Certificate2 so CertificateUtil can read the issuer ID; any failure
            // gives "".
            try
            {
                X509Certificate2 X509cert = CertificateUtil.ConvertToX509Certificate2(cert);
                string certIssuerID = CertificateUtil.GetCertIssuerID(X509cert);
                certIssuerID = certIssuerID.Replace(" ", "");
                return certIssuerID;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 从crl获取标识
        /// </summary>
        /// <param name="crl"></param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static string getKeyID(X509Crl crl)
        {
            try
            {
                if (crl == null) { return ""; }
                // A missing AuthorityKeyIdentifier makes GetExtensionValue return null, so the
                // call throws and "" is returned. The DER encoding of the extension value is what
                // goes to ConvertToHex, and lookups hit only when this matches
                // CertificateUtil.GetCertIssuerID output.
                byte[] encodedKeyId = crl.GetExtensionValue(Org.BouncyCastle.Asn1.X509.X509Extensions.AuthorityKeyIdentifier).GetEncoded();
                string certIssuerID = CertificateUtil.ConvertToHex(encodedKeyId, 20);
                certIssuerID = certIssuerID.Replace(" ", "");
                return certIssuerID;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 获得内存中的crl
        /// </summary>
        /// <param name="id">crl证书的颁发者标识</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static X509Crl GetCrlByID(string id)
        {
            // Looks only in memory and returns null when absent; a null id makes ContainsKey
            // throw, which is logged and also gives null.
            try
            {
                if (revokedCrlinfo.ContainsKey(id))
                {
                    MyX509Crl info = revokedCrlinfo[id];
                    return info.crl;
                }
                else return null;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("\x0020\x400a\x5934\x7406\x0043\x0052\x004c\x9519\x8bef\x3002", ex);
                return null;
            }
        }

        /// <summary>
        /// 获取证书吊销时间  没找到则返回这个证书的过期时间
        /// </summary>
        /// <param name="cert"></param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static DateTime GetCertRevocationDate(X509Certificate2 cert)
        {
            try
            {
                string certIssuerID = CertificateUtil.GetCertIssuerID(cert);
                certIssuerID = certIssuerID.Replace(" ", "");
                X509Crl crl = GetCrlByID(certIssuerID);
                // With no loaded CRL, the certificate's expiry date stands in for a revocation
                // date.
                if (crl == null) {  return cert.NotAfter; }
                X509CrlParser parser = new X509CrlParser();
                ISet<X509CrlEntry> revokedSerials = crl.GetRevokedCertificates();
                if (revokedSerials != null && revokedSerials.Count > 0)
                {
                    foreach (object mycrl in revokedSerials)
                    {
                        X509CrlEntry entry = (X509CrlEntry)mycrl;
                        // BigInteger.ToString(16) has no leading zeros, so cert.SerialNumber is
                        // trimmed and compared ignoring case: "0A1B" trims to "A1B" and matches
                        // "a1b".
                        string res = entry.SerialNumber.ToString(16);
                        if (string.Equals(res, cert.SerialNumber.TrimStart('0'), StringComparison.OrdinalIgnoreCase))
                        {
                            DateTime d = entry.RevocationDate;
                            return d;
                        }
                    }
                }
                //没找到证书对应的cert时
                return cert.NotAfter;
            }
            catch (Exception) 
            {
                //检查出错时
                return cert.NotAfter; 
            }
        }

        /// <summary>
        /// 解析crl中的吊销证书序列号
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void initRovokedCert(byte[] mybyte)
        {
            try
            {
                List<int> serials = new List<int>();
                X509CrlParser parser = new X509CrlParser();
                X509Crl crl = parser.ReadCrl(mybyte);
                ISet<X509CrlEntry> revokedSerials = crl.GetRevokedCertificates();
                if (revokedSerials != null && revokedSerials.Count > 0)
                {
                    foreach (object mydobj in revokedSerials)
                    {
                        X509CrlEntry entry = (X509CrlEntry)mydobj;
                        DateTime revokeDate = entry.RevocationDate;
                        int serial = entry.SerialNumber.IntValue;
                        if (!serials.Contains(serial))
                        {
                            serials.Add(serial);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("\x8bfb\x53d6\x0043\x0052\x004c\x9519\x8bef\x3002", ex);
            }
        }

        #endregion

        #endregion
	}

}
