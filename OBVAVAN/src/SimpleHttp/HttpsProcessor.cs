using System.IO;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using BrimeTor.UI.Dialog;

namespace SimpleHttp
{
    /// <summary>
    /// HTTPS连接：首字节为TLS握手(0x16)时以localhost证书建立TLS，否则按普通HTTP处理（托盘程序用http访问同一端口）
    /// </summary>
    public class HttpsProcessor : HttpProcessor
    {
        static X509Certificate2 serverCert;

        public HttpsProcessor(TcpClient s, HttpServer srv)
            : base(s, srv)
        {
        }

        static X509Certificate2 ServerCertificate
        {
            get
            {
                if (serverCert == null)
                {
                    // Loaded on first use and then reused for every later connection.
                    serverCert = new X509Certificate2(AppPreferences.CertFolder + "localhost.pfx", "123456");
                }
                return serverCert;
            }
        }

        protected override Stream OpenStream()
        {
            NetworkStream stream = socket.GetStream();
            byte[] first = new byte[1];
            // Peek leaves the byte in the socket, so the TLS handshake or the HTTP parser still
            // sees it. A closed connection peeks 0 bytes and stays plain.
            if (socket.Client.Receive(first, SocketFlags.Peek) == 1 && first[0] == 0x16)
            {
                SslStream ssl = new SslStream(stream, false);
                // No client certificate and no revocation check; only TLS 1.0 to 1.2 are accepted.
                ssl.AuthenticateAsServer(ServerCertificate, false, SslProtocols.Tls12 | SslProtocols.Tls11 | SslProtocols.Tls, false);
                return ssl;
            }
            return stream;
        }
    }
}
