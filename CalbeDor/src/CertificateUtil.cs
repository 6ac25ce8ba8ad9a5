/*
 * Wraps X.509 certificate handling for the rest of the program: it shows a certificate in the
 * Windows certificate dialog through CryptUI, pulls a display name and identifiers out of a
 * certificate, and maps certificates to key container names. GetCertAndContainer must run first,
 * because it has SafUtil fill two static lists held in parallel: the certificate at index i
 * belongs to the container at index i. GetCert, GetContainer, CheckPin and GetContianerByCert all
 * read those lists, and ClearCertAndContainer empties both together. Many methods swallow
 * exceptions and fall back to false, an empty string or null rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;

namespace CalbeDor
{
    /// <summary>
    /// 证书操作工具类
    /// </summary>
    class CertificateUtil
    {
        #region 证书属性显示接口声明

        /// <summary>
        /// Certificates found by GetCertAndContainer, kept index-aligned with listContainer; being
        /// static, every caller shares one set until ClearCertAndContainer empties it.
        /// </summary>
        static List<X509Certificate2> listCert = new List<X509Certificate2>();
        /// <summary>
        /// Container name for the certificate at the same index in listCert; every lookup from a
        /// certificate to its container relies on this alignment.
        /// </summary>
        static List<string> listContainer = new List<string>();

        /// <summary>
        /// 证书信息显示接口结构体
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct CRYPTUI_VIEWCERTIFICATE_STRUCT
        {
            /// <summary>
            /// Fields must keep this order and these types, because Sequential layout hands them to
            /// the native dialog exactly as declared.
            /// </summary>
            internal UInt32 dwSize;
            internal IntPtr hwndParent;
            internal UInt32 dwFlags;
            internal String szTitle;
            internal IntPtr pCertContext;
            internal IntPtr rgszPurposes;
            internal UInt32 cPurposes;
            internal IntPtr pCryptProviderData;
            internal Boolean fpCryptProviderDataTrustedUsage;
            internal UInt32 idxSigner;
            internal UInt32 idxCert;
            internal Boolean fCounterSigner;
            internal UInt32 idxCounterSigner;
            internal UInt32 cStores;
            internal IntPtr rghStores;
            internal UInt32 cPropSheetPages;
            internal IntPtr rgPropSheetPages;
            internal UInt32 nStartPage;
        }
        #endregion

        #region 证书属性显示接口声明

        /// <summary>
        /// 证书信息显示接口实现
        /// </summary>
        /// <param name="pCertViewInfo">证书信息显示结构体信息</param>
        /// <param name="pfPropertiesChanged">保留字段，传入执行变量</param>
        /// <returns>执行成功返回true，失败返回false</returns>
        [DllImport("CryptUI.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool CryptUIDlgViewCertificate(
            ref CRYPTUI_VIEWCERTIFICATE_STRUCT
                pCertViewInfo,
                ref Boolean pfPropertiesChanged);

        #endregion

        #region 查看证书详细信息
        /// <summary>
        /// 查看证书详细信息
        /// </summary>
        /// <param name="cert">证书实例</param>
        /// <param name="winhandle">父窗口句柄</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ViewCertificate(X509Certificate2 cert,IntPtr winhandle)
        {
            try
            {
                if(cert==null)
                {
                    return;
                }
                CRYPTUI_VIEWCERTIFICATE_STRUCT certViewInfo = new CRYPTUI_VIEWCERTIFICATE_STRUCT();
                // Marshal.SizeOf gives the unmanaged size of the struct, which the native call
                // reads to know how large a block it was given.
                certViewInfo.dwSize = (uint)Marshal.SizeOf(certViewInfo);
                // Points the dialog at the native certificate context behind cert.
                certViewInfo.pCertContext = cert.Handle;
                certViewInfo.szTitle = "证书属性";
                certViewInfo.dwFlags = 0x00000010;
                certViewInfo.nStartPage = 0;
                certViewInfo.hwndParent = winhandle;
                // Receives whether the dialog changed the certificate's properties; both this
                // value and the call's return value are discarded.
                Boolean b = false;
                CryptUIDlgViewCertificate(ref certViewInfo, ref b);
            }
            catch { }
        }
        #endregion

        /// <summary>
        /// 获取证书使用者
        /// </summary>
        /// <param name="cert">证书实例</param>
        /// <returns>证书使用者</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCertUser(X509Certificate2 cert)
        {
            try
            {
                if (cert == null) return "";
                // Appending ",test" gives the last attribute a trailing comma so the lazy pattern
                // can still end there; e.g. "O=Org, CN=Alice" becomes "O=Org, CN=Alice,test" and
                // yields "Alice".
                string userStr = cert.Subject + ",test";
                Match m = Regex.Match(userStr, "CN=(.+?),");

                // When nothing matches, Groups[1].Value is an empty string rather than null, which
                // is what sends the code to the E= fallback.
                string user = m.Groups[1].Value;
                if (string.IsNullOrEmpty(user))
                {
                    m = Regex.Match(userStr, "E=(.+?),");
                    user = m.Groups[1].Value;
                }
                return user;
            }
            catch 
            {
                return ""; 
            }
        }

        /// <summary>
        /// 判定证书是否签名
        /// </summary>
        /// <param name="cert">证书实例</param>
        /// <returns>True 为签名证书，False 为加密证书</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsSignKey(X509Certificate2 cert)
        {
            try
            {
                X509ExtensionEnumerator er = cert.Extensions.GetEnumerator();
                X509Extension extension;
                string oidValue;
                X509KeyUsageExtension exKey;
                string tempStr;

                while (er.MoveNext())
                {
                    extension = er.Current;
                    oidValue = extension.Oid.Value;

                    // Only the key usage extension is inspected; ToString of its flags enum lists
                    // the set flags separated by commas, e.g. "DigitalSignature, NonRepudiation",
                    // so Contains tests for that one flag.
                    if (oidValue.Equals("2.5.29.15"))
                    {
                        exKey = extension as X509KeyUsageExtension;
                        tempStr = exKey.KeyUsages.ToString();

                        if (tempStr.Contains("DigitalSignature")) return true;
                    }
                }

                // A certificate with no key usage extension, or one without DigitalSignature, is
                // reported as an encryption certificate.
                return false;
            }
            catch { return false; }
        }

        /// <summary>
        /// 获取容器中所有证书
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetCertAndContainer()
        {
            // Init runs before every fetch; both lists are passed by ref, so SafUtil may fill or
            // replace them.
            SafUtil.Init();
            SafUtil.GetCertAndContainer(ref listCert, ref listContainer);
        }

        /// <summary>
        /// 获取指定证书
        /// </summary>
        /// <param name="idx">证书索引序号</param>
        /// <returns>证书实例对象</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static X509Certificate2 GetCert(int idx)
        {
            // Only the upper bound is checked; an index at or past the end returns null instead of
            // throwing.
            if (listCert != null && listCert.Count > idx)
            {
                return listCert[idx];
            }
            return null;
        }

        /// <summary>
        /// 获取指定容器名称
        /// </summary>
        /// <param name="idx">证书索引序号</param>
        /// <returns>容器名称</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetContainer(int idx)
        {
            // Same bounds rule as GetCert, applied to the container list.
            if (listContainer != null && listContainer.Count > idx)
            {
                return listContainer[idx];
            }
            return null;
        }

        /// <summary>
        /// 清空容器和证书
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ClearCertAndContainer()
        {
            // Both lists are cleared together so their indexes stay aligned for the next fetch.
            listCert.Clear();
            listContainer.Clear();
        }

        /// <summary>
        /// 验证口令值
        /// </summary>
        /// <param name="cert">证书实例</param>
        /// <param name="pin">口令值</param>
        /// <param name="retryNum">重试次数</param>
        /// <returns> 返回验证成功状态值，成功返回true,否则返回false</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckPin(X509Certificate2 cert, string pin,ref int retryNum)
        {
            bool bRet = false;

            try
            {
                // IndexOf matches by the certificate's Equals, and the same index then picks the
                // container from the parallel list; a certificate that GetCertAndContainer did not
                // fetch gives false.
                int idx = listCert.IndexOf(cert);

                if (idx == -1) return false ;

                string selContainer = listContainer[idx];

                // retryNum goes through by ref, so whatever SafUtil writes to it reaches the
                // caller; any exception leaves the result false.
                bRet = SafUtil.CheckPin(selContainer, pin, ref retryNum);

                return bRet;
            }
            catch { }

            return bRet;
        }

        /// <summary>
        /// 获取证书使用者编号
        /// </summary>
        /// <param name="cert">证书实例</param>
        /// <returns>证书使用者编号</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCertUserID(X509Certificate2 cert)
        {
            try
            {
                if (cert == null) return null;

                X509ExtensionEnumerator er = cert.Extensions.GetEnumerator();
                X509Extension extension;

                while (er.MoveNext())
                {
                    extension = er.Current;

                    if (extension.Oid.Value.Equals("2.5.29.14"))
                    {
                        string sid = ConvertToHex(extension.RawData,20);
                        return sid;
                    }
                }

                // Null comes back only for a null certificate; an empty string means no such
                // extension or a failure.
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 实现16进制格式转换
        /// </summary>
        /// <param name="RawData">传入byte一维数组</param>
        /// <param name="len">转为16进制的长度</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string ConvertToHex(byte[] RawData,int len)
        {
            try
            {
                byte[] b = new byte[len];
                // Copies the last len bytes of RawData; e.g. 22 bytes with len 20 takes bytes 2 to
                // 21. If len exceeds RawData.Length the copy throws and the method returns null.
                Array.Copy(RawData, RawData.Length - b.Length, b, 0, b.Length);
                string str = BitConverter.ToString(b);
                // BitConverter gives "0A-1B-2C"; replacing the dashes gives "0A 1B 2C".
                str = str.Replace("-", " ");
                return str;
            }
            catch { return null; }
        }

        /// <summary>
        /// 根据证书获取容器名称
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetContianerByCert(X509Certificate2 cert)
        {
            string certConstainer = "";

            try
            {
                // Same parallel-list lookup as CheckPin; an unknown certificate or any failure
                // yields an empty string.
                int idx = listCert.IndexOf(cert);
                if (idx == -1) return "";

                certConstainer = listContainer[idx];
            }
            catch { }
            return certConstainer;
        }


        /// <summary>
        /// 获取证书的可信标识号
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCertTrustId(X509Certificate2 cert)
        {
            X509Extension ext = null;

            if (cert.Extensions.Count > 0)
            {
                X509ExtensionEnumerator ex = cert.Extensions.GetEnumerator();

                while (ex.MoveNext())
                {
                    Type type = ex.Current.GetType();
                    // The exact type name is compared, so extensions the framework exposes as a
                    // derived class, such as X509KeyUsageExtension, are skipped; only plain
                    // X509Extension objects are checked for the OID.
                    if (type.Name.Equals("X509Extension"))
                    {
                        ext = ex.Current as X509Extension;
                        // ext is reset to null on every non-matching OID, so after the loop a
                        // non-null ext means the OID was found.
                        if (ext.Oid.Value.Equals("1.2.86.21.1.3"))
                        {
                            break;
                        }
                        else
                            ext = null;
                    }
                }
                if (ext == null)
                {
                    return "";
                }
                // The raw extension bytes are read as ASCII; a 20-character result keeps its last
                // 18 characters, and any other length is returned whole.
                string value = Encoding.ASCII.GetString(ext.RawData);
                if (value.Length == 20)
                {
                    value = value.Substring(2);
                }
                return value;
            }
            else
                return "";
        }

        /// <summary>
        /// 获取证书的唯一编号
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetCertOnlyID(X509Certificate2 cert)
        {
            if (cert == null) return "";

            // The identifier from GetCertTrustId wins; only when it is empty does the subject key
            // identifier serve instead, with spaces stripped, e.g. "0A 1B 2C" becomes "0A1B2C".
            string onlyId = CertificateUtil.GetCertTrustId(cert);
            if (string.IsNullOrEmpty(onlyId))
            {
                onlyId = GetCertUserID(cert);
                // The ?? guards against null coming back from GetCertUserID or ConvertToHex.
                onlyId = (onlyId ?? "").Replace(" ", "");
            }
            return onlyId;
        }

    }
}
