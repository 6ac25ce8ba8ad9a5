using System;
using System.IO;
using OBVAVAN.Util;

namespace TrustStampService
{
    /// <summary>
    /// 电子印章服务：初始化后在127.0.0.1:53618上以HTTP/HTTPS应答
    /// </summary>
    static class Program
    {
        public const int Port = 53618;

        [STAThread]
        static void Main(string[] args)
        {
            // Started again by /Restart (MsgReader.StartSerivce) with the seconds to wait while the old process lets go of the port
            if (args.Length > 0) SimpleHttp.MsgReader.Sleep(int.Parse(args[0]));
            // Settings are shared with the tray: installed as <dir>/StampService/TrustStampService.exe they live under <dir>
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            BrimeTor.Program.InitSettings(Path.GetFileName(Path.GetDirectoryName(dir)) == "StampService" ? Path.GetFullPath(dir + "../") : dir);
            // The service's log is the Stamp_log.log the tray's "extract log" copies
            SystemLogger.SetLogFilePath(BrimeTor.UI.Dialog.AppPreferences.CommonApplicationDir + "Stamp_log.log");
            PdfSigner.Init();
            new MyHttpsServer(Port).listen();
        }
    }
}
