/*
 * Holds the application's folder paths, service addresses and the single loaded preferences
 * object. The static constructor builds every folder path and the config file path, and
 * SetConfigPath can change that path afterwards. The first AppPreferences object cleans the temp
 * folder, writes a defaults file if none exists, then loads the file and fills blank or
 * out-of-range values from its default fields before publishing the result in Instance. Later
 * objects return at once, and VALID reports whether Instance has been set. LoadAppPreferences and
 * ReLoadConfig read the file again without defaults and without touching Instance.
 */
#region Using Directives

using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using BrimeTor.Util;

#endregion

namespace BrimeTor.UI.Dialog
{
    public class AppPreferences
    {
        public static string CommonApplicationDir;
        /// <summary>
        /// On a 64-bit OS this picks ProgramFilesX86, otherwise ProgramFiles, so program paths
        /// always point at the 32-bit program files folder.
        /// </summary>
        private static Environment.SpecialFolder programFilesFolder =
            Environment.Is64BitOperatingSystem
                ? Environment.SpecialFolder.ProgramFilesX86
                : Environment.SpecialFolder.ProgramFiles;

        /// <summary>
        /// Static field initializers run in textual order before the static constructor body, so
        /// programFilesFolder is already set here, and configFilePath, built in the static
        /// constructor, can rely on this value.
        /// </summary>
        public static string ProgramFileDir =
            Environment.GetFolderPath(programFilesFolder) + e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
                .e8Z2cyNK3(44872);

        /// <summary>
        /// Folder of the running executable as reported by WinForms, unlike ProgramFileDir, which
        /// is fixed under program files.
        /// </summary>
        public static string CurrentFileDir =
            System.Windows.Forms.Application.StartupPath;

        /// <summary>
        /// Null until the first constructor loads the config successfully, and set only there;
        /// ReLoadConfig and SaveAppPreferences do not change it.
        /// </summary>
        public static AppPrefs Instance;
        public static string TempFolder;
        public static string CertFolder;
        public static string StampFolder;
        public static string SourceFolder;
        public static string CrlFolder;
        public static string AppDataFolder;
        /// <summary>
        /// Set by the static constructor under ProgramFileDir and replaceable through
        /// SetConfigPath; every load and save uses it.
        /// </summary>
        private static string configFilePath;

        /// <summary>
        /// Base address of the stamp service's TrustWebWCF endpoints (notify, edit, stamp list,
        /// reload, restart).
        /// </summary>
        public static string IpUrl = "http://127.0.0.1:8733";

        /// <summary>
        /// Base address of the VES evidence service (…/evidencesystem/ves/getVesinfo, updateVesinfo).
        /// </summary>
        public static string VesUrl = "http://127.0.0.1:8009";

        /// <summary>
        /// Folder address of the CA's CRL files (CertCrlUtil) and base address of the upload control
        /// service (UploadFile2); both on this machine.
        /// </summary>
        public static string CrlUrl = "http://127.0.0.1:8080/caweb/crl/";
        public static string UploadControlUrl = "http://127.0.0.1:18000";

        /// <summary>
        /// Sign modes: the words UserInfo.GetSealMode() returns, one per signer PDFSigner.HardSign
        /// uses. Stamps read from a token give "RSA1CZ" (or "GM2CZ" when CertType is
        /// Operator.CERT_TYPE_NATIONAL, which signs through the certificate store).
        /// </summary>
        public const string TOKEN_MODE = "RSA1CZ";
        public const string SCAN_MODE = "GM2CZ";
        public const string SCANNEW_MODE = "RSA1JTM";
        public const string CLOUD_MODE = "GM2YJ";
        public const string YST_MODE = "GM2JS";
        /// <summary>CertType of a USB key certificate, which must be logged in before signing.</summary>
        public const string TOKEN = "UKEY";
        /// <summary>Source of a debug stamp whose certificate is looked up by the stamp's ID.</summary>
        public const string DEBUG = "DEBUG";

        #region API Path

        /// <summary>
        /// The default values are instance fields, so they exist only on an AppPreferences object;
        /// CreateDefaultPreferences writes them to a new file and LoadWithDefaults uses them to
        /// fill gaps in a loaded one.
        /// </summary>
        private string defaultServerAuthUrl = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
            .e8Z2cyNK3(43722);

        private string defaultCloudServerUrl = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
            .e8Z2cyNK3(43848);

        private string defaultEnterpriseStampUrl = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
            .e8Z2cyNK3(43978);
        private string defaultEventSignUrl = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
            .e8Z2cyNK3(44136);

        private string defaultScanSignUrl = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
            .e8Z2cyNK3(44252);

        private string defaultTsaUrl = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(
            44374);
        /// <summary>
        /// TSA user and password default to empty, so the fill in LoadWithDefaults swaps an empty
        /// value for another empty value.
        /// </summary>
        private string defaultTsaUser = "";
        private string defaultTsaPasswd = "";
        private string defaultTsaHash = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(3584);
        /// <summary>
        /// Boolean defaults such as this one are written only into a newly created file;
        /// LoadWithDefaults never repairs boolean fields.
        /// </summary>
        private bool defaultIsTsa;
        private bool defaultIsFixedSign;
        private string defaultEventType = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(23982);
        private string defaultExtraInfo = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(23982);
        private string defaultAppId = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(16882);
        private bool defaultIsStampEncrypt;
        private string defaultUserButton = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(34782);
        private string defaultStampType = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(18376);
        private string defaultFontInfo = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(44430);
        private string defaultCertType = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(2720);
        private bool defaultUseAlphaStamp = false;
        /// <summary>
        /// Used both as the initial opacity and as the replacement for any loaded AlphaStamp below
        /// 0.5, so a saved 0.3 becomes 0.8 while 0.6 is kept.
        /// </summary>
        private float defaultAlphaStamp = 0.8f;
        private string defaultExtraStamp = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(23982);
        private string defaultSealFormat = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(44450);
        private int defaultCrlMode = 0;
        /// <summary>
        /// Replaces any loaded FileSize below 0.1, which includes a stored 0.
        /// </summary>
        private float defaultFileSize = 96;
        private string defaultTitle = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(43222);
        private string defaultVerifyMode = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(44470);
        /// <summary>
        /// The watermark text, QR code text and QR code location defaults reach only a newly
        /// created file, because LoadWithDefaults does not check those fields.
        /// </summary>
        private string defaultWaterMaskText = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(23982);
        private string defaultQRCodeText = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(23982);
        private string defaultQRCodeLocation = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(44486);
        /// <summary>
        /// Replaces a loaded TLS only when it is exactly 0; any other value, negative ones
        /// included, is kept.
        /// </summary>
        private int defaultTls = 3072;
        /// <summary>
        /// Replaces FilePageNum only when it is negative, so a stored 0 is kept as 0.
        /// </summary>
        private int defaultFilePageNum = 36;

        #endregion

        private string defaultUserType = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(6676);
        /// <summary>
        /// UseCookie and Acro6Layers, like the other booleans, come from these defaults only when
        /// the file is first created.
        /// </summary>
        private bool defaultUseCookie = false;
        private string defaultLoginModeV4 = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(44506);
        private string defaultStampMenuV4 = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(44546);
        private bool defaultAcro6Layers = false;
        private int defaultLoginCheck = 0;
        private string defaultCertChainUrl = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(44630);

        /// <summary>
        /// True once a constructor has stored a loaded preferences object in Instance.
        /// </summary>
        public static Boolean VALID
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return HasInstance(Instance); }
        }

        #region Constructor

        /// <summary>
        /// Only the first successful construction does any work. If saving the defaults fails, the
        /// error is only logged, so the load that follows returns null and the constructor throws
        /// LocalException 1111.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AppPreferences()
        {
            // Once Instance exists, further objects skip the temp cleanup and the reload, so a
            // later config change is not picked up here.
            if (Instance != null)
            {
                return;
            }
            //Clean the Temp Folder!
            CleanTempFolder();
            // Defaults are written only when the file is missing; an existing file with empty
            // fields is repaired in memory by LoadWithDefaults instead.
            if (!File.Exists(configFilePath))
            {
                CreateDefaultPreferences();
            }

            AppPrefs apf = LoadWithDefaults();
            if (apf == null)
            {
                // Reached when the file could not be read or deserialized; LoadAppPreferences has
                // already logged the cause.
                throw new LocalException(1111, e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
                    .e8Z2cyNK3(44762));
            }
            Instance = apf;
        }

        #endregion

        #region Functions

        /// <summary>
        /// Serializes the object to configFilePath. Failures are logged and swallowed, so callers
        /// cannot tell whether the write succeeded, and Instance is not updated.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SaveAppPreferences(AppPrefs ap)
        {
            try
            {
                ObjectXMLSerializer<AppPrefs>.Save(ap, configFilePath);
            }
            catch (Exception e)
            {
                SystemLogger.Log(
                    e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(44782),
                    SystemLogger.LogLevel.ERROR,
                    e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(44814) + e.Message);
            }
        }

        /// <summary>
        /// True when a is not null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool HasInstance(AppPrefs a)
        {
            bool b = (a == null ? 0 : 1) != 0;
            return b;
        }

        /// <summary>
        /// Returns a fresh copy from disk without filling defaults and without replacing Instance;
        /// null if reading fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AppPrefs ReLoadConfig()
        {
            AppPrefs ap = LoadAppPreferences();
            return ap;
        }

        /// <summary>
        /// Loads the file and fills gaps using the default fields. Strings use the default when
        /// null or empty. Numbers use fixed tests: AlphaStamp below 0.5, FileSize below 0.1, TLS
        /// equal to 0, and CrlMode, FilePageNum and LoginCheck below 0. Booleans and the watermark
        /// and QR fields are left as read. Repaired values stay in memory only and are not saved
        /// back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private AppPrefs LoadWithDefaults()
        {
            AppPrefs ap = LoadAppPreferences();
            // A null load is passed on so the constructor can raise its error.
            if (ap == null)
            {
                return null;
            }
            ap.ServerAuthURL =
                (string.IsNullOrEmpty(ap.ServerAuthURL) ? defaultServerAuthUrl : ap.ServerAuthURL);
            ap.CloudServerURL =
                (string.IsNullOrEmpty(ap.CloudServerURL) ? defaultCloudServerUrl : ap.CloudServerURL);
            ap.EnterpriseStampURL =
                (string.IsNullOrEmpty(ap.EnterpriseStampURL)
                    ? defaultEnterpriseStampUrl
                    : ap.EnterpriseStampURL);
            ap.EventSignURL =
                (string.IsNullOrEmpty(ap.EventSignURL) ? defaultEventSignUrl : ap.EventSignURL);
            ap.ScanSignURL =
                (string.IsNullOrEmpty(ap.ScanSignURL) ? defaultScanSignUrl : ap.ScanSignURL);
            ap.TsaURL = (string.IsNullOrEmpty(ap.TsaURL) ? defaultTsaUrl : ap.TsaURL);
            ap.TsaUser = (string.IsNullOrEmpty(ap.TsaUser) ? defaultTsaUser : ap.TsaUser);
            ap.TsaPasswd =
                (string.IsNullOrEmpty(ap.TsaPasswd) ? defaultTsaPasswd : ap.TsaPasswd);
            ap.TsaHash = (string.IsNullOrEmpty(ap.TsaHash) ? defaultTsaHash : ap.TsaHash);
            ap.AppID = (string.IsNullOrEmpty(ap.AppID) ? defaultAppId : ap.AppID);
            ap.UserButton =
                (string.IsNullOrEmpty(ap.UserButton) ? defaultUserButton : ap.UserButton);
            ap.StampType =
                (string.IsNullOrEmpty(ap.StampType) ? defaultStampType : ap.StampType);
            ap.CertType = (string.IsNullOrEmpty(ap.CertType) ? defaultCertType : ap.CertType);
            ap.EventType =
                (string.IsNullOrEmpty(ap.EventType) ? defaultEventType : ap.EventType);
            ap.ExtraInfo =
                (string.IsNullOrEmpty(ap.ExtraInfo) ? defaultExtraInfo : ap.ExtraInfo);
            ap.FontInfo = (string.IsNullOrEmpty(ap.FontInfo) ? defaultFontInfo : ap.FontInfo);
            ap.CertChainURL =
                (string.IsNullOrEmpty(ap.CertChainURL) ? defaultCertChainUrl : ap.CertChainURL);
            // With a stored 0.45 the result is 0.8; with 0.5 or more the stored value is kept.
            ap.AlphaStamp = ap.AlphaStamp < 0.5f ? defaultAlphaStamp : ap.AlphaStamp;
            ap.FileSize = ap.FileSize < 0.1f ? defaultFileSize : ap.FileSize;
            ap.Title = (string.IsNullOrEmpty(ap.Title) ? defaultTitle : ap.Title);
            ap.ExtraStamp =
                (string.IsNullOrEmpty(ap.ExtraStamp) ? defaultExtraStamp : ap.ExtraStamp);
            ap.SealFormat =
                (string.IsNullOrEmpty(ap.SealFormat) ? defaultSealFormat : ap.SealFormat);
            ap.VerifyMode =
                (string.IsNullOrEmpty(ap.VerifyMode) ? defaultVerifyMode : ap.VerifyMode);
            ap.TLS = (ap.TLS == 0 ? defaultTls : ap.TLS);
            // Only negative values count as invalid for CrlMode, FilePageNum and LoginCheck, so 0
            // from a file without the element is kept.
            ap.CrlMode = (ap.CrlMode < 0 ? defaultCrlMode : ap.CrlMode);
            ap.FilePageNum = (ap.FilePageNum < 0 ? defaultFilePageNum : ap.FilePageNum);
            ap.UserType = (string.IsNullOrEmpty(ap.UserType) ? defaultUserType : ap.UserType);
            ap.LoginModeV4 =
                (string.IsNullOrEmpty(ap.LoginModeV4) ? defaultLoginModeV4 : ap.LoginModeV4);
            ap.StampMenuV4 =
                (string.IsNullOrEmpty(ap.StampMenuV4) ? defaultStampMenuV4 : ap.StampMenuV4);
            ap.LoginCheck = (ap.LoginCheck < 0 ? defaultLoginCheck : ap.LoginCheck);
            return ap;
        }

        /// <summary>
        /// Static, so it can be called before any object exists. It deserializes configFilePath and
        /// logs any exception, returning null instead of throwing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AppPrefs LoadAppPreferences()
        {
            AppPrefs p_ap = null;
            try
            {
                p_ap = ObjectXMLSerializer<AppPrefs>.Load(configFilePath);
            }
            catch (Exception e)
            {
                SystemLogger.Log(
                    e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(44782),
                    SystemLogger.LogLevel.ERROR,
                    e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(44838) + e.Message);
            }
            return p_ap;
        }

        /// <summary>
        /// Builds a complete preferences object from the default fields and saves it. AppID is read
        /// from the same e8Z2cyNK3(16882) value that defaultAppId holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateDefaultPreferences()
        {
            AppPrefs ap = new AppPrefs();
            ap.ServerAuthURL = defaultServerAuthUrl;
            ap.CloudServerURL = defaultCloudServerUrl;
            ap.EnterpriseStampURL = defaultEnterpriseStampUrl;
            ap.EventSignURL = defaultEventSignUrl;
            ap.ScanSignURL = defaultScanSignUrl;
            ap.TsaURL = defaultTsaUrl;
            ap.TsaUser = defaultTsaUser;
            ap.TsaPasswd = defaultTsaPasswd;
            ap.TsaHash = defaultTsaHash;
            ap.AppID = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(16882);
            ap.UserButton = defaultUserButton;
            ap.StampType = defaultStampType;
            ap.CertType = defaultCertType;
            ap.IsTsa = defaultIsTsa;
            ap.IsFixedSign = defaultIsFixedSign;
            ap.EventType = defaultEventType;
            ap.ExtraInfo = defaultExtraInfo;
            ap.FontInfo = defaultFontInfo;
            ap.IsStampEncrypt = defaultIsStampEncrypt;
            ap.CertChainURL = defaultCertChainUrl;
            ap.UseAlphaStamp = defaultUseAlphaStamp;
            ap.AlphaStamp = defaultAlphaStamp;
            ap.FileSize = defaultFileSize;
            ap.Title = defaultTitle;
            ap.ExtraStamp = defaultExtraStamp;
            ap.SealFormat = defaultSealFormat;
            ap.VerifyMode = defaultVerifyMode;
            ap.WaterMaskText = defaultWaterMaskText;
            ap.QRCodeText = defaultQRCodeText;
            ap.QRCodeLocation = defaultQRCodeLocation;
            ap.TLS = defaultTls;
            ap.CrlMode = defaultCrlMode;
            ap.FilePageNum = defaultFilePageNum;
            ap.UserType = defaultUserType;
            ap.UseCookie = defaultUseCookie;
            ap.LoginModeV4 = defaultLoginModeV4;
            ap.StampMenuV4 = defaultStampMenuV4;
            ap.Acro6Layers = defaultAcro6Layers;
            ap.LoginCheck = defaultLoginCheck;
            SaveAppPreferences(ap);
        }

        /// <summary>
        /// Deletes top-level files in TempFolder that CanDeleteTempFile allows, then removes the
        /// subfolders. Directory.Delete without the recursive flag throws on a non-empty folder;
        /// the catch then returns false and the remaining entries are skipped. A missing folder
        /// also gives false, and the constructor ignores the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CleanTempFolder()
        {
            //Delete the all file in temp
            string dir = AppPreferences.TempFolder;
            if (Directory.Exists(dir))
            {
                DirectoryInfo di = new DirectoryInfo(dir);
                // Both listings are taken before anything is deleted, so the loops work over this
                // snapshot.
                FileInfo[] files = di.GetFiles();
                DirectoryInfo[] dis = di.GetDirectories();
                try
                {
                    foreach (FileInfo f in files)
                    {
                        if (CanDeleteTempFile(f))
                            File.Delete(f.FullName);
                    }
                    foreach (DirectoryInfo d in dis)
                    {
                        Directory.Delete(d.FullName);
                    }
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Files whose full name does not end with the e8Z2cyNK3(44862) suffix may always be
        /// deleted. Files with that suffix are kept while they were written less than 60 minutes
        /// ago: written 59 minutes ago they stay, after 61 minutes they are deleted. If reading the
        /// name or time fails, the file is treated as deletable.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CanDeleteTempFile(FileInfo file)
        {
            try
            {
                string fileName = file.FullName;
                if (
                    !fileName.EndsWith(e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
                        .e8Z2cyNK3(44862)))
                {
                    return true;
                }
                //Check whether the file was written within the last hour
                DateTime lastWriteTime = file.LastWriteTime;
                DateTime nowTime = DateTime.Now;
                TimeSpan timespan = nowTime - lastWriteTime;
                if (timespan.TotalMinutes < 60)
                {
                    // Not Delete
                    return false;
                }
                else
                {
                    // Delete
                    return true;
                }
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Takes effect only for later loads and saves. To affect the first load, it must be called
        /// before the first constructor; the static constructor has already run by then and will
        /// not overwrite it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetConfigPath(String value)
        {
            AppPreferences.configFilePath = value;
        }

        #endregion

        #region static member
        #region Constructor

        /// <summary>
        /// Builds the temp, cert, stamp and CRL folders under CommonApplicationDir, SourceFolder
        /// under the program files folder, and AppDataFolder under local application data.
        /// CommonApplicationDir and AppDataFolder use the same e8Z2cyNK3(44872) suffix as
        /// ProgramFileDir. The config file path goes under ProgramFileDir.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static AppPreferences()
        {
            CommonApplicationDir =
                Environment.GetFolderPath(Environment.SpecialFolder
                    .CommonApplicationData) + e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
                    .e8Z2cyNK3(44872);

            TempFolder = CommonApplicationDir + e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
                .e8Z2cyNK3(44900);
            CertFolder = CommonApplicationDir + e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
                .e8Z2cyNK3(44916);
            StampFolder = CommonApplicationDir + e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
                .e8Z2cyNK3(44932);
            SourceFolder =
                Environment.GetFolderPath(programFilesFolder) + e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(44950);
            CrlFolder = CommonApplicationDir + e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
                .e8Z2cyNK3(44974);
            AppDataFolder =
                Environment.GetFolderPath(Environment.SpecialFolder
                    .LocalApplicationData) + e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
                    .e8Z2cyNK3(44872);

            configFilePath = ProgramFileDir + e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
                .e8Z2cyNK3(44988);
        }

        #endregion
        #endregion
    }
}
