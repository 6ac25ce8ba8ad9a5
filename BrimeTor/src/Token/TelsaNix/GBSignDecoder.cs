/*
 * Parses a DER-encoded signed-seal structure into private fields, which the getters then return,
 * and turns embedded certificate bytes into BouncyCastle and X509Certificate2 objects.
 * Decode_GBSign must run and return true before the getters hold meaningful data. It reads fixed
 * positions of the ASN.1 tree and fills the fields one at a time. GetX509Certificate is the shared
 * helper that rebuilds a certificate from its three top-level parts, and Decode_GBSign,
 * GetCertListFromSealData and GetSigningCertificate all use it. GetCertListFromSealData keeps no
 * state and reads a different layout.
 */
using ICSharpCode.SharpZipLib.Zip;
using Org.BouncyCastle.Asn1;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace BrimeTor.Token.TelsaNix
{
    /// <summary>
    /// Holds the results of the most recent Decode_GBSign call. Nothing is reset between calls, so
    /// a decode that fails partway leaves the fields it already assigned with new values and the
    /// rest with old ones.
    /// </summary>
    public class GBSignDecoder
    {
        /// <summary>
        /// Built from the re-encoded BouncyCastle certificates: signCert from top-level element 1,
        /// makeSealCert from the octet string inside the seal information.
        /// </summary>
        X509Certificate2 signCert;
        X509Certificate2 makeSealCert;

        byte[] signValue;

        string signAlgOID;

        DateTime makeSealTime;
        DateTime sealStartTime;
        DateTime sealEndTime;

        /// <summary>
        /// hashData and signTime come from the properties sequence, hashAlgOID is stored
        /// upper-cased, and toSignData is the DER encoding of that whole properties sequence.
        /// </summary>
        byte[] hashData;
        DateTime signTime;
        string hashAlgOID;
        byte[] toSignData;
        string sealID;
        string sealName;
        int sealWidth;
        int sealHeight;
        /// <summary>
        /// BouncyCastle form of the signer certificate. GetSigningCertificate does not return this
        /// field; it re-parses signCert instead.
        /// </summary>
        Org.BouncyCastle.X509.X509Certificate signingCert;

        public void Decode_GBSeal()
        {

        }
        /// <summary>
        /// GB signdata解析
        /// </summary>
        /// <param name="signData"></param>
        /// <returns></returns>
        public bool Decode_GBSign(byte[] signData)
        {
            // Returns true only when every step below succeeds. Expected top level: [0] properties
            // SEQUENCE, [1] OCTET STRING holding the signer certificate, [2] signature algorithm
            // OID, [3] BIT STRING with the signature value.
            bool ret = false;
            try
            {
                Asn1InputStream aIn = new Asn1InputStream(new MemoryStream(signData));
                // ReadObject reads only the first object. The 'as' cast gives null when that
                // object is not a SEQUENCE, and the next indexer access then throws into the
                // catch.
                Asn1Sequence vo = aIn.ReadObject() as Asn1Sequence;

                //sign cert
                var signCertSeq = vo[1] as Asn1OctetString;
                var signCertByte = signCertSeq.GetOctets();
                // GetX509Certificate returns null for bad certificate bytes; calling GetEncoded on
                // that null throws, so the whole decode reports false.
                signingCert = GetX509Certificate(signCertByte);
                signCert = new X509Certificate2(signingCert.GetEncoded());
                var hashEnvelopedSignAlgorithm = vo[3] as DerBitString;//HashedEnvelopedSignedData.HashEnvelopedSignAlgorithm
                signValue = hashEnvelopedSignAlgorithm.GetBytes();
                var signOid = vo[2] as DerObjectIdentifier;
                signAlgOID = signOid.Id;

                var PropertiesInfo = vo[0] as Asn1Sequence;
                // The whole properties sequence is encoded as one unit, and GetToSignData returns
                // these bytes.
                toSignData = PropertiesInfo.GetEncoded();
                //applicationCode
                var applicationCode = PropertiesInfo[0] as DerInteger;
                var appInt = applicationCode.Value.IntValue;

                // Seal information: [0] is a SEQUENCE whose [1] is the seal ID, [2] the property
                // SEQUENCE and [3] the size SEQUENCE; [1] is an OCTET STRING holding the
                // seal-maker certificate.
                var SealInfoProperty = PropertiesInfo[1] as Asn1Sequence;
                //esID
                var esID = (SealInfoProperty[0] as Asn1Sequence)[1] as DerIA5String;
                sealID = esID.GetString();
                //SealProperty
                var sealProperty = (SealInfoProperty[0] as Asn1Sequence)[2] as Asn1Sequence;
                var SealName = sealProperty[1] as DerUtf8String;
                sealName = SealName.GetString();

                // Property entries 4, 5 and 6 must be GeneralizedTime. Entry 4 goes to
                // makeSealTime, and entries 5 and 6 go to the start and end times.
                var ValidStart = sealProperty[4] as DerGeneralizedTime;
                makeSealTime = ValidStart.ToDateTime();
                var sealStart = sealProperty[5] as DerGeneralizedTime;
                sealStartTime = sealStart.ToDateTime();
                var sealEnd = sealProperty[6] as DerGeneralizedTime;
                sealEndTime = sealEnd.ToDateTime();
                //SealSize
                var sealSize = (SealInfoProperty[0] as Asn1Sequence)[3] as Asn1Sequence;
                // Width and height sit at positions 2 and 3 of the size sequence; positions 0 and
                // 1 are not read.
                var sealWidthObj = sealSize[2] as DerInteger;
                var sealHeightObj = sealSize[3] as DerInteger;
                sealWidth = sealWidthObj.Value.IntValue;
                sealHeight = sealHeightObj.Value.IntValue;


                //make seal cert
                var makeSealCertSeq = SealInfoProperty[1] as Asn1OctetString;
                var makeSealCertByte = makeSealCertSeq.GetOctets();
                var makeSignCert = GetX509Certificate(makeSealCertByte);
                makeSealCert = new X509Certificate2(makeSignCert.GetEncoded());

                //DeviceCertID or DateTime
                var DeviceCertIDorDateTime = PropertiesInfo[2] as DerGeneralizedTime;
                signTime = DeviceCertIDorDateTime.ToDateTime();
                //HashValue
                var HashValue = PropertiesInfo[3] as DerBitString;
                hashData = HashValue.GetBytes();
                //HashAlgOID
                var HashAlgOID = PropertiesInfo[4] as DerIA5String;
                // Stored upper-case, so "abc" is kept as "ABC".
                hashAlgOID = HashAlgOID.GetString().ToUpper();
                ret = true;
            }
            catch (Exception ex)
            {
                // Any exception, including the NullReferenceException from a mismatched 'as' cast,
                // is logged and turned into false instead of propagating.
                SystemLogger.Log("Decode_GBSign", ex);
                ret = false;
            }
            return ret;
        }


        /// <summary>
        /// 证书解析
        /// </summary>
        /// <param name="certBytes">byte[]</param>
        /// <returns>Org.BouncyCastle.X509.X509Certificate</returns>
        private Org.BouncyCastle.X509.X509Certificate GetX509Certificate(byte[] certBytes)
        {
            // Splits the certificate into tbsCertificate, signatureAlgorithm and signature and
            // reassembles them as an X509CertificateStructure. Any parsing or casting error
            // returns null rather than throwing.
            try
            {
                /*
                Certificate ::= SEQUENCE {  
                  tbsCertificate		TBSCertificate,  
                  signatureAlgorithm	AlgorithmIdentifier,   
                  signature		BIT STRING  
                  }*/
                Asn1Sequence asn1Sequence = Asn1Sequence.GetInstance(certBytes);

                /*
                 TBSCertificate ::= SEQUENCE {  
                  version			[0]	EXPLICIT Version DEFAULT v1(0),  
                  serialNumber		CertificateSerialNumber,  
                  signature			AlgorithmIdentifier,  
                  issuer				Name,  
                 
                  validity			Validity,  
                  subject				Name,  
                 
                  subjectPublicKeyInfo	SubjectPublicKeyInfo,  
                  issuerUniqueID	[1]	IMPLICIT UniqueIdentifier OPTIONAL, -- If present, version shall be v2 or v3  
                  subjectUniqueID	[2]	IMPLICIT UniqueIdentifier OPTIONAL, -- If present, version shall be v2 or v3  
                  extensions		[3]	EXPLICIT Extensions OPTIONAL	-- If present, version shall be v3  
                  }  
                   */
                var s = (Asn1Sequence)asn1Sequence[0];
                var tbsCertificate = Org.BouncyCastle.Asn1.X509.TbsCertificateStructure.GetInstance(s);

                /*
                 AlgorithmIdentifier ::= SEQUENCE {  
                  algorithm		OBJECT IDENTIFIER,  
                  parameters	ANY DEFINED BY algorithm OPTIONAL  
                 */
                var s2 = (Asn1Sequence)asn1Sequence[1];
                var o = s2[0] as DerObjectIdentifier;
                var signatureAlgorithm = Org.BouncyCastle.Asn1.X509.AlgorithmIdentifier.GetInstance(s2);

                //BIT STRING   
                var signature = (DerBitString)asn1Sequence[2];

                // 构造 X509CertificateStructure   
                var x = new Org.BouncyCastle.Asn1.X509.X509CertificateStructure(tbsCertificate, signatureAlgorithm, signature);
                // 构造 X509Certificate   
                var x509 = new Org.BouncyCastle.X509.X509Certificate(x);
                return x509;
            }
            catch
            {
                // Callers must handle null. Every caller in this class calls GetEncoded on the
                // result directly, which throws on null.
                return null;//证书解析异常  
            }
        }
        /// <summary>
        /// 获取签名证书列表
        /// </summary>
        /// <param name="sealData"></param>
        /// <returns></returns>
        public List<X509Certificate2> GetCertListFromSealData(byte[] sealData)
        {
            // This method has no catch, so malformed input throws to the caller. Expected path:
            // top element [0], then its [2], then its [3], which is a SEQUENCE of OCTET STRINGs
            // each holding one certificate.
            var inputStream = new Asn1InputStream(new MemoryStream(sealData));
            Asn1Sequence allseq = inputStream.ReadObject() as Asn1Sequence;//pkcs7

            Asn1Sequence contentinfo = (Asn1Sequence)allseq[0];
            Asn1Sequence signedData = (Asn1Sequence)contentinfo[2];
            Asn1Sequence certstar = (Asn1Sequence)signedData[3];
            List<X509Certificate2> ret = new List<X509Certificate2>();
            // Certificates come back in sequence order. An empty sequence gives an empty list, and
            // a null from GetX509Certificate makes GetEncoded throw out of the method.
            for (int i = 0; i < certstar.Count; i++)
            {
                Asn1OctetString item = (Asn1OctetString)certstar[i];
                Org.BouncyCastle.X509.X509Certificate cert = GetX509Certificate(item.GetOctets());
                X509Certificate2 tto = new X509Certificate2(cert.GetEncoded());
                ret.Add(tto);
            }
            return ret;
        }
        /// <summary>
        /// 签名证书
        /// </summary>
        /// <returns></returns>
        public X509Certificate2 GetSignCert()
        {
            // Each getter returns whatever the last decode left. Before any Decode_GBSign call,
            // references are null and DateTime fields hold default(DateTime).
            return signCert;
        }
        /// <summary>
        /// 制章证书
        /// </summary>
        /// <returns></returns>
        public X509Certificate2 GetMakeSealCert()
        {
            return makeSealCert;
        }
        /// <summary>
        /// 签名值
        /// </summary>
        /// <returns></returns>
        public byte[] GetSignValue()
        {
            return signValue;
        }
        /// <summary>
        /// 签名算法标识符
        /// </summary>
        /// <returns></returns>
        public string GetSignAlgOID()
        {
            return signAlgOID;
        }
        /// <summary>
        /// 原文杂凑值
        /// </summary>
        /// <returns></returns>
        public byte[] GetHashData()
        {
            return hashData;
        }
        /// <summary>
        /// 署名时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetSignTime()
        {
            return signTime;
        }
        /// <summary>
        /// 待签名数据
        /// </summary>
        /// <returns></returns>
        public byte[] GetToSignData()
        {
            return toSignData;
        }
        /// <summary>
        /// 印章编号
        /// </summary>
        /// <returns></returns>
        public string GetSealID()
        {
            return sealID;
        }
        /// <summary>
        /// 印章名称
        /// </summary>
        /// <returns></returns>
        public string GetSealName()
        {
            return sealName;
        }
        /// <summary>
        /// 印章宽度
        /// </summary>
        /// <returns></returns>
        public int GetSealWidth()
        {
            return sealWidth;
        }
        /// <summary>
        /// 印章高度
        /// </summary>
        /// <returns></returns>
        public int GetSealHeight()
        {
            return sealHeight;
        }
        /// <summary>
        /// 制章时间
        /// </summary>
        /// <returns></returns>
        public System.DateTime GetMakeSealTime()
        {
            return makeSealTime;
        }
        /// <summary>
        /// 印章开始时间
        /// </summary>
        /// <returns></returns>
        public System.DateTime GetSealStartTime()
        {
            return sealStartTime;
        }
        /// <summary>
        /// 印章结束时间
        /// </summary>
        /// <returns></returns>
        public System.DateTime GetSealEndTime()
        {
            return sealEndTime;
        }
        /// <summary>
        /// 签名证书
        /// </summary>
        /// <returns></returns>
        public Org.BouncyCastle.X509.X509Certificate GetSigningCertificate()
        {
            // Needs a prior Decode_GBSign that set signCert. Otherwise reading RawData throws
            // here, before GetX509Certificate's catch can apply.
            var cert = GetX509Certificate(signCert.RawData);
            return cert;
        }
    }
}
