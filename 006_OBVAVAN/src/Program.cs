using System;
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
            PdfSigner.Init();
            new MyHttpsServer(Port).listen();
        }
    }
}
