using System;
using System.Collections;
using System.Collections.Generic;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Operators;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Security;

namespace BrimeTor.Util.Test
{
    /// <summary>
    /// Makes an RSA key pair and a PKCS#10 certificate request for it.
    /// </summary>
    public static class RSAPcks10Helper
    {
        /// <summary>
        /// Generates an RSA key of keySize bits and a SHA256withRSA PKCS#10 request whose subject
        /// is built from subjectAttrs (X.509 names such as CN, O, OU, T, E, or dotted OIDs; a name
        /// with no OID is left out of the subject). priKey receives the PKCS#8 DER private key and
        /// pkcs10CSR the DER request. provider names the crypto provider; only BouncyCastle ("BC")
        /// is available.
        /// </summary>
        public static void GenerateCSR(Dictionary<string, string> subjectAttrs, out byte[] priKey, out byte[] pkcs10CSR, string provider, int keySize)
        {
            if (!string.Equals(provider, "BC", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("provider " + provider);
            }

            RsaKeyPairGenerator generator = new RsaKeyPairGenerator();
            generator.Init(new KeyGenerationParameters(new SecureRandom(), keySize));
            AsymmetricCipherKeyPair keyPair = generator.GenerateKeyPair();

            IList<DerObjectIdentifier> oids = new List<DerObjectIdentifier>();
            IList<string> values = new List<string>();
            foreach (KeyValuePair<string, string> attr in subjectAttrs)
            {
                DerObjectIdentifier oid;
                if (!X509Name.DefaultLookup.TryGetValue(attr.Key.ToLowerInvariant(), out oid))
                {
                    if (!DerObjectIdentifier.TryFromID(attr.Key, out oid))
                    {
                        continue;
                    }
                }
                oids.Add(oid);
                values.Add(attr.Value);
            }
            X509Name subject = new X509Name(oids, values);

            Pkcs10CertificationRequest request = new Pkcs10CertificationRequest(
                new Asn1SignatureFactory("SHA256WITHRSA", keyPair.Private), subject, keyPair.Public, null);

            priKey = PrivateKeyInfoFactory.CreatePrivateKeyInfo(keyPair.Private).GetDerEncoded();
            pkcs10CSR = request.GetDerEncoded();
        }
    }
}
