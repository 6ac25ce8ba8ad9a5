/*
 * Handles X.509 certificates for the application: it shows the Windows certificate dialog, lets
 * the user pick a personal certificate, and keeps a static list of trusted CA certificates read
 * from the .p7b files in AppPreferences.CertFolder. LoadTrustCertChain fills ListCertInfo. The
 * chain lookups, trust checks and name searches read that list, so it must run before them and
 * again after files in the folder change. Certificates are linked through IDs in extensions: a
 * certificate's issuer ID is compared with a candidate issuer's user ID, each taken as the last 20
 * bytes of its extension in hex. A second trust source is a CertChain XML file at ConfigPath,
 * written by SaveCertChain_OBVAVAN and read by LoadTrustCertChain2.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

using BrimeTor.Util;
using BrimeTor.UI.Dialog;

using Org.BouncyCastle.X509;

using iTextSharp.text.pdf;
using iTextSharp.text.pdf.SM2;
using BrimeTor.Util.Cryptography;


public class CertificateUtil
{
    /// <summary>
    /// Native layout of the argument to CryptUIDlgViewCertificate. The struct is passed by
    /// reference to unmanaged code, so its fields must keep this order and these types, and dwSize
    /// is filled from Marshal.SizeOf before each call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct CRYPTUI_VIEWCERTIFICATE_STRUCT
    {
        internal uint dwSize;
        internal IntPtr hwndParent;
        internal uint dwFlags;
        [MarshalAs(UnmanagedType.LPTStr)]
        internal string szTitle;
        internal IntPtr pCertContext;
        internal IntPtr rgszPurposes;
        internal uint cPurposes;
        internal IntPtr pCryptProviderData;
        internal bool fpCryptProviderDataTrustedUsage;
        internal uint idxSigner;
        internal uint idxCert;
        internal bool fCounterSigner;
        internal uint idxCounterSigner;
        internal uint cStores;
        internal IntPtr rghStores;
        internal uint cPropSheetPages;
        internal IntPtr rgPropSheetPages;
        internal uint nStartPage;
    }

    /// <summary>
    /// Returns false on failure, and SetLastError lets Marshal.GetLastWin32Error read the cause
    /// afterwards. pfPropertiesChanged receives whether properties were edited in the dialog.
    /// </summary>
    [DllImport("CryptUI.dll", CharSet = CharSet.Auto, SetLastError = true)]
    public static extern bool CryptUIDlgViewCertificate(ref CRYPTUI_VIEWCERTIFICATE_STRUCT pCertViewInfo, ref bool pfPropertiesChanged);

    // ESealCrypto.dll's functions, served by its stand-in (stubs/ESealCrypto).
    public static int ESeal_VerifyCertificateSign_SM2(byte[] userCert, int userCertLen, byte[] CACert, int CACertLen) => ESealCrypto.ESeal_VerifyCertificateSign_SM2(userCert, userCertLen, CACert, CACertLen);

    /// <summary>
    /// Like the wrapper above it, this forwards its arguments unchanged to ESealCrypto and returns
    /// that int as is. VerifyCertChain_SM2 treats 0 from ESeal_VerifyCertificateSign_SM2 as success
    /// and anything else as failure.
    /// </summary>
    public static int VerifyElectronicSignature_SM2(byte[] orgDataHash, int orgDataLenth, byte[] sesSignature, int sesSignatureLenth) => ESealCrypto.VerifyElectronicSignature_SM2(orgDataHash, orgDataLenth, sesSignature, sesSignatureLenth);

    public static int ESeal_GetInfoFromSignature(byte[] sesSignature, int sesSignatureLenth, int id, byte[] outData, out int outDataLen) => ESealCrypto.ESeal_GetInfoFromSignature(sesSignature, sesSignatureLenth, id, outData, out outDataLen);

    /// <summary>
    /// HashUpdate, HashFinal and DestoryHashObj take no handle. So the hash object they act on is
    /// kept by ESealCrypto and is never passed through this class.
    /// </summary>
    public static int ESeal_CreateHashObj(byte[] cert, int certLen, string puID, int puIDLen) => ESealCrypto.ESeal_CreateHashObj(cert, certLen, puID, puIDLen);

    public static int ESeal_HashUpdate(byte[] partData, int partDataLen) => ESealCrypto.ESeal_HashUpdate(partData, partDataLen);

    public static int ESeal_HashFinal(byte[] outData, out int outDataLen) => ESealCrypto.ESeal_HashFinal(outData, out outDataLen);

    public static int ESeal_DestoryHashObj() => ESealCrypto.ESeal_DestoryHashObj();

    public static int ESeal_GetCertInfoExt(byte[] inData, int in_len, int nid, byte[] outData, out int out_len) => ESealCrypto.ESeal_GetCertInfoExt(inData, in_len, nid, outData, out out_len);


    /// <summary>
    /// A static initializer evaluates this once, when the class is first used, so later changes to
    /// AppPreferences.CommonApplicationDir do not move the file.
    /// </summary>
    public static string ConfigPath = AppPreferences.CommonApplicationDir + Globals.OBVAVAN_CONFIG;//配置文件位置
    /// <summary>
    /// Shared by every lookup below. LoadTrustCertChain clears and refills it, while AddCertFromP7b
    /// only appends, so calling AddCertFromP7b on its own can add certificates that are already
    /// loaded.
    /// </summary>
    public static List<CertInfo> ListCertInfo = new List<CertInfo>();//从配置文件读取CertInfo集合

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ViewCertificate()
    {
        try
        {
            // No dialog is shown when no user certificate is set.
            if (UserInfo.cert == null) return;
            CRYPTUI_VIEWCERTIFICATE_STRUCT certStruct = new CRYPTUI_VIEWCERTIFICATE_STRUCT();
            // The native API checks dwSize against the layout it expects, so this must be the
            // marshalled size, not a managed one.
            certStruct.dwSize = (uint)Marshal.SizeOf(certStruct);
            // Handle is the native certificate context the dialog displays, so UserInfo.cert must
            // stay alive until the call returns.
            certStruct.pCertContext = UserInfo.cert.Handle;
            certStruct.szTitle = "–≈ȨЧУ˽";
            certStruct.dwFlags = 0x00000010;//CRYPTUI_DISABLE_ADDTOSTORE
            certStruct.nStartPage = 0;

            bool fpropchanges = false;
            // Blocks until the dialog closes. The returned bool and fpropchanges are not used.
            CryptUIDlgViewCertificate(ref certStruct, ref fpropchanges);
        }
        catch (LocalException e)
        {
            // Only a LocalException reaches the user. Any other exception, such as a failure to
            // load CryptUI.dll, is dropped silently.
            ExceptionBox.Show(ErrorLevel.ERROR, e);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Works like the parameterless overload but for any certificate, and it passes a parent window
    /// so the dialog is owned by it. Every exception is swallowed.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void ViewCertificate(X509Certificate2 cert, IntPtr winhandle)
    {
        try
        {
            if (cert == null) return;

            CRYPTUI_VIEWCERTIFICATE_STRUCT certStruct = new CRYPTUI_VIEWCERTIFICATE_STRUCT();
            certStruct.dwSize = (uint)Marshal.SizeOf(certStruct);
            certStruct.pCertContext = cert.Handle;
            certStruct.szTitle = "–≈ȨЧУ˽";
            certStruct.dwFlags = 0x00000010;//CRYPTUI_DISABLE_ADDTOSTORE
            certStruct.nStartPage = 0;
            // winhandle may be IntPtr.Zero, in which case the dialog has no owner window.
            certStruct.hwndParent = winhandle;

            bool fpropchanges = false;
            CryptUIDlgViewCertificate(ref certStruct, ref fpropchanges);
        }
        catch { }
    }

    /// <summary>                 
    /// 获取单个证书                                                           
    /// </summary>
    /// <returns>X509Certificate2</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static X509Certificate2 SelectCert()
    {
        string title = "Вжносщг";
        string message = "";

        X509Certificate2 cert = null;

        // Only certificates in the current user's personal store are offered, and the store is
        // opened read-only.
        X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
        store.Open(OpenFlags.ReadOnly);
        X509Certificate2Collection certCol = store.Certificates;
        // SingleSelection lets the user pick one certificate. Cancelling gives an empty
        // collection, and the method then returns null.
        X509Certificate2Collection Col = X509Certificate2UI.SelectFromCollection(certCol, title, message, X509SelectionFlag.SingleSelection);
        if (Col.Count > 0)
        {
            // Count > 0 above guarantees that this single MoveNext lands on the chosen
            // certificate.
            X509Certificate2Enumerator certEnum = Col.GetEnumerator();
            certEnum.MoveNext();
            cert = certEnum.Current;
        }
        store.Close();

        return cert;
    }

    //读取信任证书链
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void LoadTrustCertChain()
    {
        try
        {
            // Clearing first means a reload drops certificates whose files were deleted. If
            // GetFiles then throws, the list stays empty and the error is only logged.
            ListCertInfo.Clear();

            string path = AppPreferences.CertFolder;
            string[] files = Directory.GetFiles(path);
            foreach (string file in files)
            {
                string name = Path.GetFileName(file);
                // Files whose names start with "GHCAB" are flagged false and all others true, and
                // every certificate read from that file carries the flag.
                bool bOBVAVAN = !name.StartsWith("GHCAB");
                // Names containing Globals.OBVAVAN_CONF are skipped as configuration. Every other
                // file is tried as PKCS#7, and a file that fails to read or decode is dropped
                // quietly inside AddCertFromP7b.
                if (!name.Contains(Globals.OBVAVAN_CONF)) //不是配置文件
                {
                    AddCertFromP7b(file, bOBVAVAN);
                }
            }
        }
        catch (Exception ex)
        {
            SystemLogger.Log("读取信任证书链失败!", ex);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<CertInfo> GetCertInfoList()
    {
        // Returns the live shared list, not a copy, so a caller that changes it changes what every
        // lookup sees.
        return ListCertInfo;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<CertInfo> GetCertInfoList(bool bRoot)
    {
        // Filters ListCertInfo by IsRoot. With an empty or unloaded list the result is an empty
        // list, never null.
        List<CertInfo> ret = new List<CertInfo>();
        try
        {
            foreach (CertInfo item in ListCertInfo)
            {
                if (item.IsRoot == bRoot)
                {
                    ret.Add(item);
                }
            }
            return ret;
        }
        catch
        {
            return ret;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void AddCertFromP7b(string p7bFile, bool bOBVAVAN)
    {
        // A failure to read the file is swallowed and adds nothing.
        try
        {
            var p7bdata = File.ReadAllBytes(p7bFile);
            AddCertFromP7b(p7bdata, bOBVAVAN);
        }
        catch { }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void AddCertFromP7b(byte[] data, bool bOBVAVAN)
    {
        // Every certificate in the PKCS#7 bag is added, and the IsRootCert result is passed as the
        // first constructor argument. A decode failure adds nothing, but a failure partway through
        // keeps the entries already added.
        try
        {
            var p7bCms = new SignedCms();
            // Decode accepts a certificate-only .p7b bag. Only its Certificates collection is used
            // here, and no signature is checked.
            p7bCms.Decode(data);

            var coll = p7bCms.Certificates;
            foreach (X509Certificate2 cert in coll)
            {
                bool bBigVendor = IsRootCert(cert); //根证书
                var info = new CertInfo(bBigVendor, bOBVAVAN, cert);
                ListCertInfo.Add(info);
            }
        }
        catch { }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void DeleteCertChain(X509Certificate2 cert)
    {
        if (cert == null) return;

        // Finds the first file in CertFolder whose PKCS#7 bag holds a certificate with the same
        // thumbprint as cert, deletes that file, and reloads ListCertInfo.
        try
        {
            string path = AppPreferences.CertFolder;
            string[] files = Directory.GetFiles(path);
            string P7bFile = "";
            foreach (string file in files)
            {
                // Every file is read in full before decoding is tried, and a read error ends the
                // whole search through the outer catch.
                var p7bdata = File.ReadAllBytes(file);
                var p7bCms = new SignedCms();
                try
                {
                    p7bCms.Decode(p7bdata);
                }
                catch
                {
                    continue; // not a chain file, such as the configuration file
                }

                var coll = p7bCms.Certificates;
                foreach (X509Certificate2 item in coll)
                {
                    // A thumbprint is a hash of the whole encoded certificate, so this matches
                    // that exact certificate, not just one with the same name.
                    if (item.Thumbprint.Equals(cert.Thumbprint))
                    {
                        P7bFile = file;
                        // This break leaves only the inner loop. The empty-string check below then
                        // stops the file loop.
                        break;
                    }
                }
                if (!P7bFile.Equals(""))
                {
                    break;
                }
            }

            File.Delete(P7bFile);
            // The reload is needed because ListCertInfo keeps the removed certificates until
            // LoadTrustCertChain runs again.
            LoadTrustCertChain();
        }
        catch { }
    }

    /// <summary>
    /// getRootCertFromP7b
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static X509Certificate2 GetRootCertFromP7b(byte[] data)
    {
        // Returns the first certificate in the bag that IsRootCert accepts, in the bag's stored
        // order. It returns null if none is accepted or the data does not decode.
        try
        {
            var p7bCms = new SignedCms();
            p7bCms.Decode(data);

            var coll = p7bCms.Certificates;
            foreach (X509Certificate2 cert in coll)
            {
                if (IsRootCert(cert))
                {
                    return cert;
                }
            }
            return null;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// getOrgCertFromP7b
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static X509Certificate2 GetOrgCertFromP7b(string file)
    {
        try
        {
            // Reads the file and passes the bytes to the byte overload. An unreadable file gives
            // null.
            byte[] data = File.ReadAllBytes(file);
            return GetOrgCertFromP7b(data);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// getOrgCertFromP7b
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static X509Certificate2 GetOrgCertFromP7b(byte[] data)
    {
        try
        {
            // The org certificate is the non-root entry whose issuer ID equals this root's user
            // ID. Without a root, IsOrgCert rejects every entry and the result is null.
            X509Certificate2 rootCert = GetRootCertFromP7b(data);

            var p7bCms = new SignedCms();
            // The data is decoded a second time here because GetRootCertFromP7b returns only the
            // certificate, not the collection.
            p7bCms.Decode(data);

            X509Certificate2Collection coll = p7bCms.Certificates;
            foreach (X509Certificate2 cert in coll)
            {
                if (!IsRootCert(cert))
                {
                    if (IsOrgCert(rootCert, cert))
                    {
                        return cert;
                    }
                }
            }

            return null;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// getFirstCertFromP7b
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static X509Certificate2 GetFirstCertFromP7b(byte[] data)
    {
        // Returns the bag's first certificate by index, whatever its kind. An empty bag makes the
        // indexer throw, which gives null.
        try
        {
            X509Certificate2 rootCert = GetRootCertFromP7b(data);
            var p7bCms = new SignedCms();
            p7bCms.Decode(data);

            return p7bCms.Certificates[0];
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// isRepeatFile
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsRepeatFile(byte[] data)
    {
        try
        {
            // The data counts as a duplicate when a file in CertFolder, without its extension, is
            // named exactly like the org certificate's CN. For example, a CN of Foo matches
            // Foo.p7b. Names with the GHCAB prefix are compared unchanged, unlike in the string
            // overload.
            X509Certificate2 cert = GetOrgCertFromP7b(data);
            string userName = GetCertUser(cert);

            string path = AppPreferences.CertFolder;
            string[] files = Directory.GetFiles(path);
            foreach (string file in files)
            {
                string certName = Path.GetFileNameWithoutExtension(file);
                if (certName.Equals(userName))
                {
                    return true;
                }
            }
            return false;
        }
        catch
        {
            return false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsRepeatFile(string fileName)
    {
        try
        {
            // Compares fileName with each file's base name after a leading GHCAB is removed, so
            // both GHCABFoo.p7b and Foo.p7b match Foo. List.Contains uses ordinal string equality,
            // so the match is case-sensitive.
            string path = AppPreferences.CertFolder;
            string[] files = Directory.GetFiles(path);

            List<string> listFile = new List<string>();
            foreach (string file in files)
            {
                string certName = Path.GetFileNameWithoutExtension(file);
                if (certName.StartsWith("GHCAB"))
                {
                    // GHCAB has five characters, so Substring(5) removes exactly that prefix.
                    certName = certName.Substring(5);
                }
                listFile.Add(certName);
            }
            if (listFile.Contains(fileName))
            {
                return true;
            }
            return false;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// deleteRepeatFile
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void DeleteRepeatFile()
    {
        try
        {
            // Works in two passes. The first collects the base names of files without the GHCAB
            // prefix, and the second deletes the first prefixed file whose name, with the prefix
            // removed, is among them. Example: with Foo.p7b and GHCABFoo.p7b present, GHCABFoo.p7b
            // is deleted and Foo.p7b kept. At most one file goes per call, and ListCertInfo is not
            // reloaded.
            string path = AppPreferences.CertFolder;
            string[] files = Directory.GetFiles(path);
            List<string> listFile = new List<string>();
            foreach (string file in files)
            {
                string certName = Path.GetFileNameWithoutExtension(file);
                if (!certName.StartsWith("GHCAB"))
                {
                    listFile.Add(certName);
                }
            }

            string delFile = null;
            foreach (string file in files)
            {
                string certName = Path.GetFileNameWithoutExtension(file);
                if (certName.StartsWith("GHCAB"))
                {
                    certName = certName.Substring(5);
                    if (listFile.Contains(certName))
                    {
                        delFile = file;
                        break;
                    }
                }
            }

            if (delFile == null)
                return;

            File.Delete(delFile);
        }
        catch { }
    }

    /// <summary>
    /// deleteGDCAP7bFile
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void DeleteOBVAVAN_P7bFile()
    {
        try
        {
            // Deletes every file in CertFolder whose name neither contains Globals.OBVAVAN_CONF
            // nor starts with GHCAB. A failed delete ends the loop and leaves the remaining files
            // in place. ListCertInfo is not reloaded.
            string path = AppPreferences.CertFolder;
            string[] files = Directory.GetFiles(path);
            foreach (string file in files)
            {
                string certName = Path.GetFileName(file);
                if (!certName.Contains(Globals.OBVAVAN_CONF) &&
                    !certName.StartsWith("GHCAB"))
                {
                    File.Delete(file);
                }
            }
        }
        catch { }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetUserNameFromP7b(string file)
    {
        try
        {
            byte[] data = File.ReadAllBytes(file);
            return GetUserNameFromP7b(data);
        }
        catch
        {
            return "";
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetUserNameFromP7b(byte[] data)
    {
        try
        {
            // The org certificate's CN is preferred. When the bag has no matching root and org
            // pair, the first certificate's CN is used, and an empty bag ends as an empty string.
            X509Certificate2 cert = GetOrgCertFromP7b(data);
            if (cert == null)
            {
                cert = GetFirstCertFromP7b(data);
            }

            string changeName = GetCertUser(cert);
            return changeName;
        }
        catch
        {
            return "";
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCertUser(X509Certificate2 cert)
    {
        try
        {
            if (cert == null) return "";

            //取得用户名
            Match match = Regex.Match(cert.Subject, @"CN=(.+?),");
            // The lazy (.+?) stops at the first comma, so for "CN=Foo, O=Bar" the value is Foo. A
            // failed match gives an empty group value, not null.
            string delSubject = match.Groups[1].Value;

            // When CN is the last comma-separated part, or the subject uses slash separators, the
            // first pattern finds nothing. The second pattern then takes everything after /CN= up
            // to the end.
            if (string.IsNullOrEmpty(delSubject))
            {
                match = Regex.Match(cert.Subject, @"/CN=(.+)");
                delSubject = match.Groups[1].Value;
            }

            return delSubject;
        }
        catch
        {
            return "";
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCertIssuer(X509Certificate2 cert)
    {
        try
        {
            if (cert == null)
                return "";

            // Only the comma form is tried here. An issuer whose CN comes last or uses slash
            // separators therefore gives an empty string, unlike GetCertUser.
            Match match = Regex.Match(cert.Issuer, @"CN=(.+?),");
            string delSubject = match.Groups[1].Value;
            return delSubject;
        }
        catch
        {
            return "";
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCertIssuerID(X509Certificate2 cert)
    {
        try
        {
            // Looks for the extension with OID 1.2.86.11.7.2 and returns its last 20 bytes as 40
            // uppercase hex digits, which is compared against an issuer's GetCertUserID. A null
            // certificate returns null and a missing extension returns an empty string. Raw data
            // shorter than 20 bytes gives null from ConvertToHex.
            if (cert == null) return null;

            X509ExtensionEnumerator ext = cert.Extensions.GetEnumerator();
            while (ext.MoveNext())
            {
                X509Extension tmp = ext.Current;
                if (tmp.Oid.Value.Equals("1.2.86.11.7.2"))
                {
                    string certID = ConvertToHex(tmp.RawData, 20);
                    return certID;
                }
            }
            return "";
        }
        catch
        {
            return "";
        }
    }

    //获取ID——去除末尾后缀
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCertOnlyID(X509Certificate2 cert)
    {
        if (cert == null) return "";
        // The trust ID extension wins. Only when it is absent or empty is the hex user ID used
        // instead, with every occurrence of Globals.SUFFIX_ID removed.
        string certOnlyId = GetCertTrustId(cert);
        if (string.IsNullOrEmpty(certOnlyId))
        {
            certOnlyId = GetCertUserID(cert);
            certOnlyId = certOnlyId.Replace(Globals.SUFFIX_ID, "");
        }

        return certOnlyId;
    }

    //获取ID
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCertUserID(X509Certificate2 cert)
    {
        try
        {
            // Uses the same scheme as GetCertIssuerID but with OID 1.2.86.11.7.1. IsOrgCert, the
            // chain walks and the system-store search all rely on the two giving comparable
            // 40-digit hex strings.
            if (cert == null) return null;

            X509ExtensionEnumerator ext = cert.Extensions.GetEnumerator();
            while (ext.MoveNext())
            {
                X509Extension tmp = ext.Current;
                if (tmp.Oid.Value.Equals("1.2.86.11.7.1"))
                {
                    string certID = ConvertToHex(tmp.RawData, 20);
                    return certID;
                }
            }
            return "";
        }
        catch
        {
            return "";
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCertAlgName(X509Certificate2 cert)
    {
        try
        {
            if (cert == null) return null;

            // Maps three signature algorithm OIDs to Globals names by exact string match. Any
            // other OID returns an empty string, and a null certificate returns null.
            string alg = cert.SignatureAlgorithm.Value;
            string algName = "";
            if (alg == "1.2.840.113549.1.1.4")
            {
                algName = Globals.SIGN_RSA_SHA1;
            }
            else if (alg == "1.2.840.113549.1.1.5")
            {
                algName = Globals.SIGN_RSA_SHA1_1;
            }
            else if (alg == "1.2.840.10045.4.3.2")
            {
                algName = Globals.SIGN_SM_SM3_SM2;
            }
            return algName;
        }
        catch (Exception ex)
        {
            SystemLogger.Log("获取证书算法标识!", ex);
            return "";
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCertTrustId(X509Certificate2 cert)
    {
        X509Extension ext = null;
        // There is no catch here, so any exception raised while reading the certificate reaches
        // the caller.
        if (cert.Extensions.Count > 0)
        {
            X509ExtensionEnumerator itr = cert.Extensions.GetEnumerator();
            while (itr.MoveNext())
            {
                Type tmp = itr.Current.GetType();
                // Only extensions whose runtime type is exactly X509Extension are checked. Typed
                // subclasses such as X509KeyUsageExtension fail this name test and are skipped.
                if (tmp.Name.Equals("X509Extension"))
                {
                    ext = itr.Current;
                    if (ext.Oid.Value.Equals("1.2.156.10260.4.1.1"))
                    {
                        break;
                    }
                    // Resetting to null means ext still holds a value after the loop only when OID
                    // 1.2.156.10260.4.1.1 was found.
                    ext = null;
                }
            }

            if (ext == null)
            {
                return "";
            }

            // The raw bytes are read as ASCII text. A 20-character result loses its first two
            // characters, leaving 18, and a result of any other length is returned whole.
            string trustId = System.Text.Encoding.ASCII.GetString(ext.RawData);
            if (trustId.Length == 20)
            {
                trustId = trustId.Substring(2);
            }
            return trustId;
        }
        else
        {
            return "";
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsRootCert(X509Certificate2 cert)
    {
        try
        {
            // A certificate counts as root when the CN of its subject equals the CN of its issuer,
            // using the comma-terminated pattern. No signature is checked. A CN that is not
            // followed by a comma captures as an empty string.
            if (cert == null) return false;

            Match match = Regex.Match(cert.Subject, @"CN=(.+?),");
            string delSubject = match.Groups[1].Value;

            match = Regex.Match(cert.Issuer, @"CN=(.+?),");
            string delIssuer = match.Groups[1].Value;

            bool bRootCert = delIssuer.Equals(delSubject);
            return bRootCert;
        }
        catch
        {
            return false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsOrgCert(X509Certificate2 rootCert, X509Certificate2 cert)
    {
        try
        {
            // True when cert's issuer ID equals rootCert's user ID, with no signature check. A
            // null root gives false, and an exception from the comparison is caught and also gives
            // false.
            if (rootCert == null) return false;

            string x = GetCertUserID(rootCert);
            string y = GetCertIssuerID(cert);

            bool bOrgCert = x.Equals(y);
            return bOrgCert;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>                                                         
    /// 判断cert 是否是签名证书                                                     
    /// </summary>
    /// <param name="cert">X509Certificate2</param>
    /// <returns>bool</returns>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsSignKey(X509Certificate2 cert)
    {
        try
        {
            X509ExtensionEnumerator ext = cert.Extensions.GetEnumerator();
            while (ext.MoveNext())
            {
                X509Extension tmp = ext.Current;
                string subType = tmp.Oid.Value;
                if (subType.Equals("2.5.29.15"))
                {
                    // If this extension is not the typed X509KeyUsageExtension, the cast gives
                    // null and the next line throws, which the catch turns into false.
                    X509KeyUsageExtension keyUsage = tmp as X509KeyUsageExtension;
                    string keyType = keyUsage.KeyUsages.ToString();
                    if (keyType.Contains("DigitalSignature"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        catch
        {
            return false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static CertChainInfo GetCertChain2(X509Certificate2 cert)
    {
        try
        {
            // The XML chain file is tried first. The system stores are used when that file cannot
            // be loaded or when no entry's OrgCA has a user ID equal to cert's issuer ID.
            CertChain certChain = LoadTrustCertChain2();
            if (certChain == null) return GetCertChainFromSys(cert);
            string lastCertID = GetCertIssuerID(cert);

            string certID = "";
            foreach (CertChainInfo item in certChain.listCertChain)
            {
                byte[] rootData = Convert.FromBase64String(item.OrgCA);
                // Each OrgCA is Base64 DER as SaveCertChain_OBVAVAN writes it. A malformed entry
                // throws, and the whole method then returns null without trying the remaining
                // entries.
                X509Certificate2 tmpCert = new X509Certificate2(rootData);
                certID = GetCertUserID(tmpCert);
                if (lastCertID.Equals(certID))
                {
                    return item;
                }
            }

            return GetCertChainFromSys(cert);
        }
        catch
        {
            return null;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static CertInfo GetCertInfo(List<CertInfo> certList, bool bRoot)
    {
        try
        {
            // Returns the first entry, in list order, whose IsRoot equals bRoot, or null if there
            // is none.
            foreach (CertInfo item in certList)
            {
                if (item.IsRoot == bRoot)
                {
                    return item;
                }
            }
            return null;
        }
        catch
        {
            return null;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<CertInfo> GetCertChainByID(string certID)
    {
        try
        {
            // Walks upward from an ID. It finds the first ListCertInfo entry whose UserID equals
            // the key, adds it, and then uses that certificate's issuer ID as the next key. It
            // stops once a root entry is added or a key matches nothing, so the result can be
            // partial or empty.
            var listCertInfo = new List<CertInfo>();
            string tmpCertId = "";
            string certUserID_key = certID;
            X509Certificate2 cert = null;
            bool bRoot = false, bGet = false;
            while (!bRoot)
            {
                bGet = false;
                // On the first pass cert is still null, so the caller's certID is the key. Later
                // passes follow the issuer of the previous match.
                certUserID_key = cert != null ? GetCertIssuerID(cert) : certUserID_key;
                foreach (CertInfo crtinfo in ListCertInfo)
                {
                    tmpCertId = crtinfo.UserID;
                    if (certUserID_key.Equals(tmpCertId))
                    {
                        listCertInfo.Add(crtinfo);
                        cert = crtinfo.cert;
                        bRoot = crtinfo.IsRoot;
                        bGet = true;
                        break;
                    }
                }
                if (!bGet)
                {
                    break;
                }
            }
            return listCertInfo;
        }
        catch
        {
            return null;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<CertInfo> GetCertChain(X509Certificate2 cert)
    {
        try
        {
            // The walk starts from cert's issuer, so cert itself is not in the result. Entries are
            // added from the immediate issuer up to the root, and the walk ends at a root or when
            // no candidate verifies.
            var listCertInfo = new List<CertInfo>();
            string userId = "";
            string certId = "";
            string tmpId = "";
            string name = "";
            bool bRoot = false;
            while (!bRoot)
            {
                userId = GetCertIssuerID(cert);
                certId = GetCertIssuer(cert);
                bool bGet = false;
                foreach (CertInfo crtinfo in ListCertInfo)
                {
                    tmpId = crtinfo.UserID;
                    name = crtinfo.UserName;
                    // A candidate is picked by issuer ID or by its UserName equalling cert's
                    // issuer CN. It is accepted only if its public key verifies cert's signature,
                    // so an ID or name clash alone does not link the chain.
                    if ((userId.Equals(tmpId) || certId.Equals(name)) && IsSignedBy(cert, crtinfo.cert))
                    {
                        listCertInfo.Add(crtinfo);
                        bRoot = crtinfo.IsRoot;
                        // The accepted issuer becomes the next certificate whose own issuer is
                        // searched for.
                        cert = crtinfo.cert;
                        bGet = true;
                        break;
                    }
                }
                if (!bGet)
                {
                    break;
                }
            }
            return listCertInfo;
        }
        catch
        {
            return null;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static X509Certificate2 GetCertByName(string name)
    {
        try
        {
            // Each entry's UserName is compared exactly and case-sensitively, and the first match
            // wins.
            foreach (CertInfo crtInfo in ListCertInfo)
            {
                if (crtInfo.UserName.Equals(name))
                {
                    return crtInfo.cert;
                }
            }
            return null;
        }
        catch
        {
            return null;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static CertChainInfo GetCertChainFromSys(X509Certificate2 cert)
    {
        try
        {
            // Searches the current user's stores in two steps. First the intermediate CA store for
            // a certificate whose user ID equals cert's issuer ID, then the root store for one
            // whose user ID equals that certificate's issuer ID.
            string certId = GetCertIssuerID(cert);
            string tmpCertID = "";

            X509Certificate2 orgCert = null;
            X509Certificate2 rootCert = null;
            X509Store store;
            X509Certificate2Collection coll;

            store = new X509Store(StoreName.CertificateAuthority, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            coll = store.Certificates;
            foreach (X509Certificate2 ex in coll)
            {
                tmpCertID = GetCertUserID(ex);
                if (certId.Equals(tmpCertID))
                {
                    orgCert = ex;
                    break;
                }
            }

            store = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            coll = store.Certificates;
            // If either search finds nothing, the steps below fail and the method returns null
            // through the catch.
            certId = GetCertIssuerID(orgCert);
            foreach (X509Certificate2 ex in coll)
            {
                tmpCertID = GetCertUserID(ex);
                if (certId.Equals(tmpCertID))
                {
                    rootCert = ex;
                    break;
                }
            }

            string sOrgCert = System.Convert.ToBase64String(orgCert.RawData, 0, orgCert.RawData.Length);
            string sRootCert = System.Convert.ToBase64String(rootCert.RawData, 0, rootCert.RawData.Length);
            // Fills the same CertChainInfo shape the XML file uses, with Base64 DER for each
            // certificate and GetCertUser's CN as its name.
            CertChainInfo chainInfo = new CertChainInfo();
            chainInfo.RootCAName = GetCertUser(rootCert);
            chainInfo.OrgCAName = GetCertUser(orgCert);
            chainInfo.OrgCA = sOrgCert;
            chainInfo.RootCA = sRootCert;
            return chainInfo;
        }
        catch
        {
            return null;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsTrustCert2(X509Certificate2 cert)
    {
        try
        {
            // cert is trusted when an OrgCA in the XML chain file has cert's issuer ID and its key
            // verifies cert's signature. Only that one level is checked. A missing file leaves
            // certChain null, and the exception that follows returns false.
            CertChain certChain = LoadTrustCertChain2();
            string certId = GetCertIssuerID(cert);

            string certID = "";
            foreach (CertChainInfo item in certChain.listCertChain)
            {
                byte[] rootData = Convert.FromBase64String(item.OrgCA);
                X509Certificate2 tmpCert = new X509Certificate2(rootData);
                certID = GetCertUserID(tmpCert);
                if (certId.Equals(certID) && IsSignedBy(cert, tmpCert))
                {
                    return true;
                }
            }
            return false;
        }
        catch
        {
            return false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsTrustCert(X509Certificate2 cert)
    {
        try
        {
            // Checks one level against ListCertInfo. Any loaded certificate, root or not, that
            // matches by ID or CN and verifies cert's signature makes cert trusted. The issuer's
            // own chain, validity dates and revocation are not checked here.
            string certId = GetCertIssuerID(cert);
            string issuer = GetCertIssuer(cert);

            string tmpCertID = "";
            string tmpIssuer = "";
            foreach (CertInfo item in ListCertInfo)
            {
                tmpCertID = item.UserID;
                tmpIssuer = item.UserName;
                // A matching ID or name only picks the candidate; it must also have signed cert.
                if ((certId.Equals(tmpCertID) || tmpIssuer.Equals(issuer)) && IsSignedBy(cert, item.cert))
                {
                    return true;
                }
            }
            return false;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>Whether issuer's public key verifies the signature on cert.</summary>
    private static bool IsSignedBy(X509Certificate2 cert, X509Certificate2 issuer)
    {
        try
        {
            // Both certificates are reparsed with BouncyCastle, whose Verify throws on a bad
            // signature. Any exception here means false.
            X509CertificateParser parser = new X509CertificateParser();
            parser.ReadCertificate(cert.RawData).Verify(parser.ReadCertificate(issuer.RawData).GetPublicKey());
            return true;
        }
        catch
        {
            return false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsCertOutOfDate(X509Certificate2 cert)
    {
        try
        {
            // Returns true only when the current local time lies strictly between NotBefore and
            // NotAfter, and false for a null certificate. Both properties are in local time, so
            // they compare directly with DateTime.Now.
            if (cert == null) return false;

            DateTime tmpStart = cert.NotBefore;
            DateTime tmpEnd = cert.NotAfter;
            bool bValid = false;
            if (tmpStart < DateTime.Now && tmpEnd > DateTime.Now)
            {
                bValid = true;
            }
            return bValid;
        }
        catch
        {
            return false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<X509Certificate2> GetCertFromP7b(string p7bFile)
    {
        try
        {
            // Returns every certificate in the file's bag in stored order. An empty bag gives an
            // empty list, while a read or decode failure gives null.
            var listCert = new List<X509Certificate2>();
            var p7bdata = File.ReadAllBytes(p7bFile);
            var p7bCms = new SignedCms();
            p7bCms.Decode(p7bdata);
            if (p7bCms.Certificates.Count > 0)
            {
                var coll = p7bCms.Certificates;
                foreach (X509Certificate2 cert in coll)
                {
                    listCert.Add(cert);
                }
            }
            return listCert;
        }
        catch
        {
            return null;
        }
    }


    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void SaveCertChain_OBVAVAN()
    {
        try
        {
            // Builds three chain entries from fixed file names in CertFolder and writes them to
            // ConfigPath, where LoadTrustCertChain2 reads them. Root certificates fill RootCA and
            // RootCAName and all others fill OrgCA and OrgCAName, so a later certificate of the
            // same kind overwrites an earlier one.
            CertChain certChain = new CertChain();
            CertChainInfo certChainInfo = new CertChainInfo();
            string file = AppPreferences.CertFolder + @"\个人一级-2011版.p7b";
            // A missing file makes GetCertFromP7b return null and the foreach throws. The catch
            // rethrows to the caller, so nothing is saved.
            List<X509Certificate2> listCert = GetCertFromP7b(file);
            foreach (X509Certificate2 cert in listCert)
            {
                if (IsRootCert(cert))
                {
                    string sRootCert = System.Convert.ToBase64String(cert.RawData, 0, cert.RawData.Length);
                    certChainInfo.RootCA = sRootCert;
                    certChainInfo.RootCAName = GetCertUser(cert);
                }
                else
                {
                    string sOrgCert = System.Convert.ToBase64String(cert.RawData, 0, cert.RawData.Length);
                    certChainInfo.OrgCA = sOrgCert;
                    certChainInfo.OrgCAName = GetCertUser(cert);
                }
            }
            certChain.listCertChain.Add(certChainInfo);

            file = AppPreferences.CertFolder + @"\企业二级-2011版.p7b";
            CertChainInfo certChainInfo2 = new CertChainInfo();
            listCert = GetCertFromP7b(file);
            foreach (X509Certificate2 cert in listCert)
            {
                if (IsRootCert(cert))
                {
                    string sOrgCert = System.Convert.ToBase64String(cert.RawData, 0, cert.RawData.Length);
                    certChainInfo2.RootCA = sOrgCert;
                    certChainInfo2.RootCAName = GetCertUser(cert);
                }
                else
                {
                    string sRootCert = System.Convert.ToBase64String(cert.RawData, 0, cert.RawData.Length);
                    certChainInfo2.OrgCA = sRootCert;
                    certChainInfo2.OrgCAName = GetCertUser(cert);
                }
            }
            certChain.listCertChain.Add(certChainInfo2);

            file = AppPreferences.CertFolder + @"\企业一级-2011版.p7b";
            CertChainInfo certChainInfo3 = new CertChainInfo();
            listCert = GetCertFromP7b(file);
            // The third entry pairs the first certificate of this file with the certificates of
            // the next file. An empty first file makes this index throw.
            X509Certificate2 rootCert2 = listCert[0];

            file = AppPreferences.CertFolder + @"\企业二级-2011版2.p7b";
            listCert = GetCertFromP7b(file);
            // The borrowed certificate is appended last, and the loop below sorts it into RootCA
            // only if IsRootCert accepts it.
            listCert.Add(rootCert2);

            foreach (X509Certificate2 cert in listCert)
            {
                if (IsRootCert(cert))
                {
                    string sRootCert = System.Convert.ToBase64String(cert.RawData, 0, cert.RawData.Length);
                    certChainInfo3.RootCA = sRootCert;
                    certChainInfo3.RootCAName = GetCertUser(cert);
                }
                else
                {
                    string sOrgCert = System.Convert.ToBase64String(cert.RawData, 0, cert.RawData.Length);
                    certChainInfo3.OrgCA = sOrgCert;
                    certChainInfo3.OrgCAName = GetCertUser(cert);
                }
            }
            certChain.listCertChain.Add(certChainInfo3);
            // Saving happens only after all three entries are built, so a failure anywhere earlier
            // leaves any existing file untouched.
            ObjectXMLSerializer<CertChain>.Save(certChain, ConfigPath);
        }
        catch (Exception e)
        {
            throw e;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static CertChain LoadTrustCertChain2()
    {
        try
        {
            // The missing-file case throws only to reach the catch below. Callers therefore see
            // null alike for a missing file, an unreadable one or bad XML.
            if (!File.Exists(ConfigPath))
            {
                throw new LocalException(3001, "Message.FOLDER_NOT_EXIST");
            }

            CertChain certChain = ObjectXMLSerializer<CertChain>.Load(ConfigPath);
            return certChain;
        }
        catch
        {
            return null;
        }
    }

    //截取后面20个字节
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string ConvertToHex(byte[] RawData, int len)
    {
        try
        {
            // Copies the last len bytes and writes them as uppercase hex, with BitConverter's
            // dashes removed. Example: raw data ending in 0x0A 0xFF with len 2 gives "0AFF". Data
            // shorter than len makes the source index negative, so Array.Copy throws and null is
            // returned.
            byte[] _len = new byte[len];
            Array.Copy(RawData, RawData.Length - _len.Length, _len, 0, _len.Length);
            string str = BitConverter.ToString(_len);
            str = str.Replace("-", "");
            return str;
        }
        catch
        {
            return null;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static X509Certificate2 ConvertToX509Certificate2(Org.BouncyCastle.X509.X509Certificate cert)
    {
        try
        {
            // Round-trips through the DER encoding, so the result is a separate .NET object. A
            // null argument or a bad encoding gives null.
            byte[] certData = cert.GetEncoded();
            X509Certificate2 cert2 = new X509Certificate2(certData);
            return cert2;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// 将X509Certificate2转换成BouncyCastle的X509Certificate
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Org.BouncyCastle.X509.X509Certificate ConvertToX509Certificate_BC(X509Certificate2 cert)
    {
        // There is no catch here, so exceptions from the parse reach the caller.
        Org.BouncyCastle.X509.X509CertificateParser certificateParser = new X509CertificateParser();

        Org.BouncyCastle.X509.X509Certificate x509user = certificateParser.ReadCertificate(cert.RawData);
        return x509user;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool IsSM2Cert(X509Certificate2 cert)
    {
        try
        {
            // Compares the signing method AlgorithmID reports with SDG_SM3_SM2. Any exception
            // there counts as not SM2.
            bool bSm2Cert = AlgorithmID.GetSginMethod(cert).Equals(AlgorithmID.SDG_SM3_SM2);
            return bSm2Cert;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// 验证证书链
    /// </summary>
    /// <param name="cert">签名证书</param>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool VerifyCertChain_RSA(X509Certificate2 cert)
    {
        try
        {
            // Builds the chain from the Windows stores alone, so it succeeds only when the
            // certificate chains to a trusted root and every certificate is valid now. Revocation
            // is not checked, and key usage mismatches are ignored.
            X509Chain chain = new X509Chain();
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EndCertificateOnly;
            chain.ChainPolicy.VerificationTime = DateTime.Now;
            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.IgnoreWrongUsage;

            bool retVal = chain.Build(cert);
            return retVal;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// 验证证书链
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool VerifyCertChain_RSA(List<X509Certificate2> certs)
    {
        try
        {
            // certs must run from the end-entity certificate at index 0 to the expected root last.
            // All of them go into ExtraStore so the builder can use them even if they are absent
            // from the system stores.
            X509Chain chain = new X509Chain();
            int i;
            X509Certificate2 tmp;
            for (i = 0; i < certs.Count; i++)
            {
                tmp = certs[i];
                chain.ChainPolicy.ExtraStore.Add(tmp);
            }

            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            chain.ChainPolicy.RevocationFlag = X509RevocationFlag.EndCertificateOnly;
            chain.ChainPolicy.VerificationTime = DateTime.Now;
            // Expired or not-yet-valid certificates pass here, unlike in the single-certificate
            // overload.
            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.IgnoreNotTimeValid | X509VerificationFlags.AllowUnknownCertificateAuthority | X509VerificationFlags.IgnoreWrongUsage;

            // An empty list throws here, which returns false.
            X509Certificate2 userCert = certs[0];
            bool retVal = chain.Build(userCert);//检查证书是否正确
            // An unknown CA is allowed because the root comes from the trust list, not the system
            // store; the chain must then end at that root and not stop short of it.
            return retVal && chain.ChainElements[chain.ChainElements.Count - 1].Certificate.Equals(certs[certs.Count - 1]);
        }
        catch
        {
            return false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetOcspByCert(X509Certificate2 cert)
    {
        try
        {
            // Looks up the OCSP address in a fixed table keyed by the certificate's issuer ID. An
            // ID missing from the table leaves url null from TryGetValue. A null ID throws into
            // the catch, which returns an empty string.
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add("1.2.156.10260.4.1.940", "http://ssz.obvavan.com.cn:8800/obvavan/ocsp");
            map.Add("1.2.156.10260.4.1.945", "http://ssz.obvavan.com.cn:8800/obvavan/ocsp");
            map.Add("1.2.156.10260.4.1.4129", "http://ssz.obvavan.com.cn:8800/obvavan/ocsp");

            string certID = GetCertIssuerID(cert);
            string url = "";
            map.TryGetValue(certID, out url);
            return url;
        }
        catch
        {
            return "";
        }
    }

    /// <summary>
    /// 验证SM2证书链
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool VerifyCertChain_SM2(List<X509Certificate2> certs)
    {
        try
        {
            // Each certificate is exported as DER bytes for the native check.
            List<byte[]> listCert = new List<byte[]>();
            int i;
            X509Certificate2 tmp;
            byte[] data;
            for (i = 0; i < certs.Count; i++)
            {
                tmp = certs[i];
                data = tmp.Export(X509ContentType.Cert);
                listCert.Add(data);
            }

            // Each certificate is checked against the next one as its issuer, and the last against
            // itself as a self-signed root. Example with [user, org, root]: user is checked by
            // org, org by root, and root by root. Any nonzero result stops with false. An empty
            // list skips the loop and ret stays 1, so the result is false.
            int ret = 1;
            for (int j = 0; j < listCert.Count; j++)
            {
                if (j == listCert.Count - 1)
                {
                    ret = CertificateUtil.ESeal_VerifyCertificateSign_SM2(listCert[j], listCert[j].Length, listCert[j], listCert[j].Length);
                }
                else
                {
                    ret = CertificateUtil.ESeal_VerifyCertificateSign_SM2(listCert[j], listCert[j].Length, listCert[j + 1], listCert[j + 1].Length);
                }
                //验证失败
                if (ret != 0)
                {
                    return false;
                }
            }
            return ret == 0;
        }
        catch (Exception)
        {
            return false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static bool VerifyCertChain_SM2(X509Certificate2 cert)
    {
        try
        {
            // GetCertChain returns issuers from the immediate one up to the root, which is the
            // order the list overload needs once cert is put in front. A null result throws at
            // Count, is logged and gives false.
            List<CertInfo> certChain = GetCertChain(cert);
            List<X509Certificate2> list = new List<X509Certificate2>();
            int i;
            CertInfo tmp;
            for (i = 0; i < certChain.Count; i++)
            {
                tmp = certChain[i];
                list.Add(tmp.cert);
            }
            // The certificate itself heads a chain that was found; with none found, the list
            // stays empty and the check fails.
            if (list.Count > 0)
            {
                list.Insert(0, cert);
            }
            bool ret = VerifyCertChain_SM2(list);
            return ret;
        }
        catch (Exception e)
        {
            SystemLogger.Log("验证SM2证书链失败！", e);
            return false;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static List<Org.BouncyCastle.X509.X509Certificate> GetCertChainList(X509Certificate2 cert)
    {
        try
        {
            // Builds the BouncyCastle list in the order user, org, root. When the chain lookup
            // fails, or it lacks either an org or a root certificate, only the user certificate is
            // returned.
            X509CertificateParser certificateParser = new X509CertificateParser();
            List<Org.BouncyCastle.X509.X509Certificate> certificateList = new List<Org.BouncyCastle.X509.X509Certificate>();

            Org.BouncyCastle.X509.X509Certificate x509user = certificateParser.ReadCertificate(cert.RawData);

            List<CertInfo> certChain = GetCertChain(cert);
            if (certChain == null)
            {
                certificateList.Add(x509user);
                return certificateList;
            }

            X509Certificate2 orgCert = null;
            X509Certificate2 rootCert = null;
            // With more than one non-root entry, the last one seen becomes orgCert.
            foreach (CertInfo certInfo in certChain)
            {
                if (certInfo.IsRoot)
                {
                    rootCert = certInfo.cert;
                }
                else
                {
                    orgCert = certInfo.cert;
                }
            }

            if (orgCert != null && rootCert != null)
            {
                Org.BouncyCastle.X509.X509Certificate x509root = certificateParser.ReadCertificate(rootCert.RawData);
                Org.BouncyCastle.X509.X509Certificate x509org = certificateParser.ReadCertificate(orgCert.RawData);
                certificateList.Add(x509user);
                certificateList.Add(x509org);
                certificateList.Add(x509root);
            }
            else
            {
                certificateList.Add(x509user);
            }

            return certificateList;
        }
        catch (Exception e)
        {
            SystemLogger.Log("獲取證書鏈失敗！", e);
            return null;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetPublicKey2(X509Certificate2 cert)
    {
        if (cert == null)
        {
            return null;
        }
        // EncodedKeyValue holds only the subject's public key bits, without the algorithm
        // identifier, and they are returned as Base64.
        byte[] pubKey = cert.PublicKey.EncodedKeyValue.RawData;
        string sPubKey = Convert.ToBase64String(pubKey);
        return sPubKey;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetPublicKey(X509Certificate2 cert2)
    {
        if (cert2 == null)
        {
            return null;
        }
        // Goes through BouncyCastle and SM2CertUtil.getRawPub, then Base64-encodes whatever bytes
        // that returns. Unlike GetPublicKey2's null check, which is the only guard here, any
        // exception reaches the caller.
        Org.BouncyCastle.X509.X509Certificate cert = ConvertToX509Certificate_BC(cert2);
        byte[] pubKey = SM2CertUtil.getRawPub(cert);
        string sPubKey = Convert.ToBase64String(pubKey);
        return sPubKey;
    }
}
