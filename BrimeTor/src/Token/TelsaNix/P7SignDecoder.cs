/*
 * Reads a PKCS#7 SignedData blob and keeps the first signer's signature bytes and, if present, its
 * messageDigest signed attribute. Call Decode_P7Sign before the getters; each getter returns null
 * if its value was never found. Errors are logged and swallowed. A field is only written when its
 * value is found, so a later call that fails early keeps the earlier values.
 */
using System;
using System.Numerics;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Math;


namespace BrimeTor.Token.TelsaNix
{
    public class P7SignDecoder
    {
        private byte[] eEnvlope;
        private byte[] hashValue;

        public void Decode_P7Sign(byte[] signData)
        {
            try
            {
                System.IO.MemoryStream stream = new System.IO.MemoryStream(signData);
                Asn1InputStream asn1 = new Asn1InputStream(stream);
                Asn1Object asn1Object = asn1.ReadObject();
                Asn1Sequence successContainer = asn1Object as Asn1Sequence;
                // In the ContentInfo wrapper, element 1 is the explicit [0] tag around SignedData.
                Asn1Sequence signedData = (Asn1Sequence)((Asn1TaggedObject)successContainer[1]).GetObject();
                // SignedData holds version, digestAlgorithms and encapContentInfo at 0 to 2, and
                // optional tagged certificates and CRLs from index 3; the loop skips the tagged
                // items, so with certificates only, signerInfos sits at index 4.
                int baseFlag = 3;

                //证书或证书链
                while (signedData[baseFlag] is Asn1TaggedObject)
                {
                    baseFlag++;
                }

                Asn1Set signerInfos = (Asn1Set)signedData[baseFlag];
                // Only the first signer is read.
                Asn1Sequence signerInfo = (Asn1Sequence)signerInfos[0];
                // SignerInfo holds version, sid and digestAlgorithm at 0 to 2, and index 3 is the
                // optional implicitly tagged signedAttrs.
                baseFlag = 3;

                //双电子印章中有其他的签名、原文信息，需要取出
                //signInfos
                if (signerInfo[baseFlag] is Asn1TaggedObject)
                {
                    Asn1TaggedObject SignedAttr = (Asn1TaggedObject)signerInfo[baseFlag];
                    Asn1Set signedAttr = Asn1Set.GetInstance(SignedAttr, false);
                    for (int ii = 0; ii < signedAttr.Count; ii++)
                    {

                        Asn1Sequence isexist = (Asn1Sequence)signedAttr[ii];
                        string type = ((DerObjectIdentifier)isexist[0]).Id;
                        // This is the PKCS#9 messageDigest attribute; its first value is the
                        // digest octets.
                        if (type.Equals("1.2.840.113549.1.9.4"))
                        {
                            Asn1Set contentValue = (Asn1Set)isexist[1];
                            this.hashValue = ((DerOctetString)contentValue[0]).GetOctets();
                        }
                    }
                    baseFlag++;
                }
                //encryptDigestAlgorithm
                string signatureAlgorithn = ((DerObjectIdentifier)((Asn1Sequence)signerInfo[baseFlag])[0]).Id;
                baseFlag++;
                this.eEnvlope = ((Asn1OctetString)signerInfo[baseFlag]).GetOctets();
                baseFlag++;

                // The unsigned attributes are optional and may be absent.
                if (baseFlag >= signerInfo.Count)
                    return;
                var attributes = signerInfo[baseFlag] as DerTaggedObject;
            }
            catch (Exception ex)
            {
                // The exception is only logged and not rethrown.
                SystemLogger.Log(CA.TextStringAssist.StrModel.Decode_P7Sign_had_an_error, ex);
            }
        }
        public byte[] GetSignValue()
        {
            return this.eEnvlope;
        }

        public byte[] GetHashValue()
        {
            return this.hashValue;
        }
    }
}
