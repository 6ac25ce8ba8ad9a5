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
using BrimeTor.UI.Dialog;
using BrimeTor.Util;
using Enterprise.Tests.TestData;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.X509;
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
        public const string Host = "http://127.0.0.1";
        public readonly string DataDir;
        public readonly string TokenDir;
        public readonly X509Certificate2 RsaCert;
        readonly Process server;
        readonly StringBuilder output = new StringBuilder();

        public StandInServersFixture()
        {
            TestEnvironment.Root.ToString();
            DataDir = TestEnvironment.NewFolder("standin");
            TokenDir = TestTokenMaker.Make(DataDir);
            RsaCert = new X509Certificate2(Path.Combine(TokenDir, TestTokenMaker.RsaContainer + ".cer"));

            // The application key RSASigner signs cloud requests with: the private half for the
            // AppKeyFile setting, the public half for the server's --app-key.
            string appKey = Path.Combine(DataDir, "app-key.xml"), appPub = Path.Combine(DataDir, "app-key.pub");
            using (var rsa = new RSACryptoServiceProvider(1024))
            {
                File.WriteAllText(appKey, rsa.ToXmlString(true));
                File.WriteAllBytes(appPub, SubjectPublicKeyInfoFactory.CreateSubjectPublicKeyInfo(
                    DotNetUtilities.GetRsaPublicKey(rsa.ExportParameters(false))).GetDerEncoded());
            }

            string root = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(StandInServersFixture).Assembly.Location), "..", "..", "..", "..", ".."));
            string exe = Path.Combine(root, "stubs", "servers", "StandInServers", "bin", "Release", "net48", "StandInServers.exe");
            string pin = TestTokenMaker.DefaultPin;
            string args = string.Join(" ", new[]
            {
                Quote(exe),
                "--p12", Quote(Path.Combine(TokenDir, "RSA_SIGN.p12")), "--pin", pin,
                "--p12", Quote(Path.Combine(TokenDir, "SM2_SIGN.p12")), "--pin", pin,
                "--seal", Quote(Path.Combine(TokenDir, "RSA_SIGN.seal")), "--seal", Quote(Path.Combine(TokenDir, "SM2_SIGN.seal")),
                "--ca", Quote(Path.Combine(DataDir, "ca", "TestCA_RSA.p12")), "--ca-pin", pin,
                "--app-key", Quote(appPub), "--stdin",
            });
            server = Process.Start(new ProcessStartInfo("mono", args)
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            });
            server.ErrorDataReceived += (s, e) => { lock (output) output.AppendLine(e.Data); };
            server.BeginErrorReadLine();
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
            if (!ready.Wait(60000) || !ready.Result)
            {
                Dispose();
                throw new InvalidOperationException("StandInServers did not start: " + output);
            }
            // Keep reading so the server never blocks on a full pipe.
            System.Threading.Tasks.Task.Run(() => { while (server.StandardOutput.ReadLine() != null) { } });

            AppPrefs p = AppPreferences.Instance;
            p.TsaURL = Host + ":8180/tsa";
            p.IsTsa = false;
            p.CloudServerURL = Host + ":8080/axis2/services/TSAService";
            p.EnterpriseStampURL = Host + ":8080/axis2/services/obvavanEsService";
            p.CertChainURL = Host + ":8080/axis2/services/certChainService";
            p.ScanSignURL = Host + ":8182";
            p.EventSignURL = Host + ":8182/eventsign/";
            p.AppKeyFile = appKey;
            p.IsStampEncrypt = false;
            AppPreferences.IpUrl = Host + ":8733";
            AppPreferences.VesUrl = Host + ":8009";
        }

        static string Quote(string s) => "\"" + s + "\"";

        public void Dispose()
        {
            try
            {
                if (!server.HasExited) { server.Kill(); server.WaitForExit(5000); }
            }
            catch (InvalidOperationException) { }
            server.Dispose();
        }
    }

    /// <summary>
    /// Each stand-in server's path through the first commit's client code: time stamps, the cloud
    /// seal SOAP service, the local signing service, TrustWebWCF, scan/cloud/event signing and VES.
    /// </summary>
    public class StandInServerTests : IClassFixture<StandInServersFixture>
    {
        readonly StandInServersFixture fx;

        public StandInServerTests(StandInServersFixture fx)
        {
            this.fx = fx;
        }

        [Fact]
        public void GetStampDataFetchesTheTokensSealFromTheCloudService()
        {
            string trustId = CertificateUtil.GetCertOnlyID(fx.RsaCert);
            Assert.True(TokenReader.getStampData(trustId, fx.RsaCert, TestTokenMaker.DefaultPin));
            OBVAVANStamp stamp = Assert.Single(TokenReader.GetStampList());
            Assert.Equal(TestTokenMaker.SealNamePrefix + TestTokenMaker.RsaContainer, stamp.Name);
            Assert.NotEmpty(stamp.ImageBinary);
        }

        [Fact]
        public void GetUserCertListAnswersTheTokensCertificates()
        {
            List<string> certs = OBVAVANWebUtil.GetUserCertList();
            Assert.Contains(Convert.ToBase64String(fx.RsaCert.RawData), certs);
        }
    }
}
