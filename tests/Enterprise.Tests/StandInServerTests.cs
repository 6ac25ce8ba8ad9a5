/*
 * Runs the StandInServers process once per test class and drives the reader's client code against
 * it: time stamps, the TrustWebWCF stamp list, scan login and scan signing, cloud-key and event
 * signing, cloud seal fetch, signing-log upload, certificate listing and VES signing.
 * StandInServersFixture builds the token, CA and application key, starts the process, waits for
 * its ready line and then points AppPreferences at its ports; xUnit builds it before the first
 * test of StandInServerTests and disposes it, killing the process, after the last. The tests share
 * static state (AppPreferences, UserInfo, TokenReader, StampReader), so any test that changes
 * IsTsa, LoginCheck or the login restores or clears it in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using BrimeTor.Signer;
using BrimeTor.Token;
using BrimeTor.Token.TelsaNix;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Verifier;
using BrimeTor.Util;
using Enterprise.Tests.TestData;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.security;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// Starts stubs/servers/StandInServers (built with the solution) once for the class, with a fresh
    /// test token, seals, test CA and application key, points the settings at its ports (its README)
    /// and kills it afterwards.
    /// </summary>
    public class StandInServersFixture : IDisposable
    {
        /// <summary>
        /// Every service URL set below uses this loopback host; only the port and path differ.
        /// </summary>
        public const string Host = "http://127.0.0.1";
        public readonly string DataDir;
        public readonly string TokenDir;
        public readonly X509Certificate2 RsaCert;
        /// <summary>
        /// Replaced on each Start attempt, so Dispose always acts on the latest process.
        /// </summary>
        Process server;
        /// <summary>
        /// Gets lines from the stderr event callback and from the stdout reader task, which run on
        /// different threads; each append is made under a lock on it.
        /// </summary>
        readonly StringBuilder output = new StringBuilder();

        public StandInServersFixture()
        {
            // The value is discarded; the property is read only so that its getter runs before any
            // folder is made.
            _ = TestEnvironment.Root;
            DataDir = TestEnvironment.NewFolder("standin");
            // Make returns DataDir/SoftToken and writes the test CA under DataDir/ca, the paths
            // the server arguments below name.
            TokenDir = TestTokenMaker.Make(DataDir);
            RsaCert = new X509Certificate2(Path.Combine(TokenDir, TestTokenMaker.RsaContainer + ".cer"));

            // The server makes the application key RSASigner signs cloud requests with; its private
            // half is the file the AppKeyFile setting names.
            string appKey = Path.Combine(DataDir, "app-key.xml");

            // Five levels up from the test assembly's folder: if the assembly sits in
            // <root>/tests/Enterprise.Tests/bin/Release/net48, the steps net48, Release, bin,
            // Enterprise.Tests and tests lead back to <root>.
            string root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(StandInServersFixture).Assembly.Location), "..", "..", "..", "..", ".."));
            string exe = Path.Combine(root, "stubs", "servers", "StandInServers", "bin", "Release", "net48", "StandInServers.exe");
            string pin = TestTokenMaker.DefaultPin;
            // The exe path comes first because the process started is mono; each --p12 is followed
            // by its own --pin, and --make-app-key writes the key to the appKey path that
            // AppKeyFile is later set to.
            string args = string.Join(" ", new[]
            {
                Quote(exe),
                "--p12", Quote(Path.Combine(TokenDir, "RSA_SIGN.p12")), "--pin", pin,
                "--p12", Quote(Path.Combine(TokenDir, "SM2_SIGN.p12")), "--pin", pin,
                "--seal", Quote(Path.Combine(TokenDir, "RSA_SIGN.seal")), "--seal", Quote(Path.Combine(TokenDir, "SM2_SIGN.seal")),
                "--ca", Quote(Path.Combine(DataDir, "ca", "TestCA_RSA.p12")), "--ca-pin", pin,
                "--make-app-key", Quote(appKey), "--stdin",
            });
            // The ports are fixed (7506 is named in the code): while another run holds them, wait for it.
            for (DateTime until = DateTime.Now.AddSeconds(90); !Start(args); System.Threading.Thread.Sleep(2000))
            {
                // Only a port conflict, seen as "cannot listen" in this attempt's output, is
                // retried every two seconds; any other failure, or 90 seconds of conflicts, throws
                // at once.
                if (DateTime.Now > until || !output.ToString().Contains("cannot listen"))
                {
                    // The collected stdout and stderr lines go into the message, so the reason the
                    // server gave shows in the test result.
                    throw new InvalidOperationException("StandInServers did not start: " + output);
                }
            }
            // Keep reading so the server never blocks on a full pipe.
            System.Threading.Tasks.Task.Run(() => { while (server.StandardOutput.ReadLine() != null) { } });

            // The settings are written only once the server is ready; this is the one instance all
            // tests read, which is why tests that change it restore it afterwards.
            AppPrefs p = AppPreferences.Instance;
            p.TsaURL = Host + ":8180/tsa";
            p.TsaHash = "SHA256";
            // Off by default; the two time-stamp tests switch it on and set it back off in
            // finally.
            p.IsTsa = false;
            p.CloudServerURL = Host + ":8080/axis2/services/TSAService";
            p.EnterpriseStampURL = Host + ":8080/axis2/services/obvavanEsService";
            p.CertChainURL = Host + ":8080/axis2/services/certChainService";
            p.ScanSignURL = Host + ":8182";
            p.EventSignURL = Host + ":8182/eventsign/";
            p.AppKeyFile = appKey;
            p.IsStampEncrypt = false;
            // These two URLs are static members, set on the type rather than on the instance.
            AppPreferences.IpUrl = Host + ":8733";
            AppPreferences.VesUrl = Host + ":8009";
        }

        /// <summary>Starts the server and waits for its "ready" line; false when it ended first.</summary>
        bool Start(string args)
        {
            // Cleared so the "cannot listen" check after a failed attempt looks only at that
            // attempt's output.
            output.Clear();
            server = Process.Start(new ProcessStartInfo("mono", args)
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            });
            // stderr is read through the async event, while stdout is read line by line in the
            // task below until the ready line, after which the constructor's drain task takes it
            // over.
            server.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            server.BeginErrorReadLine();
            // Answers true at the "StandInServers ready" line and false when stdout ends, meaning
            // the process ended before becoming ready.
            var ready = System.Threading.Tasks.Task.Run(() =>
            {
                string line;
                while ((line = server.StandardOutput.ReadLine()) != null)
                {
                    lock (output) output.AppendLine(line);
                    if (line.StartsWith("StandInServers ready")) return true;
                }
                return false;
            });
            // Wait returns false after 60 seconds, and the && then keeps Result from being read
            // while the task is still running.
            if (ready.Wait(60000) && ready.Result)
            {
                return true;
            }
            // A failed attempt kills and releases its process before returning false, so the next
            // attempt starts a fresh one.
            Dispose();
            return false;
        }

        /// <summary>
        /// Wraps the argument in double quotes so a path with spaces stays one argument; quotes
        /// inside s are not escaped.
        /// </summary>
        static string Quote(string s) => "\"" + s + "\"";

        public void Dispose()
        {
            try
            {
                // HasExited and Kill can throw when the process has already gone; both exceptions
                // are swallowed so the wait and release below still run.
                if (!server.HasExited) server.Kill();
            }
            catch (InvalidOperationException) { }
            catch (System.ComponentModel.Win32Exception) { } // it ended meanwhile
            // Gives the killed process up to five seconds to exit before its handle is released.
            server.WaitForExit(5000);
            server.Dispose();
        }
    }

    /// <summary>
    /// Each stand-in server's path through the first commit's client code: time stamps, the cloud
    /// seal SOAP service, the local signing service, TrustWebWCF, scan/cloud-key/event signing.
    /// </summary>
    public class StandInServerTests : IClassFixture<StandInServersFixture>
    {
        /// <summary>
        /// Shared by every test in the class: token folder, data folder and the RSA signer
        /// certificate.
        /// </summary>
        readonly StandInServersFixture fx;

        public StandInServerTests(StandInServersFixture fx)
        {
            this.fx = fx;
        }

        /// <summary>The reader's PDFSigner (an internal class).</summary>
        static readonly Type PdfSignerType = typeof(TokenReader).Assembly.GetType("BrimeTor.Signer.PDFSigner");

        static string MakePdf(string folder) => TestEnvironment.OnePagePdf(folder, "doc.pdf", "stand-in servers");

        /// <summary>
        /// Asserts the PDF holds exactly one signature and returns iText's parsed PKCS#7 for it;
        /// the reader is closed whether or not the assertion passes.
        /// </summary>
        static PdfPKCS7 OnlySignature(string pdf)
        {
            var reader = new PdfReader(pdf);
            try
            {
                string name = Assert.Single(reader.AcroFields.GetSignatureNames());
                return reader.AcroFields.VerifyPKCS7(name);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>The token signs a PDF with IsTsa on (as NewForm.SetTimestamp sets it): the signature carries the TSA's token.</summary>
        [Fact]
        public void PdfSignedWithTheTokenCarriesATimeStampFromTheTsa()
        {
            AppPrefs p = AppPreferences.Instance;
            TestEnvironment.PutToken(fx.TokenDir);
            // With IsTsa on, the signature is expected to carry a token from the TSA at TsaURL,
            // which the assertions below check.
            p.IsTsa = true;
            try
            {
                string pdf = MakePdf(TestEnvironment.NewFolder("tsa"));
                // Log out first, as NewForm.UKeyLogout does, so the login reads this fixture's token afresh
                TokenReader.LoginOut();
                // Clears the stamp list and user certificate left by other tests, so the login
                // takes this fixture's token and seal.
                StampReader.ClearStampList();
                UserInfo.SetUserCert(null);
                Assert.True(TokenReader.LoginIn(TestTokenMaker.DefaultPin));
                // The stamp is decoded straight from the seal file and marked as coming from the
                // USB key, then passed into the signing call.
                OBVAVANStamp stamp = new OBVAVANStampDecoder().ReadAsn1Seal(File.ReadAllBytes(Path.Combine(fx.TokenDir, "RSA_SIGN.seal")));
                stamp.Source = "USB";
                // PDFSigner is internal, so SignFileWithPosition_X is found by its exact parameter
                // types and invoked: page 1 at (100, 100) with the decoded stamp.
                Assert.True((bool)PdfSignerType.GetMethod("SignFileWithPosition_X", new[] { typeof(string), typeof(string), typeof(int), typeof(float), typeof(float), typeof(OBVAVANStamp), typeof(int) })
                    .Invoke(null, new object[] { pdf, TestTokenMaker.DefaultPin, 1, 100f, 100f, stamp, 1 }));

                PdfPKCS7 sig = OnlySignature(pdf);
                Assert.NotNull(sig.TimeStampToken);
                // Checks that the time-stamp token's message imprint matches the signature it is
                // attached to.
                Assert.True(sig.VerifyTimestampImprint());
            }
            finally
            {
                p.IsTsa = false;
            }
        }

        /// <summary>
        /// The signers below receive this digest, while VerifyDetached is given the raw data: CMS
        /// verification hashes the data itself and compares it with the signed digest, so a pass
        /// shows the server signed exactly this hash.
        /// </summary>
        static byte[] Sha256(byte[] data)
        {
            using (var sha = SHA256.Create()) return sha.ComputeHash(data);
        }

        /// <summary>The detached PKCS#7 verifies over the data with its signer certificate; answers that certificate.</summary>
        static Org.BouncyCastle.X509.X509Certificate VerifyDetached(byte[] p7, byte[] data)
        {
            // Detached CMS: the content is supplied separately from the PKCS#7 bytes.
            var cms = new Org.BouncyCastle.Cms.CmsSignedData(new Org.BouncyCastle.Cms.CmsProcessableByteArray(data), p7);
            // Single throws unless there is exactly one signer.
            var signer = cms.GetSignerInfos().GetSigners().Cast<Org.BouncyCastle.Cms.SignerInformation>().Single();
            // The first certificate in the bag matching the signer's ID is the one verified
            // against and returned.
            var cert = cms.GetCertificates().EnumerateMatches(signer.SignerID).Cast<Org.BouncyCastle.X509.X509Certificate>().First();
            Assert.True(signer.Verify(cert));
            return cert;
        }

        [Fact]
        public void TrustWebWcfKeepsTheStampListTheReaderSets()
        {
            // Width 40 and height 30, with a three-byte image, so each field can be checked after
            // the round trip through the service.
            var stamp = new OBVAVANStamp("S-1", "Seal One", 40f, 30f, new byte[] { 1, 2, 3 }, DateTime.Now, DateTime.Now.AddYears(1));
            stamp.Source = StampSource.eSeal;
            Assert.True(TrustWebPdfUtil.SetStampHttp(new List<OBVAVANStamp> { stamp }, fx.RsaCert));
            OBVAVANStamp back = Assert.Single(TrustWebPdfUtil.GetStampHttp(StampSource.eSeal, TestTokenMaker.DefaultPin));
            // One array equality compares ID, name and image bytes together.
            Assert.Equal(new object[] { "S-1", "Seal One", new byte[] { 1, 2, 3 } }, new object[] { back.ID, back.Name, back.ImageBinary });
            // The width is compared to three decimal places.
            Assert.Equal(40f, back.Width, 3);
            Assert.True(TrustWebPdfUtil.ClearStampHttp());
            // After ClearStampHttp the service returns an empty list.
            Assert.Empty(TrustWebPdfUtil.GetStampHttp(StampSource.eSeal, TestTokenMaker.DefaultPin));
            Assert.True(TrustWebPdfUtil.NoticeStampHttp(StampSource.eSeal, TestTokenMaker.DefaultPin));
            Assert.True(TrustWebPdfUtil.ReLoadConfig_http());
        }

        [Fact]
        public void JsonHelperCarriesACertificateAsTheStampServiceReadsIt()
        {
            // Serialized with a SealList property but read back into a type with StampList and
            // Stamp; only the certificate is compared, by thumbprint.
            string json = JsonHelper.SerializeObject(new { SealList = new List<OBVAVANStamp>(), Cert = fx.RsaCert });
            var read = JsonHelper.DeserializeAnonymousType(json, new { StampList = new List<OBVAVANStamp>(), Cert = new X509Certificate2(), Stamp = 1.234 });
            Assert.Equal(fx.RsaCert.Thumbprint, read.Cert.Thumbprint);
        }

        [Fact]
        public void ScanLoginGivesTheTokensCertificateAndStampsAndTheCloudKeySigns()
        {
            string qr = TrustWebPdfUtil.GetLoginQRCode_V2("ugms");
            Assert.Contains("scanStamp", qr);
            string login = TrustWebPdfUtil.GetLoginResult_V2();
            Assert.Contains(TestTokenMaker.SealNamePrefix + TestTokenMaker.RsaContainer, login);
            // The scan login fills TokenReader.CertList with exactly the fixture's RSA
            // certificate.
            Assert.Equal(fx.RsaCert, Assert.Single(TokenReader.CertList));

            // The cloud signer signs for the current user certificate, so it is set first; the
            // returned signer certificate must match it.
            UserInfo.SetUserCert(fx.RsaCert);
            byte[] data = Encoding.UTF8.GetBytes("scan and cloud key signing");
            byte[] p7 = CloudSigner.SignByCloud(Sha256(data), "scan", null);
            Assert.Equal(fx.RsaCert.RawData, VerifyDetached(p7, data).GetEncoded());
        }

        [Fact]
        public void ScanSignConfirmedOnThePhoneSignsTheHash()
        {
            UserInfo.SetUserCert(fx.RsaCert);
            byte[] data = Encoding.UTF8.GetBytes("scan signing");
            // The certificate's ID from CertificateUtil.GetCertOnlyID identifies the signer to the
            // scan service.
            byte[] p7 = ScanSigner.Sign_V1(Sha256(data), CertificateUtil.GetCertOnlyID(fx.RsaCert), "");
            Assert.Equal(fx.RsaCert.RawData, VerifyDetached(p7, data).GetEncoded());
        }

        [Fact]
        public void EventSigningGivesATimeStampedSignatureByTheEventCertificate()
        {
            AppPreferences.Instance.IsTsa = true;
            try
            {
                // The object is not kept; only the constructor's effect on shared state matters
                // for the CloudSigner.Sign call below.
                new CloudSigner("Test User", "110101199001011234", "BUSI-1", new List<string>());
                UserInfo.SetUserCert(fx.RsaCert);
                UserInfo.SetCertType(Operator.CERT_TYPE_RSA);
                byte[] data = Encoding.UTF8.GetBytes("event signing");
                byte[] p7 = CloudSigner.Sign(Sha256(data), "", null);
                var pkcs7 = new PdfPKCS7(p7, PdfName.ADBE_PKCS7_DETACHED);
                Assert.NotNull(pkcs7.TimeStampToken);
                Assert.True(pkcs7.VerifyTimestampImprint());
                var ca = new X509Certificate2(Path.Combine(fx.DataDir, "ca", "TestCA_RSA.cer"));
                // The event certificate's issuer must be the test CA the server was started with
                // through --ca.
                Assert.Equal(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(ca.RawData).SubjectDN, pkcs7.SigningCertificate.IssuerDN);
            }
            finally
            {
                AppPreferences.Instance.IsTsa = false;
            }
        }

        [Fact]
        public void GetStampDataFetchesTheTokensSealFromTheCloudService()
        {
            string trustId = CertificateUtil.GetCertOnlyID(fx.RsaCert);
            // Asks the cloud seal service for the seal of this certificate; the stamp list is then
            // read back from TokenReader.
            Assert.True(TokenReader.getStampData(trustId, fx.RsaCert, TestTokenMaker.DefaultPin));
            OBVAVANStamp stamp = Assert.Single(TokenReader.GetStampList());
            Assert.Equal(TestTokenMaker.SealNamePrefix + TestTokenMaker.RsaContainer, stamp.Name);
            Assert.NotEmpty(stamp.ImageBinary);
        }

        /// <summary>With LoginCheck 2 the signing log goes to the seal service, and only what it refuses is kept on disk.</summary>
        [Fact]
        public void SigningLogIsTakenByTheSealService()
        {
            AppPrefs p = AppPreferences.Instance;
            // LoginCheck is saved so finally can put it back for other tests.
            int check = p.LoginCheck;
            p.LoginCheck = 2;
            string kept = AppPreferences.CommonApplicationDir + @"\RecordLog.txt";
            try
            {
                UpdateLogUtil.CheckCert(fx.RsaCert);
                // Deleted first, so its absence afterwards means the service took the log and
                // nothing was kept locally.
                File.Delete(kept);
                UserInfo.SetUserCert(fx.RsaCert);
                // The file name and log text carry &, < and >, characters special in XML, so the
                // request to the seal service must carry them correctly for the log to be
                // accepted.
                UserInfo.FilePath = Path.Combine(fx.DataDir, "R&D <plan>.pdf");
                UpdateLogUtil.UploadLogInf(UpdateLogUtil.Ondelsealanddel, "third & party");
                Assert.False(File.Exists(kept));
            }
            finally
            {
                p.LoginCheck = check;
                // Resets the upload flag so later tests start without it.
                UserInfo.bUploadLog = false;
            }
        }

        [Fact]
        public void GetUserCertListAnswersTheTokensCertificates()
        {
            List<string> certs = OBVAVANWebUtil.GetUserCertList();
            // The list holds Base64 DER certificates, so the fixture's certificate is compared in
            // that form.
            Assert.Contains(Convert.ToBase64String(fx.RsaCert.RawData), certs);
        }

        /// <summary>
        /// VES mode (NewForm.SetVesMode with the document's serial number): the toolbar's sign button goes through
        /// VESSigner (evidence state read from the VES service, the PKCS#7 signature value replaced by the VES value,
        /// the state sent back), and the viewer's VES verification accepts the result; a changed signed byte is refused.
        /// </summary>
        [Fact]
        public void VesModeSignsFromTheToolbarAndTheVesVerifierAcceptsIt()
        {
            TestEnvironment.UseToken(fx.TokenDir);
            try
            {
                string pdf = MakePdf(TestEnvironment.NewFolder("ves"));
                using (var host = new ReaderJobsTests.Host())
                {
                    // A random serial number for each run, as NewForm.SetVesMode receives from the
                    // document.
                    host.Control.SetVesMode(Guid.NewGuid().ToString("N"));
                    // Open runs the callback, which returns 0 when OpenBuffer2 opened the file and
                    // -1 when it did not.
                    Assert.Equal(0, host.Open(c => PdfViewControl.Instance.OpenBuffer2(File.ReadAllBytes(pdf), pdf, 1, "") ? 0 : -1));
                    Assert.True(host.Control.UKeyLogin(TestTokenMaker.DefaultPin));
                    host.AppendTokenStamp().AtPage = 1; // placed on page 1, as a click there does
                    // Signing goes through Open because the signed buffer is reopened in the
                    // viewer.
                    host.Open(c => { PdfViewControl.Instance.SignStamp(); return 0; }); // the signed buffer is reopened

                    Assert.Equal(1, host.Control.GetSignatureCount());
                    byte[] signed = File.ReadAllBytes(pdf); // written back over the file it was opened from
                    Assert.True(new VESVerifier(signed, "ves", "").Verify());
                    // IndexOf on the ASCII string equals the byte offset, since ASCII decoding
                    // maps each byte to one char; if "stream" starts at 500, byte 510 is flipped,
                    // the third data byte after "stream\r\n" or the fourth after "stream\n".
                    signed[Encoding.ASCII.GetString(signed).IndexOf("stream") + 10] ^= 1; // inside the first stream
                    Assert.False(new VESVerifier(signed, "ves", "").Verify());
                }
            }
            finally
            {
                // Logs out and clears the stamp list even when an assertion failed, so the next
                // test reads its own token.
                TokenReader.LoginOut();
                StampReader.ClearStampList();
            }
        }
    }
}
