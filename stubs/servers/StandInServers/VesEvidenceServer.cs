// Stands in for the VES evidence service (…:8009/evidencesystem/ves/) that VESSigner and VESVerifier
// call. getVesinfo (GET, the query is the client's JSON {"serialNumber": sid, "cert": base64}) answers
// VesData {Sid, CredCertBase64Str, PhashBase64Str}: a credential certificate for the caller's key,
// issued for the signing session (by the test CA when one is given), and the document hash last
// stored for that session; updateVesinfo (POST VesData JSON) stores the hash and answers "success".
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.X509;

namespace StandInServers
{
    public class VesEvidenceServer
    {
        private readonly TestMaterial material;
        private readonly object sync = new object();
        private readonly Dictionary<string, string> phashBySid = new Dictionary<string, string>();

        public VesEvidenceServer(TestMaterial material)
        {
            this.material = material;
        }

        public Reply Handle(Request req)
        {
            if (req.Path.EndsWith("/evidencesystem/ves/getVesinfo"))
            {
                return GetVesInfo(req.Method == "POST" ? req.BodyText : req.Query);
            }
            if (req.Path.EndsWith("/evidencesystem/ves/updateVesinfo"))
            {
                return Update(req.BodyText);
            }
            return Reply.Text("null", "text/plain; charset=utf-8", 404);
        }

        /// <summary>The client's JSON may lack its closing quote and brace, so the two fields are read by pattern.</summary>
        private Reply GetVesInfo(string para)
        {
            string sid = Field(para, "serialNumber");
            X509Certificate cert = TestMaterial.ParseCert(Field(para, "cert") ?? "");
            if (string.IsNullOrEmpty(sid) || cert == null)
            {
                return Reply.Text("null");
            }
            string phash;
            lock (sync)
            {
                phashBySid.TryGetValue(sid, out phash);
            }
            X509Certificate cred = material.Ca == null ? cert : material.Issue(cert.SubjectDN, cert.GetPublicKey(), null, TimeSpan.FromDays(1),
                g => g.AddExtension(X509Extensions.SubjectAlternativeName, false,
                    new GeneralNames(new GeneralName(GeneralName.UniformResourceIdentifier, "urn:ves:session:" + sid))));
            return Reply.Json(new { Sid = sid, CredCertBase64Str = Convert.ToBase64String(cred.GetEncoded()), PhashBase64Str = phash ?? "" });
        }

        private Reply Update(string body)
        {
            JObject o;
            try
            {
                o = JObject.Parse(body);
            }
            catch (Exception)
            {
                return Reply.Text("fail");
            }
            string sid = (string)o["Sid"];
            string phash = (string)o["PhashBase64Str"];
            if (string.IsNullOrEmpty(sid) || TestMaterial.FromBase64OrNull(phash) == null)
            {
                return Reply.Text("fail");
            }
            lock (sync)
            {
                phashBySid[sid] = phash;
            }
            return Reply.Text("success");
        }

        private static string Field(string text, string name)
        {
            Match m = Regex.Match(text ?? "", "\"" + name + "\"\\s*:\\s*\"([^\"]*)");
            return m.Success ? m.Groups[1].Value.Trim() : null;
        }
    }
}
