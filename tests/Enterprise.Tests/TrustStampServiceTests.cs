using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using BrimeTor.MyException;
using BrimeTor.Token;
using BrimeTor.UI.Dialog;
using Enterprise.Tests.TestData;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Newtonsoft.Json.Linq;
using OBVAVAN.Util;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// TrustStampService's routes through MyHttpsServer, started as Program.Main starts it (PdfSigner.Init, then
    /// listen) on a free loopback port, with the HTTPS certificate made by OBVAVAN/make-localhost-pfx.sh.
    /// Requests go over raw sockets, plain or TLS, as GET /route?jsonData:base64 or POST with a JSON body.
    /// </summary>
    public class TrustStampServiceTests : IClassFixture<TrustStampServiceTests.Running>, IClassFixture<StandInServersFixture>
    {
        /// <summary>MyHttpsServer with a way to end its listen loop and free the port.</summary>
        internal class Service : MyHttpsServer
        {
            public Service(int port) : base(port) { }
            /// <summary>
            /// Ending the loop and stopping the listener frees the port. listener may still be null
            /// if listen never got that far.
            /// </summary>
            public void Stop() { is_active = false; listener?.Stop(); }
        }

        public class Running : IDisposable
        {
            readonly Service service;
            readonly Thread thread;
            public readonly int Port;

            public Running()
            {
                _ = TestEnvironment.Root;
                // The HTTPS certificate must exist in CertFolder before the service listens, or
                // the TLS requests cannot be answered.
                Script("OBVAVAN/make-localhost-pfx.sh", AppPreferences.CertFolder);
                PdfSigner.Init();
                // Port 0 makes the system pick a free port. The probe is stopped at once so the
                // service can bind that port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                service = new Service(Port);
                thread = new Thread(service.listen) { IsBackground = true };
                thread.Start();
                // Up to 100 tries 50 ms apart (about 5 seconds). The loop gives up early if the
                // listen thread has ended.
                for (int i = 0; i < 100 && thread.IsAlive; i++)
                {
                    // A connection that succeeds means the service is listening.
                    try { new TcpClient("127.0.0.1", Port).Close(); return; } catch (SocketException) { Thread.Sleep(50); }
                }
                throw new TimeoutException("the service did not listen on " + Port);
            }

            public void Dispose()
            {
                service.Stop();
                // Bounded so a listen loop that does not end cannot hang the test run.
                thread.Join(5000);
            }
        }

        readonly int port;

        /// <summary>Runs one of the repository's install scripts with one argument.</summary>
        static void Script(string script, string arg)
        {
            var dir = new DirectoryInfo(Path.GetDirectoryName(typeof(TrustStampServiceTests).Assembly.Location));
            while (!File.Exists(Path.Combine(dir.FullName, "Enterprise.sln"))) dir = dir.Parent;
            // Waits so the script's files exist before the caller uses them.
            Process.Start(new ProcessStartInfo("bash", $"\"{Path.Combine(dir.FullName, script)}\" \"{arg}\"") { UseShellExecute = false }).WaitForExit();
        }

        public TrustStampServiceTests(Running running)
        {
            port = running.Port;
        }

        /// <summary>Sends one request, over TLS when asked, and answers the body of the reply.</summary>
        string Ask(bool tls, string method, string path, string body = "")
        {
            using (var client = new TcpClient("127.0.0.1", port))
            {
                Stream stream = client.GetStream();
                if (tls)
                {
                    // The callback accepts any certificate, so the TLS path does not depend on
                    // where the script's certificate is installed.
                    var ssl = new SslStream(stream, false, (s, cert, chain, errors) => true);
                    ssl.AuthenticateAsClient("localhost");
                    stream = ssl;
                }
                byte[] data = Encoding.UTF8.GetBytes(body);
                // HTTP/1.0 makes the service close the connection after its reply, which is what
                // lets ReadToEnd return.
                byte[] head = Encoding.ASCII.GetBytes($"{method} {path} HTTP/1.0\r\nHost: 127.0.0.1\r\nContent-Length: {data.Length}\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(data, 0, data.Length);
                // Line ends are normalised so the head and body split on "\n\n".
                string reply = new StreamReader(stream, Encoding.UTF8).ReadToEnd().Replace("\r\n", "\n");
                Assert.StartsWith("HTTP/1.0 200 OK\n", reply);
                return reply.Substring(reply.IndexOf("\n\n") + 2);
            }
        }

        JObject Get(string route, string json, bool tls = false)
        {
            // Base64 can hold '+', '/' and '=', so it is escaped for the query. The route takes it
            // after "jsonData:", not as a name=value pair.
            string arg = Uri.EscapeDataString(Convert.ToBase64String(Encoding.UTF8.GetBytes(json)));
            return JObject.Parse(Ask(tls, "GET", "/" + route + "?jsonData:" + arg));
        }

        static string B64(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        static string MakePdf() => TestEnvironment.OnePagePdf(TestEnvironment.NewFolder("service"), "a.pdf", "TrustStampService test");

        [Fact]
        public void OnePortAnswersPlainHttpAndTls()
        {
            string plain = Ask(false, "GET", "/Version");
            Assert.Equal(0, (int)JObject.Parse(plain)["code"]);
            // The same port serves both, and the same route gives the same body either way.
            Assert.Equal(plain, Ask(true, "GET", "/Version"));
        }

        [Fact]
        public void UnknownRouteAnswersResCode404()
        {
            Assert.Equal(-404, (int)JObject.Parse(Ask(true, "GET", "/NoSuchRoute?jsonData:e30="))["ResCode"]);
        }

        [Fact]
        public void OpenFileExThenGetFileDataGiveBackTheSentPdf()
        {
            byte[] pdf = File.ReadAllBytes(MakePdf());
            JObject opened = Get("openFileEx", "{\"Type\":\"base64\",\"Url\":\"" + Convert.ToBase64String(pdf) + "\"}");
            Assert.Equal(0, (int)opened["code"]);
            // A readSize above the file length gives the whole file from position 0.
            JObject read = Get("getFileData", "{\"filePath\":\"" + (string)opened["data"] + "\",\"readSize\":" + (pdf.Length + 100) + "}", true);
            Assert.Equal(pdf, Convert.FromBase64String((string)read["fileInfo"]["fileData"]));
            Assert.Equal(0, (int)read["fileInfo"]["readPos"]);
            // a file read in part, then another file: the other file's bytes
            Get("getFileData", "{\"filePath\":\"" + B64(MakePdf()) + "\",\"readSize\":10}");
            string other = TestEnvironment.OnePagePdf(TestEnvironment.NewFolder("service"), "b.pdf", "other");
            read = Get("getFileData", "{\"filePath\":\"" + B64(other) + "\",\"readSize\":" + (pdf.Length + 100) + "}");
            Assert.Equal(File.ReadAllBytes(other), Convert.FromBase64String((string)read["fileInfo"]["fileData"]));
            // POST with the JSON as body
            Assert.Equal(0, (int)JObject.Parse(Ask(false, "POST", "/openFileEx", "{\"Type\":\"Local\",\"Url\":\"" + MakePdf() + "\"}"))["code"]);
        }

        [Fact]
        public void AddWaterMaskDrawsTheTextOnTheFileInPlace()
        {
            // The font library the watermark code loads from the program's folder (stubs/fontsdb).
            string fonts = TestEnvironment.NewFolder("fontsdb");
            Script("stubs/fontsdb/make-fontsdb.sh", fonts);
            // Overwritten on each run. ProgramFileDir is joined by plain concatenation, so it
            // carries its trailing separator.
            File.Copy(Path.Combine(fonts, "fontsdb.dll"), AppPreferences.ProgramFileDir + "fontsdb.dll", true);
            string pdf = MakePdf();
            int before = new PdfReader(File.ReadAllBytes(pdf)).GetPageContent(1).Length;
            JObject res = Get("AddWaterMask", "{\"FilePath\":\"" + pdf + "\",\"Text\":\"CONFIDENTIAL 机密\",\"FontSize\":30,\"RotaDegree\":45,\"Opacity\":0.3,\"AllPage\":true}");
            Assert.Equal(0, (int)res["ResCode"]);
            Assert.True(new PdfReader(File.ReadAllBytes(pdf)).GetPageContent(1).Length > before);
            // A file that does not exist must give a nonzero ResCode.
            Assert.NotEqual(0, (int)Get("AddWaterMask", "{\"FilePath\":\"" + pdf + ".missing\",\"Text\":\"X\"}")["ResCode"]);
            // The watermark dialog's whole-page style: five columns by six rows of text.
            string tiled = MakePdf();
            // Split gives one more piece than there are "Tj" text-show operators. The extra piece
            // cancels in the difference below.
            Func<string, int> shows = f => Encoding.ASCII.GetString(new PdfReader(f).GetPageContent(1)).Split(new[] { "Tj" }, StringSplitOptions.None).Length;
            Assert.Equal(0, iTextSharpUtil.AddWaterMask(tiled, tiled + ".out", "X", new[] { 0.1f, 0.3f, 0.5f, 0.7f, 0.9f }, new[] { 0.1f, 0.26f, 0.42f, 0.58f, 0.74f, 0.9f },
                45, 30, System.Drawing.Color.Black, 0.35f, new System.Collections.Generic.List<int> { 1 }, false, "page"));
            // Five columns by six rows: 5 × 6 = 30 more text shows than the page had.
            Assert.Equal(shows(tiled) + 30, shows(tiled + ".out"));
        }

        [Fact]
        public void LoginCloudKeyListsTheCloudKeysSeal()
        {
            try
            {
                // the stand-in cloud key service checks the token's PIN as the password
                JToken stamp = Assert.Single(Get("LoginCloudKey", "{\"certID\":\"" + TestTokenMaker.RsaContainer + "\",\"userID\":\"u\",\"passwd\":\"" + TestTokenMaker.DefaultPin + "\"}")["Stamp_list"]);
                Assert.Equal(TestTokenMaker.SealNamePrefix + TestTokenMaker.RsaContainer, (string)stamp["StampName"]);
            }
            finally
            {
                // Reset so whatever the login left on PdfSigner does not carry into other tests.
                PdfSigner.SetSealType("");
                PdfSigner.SetUserCertType(null);
            }
        }

        [Fact]
        public void StampFileSignsWithTheTokensStampAndGetVerifyInfoFindsItValid()
        {
            AppPrefs p = AppPreferences.Instance;
            // The three preferences are saved here and put back in finally.
            var before = (p.StampType, p.ExtraStamp, p.IsTsa);
            (p.StampType, p.ExtraStamp, p.IsTsa) = ("UofIIC证书", "无", false);
            // A fresh token, and empty cached lists on the reader and the service, so
            // getCertListEx reads this token.
            TestEnvironment.PutToken(TestTokenMaker.Make(TestEnvironment.NewFolder("service-token")));
            TokenReader.CertList.Clear();
            TokenReader.ContainerList.Clear();
            Ask(false, "GET", "/exitCertList");
            try
            {
                // the token's certificates by name and container ("name#container" in TokenReader's list)
                JToken cert = Assert.Single(Get("getCertListEx", "{}")["data"], c => (string)c["certContaimer"] == TestTokenMaker.RsaContainer);
                Assert.Equal("Test RSA Signer", (string)cert["certName"]);

                string list = "{\"StampType\":\"1\",\"certName\":\"" + TestTokenMaker.RsaContainer + "\",\"PIN\":\"";
                // A wrong PIN must give PinError, not an empty list.
                Assert.Equal(ErrorCodeBook.PinError, (int)JObject.Parse(Ask(false, "POST", "/getStampList", list + "000000\"}"))["ResCode"]);

                JToken stamp = Assert.Single(JObject.Parse(Ask(true, "POST", "/getStampList", list + TestTokenMaker.DefaultPin + "\"}"))["Stamp_list"]);
                Assert.Equal(TestTokenMaker.SealNamePrefix + TestTokenMaker.RsaContainer, (string)stamp["StampName"]);

                // one signature at two positions
                string pdf = MakePdf();
                // The JSON tail after the file path, left open for a StampID and closed by the
                // caller. LX, LY, RX and RY are fractions of the page.
                string sign = "\",\"PIN\":\"" + TestTokenMaker.DefaultPin + "\",\"TrustID\":\"" + stamp["TrustID"] + "\",\"Container\":\"" + TestTokenMaker.RsaContainer + "\",\"stampInfo\":[{\"PageIdx\":1,\"LX\":0.1,\"LY\":0.1,\"RX\":0.3,\"RY\":0.3,\"StampID\":\"";
                JObject signed = Get("StampFile", "{\"FilePath\":\"" + B64(pdf) + sign + stamp["StampID"] + "\"},{\"PageIdx\":1,\"LX\":0.5,\"LY\":0.5,\"RX\":0.7,\"RY\":0.7,\"StampID\":\"" + stamp["StampID"] + "\"}]}");
                Assert.Equal(0, (int)signed["code"]);
                AcroFields fields = new PdfReader(File.ReadAllBytes(pdf)).AcroFields;
                // Every signature field has a non-empty name.
                Assert.DoesNotContain("", fields.GetSignatureNames());
                // the fractions of the page with its bottom-left corner as origin, each position in points: page, /Rect
                Assert.Equal(new[] { "1 297.5 421 416.5 589.4", "1 59.5 84.2 178.5 252.6" }, fields.GetSignatureNames()
                    .Select(n => string.Join(" ", fields.GetFieldPositions(n).Take(5).Select(v => Math.Round(v, 1)))).OrderBy(r => r));

                JToken[] verified = Get("getVerifyInfo", "{\"filePath\":\"" + B64(pdf) + "\"}", true)["verify_list"].ToArray();
                Assert.Equal(2, verified.Length);
                Assert.All(verified, v => Assert.True((bool)v["IsValid"] && (bool)v["VerifyHash"]));
                Assert.Equal("Test RSA Signer", (string)verified[0]["SignCertificateName"]);
                // POST with the JSON as body must find the same two signatures.
                Assert.Equal(2, JObject.Parse(Ask(false, "POST", "/getVerifyInfo", "{\"filePath\":\"" + B64(pdf) + "\"}"))["verify_list"].Count());
                string signer = (string)Get("VerifySign", "{\"FilePath\":\"" + B64(pdf) + "\",\"SignatureName\":\"" + verified[1]["FieldName"] + "\"}")["data"]["RawData"];
                Assert.Contains("Test RSA Signer", new X509Certificate2(Convert.FromBase64String(signer)).Subject);

                // a text stamp made by the service, signed with a time stamp
                Assert.Equal(-1, (int)Get("CreateStamp", "{\"sealText\":\"x\",\"fontColor\":\"(300,0,0)\"}")["ResCode"]);
                string textStamp = (string)Get("CreateStamp", "{\"sealText\":\"文字章\",\"fontSize\":\"20\",\"fontColor\":\"(255,0,0)\"}")["data"];
                // saved under data/stamp, then signed with
                string savedStamp = (string)Get("CreateStamp", "{\"sealText\":\"存章\",\"fontColor\":\"(255,0,0)\",\"bSave\":true}")["data"];
                // Exactly one file named after the returned stamp ID exists anywhere under
                // StampFolder.
                Assert.Single(Directory.GetFiles(AppPreferences.StampFolder, savedStamp + ".png", SearchOption.AllDirectories));
                pdf = MakePdf();
                Assert.Equal(0, (int)Get("StampFile", "{\"FilePath\":\"" + B64(pdf) + sign + savedStamp + "\"}]}")["code"]);
                Assert.True((bool)Assert.Single(Get("getVerifyInfo", "{\"filePath\":\"" + B64(pdf) + "\"}")["verify_list"])["IsValid"]);
                // Only the last signing asks the TSA.
                p.IsTsa = true;
                pdf = MakePdf();
                Assert.Equal(0, (int)Get("StampFile", "{\"FilePath\":\"" + B64(pdf) + sign + textStamp + "\"}]}")["code"]);
                JToken timeStamped = Assert.Single(Get("getVerifyInfo", "{\"filePath\":\"" + B64(pdf) + "\"}")["verify_list"]);
                Assert.True((bool)timeStamped["IsValid"]);
                Assert.NotNull(timeStamped["TimeStamp"]["TimeStampInfo"]["GenTime"]);

                // signed again, then another file verified: /AutoRemoveStamp takes back the file's own last signature
                byte[] once = File.ReadAllBytes(pdf);
                File.WriteAllBytes(pdf + ".pdf", once);
                Assert.Equal(0, (int)Get("StampFile", "{\"FilePath\":\"" + B64(pdf) + sign + stamp["StampID"] + "\"}]}")["code"]);
                Get("getVerifyInfo", "{\"filePath\":\"" + B64(pdf + ".pdf") + "\"}");
                Get("AutoRemoveStamp", "{\"FilePath\":\"" + B64(pdf) + "\",\"PIN\":\"" + TestTokenMaker.DefaultPin + "\"}");
                // The file must return to the exact bytes it had before the second signing.
                Assert.Equal(once, File.ReadAllBytes(pdf));
            }
            finally
            {
                // Run again so the service's cached certificate list does not keep this token for
                // other tests.
                Ask(false, "GET", "/exitCertList");
                TokenReader.CertList.Clear();
                TokenReader.ContainerList.Clear();
                (p.StampType, p.ExtraStamp, p.IsTsa) = before;
            }
        }
    }
}
