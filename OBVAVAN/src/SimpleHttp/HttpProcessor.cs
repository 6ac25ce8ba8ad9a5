using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SimpleHttp
{
    /// <summary>
    /// 处理一个HTTP连接：读取请求行和请求头，按方法交给服务处理，再写回应答
    /// </summary>
    public class HttpProcessor
    {
        const int MAX_POST_SIZE = 100 * 1024 * 1024;

        public TcpClient socket;
        public HttpServer srv;
        protected Stream inputStream;
        public StreamWriter outputStream;

        public string http_method;
        public string http_url;
        public string http_protocol_versionstring;
        public Hashtable httpHeaders = new Hashtable();

        public HttpProcessor(TcpClient s, HttpServer srv)
        {
            this.socket = s;
            this.srv = srv;
        }

        /// <summary>
        /// 连接所用的流，HTTPS在此建立TLS
        /// </summary>
        protected virtual Stream OpenStream()
        {
            return socket.GetStream();
        }

        public void process()
        {
            try
            {
                Stream stream = OpenStream();
                // Every request read must go through this buffer. It may read ahead past the
                // header lines, so reading the raw stream would skip body bytes.
                inputStream = new BufferedStream(stream);
                // No BOM, so the status line is the first thing the client receives.
                outputStream = new StreamWriter(stream, new UTF8Encoding(false));
                parseRequest();
                readHeaders();
                // Methods other than GET and POST get no response; the connection is only flushed
                // and closed.
                if (http_method.Equals("GET"))
                {
                    srv.handleGETRequest(this);
                }
                else if (http_method.Equals("POST"))
                {
                    handlePOSTRequest();
                }
                outputStream.Flush();
            }
            catch (Exception e)
            {
                SystemLogger.Log("HttpProcessor.process", e);
            }
            finally
            {
                // One request per connection, which is why every response carries Connection:
                // close.
                socket.Close();
            }
        }

        /// <summary>
        /// Reads up to LF and drops every CR. Returns an empty string at end of stream, which also
        /// ends header parsing.
        /// </summary>
        string streamReadLine(Stream input)
        {
            var data = new MemoryStream();
            int next;
            while ((next = input.ReadByte()) != -1 && next != '\n')
            {
                if (next != '\r') data.WriteByte((byte)next);
            }
            return Encoding.UTF8.GetString(data.ToArray());
        }

        void parseRequest()
        {
            string[] tokens = streamReadLine(inputStream).Split(' ');
            // Needs exactly three space-separated parts. An empty line read at end of stream fails
            // here too.
            if (tokens.Length != 3)
            {
                throw new Exception("invalid http request line");
            }
            http_method = tokens[0].ToUpper();
            http_url = tokens[1];
            http_protocol_versionstring = tokens[2];
        }

        void readHeaders()
        {
            string line;
            while ((line = streamReadLine(inputStream)) != "")
            {
                int separator = line.IndexOf(':');
                if (separator == -1)
                {
                    throw new Exception("invalid http header line: " + line);
                }
                // A repeated header keeps only its last value. Keys keep the case the client sent.
                httpHeaders[line.Substring(0, separator)] = line.Substring(separator + 1).Trim();
            }
        }

        void handlePOSTRequest()
        {
            var ms = new MemoryStream();
            string length = null;
            // Keys keep their case, so Content-Length is found by a case-insensitive scan.
            foreach (DictionaryEntry h in httpHeaders)
            {
                if (string.Equals((string)h.Key, "Content-Length", StringComparison.OrdinalIgnoreCase)) length = (string)h.Value;
            }
            // Without Content-Length the handler gets an empty reader. A zero or negative length
            // reads nothing.
            if (length != null)
            {
                int toRead = Convert.ToInt32(length);
                // 100 * 1024 * 1024 = 104,857,600 bytes.
                if (toRead > MAX_POST_SIZE)
                {
                    throw new Exception(String.Format("POST Content-Length({0}) too big", toRead));
                }
                byte[] buf = new byte[4096];
                while (toRead > 0)
                {
                    int numread = inputStream.Read(buf, 0, Math.Min(buf.Length, toRead));
                    // A body shorter than announced is passed on truncated, not rejected.
                    if (numread == 0) break;
                    toRead -= numread;
                    ms.Write(buf, 0, numread);
                }
                // Rewind so the handler reads from the first body byte.
                ms.Seek(0, SeekOrigin.Begin);
            }
            srv.handlePOSTRequest(this, new StreamReader(ms, Encoding.UTF8));
        }

        public void writeSuccess(string content_type = "application/json; charset=utf-8")
        {
            outputStream.WriteLine("HTTP/1.0 200 OK");
            outputStream.WriteLine("Content-Type: " + content_type);
            outputStream.WriteLine("Access-Control-Allow-Origin: *");
            outputStream.WriteLine("Connection: close");
            outputStream.WriteLine("");
        }
    }
}
