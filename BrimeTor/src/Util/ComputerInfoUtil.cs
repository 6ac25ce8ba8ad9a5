/*
 * Gathers machine identifiers from WMI, the registry, environment variables and a Disk.dat file in
 * the app data folder, and uses some of them to decide whether the current machine passes a login
 * check. CheckComputerInfo runs only when ExtraInfo is "SM2". It builds a DiskID/IP/MAC JSON
 * through GetComputerInfo and rejects it if any field is empty. The DiskID comes from GetDiskGuid,
 * which creates Disk.dat through CreateDiskGuid when the file is missing or empty. It regenerates
 * the file when the stored signature no longer matches the current MAC-derived ID. Most getters
 * catch their exceptions and return an empty string instead of throwing.
 */
using System;
using System.Linq;
using System.Text;
using System.Net;
using System.Management;
using System.IO;
using System.Security.Cryptography;
using BrimeTor.UI.Dialog;
using BrimeTor.Util;
using BrimeTor.Util.Cryptography;
using Newtonsoft.Json;
using Microsoft.Win32;

namespace BrimeTor.Util
{
    public static class ComputerInfoUtil
    {
        public static string CpuID;
        public static string MacAddress;
        public static string DiskID;
        public static string IpAddress;
        public static string LoginUserName;
        public static string ComputerName;
        public static string SystemType;
        public static string TotalPhysicalMemory;

        // Return : True 合法；False 不合法  越权操作
        public static bool CheckComputerInfo()
        {
            //如果未开启扩展信息收集，则不进行检测操作
            // ExtraInfo "SM2" switches the collection on, as PDFSigner.GetComputerInfo reads it.
            if (AppPreferences.Instance.ExtraInfo != "SM2")
            {
                // With collection switched off, the check passes at once, and neither WMI nor
                // Disk.dat is touched.
                return true;
            }
            
            // GetComputerInfo returns null on failure. The overload below then throws on
            // json.Contains, catches that and returns false, so a failed collection counts as a
            // failed check.
            string json = GetComputerInfo();
            bool b = CheckComputerInfo(json);
            if (b == true)
            { 
                return true;
            }
            else
            {
                SystemLogger.Log("================CheckComputerInfo False:" + json );
                return false;
            }
        }

        private static bool CheckComputerInfo(string json)
        {
            try
            {
                // Text carrying this marker is rejected before any parsing is tried.
                if (json.Contains("登录不合法"))
                {
                    return false;
                }
                // The anonymous instance only supplies the shape for DeserializeAnonymousType. The
                // property names must match those written by GetComputerInfo.
                var computerInfo = new { DiskID = "", IP = "", MAC = "" };
                computerInfo = JsonHelper.DeserializeAnonymousType(json, computerInfo);

                bool bEmpty1 = string.IsNullOrEmpty(computerInfo.DiskID);
                bool bEmpty2 = string.IsNullOrEmpty(computerInfo.IP);
                bool bEmpty3 = string.IsNullOrEmpty(computerInfo.MAC);
                // A single empty field fails the check. For example,
                // {"DiskID":"AB","IP":"","MAC":"00:11"} returns false because IP is empty.
                if (bEmpty1 || bEmpty2 || bEmpty3)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("CheckComputerInfo error.", ex);
                return false;
            }
        }

        public static string GetComputerInfo()
        {
            try
            {
                // GetDiskGuid can create or rewrite Disk.dat as a side effect, so this call is not
                // read-only.
                var DiskID = GetDiskGuid();
                var IpAddress = ComputerInfoUtil.GetIPAddress();
                var MacAddress = GetMacAddress();
                var computerInfo = new { DiskID = DiskID, IP = IpAddress, MAC = MacAddress };
                // Formatting.None gives compact single-line JSON with the DiskID, IP and MAC names
                // that CheckComputerInfo(string) parses.
                var json = JsonHelper.SerializeObject(computerInfo, Formatting.None);
                return json;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetComputerInfo error", ex);
                return null;
            }
        }

        /// <summary>
        /// Tries three sources in order: a valid physical media serial, then a valid system ID,
        /// then the reversed MAC digits from GetMACID. Any exception yields "".
        /// </summary>
        public static string GetDiskID()
        {
            try
            {
                string num = "";
                string snBySystem = "";
                ManagementClass mc = new ManagementClass("Win32_PhysicalMedia");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    foreach (PropertyData pd in mo.Properties)
                    {
                        if (pd.Name == "SerialNumber" && pd.Value != null)
                        {
                            num = (string)pd.Value;

                            num = num.Trim();
                            if (IsValidDiskID(num))
                            {
                                // This break ends only the property scan of the current medium.
                                // The outer loop goes on, and each later medium's serial replaces
                                // num, so the last serial found is the one tested below.
                                break;
                            }
                        }
                    }
                }
                moc = null;
                mc = null;

                //硬盘ID合法
                if (IsValidDiskID(num))
                {
                    return num;
                }
                // GetSystemId has no catch of its own. A WMI failure or a null identifying number
                // lands in this method's catch and returns "".
                snBySystem = GetSystemId();
                if (string.IsNullOrEmpty(snBySystem))
                {
                    return GetMACID();
                }
                return snBySystem;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetDiskID error,", ex);
                return "";
            }
        }

        /// <summary>
        /// Keeps the ProcessorId of the last processor instance. A missing or null value throws,
        /// and the catch returns "".
        /// </summary>
        public static string GetCpuID()
        {
            try
            {
                string cpuInfo = "";
                ManagementClass mc = new ManagementClass("Win32_Processor");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    cpuInfo = mo.Properties["ProcessorId"].Value.ToString();
                }
                moc = null;
                mc = null;
                return cpuInfo;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the MacAddress of the first adapter whose IPEnabled is true. It returns "" when
        /// no adapter qualifies or WMI fails.
        /// </summary>
        public static string GetMacAddress()
        {
            // No WMI off Windows: the stand-in (stubs/Wmi) reads the runtime's adapter list.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return MachineFacts.MacAddress();
            try
            {
                string macAddress = "";   
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        macAddress = mo["MacAddress"].ToString();
                        break;
                    }
                }
                moc = null;
                mc = null;
                return macAddress;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetMacAddress error.", ex);
                return "";
            }
        }

        /// <summary>
        /// Takes entry 0 of the IpAddress array of the first IP-enabled adapter, so a machine with
        /// several addresses reports only that first one.
        /// </summary>
        public static string GetIPAddress()
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return MachineFacts.IPAddress();
            try
            {
                string IPAddress = "";
                ManagementClass mc = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if ((bool)mo["IPEnabled"] == true)
                    {
                        var ar = (System.Array)(mo.Properties["IpAddress"].Value);
                        IPAddress = ar.GetValue(0).ToString();
                        break;
                    }
                }
                moc = null;
                mc = null;
                return IPAddress;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetIPAddress error.", ex);
                return "";
            }
        }

        /// <summary>
        /// Writes every property of every Win32_PhysicalMedia and Win32_DiskDrive instance to the
        /// log, one line each, with null values shown as empty. There is no catch, so WMI errors
        /// reach the caller.
        /// </summary>
        public static void GetDiskID_test()
        {
            ManagementClass mc = new ManagementClass("Win32_PhysicalMedia");
            ManagementObjectCollection moc = mc.GetInstances();


            SystemLogger.Log("=================Win32_PhysicalMedia inf. start==============");
            foreach (ManagementObject mo in moc)
            {
                var sb = new StringBuilder();
                foreach (PropertyData pd in mo.Properties)
                {
                    sb.Clear();
                    string pdvalue = pd.Value == null ? "" : pd.Value.ToString();
                    sb.Append("pd.Name:");
                    sb.Append(pd.Name);
                    sb.Append(", pd.Value:");
                    sb.Append(pdvalue);
                    sb.Append("\r\n");
                    SystemLogger.Log(sb.ToString());
                }
            }
            SystemLogger.Log("=================Win32_PhysicalMedia inf. end==============");




            {
                ManagementClass mc2 = new ManagementClass("Win32_DiskDrive");
                {
                    ManagementObjectCollection moc2 = mc2.GetInstances();
                    SystemLogger.Log("=================Win32_DiskDrive inf. start==============");

                    foreach (ManagementObject mo in moc2)
                    {
                        var sb = new StringBuilder();
                        foreach (PropertyData pd in mo.Properties)
                        {
                            sb.Clear();
                            string pdvalue = pd.Value == null ? "" : pd.Value.ToString();
                            sb.Append("pd.Name:");
                            sb.Append(pd.Name);
                            sb.Append(", pd.Value:");
                            sb.Append(pdvalue);
                            sb.Append("\r\n");
                            SystemLogger.Log(sb.ToString());
                        }
                    }
                    SystemLogger.Log("=================Win32_DiskDrive inf. end==============");
                }
            }
        }

        // 磁盘ID合法性检查
        public static bool IsValidDiskID(string num)
        {
            if (string.IsNullOrEmpty(num))
            {
                return false;
            }
            num = num.ToUpper();
            num = num.Replace("-", "");
            num = num.Replace("0", "");
            if (num.Length == 0)
            {
                return false;
            }
            char val = num[0];
            bool ret = false;
            for (int i = 1; i < num.Length; i++)
            {
                if (num[i] != val)
                {
                    ret = true;
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// A null argument throws here, because Replace is called on it. Callers such as
        /// GetSystemId and CreateDiskGuid therefore need their own exception handling for a null
        /// ID.
        /// </summary>
        private static bool CheckDiskGuid(string a)
        {
            // 将短横线去掉
            a = a.Replace("-", "");
            bool bValidA = IsValidDiskID(a);
            return bValidA;
        }

        // 两两交换相邻字符
        private static void FixDiskGuid(ref string a)
        {
            try
            {
                if (string.IsNullOrEmpty(a))
                {
                    return;
                }
                int len = a.Length;
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < len; i += 2)
                {
                    if (i + 1 < len)
                    {
                        sb.Append(a[i + 1]);
                    }
                    sb.Append(a[i]);
                }
                a = sb.ToString();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Only the first Win32_DiskDrive instance is examined, because both paths through the loop
        /// break. A null serial, or no drives at all, returns "".
        /// </summary>
        public static string GetPhysicalDiskID()
        {
            try
            {
                string num = "";
                ManagementClass mc = new ManagementClass("Win32_DiskDrive");
                ManagementObjectCollection moc = mc.GetInstances();
                string model = "";
                foreach (ManagementObject mo in moc)
                {
                    model = mo.Properties["Model"].Value.ToString();
                    num = (string)mo.Properties["SerialNumber"].Value;
                    if (num == null)
                        break;

                    num = num.ToString().Trim();
                    break;
                }
                moc = null;
                mc = null;
                if (string.IsNullOrEmpty(num))
                {
                    return "";
                }
                return num;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Returns the volume serial number of the C: logical disk, or "" when no C: drive is
        /// listed or a property is missing.
        /// </summary>
        public static string GetLogicDiskID()
        {
            try
            {
                ManagementClass mc = new ManagementClass("Win32_LogicalDisk");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    if (mo["DeviceID"].ToString() == "C:")
                    {
                        string MC = mo["VolumeSerialNumber"].ToString();
                        return MC;
                    }
                }
                return "";
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Reads MachineId under HKLM SQMClient and returns its second dash-separated segment in
        /// upper case. For example, "{ab12-cd34-ef56}" gives "CD34", and a value without a dash is
        /// returned whole. A missing key gives a null regkey, which throws and is caught, returning
        /// "".
        /// </summary>
        private static string GetSystemGuid()
        {
            try
            {
                string location = @"SOFTWARE\Microsoft\SQMClient";
                RegistryKey myKey = Registry.LocalMachine;
                RegistryKey regkey = myKey.OpenSubKey(location);
                object obj = regkey.GetValue("MachineId");
                string MachineId = obj.ToString();
                string[] sMachineId = MachineId.Split('-');
                string HardDiskID = MachineId;
                if (sMachineId.Length >= 2)
                {
                    HardDiskID = sMachineId[1].ToUpper();
                }
                return HardDiskID;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("GetDiskID error,", ex);
                return "";
            }
        }

        /// <summary>
        /// The last Win32_ComputerSystem instance wins. A null UserName throws on ToString, and the
        /// catch returns "".
        /// </summary>
        public static string GetUserName()
        {
            try
            {
                string UserNames = "";
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    UserNames = mo["UserName"].ToString();
                }
                moc = null;
                mc = null;
                return UserNames;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Same pattern as GetUserName: the last instance's SystemType, or "" on any failure.
        /// </summary>
        public static string GetSystemType()
        {
            try
            {
                string SystemType1 = "";
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    SystemType1 = mo["SystemType"].ToString();
                }
                moc = null;
                mc = null;
                return SystemType1;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// The value is the byte count as WMI formats it. It is returned as a string and not
        /// parsed.
        /// </summary>
        public static string GetTotalPhysicalMemory()
        {
            try
            {
                string TotalPhysicalMemory1 = "";
                ManagementClass mc = new ManagementClass("Win32_ComputerSystem");
                ManagementObjectCollection moc = mc.GetInstances();
                foreach (ManagementObject mo in moc)
                {
                    TotalPhysicalMemory1 = mo["TotalPhysicalMemory"].ToString();
                }
                moc = null;
                mc = null;
                return TotalPhysicalMemory1;
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// GetEnvironmentVariable returns null rather than throwing when ComputerName is unset, so
        /// callers can receive null here.
        /// </summary>
        public static string GetComputerName()
        {
            try
            {
                return System.Environment.GetEnvironmentVariable("ComputerName");
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 获取系统ID(SystemId)
        /// </summary>
        public static string GetSystemId()
        {
            // MachineFacts.SystemId is called twice: once for the check and once for the returned
            // value.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return CheckDiskGuid(MachineFacts.SystemId()) ? MachineFacts.SystemId() : "";
            string snBySystem = null;
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_ComputerSystemProduct"))
            {
                foreach (ManagementBaseObject obj in searcher.Get())
                {
                    snBySystem = obj["IdentifyingNumber"].ToString();
                }
            }
            if (!CheckDiskGuid(snBySystem))
            {
                return "";
            }
            return snBySystem;
        }

        /// <summary>
        /// 获取MACID
        /// </summary>
        /// <returns></returns>
        public static string GetMACID()
        {
            string macAddress = GetMacAddress();
            string macId = macAddress.Replace(":", "");

            var temps = macId.ToCharArray();
            Array.Reverse(temps);
            macId = new string(temps);
            return macId;
        }

        /// <summary>
        /// Only checks that Disk.dat exists and is not empty. Its format and signature are verified
        /// later, by GetDiskGuid.
        /// </summary>
        private static bool CheckDiskGuidFile()
        {
            var path = AppPreferences.AppDataFolder + "\\Disk.dat";
            if (File.Exists(path) == false)
            { 
                return false;
            }
            var content = File.ReadAllText(path);
            if (string.IsNullOrEmpty(content))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 创建Disk.Guid文件
        /// </summary>
        public static bool CreateDiskGuid()
        {
            try
            {
                string systemId = GetSystemId();
                if (!CheckDiskGuid(systemId))
                {
                    // Without a valid system ID a random GUID seeds the hash, so each regeneration
                    // then gives a different DiskGuid. The signature stays verifiable because it
                    // depends only on DiskGuid and the MAC-derived ID.
                    systemId = System.Guid.NewGuid().ToString();
                }
                string macAddress = GetMacAddress();
                string macId = GetMACID();


                HashUtil hashUtil = new HashUtil("SHA256");
                string input = systemId + '-' + macAddress;

                Stream stream = StringUtil.StringToStream(input);
                var result = hashUtil.ComputeHash(stream);
                string diskGuid = StringUtil.ByteToStringUnicode(result);
                diskGuid = diskGuid.ToUpper();
                // The signature input uses GetMACID and not the raw MAC. CheckMacAndSign must
                // combine the same parts in the same order, or every stored file will look forged.
                string input2 = diskGuid + '-' + macId;
                stream = StringUtil.StringToStream(input2);
                result = hashUtil.ComputeHash(stream);
                string signature = Convert.ToBase64String(result);

                var guid = new { DiskGuid = diskGuid, MacAddress = macAddress, Signature = signature };

                var json = JsonHelper.SerializeObject(guid);
                var bytes = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(json));

                var path = AppPreferences.AppDataFolder + "\\Disk.dat";
                // The folder is created before writing, so a first run on a clean profile can
                // still store the file.
                if (!Directory.Exists(AppPreferences.AppDataFolder))
                {
                    Directory.CreateDirectory(AppPreferences.AppDataFolder);
                }
                File.WriteAllText(path, bytes, System.Text.Encoding.UTF8);
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("ComputerInfoUtil.CreateDiskGuid failed.", ex);
                return false;
            }

        }

        /// <summary>
        /// 获取硬盘ID
        /// </summary>
        public static string GetDiskGuid()
        {
            try
            {
                var path = AppPreferences.AppDataFolder + "\\Disk.dat";
                if (CheckDiskGuidFile() == false)
                {
                    CreateDiskGuid();
                }
                
                var temp = File.ReadAllText(path, System.Text.Encoding.UTF8);
                var json = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(temp));

                var guidTemp = new { DiskGuid = "", MacAddress = "", Signature = "" };
                var guid = JsonHelper.DeserializeAnonymousType(json, guidTemp);

                // The signature is recomputed from the current MAC-derived ID. A network adapter
                // change or an edited DiskGuid therefore fails this check and triggers
                // regeneration.
                bool bValid = CheckMacAndSign(guid.DiskGuid, guid.Signature);
                if (bValid == false)
                {
                    // 伪造重新生成一遍
                    CreateDiskGuid();

                    // The rewritten file is read back without a second verification, and its
                    // DiskGuid is returned as is.
                    temp = File.ReadAllText(path, System.Text.Encoding.UTF8);
                    json = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(temp));

                    guid = JsonHelper.DeserializeAnonymousType(json, guidTemp);
                }
                return guid.DiskGuid;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("ComputerInfoUtil.GetDiskGuid failed.", ex);
                return "";
            }
        }

        /// <summary>
        /// Recomputes Base64(SHA-256(diskGuid + "-" + MACID)) and compares it ordinally with the
        /// stored text. A null signature compares false, and any exception returns false.
        /// </summary>
        private static bool CheckMacAndSign(string diskGuid, string signature)
        {
            try
            {
                var macId = GetMACID();
                string input2 = diskGuid + '-' + macId;
                HashUtil hashUtil = new HashUtil("SHA256");
                Stream stream = StringUtil.StringToStream(input2);
                var result = hashUtil.ComputeHash(stream);
                string tempSig = Convert.ToBase64String(result);
                var bRet = tempSig.Equals(signature);
                return bRet;
            }
            catch
            {
                return false;
            }
        }


    }
}
