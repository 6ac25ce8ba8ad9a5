// Stand-in for Microsoft Office (the Word, Excel and PowerPoint COM servers behind the Office
// interop assemblies FileConvertUtil calls): the conversion to PDF is handed to LibreOffice,
// `soffice --headless --convert-to pdf`, when it is installed.
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;

namespace OfficeInterop
{
    /// <summary>
    /// Finds soffice and converts one file to PDF with it.
    /// </summary>
    internal static class SofficeConverter
    {
        /// <summary>HRESULT COM gives when the Office class is not registered (Office missing).</summary>
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        /// <summary>Longest wait for one conversion.</summary>
        private const int TimeoutMilliseconds = 5 * 60 * 1000;

        /// <summary>
        /// What creating the Office application does when Office is absent: COM fails with
        /// "class not registered".
        /// </summary>
        internal static string RequireOffice()
        {
            string soffice = FindSoffice();
            if (soffice == null)
            {
                throw new COMException("Retrieving the COM class factory failed: class not registered (soffice not found)", REGDB_E_CLASSNOTREG);
            }
            return soffice;
        }

        internal static string FindSoffice()
        {
            string path = Environment.GetEnvironmentVariable("PATH") ?? "";
            string[] names = Path.DirectorySeparatorChar == '\\'
                ? new string[] { "soffice.exe", "soffice.com" }
                : new string[] { "soffice", "libreoffice" };
            foreach (string dir in path.Split(Path.PathSeparator))
            {
                if (string.IsNullOrEmpty(dir))
                {
                    continue;
                }
                foreach (string name in names)
                {
                    string candidate = Path.Combine(dir, name);
                    if (File.Exists(candidate))
                    {
                        return candidate;
                    }
                }
            }
            string[] fixedPlaces = { "/usr/bin/soffice", "/usr/lib/libreoffice/program/soffice", "/opt/libreoffice/program/soffice" };
            foreach (string candidate in fixedPlaces)
            {
                if (File.Exists(candidate))
                {
                    return candidate;
                }
            }
            return null;
        }

        /// <summary>
        /// Converts sourcePath to a PDF at targetPath. Throws COMException when the conversion
        /// fails, as the Office call it stands in for does.
        /// </summary>
        internal static void ConvertToPdf(string soffice, string sourcePath, string targetPath)
        {
            if (!File.Exists(sourcePath))
            {
                throw new COMException("The file could not be found: " + sourcePath);
            }
            string workDir = Path.Combine(Path.GetTempPath(), "soffice-" + Guid.NewGuid().ToString("N"));
            string outDir = Path.Combine(workDir, "out");
            Directory.CreateDirectory(outDir);
            try
            {
                // A profile of its own lets the conversion run while another soffice is open.
                string profile = new Uri(Path.Combine(workDir, "profile")).AbsoluteUri;
                ProcessStartInfo psi = new ProcessStartInfo(soffice,
                    "\"-env:UserInstallation=" + profile + "\" --headless --norestore --convert-to pdf --outdir \"" + outDir + "\" \"" + sourcePath + "\"");
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                using (Process process = Process.Start(psi))
                {
                    process.StandardOutput.ReadToEndAsync();
                    process.StandardError.ReadToEndAsync();
                    if (!process.WaitForExit(TimeoutMilliseconds))
                    {
                        try { process.Kill(); } catch { }
                        throw new COMException("soffice did not finish converting " + sourcePath);
                    }
                }
                string produced = Path.Combine(outDir, Path.GetFileNameWithoutExtension(sourcePath) + ".pdf");
                if (!File.Exists(produced))
                {
                    throw new COMException("soffice could not convert " + sourcePath);
                }
                if (File.Exists(targetPath))
                {
                    File.Delete(targetPath);
                }
                File.Move(produced, targetPath);
            }
            finally
            {
                try { Directory.Delete(workDir, true); } catch { }
            }
        }
    }
}
