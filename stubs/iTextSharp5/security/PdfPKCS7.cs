// Stands in for iTextSharp 5's iTextSharp.text.pdf.security.PdfPKCS7 as the modified library had
// it (the LGPL port only has the 4.x iTextSharp.text.pdf.PdfPkcs7 with another API): builds CMS
// SignedData for a PDF signature from an external signature value (or a private key), with the
// signed attributes, CRLs in the Adobe revocation attribute and an RFC 3161 token from an
// ITSAClient; parses a signature's /Contents and verifies it against the signed byte ranges. SM3
// (1.2.156.10197.1.401) and SM3withSM2 (1.2.156.10197.1.501) are handled next to RSA/DSA/ECDSA.
// Written over BouncyCastle 2; the modified library's own verify helpers (VerifySign,
// VerifySign_b64, verifyObvavanCts, GetDigestAttrBase64, IsSigAttrEmpty, Verify(data, ...)) are
// worked out from their callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.Utilities;
using X509Certificate = Org.BouncyCastle.X509.X509Certificate;
using AsnAttribute = Org.BouncyCastle.Asn1.Cms.Attribute;

namespace iTextSharp.text.pdf.security
{
    public class PdfPKCS7
    {
        // Keys of the subject-name parts, as X509Name.ToString() prints them.
        public const string Signerutilities_CN = "CN";
        public const string Signerutilities_O = "O";
        public const string Signerutilities_SERIALNUMBER = "SERIALNUMBER";

        private const string OidData = "1.2.840.113549.1.7.1";
        private const string OidSignedData = "1.2.840.113549.1.7.2";
        private const string OidContentType = "1.2.840.113549.1.9.3";
        private const string OidMessageDigest = "1.2.840.113549.1.9.4";
        private const string OidSigningTime = "1.2.840.113549.1.9.5";
        private const string OidTimeStampToken = "1.2.840.113549.1.9.16.2.14";
        private const string OidAdbeRevocation = "1.2.840.113583.1.1.8";
        private const string OidOcspBasic = "1.3.6.1.5.5.7.48.1.1";

        private readonly List<X509Certificate> certs = new List<X509Certificate>();
        private X509Certificate signCert;
        private string digestAlgorithmOid;
        private string digestEncryptionAlgorithmOid;
        private int version = 1;
        private int signerversion = 1;

        // Signing with a private key: the data given to Update goes to this signer.
        private ISigner sig;

        private byte[] externalDigest;
        private byte[] externalRSAdata;
        private byte[] RSAdata;

        // Parsed or produced: the signature value, the message-digest attribute, the signed
        // attributes as they were encoded and in DER.
        private byte[] digest;
        private byte[] digestAttr;
        private byte[] sigAttr;
        private byte[] sigAttrDer;
        private bool isTsp;
        private TimeStampToken timeStampToken;

        // Verifying: the signed content given to Update.
        private readonly MemoryStream content = new MemoryStream();
        private bool verified;
        private bool verifyResult;

        private DateTime signDate = DateTime.MinValue;
        private string reason;
        private string location;

        /// <summary>
        /// For signing. privKey may be null when the signature value comes from outside through
        /// SetExternalDigest. hashAlgorithm is a hash name or OID ("SHA-1", "SHA256", SM3's OID),
        /// or a combined name ("SHA256WithRSA", "SM3WithSM2", SM3withSM2's OID); null means SHA256.
        /// </summary>
        public PdfPKCS7(ICipherParameters privKey, ICollection<X509Certificate> certChain, string hashAlgorithm, bool hasRSAdata)
        {
            certs.AddRange(certChain);
            signCert = certs.Count > 0 ? certs[0] : null;
            digestAlgorithmOid = hashAlgorithm == null ? Its5Algorithms.Sha256 : Its5Algorithms.DigestOid(hashAlgorithm);
            if (digestAlgorithmOid == null)
            {
                throw new ArgumentException("Unknown Hash Algorithm " + hashAlgorithm);
            }
            digestEncryptionAlgorithmOid = Its5Algorithms.EncryptionOid(hashAlgorithm) ?? KeyAlgorithmOid(signCert);
            if (hasRSAdata)
            {
                RSAdata = new byte[0];
            }
            if (privKey != null)
            {
                sig = NewSigner();
                sig.Init(true, privKey);
            }
        }

        /// <summary>For verifying an adbe.x509.rsa_sha1 signature: a PKCS#1 value and the /Cert certificates.</summary>
        public PdfPKCS7(byte[] contentsKey, byte[] certsKey)
        {
            foreach (X509Certificate c in new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificates(certsKey))
            {
                certs.Add(c);
            }
            signCert = certs[0];
            using (Asn1InputStream input = new Asn1InputStream(contentsKey))
            {
                digest = Asn1OctetString.GetInstance(input.ReadObject()).GetOctets();
            }
            digestAlgorithmOid = Its5Algorithms.Sha1;
            digestEncryptionAlgorithmOid = Its5Algorithms.Rsa;
        }

        /// <summary>For verifying: the signature's /Contents (trailing padding allowed) and its /SubFilter.</summary>
        public PdfPKCS7(byte[] contentsKey, PdfName filterSubtype)
        {
            isTsp = new PdfName("ETSI.RFC3161").Equals(filterSubtype);
            Asn1Object pkcs;
            using (Asn1InputStream input = new Asn1InputStream(contentsKey))
            {
                pkcs = input.ReadObject();
            }
            ContentInfo outer = ContentInfo.GetInstance(pkcs);
            SignedData signedData = SignedData.GetInstance(outer.Content);
            version = signedData.Version.IntValueExact;
            if (signedData.Certificates != null)
            {
                foreach (Asn1Encodable c in signedData.Certificates)
                {
                    if (c.ToAsn1Object() is Asn1Sequence)
                    {
                        certs.Add(new X509Certificate(X509CertificateStructure.GetInstance(c)));
                    }
                }
            }
            ContentInfo encap = signedData.EncapContentInfo;
            if (isTsp)
            {
                timeStampToken = new TimeStampToken(outer);
            }
            else if (encap.Content != null)
            {
                RSAdata = Asn1OctetString.GetInstance(encap.Content).GetOctets();
            }

            SignerInfo signerInfo = SignerInfo.GetInstance(signedData.SignerInfos[0]);
            signerversion = signerInfo.Version.IntValueExact;
            signCert = FindSigner(signerInfo.SignerID);
            digestAlgorithmOid = signerInfo.DigestAlgorithm.Algorithm.Id;
            Asn1Set attributes = signerInfo.AuthenticatedAttributes;
            if (attributes != null)
            {
                sigAttr = attributes.GetEncoded();
                sigAttrDer = attributes.GetEncoded(Asn1Encodable.Der);
                foreach (Asn1Encodable a in attributes)
                {
                    AsnAttribute attribute = AsnAttribute.GetInstance(a);
                    string type = attribute.AttrType.Id;
                    if (type == OidMessageDigest)
                    {
                        digestAttr = Asn1OctetString.GetInstance(attribute.AttrValues[0]).GetOctets();
                    }
                    else if (type == OidSigningTime)
                    {
                        signDate = Org.BouncyCastle.Asn1.Cms.Time.GetInstance(attribute.AttrValues[0]).ToDateTime().ToLocalTime();
                    }
                }
                if (digestAttr == null)
                {
                    throw new ArgumentException("Authenticated attribute is missing the digest.");
                }
            }
            digestEncryptionAlgorithmOid = signerInfo.DigestEncryptionAlgorithm.Algorithm.Id;
            digest = signerInfo.EncryptedDigest.GetOctets();
            Asn1Set unsigned = signerInfo.UnauthenticatedAttributes;
            if (unsigned != null)
            {
                foreach (Asn1Encodable a in unsigned)
                {
                    AsnAttribute attribute = AsnAttribute.GetInstance(a);
                    if (attribute.AttrType.Id == OidTimeStampToken)
                    {
                        timeStampToken = new TimeStampToken(ContentInfo.GetInstance(attribute.AttrValues[0]));
                    }
                }
            }
            if (timeStampToken != null && signDate == DateTime.MinValue)
            {
                signDate = timeStampToken.TimeStampInfo.GenTime.ToLocalTime();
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

        // The version of the SignedData.
        public int Version
        {
            get { return version; }
        }

        public DateTime SignDate
        {
            get { return signDate; }
            set { signDate = value; }
        }

        public string Reason
        {
            get { return reason; }
            set { reason = value; }
        }

        public string Location
        {
            get { return location; }
            set { location = value; }
        }

        public TimeStampToken TimeStampToken
        {
            get { return timeStampToken; }
        }

        public string DigestAlgorithmOid
        {
            get { return digestAlgorithmOid; }
        }

        public string DigestEncryptionAlgorithmOid
        {
            get { return digestEncryptionAlgorithmOid; }
        }

        // "SHA1", "SHA256", "SM3", ...
        public string GetHashAlgorithm()
        {
            return Its5Algorithms.DigestName(digestAlgorithmOid);
        }

        // "RSA", "DSA", "ECDSA" or "SM2".
        public string GetEncryptionAlgorithm()
        {
            return Its5Algorithms.EncryptionName(digestEncryptionAlgorithmOid);
        }

        /// <summary>
        /// Sets a signature value made outside. digestEncryptionAlgorithm names the signature
        /// algorithm ("RSA", "DSA", "ECDSA", "SM2" or SM3withSM2's OID); a hash name given there
        /// keeps the algorithm already chosen.
        /// </summary>
        public void SetExternalDigest(byte[] digest, byte[] RSAdata, string digestEncryptionAlgorithm)
        {
            externalDigest = digest;
            externalRSAdata = RSAdata;
            string oid = Its5Algorithms.EncryptionOid(digestEncryptionAlgorithm);
            if (oid != null)
            {
                digestEncryptionAlgorithmOid = oid;
            }
        }

        /// <summary>
        /// Signing: feeds the private-key signer. Verifying: feeds the signed content (the
        /// signature's byte ranges).
        /// </summary>
        public void Update(byte[] buf, int off, int len)
        {
            if (sig != null)
            {
                sig.BlockUpdate(buf, off, len);
            }
            else
            {
                content.Write(buf, off, len);
            }
        }

        /// <summary>The DER SET of signed attributes that has to be signed for GetEncodedPKCS7.</summary>
        public byte[] getAuthenticatedAttributeBytes(byte[] secondDigest, DateTime signingTime, byte[] ocsp, ICollection<byte[]> crlBytes, CryptoStandard sigtype)
        {
            return GetAuthenticatedAttributeSet(secondDigest, signingTime, ocsp, crlBytes).GetEncoded(Asn1Encodable.Der);
        }

        /// <summary>The signature value as a DER OCTET STRING.</summary>
        public byte[] GetEncodedPKCS1()
        {
            digest = externalDigest ?? sig.GenerateSignature();
            return new DerOctetString(digest).GetEncoded();
        }

        /// <summary>
        /// The CMS ContentInfo (SignedData) for the /Contents of a signature. secondDigest is the
        /// hash of the document ranges (null: no signed attributes); signingTime, ocsp and
        /// crlBytes must be the values given to getAuthenticatedAttributeBytes. With tsaClient,
        /// a time-stamp token over the signature value is added as an unsigned attribute.
        /// </summary>
        public byte[] GetEncodedPKCS7(byte[] secondDigest, DateTime signingTime, ITSAClient tsaClient, byte[] ocsp, ICollection<byte[]> crlBytes, CryptoStandard sigtype)
        {
            if (externalDigest != null)
            {
                digest = externalDigest;
                if (RSAdata != null)
                {
                    RSAdata = externalRSAdata;
                }
            }
            else if (externalRSAdata != null && RSAdata != null)
            {
                RSAdata = externalRSAdata;
                sig.BlockUpdate(RSAdata, 0, RSAdata.Length);
                digest = sig.GenerateSignature();
            }
            else
            {
                if (RSAdata != null)
                {
                    RSAdata = DigestOf(content.ToArray());
                    sig.BlockUpdate(RSAdata, 0, RSAdata.Length);
                }
                digest = sig.GenerateSignature();
            }

            AlgorithmIdentifier digestAlgorithm = new AlgorithmIdentifier(new DerObjectIdentifier(digestAlgorithmOid), DerNull.Instance);
            Asn1EncodableVector encap = new Asn1EncodableVector();
            encap.Add(new DerObjectIdentifier(OidData));
            if (RSAdata != null)
            {
                encap.Add(new DerTaggedObject(0, new DerOctetString(RSAdata)));
            }

            Asn1EncodableVector certificates = new Asn1EncodableVector();
            foreach (X509Certificate c in certs)
            {
                certificates.Add(Asn1Object.FromByteArray(c.GetEncoded()));
            }

            Asn1EncodableVector signerInfo = new Asn1EncodableVector();
            signerInfo.Add(new DerInteger(signerversion));
            signerInfo.Add(new IssuerAndSerialNumber(signCert.IssuerDN, signCert.SerialNumber));
            signerInfo.Add(digestAlgorithm);
            if (secondDigest != null)
            {
                signerInfo.Add(new DerTaggedObject(false, 0, GetAuthenticatedAttributeSet(secondDigest, signingTime, ocsp, crlBytes)));
            }
            signerInfo.Add(new AlgorithmIdentifier(new DerObjectIdentifier(digestEncryptionAlgorithmOid), DerNull.Instance));
            signerInfo.Add(new DerOctetString(digest));
            if (tsaClient != null)
            {
                byte[] tsImprint = DigestUtilities.DoFinal(tsaClient.GetMessageDigest(), digest);
                byte[] tsToken = tsaClient.GetTimeStampToken(tsImprint);
                if (tsToken != null)
                {
                    AsnAttribute token = new AsnAttribute(new DerObjectIdentifier(OidTimeStampToken), new DerSet(Asn1Object.FromByteArray(tsToken)));
                    signerInfo.Add(new DerTaggedObject(false, 1, new DerSet(token)));
                }
            }

            Asn1EncodableVector body = new Asn1EncodableVector();
            body.Add(new DerInteger(version));
            body.Add(new DerSet(digestAlgorithm));
            body.Add(new DerSequence(encap));
            body.Add(new DerTaggedObject(false, 0, new DerSet(certificates)));
            body.Add(new DerSet((Asn1Encodable)new DerSequence(signerInfo)));

            Asn1EncodableVector whole = new Asn1EncodableVector();
            whole.Add(new DerObjectIdentifier(OidSignedData));
            whole.Add(new DerTaggedObject(0, new DerSequence(body)));
            return new DerSequence(whole).GetEncoded(Asn1Encodable.Der);
        }

        /// <summary>
        /// Checks a parsed signature against the content given to Update: the message-digest
        /// attribute against the content's hash, and the signature value over the signed
        /// attributes (or over the content itself when there are none).
        /// </summary>
        public bool Verify()
        {
            if (verified)
            {
                return verifyResult;
            }
            byte[] data = content.ToArray();
            if (isTsp)
            {
                byte[] imprint = timeStampToken.TimeStampInfo.GetMessageImprintDigest();
                string algorithm = timeStampToken.TimeStampInfo.MessageImprintAlgOid;
                verifyResult = Arrays.AreEqual(DigestUtilities.CalculateDigest(algorithm, data), imprint);
            }
            else if (sigAttr != null)
            {
                byte[] md = DigestOf(data);
                bool rsaDataOk = RSAdata == null || Arrays.AreEqual(md, RSAdata);
                verifyResult = Arrays.AreEqual(md, digestAttr) && SignedAttributesVerify() && rsaDataOk;
            }
            else
            {
                verifyResult = VerifyOver(RSAdata != null ? DigestOf(data) : data, digest);
            }
            verified = true;
            return verifyResult;
        }

        /// <summary>
        /// Verify with the outcome split: data is the signed content when the signature has no
        /// signed attributes (the document, or its hash, was signed directly); null means the
        /// content given to Update. hashFlag: the document hash matched. signFlag: the signature
        /// value did not verify (the signature data, not the document, was changed).
        /// </summary>
        public bool Verify(byte[] data, ref bool hashFlag, ref bool signFlag)
        {
            byte[] signedContent = data ?? content.ToArray();
            bool result;
            if (sigAttr == null)
            {
                result = VerifyOver(signedContent, digest) || VerifyPrehashed(signedContent, digest);
                hashFlag = result;
                signFlag = false;
            }
            else
            {
                bool hashOk = Arrays.AreEqual(DigestOf(signedContent), digestAttr);
                bool signOk = SignedAttributesVerify();
                hashFlag = hashOk;
                signFlag = !signOk;
                result = hashOk && signOk;
            }
            verified = true;
            verifyResult = result;
            return result;
        }

        /// <summary>
        /// Checks the signature value (the external one when set) over data with the signing
        /// certificate's key, using this object's hash and signature algorithm.
        /// </summary>
        public bool VerifySign(byte[] data)
        {
            return VerifyOver(data, externalDigest ?? digest);
        }

        /// <summary>
        /// For signers that signed the Base64 text of the signed attributes (or of the content
        /// hash when there are none) instead of their bytes.
        /// </summary>
        public bool VerifySign_b64()
        {
            byte[] value = externalDigest ?? digest;
            if (sigAttr == null)
            {
                return VerifyOver(Encoding.ASCII.GetBytes(Convert.ToBase64String(DigestOf(content.ToArray()))), value);
            }
            return VerifyOver(Encoding.ASCII.GetBytes(Convert.ToBase64String(sigAttr)), value)
                || VerifyOver(Encoding.ASCII.GetBytes(Convert.ToBase64String(sigAttrDer)), value);
        }

        /// <summary>
        /// CTS seals carry several CMS signatures in /Contents (between the ##SEAL_D_CTS markers);
        /// each one must verify against the same signed byte ranges.
        /// </summary>
        public bool verifyObvavanCts(List<byte[]> list)
        {
            if (list == null || list.Count == 0)
            {
                return false;
            }
            byte[] data = content.ToArray();
            foreach (byte[] signature in list)
            {
                try
                {
                    PdfPKCS7 pk = new PdfPKCS7(signature, (PdfName)null);
                    pk.Update(data, 0, data.Length);
                    if (!pk.Verify())
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Base64 of the signed document hash (the message-digest attribute).</summary>
        public string GetDigestAttrBase64()
        {
            return Convert.ToBase64String(digestAttr ?? DigestOf(content.ToArray()));
        }

        /// <summary>True when the signature has no signed attributes.</summary>
        public bool IsSigAttrEmpty()
        {
            return sigAttr == null;
        }

        /// <summary>Whether the time-stamp token's imprint is the hash of the signature value.</summary>
        public bool VerifyTimestampImprint()
        {
            if (timeStampToken == null)
            {
                return false;
            }
            TimeStampTokenInfo info = timeStampToken.TimeStampInfo;
            byte[] md = DigestUtilities.CalculateDigest(info.MessageImprintAlgOid, digest);
            return Arrays.AreEqual(md, info.GetMessageImprintDigest());
        }

        private Asn1Set GetAuthenticatedAttributeSet(byte[] secondDigest, DateTime signingTime, byte[] ocsp, ICollection<byte[]> crlBytes)
        {
            Asn1EncodableVector attributes = new Asn1EncodableVector();
            attributes.Add(new AsnAttribute(new DerObjectIdentifier(OidContentType), new DerSet(new DerObjectIdentifier(OidData))));
            attributes.Add(new AsnAttribute(new DerObjectIdentifier(OidSigningTime), new DerSet(new Org.BouncyCastle.Asn1.Cms.Time(signingTime.ToUniversalTime()))));
            attributes.Add(new AsnAttribute(new DerObjectIdentifier(OidMessageDigest), new DerSet(new DerOctetString(secondDigest))));
            bool hasCrls = false;
            if (crlBytes != null)
            {
                foreach (byte[] b in crlBytes)
                {
                    hasCrls |= b != null;
                }
            }
            if (ocsp != null || hasCrls)
            {
                // Adobe's revocation archive: [0] CRLs, [1] OCSP responses.
                Asn1EncodableVector revocation = new Asn1EncodableVector();
                if (hasCrls)
                {
                    Asn1EncodableVector crls = new Asn1EncodableVector();
                    foreach (byte[] b in crlBytes)
                    {
                        if (b != null)
                        {
                            crls.Add(Asn1Object.FromByteArray(b));
                        }
                    }
                    revocation.Add(new DerTaggedObject(true, 0, new DerSequence(crls)));
                }
                if (ocsp != null)
                {
                    Asn1EncodableVector responseBytes = new Asn1EncodableVector();
                    responseBytes.Add(new DerObjectIdentifier(OidOcspBasic));
                    responseBytes.Add(new DerOctetString(ocsp));
                    Asn1EncodableVector response = new Asn1EncodableVector();
                    response.Add(new DerEnumerated(0));
                    response.Add(new DerTaggedObject(true, 0, new DerSequence(responseBytes)));
                    revocation.Add(new DerTaggedObject(true, 1, new DerSequence((Asn1Encodable)new DerSequence(response))));
                }
                attributes.Add(new AsnAttribute(new DerObjectIdentifier(OidAdbeRevocation), new DerSet((Asn1Encodable)new DerSequence(revocation))));
            }
            return new DerSet(attributes);
        }

        private bool SignedAttributesVerify()
        {
            return VerifyOver(sigAttr, digest) || (sigAttrDer != null && VerifyOver(sigAttrDer, digest));
        }

        private byte[] DigestOf(byte[] data)
        {
            return DigestUtilities.CalculateDigest(digestAlgorithmOid, data);
        }

        private bool IsSm2
        {
            get { return digestEncryptionAlgorithmOid == Its5Algorithms.Sm3WithSm2 || Its5Algorithms.EncryptionOid(digestEncryptionAlgorithmOid) == Its5Algorithms.Sm3WithSm2; }
        }

        private ISigner NewSigner()
        {
            string hash = Its5Algorithms.DigestName(digestAlgorithmOid);
            string encryption = Its5Algorithms.EncryptionName(digestEncryptionAlgorithmOid);
            if (IsSm2)
            {
                // GM/T 0009: SM2 with the default user ID, over SM3 whatever hash was named.
                return new SM2Signer(new SM3Digest());
            }
            return SignerUtilities.GetSigner(hash + "WITH" + encryption);
        }

        private bool VerifyOver(byte[] data, byte[] signature)
        {
            if (data == null || signature == null || signCert == null)
            {
                return false;
            }
            try
            {
                ISigner verifier = NewSigner();
                verifier.Init(false, signCert.GetPublicKey());
                verifier.BlockUpdate(data, 0, data.Length);
                return verifier.VerifySignature(IsSm2 ? Sm2Der(signature) : signature);
            }
            catch (Exception)
            {
                return false;
            }
        }

        // RSA signatures made over a hash given as is (the DigestInfo of data, data not hashed again).
        private bool VerifyPrehashed(byte[] hash, byte[] signature)
        {
            if (hash == null || signature == null || signCert == null || Its5Algorithms.EncryptionOid(digestEncryptionAlgorithmOid) != Its5Algorithms.Rsa)
            {
                return false;
            }
            try
            {
                RsaDigestSigner verifier = new RsaDigestSigner(new NullDigest(), new AlgorithmIdentifier(new DerObjectIdentifier(digestAlgorithmOid), DerNull.Instance));
                verifier.Init(false, signCert.GetPublicKey());
                verifier.BlockUpdate(hash, 0, hash.Length);
                return verifier.VerifySignature(signature);
            }
            catch (Exception)
            {
                return false;
            }
        }

        // SM2 values come either DER-encoded or as the bare 64-byte r||s.
        private static byte[] Sm2Der(byte[] signature)
        {
            if (signature.Length != 64)
            {
                return signature;
            }
            BigInteger r = new BigInteger(1, signature, 0, 32);
            BigInteger s = new BigInteger(1, signature, 32, 32);
            return new DerSequence(new DerInteger(r), new DerInteger(s)).GetEncoded(Asn1Encodable.Der);
        }

        private static string KeyAlgorithmOid(X509Certificate certificate)
        {
            if (certificate == null)
            {
                return Its5Algorithms.Rsa;
            }
            AlgorithmIdentifier keyAlgorithm = certificate.CertificateStructure.SubjectPublicKeyInfo.Algorithm;
            string oid = keyAlgorithm.Algorithm.Id;
            if (oid == Its5Algorithms.Ecdsa)
            {
                Asn1Encodable curve = keyAlgorithm.Parameters;
                if (curve != null && curve.ToAsn1Object() is DerObjectIdentifier && ((DerObjectIdentifier)curve.ToAsn1Object()).Id == Its5Algorithms.Sm2Curve)
                {
                    return Its5Algorithms.Sm3WithSm2;
                }
                return Its5Algorithms.Ecdsa;
            }
            if (oid == Its5Algorithms.Dsa)
            {
                return Its5Algorithms.Dsa;
            }
            return Its5Algorithms.Rsa;
        }

        private X509Certificate FindSigner(SignerIdentifier sid)
        {
            Asn1Encodable id = sid.ID;
            if (id is Asn1OctetString)
            {
                byte[] keyId = ((Asn1OctetString)id).GetOctets();
                foreach (X509Certificate c in certs)
                {
                    Asn1OctetString ext = c.GetExtensionValue(X509Extensions.SubjectKeyIdentifier);
                    if (ext != null && Arrays.AreEqual(Asn1OctetString.GetInstance(ext.GetOctets()).GetOctets(), keyId))
                    {
                        return c;
                    }
                }
            }
            else
            {
                IssuerAndSerialNumber issuerAndSerial = IssuerAndSerialNumber.GetInstance(id);
                foreach (X509Certificate c in certs)
                {
                    if (c.SerialNumber.Equals(issuerAndSerial.SerialNumber.Value) && c.IssuerDN.Equivalent(issuerAndSerial.Name))
                    {
                        return c;
                    }
                }
            }
            if (certs.Count > 0)
            {
                return certs[0];
            }
            throw new ArgumentException("Can't find signing certificate");
        }
    }
}
