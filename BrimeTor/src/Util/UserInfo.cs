/*
 * Holds global session state for the signing client as static members: the selected file, the user
 * certificate, the current stamp and stamp list, token info, display and print settings, and log
 * flags. Most members are public fields set and read elsewhere. A few accessors add rules:
 * DefFileSize falls back to a cached size, IsUploadLog combines the LoginCheck preference with
 * bUploadLog, which UpdateLogUtil.CheckCert sets, and GetSealMode maps the current stamp's Source
 * to a header word while updating the shared certificate type that GetCertType returns.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using BrimeTor.Token;
using BrimeTor.UI.Dialog;
using iTextSharp.text.pdf.security;
using System.Windows.Forms;

namespace BrimeTor.Util
{
    public static class UserInfo
    {
        /// <summary>
        /// Values are set explicitly, so stored or compared integers keep their meaning even if
        /// members are reordered.
        /// </summary>
        public enum SignModeEnum
        {
            None = 0,
            SignOnce = 1,
            SignMore = 2,
            SignPageSeal = 3,
            SignMany = 4,
            SignLocation = 5
        }
        public static string FilePath = "";
        public static string PassWord = "";
        public static string certData = null;
        public static float DefaultDPI = 6.0f;
        public static int DefaultMaxPageCount = 3000;
        public static TokenInfo CurrentTokenInfo;
        public static OBVAVANStamp CurrentStamp;
        public static List<OBVAVANStamp> stamplist;
        public static List<string> ListTrustID = new List<string>();
        public static int RotaDegree = 0;
        public static Cursor BookViewCursor = null;
        public static string busId;
        public static string authId;
        public static string Scan_Title = "";
        public static RectF StampOffset;
        public static float PrintScale = 0.96f;
        public static bool bShowWaterMaskTip = false;
        public static ITSAClient tsaClient = null;
        public static List<string> ListFontInfo = null;
        public static DateTime TimeSeal_DateTime = DateTime.Now;  // 盖章时间
        /// <summary>
        /// Set from CertStatus.IsLog in UpdateLogUtil.CheckCert and read through IsUploadLog.
        /// </summary>
        public static bool bUploadLog = false;
        /// <summary>Seal format version written into the signature data.</summary>
        public static string HLZT_VERSION = "1.0";
        /// <summary>Service the viewer asks to download a file by URL to a local path when UseCookie is off (the
        /// download half of the upload-control service at AppPreferences.UploadControlUrl; the shipped settings turn UseCookie on).</summary>
        public static string EncryptPost = "http://127.0.0.1:18000/rest/v1/iapply/control/downloadfile";

        /// <summary>
        /// Changed only through SetUserCert; it is null until then, and UploadLogInf reads its
        /// SerialNumber.
        /// </summary>
        static X509Certificate2 _cert = null;
        public static X509Certificate2 cert
        {
            get
            {
                return _cert;
            }
        }

        public static void SetUserCert(X509Certificate2 cert2)
        {
            _cert = cert2;
        }

        public static float CurrentFileSize = 1.0F;

        /// <summary>
        /// Last accepted size threshold, starting at 10.
        /// </summary>
        static float MinMaxSealNumCheckFileSize = 10F;
        /// <summary>
        /// Returns the configured FileSize when it is zero or more and remembers it; a negative
        /// setting keeps the last accepted value. Example: a setting of 5 returns 5, and a later -1
        /// still returns 5; with -1 from the start it returns 10.
        /// </summary>
        public static float DefFileSize
        {
            get
            {
                if (AppPreferences.Instance == null)
                    return MinMaxSealNumCheckFileSize;

                float fileSizeCheck = AppPreferences.Instance.FileSize;
                if (fileSizeCheck >= 0)
                {
                    MinMaxSealNumCheckFileSize = fileSizeCheck;
                }

                return MinMaxSealNumCheckFileSize;
            }
        }

        /// <summary>
        /// Zeroes all four edges of the stamp offset in place.
        /// </summary>
        public static void ResetOffset()
        {
            StampOffset.Top = 0;
            StampOffset.Left = 0;
            StampOffset.Right = 0;
            StampOffset.Bottom = 0;
        }

        public static bool IsUploadLog()
        {
            int logCheck = AppPreferences.Instance.LoginCheck;
            // In this mode the result is false regardless of bUploadLog.
            if (logCheck == (int)MvLoginCheckType.NOT_LOG_FILE_NOT_CHECK)
                return false;

            return bUploadLog;
        }

        /// <summary>获取印章服务类型</summary>
        public static string GetSealMode()        // ok4
        {
            // CurrentStamp must already be set; its Source selects the header word.
            string value = CurrentStamp.Source;
            return GetSealFlag(value);
        }

        /// <summary>
        /// Shared certificate type; null until it is set, and GetSealFlag overwrites it for most
        /// sources.
        /// </summary>
        static string CERT_TYPE = null;                                        // 20170127  证书类型 （RSA、国密）
        public static void SetCertType(string val)
        {
            CERT_TYPE = val;
        }

        public static string GetCertType()
        {
            if(string.IsNullOrEmpty(CERT_TYPE))
            {
                // The RSA default is stored back, so later calls return it until something changes
                // the type.
                CERT_TYPE = Operator.CERT_TYPE_RSA;
            }

            return CERT_TYPE;
        }

        /// <summary>
        /// MAC, USB, TCF and unknown sources load the configured type and give GM2CZ for national
        /// or RSA1CZ otherwise. UK and YKB force national, and JSY forces RSA. UK_GM leaves the
        /// type unchanged. The *_GM sources follow the type already held: national gives GM2JS, RSA
        /// gives RSA1JTM, and anything else, including null, loads the configured type as in the
        /// default case. Example: Source "YKB" returns "GM2YJ" and sets the type to national.
        /// </summary>
        static string GetSealFlag(string signDevType)        // ok5
        {
            string headWord = "";
            switch (signDevType)
            {
                case "MAC":
                case "USB":
                case "TCF":
                    CERT_TYPE = AppPreferences.Instance.CertType;
                    headWord = CERT_TYPE == Operator.CERT_TYPE_NATIONAL ? "GM2CZ" : "RSA1CZ";
                    break;

                case "UK":
                    headWord = "GM2JS";
                    CERT_TYPE = Operator.CERT_TYPE_NATIONAL;
                    break;

                case "YKB":
                    headWord = "GM2YJ";
                    CERT_TYPE = Operator.CERT_TYPE_NATIONAL;
                    break;

                case "JSY":
                    headWord = "RSA1JTM";
                    CERT_TYPE = Operator.CERT_TYPE_RSA;
                    break;

                case "UK_GM":
                    headWord = "GM2CZ_UK";
                    break;

                case "YKB_GM":
                case "TCF_GM":
                case "USB_GM":
                case "MAC_GM":
                    if (CERT_TYPE == Operator.CERT_TYPE_NATIONAL)
                    {
                        headWord = "GM2JS";
                    }
                    else if (CERT_TYPE == Operator.CERT_TYPE_NATIONAL)
                    {
                        headWord = "GM2YJ";
                    }
                    else if (CERT_TYPE == Operator.CERT_TYPE_RSA)
                    {
                        headWord = "RSA1JTM";
                    }
                    else
                    {
                        CERT_TYPE = AppPreferences.Instance.CertType;

                        headWord = CERT_TYPE == Operator.CERT_TYPE_NATIONAL ? "GM2CZ" : "RSA1CZ";
                    }
                    break;


                default:
                    CERT_TYPE = AppPreferences.Instance.CertType;

                    headWord = CERT_TYPE == Operator.CERT_TYPE_NATIONAL ? "GM2CZ" : "RSA1CZ";
                    break;
            }
               
            return headWord;
        }


        /// <summary>
        /// Starts as None, the enum's zero value.
        /// </summary>
        public static SignModeEnum SignMode { get; set; }
    }
}
