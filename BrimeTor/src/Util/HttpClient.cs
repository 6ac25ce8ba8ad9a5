using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using BrimeTor.UI.Dialog;

namespace BrimeTor.Util
{
    /// <summary>
    /// Small HTTP client of the reader: static GET/POST of a text body, and an instance form that
    /// uploads form fields and files as multipart/form-data. The static calls return the reply
    /// text, or null when the request fails (the failure is logged).
    ///
    /// The optional third argument of GetHttp/PostHttp carries one request option, as the callers
    /// pass it: "POST" or "GET" (the method), a content type ("application/json",
    /// "text/html;charset=UTF-8"), a charset name ("utf-8", "GBK"), or a number (timeout in
    /// seconds). Anything else is only a caller's label and changes nothing.
    /// </summary>
    public class HttpClient
    {
        private readonly string url;
        private readonly NameValueCollection postingData = new NameValueCollection();
        private readonly List<FilePart> files = new List<FilePart>();

        private class FilePart
        {
            public string FieldName;
            public string FileName;
            public byte[] Data;
        }

        private class RequestOptions
        {
            public string Method;
            public string ContentType;
            public Encoding Encoding = Encoding.UTF8;
            public int TimeoutMs = 100000;
        }

        public HttpClient()
            : this(null)
        {
        }

        public HttpClient(string url)
        {
            this.url = url;
        }

        /// <summary>Form fields sent with GetString().</summary>
        public NameValueCollection PostingData
        {
            get { return postingData; }
        }

        /// <summary>
        /// Adds a file part. With data null the file at fileName is read; the part carries the file
        /// name without its folder.
        /// </summary>
        public void AttachFile(byte[] data, string fileName, string fieldName)
        {
            if (data == null)
            {
                data = File.ReadAllBytes(fileName);
            }
            files.Add(new FilePart { FieldName = fieldName, FileName = Path.GetFileName(fileName), Data = data });
        }

        public void AttachFile(string filePath, string fieldName)
        {
            AttachFile(null, filePath, fieldName);
        }

        /// <summary>
        /// Posts PostingData and the attached files as multipart/form-data and returns the reply.
        /// Errors are thrown to the caller.
        /// </summary>
        public string GetString()
        {
            string boundary = "----------" + DateTime.Now.Ticks.ToString("x");
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            request.ContentType = "multipart/form-data; boundary=" + boundary;
            request.KeepAlive = false;

            using (MemoryStream body = new MemoryStream())
            {
                Encoding enc = Encoding.UTF8;
                foreach (string key in postingData.AllKeys)
                {
                    WriteText(body, enc, "--" + boundary + "\r\n" +
                        "Content-Disposition: form-data; name=\"" + key + "\"\r\n\r\n" +
                        postingData[key] + "\r\n");
                }
                foreach (FilePart part in files)
                {
                    WriteText(body, enc, "--" + boundary + "\r\n" +
                        "Content-Disposition: form-data; name=\"" + part.FieldName + "\"; filename=\"" + part.FileName + "\"\r\n" +
                        "Content-Type: application/octet-stream\r\n\r\n");
                    body.Write(part.Data, 0, part.Data.Length);
                    WriteText(body, enc, "\r\n");
                }
                WriteText(body, enc, "--" + boundary + "--\r\n");

                request.ContentLength = body.Length;
                using (Stream rs = request.GetRequestStream())
                {
                    body.Position = 0;
                    body.CopyTo(rs);
                }
            }
            return ReadResponse(request, Encoding.UTF8);
        }

        /// <summary>
        /// Asks the stamp server (AppPrefs.ServerAuthURL, or this client's URL) for the stamp image
        /// of a certificate. The reply is "imageUrl#value".
        /// </summary>
        public string GetHttpImgInfo(string certInfo)
        {
            string server = string.IsNullOrEmpty(url) ? AppPreferences.Instance.ServerAuthURL : url;
            return GetHttp(server, "certInfo=" + HttpUtility.UrlEncode(certInfo ?? ""));
        }

        public static string GetHttp(string url, string data)
        {
            return GetHttp(url, data, null);
        }

        /// <summary>
        /// GET url?data (data is a ready query string), unless the option asks for POST.
        /// </summary>
        public static string GetHttp(string url, string data, string option)
        {
            RequestOptions options = ParseOption(option, "GET");
            if (options.Method == "POST")
            {
                return Send(url, data, options);
            }
            string fullUrl = url;
            if (!string.IsNullOrEmpty(data))
            {
                if (data.StartsWith("?") || data.StartsWith("&"))
                {
                    fullUrl += data;
                }
                else
                {
                    fullUrl += (url.Contains("?") ? "&" : "?") + data;
                }
            }
            return Send(fullUrl, null, options);
        }

        public static string PostHttp(string url, string data)
        {
            return PostHttp(url, data, null);
        }

        /// <summary>
        /// POST data as the request body. Without a content type option, JSON text is sent as
        /// application/json and anything else as a URL-encoded form.
        /// </summary>
        public static string PostHttp(string url, string data, string option)
        {
            RequestOptions options = ParseOption(option, "POST");
            return Send(url, data ?? "", options);
        }

        private static RequestOptions ParseOption(string option, string method)
        {
            RequestOptions options = new RequestOptions();
            options.Method = method;
            if (string.IsNullOrEmpty(option))
            {
                return options;
            }
            string value = option.Trim();
            int seconds;
            if (value.Equals("POST", StringComparison.OrdinalIgnoreCase) || value.Equals("GET", StringComparison.OrdinalIgnoreCase))
            {
                options.Method = value.ToUpperInvariant();
            }
            else if (value.Contains("/"))
            {
                options.ContentType = value;
                int idx = value.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
                if (idx >= 0)
                {
                    options.Encoding = GetEncoding(value.Substring(idx + 8).Trim(' ', ';', '"')) ?? options.Encoding;
                }
            }
            else if (int.TryParse(value, out seconds))
            {
                if (seconds > 0)
                {
                    options.TimeoutMs = seconds * 1000;
                }
            }
            else
            {
                options.Encoding = GetEncoding(value) ?? options.Encoding;
            }
            return options;
        }

        private static Encoding GetEncoding(string name)
        {
            try
            {
                return Encoding.GetEncoding(name);
            }
            catch
            {
                return null;
            }
        }

        private static string Send(string url, string body, RequestOptions options)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = body == null ? "GET" : "POST";
                request.Timeout = options.TimeoutMs;
                request.ReadWriteTimeout = options.TimeoutMs;
                request.KeepAlive = false;
                if (body != null)
                {
                    string contentType = options.ContentType;
                    if (string.IsNullOrEmpty(contentType))
                    {
                        string t = body.TrimStart();
                        contentType = (t.StartsWith("{") || t.StartsWith("["))
                            ? "application/json; charset=" + options.Encoding.WebName
                            : "application/x-www-form-urlencoded; charset=" + options.Encoding.WebName;
                    }
                    request.ContentType = contentType;
                    byte[] bytes = options.Encoding.GetBytes(body);
                    request.ContentLength = bytes.Length;
                    using (Stream rs = request.GetRequestStream())
                    {
                        rs.Write(bytes, 0, bytes.Length);
                    }
                }
                return ReadResponse(request, options.Encoding);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("HttpClient " + url, ex);
                return null;
            }
        }

        private static string ReadResponse(HttpWebRequest request, Encoding fallback)
        {
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            using (Stream stream = response.GetResponseStream())
            {
                Encoding enc = fallback;
                // Only a charset the server names is used (CharacterSet alone defaults to ISO-8859-1).
                string contentType = response.ContentType ?? "";
                int idx = contentType.IndexOf("charset=", StringComparison.OrdinalIgnoreCase);
                if (idx >= 0)
                {
                    enc = GetEncoding(contentType.Substring(idx + 8).Trim(' ', ';', '"')) ?? fallback;
                }
                using (StreamReader reader = new StreamReader(stream, enc))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        private static void WriteText(Stream stream, Encoding enc, string text)
        {
            byte[] bytes = enc.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
