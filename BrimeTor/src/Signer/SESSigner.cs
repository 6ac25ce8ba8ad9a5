/*
 * Produces signature bytes for a PDF hash using the token in TokenReader under a PIN, with the
 * route chosen by stamp type. "Vsign" builds a CMS container through iTextSharp's PdfPKCS7 with
 * SM3/SM2: the token signs the authenticated attributes. "GMSign" and "GBSign" build to-be-signed
 * data from the seal, have the token sign it, wrap the result and check it with VerifySigner.
 * SignerFactory returns a SESSigner for certificates whose sign method is SDG_SM3_SM2 and a
 * Pkcs7Signer otherwise. A LocalException passes up to the caller, while any other failure is
 * logged and turned into a null result.
 */
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Token = BrimeTor.Token;
using BrimeTor.Util;
using iTextSharp.text.pdf.security;
using iTextSharp.text;
using Org.BouncyCastle.Crypto;
using BrimeTor.Token;
using BrimeTor.Verifier;
using System.Security.Cryptography.Pkcs;
using Org.BouncyCastle.Security;
using BrimeTor.Util.Cryptography;
using BrimeTor.UI.Dialog;


namespace BrimeTor.Signer
{
    public class SESSigner : ISigner
    {
        /// <summary>
        /// Signing certificate; for GM/GB stamps it must appear in the certificate list read from
        /// the seal data.
        /// </summary>
        private X509Certificate2 _cert;
        private ITSAClient _tsaClient;
        /// <summary>
        /// Sign method ID derived from the certificate at construction.
        /// </summary>
        private int signMethod;

        public SESSigner(X509Certificate2 cert, ITSAClient tsaClient)
        {
            _cert = cert;
            _tsaClient = tsaClient;
            signMethod= AlgorithmID.GetSginMethod(cert);
            // Any CertType preference other than "0" also pushes this certificate's sign method
            // into TokenReader, before any SignByKey call.
            if (AppPreferences.Instance.CertType != "0")
            { 
                BrimeTor.Token.TokenReader.SetSignMethod(cert);
            } 
        }

        /// <summary>
        /// Returns the encoded signature for hash, or null when signing or self-verification fails.
        /// seSealData may be null only on the "Vsign" route.
        /// </summary>
        public byte[] SignByKey(byte[] seSealData, string pin, byte[] hash, string stampType)
        {
            try
            {
                // With timestamping switched on but no TSA client from the factory, signing stops
                // with error 2007 rather than producing an untimestamped signature.
                if (AppPreferences.Instance.IsTsa)
                {
                    if (_tsaClient == null)
                    {
                        throw new LocalException(2007, "时间戳错误");
                    }
                }

                byte[] newSign = null;
                // Only seal-based stamps go through the seal checks; DoSignPdfVes passes null seal
                // data with this route in mind.
                if (stampType!="Vsign" )
                {
                    // The seal kind as TokenReader names it: "GMSign" -> "GM", "GBSign" -> "GB".
                    List<X509Certificate2> certList = BrimeTor.Token.TokenReader.GetCertListFromSealData(seSealData, stampType.Replace("Sign", ""));
                    // List.Contains uses X509Certificate equality, so the selected certificate
                    // must be one of those the seal lists.
                    if (!certList.Contains(_cert))
                    {
                        throw new LocalException(2008, "印章类型不对,请选择正确的印章类型");

                    }
                    // The current stamp is valid only while StartTime <= UtcNow <= EndTime;
                    // outside that window error 2009 is raised.
                    if (UserInfo.CurrentStamp.StartTime > DateTime.UtcNow || UserInfo.CurrentStamp.EndTime < DateTime.UtcNow)
                    {
                        throw new LocalException(2009, "签名的印章已经过期,请选择有效的印章");
                    }

                    if (seSealData == null)
                    {
                        SystemLogger.Log("印章与证书不一致");
                        return null;
                    }
                }
                

                // Comparisons are exact and case-sensitive; a stamp type matching none of the
                // three strings leaves newSign null, which is logged and returned.
                if (stampType.Equals( "Vsign"))
                {
                    newSign = VESSigner(pin, hash);
                }
                else
                    if (stampType.Equals("GMSign"))
                    {
                        // The token returns a Base64 raw signature over toSign; CreateGMSignData
                        // then packages toSign together with those bytes.
                        byte[] toSign = Token.TokenReader.CreateToSignData_GM(seSealData, hash, _cert);
                        string signResult = Token.TokenReader.SESSignData(pin, toSign);
                        byte[] signedBytes = Convert.FromBase64String(signResult);

                        newSign = Token.TokenReader.CreateGMSignData(toSign, signedBytes);
                        //用CSP检验正确性
                        bool verityOk = VerifySigner.VerifySignValue(_cert, toSign, signResult);

                        // If the raw signature does not verify against the certificate, the
                        // packaged result is dropped so the caller sees null.
                        if (verityOk == false)
                        {
                            SystemLogger.Log("CSP验证签名：false");
                            newSign = null;
                        }
                    }
                    else if (stampType.Equals("GBSign"))
                    {
                        // Unlike GM, the certificate is not used to build toSign but is handed
                        // over when packaging the signature.
                        byte[] toSign = Token.TokenReader.CreateToSignData_GB(seSealData, hash);
                        string signResult = Token.TokenReader.SESSignData(pin, toSign);
                        byte[] signedBytes = Convert.FromBase64String(signResult);

                        newSign = Token.TokenReader.CreateGBSignData(toSign, signedBytes, _cert);
                        bool verityOk = VerifySigner.VerifySignValue(_cert, toSign, signResult);

                        if (verityOk == false)
                        {
                            SystemLogger.Log("CSP验证签名：false");
                            newSign = null;
                        }
                    }


                if (newSign == null)
                {
                    SystemLogger.Log("盖章失败！，无法解析签名或验证签名失败！newSign == null");
                }

                return newSign;
            }
            catch (LocalException le)
            {
                // LocalException keeps its code and dialog setting for DoSignPdf and DoSignPdfVes
                // to act on.
                throw le;
            }
            catch (Exception err)
            {
                SystemLogger.Log("盖章失败！，无法解析签名！", err);
                return null;
            }

        }


        /// <summary>
        /// Builds a detached CMS with no private key in PdfPKCS7, so the signature value comes from
        /// the token and is injected with SetExternalDigest.
        /// </summary>
        private byte[] VESSigner(string pin, byte[] hash)
        {

            List<Org.BouncyCastle.X509.X509Certificate> chain = CertificateUtil.GetCertChainList(_cert);
            PdfPKCS7 sap = new PdfPKCS7(null, chain, PdfPKCS7Extensions.SDG_SM3_SM2, false);
            // The same signingTime goes into the attribute bytes and into GetEncodedPKCS7, so the
            // encoded attributes match what the token signed.
            DateTime signingTime = DateTime.Now;

            List<byte[]> clrbytes = null;
            // CRLs for the chain are embedded only in CRL mode 2; otherwise clrbytes stays null.
            if (PDFSigner.GetCrlMode() == 2)
            {
                clrbytes = CertCrlUtil.GetCrlByChain(chain.ToArray());
            }


            //使用带验证的GetAuthenticatedAttributeBytes接口来签署的(SESSigner)
            byte[] sh = sap.getAuthenticatedAttributeBytes(hash, signingTime, null, clrbytes, CryptoStandard.CMS);

            byte[] sigbytes = null;

            // The token signs the authenticated attribute bytes sh, not the raw document hash.
            string result = SESSignData(pin, sh);
            if (String.IsNullOrEmpty(result))
            {
                return null;
            }

            sigbytes = Convert.FromBase64String(result);
            sap.SetExternalDigest(sigbytes, null, PdfPKCS7Extensions.SDG_SM3_SM2);
            // _tsaClient may be null when timestamping is off, in which case the container is
            // built without a timestamp.
            byte[] encodedPkcs7 = sap.GetEncodedPKCS7(hash,
               signingTime,
               _tsaClient,
               null,
               clrbytes,
               CryptoStandard.CMS);

            // The container is returned only if it verifies against sh; otherwise null.
            bool ok = sap.VerifySign(sh);
            if (!ok)
            {
                SystemLogger.Log("VerilySign error");
                return null;
            }
            return encodedPkcs7;

        }

        /// <summary>
        /// Wraps the token call so any exception becomes a log entry and null, which VESSigner
        /// treats as failure.
        /// </summary>
        private string SESSignData(string passwd, byte[] data)
        {
            try
            {
                string result = Token.TokenReader.SESSignData(passwd, data);
                return result;
            }
            catch (Exception err)
            {
                SystemLogger.Log("SES失败", err);
                return null;
            }
        }

        /// <summary>
        /// Returns null for every input; this signer works only through SignByKey.
        /// </summary>
        public byte[] SignByPrivateKey(byte[] hash)
        {
            return null;
        }
    
    }

    public class SignerFactory
    {
        /// <summary>
        /// Only isTsa and cert are read here; the TSA client comes from TimeUtil, and cal is used
        /// only by Pkcs7Signer.
        /// </summary>
        public static ISigner NewInstance(DateTime cal, X509Certificate2 cert, bool isTsa, String tsaUrl, String tsaUser, String tsaPasswd)
        {

            ITSAClient tsaClient = null;
            if (isTsa)
            {
                tsaClient = TimeUtil.GetTsaClient();
            }

            if (AlgorithmID.GetSginMethod(cert).Equals(AlgorithmID.SDG_SM3_SM2))
                return new SESSigner(cert, tsaClient);
            else
                return new Pkcs7Signer(cal, cert, tsaClient);



        }


    }
}
