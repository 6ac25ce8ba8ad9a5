// Stands in for the cloud seal SOAP service (target namespace http://service.tsa) that the client
// reaches through the generated proxies BrimeTor.TSAService.TSAService (AppPrefs.CloudServerURL:
// getToken, sealOperator, WS_StampAuth, WS_GetStampData, WS_GetSeriviceInfo),
// BrimeTor.obvavanEsService.obvavanEsService (AppPrefs.EnterpriseStampURL: sealOperator for the
// enterprise seals 2136/2137 and the upload-log operation 2201), BrimeTor.certChainService
// (AppPrefs.CertChainURL: certChainOperator 2135), and through WebServicesUtil's hand-made SOAP calls
// (GetTokenFromService, GetSealFromService, after reading the target namespace from "?WSDL").
// Replies are the Map/Entry XML the client parses. Tokens are issued per request and checked on the
// seal download; stamps are the seal files given on the command line, handed to the token whose
// certificate they carry; signatures in requests are checked against the certificate they name.
// Replies encrypted for the user (EncryptUsage/signType "0") are in the form the USB key opens
// (base64 RSA PKCS#1 v1.5 blocks or SM2), or with --user-encryption csp the certificate store's (hex
// CMS EnvelopedData); those for the application key (--make-app-key: infoId 2137, 2134, 2135) are base64
// CMS EnvelopedData, what RSASigner.DecryptDataOSS opens.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;

namespace StandInServers
{
    /// <summary>
    /// SOAP 1.1 endpoint. Every reply is HTTP 200 except faults. Operation errors travel inside the
    /// reply as error codes, and only exceptions and unparseable requests become faults.
    /// </summary>
    public class CloudSealSoapServer
    {
        private const string Ns = "http://service.tsa";
        private const string XsdNs = "http://service.agw/xsd";
        private const string Ok = "00000000";

        private readonly TestMaterial material;
        private readonly Dictionary<string, KeyValuePair<TokenEntry, DateTime>> tokens = new Dictionary<string, KeyValuePair<TokenEntry, DateTime>>();
        private readonly List<string> uploadedLogs = new List<string>();
        private readonly object sync = new object();

        private readonly string userEncryption;

        public CloudSealSoapServer(TestMaterial material, string userEncryption)
        {
            this.material = material;
            this.userEncryption = userEncryption;
        }

        public Reply Handle(Request req)
        {
            if (req.Method == "GET")
            {
                if (req.Query.Equals("wsdl", StringComparison.OrdinalIgnoreCase))
                {
                    // The query is compared ignoring case, so both "?wsdl" and "?WSDL" get the
                    // description. The address in it is rebuilt from the Host header, so it names
                    // whatever host the client used.
                    return Reply.Text(Wsdl("http://" + req.Headers["Host"] + req.Path), "text/xml; charset=utf-8");
                }
                return Reply.Text("cloud seal SOAP stand-in: POST SOAP 1.1 here, GET ?wsdl for the description");
            }
            XmlDocument doc = new XmlDocument();
            // With no resolver, external references in the request body are not fetched while it
            // loads.
            doc.XmlResolver = null;
            XmlElement op;
            try
            {
                doc.LoadXml(req.BodyText);
                // Body is matched by local name only, so any envelope prefix or namespace is
                // accepted. The first element child of Body is taken as the operation.
                XmlElement body = doc.DocumentElement.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == "Body");
                op = body == null ? null : body.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            }
            catch (XmlException ex)
            {
                return Fault("Client", "request is not XML: " + ex.Message);
            }
            // If Body holds no element, the operation name comes from SOAPAction. Every Param then
            // sees a null element and returns null.
            string name = op != null ? op.LocalName : ActionName(req.Headers["SOAPAction"]);
            Console.WriteLine("[soap] " + name);
            // Any exception thrown by an operation, including the NotSupportedException from
            // Encrypt, becomes a Server fault carrying its message.
            try
            {
                switch (name)
                {
                    case "getToken":
                        return Wrapped(name, GetToken(Param(op, "request")));
                    case "sealOperator":
                        return Wrapped(name, SealOperator(Param(op, "operType"), Param(op, "params"), Param(op, "paramsSign")));
                    case "certChainOperator":
                        return Wrapped(name, CertChainOperator(Param(op, "operType"), Param(op, "params")));
                    case "WS_StampAuth":
                        // These two return XML elements rather than Map text, so they are inserted
                        // unescaped, unlike Wrapped and Result.
                        return Envelope("<WS_StampAuthResponse xmlns=\"" + Ns + "\"><return>" + StampAuth(Child(op, "req")) + "</return></WS_StampAuthResponse>");
                    case "WS_GetStampData":
                        return Envelope("<WS_GetStampDataResponse xmlns=\"" + Ns + "\"><return>" + GetStampData(Child(op, "req")) + "</return></WS_GetStampDataResponse>");
                    case "WS_GetSeriviceInfo":
                        return Wrapped(name, ServiceInfo());
                    case "GetTokenFromService":
                        return Result(name, GetTokenFromService(Param(op, "CloudRequest")));
                    case "GetSealFromService":
                        return Result(name, GetSealFromService(Param(op, "CloudStampSignType"), Param(op, "CloudStampJsonWithEnc"), Param(op, "CloudStampSign")));
                    default:
                        return Fault("Client", "no operation " + name);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("[soap] " + ex);
                return Fault("Server", ex.Message);
            }
        }

        #region operations

        /// <summary>getToken: &lt;Request&gt;&lt;UserID/&gt;&lt;StampID/&gt;&lt;EncryptUsage/&gt;&lt;/Request&gt;.</summary>
        private string GetToken(string request)
        {
            string stampId = MapXml.Value(request, "StampID");
            // A missing EncryptUsage means "1", so the token is returned in plain text. Only "0"
            // encrypts it for the user.
            string enc = MapXml.Value(request, "EncryptUsage") ?? "1";
            TokenEntry t = material.FindToken(stampId);
            if (t == null)
            {
                return MapXml.Write("errcode", "00000001", "errmsg", "StampID " + stampId + " is not registered");
            }
            string token = NewToken(t);
            return MapXml.Write("errcode", Ok, "StampData", enc == "0" ? Encrypt(t, token) : token);
        }

        private string SealOperator(string operType, string pars, string paramsSign)
        {
            switch (operType)
            {
                case "0":
                case "1":
                    // operType does double duty as the encryption/signing mode. "0" means signed
                    // with the user's key and replies encrypted for the user; "1" means signed
                    // with the application key and replies in plain base64.
                    return DownloadStamps(operType, pars, paramsSign);
                case "2134":
                    return DigitalSeal(pars, paramsSign);
                case "2136":
                case "2137":
                    return EnterpriseSeals(operType, pars, paramsSign);
                case "2201":
                    return UploadLog(pars, paramsSign);
                default:
                    return MapXml.Write("errcode", "00000009", "errmsg", "unknown operType " + operType, "respCode", "9009", "respDesc", "unknown operType " + operType);
            }
        }

        /// <summary>Seal download with a token from getToken (TokenReader.getToken1).</summary>
        private string DownloadStamps(string encUsage, string pars, string paramsSign)
        {
            string stampId = MapXml.Value(pars, "StampID");
            string token = MapXml.Value(pars, "Token");
            // The token is removed here, before the StampID and signature checks. A request that
            // fails either check has still used up its token.
            TokenEntry t = TakeToken(token);
            if (t == null || material.FindToken(stampId) != t)
            {
                return MapXml.Write("errcode", "00000002", "errmsg", "token is not valid for StampID " + stampId);
            }
            // "1": signed with the application key; "0": signed with the user's key.
            AsymmetricKeyParameter pub = encUsage == "1" ? material.AppPublicKey : t.Cert.GetPublicKey();
            string check = CheckSign(pub, pars, paramsSign);
            if (check != null)
            {
                return MapXml.Write("errcode", "00000003", "errmsg", check);
            }
            // Several seals are joined with "%%". The emptiness check comes after encryption, so
            // with csp and an SM2 token this throws before it is reached.
            List<string> items = material.SealsOf(t).Select(s => encUsage == "0" ? Encrypt(t, Convert.ToBase64String(s)) : Convert.ToBase64String(s)).ToList();
            if (items.Count == 0)
            {
                return MapXml.Write("errcode", "00000004", "errmsg", "no seal for StampID " + stampId);
            }
            return MapXml.Write("errcode", Ok, "StampList", string.Join("%%", items));
        }

        /// <summary>2134 (StampReader.DigitalSeal): the seals of the certificate in policyno#, for the application key.</summary>
        private string DigitalSeal(string pars, string paramsSign)
        {
            // CheckSign passes when no application key is known. Without --make-app-key the
            // request therefore gets past this point and stops at 9001 below, after the
            // certificate lookup.
            string check = CheckSign(material.AppPublicKey, pars, paramsSign);
            if (check != null)
            {
                return MapXml.Write("respCode", "8001", "respDesc", check);
            }
            TokenEntry t = material.FindToken(MapXml.Value(pars, "policyno"));
            if (t == null)
            {
                return MapXml.Write("respCode", "1001", "respDesc", "certificate is not registered");
            }
            if (material.AppPublicKey == null)
            {
                return MapXml.Write("respCode", "9001", "respDesc", "no application key to encrypt for (--make-app-key)");
            }
            // What gets enveloped is the UTF-8 bytes of the seal's base64 text, not the raw seal
            // bytes.
            List<string> items = material.SealsOf(t).Select(s => TestMaterial.EnvelopeFor(material.AppPublicKey, Encoding.UTF8.GetBytes(Convert.ToBase64String(s)))).ToList();
            return MapXml.Write("respCode", "0000", "respDesc", "ok", "images", string.Join("%%", items));
        }

        /// <summary>2136 plain / 2137 encrypted (StampReader.GetSealsFromEnterpriseSvr): the seals of the certificate id in ccustid#.</summary>
        private string EnterpriseSeals(string infoId, string pars, string paramsSign)
        {
            string check = CheckSign(material.AppPublicKey, pars, paramsSign);
            if (check != null)
            {
                return MapXml.Write("respCode", "8001", "respDesc", check);
            }
            string certId = MapXml.Value(pars, "ccustid");
            TokenEntry t = material.FindToken(certId);
            if (t == null)
            {
                return MapXml.Write("respCode", "1001", "respDesc", "certificate " + certId + " is not registered");
            }
            if (infoId == "2137" && material.AppPublicKey == null)
            {
                return MapXml.Write("respCode", "9001", "respDesc", "no application key to encrypt for (--make-app-key)");
            }
            // 2136 returns plain base64. 2137 envelopes that base64 text for the application key,
            // so only 2137 needs the key to be present.
            List<string> items = material.SealsOf(t).Select(s => infoId == "2137"
                ? TestMaterial.EnvelopeFor(material.AppPublicKey, Encoding.UTF8.GetBytes(Convert.ToBase64String(s)))
                : Convert.ToBase64String(s)).ToList();
            return MapXml.Write("respCode", "0000", "respDesc", "ok", "images", string.Join("%%", items));
        }

        /// <summary>2201 (UpdateLogUtil): one signing record &lt;Data&gt;...&lt;/Data&gt;, signed with the application key.</summary>
        private string UploadLog(string pars, string paramsSign)
        {
            string check = CheckSign(material.AppPublicKey, pars, paramsSign);
            if (check != null)
            {
                return MapXml.Write("result", "2", "msg", check);
            }
            XmlDocument d = new XmlDocument();
            try
            {
                d.LoadXml(pars);
            }
            catch (XmlException ex)
            {
                return MapXml.Write("result", "1", "msg", "log record is not XML: " + ex.Message);
            }
            // The record must be XML whose root is Data with a CertID child. SealName and FileName
            // are optional and print as empty when absent.
            if (d.DocumentElement.LocalName != "Data" || d.DocumentElement["CertID"] == null)
            {
                return MapXml.Write("result", "1", "msg", "log record has no <Data><CertID>");
            }
            int count;
            lock (sync)
            {
                // The count is read inside the same lock, so the logged record number matches this
                // record even under concurrent uploads.
                uploadedLogs.Add(pars);
                count = uploadedLogs.Count;
            }
            Console.WriteLine("[soap] log record " + count + ": " + d.DocumentElement["SealName"]?.InnerText + " on " + d.DocumentElement["FileName"]?.InnerText);
            return MapXml.Write("result", "0", "msg", "record " + count + " stored");
        }

        /// <summary>2135 (StampReader.GetPersonCAP7bFromCloud): the certificate chain of the token whose key signed ccustid# (in sname#).</summary>
        private string CertChainOperator(string operType, string pars)
        {
            if (operType != "2135")
            {
                return MapXml.Write("respCode", "9009", "respDesc", "unknown operType " + operType);
            }
            // A missing ccustid is treated as "", so the signature is then checked over zero
            // bytes.
            string requestId = MapXml.Value(pars, "ccustid") ?? "";
            byte[] sig = TestMaterial.FromBase64OrNull(MapXml.Value(pars, "sname"));
            // No certificate is named in the request. Every registered certificate is tried, and
            // the first whose key verifies sname over ccustid wins.
            TokenEntry t = material.Tokens.FirstOrDefault(k => TestMaterial.Verify(k.Cert.GetPublicKey(), Encoding.UTF8.GetBytes(requestId), sig) != null);
            if (t == null)
            {
                return MapXml.Write("respCode", "1002", "respDesc", "the signature in sname verifies with no registered certificate");
            }
            if (material.AppPublicKey == null)
            {
                return MapXml.Write("respCode", "9001", "respDesc", "no application key to encrypt for (--make-app-key)");
            }
            // Order: the token's own chain first, then the CA certificates not already in it. A
            // certificate present in both is listed once.
            List<X509Certificate> chain = t.Chain.ToList();
            foreach (X509Certificate c in material.CaChain)
            {
                if (!chain.Contains(c))
                {
                    chain.Add(c);
                }
            }
            string p7b = Convert.ToBase64String(TestMaterial.P7b(chain));
            return MapXml.Write("respCode", "0000", "respDesc", "ok", "p7bCert", TestMaterial.EnvelopeFor(material.AppPublicKey, Encoding.UTF8.GetBytes(p7b)));
        }

        /// <summary>WS_StampAuth: does signValue verify over operData with userCert? 0 yes, 1 no, 2 bad certificate.</summary>
        private string StampAuth(XmlElement req)
        {
            // A missing userCert is passed as "". A certificate that does not parse gives result 2
            // before any signature check.
            X509Certificate cert = TestMaterial.ParseCert(Param(req, "userCert") ?? "");
            int result;
            if (cert == null)
            {
                result = 2;
            }
            else
            {
                string data = Param(req, "operData") ?? "";
                result = TestMaterial.Verify(cert.GetPublicKey(), Encoding.UTF8.GetBytes(data), TestMaterial.FromBase64OrNull(Param(req, "signValue"))) != null ? 0 : 1;
            }
            return "<result xmlns=\"" + XsdNs + "\">" + result + "</result>";
        }

        /// <summary>WS_GetStampData: the first seal of the token with userCert (result 0), else result 1 and no data.</summary>
        private string GetStampData(XmlElement req)
        {
            TokenEntry t = material.FindToken(Param(req, "userCert"));
            // No matching token and a token without seals both give result 1. Only the first seal
            // is ever returned.
            List<byte[]> seals = t == null ? new List<byte[]>() : material.SealsOf(t);
            if (seals.Count == 0)
            {
                // stampData is sent as xsi:nil, matching its nillable declaration in the WSDL.
                return "<result xmlns=\"" + XsdNs + "\">1</result><stampData xmlns=\"" + XsdNs + "\" xsi:nil=\"true\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"/>";
            }
            return "<result xmlns=\"" + XsdNs + "\">0</result><stampData xmlns=\"" + XsdNs + "\">" + Convert.ToBase64String(seals[0]) + "</stampData>";
        }

        private string ServiceInfo()
        {
            int logs;
            lock (sync)
            {
                logs = uploadedLogs.Count;
            }
            return "cloud seal stand-in; users=" + material.Tokens.Count + " (" + string.Join(",", material.Tokens.Select(t => t.MainId)) +
                "); seals=" + material.Seals.Count + "; log records=" + logs + "; time=" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>WebServicesUtil.GetTokenFromService: CloudRequest is a Map with signType and userId.</summary>
        private string GetTokenFromService(string cloudRequest)
        {
            string signType = MapXml.Value(cloudRequest, "signType") ?? "0";
            string userId = MapXml.Value(cloudRequest, "userId");
            TokenEntry t = material.FindToken(userId);
            if (t == null)
            {
                return MapXml.Write("retcode", "1", "msg", "user " + userId + " is not registered");
            }
            string token = NewToken(t);
            return MapXml.Write("retcode", "0", "msg", "ok", "data", signType == "0" ? Encrypt(t, token) : token);
        }

        /// <summary>WebServicesUtil.GetSealFromService: the token from GetTokenFromService, the request signed by the user (type 0) or the application key (type 1).</summary>
        private string GetSealFromService(string signType, string pars, string sign)
        {
            string userId = MapXml.Value(pars, "userId");
            TokenEntry t = TakeToken(MapXml.Value(pars, "token"));
            if (t == null || material.FindToken(userId) != t)
            {
                return MapXml.Write("retcode", "2", "msg", "token is not valid for user " + userId);
            }
            string check = CheckSign(signType == "1" ? material.AppPublicKey : t.Cert.GetPublicKey(), pars, sign);
            if (check != null)
            {
                return MapXml.Write("retcode", "3", "msg", check);
            }
            // Unlike DownloadStamps, a token with no seals gets retcode 0 and empty data.
            List<string> items = material.SealsOf(t).Select(s => signType == "0" ? Encrypt(t, Convert.ToBase64String(s)) : Convert.ToBase64String(s)).ToList();
            return MapXml.Write("retcode", "0", "msg", "ok", "data", string.Join("%%", items));
        }

        #endregion

        #region helpers

        private string NewToken(TokenEntry t)
        {
            byte[] b = new byte[16];
            // 16 random bytes become 32 upper-case hex characters, since BitConverter.ToString
            // writes "AB-CD-..." and the dashes are removed.
            TestMaterial.Random.NextBytes(b);
            string token = BitConverter.ToString(b).Replace("-", "");
            lock (sync)
            {
                // Expiry is kept in UTC, so it is unaffected by local clock zone changes. Each
                // call adds a fresh token, and earlier tokens for the same entry stay usable.
                tokens[token] = new KeyValuePair<TokenEntry, DateTime>(t, DateTime.UtcNow.AddMinutes(10));
            }
            return token;
        }

        /// <summary>A token is good for one download within ten minutes.</summary>
        private TokenEntry TakeToken(string token)
        {
            lock (sync)
            {
                KeyValuePair<TokenEntry, DateTime> e;
                if (token == null || !tokens.TryGetValue(token, out e))
                {
                    return null;
                }
                // The entry is removed even when it has expired. An expired token therefore fails
                // once, and later attempts fail as unknown.
                tokens.Remove(token);
                return e.Value > DateTime.UtcNow ? e.Key : null;
            }
        }

        /// <summary>
        /// For the user's key, in the form the client opens it with: "ses" (the USB key,
        /// TokenReader.SESDecryptData) base64 of RSA PKCS#1 v1.5 blocks or SM2; "csp" (the certificate
        /// store, CSPSigner.DecryptData) hex of a CMS EnvelopedData.
        /// </summary>
        private string Encrypt(TokenEntry t, string text)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            if (userEncryption == "csp")
            {
                if (t.IsSm2)
                {
                    // The CMS envelope needs an RSA recipient. An SM2 token under csp always ends
                    // in a Server fault.
                    throw new NotSupportedException("CMS envelopes need an RSA certificate; " + t.MainId + " is SM2");
                }
                // EnvelopeFor yields base64, and the certificate-store form expects hex of the
                // same bytes, so it is decoded and re-encoded.
                return Org.BouncyCastle.Utilities.Encoders.Hex.ToHexString(Convert.FromBase64String(TestMaterial.EnvelopeFor(t.Cert, data)));
            }
            return TestMaterial.EncryptRaw(t.Cert.GetPublicKey(), data);
        }

        /// <summary>Null when the signature verifies (or no key is known to check it with), else why not.</summary>
        private static string CheckSign(AsymmetricKeyParameter pub, string data, string sign)
        {
            if (pub == null)
            {
                // A null key means nothing to check against, and the request is accepted. This is
                // how requests pass when the application key is absent.
                return null;
            }
            // A null data string is checked as "". A signature that is not base64 reaches Verify
            // as null.
            return TestMaterial.Verify(pub, Encoding.UTF8.GetBytes(data ?? ""), TestMaterial.FromBase64OrNull(sign)) != null
                ? null : "request signature does not verify";
        }

        private static XmlElement Child(XmlElement parent, string name)
        {
            // Matches by local name in any namespace. A null parent gives null, so missing
            // wrappers fall through to null parameters.
            return parent == null ? null : parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == name);
        }

        private static string Param(XmlElement parent, string name)
        {
            XmlElement e = Child(parent, name);
            // xsi:nil="true" gives null, while an empty element gives "". Callers treat the two
            // differently, for example StampAuth's "" fallback.
            if (e == null || e.GetAttribute("nil", "http://www.w3.org/2001/XMLSchema-instance") == "true")
            {
                return null;
            }
            return e.InnerText;
        }

        private static string ActionName(string soapAction)
        {
            // The quotes of a SOAP 1.1 SOAPAction are stripped and the text after the last '/' or
            // ':' is kept. For example, "\"urn:getToken\"" gives "getToken", matching the
            // soapAction values in the WSDL.
            string a = (soapAction ?? "").Trim('"');
            int cut = Math.Max(a.LastIndexOf('/'), a.LastIndexOf(':'));
            return cut >= 0 ? a.Substring(cut + 1) : a;
        }

        private static Reply Wrapped(string op, string value)
        {
            // The Map XML is escaped so it travels as the text of <return>. The client reads it
            // back as a string.
            return Envelope("<" + op + "Response xmlns=\"" + Ns + "\"><return>" + SecurityElement.Escape(value) + "</return></" + op + "Response>");
        }

        private static Reply Result(string op, string value)
        {
            // The *FromService operations answer in <opResult> rather than <return>. This must
            // stay in step with the "FromService" rule in Wsdl.
            return Envelope("<" + op + "Response xmlns=\"" + Ns + "\"><" + op + "Result>" + SecurityElement.Escape(value) + "</" + op + "Result></" + op + "Response>");
        }

        private static Reply Envelope(string body)
        {
            return Reply.Text("<?xml version=\"1.0\" encoding=\"utf-8\"?><soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\"><soapenv:Body>" +
                body + "</soapenv:Body></soapenv:Envelope>", "text/xml; charset=utf-8");
        }

        private static Reply Fault(string code, string text)
        {
            Reply r = Envelope("<soapenv:Fault><faultcode>soapenv:" + code + "</faultcode><faultstring>" + SecurityElement.Escape(text) + "</faultstring></soapenv:Fault>");
            // SOAP 1.1 over HTTP requires status 500 for a fault response.
            r.Status = 500;
            return r;
        }

        /// <summary>A WSDL 1.1 description (document/literal) of the operations above.</summary>
        private static string Wsdl(string location)
        {
            // Each row is the operation name followed by its string parameters. All of them are
            // declared as optional and nillable.
            string[][] ops =
            {
                new[] { "getToken", "request" },
                new[] { "sealOperator", "operType", "params", "paramsSign" },
                new[] { "certChainOperator", "operType", "params" },
                new[] { "GetTokenFromService", "CloudRequest" },
                new[] { "GetSealFromService", "CloudStampSignType", "CloudStampJsonWithEnc", "CloudStampSign" },
            };
            StringBuilder types = new StringBuilder();
            StringBuilder messages = new StringBuilder();
            StringBuilder port = new StringBuilder();
            StringBuilder binding = new StringBuilder();
            Action<string, string, string> addOp = (name, input, output) =>
            {
                messages.Append("<wsdl:message name=\"" + name + "Request\"><wsdl:part name=\"parameters\" element=\"ns:" + input + "\"/></wsdl:message>");
                messages.Append("<wsdl:message name=\"" + name + "Response\"><wsdl:part name=\"parameters\" element=\"ns:" + output + "\"/></wsdl:message>");
                port.Append("<wsdl:operation name=\"" + name + "\"><wsdl:input message=\"ns:" + name + "Request\"/><wsdl:output message=\"ns:" + name + "Response\"/></wsdl:operation>");
                binding.Append("<wsdl:operation name=\"" + name + "\"><soap:operation soapAction=\"urn:" + name + "\" style=\"document\"/>" +
                    "<wsdl:input><soap:body use=\"literal\"/></wsdl:input><wsdl:output><soap:body use=\"literal\"/></wsdl:output></wsdl:operation>");
            };
            foreach (string[] op in ops)
            {
                // The response element is "<op>Result" for names ending in FromService and
                // "return" otherwise, mirroring Result and Wrapped.
                string ret = op[0].EndsWith("FromService") ? op[0] + "Result" : "return";
                types.Append("<xs:element name=\"" + op[0] + "\"><xs:complexType><xs:sequence>");
                foreach (string p in op.Skip(1))
                {
                    types.Append("<xs:element minOccurs=\"0\" name=\"" + p + "\" nillable=\"true\" type=\"xs:string\"/>");
                }
                types.Append("</xs:sequence></xs:complexType></xs:element>");
                types.Append("<xs:element name=\"" + op[0] + "Response\"><xs:complexType><xs:sequence><xs:element minOccurs=\"0\" name=\"" + ret +
                    "\" nillable=\"true\" type=\"xs:string\"/></xs:sequence></xs:complexType></xs:element>");
                addOp(op[0], op[0], op[0] + "Response");
            }
            // The WS_* operations take structured req elements, so their types come from the XsdNs
            // schema and are written out by hand rather than from the table.
            types.Append("<xs:element name=\"WS_StampAuth\"><xs:complexType><xs:sequence><xs:element minOccurs=\"0\" name=\"req\" nillable=\"true\" type=\"ax:StampAuthReq\"/></xs:sequence></xs:complexType></xs:element>");
            types.Append("<xs:element name=\"WS_StampAuthResponse\"><xs:complexType><xs:sequence><xs:element minOccurs=\"0\" name=\"return\" nillable=\"true\" type=\"ax:StampAuthResp\"/></xs:sequence></xs:complexType></xs:element>");
            types.Append("<xs:element name=\"WS_GetStampData\"><xs:complexType><xs:sequence><xs:element minOccurs=\"0\" name=\"req\" nillable=\"true\" type=\"ax:StampDataReq\"/></xs:sequence></xs:complexType></xs:element>");
            types.Append("<xs:element name=\"WS_GetStampDataResponse\"><xs:complexType><xs:sequence><xs:element minOccurs=\"0\" name=\"return\" nillable=\"true\" type=\"ax:StampDataResp\"/></xs:sequence></xs:complexType></xs:element>");
            types.Append("<xs:element name=\"WS_GetSeriviceInfo\"><xs:complexType><xs:sequence/></xs:complexType></xs:element>");
            types.Append("<xs:element name=\"WS_GetSeriviceInfoResponse\"><xs:complexType><xs:sequence><xs:element minOccurs=\"0\" name=\"return\" nillable=\"true\" type=\"xs:string\"/></xs:sequence></xs:complexType></xs:element>");
            addOp("WS_StampAuth", "WS_StampAuth", "WS_StampAuthResponse");
            addOp("WS_GetStampData", "WS_GetStampData", "WS_GetStampDataResponse");
            addOp("WS_GetSeriviceInfo", "WS_GetSeriviceInfo", "WS_GetSeriviceInfoResponse");
            string xsd =
                "<xs:schema attributeFormDefault=\"qualified\" elementFormDefault=\"qualified\" targetNamespace=\"" + XsdNs + "\">" +
                "<xs:complexType name=\"StampAuthReq\"><xs:sequence><xs:element minOccurs=\"0\" name=\"operData\" nillable=\"true\" type=\"xs:string\"/>" +
                "<xs:element minOccurs=\"0\" name=\"signValue\" nillable=\"true\" type=\"xs:string\"/><xs:element minOccurs=\"0\" name=\"userCert\" nillable=\"true\" type=\"xs:string\"/></xs:sequence></xs:complexType>" +
                "<xs:complexType name=\"StampAuthResp\"><xs:sequence><xs:element minOccurs=\"0\" name=\"result\" type=\"xs:int\"/></xs:sequence></xs:complexType>" +
                "<xs:complexType name=\"StampDataReq\"><xs:sequence><xs:element minOccurs=\"0\" name=\"hashValue\" nillable=\"true\" type=\"xs:string\"/>" +
                "<xs:element minOccurs=\"0\" name=\"userCert\" nillable=\"true\" type=\"xs:string\"/></xs:sequence></xs:complexType>" +
                "<xs:complexType name=\"StampDataResp\"><xs:sequence><xs:element minOccurs=\"0\" name=\"result\" type=\"xs:int\"/>" +
                "<xs:element minOccurs=\"0\" name=\"stampData\" nillable=\"true\" type=\"xs:base64Binary\"/></xs:sequence></xs:complexType></xs:schema>";
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" +
                "<wsdl:definitions xmlns:wsdl=\"http://schemas.xmlsoap.org/wsdl/\" xmlns:soap=\"http://schemas.xmlsoap.org/wsdl/soap/\" " +
                "xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" xmlns:ns=\"" + Ns + "\" xmlns:ax=\"" + XsdNs + "\" targetNamespace=\"" + Ns + "\">" +
                "<wsdl:types>" + xsd + "<xs:schema attributeFormDefault=\"qualified\" elementFormDefault=\"qualified\" targetNamespace=\"" + Ns + "\">" +
                "<xs:import namespace=\"" + XsdNs + "\"/>" + types + "</xs:schema></wsdl:types>" + messages +
                "<wsdl:portType name=\"TSAServicePortType\">" + port + "</wsdl:portType>" +
                "<wsdl:binding name=\"TSAServiceSoap11Binding\" type=\"ns:TSAServicePortType\"><soap:binding transport=\"http://schemas.xmlsoap.org/soap/http\" style=\"document\"/>" +
                binding + "</wsdl:binding>" +
                "<wsdl:service name=\"TSAService\"><wsdl:port name=\"TSAServiceHttpSoap11Endpoint\" binding=\"ns:TSAServiceSoap11Binding\">" +
                "<soap:address location=\"" + SecurityElement.Escape(location) + "\"/></wsdl:port></wsdl:service></wsdl:definitions>";
        }

        #endregion
    }
}
