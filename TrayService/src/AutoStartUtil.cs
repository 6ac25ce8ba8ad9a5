/*
 * Creates and inspects Windows shortcut (.lnk) files through the shell's COM link object, and
 * checks a machine-wide Run registry value. Each operation creates a new ShellLink object and
 * casts it to IShellLink to read or set the target and description, and to IPersistFile to load or
 * save the .lnk file. FixAutoStart puts two shortcuts into the user's Startup folder, pointing
 * into the install directory built from ProgramFolder. The desktop helper first scans the desktop
 * for links whose target equals the running executable, and creates one only when none match.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;

namespace TrayService
{
    partial class AutoStartUtil
    {

        /// <summary>
        /// Method order mirrors the native interface's vtable; with InterfaceIsIUnknown, COM
        /// interop calls by slot position, so reordering, removing or inserting members would call
        /// the wrong native function.
        /// </summary>
        [ComImport, Guid("000214F9-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        internal interface IShellLink
        {
            void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cchMaxPath, IntPtr pfd, int fFlags);
            void GetIDList(out IntPtr ppidl);
            void SetIDList(IntPtr pidl);
            void GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cchMaxName);
            void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
            void GetWorkingDirectory([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cchMaxPath);
            void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
            void GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cchMaxPath);
            void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
            void GetHotkey(out short pwHotkey);
            void SetHotkey(short wHotkey);
            void GetShowCmd(out int piShowCmd);
            void SetShowCmd(int iShowCmd);
            void GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cchIconPath, out int piIcon);
            void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
            void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, int dwReserved);
            void Resolve(IntPtr hwnd, int fFlags);
            void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
        }

        const String QuickName = "TrustStampReader";
        /// <summary>
        /// On a 64-bit OS the 32-bit program folder is chosen, otherwise the regular one;
        /// ProgramFileDir appends the product folder to it.
        /// </summary>
        static Environment.SpecialFolder ProgramFolder = Environment.Is64BitOperatingSystem ? Environment.SpecialFolder.ProgramFilesX86 : Environment.SpecialFolder.ProgramFiles;
        static String ProgramFileDir = Environment.GetFolderPath(ProgramFolder) + "\\TrustReader\\";
        private static string systemStartPath
        {
            get
            {
                // Startup folder of the current user; shortcuts placed here run when that user
                // signs in.
                return Environment.GetFolderPath(Environment.SpecialFolder.Startup);
            }
        }

        private static string desktopPath
        {
            get
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            }
        }
        private string appAllPath
        {
            get
            {
                // Full path of the running process's main module; every ".vshost" substring is
                // removed, so App.vshost.exe becomes App.exe, and that path is what desktop
                // shortcuts are matched against.
                string mainModule = Process.GetCurrentProcess().MainModule.FileName;
                if (mainModule.Contains(".vshost"))
                {
                    mainModule = mainModule.Replace(".vshost", "");
                }
                return mainModule;
            }
        }

        //查找目标目录下所有的指向改应用程序快捷方式
        private List<string> GetQuickFromFolder(string directory, string targetPath)
        {
            List<string> result = new List<string>();
            string apppath;
            // Only the top level of directory is scanned; the match below is an exact,
            // case-sensitive string comparison, so a link whose target differs only in letter case
            // is not counted.
            string[] files = Directory.GetFiles(directory, "*.lnk");
            if (files == null || files.Length < 1)
                return result;
            for (int i = 0; i < files.Length; i++)
            {
                apppath = GetAppPathFromQuick(files[i]);
                if (apppath == targetPath)
                    result.Add(files[i]);
            }
            return result;
        }
        /// <summary>
        /// 从快捷方式中获得目标地址
        /// </summary>
        /// <param name="shortcutPath">待查找快捷方式路径</param>
        private string GetAppPathFromQuick(string shortcutPath)
        {
            //快捷方式地址
            string shortcutPathFile = shortcutPath;
            IShellLink link = (IShellLink)new ShellLink();//创建ShellLink实例，该实例可以检索快捷方式信息  

            IPersistFile file = (IPersistFile)link;
            try
            {
                // If the file cannot be loaded as a link, null is returned, which never equals a
                // non-null target in GetQuickFromFolder.
                file.Load(shortcutPathFile, 2);
            }
            catch (Exception)
            {
                return null;
            }
            //执行文件安装源地址
            StringBuilder apppath = new StringBuilder(256);
            //获得快捷方式安装源文件路径
            link.GetPath(apppath, apppath.Capacity, IntPtr.Zero, 2);
            // The target was read into a 256-character buffer whose capacity was passed as the
            // maximum length.
            return apppath.ToString();
        }
        //删除文件
        private void DeleteFile(string path)
        {
            // GetAttributes throws when the path does not exist, and that exception reaches the
            // caller.
            FileAttributes attrs = File.GetAttributes(path);
            if (attrs == FileAttributes.Directory)
            {
                Directory.Delete(path, true);
            }
            else
            {
                File.Delete(path);
            }

        }
        // 为应用程序创建桌面快捷方式
        private void CreateDesktopQuick(string DesktopPath="", string quickName="TrustStampReader", string AppPath="")
        {
            // Both path arguments are overwritten here, so only quickName from the caller has any
            // effect; a link is created only when no .lnk on the desktop already targets the
            // running executable, e.g. an existing Reader.lnk pointing at the same exe suppresses
            // creation.
            DesktopPath = desktopPath;
            AppPath = appAllPath;
            //检验桌面上是否已经存在了目标应用程序的快捷方式
            List<string> quicklist = GetQuickFromFolder(desktopPath, AppPath);
            if (quicklist.Count < 1)
                CreatShortcut(desktopPath, quickName, AppPath,  "TrustReader");
        }



        #region CreatQuick  创建快捷方式的方法
        /// <summary>
        /// 创建快捷方式
        /// </summary>
        /// <param name="desktopPath">快捷方式的位置</param>
        /// <param name="quickname">快捷方式的名称</param>
        /// <param name="apppath">指向程序的地址</param>
        /// <param name="description">程序的描述</param>
        private void CreatShortcut(string desktopPath, string quickname, string apppath, string description)
        {
            IShellLink link = (IShellLink)new ShellLink();//创建ShellLink实例，创建快捷方式  
            link.SetDescription(description);//设置快捷方式的描述  
            link.SetPath(apppath);//设置快捷方式所指向的程序路径  
            IPersistFile file = (IPersistFile)link;//创建 IPersistFile 接口的实例
            string shortcutPathFile = System.IO.Path.Combine(desktopPath, quickname + ".lnk");//快捷方式全名
            // An existing link with the same name is deleted before Save so the new one replaces
            // it; Save with false writes to that file without making it the object's current file.
            if (File.Exists(shortcutPathFile)) File.Delete(shortcutPathFile);
            file.Save(shortcutPathFile, false);  //保存快捷方式到桌面 
        }
        #endregion

        /// <summary>
        /// Same steps as CreatShortcut but callable without an instance; targePath is the folder
        /// that receives quickname.lnk, e.g. the Startup folder plus "TrustStampManager" gives
        /// TrustStampManager.lnk there.
        /// </summary>
        public static void CreateShortcut(string targePath, string quickname, string appPath, string description)
        {
            IShellLink link = (IShellLink)new ShellLink();//创建ShellLink实例，创建快捷方式  
            link.SetDescription(description);//设置快捷方式的描述  
            link.SetPath(appPath);//设置快捷方式所指向的程序路径  
            IPersistFile file = (IPersistFile)link;//创建 IPersistFile 接口的实例
            string shortcutPathFile = System.IO.Path.Combine(targePath, quickname + ".lnk");//快捷方式全名
            if (File.Exists(shortcutPathFile)) File.Delete(shortcutPathFile);
            file.Save(shortcutPathFile, false);  //保存快捷方式 

        }
        /// <summary>
        /// Writes two Startup-folder links, service first and then manager, replacing same-named
        /// links on each call; any exception is logged and yields false, and a failure on the
        /// second link leaves the first one in place.
        /// </summary>
        public static bool FixAutoStart()
        {
            try
            {

                var windowServicePath = ProgramFileDir + "\\RestartStampService.exe";
                CreateShortcut(systemStartPath, "TrustStampService", windowServicePath, "信鉴易电子印章服务");

                var trayManagerPath = ProgramFileDir + "TrustStampManager.exe";
                CreateShortcut(systemStartPath, "TrustStampManager", trayManagerPath, "信鉴易电子印章管理工具");
                return true;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("FixAutoStart", ex);
                return false;
            }
        }
        /// <summary>
        /// Returns true when the TrustStampService value under the HKLM Run key is missing, empty
        /// or not a string, or when the key itself is absent; returns false only when a non-empty
        /// string is found or an exception occurs.
        /// </summary>
        static bool HasRegedit()
        {
            try
            {
                RegistryKey registry;
                var path = "";
                var AutoKey = "";
                var startKey = "TrustStampService";
                // On 64-bit the 64-bit view is opened and the Wow6432Node path is named
                // explicitly, which reaches the Run key used by 32-bit programs; on 32-bit the
                // plain path in the 32-bit view is that same key.
                if (Environment.Is64BitOperatingSystem)
                {
                    path = @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Run";
                    registry = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
                }
                else
                {
                    path = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
                    registry = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                }
                var skey = registry.OpenSubKey(path);
                if (skey != null)
                {
                    // A non-string value becomes null through the as cast, and is treated like a
                    // missing one.
                    AutoKey = skey.GetValue(startKey, null) as string;
                }
                var flag = string.IsNullOrEmpty(AutoKey);
                return flag;
            }
            catch
            {
                return false;
            }

        }
    }
}
