/*
 * Appends one timing line per call to a per-algorithm text file in a fixed folder on the C: drive,
 * creating the folder on first use.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace BrimeTor.Util.Test
{
    public class PerformanceLogWriter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Writer(String performanceType, double secInterval, int revision)
        {
            String LOG_PATH = "C:\\IntegratedSigner_TestLogs";
            String FILE_NAME = "";
            String REVISION = String.Empty;

            // A null type throws here, before the try block. "RSA" and "SEED" get their own files,
            // and any other value goes to the Base64 file.
            if (performanceType.Equals("RSA"))
            {
                FILE_NAME = "/IntegratedSigner_RSA_TestLogs.txt";
            }
            else if (performanceType.Equals("SEED"))
            {
                FILE_NAME = "/IntegratedSigner_SEED_TestLogs.txt";
            }
            else
            {
                FILE_NAME = "/IntegratedSigner_Base64_TestLogs.txt";
            }

            String FILE_PATH = LOG_PATH + FILE_NAME;


            if (revision != 0)
            {
                // For example, ("RSA", 2.5, 3) gives the label "RSA_Reboot_3_Time(Sec):", so the
                // line ends "RSA_Reboot_3_Time(Sec):2.5 Sec". A revision of 0 gives
                // "RSA__Time(Sec):".
                REVISION = performanceType + "_Reboot_" + revision + "_Time(Sec):";
            }
            else
            {
                REVISION = performanceType + "_" + "_Time(Sec):";
            }

            try
            {
                if (!Directory.Exists(LOG_PATH))
                {
                    Directory.CreateDirectory(LOG_PATH);
                }

                // Both branches write the same timestamped, tab-separated line, and I/O errors are
                // swallowed.
                if (!File.Exists(FILE_PATH))
                {
                    FileStream fs = new FileStream(FILE_PATH, FileMode.Create);
                    StreamWriter sw = new StreamWriter(fs);
                    sw.WriteLine(DateTime.Now.ToString() + "	|	" + REVISION + secInterval + " Sec");
                    sw.Close();
                    fs.Close();
                }
                else
                {
                    FileStream fs = new FileStream(FILE_PATH, FileMode.Append);
                    StreamWriter sw = new StreamWriter(fs);
                    sw.WriteLine(DateTime.Now.ToString() + "	|	" + REVISION + secInterval + " Sec");
                    sw.Close();
                }
            }
            catch
            { }
        }
    }
}
