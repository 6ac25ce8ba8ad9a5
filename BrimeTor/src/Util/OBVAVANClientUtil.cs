/*
 * Wraps a hardware-token device object held in a static field: a COM class on Windows, a
 * SoftUKeyDevice elsewhere. Encryption, decryption, signing, verification, hashing and
 * random-number calls are forwarded to it by method name through reflection. InitUkey loads the
 * device, parses its pipe-separated user list and fills the shared static INITDATA with parallel
 * lists of display names, container names and base64 signing certificates, which later index
 * lookups read. GetEncryptCert stores the first container name in SELECTED_ENC_CERT, and UKeyLogin
 * and GetUKeySignCert pass that value to the device. Most wrappers catch every exception and
 * return null or false, so a device that was never loaded shows up as a null or false result
 * rather than a throw.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;
using BrimeTor.Token;

namespace BrimeTor.Util
{
    class OBVAVANClientUtil
    {
        /// <summary>
        /// Null until LoadUKEY creates it and again after FreeUKEY; every wrapper calls it through
        /// InvokeMember, so a call while it is null throws a NullReferenceException that the
        /// wrapper's catch turns into null or false.
        /// </summary>
        private static object g_DevObj;  //unmanaged component instance
        /// <summary>
        /// Despite its name this holds a container name, not a certificate; only GetEncryptCert
        /// assigns it.
        /// </summary>
        private static string SELECTED_ENC_CERT;
        /// <summary>
        /// The three lists are appended in the same loop of InitUkey, so index i in each one refers
        /// to the same entry of the device's user list; g_bInit stops InitUkey from running twice.
        /// </summary>
        private class INITDATA
        {
            public List<string> g_SignCertList; //base64
            public List<string> g_ContainerNameList;
            public List<string> g_UserList;
            public bool g_bInit;

            public INITDATA()
            {
                this.g_SignCertList = new List<string>();
                this.g_ContainerNameList = new List<string>();
                this.g_UserList = new List<string>();
                this.g_bInit = false;
            }

            /// <summary>
            /// Clearing g_bInit together with the lists lets the next InitUkey call rebuild the
            /// cache instead of refusing.
            /// </summary>
            public void InitLists()
            {
                this.g_bInit = false;
                this.g_SignCertList.Clear();
                this.g_ContainerNameList.Clear();
                this.g_UserList.Clear();
            }

        }

        private static INITDATA g_OBVAVANObj= new INITDATA();

        /// <summary>
        /// Reuses an existing instance and only creates and initializes one when none is held. If
        /// GetTypeFromCLSID or CreateInstance throws, the error is logged and g_DevObj stays null.
        /// </summary>
        static private void LoadUKEY()
        {
            try
            {
                if (g_DevObj == null)
                {
                    // Off Windows there is no COM (Mono aborts on this CLSID): the software token's stand-in device.
                    Type oObjType = Environment.OSVersion.Platform == PlatformID.Win32NT ? Type.GetTypeFromCLSID(new Guid("83b5570f-ba5c-42ff-b0db-e9aee92c0922"), true) : typeof(SoftUKeyDevice);
                    g_DevObj = Activator.CreateInstance(oObjType);
                    // InitDevice runs only right after creation; its own failures are swallowed
                    // inside OBVAVANInitDevice, so g_DevObj stays set even if initialization
                    // failed.
                    OBVAVANInitDevice();
                }

            }
            catch (Exception e)
            {
                SystemLogger.Log("LoadOBVAVANClient", e);
            }
        }

        /// <summary>
        /// With bFree true, any current instance is finalized and dropped first, so a fresh
        /// instance is always created and initialized; with false it behaves like the parameterless
        /// overload.
        /// </summary>
        static private void LoadUKEY(bool bFree)
        {
            try
            {
                if (bFree)
                {
                    FreeUKEY(true);
                }

                if (g_DevObj == null)
                {
                    // Off Windows there is no COM (Mono aborts on this CLSID): the software token's stand-in device.
                    Type oObjType = Environment.OSVersion.Platform == PlatformID.Win32NT ? Type.GetTypeFromCLSID(new Guid("83b5570f-ba5c-42ff-b0db-e9aee92c0922"), true) : typeof(SoftUKeyDevice);
                    g_DevObj = Activator.CreateInstance(oObjType);
                    OBVAVANInitDevice();
                }
            }
            catch (Exception e)
            {
                SystemLogger.Log("LoadOBVAVANClient", e);
            }
        }

        static private void OBVAVANInitDevice()
        {
            try
            {
                // InvokeMember with BindingFlags.InvokeMethod dispatches by name, which works for
                // a COM object through its dispatch interface as well as for the managed
                // SoftUKeyDevice.
                g_DevObj.GetType().InvokeMember("InitDevice", BindingFlags.InvokeMethod, null, g_DevObj, null);
            }
            catch
            {

            }
        }

        static private void OBVAVANFinalize()
        {
            try
            {
                g_DevObj.GetType().InvokeMember("Finalize", BindingFlags.InvokeMethod, null, g_DevObj, null);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Finalize is invoked before the reference is dropped. When no instance exists, the call
        /// throws inside OBVAVANFinalize and the error is swallowed.
        /// </summary>
        static private void FreeUKEY(bool bFinalize)
        {
            // With bFinalize false the reference is dropped without calling Finalize on the
            // device.
            if (bFinalize)
            {
                OBVAVANFinalize();
            }

            if (g_DevObj != null)
            {
                g_DevObj = null;
            }
        }

        /// <summary>
        /// Passes 0 and an empty string ahead of the key and paths. Returns outFile on success and
        /// null otherwise; both a false result and an exception are logged.
        /// </summary>
        static public string UKeyEncryptFile(string b64Key, string InFile, string outFile)
        {
            try
            {
                bool bResult = (bool)g_DevObj.GetType().InvokeMember("SEncryptFile", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { 0, "", b64Key, InFile, outFile });
                if (bResult)
                {
                    return outFile;
                }
                else
                {
                    SystemLogger.Log("加密文件失败");
                   
                    return null;
                }
            }
            catch (Exception e)
            {
                SystemLogger.Log("加密文件失败", e);
                return null;
            }
        }

        /// <summary>
        /// Mirrors UKeyEncryptFile, except that a false result from the device returns null without
        /// logging; only exceptions are logged.
        /// </summary>
        static public string UKeyDecryptFile(string b64Key, string InFile, string outFile)
        {
            try
            {
                bool bResult = (bool)g_DevObj.GetType().InvokeMember("SDecryptFile", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { 0, "", b64Key, InFile, outFile });
                if (bResult)
                {
                    return outFile;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                SystemLogger.Log("解密文件失败", e);
                return null;
            }
        }

        /// <summary>
        /// Returns the device's string unchanged; if the device throws, the error is logged and
        /// null is returned.
        /// </summary>
        static public string UKeyEncrypt(string cert, string orgData)
        {
            try
            {
                string cipherData = (string)g_DevObj.GetType().InvokeMember("SEncryptData", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { cert, orgData });
                return cipherData;
            }
            catch (Exception e)
            {
                SystemLogger.Log("加密数据失败", e);
                return null;
            }
        }

        /// <summary>
        /// The key is chosen by container name; exceptions are swallowed without logging and give
        /// null.
        /// </summary>
        static public string UKeyDecrypt(string containerName, string encryptData)
        {
            try
            {
                string cipherData = (string)g_DevObj.GetType().InvokeMember("SDecryptData", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { containerName, encryptData });
                return cipherData;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Signs with the key in the given container; any failure returns null without logging.
        /// </summary>
        static public string UKeySignData(string containerName, string inData)
        {
            try
            {
                string signData = (string)g_DevObj.GetType().InvokeMember("SignDataEx", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { containerName, inData });
                return signData;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// False covers both a signature that does not verify and any error during the call, so
        /// callers cannot tell them apart.
        /// </summary>
        static public bool UKeyVerifySignedData(string b64EncodeCert, string inData, string signValue)
        {
            try
            {
                bool bResult = (bool)g_DevObj.GetType().InvokeMember("VerifySignedData", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { b64EncodeCert, inData, signValue });
                return bResult;
            }
            catch
            {
                return false;
            }
        }

        static public string UKeySignFile(string containerName, string inFile)
        {
            try
            {
                string sSignValue = (string)g_DevObj.GetType().InvokeMember("SignFileEx", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { containerName, inFile });
                return sSignValue;
            }
            catch
            {
                return null;
            }
        }


        static public bool UKeyVerifySignFile(string b64EncodeCert, string inFile, string signValue)
        {
            try
            {
                bool bResult = (bool)g_DevObj.GetType().InvokeMember("VerifySignedFile", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { b64EncodeCert, inFile, signValue });
                return bResult;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// flag is passed through unchanged to SignMessageExternalEx.
        /// </summary>
        static public string UKeySignMessage(int flag,string containerName, string inData)
        {
            try
            {
                string sSignedMessage = (string)g_DevObj.GetType().InvokeMember("SignMessageExternalEx", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { flag,containerName, inData });
                return sSignedMessage;
            }
            catch
            {
                return null;
            }
        }

        static public bool UKeyVerifySignMessage(string messageData, string inData)
        {
            try
            {
                bool bResult = (bool)g_DevObj.GetType().InvokeMember("VerifySignedMessageExternal", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { messageData, inData });
                return bResult;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// type is boxed as a short, so the device receives a 16-bit integer rather than an int.
        /// </summary>
        static public string UKeyGetInfoFromSignedMessage(string signedMessage, short type)
        {
            try
            {
                string sInfo = (string)g_DevObj.GetType().InvokeMember("GetInfoFromSignedMessageExternal", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { signedMessage, type });
                return sInfo;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Logs in against the container in SELECTED_ENC_CERT, so GetEncryptCert must have run
        /// first; otherwise a null container is passed. The PIN is read from TokenReader.PIN.
        /// </summary>
        static public bool UKeyLogin()
        {
            try
            {
                // Passed to the device as-is in the second Login argument.
                int KEY_ALL_INFO_TYPE = 0x01000000;
                string pin = TokenReader.PIN;
                bool bResult = (bool)g_DevObj.GetType().InvokeMember("Login", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { SELECTED_ENC_CERT, KEY_ALL_INFO_TYPE, pin });
                return bResult;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Storing the PIN in TokenReader.PIN first means later parameterless UKeyLogin calls reuse
        /// it.
        /// </summary>
        static public bool UKeyLogin(string pin)
        {
            TokenReader.PIN = pin;
            return UKeyLogin();
        }

        static public void UKeyLoginOut()
        {
            try
            {
                g_DevObj.GetType().InvokeMember("Logout", BindingFlags.InvokeMethod, null, g_DevObj, null);
            }
            catch (Exception e)
            {
                SystemLogger.Log("退出证书失败", e);
            }
        }

        /// <summary>
        /// Returns the raw list string from the device; InitUkey and GetUserCertList parse it as
        /// entries separated by '|'.
        /// </summary>
        static public string GetUserList()
        {
            try
            {
                string sUserList = (string)g_DevObj.GetType().InvokeMember("GetUserList", BindingFlags.InvokeMethod, null, g_DevObj, null);
                return sUserList;
            }
            catch (Exception e)
            {
                SystemLogger.Log("获取用户列表失败", e);
                return null;
            }
        }

        /// <summary>
        /// Calls the same device method as GetSignCertEx and GetUKeySignCert, here for an explicit
        /// container name.
        /// </summary>
        static private string GetCertInfo(string container)
        {
            try
            {
                string cert = (string)g_DevObj.GetType().InvokeMember("GetSignCertEx", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { container });
                return cert;
            }
            catch (Exception e)
            {
                SystemLogger.Log("获取证书信息失败", e);
                return null;
            }
        }

        /// <summary>
        /// Reads index 0 of the cached container list, so InitUkey must have filled it. If the list
        /// is empty, GetContainerName logs and returns null and that null is still stored.
        /// </summary>
        static public string GetEncryptCert()
        {
            try
            {
                string sSelectUser = GetContainerName(0);  //0是代表索引0，也就是属于第一个用户的证书

                string cert = GetCertInfo(sSelectUser);
                // The selection is stored after the certificate lookup, even when that lookup
                // returned null.
                SELECTED_ENC_CERT = sSelectUser;
                return cert;
            }
            catch (Exception e)
            {
                SystemLogger.Log("获取证书信息失败", e);
                return null;
            }
        }

        static private string GetSignCertEx(string sSelectUser)
        {
            try
            {
                string cert = (string)g_DevObj.GetType().InvokeMember("GetSignCertEx", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { sSelectUser });
                return cert;
            }
            catch (Exception e)
            {
                SystemLogger.Log("获取证书信息失败", e);
                return null;
            }
        }

        /// <summary>
        /// Reads the cache filled by InitUkey without calling the device; an out-of-range index is
        /// logged and gives null.
        /// </summary>
        static public string GetSignCert(int index)
        {
            try
            {
                return g_OBVAVANObj.g_SignCertList[index];
            }
            catch (Exception e)
            {
                SystemLogger.Log("获取用户证书失败", e);
                return null;
            }
        }

        static private string[] GetAllCertNameList()
        {
            try
            {
                string[] sUserList = g_OBVAVANObj.g_UserList.ToArray();
                return sUserList;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// With allCert false, entries whose display name contains the substring 服务 are left out;
        /// order is kept.
        /// </summary>
        static public string[] GetCertNameList(bool allCert)
        {
            try
            {
                if (allCert)
                {
                    return GetAllCertNameList();
                }
                else
                {
                    List<string> certNameArrays = new List<string>();
                    foreach (string item in g_OBVAVANObj.g_UserList)
                    {
                        if (!item.Contains("服务"))
                        {
                            certNameArrays.Add(item);
                        }                        
                    }
                    string[] sUserList = certNameArrays.ToArray();
                    return sUserList;
                }

              
            }
            catch
            {
                return null;
            }
        }

        static public string GetContainerName()
        {
            return SELECTED_ENC_CERT;
        }

        /// <summary>
        /// Index into the cached container list; an out-of-range index is logged and gives null.
        /// </summary>
        static public string GetContainerName(int index)
        {
            try
            {
                return g_OBVAVANObj.g_ContainerNameList[index];
            }
            catch (Exception e)
            {
                SystemLogger.Log("获取证书名称失败", e);
                return null;
            }
        }

        /// <summary>
        /// Splits the live device list rather than the cache, dropping empty pieces: "a|b||" gives
        /// ["a","b"]. A null list throws inside Split, which is logged and returns null.
        /// </summary>
        static public string[] GetUserCertList()
        {
            try
            {
                string users = GetUserList();
                string[] arr = { "|" };
                string[] userArray = users.Split(arr, StringSplitOptions.RemoveEmptyEntries);
                return userArray;
            }
            catch (Exception e)
            {
                SystemLogger.Log("用户列表为空", e);
                return null;
            }
        }
        #region 新证书处理（存储证书）

        /// <summary>
        /// Reads the signing certificate for the selected container live from the device rather
        /// than from g_SignCertList.
        /// </summary>
        static public string GetUKeySignCert()
        {
            try
            {
                string cert = (string)g_DevObj.GetType().InvokeMember("GetSignCertEx", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { SELECTED_ENC_CERT });
                return cert;
            }
            catch (Exception e)
            {
                SystemLogger.Log("获取证书信息失败", e);
                return null;
            }

        }

        /// <summary>
        /// len is passed unchanged to GenRandom; the string the device returns is passed back
        /// as-is.
        /// </summary>
        static public string GetRandomNum(int len)
        {
            try
            {
                string randomStr = (string)g_DevObj.GetType().InvokeMember("GenRandom", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { len });
                return randomStr;
            }
            catch (Exception e)
            {
                SystemLogger.Log("生成随机数失败", e);
                return null;
            }
        }

        static public string UKeyHashFile(string filePath)
        {
            try
            {
                // Passed as-is in HashFile's first argument, followed by two empty strings and the
                // path.
                int type = 4;
                string sHashValue = (string)g_DevObj.GetType().InvokeMember("HashFile", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { type, "", "", filePath});
                return sHashValue;
            }
            catch (Exception e)
            {
                SystemLogger.Log("获取摘要失败", e);
                return null;
            }
        }
        #endregion

        /// <summary>
        /// 数字证书验签【外部原文】
        /// </summary>
        static public bool UKeyVerifyData(string b64Signcert, string orgData, string signData)
        {
            try
            {
                bool bResult = (bool)g_DevObj.GetType().InvokeMember("VerifySignedData", BindingFlags.InvokeMethod, null, g_DevObj, new object[] { b64Signcert,orgData, signData });
                return bResult;
            }
            catch (Exception e)
            {
                SystemLogger.Log("验证签名数据失败", e);
                return false;
            }
        }

        /// <summary>
        /// 手动加载模块
        /// </summary>
        static public bool InitUkey()
        {
            // An already-initialized cache also returns false, the same as a failure; ReleaseUkey
            // with bStampClear true resets the flag so this can run again.
            if (g_OBVAVANObj.g_bInit)
            {
                SystemLogger.Log("已经登录，无需再次登录");
                return false;
            }

            try
            {
                // Finalizes and drops any existing instance so the list is read from a freshly
                // initialized device.
                LoadUKEY(true);

                string strUsers = OBVAVANClientUtil.GetUserList();
                // On a null or empty list the cache is left untouched and g_bInit stays false.
                if (string.IsNullOrEmpty(strUsers))
                {   
                    return false;
                }

                string[] arr = { "|" };
                string[] strIndex = strUsers.Split(arr, StringSplitOptions.RemoveEmptyEntries);
                // Clearing before refilling makes indexes start at 0 and keeps the three lists
                // aligned.
                g_OBVAVANObj.g_SignCertList.Clear();
                g_OBVAVANObj.g_ContainerNameList.Clear();
                g_OBVAVANObj.g_UserList.Clear();
                for (int j = 0; j < strIndex.Length; j++)
                {
                    string SingleString = strIndex[j];
                    // For an entry "abc,c1(z)", DelEnd cuts at '(' to get "abc,c1" and removes
                    // commas, so the display name is "abcc1".
                    string user = DelEnd(SingleString);
                    g_OBVAVANObj.g_UserList.Add(user);

                    string[] arr1 = { "," };
                    // Splitting "abc,c1(z)" on ',' gives ["abc","c1(z)"], so the container name is
                    // "c1(z)". An entry without a comma throws on temp[1], which ends the loop
                    // with the lists partly filled and returns false.
                    string[] temp = SingleString.Split(arr1, StringSplitOptions.RemoveEmptyEntries);
                    string strData = temp[0];
                    string strTokenName = temp[1];

                    g_OBVAVANObj.g_ContainerNameList.Add(strTokenName);
                    // A failed certificate read adds null rather than skipping, which keeps
                    // g_SignCertList aligned with the other two lists.
                    string cert_B64 = GetSignCertEx(strTokenName);
                    g_OBVAVANObj.g_SignCertList.Add(cert_B64);
                }
                g_OBVAVANObj.g_bInit = true;
                return true;
            }
            catch (Exception e)
            {
                SystemLogger.Log("初始化UKEY失败", e);
                return false;
            }

        }

        /// <summary>
        /// Without a '(', IndexOf returns -1 and Substring throws; the catch then returns the input
        /// unchanged, commas included.
        /// </summary>
        static private string DelEnd(string sString)
        {
            try
            {
                int ICount = sString.IndexOf("(");
                sString = sString.Substring(0, ICount);
                sString = sString.Replace(",", "");
                return sString;
            }
            catch
            {
                return sString;
            }
        }

        /// <summary>
        /// bStampClear also resets the cache and g_bInit, which InitUkey needs before it will
        /// reload.
        /// </summary>
        static public void ReleaseUkey(bool bFinalize,bool bStampClear)
        {
            try
            {
                FreeUKEY(bFinalize);
                if (bStampClear)
                {
                    g_OBVAVANObj.InitLists();
                }
            }
            catch (Exception e)
            {
                SystemLogger.Log("释放UKey失败", e);
            }
        }

        /// <summary>
        /// Uses the non-freeing LoadUKEY, so an existing instance is reused, and reports whether
        /// the device returns a non-empty user list; the cache is not changed.
        /// </summary>
        static public bool IsUKeyExist()
        {
            try
            {
                LoadUKEY();
                string strUsers = OBVAVANClientUtil.GetUserList();
                if (string.IsNullOrEmpty(strUsers))
                {   
                    return false;
                }
                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Logs in with a literal PIN against whatever container is selected, then reads cached
        /// container index 1 and discards it; fewer than two cached containers makes that lookup
        /// log and return null.
        /// </summary>
        static public void Test()
        {
            LoadUKEY();
            UKeyLogin("2281");

            GetContainerName(1);
        }
    }
}
