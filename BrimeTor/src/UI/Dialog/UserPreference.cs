/*
 * Keeps watermark and QR code settings in static fields. The static constructor sets their
 * defaults, and ReadUserConfig replaces them from a JSON file under this class's own
 * CommonApplicationDir, which is built with a different suffix from
 * AppPreferences.CommonApplicationDir. SaveUserConfig overwrites that file with the JSON it is
 * given and reads it back, so the fields follow the saved text.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using BrimeTor.Util;

namespace BrimeTor.UI.Dialog
{
    public class UserPreference
    {
        public static Boolean ImportWaterMask;
        public static Boolean CreatWaterMask;
        public static Boolean MultWaterMask;
        public static Boolean IsOverSpread;
        public static String WaterMaskPath;
        public static String WaterMaskText;
        public static String WaterMaskFont;
        public static int WaterMaskFontSize;
        public static int WaterMaskAngel;
        public static String WaterMaskFontColor;

        public static String QRcodeText;
        public static String QRcodeSize;

        /// <summary>
        /// Set in the static constructor from CommonApplicationData and the e8Z2cyNK3(45068)
        /// suffix; both reading and writing use it.
        /// </summary>
        public static string CommonApplicationDir;

        /// <summary>
        /// When the file is missing, the current values are kept. Any read or parse error is
        /// swallowed, leaving the fields as they were.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReadUserConfig()
        {
            try
            {
                String fileName =
                    CommonApplicationDir + e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
                        .e8Z2cyNK3(45022);
                if (!File.Exists(fileName))
                {
                    return;
                }
                FileStream fs = new FileStream(
                    fileName, FileMode.Open, FileAccess.Read);
                StreamReader sr = new StreamReader(fs);
                string jsonStr = sr.ReadToEnd();
                // Closing the reader also closes the FileStream under it.
                sr.Close();
                // The anonymous object supplies the property names and types that the JSON is
                // deserialized into; its values are not copied into the fields.
                var creationSpec = new
                {
                    creatWaterMask = false,
                    importWaterMask = false,
                    multWaterMask = false,
                    isOverSpread = false,
                    waterMaskPath = "",
                    waterMaskText = "",
                    waterMaskFont = "",
                    waterMaskFontSize = 0,
                    waterMaskAngel = 0,
                    waterMaskFontColor = "",
                    qrCodeText = "",
                    qrCodeSize = ""
                };
                // All twelve fields are overwritten from the deserialized object together.
                var data = JsonHelper.DeserializeAnonymousType(jsonStr, creationSpec);
                ImportWaterMask = data.importWaterMask;
                CreatWaterMask = data.creatWaterMask;
                MultWaterMask = data.multWaterMask;
                IsOverSpread = data.isOverSpread;
                WaterMaskPath = data.waterMaskPath;
                WaterMaskText = data.waterMaskText;
                WaterMaskFont = data.waterMaskFont;
                WaterMaskFontSize = data.waterMaskFontSize;
                WaterMaskAngel = data.waterMaskAngel;
                WaterMaskFontColor = data.waterMaskFontColor;
                QRcodeText = data.qrCodeText;
                QRcodeSize = data.qrCodeSize;
            }
            catch
            {
            }
        }

        /// <summary>
        /// FileMode.Create truncates or creates the file, and the text is written without checks.
        /// Write errors propagate to the caller, unlike ReadUserConfig; after a good write the
        /// fields are reloaded, and if the JSON cannot be parsed, they keep their old values.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveUserConfig(String jsonStr)
        {
            try
            {
                String fileName =
                    CommonApplicationDir + e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
                        .e8Z2cyNK3(45022);
                FileStream fs = new FileStream(fileName,
                    FileMode.Create, FileAccess.Write);
                StreamWriter sw = new StreamWriter(fs);
                fs.SetLength(0);
                sw.Write(jsonStr);
                sw.Flush();
                sw.Close();
                ReadUserConfig();
            }
            catch (Exception)
            {
                throw;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public UserPreference()
        {
        }

        /// <summary>
        /// Defaults apply until ReadUserConfig succeeds: watermark creation on, font size 20 and
        /// angle 45.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static UserPreference()
        {
            ImportWaterMask = false;
            CreatWaterMask = true;
            MultWaterMask = false;
            IsOverSpread = false;
            WaterMaskPath = "";
            WaterMaskText = "";
            WaterMaskFont = e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(21140);
            WaterMaskFontSize = 20;
            WaterMaskAngel = 45;
            WaterMaskFontColor =
                e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr.e8Z2cyNK3(45058);
            QRcodeText = "";
            QRcodeSize = "";
            CommonApplicationDir =
                Environment.GetFolderPath(Environment.SpecialFolder
                    .CommonApplicationData) + e5d1OZESgxkHKTAiuF.eqqrt5LE3cVaS2s6Kr
                    .e8Z2cyNK3(45068);
        }
    }
}
