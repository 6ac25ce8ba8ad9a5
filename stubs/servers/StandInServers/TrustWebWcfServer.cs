// Stands in for the stamp service's TrustWebWCF endpoints at AppPreferences.IpUrl (127.0.0.1:8733)
// that TrustWebPdfUtil calls: editWCF stores the seal list and certificate the reader posts
// ("data=" + base64 JSON {SealList, Cert}), stampWCF answers that list as StampData (sizes in points)
// for the stamp type asked, clear_StampListWCF empties it, notifyWCF records a stamp-window request,
// reLoadConfig only counts its calls and answers success (there is no configuration to reload),
// reStartStampApp empties the stored seal list and the recorded requests and answers success.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.X509;

namespace StandInServers
{
    public class TrustWebWcfServer
    {
        private readonly object sync = new object();
        private List<JObject> seals = new List<JObject>();
        private string certName = "";
        private string certTrustId = "";
        private readonly List<string> notifications = new List<string>();
        private int reloads;
        private int restarts;
        private readonly DateTime started = DateTime.Now;

        public Reply Handle(Request req)
        {
            string path = req.Path.TrimEnd('/');
            string op = path.Substring(path.LastIndexOf('/') + 1);
            if (!path.StartsWith("/TrustWebWCF/"))
            {
                return Reply.Json(new { code = 404, message = "no endpoint " + req.Path }, 404);
            }
            string form = req.Method == "POST" ? req.BodyText : req.Query;
            lock (sync)
            {
                switch (op)
                {
                    case "notifyWCF":
                        return Notify(form);
                    case "editWCF":
                        return Edit(form);
                    case "clear_StampListWCF":
                        int n = seals.Count;
                        seals = new List<JObject>();
                        return Reply.Json(new { code = 0, message = n + " stamp(s) cleared" });
                    case "stampWCF":
                        return Stamps(form);
                    case "reLoadConfig":
                        reloads++;
                        return Reply.Json(new { code = 0, message = "success", result = "success", reloads = reloads });
                    case "reStartStampApp":
                        restarts++;
                        seals = new List<JObject>();
                        notifications.Clear();
                        return Reply.Json(new { code = 0, message = "success", restarts = restarts, upSince = started.ToString("yyyy-MM-dd HH:mm:ss") });
                    default:
                        return Reply.Json(new { code = 404, message = "no operation " + op }, 404);
                }
            }
        }

        /// <summary>The JSON in "data=" + base64(UTF-8 JSON), or null.</summary>
        private static JObject Data(string form)
        {
            string b64 = Request.Field(form, "data");
            if (b64 == null)
            {
                return null;
            }
            try
            {
                b64 = Uri.UnescapeDataString(b64.Replace(' ', '+'));
                return JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(b64)));
            }
            catch (Exception)
            {
                return null;
            }
        }

        private Reply Notify(string form)
        {
            JObject d = Data(form);
            if (d == null)
            {
                return Reply.Json(new { code = 1, message = "data is not base64 JSON" });
            }
            string stampType = (string)d["StampType"];
            string method = (string)d["Method"];
            notifications.Add(method + ":" + stampType);
            return Reply.Json(new { code = 0, message = "notified", StampType = stampType, Method = method, count = notifications.Count });
        }

        private Reply Edit(string form)
        {
            JObject d = Data(form);
            if (d == null || !(d["SealList"] is JArray))
            {
                return Reply.Json(new { code = 1, message = "data carries no SealList" });
            }
            seals = ((JArray)d["SealList"]).OfType<JObject>().ToList();
            certName = "";
            certTrustId = "";
            JToken cert = d["Cert"];
            string raw = cert == null ? null : (string)(cert.Type == JTokenType.Object ? cert["RawData"] : cert.Type == JTokenType.String ? cert : null);
            X509Certificate c = raw == null ? null : TestMaterial.ParseCert(raw);
            if (c != null)
            {
                IList<string> cn = c.SubjectDN.GetValueList(Org.BouncyCastle.Asn1.X509.X509Name.CN);
                certName = cn.Count > 0 ? cn[0] : c.SubjectDN.ToString();
                certTrustId = TestMaterial.IdsOf(c)[0];
            }
            else if (cert != null && cert.Type == JTokenType.Object)
            {
                certName = (string)cert["Subject"] ?? "";
            }
            return Reply.Json(new { code = 0, message = seals.Count + " stamp(s) stored", CertName = certName });
        }

        /// <summary>The stored seals of the asked type (all of them when none carries that Source), as StampData.</summary>
        private Reply Stamps(string form)
        {
            JObject d = Data(form);
            if (d == null)
            {
                return Reply.Json(new { code = 1, message = "data is not base64 JSON", StampList = new object[0] });
            }
            string stampType = (string)d["StampType"];
            List<JObject> chosen = seals.Where(s => (string)s["Source"] == stampType).ToList();
            if (chosen.Count == 0)
            {
                chosen = seals;
            }
            var list = chosen.Select(s => new
            {
                TrustID = certTrustId,
                StampID = (string)s["ID"],
                // The stored sizes are millimetres; StampData carries points.
                Width = (float)((double?)s["Width"] ?? 0) * 72f / 25.4f,
                Height = (float)((double?)s["Height"] ?? 0) * 72f / 25.4f,
                StampName = (string)s["Name"],
                CertName = certName,
                Source = (string)s["Source"] ?? stampType,
                ImageBinary = (string)s["ImageBinary"],
            }).ToList();
            return Reply.Json(new { code = 0, message = list.Count + " stamp(s)", StampList = list });
        }
    }
}
