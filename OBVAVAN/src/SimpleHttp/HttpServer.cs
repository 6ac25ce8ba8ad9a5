using System.IO;
using System.Net.Sockets;

namespace SimpleHttp
{
    /// <summary>
    /// 简单HTTP服务：监听端口，每个连接交给一个HttpProcessor处理
    /// </summary>
    public abstract class HttpServer
    {
        protected int port;
        protected TcpListener listener;
        protected bool is_active = true;

        public HttpServer(int port)
        {
            this.port = port;
        }

        /// <summary>
        /// Subclasses open the listener here; the constructor only stores the port.
        /// </summary>
        public abstract void listen();

        public abstract void handleGETRequest(HttpProcessor p);

        public abstract void handlePOSTRequest(HttpProcessor p, StreamReader inputData);
    }
}
