/*
 * Builds PKCS#7/CMS signature containers for PDF signing through iTextSharp's PdfPKCS7. SignByKey
 * builds the authenticated attributes for a given document hash and has the token sign their
 * bytes. It then inserts that RSA value and encodes the container, adding a timestamp from the TSA
 * client and revocation data from the certificate chain when these are enabled. SignByPrivateKey
 * does the same with a key loaded from a local PKCS#12 file and signs in-process. The certificate
 * and TSA client given to the constructor are shared by both paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Sockets;
using System.IO;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.Ocsp;
using Org.BouncyCastle.Cms;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Pkcs;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Nist;

using iTextSharp.text.pdf.security;
using BrimeTor.UI.Dialog;
using BrimeTor.Token;
using BrimeTor.Util.Cryptography;
using BrimeTor.Util;
using BrimeTor.MyException;


namespace BrimeTor.Signer
{
    /// <summary>
    /// Generation of the signature in PKCS#7
    /// </summary>
    public class Pkcs7Signer : ISigner
    {
        /// <summary>
        /// Signer certificate; it supplies the chain embedded in the container and, in SignByKey,
        /// decides the digest algorithm.
        /// </summary>
        X509Certificate2 x509Cert;
        /// <summary>
        /// May be null; SignByKey refuses to sign when timestamping is enabled in preferences but
        /// no client was supplied.
        /// </summary>
        ITSAClient tsaClient;

        /// <summary>
        /// Set by the constructor, but both signing methods declare a local of the same name set to
        /// DateTime.Now, so this value does not reach the container.
        /// </summary>
        DateTime signTime;

        public Pkcs7Signer(DateTime cal,X509Certificate2 cert, ITSAClient tsaClient)
        {
            x509Cert = cert;
            this.tsaClient = tsaClient;
            signTime = cal;

            //证书类型不为SES
            if(AppPreferences.Instance.CertType != "SES")
            {
                //检测证书密码记忆情况
                TokenReader.SetSignMethod(cert);
            }
        }


        /// <summary>
        /// SES server signature
        /// </summary>
        /// <param name="seSealData">Signing data</param>
        /// <param name="pin">Pin code</param>
        /// <param name="hash">Hash or digest of the data</param>
        /// <param name="stampType"></param>
        /// <returns>PKCS#7/CMS SignedData structure</returns>
        public byte[] SignByKey(byte[] seSealData, string pin, byte[] hash, string stampType)
        {
            try
            {
                byte[] signature = null;

                DateTime signTime = DateTime.Now;

                // Timestamping is switched on in preferences but no client exists, so signing
                // stops with a coded error before any token call.
                if (AppPreferences.Instance.IsTsa && tsaClient == null)
                {
                    throw new LocalException(ErrorCode.TSA_FAIL, "时间戳请求失败");
                }

                //获取证书链
                List<Org.BouncyCastle.X509.X509Certificate> certChain = CertificateUtil.GetCertChainList(x509Cert);

                string digestAlgorithm = "SHA1";

                // SHA1 by default, SHA-256 only when the certificate's signature method is
                // reported as SDG_SHA256_RSA; the name is passed to PdfPKCS7 as its digest
                // algorithm.
                if (AlgorithmID.GetSginMethod(x509Cert).Equals(AlgorithmID.SDG_SHA256_RSA))
                {
                    digestAlgorithm = "SHA-256";
                }

                // Creating the signature
                PdfPKCS7 sgn = new PdfPKCS7(null, certChain, digestAlgorithm, false);
                // Stays null unless CRL mode is 2, so revocation data is embedded only in that
                // mode.
                List<byte[]> ocsps = null;
                // pades模式不添加CRL信息
                if (PDFSigner.GetCrlMode() == 2)
                {
                    ocsps = CertCrlUtil.GetCrlByChain(certChain.ToArray());
                }

                // PdfPKCS7 was built with a null private key, so these attribute bytes are what
                // the token signs. GetEncodedPKCS7 below gets the same hash, signTime and ocsps
                // because it rebuilds the attributes from them; any difference would leave the
                // external signature covering bytes other than those embedded.
                byte[] sh = sgn.getAuthenticatedAttributeBytes(hash, signTime, null, ocsps, CryptoStandard.CMS);
                //SES签名
                string extSignature = SESSignData(pin, sh);

                // Token failures are logged and become a null result, not an exception.
                if (string.IsNullOrEmpty(extSignature))
                {
                    SystemLogger.Log("服务器签名失败");
                    return null;
                }
                byte[] pss = Convert.FromBase64String(extSignature);

                // A raw RSA signature is as long as the modulus, so 128 and 256 bytes match 1024-
                // and 2048-bit keys; any other length is rejected as malformed seal data.
                if (pss.Length != 128 && pss.Length != 256)
                {
                    throw new LocalException(ErrorCode.INVALID_SE_DATA, "电子印章数据格式不正确");
                }

                // Installs the token's signature value; "RSA" names the encryption algorithm
                // paired with the digest chosen above.
                sgn.SetExternalDigest(pss, null, "RSA");


                // When tsaClient is set, the timestamp is requested here over the signature value,
                // so SetExternalDigest has to run first.
                byte[] encodedSig = sgn.GetEncodedPKCS7(hash, signTime, tsaClient, null, ocsps, CryptoStandard.CMS);

                signature = encodedSig;

                // The encoded signature is checked against the signed attribute bytes; a mismatch
                // is logged and yields null instead of the container.
                bool isVefify = sgn.VerifySign(sh);

                if (!isVefify)
                {
                    SystemLogger.Log("验证签名值失败");
                    return null;
                }

                return signature;
            }
            catch (LocalException ex)
            {
                // LocalException carries an error code, such as a missing TSA client or a bad seal
                // length, and reaches the caller; any other exception is logged and mapped to
                // null.
                throw ex;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("签名发生异常", ex);
                return null;
            }
        }


        string HashSignData(string pin, byte[] hash)
        {
            string extSignature = null;
            return extSignature;
        }

        /// <summary>
        /// Returns the Base64 signature text from TokenReader, or null when the token call throws;
        /// SignByKey treats null or empty as failure.
        /// </summary>
        string SESSignData(string pin, byte[] hash)
        {
            try
            {
                string extSignature = null;
                extSignature = TokenReader.SESSignData(pin, hash);
                return extSignature;
            }
            catch (Exception ex)
            {
                SystemLogger.Log("签名发生异常", ex);
                return null;
            }

        }


        /// <summary>
        /// HSM服务器签名
        /// </summary>
        /// <param name="pin"></param>
        /// <param name="hash"></param>
        /// <returns></returns>
        string HSMSignData(string pin, byte[] hash)
        {
            try
            {
                // Serializes a JSON request, encodes it as UTF-8 and then Base64, and posts it as
                // the form field "request". The reply is read into an anonymous type whose shape
                // lists the expected fields, and only SignValue is returned. Any exception,
                // including a malformed reply, yields null.
                string serverUrl = "http://hsm.example:8080";
                string apiUrl = "/v1/hsm/SESSignData";
                string strHashText = Convert.ToBase64String(hash);
                var jsonPost = new
                {
                    reqType = "HSM",
                    hash = strHashText,
                    pin = "NoPassword",
                    src = 1.234
                };
                string strJson = JsonHelper.SerializeObject(jsonPost);
                byte[] bs = Encoding.UTF8.GetBytes(strJson);//参数加密
                strJson = Convert.ToBase64String(bs);
                string requestMsg = "request=" + strJson;
                string result = HttpClient.PostHttp(serverUrl, requestMsg, apiUrl);
                var jsonResult = new
                {
                    Status = 0,
                    SignValue = "",
                    Description = "",
                };
                var rsp = JsonHelper.DeserializeAnonymousType(result, jsonResult);
                return rsp.SignValue;
            }
            catch (Exception ex)
            {
                string error = ex.Message;
                return null;
            }

        }

        /// <summary>
        /// 临时私钥签名
        /// </summary>
        /// <param name="hash"></param>
        /// <returns></returns>
        public byte[] SignByPrivateKey(byte[] hash)
        {
            byte[] signature = null;

            DateTime signTime;
            signTime = DateTime.Now;
            //构建证书链
            X509CertificateParser xp = new X509CertificateParser();
            Org.BouncyCastle.X509.X509Certificate[] chains = new Org.BouncyCastle.X509.X509Certificate[1];
            // The chain holds only the signer certificate, parsed from its DER bytes into a
            // BouncyCastle certificate.
            chains[0] = xp.ReadCertificate(this.x509Cert.RawData);

            String digestAlgorithm = "SHA1";

            // Relative path, so the file is resolved against the process's current directory.
            String privateKeyFile = @"SignCertificate.pfx";
            char[] privateKeyPassword = "NoPassword".ToCharArray();
            Org.BouncyCastle.Pkcs.Pkcs12Store p12;
            using (FileStream keyStream = new FileStream(privateKeyFile, FileMode.Open))
            {
                p12 = new Pkcs12StoreBuilder().Build();
                p12.Load(keyStream, privateKeyPassword);
            }

            //获取私钥
            string alias = "";
            // Takes the first alias whose entry holds a private key.
            foreach (string entryAlias in p12.Aliases)
            {
                if (p12.IsKeyEntry(entryAlias) )
                {
                    if (p12.GetKey(entryAlias).Key.IsPrivate)
                    {
                        alias = entryAlias;
                        break;
                    }
                }
            }

            Org.BouncyCastle.Pkcs.AsymmetricKeyEntry pk = p12.GetKey(alias);
            // The as-cast gives null when the key is not an RSA CRT key.
            Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters rsa = pk.Key as Org.BouncyCastle.Crypto.Parameters.RsaPrivateCrtKeyParameters;

            //pdf签名对象
            PdfPKCS7 sgn = new PdfPKCS7(rsa, chains, digestAlgorithm, false);

            Org.BouncyCastle.Crypto.IDigest digest = Org.BouncyCastle.Security.DigestUtilities.GetDigest("SHA1");
            
            // No CRL or OCSP data is passed, and GetEncodedPKCS7 below gets no TSA client, so this
            // container has neither timestamp nor revocation data.
            byte[] shs = sgn.getAuthenticatedAttributeBytes(hash, signTime, null, null, CryptoStandard.CMS);

            // Feeds the attribute bytes into the in-memory signer so that GetEncodedPKCS7 signs
            // them with rsa; hash and signTime must be the same values used to build shs.
            sgn.Update(shs, 0, shs.Length);

            byte[] encodedSig = sgn.GetEncodedPKCS7(hash, signTime, null, null, null, CryptoStandard.CMS);

            signature = encodedSig;

            return signature;
        }
    }
}
