// Stands in for the scan-signing and cloud-key service at AppPrefs.ScanSignURL that ScanSigner calls
// (/signserver/signApi/getLoginQrcode, getLoginResult, getSignQrcode, getSignResult, checkUserStatus,
// /signserver/manageApi/findKeySealBase64Data) and for the event-signing service at
// AppPrefs.EventSignURL that CloudSigner posts "CloudEventSign" to. Requests carry the client's
// envelope {appId, bussNo, data, timestamp, signInfo}; signInfo is checked against the shared secret
// (the code's YOUR_SECRET_NAME/YOUR_SECRET_DATA).
// The scan-to-login sign-in is a plain stand-in: the "phone" is this server, which confirms a QR code
// at once with the token given on the command line (its certificate, its seals, its key's signature).
// Signing computes the signature over the data sent with that token's key.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.X509;
using QRCoder;

namespace StandInServers
{
    public class ScanCloudSignServer
    {
        private class Session
        {
            public TokenEntry Token;
            public bool IsLogin;
            public string CertId;
            public string SignValue;
        }

        private readonly TestMaterial material;
        private readonly string secretName = "YOUR_SECRET_NAME";
        private readonly string secretData = "YOUR_SECRET_DATA";
        private readonly object sync = new object();
        private readonly Dictionary<string, Session> sessions = new Dictionary<string, Session>();
        private readonly Dictionary<string, TokenEntry> auths = new Dictionary<string, TokenEntry>();
        private AsymmetricCipherKeyPair eventKey;

        public ScanCloudSignServer(TestMaterial material)
        {
            this.material = material;
        }

        public Reply Handle(Request req)
        {
            if (req.Path.EndsWith("/CloudEventSign"))
            {
                return CloudEventSign(req.BodyText);
            }
            string op = req.Path.TrimEnd('/');
            op = op.Substring(op.LastIndexOf('/') + 1);
            JObject data;
            string err = OpenEnvelope(req.BodyText, out data);
            if (err != null)
            {
                return Fail(400, err);
            }
            lock (sync)
            {
                switch (op)
                {
                    case "getLoginQrcode":
                        return LoginQrcode(data);
                    case "getLoginResult":
                        return LoginResult(data);
                    case "getSignQrcode":
                        return SignQrcode(data);
                    case "getSignResult":
                        return data["busId"] != null ? SignResultByBusId(data) : SignResultByAuth(data);
                    case "checkUserStatus":
                        return CheckUserStatus(data);
                    case "findKeySealBase64Data":
                        return FindKeySeal(data);
                    default:
                        return Fail(404, "no operation " + op);
                }
            }
        }

        #region envelope

        /// <summary>
        /// Reads {appId, bussNo, data, timestamp, signInfo}. The client writes '+' and '=' as "\+" and
        /// "\=", which JSON does not know; they are read back as '+' and '='.
        /// </summary>
        private string OpenEnvelope(string body, out JObject data)
        {
            data = null;
            JObject env;
            try
            {
                env = JObject.Parse(body.Replace("\\+", "+").Replace("\\=", "="));
                data = JObject.Parse((string)env["data"] ?? "{}");
            }
            catch (Exception ex)
            {
                return "request is not the JSON envelope: " + ex.Message;
            }
            string info = string.Format("appId={0}&bussNo={1}&data={2}&timestamp={3}", (string)env["appId"], (string)env["bussNo"],
                (string)env["data"], (string)env["timestamp"]) + "&" + secretName + "=" + secretData;
            byte[] hash;
            using (SHA256 sha = SHA256.Create())
            {
                hash = sha.ComputeHash(Encoding.ASCII.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(info))));
            }
            return HexMatches((string)env["signInfo"] ?? "", hash) ? null : "signInfo does not match the request";
        }

        /// <summary>
        /// The client writes each byte as lower-case hex and pads single digits with a prefix from its
        /// string table; the prefix is matched as whatever one string it is.
        /// </summary>
        private static bool HexMatches(string text, byte[] hash)
        {
            StringBuilder pattern = new StringBuilder("^");
            bool padSeen = false;
            foreach (byte b in hash)
            {
                if (b >= 0x10)
                {
                    pattern.Append(b.ToString("x2"));
                }
                else
                {
                    pattern.Append(padSeen ? "\\k<pad>" : "(?<pad>.*?)").Append(b.ToString("x"));
                    padSeen = true;
                }
            }
            return Regex.IsMatch(text, pattern.Append("$").ToString());
        }

        private static Reply Ok(object data)
        {
            return Reply.Json(new { code = 0, message = "success", data = data });
        }

        private static Reply Fail(int code, string message)
        {
            return Reply.Json(new { code = code, message = message, data = (object)null });
        }

        #endregion

        #region scan and cloud key

        private TokenEntry DefaultToken
        {
            get { return material.Tokens.FirstOrDefault(); }
        }

        private string NewId()
        {
            byte[] b = new byte[16];
            TestMaterial.Random.NextBytes(b);
            return Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }

        private object QrCode(string busId, string title)
        {
            string content = "standin-scan://sign?busId=" + Uri.EscapeDataString(busId);
            using (QRCodeGenerator gen = new QRCodeGenerator())
            using (QRCodeData qr = gen.CreateQrCode(content, QRCodeGenerator.ECCLevel.M))
            {
                byte[] png = new PngByteQRCode(qr).GetGraphic(6);
                return new { busId = busId, title = title, imageData = Convert.ToBase64String(png) };
            }
        }

        private Reply LoginQrcode(JObject data)
        {
            TokenEntry t = DefaultToken;
            if (t == null)
            {
                return Fail(2001, "no signing token configured (--p12)");
            }
            string busId = (string)data["busId"] ?? NewId();
            sessions[busId] = new Session { Token = t, IsLogin = true };
            return Ok(QrCode(busId, "Scan to sign in (" + t.MainId + ")"));
        }

        private object SealInfo(TokenEntry t, byte[] seal)
        {
            return new { sealCertId = t.MainId, sealCert = t.CertBase64, sealFomat = "byte", sealGMData = Convert.ToBase64String(seal) };
        }

        /// <summary>The phone confirmed at once: "success" with the user's certificate, seals and an authId for later signing.</summary>
        private Reply LoginResult(JObject data)
        {
            string busId = (string)data["busId"];
            Session s;
            if (busId == null || !sessions.TryGetValue(busId, out s) || !s.IsLogin)
            {
                return Fail(1001, "no login QR code " + busId);
            }
            TokenEntry t = s.Token;
            string authId = NewId();
            auths[authId] = t;
            string signValue = Convert.ToBase64String(TestMaterial.Sign(t.Key, Encoding.UTF8.GetBytes(busId)));
            List<object> seals = material.SealsOf(t).Select(x => SealInfo(t, x)).ToList();
            return Ok(new
            {
                result = "success",
                signCert = t.CertBase64,
                signValue = signValue,
                sealInfoList = seals,
                sealInfoDto = seals,
                userInfo = new { authId = authId, userCert = t.CertBase64, signValue = signValue },
            });
        }

        private Reply SignQrcode(JObject data)
        {
            string certId = (string)data["certId"];
            TokenEntry t = string.IsNullOrEmpty(certId) ? DefaultToken : material.FindToken(certId);
            byte[] toSign = TestMaterial.FromBase64OrNull((string)data["hash"]);
            if (t == null)
            {
                return Fail(1004, "certificate " + certId + " is not registered");
            }
            if (toSign == null)
            {
                return Fail(1005, "hash is not base64");
            }
            string busId = NewId();
            sessions[busId] = new Session { Token = t, CertId = certId ?? t.MainId, SignValue = Convert.ToBase64String(TestMaterial.Sign(t.Key, toSign)) };
            return Ok(QrCode(busId, "Scan to sign (" + t.MainId + ")"));
        }

        private Reply SignResultByBusId(JObject data)
        {
            string busId = (string)data["busId"];
            Session s;
            if (!sessions.TryGetValue(busId, out s) || s.IsLogin)
            {
                return Fail(1001, "no signing QR code " + busId);
            }
            return Ok(new { result = "OK", certId = s.CertId, signCert = s.Token.CertBase64, signValue = s.SignValue });
        }

        /// <summary>getSignResult with authId (from sign-in or findKeySealBase64Data): signs "hash" with that user's key.</summary>
        private Reply SignResultByAuth(JObject data)
        {
            string authId = (string)data["authId"];
            string certId = (string)data["certId"];
            TokenEntry t;
            if (authId == null || !auths.TryGetValue(authId, out t))
            {
                return Fail(1002, "authId is not valid");
            }
            if (!string.IsNullOrEmpty(certId) && material.FindToken(certId) != t)
            {
                return Ok(new { result = "CERT_MISMATCH", certId = certId, signValue = (string)null });
            }
            byte[] toSign = TestMaterial.FromBase64OrNull((string)data["hash"]);
            if (toSign == null)
            {
                return Fail(1005, "hash is not base64");
            }
            return Ok(new { result = "OK", certId = certId ?? t.MainId, signValue = Convert.ToBase64String(TestMaterial.Sign(t.Key, toSign)) });
        }

        private Reply CheckUserStatus(JObject data)
        {
            string id = (string)data["uniqueId"];
            TokenEntry t = material.FindToken(id);
            if (t == null)
            {
                return Ok(new { result = "UNKNOWN", resultMsg = "certificate " + id + " is not registered", isLog = "0" });
            }
            bool valid = DateTime.UtcNow >= t.Cert.NotBefore && DateTime.UtcNow <= t.Cert.NotAfter;
            return Ok(new { result = valid ? "OK" : "EXPIRED", resultMsg = valid ? "valid until " + t.Cert.NotAfter.ToString("yyyy-MM-dd") : "outside its validity", isLog = "0" });
        }

        /// <summary>Cloud key sign-in: user id and password (base64) checked against the token's PIN.</summary>
        private Reply FindKeySeal(JObject data)
        {
            string certId = (string)data["certId"];
            JObject user = data["user_info"] as JObject;
            string userId = user == null ? null : (string)user["userId"];
            TokenEntry t = material.FindToken(string.IsNullOrEmpty(certId) ? userId : certId);
            if (t == null)
            {
                return Fail(1004, "certificate " + (certId ?? userId) + " is not registered");
            }
            byte[] pw = TestMaterial.FromBase64OrNull(user == null ? null : (string)user["passwd"]);
            if (pw == null || Encoding.ASCII.GetString(pw) != t.Pin)
            {
                return Fail(1003, "user id or password incorrect");
            }
            string authId = NewId();
            auths[authId] = t;
            return Ok(new
            {
                certId = t.MainId,
                authId = authId,
                sealCert = t.CertBase64,
                sealInfo = material.SealsOf(t).Select(x => new { sealData = Convert.ToBase64String(x) }).ToList(),
            });
        }

        #endregion

        #region event signing

        /// <summary>
        /// CloudEventSign: data is base64 of the user-data JSON; eventInfo.signData (base64) is signed
        /// SHA1withRSA with an event certificate issued for certInfo.cn (by the test CA when given).
        /// </summary>
        private Reply CloudEventSign(string body)
        {
            JObject post;
            JObject user;
            try
            {
                post = JObject.Parse(body);
                user = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String((string)post["data"])));
            }
            catch (Exception ex)
            {
                return Reply.Json(new { code = 1, msg = "request is not the event JSON: " + ex.Message, data = (string)null });
            }
            byte[] toSign = TestMaterial.FromBase64OrNull((string)user.SelectToken("eventInfo.signData"));
            if (toSign == null)
            {
                return Reply.Json(new { code = 2, msg = "eventInfo.signData is not base64", data = (string)null });
            }
            string cn = (string)user.SelectToken("certInfo.cn");
            if (string.IsNullOrEmpty(cn))
            {
                cn = "Event signer";
            }
            AsymmetricKeyParameter key;
            X509Certificate cert;
            lock (sync)
            {
                if (material.Ca != null)
                {
                    if (eventKey == null)
                    {
                        eventKey = TestMaterial.NewRsaKey();
                    }
                    key = eventKey.Private;
                    cert = material.Issue(new X509Name("C=CN,O=Stand-in event signing,CN=" + cn.Replace(",", " ")), eventKey.Public, null, TimeSpan.FromDays(1),
                        g => g.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature | KeyUsage.NonRepudiation)));
                }
                else
                {
                    TokenEntry t = material.Tokens.FirstOrDefault(x => !x.IsSm2);
                    if (t == null)
                    {
                        return Reply.Json(new { code = 3, msg = "no RSA key to sign events with (--ca or an RSA --p12)", data = (string)null });
                    }
                    key = t.Key;
                    cert = t.Cert;
                }
            }
            DateTime now = DateTime.Now;
            var result = new
            {
                busiNo = (string)user.SelectToken("positionInfo.clientBusId"),
                signData = new
                {
                    certSn = cert.SerialNumber.ToString(16).ToUpperInvariant(),
                    cert = Convert.ToBase64String(cert.GetEncoded()),
                    signedData = Convert.ToBase64String(TestMaterial.Sign(key, toSign, "SHA1")),
                    signTime = now.ToString("yyyy-MM-dd HH:mm:ss"),
                },
            };
            return Reply.Json(new
            {
                timestamp = now.ToString("yyyy-MM-dd HH:mm:ss"),
                data = Convert.ToBase64String(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(result))),
                signInfo = "",
                isEnc = false,
                tranSeq = (string)post["tranSeq"],
                code = 0,
                msg = "",
            });
        }

        #endregion
    }
}
