/*
 * Gathers RSA operations used around signing: SHA-1 signatures with an XML, PEM or certificate
 * private key, PKCS#1 v1.5 decryption of Base64 input, conversion of .NET RSA keys to BouncyCastle
 * CRT parameters, and opening CMS enveloped data with those parameters. Instance methods share the
 * key strings set by the constructor, where the XML key may be replaced by the file named in
 * application preferences. Static helpers work only from the certificate passed in. PdfVerifySign
 * checks the signature field the PDF viewer currently reports.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using iTextSharp.text.pdf;
using iTextSharp.text.pdf.security;

using Org.BouncyCastle.X509;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Cms;
using System.Runtime.InteropServices;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Util;
using BrimeTor.Util.Cryptography;

namespace BrimeTor.Signer
{
    /// <summary>
    /// 基于RSA加解密接口封装
    /// </summary>
    class RSASigner
    {

        #region 加密卡RSA接口
        //RSA数据解密
        [DllImport("Obvavan-openssl.dll", EntryPoint = "DecryptData")]
        public static extern int OBVAVANDecryptData(byte[] inData, int inDataLen, byte[] outData, out int outDataLen);

        //明文私钥转明文信封
        [DllImport("Obvavan-openssl.dll", EntryPoint = "MakeRsaPrivateKey")]
        public static extern int MakeRsaPrivateKey(byte[] modules, byte[] publicExponent, byte[] privateExponent, byte[] prime1, byte[] prime2,
            byte[] prime1Exponent, byte[] prime2Exponent, byte[] coefficient);

        #endregion

        string publicKey;
        /// <summary>
        /// PEM private key text read by pemSignData and pemDecryptData.
        /// </summary>
        string privateKey;
        string publicKeyE;
        /// <summary>
        /// XML RSAKeyValue read by SignData, DecryptData and the parameterless MakeRsaPrivateKey.
        /// </summary>
        string xmlPrivateKey;//csp容器明文密钥

        public RSASigner()
        {
            this.publicKey = @"MIGfMA0GCSqGSIb3DQEBAQUAA4GNADCBiQKBgQCJEHHSEbg+26HDNM1AL4o6cZBIz2WiSxZeyWHFEHuiVG/1s0aEO15YCA7AXE0cOkJY3UeYpZmhBv4KAuXpqitzbN8CbTwU94QJkyGb0ooCpOqZh4BtVoXPcXfHBP2UdIeQvHH3EF1HMrhEg9Y6XCod/vFXUZODNmaP882eAS5slwIBAw==";
            this.privateKey = @"RSA_PRIVATE_KEY_PEM_PLACEHOLDER";
            this.publicKeyE = @"AQAB";
            this.xmlPrivateKey = @"<RSAKeyValue>RSA_PRIVATE_KEY_XML_PLACEHOLDER</RSAKeyValue>";
            // Tolerates missing preferences; File.Exists returns false for null, so the built-in
            // XML key stays unless the named file exists.
            string keyFile = BrimeTor.UI.Dialog.AppPreferences.Instance == null ? null : BrimeTor.UI.Dialog.AppPreferences.Instance.AppKeyFile;
            if (File.Exists(keyFile)) this.xmlPrivateKey = File.ReadAllText(keyFile);//测试数据: 设置AppKeyFile指定的应用密钥
        }

        /// <summary>
        /// Pdf数据验签
        /// </summary>
        /// <param name="docData"></param>
        /// <returns></returns>
        public static bool PdfVerifySign(byte[] docData)
        {
            string path = "default";
            // The field checked is the one the viewer singleton reports as its blank signature
            // field.
            string fieldName = PdfViewControl.Instance.BlankSignatureName;
            PdfReader reader = iTextSharpUtil.GetReader(docData, path);
            AcroFields acroFields = reader.AcroFields;
            // VerifyPKCS7 reads the signature container stored in that field; Verify then checks
            // the document digest and signature value it holds.
            PdfPKCS7 pkcs7Data = acroFields.VerifyPKCS7(fieldName);
            bool result = pkcs7Data.Verify();
            return result;
        }

        /// <summary>
        /// 用私钥签名
        /// </summary>
        /// <param name="orgData">原始字符</param>
        /// <returns>Base64编码</returns>
        public string SignData(string orgData)
        {
            byte[] data = Encoding.UTF8.GetBytes(orgData);

            RSACryptoServiceProvider rsaCp = new RSACryptoServiceProvider();
            // The XML must include private parameters, since SignData signs with the private key.
            rsaCp.FromXmlString(xmlPrivateKey);

            // Hashes with SHA-1 and applies PKCS#1 v1.5 padding; the result is as long as the
            // modulus, e.g. 128 bytes for a 1024-bit key, which Base64 turns into 172 characters.
            byte[] rtnValue = rsaCp.SignData(data, "SHA1");

            string encryString = Convert.ToBase64String(rtnValue);

            return encryString;
        }

        /// <summary>
        /// 用证书私钥签名
        /// </summary>
        /// <param name="orgData">原始字符</param>
        /// <returns>Base64编码</returns>
        public static string SignDataByPfx(string orgData,X509Certificate2 cert)
        {
            // Exporting with true needs a certificate whose RSA private parameters can be
            // exported; otherwise this throws. The key is copied into a fresh provider before
            // signing.
            string xmlPrivateKey = cert.PrivateKey.ToXmlString(true);
            RSACryptoServiceProvider rsaCp = new RSACryptoServiceProvider();
            rsaCp.FromXmlString(xmlPrivateKey);

            byte[] data = Encoding.UTF8.GetBytes(orgData);
            byte[] rtnValue = rsaCp.SignData(data, "SHA1");

            string encryString = Convert.ToBase64String(rtnValue);

            return encryString;
        }

        /// <summary>
        /// 用私钥解密
        /// </summary>
        /// <param name="orgData">BASE64编码</param>
        /// <returns>原始字符</returns>
        public string DecryptData(string orgData)
        {
            byte[] data = Convert.FromBase64String(orgData);
            RSACryptoServiceProvider rsaCp = new RSACryptoServiceProvider();
            rsaCp.FromXmlString(xmlPrivateKey);

            // Block size in bytes: a 1024-bit key gives 128.
            int keySize = rsaCp.KeySize / 8;//获得秘钥的长度 
            // Input shorter than one block is decrypted in one call; input of exactly one block
            // goes through the loop below in a single pass.
            if (keySize > data.Length)//数据长度小于秘钥长度，无需切割 
            {
                // false selects PKCS#1 v1.5 padding rather than OAEP, here and in the loop.
                byte[] rtnValue = rsaCp.Decrypt(data, false);//解密 
                string encryString = Encoding.UTF8.GetString(rtnValue);
                return encryString;
            }
            //数据长度大于秘钥长度，切割数据，分段解密 
            int offSet = 0;//偏移量 
            int relOff = 0;//密文段数量 
            int inputLen = data.Length;//输入数据长度 
            // Each plaintext block is shorter than its ciphertext block, so inputLen bytes are
            // enough. For example, 256 bytes under a 1024-bit key are two blocks, each yielding at
            // most 117 bytes.
            byte[] plainData = new byte[inputLen];
            byte[] curData;
            byte[] decOut;
            while (offSet < inputLen)
            {
                curData = new byte[keySize];//当前密文段数据(keySize长度) 
                // Copies exactly keySize bytes from offSet, so the input length must be a whole
                // number of blocks.
                Array.Copy(data, offSet, curData, 0, curData.Length);//取出解密段数据 
                offSet += keySize;//偏移量 
                decOut = rsaCp.Decrypt(curData, false);//当前密文段解密数据 
                Array.Copy(decOut, 0, plainData, relOff, decOut.Length);//原始数据存入数组 
                relOff += decOut.Length;//原始数据偏移量 
            }
            Array.Resize<byte>(ref plainData, relOff);//去除plainData中的空字符 

            string orgString = Encoding.UTF8.GetString(plainData);
            return orgString;
        }

        /// <summary>
        /// 使用Pem格式的密钥签名
        /// </summary>
        /// <param name="orgData">原始字符</param>
        /// <returns>Base64编码</returns>
        public string pemSignData(string orgData)
        {
            //将pem格式的公钥数据转化为明文   1024位的公钥
            RSAParameters KeyInfo = PemConverterUtil.ConvertFromPemPublicKey(publicKey);

            //将pem格式的私钥数据转化为明文   1024位的私钥
            RSAParameters pemKeyInfo = PemConverterUtil.ConvertFromPemPrivateKey(privateKey);

            byte[] data = System.Text.Encoding.UTF8.GetBytes(orgData);
            RSACryptoServiceProvider rsaCp = new RSACryptoServiceProvider();
            // Only the private parameters parsed from privateKey are imported; signing is SHA-1
            // with PKCS#1 v1.5 padding, returned as Base64.
            rsaCp.ImportParameters(pemKeyInfo);
            byte[] rtnValue = rsaCp.SignData(data, "SHA1");
            string encryString = Convert.ToBase64String(rtnValue);
            return encryString;
        }

        /// <summary>
        /// 使用Pem格式的密钥解密
        /// </summary>
        /// <param name="orgData">BASE64编码</param>
        /// <returns>原始字符</returns>
        public string pemDecryptData(string orgData)
        {
            //将pem格式的私钥数据转化为明文   1024位的私钥
            RSAParameters pemKeyInfo = PemConverterUtil.ConvertFromPemPrivateKey(privateKey);

            RSACryptoServiceProvider rsaCp = new RSACryptoServiceProvider();
            byte[] data = Convert.FromBase64String(orgData);
            rsaCp.ImportParameters(pemKeyInfo);
            // Decrypts in one call, so the input must be a single ciphertext block; longer data
            // needs the block loop used in DecryptData.
            byte[] rtnValue = rsaCp.Decrypt(data, false);
            string encryString = Encoding.UTF8.GetString(rtnValue);
            return encryString;
        }

        #region 加密卡签名验签接口
        /// <summary>
        /// 将明文私钥转换为私钥参数
        /// </summary>
        public RsaPrivateCrtKeyParameters MakeRsaPrivateKey()
        {
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(xmlPrivateKey);
            // Passing true exports the private parts, which the XML key must contain.
            RSAParameters pa = rsa.ExportParameters(true);

            // BigInteger(1, bytes) reads each big-endian unsigned .NET array as a positive number.
            // The arguments follow BouncyCastle's order: modulus, public exponent, private
            // exponent, P, Q, DP, DQ, InverseQ.
            RsaPrivateCrtKeyParameters privateKeyParam = new RsaPrivateCrtKeyParameters
                (new BigInteger(1, pa.Modulus),new BigInteger(1, pa.Exponent),new BigInteger(1, pa.D),
                new BigInteger(1, pa.P), new BigInteger(1, pa.Q), new BigInteger(1, pa.DP),new BigInteger(1, pa.DQ),new BigInteger(1, pa.InverseQ));
            return privateKeyParam;
        }



        /// <summary>
        /// 将证书私钥转换为私钥参数
        /// </summary>
        /// <returns></returns>
        public static RsaPrivateCrtKeyParameters MakeRsaPrivateKey(X509Certificate2 cert)
        {
            // Same conversion as the parameterless overload, but the key comes from the
            // certificate, which must expose exportable RSA private parameters.
            string xmlPrivateKey = cert.PrivateKey.ToXmlString(true);
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
            rsa.FromXmlString(xmlPrivateKey);
            RSAParameters pa = rsa.ExportParameters(true);

            RsaPrivateCrtKeyParameters privateKeyParam = new RsaPrivateCrtKeyParameters
                (new BigInteger(1, pa.Modulus),new BigInteger(1, pa.Exponent),new BigInteger(1, pa.D),
                new BigInteger(1, pa.P), new BigInteger(1, pa.Q), new BigInteger(1, pa.DP),new BigInteger(1, pa.DQ),new BigInteger(1, pa.InverseQ));
            return privateKeyParam;
        }

        /// <summary>
        /// 解密PKCS7数字信封
        /// </summary>
        /// <param name="base64Data">编码后的数据</param>
        /// <param name="cert">服务器信封私钥证书对象</param>
        /// <returns></returns>
        public static string DecryptDataByPfx(string base64Data, X509Certificate2 cert)
        {
            byte [] data = Convert.FromBase64String(base64Data);//被编码base64数据
            RsaPrivateCrtKeyParameters priKeyParam = MakeRsaPrivateKey(cert);

            // Parses CMS EnvelopedData; only the first recipient is tried, and null is returned
            // when there are none.
            CmsEnvelopedDataParser parser = new CmsEnvelopedDataParser(data);
            Org.BouncyCastle.Cms.RecipientInformationStore recipients = parser.GetRecipientInfos();

            System.Collections.ICollection c = (System.Collections.ICollection)recipients.GetRecipients();
            if (c.Count > 0)
            {
                System.Collections.IEnumerator e = c.GetEnumerator();
                e.MoveNext();
                Org.BouncyCastle.Cms.RecipientInformation recipient = (Org.BouncyCastle.Cms.RecipientInformation)e.Current;
                // GetContent unwraps the content-encryption key with the RSA private key and then
                // decrypts the content; a key that does not match this recipient makes it throw.
                byte[] recData = recipient.GetContent(priKeyParam);
                string strDec = Encoding.UTF8.GetString(recData);
                return strDec;
            }
            return null;
        }

        /// <summary>
        /// 解密PKCS7数字信封
        /// </summary>
        /// <param name="base64Data">编码后的数据</param>
        /// <returns></returns>
        public string DecryptDataOSS(string base64Data)
        {
            byte [] data = Convert.FromBase64String(base64Data);//被编码base64数据
            // Same flow as DecryptDataByPfx, but the private key comes from xmlPrivateKey.
            RsaPrivateCrtKeyParameters priKeyParam = MakeRsaPrivateKey();

            CmsEnvelopedDataParser parser = new CmsEnvelopedDataParser(data);
            Org.BouncyCastle.Cms.RecipientInformationStore recipients = parser.GetRecipientInfos();

            System.Collections.ICollection c = (System.Collections.ICollection)recipients.GetRecipients();
            if (c.Count > 0)
            {
                System.Collections.IEnumerator e = c.GetEnumerator();
                e.MoveNext();
                Org.BouncyCastle.Cms.RecipientInformation recipient = (Org.BouncyCastle.Cms.RecipientInformation)e.Current;
                byte[] recData = recipient.GetContent(priKeyParam);
                string strDec = Encoding.UTF8.GetString(recData);
                return strDec;
            }
            return null;
        }

        /// <summary>
        /// 生成包含软证书公钥的P7信封
        /// </summary>
        /// <param name="base64Data">待加密数据</param>
        /// <returns>编码P7信封</returns>
        public string testP7EnvelopedData(string base64Data)
        {
            // Round trip: the input is enveloped for the embedded certificate and then opened with
            // the key from SignCertificate.pfx. The original text comes back only when that key
            // belongs to the embedded certificate.
            byte[] dataToBeEnveloped = System.Text.Encoding.UTF8.GetBytes(base64Data);

            string serverPublicCertBase64 = "MIIDEjCCAfugAwIBAgIQaHLKXSXAyJKE/Cv9l9HSZDANBgkqhkiG9w0BAQUFADBoMQswCQYDVQQGEwJaQzEoMCYGA1UEChMfUGp0b21ha28gcy5yLm8uL0NaIC0xIDA4OTk0MDQ3ODEcMBoGA1UECxMTQ0EgUHJ2bsOtIENlcnRpZmlrw6F0MRIwEAYDVQQDEwlWUyBrb3JlbsOqMB4XDTE0MDYyODA4NDQ1OVoXDTI1MDMxODA4NDQ1OVowajELMAkGA1UEBhMCQ1oxKDAmBgNVBAoTH1BqdG9tYWtvIHMuci5vLi9DWiAtMSAwODk5NDA0NzgxHDAaBgNVBAsTE0NBIFBydm7DrSBDZXJ0aWZpa8OhdDEUMBIGA1UEAxMLUyBrb3JlbsOqbsOpMIGeMA0GCSqGSIb3DQEBAQUAA4GMADCBiAKBgHaU2bshINFgDANZv/nT6sz+me9e0vOuepFLA5vTPzswFe5Hx85+MBvV8R9SO95uzWrbFNU3BtRTHV933PT0hdpWfAspKfdDwOiSo8ZWOgWgAREoB6dam3iJFzMp+FhSPilhMk8Fx2B8dyQ5csJR8AZytqm0de/RhYnmBl16Yg7JAgMBAAGjEjAQMA4GA1UdDwEB/wQEAwIAwDANBgkqhkiG9w0BAQUFAAOCAQEASoc8QZdLI1xkvjT7rbSbH+mvw8q3yrtkhARDOQKo7fZ1ZsYGt59AfCLvhjofcPt3v56NDHk9Ek7hKcCZER2LytLqoTmfFgsYGHqhvVi6OFLMpE5PfO0Eicv05DZWV1PdIuVDml4O2fCxl11j1yeL5ySIiLkmCOK5N+PImYV8C0m66vSJ3Ci2/iiqDfq4bGwrhWKQ+95mHf86g6JobctHTOfUuI/HIeDAzkZpGl7vAm1G4HHJ5ITolj8q1klejGrlVquZ7i7FRt8GkZ6Y6oDS8c6AqZCuVSGUeTjMUWP2XWlsQAfEY6aM3wcgBSQZXO7NjAmjn7Cof2CebkMmEzw5Ng==";

            byte[] serverPublicCert = Convert.FromBase64String(serverPublicCertBase64);
            Stream stream_Cert = new MemoryStream(serverPublicCert);
            X509CertificateParser parser = new X509CertificateParser();
            Org.BouncyCastle.X509.X509Certificate encryptionCertificate = parser.ReadCertificate(stream_Cert);


            CmsProcessableByteArray content = new CmsProcessableByteArray(dataToBeEnveloped);
            CmsEnvelopedDataGenerator gen = new CmsEnvelopedDataGenerator();
            gen.AddKeyTransRecipient(encryptionCertificate);

            // Content is encrypted with Triple-DES in CBC mode, and the content key is wrapped
            // with the certificate's RSA public key.
            CmsEnvelopedData enveloped = gen.Generate(content, Org.BouncyCastle.Asn1.Pkcs.PkcsObjectIdentifiers.DesEde3Cbc.ToString());

            byte[] envelopedData = enveloped.GetEncoded();




            string path = @"SignCertificate.pfx";//测试私钥模拟服务器pfx信封
            char[] password = "NoPassword".ToCharArray();
            Org.BouncyCastle.Pkcs.Pkcs12Store store;
            using (FileStream keyStream = new FileStream(path, FileMode.Open))
            {
                store = new Org.BouncyCastle.Pkcs.Pkcs12StoreBuilder().Build();
                store.Load(keyStream, password);
            }
            string alias = "";
            // Picks the first alias with a private key entry, the same rule as
            // Pkcs7Signer.SignByPrivateKey.
            foreach (string al in store.Aliases)
            {
                if (store.IsKeyEntry(al) && store.GetKey(al).Key.IsPrivate)
                {
                    alias = al;
                    break;
                }
            }
            Org.BouncyCastle.Pkcs.AsymmetricKeyEntry pk = store.GetKey(alias);
            Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters rsa = pk.Key as Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters;


            // Reopens the bytes just produced; as in DecryptDataByPfx, only the first recipient is
            // used.
            CmsEnvelopedDataParser parser2 = new CmsEnvelopedDataParser(envelopedData);
            Org.BouncyCastle.Cms.RecipientInformationStore recipients = parser2.GetRecipientInfos();

            System.Collections.ICollection c = (System.Collections.ICollection)recipients.GetRecipients();
            if (c.Count > 0)
            {
                System.Collections.IEnumerator e = c.GetEnumerator();
                e.MoveNext();
                Org.BouncyCastle.Cms.RecipientInformation recipient = (Org.BouncyCastle.Cms.RecipientInformation)e.Current;

                byte[] recData = recipient.GetContent(rsa);
                string strDec = Encoding.UTF8.GetString(recData);
                return strDec;
            }
            return null;

        }

        #endregion

        /// <summary>
        /// 检查PIN码是否正确
        /// </summary>
        /// <param name="cert"></param>
        /// <param name="pin"></param>
        /// <returns></returns>
        public static bool CheckPin(X509Certificate2 cert, string pin)
        {
            // The PIN serves as the import password. True means neither the import nor the hash
            // calculation threw, and any exception returns false.
            try
            {
                byte[] dataCert = cert.Export(X509ContentType.Pkcs7);
                X509Certificate2 tmpCert = new X509Certificate2();
                tmpCert.Import(cert.RawData, pin, X509KeyStorageFlags.PersistKeySet);
                string tmp = tmpCert.GetCertHashString();
            }
            catch (Exception ex)
            {
                string error = ex.Message;
                return false;
            }
            return true;
        }



    }
}
