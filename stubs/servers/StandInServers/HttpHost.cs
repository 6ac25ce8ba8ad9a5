// Part of the stand-in servers (stubs/servers/StandInServers): the HTTP plumbing shared by every
// stand-in listener (one HttpListener per port on 127.0.0.1, one thread-pool item per request).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace StandInServers
{
    /// <summary>What a handler answers: status, content type and body.</summary>
    public class Reply
    {
        public int Status = 200;
        public string ContentType = "text/plain; charset=utf-8";
        public byte[] Body = new byte[0];

        public static Reply Text(string text, string contentType = "text/plain; charset=utf-8", int status = 200)
        {
            return new Reply { Status = status, ContentType = contentType, Body = Encoding.UTF8.GetBytes(text ?? "") };
        }

        public static Reply Json(object value, int status = 200)
        {
            return Text(JsonConvert.SerializeObject(value), "application/json; charset=utf-8", status);
        }

        public static Reply Bytes(byte[] body, string contentType)
        {
            return new Reply { ContentType = contentType, Body = body };
        }
    }

    /// <summary>The request as the handlers see it.</summary>
    public class Request
    {
        public string Method;
        /// <summary>Path without the query, e.g. "/TrustWebWCF/notifyWCF/".</summary>
        public string Path;
        /// <summary>The raw query after '?', percent-decoded but with '+' kept (base64 travels in it).</summary>
        public string Query;
        public string ContentType;
        public byte[] Body;
        public WebHeaderCollection Headers;

        public string BodyText
        {
            get { return Encoding.UTF8.GetString(Body ?? new byte[0]); }
        }

        /// <summary>A form or query field ("name=value&amp;..."), URL-decoded; null when absent.</summary>
        public static string Field(string form, string name)
        {
            if (string.IsNullOrEmpty(form))
            {
                return null;
            }
            foreach (string part in form.Split('&'))
            {
                int eq = part.IndexOf('=');
                string key = eq < 0 ? part : part.Substring(0, eq);
                if (key == name)
                {
                    return eq < 0 ? "" : part.Substring(eq + 1);
                }
            }
            return null;
        }
    }

    public class HttpHost
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string name;
        private readonly Func<Request, Reply> handler;
        public readonly int Port;

        public HttpHost(string name, string host, int port, Func<Request, Reply> handler)
        {
            this.name = name;
            this.handler = handler;
            Port = port;
            listener.Prefixes.Add("http://" + host + ":" + port + "/");
        }

        public void Start()
        {
            listener.Start();
            Thread t = new Thread(Loop) { IsBackground = true, Name = name };
            t.Start();
        }

        public void Stop()
        {
            try
            {
                listener.Stop();
            }
            catch (Exception)
            {
            }
        }

        private void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Serve(ctx));
            }
        }

        private void Serve(HttpListenerContext ctx)
        {
            Request req = new Request();
            Reply reply;
            try
            {
                req.Method = ctx.Request.HttpMethod;
                string raw = ctx.Request.RawUrl ?? "/";
                int q = raw.IndexOf('?');
                req.Path = Uri.UnescapeDataString(q < 0 ? raw : raw.Substring(0, q));
                req.Query = q < 0 ? "" : Uri.UnescapeDataString(raw.Substring(q + 1));
                req.ContentType = ctx.Request.ContentType;
                req.Headers = (WebHeaderCollection)ctx.Request.Headers;
                using (MemoryStream ms = new MemoryStream())
                {
                    if (ctx.Request.HasEntityBody)
                    {
                        ctx.Request.InputStream.CopyTo(ms);
                    }
                    req.Body = ms.ToArray();
                }
                reply = handler(req);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("[" + name + "] " + ex);
                reply = Reply.Text("stand-in error: " + ex.Message, "text/plain; charset=utf-8", 500);
            }
            try
            {
                Console.WriteLine("[" + name + ":" + Port + "] " + req.Method + " " + req.Path + " -> " + reply.Status);
                ctx.Response.StatusCode = reply.Status;
                ctx.Response.ContentType = reply.ContentType;
                ctx.Response.ContentLength64 = reply.Body.Length;
                ctx.Response.OutputStream.Write(reply.Body, 0, reply.Body.Length);
                ctx.Response.OutputStream.Close();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("[" + name + "] reply failed: " + ex.Message);
            }
        }
    }
}
