// Stand-in servers on 127.0.0.1 for the outside services the client code of this repository calls
// (none of them can be had here). One program, one listener per service:
//   tsa    RFC 3161 time stamps (AppPrefs.TsaURL)                                  TimeStampServer
//   soap   cloud seal SOAP + WSDL (CloudServerURL, EnterpriseStampURL, CertChainURL) CloudSealSoapServer
//   scan   scan/cloud-key signing (ScanSignURL) and event signing (EventSignURL)    ScanCloudSignServer
//   local  the local signing service on 7506 (OBVAVANWebUtil)                       LocalSigningService
//   wcf    TrustWebWCF at AppPreferences.IpUrl (8733)                                TrustWebWcfServer
//   ves    VES evidence service (8009)                                               VesEvidenceServer
//   upload upload control: uploadfile, downloadfile (AppPreferences.UploadControlUrl) UploadControlServer
// Usage:
//   mono StandInServers.exe [--p12 FILE --pin PIN]... [--seal FILE]... [--ca FILE --ca-pin PIN]
//        [--make-app-key FILE] [--user-encryption ses|csp] [--only tsa,soap,...] [--port-NAME N]... [--stdin]
// It prints "StandInServers ready ..." when every listener is up, and runs until it is killed
// (or until its standard input closes, with --stdin).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace StandInServers
{
    public static class Program
    {
        public static readonly Dictionary<string, int> DefaultPorts = new Dictionary<string, int>
        {
            { "tsa", 8180 }, { "soap", 8080 }, { "scan", 8182 }, { "local", 7506 }, { "wcf", 8733 }, { "ves", 8009 }, { "upload", 18000 },
        };

        public static int Main(string[] args)
        {
            TestMaterial material = new TestMaterial();
            Dictionary<string, int> ports = new Dictionary<string, int>(DefaultPorts);
            const string host = "127.0.0.1";
            HashSet<string> only = null;
            bool untilStdinCloses = false;
            string userEncryption = "ses";
            string lastP12 = null, caFile = null, caPin = "";
            try
            {
                for (int i = 0; i < args.Length; i++)
                {
                    string a = args[i];
                    Func<string> next = () =>
                    {
                        if (i + 1 >= args.Length)
                        {
                            throw new ArgumentException(a + " needs a value");
                        }
                        return args[++i];
                    };
                    switch (a)
                    {
                        case "--p12":
                            if (lastP12 != null)
                            {
                                material.AddToken(lastP12, "");
                            }
                            lastP12 = next();
                            break;
                        case "--pin":
                            if (lastP12 == null)
                            {
                                throw new ArgumentException("--pin follows its --p12");
                            }
                            material.AddToken(lastP12, next());
                            lastP12 = null;
                            break;
                        case "--seal": material.AddSeal(next()); break;
                        case "--ca": caFile = next(); break;
                        case "--ca-pin": caPin = next(); break;
                        case "--make-app-key": material.MakeAppKey(next()); break;
                        case "--only": only = new HashSet<string>(next().Split(',').Select(s => s.Trim())); break;
                        case "--stdin": untilStdinCloses = true; break;
                        case "--user-encryption": userEncryption = next(); break;
                        default:
                            if (a.StartsWith("--port-") && ports.ContainsKey(a.Substring(7)))
                            {
                                ports[a.Substring(7)] = int.Parse(next());
                                break;
                            }
                            throw new ArgumentException("unknown option " + a);
                    }
                }
                if (lastP12 != null)
                {
                    material.AddToken(lastP12, "");
                }
                if (caFile != null)
                {
                    material.SetCa(caFile, caPin);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("StandInServers: " + ex.Message);
                return 2;
            }

            Dictionary<string, Func<Request, Reply>> handlers = new Dictionary<string, Func<Request, Reply>>
            {
                { "tsa", new TimeStampServer(material).Handle },
                { "soap", new CloudSealSoapServer(material, userEncryption).Handle },
                { "scan", new ScanCloudSignServer(material).Handle },
                { "local", new LocalSigningService(material).Handle },
                { "wcf", new TrustWebWcfServer().Handle },
                { "ves", new VesEvidenceServer(material).Handle },
                { "upload", new UploadControlServer().Handle },
            };
            List<HttpHost> hosts = new List<HttpHost>();
            foreach (var h in handlers)
            {
                if (only != null && !only.Contains(h.Key))
                {
                    continue;
                }
                HttpHost server = new HttpHost(h.Key, host, ports[h.Key], h.Value);
                try
                {
                    server.Start();
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine("StandInServers: cannot listen on " + host + ":" + ports[h.Key] + " for " + h.Key + ": " + ex.Message);
                    hosts.ForEach(x => x.Stop());
                    return 1;
                }
                hosts.Add(server);
            }
            foreach (TokenEntry t in material.Tokens)
            {
                Console.WriteLine("token " + t.Container + " (" + (t.IsSm2 ? "SM2" : "RSA") + ") ids " + string.Join(", ", t.Ids));
            }
            Console.WriteLine("StandInServers ready " +
                string.Join(" ", handlers.Keys.Where(k => only == null || only.Contains(k)).Select(k => k + "=" + host + ":" + ports[k])) +
                " tokens=" + material.Tokens.Count + " seals=" + material.Seals.Count + " ca=" + (material.Ca != null ? "yes" : "no"));
            Console.Out.Flush();

            if (untilStdinCloses)
            {
                while (Console.In.ReadLine() != null)
                {
                }
            }
            else
            {
                Thread.Sleep(Timeout.Infinite);
            }
            hosts.ForEach(x => x.Stop());
            return 0;
        }
    }
}
