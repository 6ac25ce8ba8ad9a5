// Stands in for iTextSharp.text.pdf.security.PdfPKCS7 of the modified iTextSharp 5 the code was
// written against (the LGPL port only has the 4.x PdfPkcs7 with another API). It holds the members
// the signers, verifiers and AcroFields.VerifyPKCS7 call, and nothing else:
// - signing: the DER set of signed attributes a key or signing service signs, then the CMS
//   SignedData (detached, with the certificate chain, CRLs if given and an RFC 3161 token over the
//   signature value if a TSA client is given) around that signature value;
// - verifying: the CMS of a signature's /Contents, checked against the signed byte ranges fed
//   through Update, plus the checks the verifiers ask for (hash and signature apart, a signature
//   made over the Base64 text, several CTS signatures over one range, the time-stamp imprint).
// The CMS work is BouncyCastle's (CmsSignedData, SignerInformation, TimeStampToken, the Asn1.Cms
// classes); SM3 (1.2.156.10197.1.401) with SM2 (1.2.156.10197.1.501, value as DER or bare r||s) is
// handled next to RSA.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.Esf;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.Utilities;
using AlgorithmIdentifier = Org.BouncyCastle.Asn1.X509.AlgorithmIdentifier;
using CertificateList = Org.BouncyCastle.Asn1.X509.CertificateList;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;
using CmsAttribute = Org.BouncyCastle.Asn1.Cms.Attribute;
using ContentInfo = Org.BouncyCastle.Asn1.Cms.ContentInfo;
using PkcsObjectIdentifiers = Org.BouncyCastle.Asn1.Pkcs.PkcsObjectIdentifiers;
using Time = Org.BouncyCastle.Asn1.Cms.Time;

namespace iTextSharp.text.pdf.security
{
    public class PdfPKCS7
    {
        // Keys of the subject-name parts, as PKCS7Verifier splits X509Name.ToString().
        public const string Signerutilities_CN = "CN";
        public const string Signerutilities_O = "O";
        public const string Signerutilities_SERIALNUMBER = "SERIALNUMBER";

        private readonly List<X509Certificate> certs = new List<X509Certificate>();
        private X509Certificate signCert;
        private string hashOid;
        private string signOid;
        // The signature value: set from outside, made with the private key, or read from the CMS.
        private byte[] signature;
        // Signing with a private key: Update feeds it the bytes to sign.
        private readonly ISigner keySigner;

        // A parsed signature: its CMS, its signer, and the signed content fed through Update.
        private readonly CmsSignedData cms;
        private readonly SignerInformation signer;
        private readonly bool documentTimeStamp;
        private readonly MemoryStream content = new MemoryStream();
        private TimeStampToken timeStampToken;

        /// <summary>
        /// For signing: privKey signs what Update is given, or is null when the value comes through
        /// SetExternalDigest. hashAlgorithm is a hash name or OID ("SHA-1", "SHA256", SM3's OID) or
        /// a combined one ("SHA256WithRSA", "SM3WithSM2", SM3withSM2's OID); null means SHA-256. The
        /// signature algorithm is the combined name's, else the first certificate's key's.
        /// </summary>
        public PdfPKCS7(ICipherParameters privKey, ICollection<X509Certificate> certChain, string hashAlgorithm, bool hasRSAdata)
        {
            certs.AddRange(certChain);
            signCert = certs.FirstOrDefault();
            hashOid = hashAlgorithm == null ? Its5Algorithms.Sha256 : Its5Algorithms.DigestOid(hashAlgorithm);
            if (hashOid == null)
            {
                throw new ArgumentException("Unknown hash algorithm " + hashAlgorithm);
            }
            signOid = Its5Algorithms.EncryptionOid(hashAlgorithm) ?? KeyAlgorithm(signCert);
            if (privKey != null)
            {
                keySigner = NewSigner();
                keySigner.Init(true, privKey);
            }
        }

        /// <summary>For an adbe.x509.rsa_sha1 signature: its PKCS#1 value (an OCTET STRING) and the /Cert certificates.</summary>
        public PdfPKCS7(byte[] contentsKey, byte[] certsKey)
        {
            certs.AddRange(new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificates(certsKey));
            signCert = certs[0];
            using (Asn1InputStream input = new Asn1InputStream(contentsKey))
            {
                signature = Asn1OctetString.GetInstance(input.ReadObject()).GetOctets();
            }
            hashOid = Its5Algorithms.Sha1;
            signOid = Its5Algorithms.Rsa;
        }

        /// <summary>
        /// For verifying a CMS signature: the /Contents (zero padding after it is fine) and the
        /// /SubFilter (ETSI.RFC3161 marks a document time stamp, whose token is the whole CMS).
        /// </summary>
        public PdfPKCS7(byte[] contentsKey, PdfName filterSubtype)
        {
            using (Asn1InputStream input = new Asn1InputStream(contentsKey))
            {
                cms = new CmsSignedData(ContentInfo.GetInstance(input.ReadObject()));
            }
            signer = cms.GetSignerInfos().GetSigners().First();
            IList<X509Certificate> stored = cms.GetCertificates().EnumerateMatches(null).ToList();
            certs.AddRange(stored);
            signCert = cms.GetCertificates().EnumerateMatches(signer.SignerID).FirstOrDefault() ?? stored.FirstOrDefault();
            if (signCert == null)
            {
                throw new ArgumentException("The signature carries no signing certificate");
            }
            hashOid = signer.DigestAlgOid;
            signOid = signer.EncryptionAlgOid;
            signature = signer.GetSignature();
            if (signer.SignedAttributes != null && signer.SignedAttributes[CmsAttributes.MessageDigest] == null)
            {
                throw new ArgumentException("The signed attributes lack the message digest");
            }

            documentTimeStamp = new PdfName("ETSI.RFC3161").Equals(filterSubtype);
            CmsAttribute token = signer.UnsignedAttributes?[PkcsObjectIdentifiers.IdAASignatureTimeStampToken];
            if (documentTimeStamp)
            {
                timeStampToken = new TimeStampToken(cms);
            }
            else if (token != null)
            {
                timeStampToken = new TimeStampToken(ContentInfo.GetInstance(token.AttrValues[0]));
            }
            CmsAttribute signingTime = signer.SignedAttributes?[CmsAttributes.SigningTime];
            if (signingTime != null)
            {
                SignDate = Time.GetInstance(signingTime.AttrValues[0]).ToDateTime().ToLocalTime();
            }
            else if (timeStampToken != null)
            {
                SignDate = timeStampToken.TimeStampInfo.GenTime.ToLocalTime();
            }
        }

        public X509Certificate[] Certificates
        {
            get { return certs.ToArray(); }
        }

        public X509Certificate SigningCertificate
        {
            get { return signCert; }
        }

        // The SignedData's version (1 for a parsed adbe.x509.rsa_sha1 value).
        public int Version
        {
            get { return cms == null ? 1 : cms.Version; }
        }

        // The signing-time attribute, else the time stamp's time; VerifyPKCS7 sets the /M date.
        public DateTime SignDate { get; set; } = DateTime.MinValue;

        public string Reason { get; set; }

        public string Location { get; set; }

        public TimeStampToken TimeStampToken
        {
            get { return timeStampToken; }
        }

        public string DigestAlgorithmOid
        {
            get { return hashOid; }
        }

        public string DigestEncryptionAlgorithmOid
        {
            get { return signOid; }
        }

        // "SHA1", "SHA256", "SM3", ...
        public string GetHashAlgorithm()
        {
            return Its5Algorithms.DigestName(hashOid);
        }

        // "RSA", "ECDSA", "SM2", ...
        public string GetEncryptionAlgorithm()
        {
            return Its5Algorithms.EncryptionName(signOid);
        }

        /// <summary>
        /// The signature value a key or service made over the signed attributes (or, for
        /// VerifySign, over any data). digestEncryptionAlgorithm names its signature algorithm
        /// ("RSA", "SM2", SM3withSM2's OID); a hash name there keeps the algorithm chosen before.
        /// The callers never encapsulate content, so RSAdata is not used.
        /// </summary>
        public void SetExternalDigest(byte[] digest, byte[] RSAdata, string digestEncryptionAlgorithm)
        {
            signature = digest;
            signOid = Its5Algorithms.EncryptionOid(digestEncryptionAlgorithm) ?? signOid;
        }

        /// <summary>Signing with a private key: the bytes to sign. Verifying: the signed byte ranges.</summary>
        public void Update(byte[] buf, int off, int len)
        {
            if (keySigner != null)
            {
                keySigner.BlockUpdate(buf, off, len);
            }
            else
            {
                content.Write(buf, off, len);
            }
        }

        /// <summary>
        /// The DER set of signed attributes to have signed: content type data, signingTime,
        /// secondDigest (the hash of the byte ranges) as message digest and, when crlBytes holds
        /// any, the CRLs in Adobe's revocation attribute. GetEncodedPKCS7 must get the same values.
        /// The callers pass no OCSP response.
        /// </summary>
        public byte[] getAuthenticatedAttributeBytes(byte[] secondDigest, DateTime signingTime, byte[] ocsp, ICollection<byte[]> crlBytes, CryptoStandard sigtype)
        {
            return SignedAttributes(secondDigest, signingTime, crlBytes).GetEncoded(Asn1Encodable.Der);
        }

        /// <summary>The signature value as a DER OCTET STRING.</summary>
        public byte[] GetEncodedPKCS1()
        {
            return new DerOctetString(SignatureValue()).GetEncoded();
        }

        /// <summary>
        /// The detached CMS SignedData for a signature's /Contents: the certificate chain, one
        /// signer with the signed attributes of getAuthenticatedAttributeBytes and the signature
        /// value, and, with tsaClient, the TSA's token over that value as an unsigned attribute.
        /// </summary>
        public byte[] GetEncodedPKCS7(byte[] secondDigest, DateTime signingTime, ITSAClient tsaClient, byte[] ocsp, ICollection<byte[]> crlBytes, CryptoStandard sigtype)
        {
            byte[] value = SignatureValue();
            Asn1Set unsigned = null;
            if (tsaClient != null)
            {
                byte[] token = tsaClient.GetTimeStampToken(DigestUtilities.DoFinal(tsaClient.GetMessageDigest(), value));
                if (token != null)
                {
                    unsigned = new DerSet(new CmsAttribute(PkcsObjectIdentifiers.IdAASignatureTimeStampToken, new DerSet(Asn1Object.FromByteArray(token))));
                }
            }
            AlgorithmIdentifier hash = new AlgorithmIdentifier(new DerObjectIdentifier(hashOid), DerNull.Instance);
            SignerInfo signerInfo = new SignerInfo(
                new SignerIdentifier(new IssuerAndSerialNumber(signCert.IssuerDN, signCert.SerialNumber)),
                hash,
                SignedAttributes(secondDigest, signingTime, crlBytes),
                new AlgorithmIdentifier(new DerObjectIdentifier(signOid), DerNull.Instance),
                new DerOctetString(value),
                unsigned);
            Asn1EncodableVector chain = new Asn1EncodableVector();
            foreach (X509Certificate c in certs)
            {
                chain.Add(c.CertificateStructure);
            }
            SignedData signedData = new SignedData(new DerSet(hash), new ContentInfo(CmsObjectIdentifiers.Data, null), new DerSet(chain), null, new DerSet(signerInfo));
            return new ContentInfo(CmsObjectIdentifiers.SignedData, signedData).GetEncoded(Asn1Encodable.Der);
        }

        /// <summary>
        /// Whether the parsed signature holds over the content given to Update: for a document time
        /// stamp, its imprint and its signature; otherwise the signer's signature (and the message
        /// digest) over that content, or over the content's hash where the CMS encapsulates it.
        /// </summary>
        public bool Verify()
        {
            byte[] data = content.ToArray();
            if (cms == null)
            {
                return Holds(data, signature);
            }
            if (documentTimeStamp)
            {
                TimeStampTokenInfo info = timeStampToken.TimeStampInfo;
                return Arrays.AreEqual(DigestUtilities.CalculateDigest(info.MessageImprintAlgOid, data), info.GetMessageImprintDigest())
                    && SignerHolds(cms);
            }
            if (cms.SignedContent != null)
            {
                return Arrays.AreEqual(Bytes(cms.SignedContent), DigestOf(data)) && SignerHolds(cms);
            }
            return SignerHolds(new CmsSignedData(new CmsProcessableByteArray(data), cms.ContentInfo));
        }

        /// <summary>
        /// Verify with the outcome split, for PKCS7Verifier. data is the signed content where the
        /// signature has no signed attributes (the document, or its hash, was signed directly);
        /// null means the content given to Update. hashFlag: the content matched. signFlag: the
        /// signature value did not hold (the signature, not the document, was changed).
        /// </summary>
        public bool Verify(byte[] data, ref bool hashFlag, ref bool signFlag)
        {
            byte[] signedContent = data ?? content.ToArray();
            if (IsSigAttrEmpty())
            {
                hashFlag = Holds(signedContent, signature) || HoldsOverHash(signedContent);
                signFlag = false;
                return hashFlag;
            }
            hashFlag = Arrays.AreEqual(DigestOf(signedContent), MessageDigest());
            signFlag = !Holds(signer.GetEncodedSignedAttributes(), signature);
            return hashFlag && !signFlag;
        }

        /// <summary>Whether the signature value (the one set from outside, when set) holds over data.</summary>
        public bool VerifySign(byte[] data)
        {
            return Holds(data, signature);
        }

        /// <summary>
        /// For signers that signed the Base64 text of the signed attributes (or, with none, of the
        /// content's hash) instead of the bytes.
        /// </summary>
        public bool VerifySign_b64()
        {
            byte[] signedBytes = IsSigAttrEmpty() ? DigestOf(content.ToArray()) : signer.GetEncodedSignedAttributes();
            return Holds(Encoding.ASCII.GetBytes(Convert.ToBase64String(signedBytes)), signature);
        }

        /// <summary>
        /// CTS seals put several CMS signatures into /Contents (PKCS7Verifier cuts them out): each
        /// must hold over the same content given to Update.
        /// </summary>
        public bool verifyObvavanCts(List<byte[]> list)
        {
            if (list == null || list.Count == 0)
            {
                return false;
            }
            byte[] data = content.ToArray();
            try
            {
                foreach (byte[] one in list)
                {
                    PdfPKCS7 pk = new PdfPKCS7(one, (PdfName)null);
                    pk.Update(data, 0, data.Length);
                    if (!pk.Verify())
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>Base64 of the signed hash: the message-digest attribute, or the content's hash when there is none.</summary>
        public string GetDigestAttrBase64()
        {
            return Convert.ToBase64String(MessageDigest() ?? DigestOf(content.ToArray()));
        }

        /// <summary>True when the signature has no signed attributes (the content itself was signed).</summary>
        public bool IsSigAttrEmpty()
        {
            return signer == null || signer.SignedAttributes == null;
        }

        /// <summary>Whether the time-stamp token's imprint is the hash of the signature value.</summary>
        public bool VerifyTimestampImprint()
        {
            if (timeStampToken == null)
            {
                return false;
            }
            TimeStampTokenInfo info = timeStampToken.TimeStampInfo;
            return Arrays.AreEqual(DigestUtilities.CalculateDigest(info.MessageImprintAlgOid, signature), info.GetMessageImprintDigest());
        }

        private Asn1Set SignedAttributes(byte[] secondDigest, DateTime signingTime, ICollection<byte[]> crlBytes)
        {
            Asn1EncodableVector attributes = new Asn1EncodableVector();
            attributes.Add(new CmsAttribute(CmsAttributes.ContentType, new DerSet(CmsObjectIdentifiers.Data)));
            attributes.Add(new CmsAttribute(CmsAttributes.SigningTime, new DerSet(new Time(signingTime.ToUniversalTime()))));
            attributes.Add(new CmsAttribute(CmsAttributes.MessageDigest, new DerSet(new DerOctetString(secondDigest))));
            CertificateList[] crls = crlBytes == null ? new CertificateList[0] : crlBytes.Where(b => b != null).Select(b => CertificateList.GetInstance(Asn1Object.FromByteArray(b))).ToArray();
            if (crls.Length > 0)
            {
                // Adobe's revocation attribute: SEQUENCE { [0] SEQUENCE OF CRL }, as RevocationValues encodes it.
                attributes.Add(new CmsAttribute(new DerObjectIdentifier("1.2.840.113583.1.1.8"), new DerSet(new RevocationValues(crls, null, null))));
            }
            return new DerSet(attributes);
        }

        private byte[] SignatureValue()
        {
            if (signature == null)
            {
                signature = keySigner.GenerateSignature();
            }
            return signature;
        }

        private byte[] MessageDigest()
        {
            CmsAttribute md = signer?.SignedAttributes?[CmsAttributes.MessageDigest];
            return md == null ? null : Asn1OctetString.GetInstance(md.AttrValues[0]).GetOctets();
        }

        private static byte[] Bytes(CmsProcessable data)
        {
            MemoryStream bytes = new MemoryStream();
            data.Write(bytes);
            return bytes.ToArray();
        }

        private byte[] DigestOf(byte[] data)
        {
            return DigestUtilities.CalculateDigest(hashOid, data);
        }

        private bool IsSm2
        {
            get { return Its5Algorithms.EncryptionOid(signOid) == Its5Algorithms.Sm3WithSm2; }
        }

        private ISigner NewSigner()
        {
            // SM2 with the default user ID, over SM3.
            return IsSm2 ? new SM2Signer(new SM3Digest()) : SignerUtilities.GetSigner(GetHashAlgorithm() + "WITH" + GetEncryptionAlgorithm());
        }

        // The signer of a CMS that carries its content, checked by BouncyCastle (message digest,
        // content type, signature). SM2 values, which the tokens give as bare r||s, are checked here.
        private bool SignerHolds(CmsSignedData withContent)
        {
            if (IsSm2)
            {
                bool hashOk = false, signBad = false;
                return Verify(Bytes(withContent.SignedContent), ref hashOk, ref signBad);
            }
            try
            {
                return withContent.GetSignerInfos().GetSigners().First().Verify(signCert.GetPublicKey());
            }
            catch (Exception)
            {
                return false;
            }
        }

        // Whether value is a signature over data by the signing certificate's key.
        private bool Holds(byte[] data, byte[] value)
        {
            if (data == null || value == null || signCert == null)
            {
                return false;
            }
            try
            {
                ISigner check = NewSigner();
                check.Init(false, signCert.GetPublicKey());
                check.BlockUpdate(data, 0, data.Length);
                return check.VerifySignature(IsSm2 && value.Length == 64 ? Sm2Der(value) : value);
            }
            catch (Exception)
            {
                return false;
            }
        }

        // RSA signatures whose signer took the given bytes as the hash itself.
        private bool HoldsOverHash(byte[] hash)
        {
            if (Its5Algorithms.EncryptionOid(signOid) != Its5Algorithms.Rsa)
            {
                return false;
            }
            try
            {
                RsaDigestSigner check = new RsaDigestSigner(new NullDigest(), new AlgorithmIdentifier(new DerObjectIdentifier(hashOid), DerNull.Instance));
                check.Init(false, signCert.GetPublicKey());
                check.BlockUpdate(hash, 0, hash.Length);
                return check.VerifySignature(signature);
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static byte[] Sm2Der(byte[] rs)
        {
            return new DerSequence(new DerInteger(new BigInteger(1, rs, 0, 32)), new DerInteger(new BigInteger(1, rs, 32, 32))).GetEncoded(Asn1Encodable.Der);
        }

        // The signature algorithm that goes with the certificate's key: SM2 for a key on the SM2
        // curve, ECDSA for other EC keys, else RSA.
        private static string KeyAlgorithm(X509Certificate certificate)
        {
            AlgorithmIdentifier key = certificate?.CertificateStructure.SubjectPublicKeyInfo.Algorithm;
            if (key == null || key.Algorithm.Id != Its5Algorithms.Ecdsa)
            {
                return Its5Algorithms.Rsa;
            }
            return Its5Algorithms.Sm2Curve.Equals((key.Parameters as DerObjectIdentifier)?.Id) ? Its5Algorithms.Sm3WithSm2 : Its5Algorithms.Ecdsa;
        }
    }
}
