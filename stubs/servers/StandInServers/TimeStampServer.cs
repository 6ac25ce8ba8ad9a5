// Stands in for the RFC 3161 time-stamp authority at AppPrefs.TsaURL, which the client reaches through
// iTextSharp's TSAClientBouncyCastle (TimeUtil.GetTsaClient, ScanSigner/CloudSigner/CSPSigner) to put a
// time-stamp token into a signature (SetTimestamp) or read the time (GetDateTimeFromTsa). It answers
// each application/timestamp-query POST with a token over the request's imprint, nonce and hash
// algorithm, made with BouncyCastle's TSP generator. Its key and certificate (extended key usage
// timeStamping) are made at start and issued by the test CA when one is given.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cmp;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.Utilities.Collections;
using Org.BouncyCastle.X509;

namespace StandInServers
{
    public class TimeStampServer
    {
        /// <summary>The hash algorithms a request may use: the TSP set plus SM3.</summary>
        private static readonly IList<string> Accepted = new List<string>
        {
            TspAlgorithms.Sha1, TspAlgorithms.Sha224, TspAlgorithms.Sha256, TspAlgorithms.Sha384,
            TspAlgorithms.Sha512, TspAlgorithms.MD5, TspAlgorithms.SM3
        };

        private const string PolicyOid = "1.2.3.4.1";

        private readonly AsymmetricKeyParameter key;
        private readonly X509Certificate cert;
        private readonly List<X509Certificate> chain;
        private long serial = DateTime.UtcNow.Ticks / 10000;

        public TimeStampServer(TestMaterial material)
        {
            AsymmetricCipherKeyPair kp = TestMaterial.NewRsaKey();
            key = kp.Private;
            cert = material.Issue(new X509Name("C=CN,O=Stand-in,CN=Stand-in Time Stamping Authority"), kp.Public, kp.Private,
                TimeSpan.FromDays(365), g =>
                {
                    g.AddExtension(X509Extensions.ExtendedKeyUsage, true, new ExtendedKeyUsage(KeyPurposeID.id_kp_timeStamping));
                    g.AddExtension(X509Extensions.KeyUsage, true, new KeyUsage(KeyUsage.DigitalSignature | KeyUsage.NonRepudiation));
                });
            chain = new List<X509Certificate> { cert };
            chain.AddRange(material.CaChain);
        }

        public X509Certificate Certificate
        {
            get { return cert; }
        }

        public Reply Handle(Request req)
        {
            if (req.Method == "GET")
            {
                // The TSA certificate, for whoever wants to trust it.
                return Reply.Bytes(cert.GetEncoded(), "application/pkix-cert");
            }

            TimeStampTokenGenerator tokenGen = new TimeStampTokenGenerator(key, cert, TspAlgorithms.Sha256, PolicyOid);
            tokenGen.SetCertificates(CollectionUtilities.CreateStore(chain));
            TimeStampResponseGenerator respGen = new TimeStampResponseGenerator(tokenGen, Accepted);
            TimeStampResponse resp;
            try
            {
                byte[] body = req.Body;
                if (req.Headers["Content-Transfer-Encoding"] == "base64")
                {
                    body = Convert.FromBase64String(Encoding.ASCII.GetString(body));
                }
                TimeStampRequest tsq = new TimeStampRequest(body);
                BigInteger sn = BigInteger.ValueOf(System.Threading.Interlocked.Increment(ref serial));
                resp = respGen.Generate(tsq, sn, DateTime.UtcNow);
                Console.WriteLine("[tsa] token " + sn + " for a " + tsq.MessageImprintAlgOid + " imprint, nonce " + tsq.Nonce);
            }
            catch (Exception ex)
            {
                resp = respGen.GenerateFailResponse(PkiStatus.Rejection, PkiFailureInfo.BadDataFormat, ex.Message);
            }
            return Reply.Bytes(resp.GetEncoded(), "application/timestamp-reply");
        }
    }
}
