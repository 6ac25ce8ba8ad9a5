using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using BrimeTor.Token;
using BrimeTor.UI.Dialog;
using Enterprise.Tests.TestData;
using OBVAVAN.Util;
using SimpleHttp;
using TrayService;
using Xunit;

namespace Enterprise.Tests
{
    /// <summary>
    /// TrustStampManager's two jobs that reach past its window: saving the service settings into the
    /// settings file the service reloads, and fetching the stamp list from the service
    /// (MyHttpsServer, here in-process on its port 53618, the port the tray asks).
    /// </summary>
    public class TrustStampManagerTests
    {
        const int Port = 53618;

        [Fact]
        public void SaveConfigInfoWritesTheSettingsTheServiceReloads()
        {
            _ = TestEnvironment.Root;
            AssistUtil.InitConfig();
            AppPrefs p = AppPreferences.Instance;
            var before = (p.UseAlphaStamp, p.AlphaStamp, p.StampType, p.UserType, p.FontInfo, p.TsaURL, p.IsTsa, p.CertType, p.ExtraStamp);
            p.ExtraStamp = "CloudStamp";
            try
            {
                // "DigitalLocalStamp" is saved as LocalStamp plus DigitalStamp in front of the extra stamps.
                Assert.True(AssistUtil.SaveConfigInfo(true, "0.5", "DigitalLocalStamp", "34|80", "SimSun|12|1", "http://127.0.0.1:8180/tsa", true, "CSPCert"));
                Assert.True(PdfSigner.ReLoadConfig());
                AppPrefs back = AppPreferences.Instance;
                Assert.Equal((true, 0.5f, "LocalStamp", "34|80", "SimSun|12|1", "http://127.0.0.1:8180/tsa", true, "CSPCert", "DigitalStamp|CloudStamp"),
                    (back.UseAlphaStamp, back.AlphaStamp, back.StampType, back.UserType, back.FontInfo, back.TsaURL, back.IsTsa, back.CertType, back.ExtraStamp));
                // saved again: DigitalStamp stays once
                Assert.True(AssistUtil.SaveConfigInfo(true, "0.5", "DigitalLocalStamp", "34|80", "SimSun|12|1", "http://127.0.0.1:8180/tsa", true, "CSPCert"));
                Assert.Equal("DigitalStamp|CloudStamp", AppPreferences.LoadAppPreferences().ExtraStamp);

                // An opacity that is not a number is refused and the file keeps what it had.
                Assert.True(AssistUtil.ReLoadConfig());
                Assert.False(AssistUtil.SaveConfigInfo(false, "half", "CloudStamp", "0", "", "", false, "OBVAVAN"));
                Assert.Equal("LocalStamp", AppPreferences.LoadAppPreferences().StampType);
            }
            finally
            {
                (p.UseAlphaStamp, p.AlphaStamp, p.StampType, p.UserType, p.FontInfo, p.TsaURL, p.IsTsa, p.CertType, p.ExtraStamp) = before;
                AppPreferences.Instance = p;
                new AppPreferences().SaveAppPreferences(p);
            }
        }

        [Fact]
        public void GetStampDataFetchesTheLoggedInTokensStampAndCertificate()
        {
            _ = TestEnvironment.Root;
            AppPrefs p = AppPreferences.Instance;
            var before = (p.StampType, p.ExtraStamp);
            p.StampType = "UofIIC证书";
            p.ExtraStamp = "";
            TestEnvironment.PutToken(TestTokenMaker.Make(TestEnvironment.NewFolder("tray-token")));
            TokenReader.CertList.Clear();
            TokenReader.ContainerList.Clear();
            MsgReader.ClearStampList(true);
            var service = new TrustStampServiceTests.Service(Port);
            var thread = new Thread(service.listen) { IsBackground = true };
            thread.Start();
            try
            {
                WaitForPort(thread);
                // The reader logs in to the token through the service; the tray then sees its stamp and certificate.
                Get("getStampList", "{\"stampType\":\"1\",\"pin\":\"" + TestTokenMaker.DefaultPin + "\",\"certName\":\"\"}");
                Assert.True(AssistUtil.GetStampData("", ""));
                OBVAVANStamp stamp = Assert.Single(AssistUtil.GetStampList());
                Assert.Equal(TestTokenMaker.SealNamePrefix + TestTokenMaker.RsaContainer, stamp.Name);
                Assert.NotEmpty(stamp.ImageBinary);
                Assert.Contains("Test RSA Signer", Assert.Single(AssistUtil.GetCertList(false)).Subject);
            }
            finally
            {
                MsgReader.ClearStampList(true);
                service.Stop();
                thread.Join(5000);
                AssistUtil.ClearCertList();
                (p.StampType, p.ExtraStamp) = before;
            }
        }

        /// <summary>Waits until the service listens; fails at once when another process holds the port.</summary>
        static void WaitForPort(Thread listening)
        {
            for (int i = 0; i < 100; i++)
            {
                Assert.True(listening.IsAlive, "port " + Port + " is held by another process");
                if (IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners().Any(e => e.Port == Port))
                {
                    Thread.Sleep(100);
                    Assert.True(listening.IsAlive, "port " + Port + " is held by another process");
                    return;
                }
                Thread.Sleep(50);
            }
            throw new TimeoutException("the service did not listen on " + Port);
        }

        static string Get(string route, string json)
        {
            using (var web = new WebClient())
            {
                return web.DownloadString("http://127.0.0.1:" + Port + "/" + route + "?jsonData=" + Convert.ToBase64String(Encoding.UTF8.GetBytes(json)));
            }
        }
    }
}
