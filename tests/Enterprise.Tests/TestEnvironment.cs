using System;
using System.IO;
using BrimeTor.Token;
using BrimeTor.UI.Dialog;
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Enterprise.Tests
{
    /// <summary>
    /// Settings for the programs' code under test: the folders and config file that Program.InitSettings
    /// sets at each program's start, here under one fresh temporary folder per test run.
    /// </summary>
    public static class TestEnvironment
    {
        static readonly Lazy<string> root = new Lazy<string>(() =>
        {
            string dir = Path.Combine(Path.GetTempPath(), "enterprise-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            BrimeTor.Program.InitSettings(dir);
            return dir;
        });

        /// <summary>Sets the settings up once and answers the folder they live under.</summary>
        public static string Root => root.Value;

        /// <summary>A new empty folder under Root for one test's files.</summary>
        public static string NewFolder(string name)
        {
            string dir = Path.Combine(Root, name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>A one-page A4 PDF holding the text, written as name in the folder.</summary>
        public static string OnePagePdf(string folder, string name, string text)
        {
            string path = Path.Combine(folder, name);
            using (var fs = File.Create(path))
            {
                var doc = new Document(PageSize.A4);
                PdfWriter.GetInstance(doc, fs);
                doc.Open();
                doc.Add(new Paragraph(text));
                doc.Close();
            }
            return path;
        }

        /// <summary>Puts a software token's files into the folder the token stand-in reads: SoftToken under the
        /// program's folder.</summary>
        public static void PutToken(string tokenFolder)
        {
            string dir = Path.Combine(AppPreferences.ProgramFileDir, "SoftToken");
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
            Directory.CreateDirectory(dir);
            foreach (string file in Directory.GetFiles(tokenFolder))
            {
                File.Copy(file, Path.Combine(dir, Path.GetFileName(file)));
            }
        }

        /// <summary>Puts a software token in place, sets the settings as a run with CertType OBVAVAN does, and forgets
        /// the last key, its chosen certificate and its stamps.</summary>
        public static void UseToken(string tokenFolder)
        {
            AppPrefs p = AppPreferences.Instance;
            PutToken(tokenFolder);
            p.CertType = "OBVAVAN";
            p.StampType = "UofIIC证书";
            p.IsTsa = false;
            TokenReader.LoginOut();
            TokenReader.CertIndex = 0;
            StampReader.ClearStampList();
        }
    }
}
