using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using BrimeTor.UI.Dialog;

namespace BrimeTor.Util
{
    /// <summary>
    /// Static helpers that fetch remote files to disk or memory and read browser cookies through
    /// WinINet; HTTPS calls overwrite process-wide ServicePointManager settings, so every later
    /// request in the process sees them.
    /// </summary>
    public class DownLoadFile
    {

        [DllImport("wininet.dll", EntryPoint = "InternetGetCookie", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool InternetGetCookie(string lpszUrlName, string lbszCookieName, StringBuilder lpszCookieData, ref int lpdwSize);
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool InternetGetCookieEx(string url, string cookieName, StringBuilder cookieData, ref uint pchCookieData, int dwFlags, IntPtr lpReserved);
        [DllImport("wininet.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern int InternetSetCookieEx(string lpszUrlName, string lpszCookieName, string lpszCookieData, int dwFlags, IntPtr dwReserved);


        /// <summary>
        /// Not read by any member shown here.
        /// </summary>
        private static readonly string reservedKey = "a5882 n185143133";
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool HttpDownloadFile_old(string strFileName, string httpFile)
        {
            bool isSuccess = false;

            long tStartPos = 0;
            FileStream fs;
            // An existing file is reopened and appended to, and the request asks only for the
            // bytes past its current length, so a partial earlier download resumes.
            if (File.Exists(strFileName))
            {
                fs = File.OpenWrite(strFileName);
                tStartPos = fs.Length;
                // OpenWrite starts at position 0, so seeking by the length from Current lands at
                // the end of the file.
                fs.Seek(tStartPos, SeekOrigin.Current);
            }
            else
            {
                fs = new FileStream(strFileName, FileMode.Create);
                tStartPos = 0;
            }

            try
            {
                HttpWebRequest wReq = (HttpWebRequest)WebRequest.Create(httpFile);
                // 1800 * 100 milliseconds is 180000 ms, a three minute limit for getting the
                // response.
                wReq.Timeout = 1800 * 100;
                // AddRange takes an int here, so a resume offset above int.MaxValue bytes would be
                // truncated by the cast.
                if (tStartPos > 0) wReq.AddRange((int)tStartPos);
                Stream s = wReq.GetResponse().GetResponseStream();

                byte[] bytArr = new byte[4096];
                int size = 0;
                size = s.Read(bytArr, 0, 4096);
                while (size > 0)
                {
                    fs.Write(bytArr, 0, size);
                    size = s.Read(bytArr, 0, 4096);
                }
                fs.Close();
                s.Close();
                isSuccess = true;
            }
            catch (Exception)
            {
                fs.Close();
                isSuccess = false;
            }
            return isSuccess;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool HttpDownloadFile(out byte[] data, string httpFile)
        {
            bool isSuccess = false;

            // Always zero in this method, so the range request below never runs and each call
            // fetches the whole body.
            long tStartPos = 0;
            data = null;


            MemoryStream msMap = new MemoryStream();
            SystemLogger.Log("httpFile=" + httpFile);
            try
            {
                // Only HTTPS links change the global protocol and certificate callback; plain HTTP
                // links keep whatever an earlier call set.
                if (httpFile.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    int Tls12 = AppPreferences.Instance.TLS;
                    // The preference is cast straight to the enum flags, so it must hold valid
                    // SecurityProtocolType bits, for example 3072 for TLS 1.2 alone.
                    ServicePointManager.SecurityProtocol = (SecurityProtocolType)Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                }
                HttpWebRequest wReq = (HttpWebRequest)WebRequest.Create(httpFile);
                wReq.Timeout = 1800 * 100;
                if (tStartPos > 0) wReq.AddRange((int)tStartPos);
                Stream s = wReq.GetResponse().GetResponseStream();

                int chunkSize = 4096;
                byte[] bytArr = new byte[chunkSize];
                int size = 0;
                size = s.Read(bytArr, 0, chunkSize);
                while (size > 0)
                {
                    msMap.Write(bytArr, 0, size);
                    size = s.Read(bytArr, 0, chunkSize);
                }
                data = msMap.ToArray();
                s.Close();
                s = null;
                // A body of 0 or 1 byte counts as failure even though the transfer itself
                // completed.
                isSuccess = data.Length > 1;
            }
            catch (Exception err)
            {
                SystemLogger.Log("DownLoadFile.HttpDownloadFile", err);
                isSuccess = false;
                // Failures are logged and then rethrown, so callers get an exception, not a false
                // return; false comes only from a short body.
                throw err;
            }
            finally
            {
                msMap.Close();
                msMap = null;

                // Forces a collection after each download so large buffers are reclaimed straight
                // away.
                GC.Collect();
            }
            return isSuccess;
        }



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool HttpDownloadFile(string localFile, string httpFile)
        {
            bool isSuccess = false;

            long tStartPos = 0;
            // FileMode.Create truncates any existing file before the request is made, so a failed
            // download leaves an empty or partial file behind.
            FileStream fs = new FileStream(localFile, FileMode.Create, FileAccess.Write);

            StringBuilder sbLog = new StringBuilder();
            sbLog.Append("httpFile=");
            sbLog.Append(httpFile);
            sbLog.Append("\r\n");
            sbLog.Append("localFile=");
            sbLog.Append(localFile);
            SystemLogger.Log(sbLog.ToString());

            try
            {
                if (httpFile.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    int Tls12 = AppPreferences.Instance.TLS;
                    ServicePointManager.SecurityProtocol = (SecurityProtocolType)Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                }
                HttpWebRequest wReq = (HttpWebRequest)WebRequest.Create(httpFile);
                wReq.Timeout = 1800 * 100;
                if (tStartPos > 0) wReq.AddRange((int)tStartPos);
                Stream s = wReq.GetResponse().GetResponseStream();

                int chunkSize = 4096;
                byte[] bytArr = new byte[chunkSize];
                int size = 0;
                size = s.Read(bytArr, 0, chunkSize);
                while (size > 0)
                {
                    fs.Write(bytArr, 0, size);
                    size = s.Read(bytArr, 0, chunkSize);
                }
                s.Close();
                s = null;
                isSuccess = true;
            }
            catch (Exception err)
            {
                SystemLogger.Log("DownLoadFile.HttpDownloadFile", err);
                isSuccess = false;
                throw err;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
                GC.Collect();
            }
            return isSuccess;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool HttpDownloadFile(out byte[] data, string httpFile, string cookie)
        {
            // Tick count makes the temporary name unique for calls made at different moments.
            string localTempFile = AppPreferences.TempFolder + DateTime.Now.Ticks + ".tmp";
            bool isSuccess = false;
            data = null;
            try
            {
                // Unlike the other overloads, exceptions from the download are swallowed and
                // turned into a false result.
                isSuccess = HttpDownloadFile(localTempFile, httpFile, cookie);
                if (isSuccess)
                {
                    data = File.ReadAllBytes(localTempFile);
                }

            }
            catch (Exception)
            {
                isSuccess = false;
            }
            finally
            {
                // Runs on success and failure alike, so the temporary file never outlives this
                // call.
                FileConvertUtil.DeleteFile(localTempFile);
            }
            return isSuccess;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static bool HttpDownloadFile(string localFile, string httpFile, string cookie)
        {
            bool isSuccess = false;

            long tStartPos = 0;
            FileStream fs = new FileStream(localFile, FileMode.Create, FileAccess.Write);

            StringBuilder sbLog = new StringBuilder();
            sbLog.Append("httpFile=");
            sbLog.Append(httpFile);
            sbLog.Append("\r\n");
            sbLog.Append("localFile=");
            sbLog.Append(localFile);
            SystemLogger.Log(sbLog.ToString());

            try
            {
                if (httpFile.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    int Tls12 = AppPreferences.Instance.TLS;
                    ServicePointManager.SecurityProtocol = (SecurityProtocolType)Tls12;
                    ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
                }
                HttpWebRequest wReq = (HttpWebRequest)WebRequest.Create(httpFile);
                wReq.Timeout = 1800 * 100;
                // The cookie string is sent as given; it is expected in "name=value; name2=value2"
                // form.
                wReq.Headers.Add("Cookie", cookie); 
                if (tStartPos > 0) wReq.AddRange((int)tStartPos);
                Stream s = wReq.GetResponse().GetResponseStream();

                int chunkSize = 4096;
                byte[] bytArr = new byte[chunkSize];
                int size = 0;
                size = s.Read(bytArr, 0, chunkSize);
                while (size > 0)
                {
                    fs.Write(bytArr, 0, size);
                    size = s.Read(bytArr, 0, chunkSize);
                }
                s.Close();
                s = null;
                isSuccess = true;
            }
            catch (Exception err)
            {
                SystemLogger.Log("DownLoadFile.HttpDownloadFile", err);
                isSuccess = false;
                throw err;
            }
            finally
            {
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
                GC.Collect();
            }
            return isSuccess;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool CheckValidationResult(Object sender, X509Certificate certificate, X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Accepts a server certificate only when the platform found no chain, name or
            // availability error.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static X509Certificate ClientCert()
        {
            string certFile;
            certFile = AppPreferences.CertFolder + "client.p12";
            string certPassword = "<CERT_PASSWORD>";
            X509Certificate cert = new X509Certificate(certFile, certPassword);
            return cert;
        }


       
 [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetDomain(string url, string httpStr)
        {
            if (string.IsNullOrEmpty(url))
            {
                return "";
            }

            int pos = url.IndexOf("/", httpStr.Length);
            if (pos == -1)
            {
                return "";
            }
            string domain = url.Substring(0, pos);
            return domain;
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetCookies(string url)
        {
            // IE's cookie store (wininet) exists only on Windows; elsewhere there are no cookies to send.
            if (Environment.OSVersion.Platform != PlatformID.Win32NT) return "";
            // Buffer size in characters; on failure WinINet writes back the size it needs, which
            // the second attempt uses.
            uint initialSize = 2048;
            StringBuilder cookieBuilder = new StringBuilder((int)initialSize);
            // Flag 8192 asks WinINet to include HttpOnly cookies, which plain script access cannot
            // read.
            if (!InternetGetCookieEx(url, null, cookieBuilder, ref initialSize, 8192, IntPtr.Zero))
            {
                // The size is unsigned, so this test is never true and a failure always goes on to
                // the retry.
                if (initialSize < 0)
                {
                    return null;
                }
                cookieBuilder = new StringBuilder((int)initialSize);
                if (!InternetGetCookieEx(url, null, cookieBuilder, ref initialSize, 8192, IntPtr.Zero))
                {
                    return null;
                }
            }
            // Cookies come back as one "name=value; ..." string suitable for the Cookie header.
            return cookieBuilder.ToString();
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static SecurityProtocolType GetSecurityProtocolType()
        {

            // Raw values of the SecurityProtocolType flags, used as numbers so TLS 1.1 and 1.2 can
            // be named on .NET Framework 4.0, whose enum lacks them.
            int Ssl3 = 48;
            int Tls = 192;

            int Tls11 = 768;
            int Tls12 = 3072;
            // The result lets SSL 3.0 and TLS 1.0 through 1.2 all be negotiated.
            SecurityProtocolType s = (SecurityProtocolType)(Ssl3 | Tls | Tls11 | Tls12);
            return s;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string GetCookies_test(string url)
        {
            uint initialSize = 2048;
            StringBuilder cookieBuilder = new StringBuilder((int)initialSize);
            StringBuilder sb = new StringBuilder();
            string cki = "";
            // A single call fills the buffer; repeating it with the same buffer and size would
            // keep returning the same cookies.
            if (InternetGetCookieEx(url, null, cookieBuilder, ref initialSize, 8192, IntPtr.Zero))
            {
                cki = cookieBuilder.ToString();
                sb.Append(cki);
                sb.Append(";");
            }
            SystemLogger.Log(sb.ToString());
            return cookieBuilder.ToString();
        }
    }
}
