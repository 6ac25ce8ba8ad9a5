// Stands in for iTextSharp 5's iTextSharp.text.pdf.security.TSAClientBouncyCastle (the port has
// only the 4.x TsaClientBouncyCastle) and the modified library's GetTimeStamp: an RFC 3161 request
// built with BouncyCastle's TSP classes, posted over HTTP(S) to the configured URL.
using System;
using System.IO;
using System.Net;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;

namespace iTextSharp.text.pdf.security
{
    public class TSAClientBouncyCastle : ITSAClient
    {
        private readonly string tsaURL;
        private readonly string tsaUsername;
        private readonly string tsaPassword;
        private readonly string digestOid;
        private int tokenSizeEstimate;

        // digestAlgorithm: "SHA1", "SHA-256", "SM3", ... (the imprint's hash).
        public TSAClientBouncyCastle(string url, string username, string password, int tokSzEstimate, string digestAlgorithm)
        {
            tsaURL = url;
            tsaUsername = username;
            tsaPassword = password;
            tokenSizeEstimate = tokSzEstimate;
            // This throws for an unknown algorithm name when the client is built. iTextSharp 5
            // only stores the name, so there an unknown algorithm fails later, when the digest is
            // first requested.
            digestOid = Its5Algorithms.DigestOid(digestAlgorithm);
            if (digestOid == null)
            {
                throw new ArgumentException("Unknown hash algorithm: " + digestAlgorithm);
            }
        }

        public IDigest GetMessageDigest()
        {
            return DigestUtilities.GetDigest(digestOid);
        }

        public byte[] GetTimeStampToken(byte[] imprint)
        {
            return RequestToken(imprint).GetEncoded();
        }

        // The time the server put into the token (its genTime), in local time.
        public DateTime GetTimeStamp(byte[] imprint)
        {
            return RequestToken(imprint).TimeStampInfo.GenTime.ToLocalTime();
        }

        private TimeStampToken RequestToken(byte[] imprint)
        {
            TimeStampRequestGenerator generator = new TimeStampRequestGenerator();
            generator.SetCertReq(true);
            BigInteger nonce = BigInteger.ValueOf(DateTime.Now.Ticks ^ Environment.TickCount);
            TimeStampRequest request = generator.Generate(digestOid, imprint, nonce);
            TimeStampResponse response = new TimeStampResponse(Post(request.GetEncoded()));
            response.Validate(request);
            if (response.GetFailInfo() != null && response.GetFailInfo().IntValue != 0)
            {
                throw new IOException("Invalid TSA '" + tsaURL + "' response, code " + response.GetFailInfo().IntValue);
            }
            TimeStampToken token = response.TimeStampToken;
            if (token == null)
            {
                throw new IOException("TSA '" + tsaURL + "' failed to return time stamp token: " + response.GetStatusString());
            }
            tokenSizeEstimate = token.GetEncoded().Length + 32;
            return token;
        }

        private byte[] Post(byte[] requestBytes)
        {
            HttpWebRequest con = (HttpWebRequest)WebRequest.Create(tsaURL);
            con.Method = "POST";
            con.ContentType = "application/timestamp-query";
            con.ContentLength = requestBytes.Length;
            if (!string.IsNullOrEmpty(tsaUsername))
            {
                string auth = Convert.ToBase64String(Encoding.UTF8.GetBytes(tsaUsername + ":" + tsaPassword));
                con.Headers["Authorization"] = "Basic " + auth;
            }
            using (Stream outp = con.GetRequestStream())
            {
                outp.Write(requestBytes, 0, requestBytes.Length);
            }
            using (HttpWebResponse response = (HttpWebResponse)con.GetResponse())
            {
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    throw new IOException("Invalid HTTP response from TSA '" + tsaURL + "': " + (int)response.StatusCode);
                }
                using (Stream inp = response.GetResponseStream())
                using (MemoryStream buffer = new MemoryStream())
                {
                    inp.CopyTo(buffer);
                    byte[] respBytes = buffer.ToArray();
                    string encoding = response.ContentEncoding;
                    if (encoding != null && encoding.Equals("base64", StringComparison.OrdinalIgnoreCase))
                    {
                        respBytes = Convert.FromBase64String(Encoding.ASCII.GetString(respBytes));
                    }
                    return respBytes;
                }
            }
        }
    }
}
