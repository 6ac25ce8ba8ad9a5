using System;
using System.IO;
using System.Windows.Forms;
using BrimeTor.UI;
using BrimeTor.UI.Dialog;

namespace BrimeTor
{
    /// <summary>
    /// Start of the reader program TrustStampReader.exe: `TrustStampReader.exe [file.pdf]`.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            InitSettings(AppDomain.CurrentDomain.BaseDirectory);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm(args.Length > 0 ? args[0] : null));
        }

        /// <summary>
        /// The settings' folders and config file (their defaults come from hidden strings) go under
        /// dir/data/; each ends with a separator, as the code appends file names to them. A missing
        /// config file starts as the AppPrefs.xml shipped beside this program, whose values stand in
        /// for the hidden defaults. Call before the first AppPreferences or NewForm is made.
        /// </summary>
        public static void InitSettings(string dir)
        {
            dir = Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string data = dir + "data" + Path.DirectorySeparatorChar;
            AppPreferences.ProgramFileDir = dir;
            AppPreferences.CommonApplicationDir = AppPreferences.AppDataFolder = UserPreference.CommonApplicationDir = data;
            foreach (string name in new[] { "temp", "cert", "stamp", "crl" })
            {
                Directory.CreateDirectory(data + name);
            }
            AppPreferences.TempFolder = data + "temp" + Path.DirectorySeparatorChar;
            AppPreferences.CertFolder = data + "cert" + Path.DirectorySeparatorChar;
            AppPreferences.StampFolder = data + "stamp" + Path.DirectorySeparatorChar;
            AppPreferences.CrlFolder = data + "crl" + Path.DirectorySeparatorChar;
            bool shipped = !File.Exists(data + "AppPrefs.xml");
            if (shipped)
            {
                File.Copy(Path.Combine(Path.GetDirectoryName(typeof(Program).Assembly.Location), "AppPrefs.xml"), data + "AppPrefs.xml");
            }
            AppPreferences.SetConfigPath(data + "AppPrefs.xml");
            AppPreferences preferences = new AppPreferences();
            if (shipped)
            {
                // The shipped file names only some settings; it is written back whole, with the code's defaults for
                // the rest, as a first start writes its default file (ReLoadConfig reads the file without defaults).
                preferences.SaveAppPreferences(AppPreferences.Instance);
            }
        }
    }
}
