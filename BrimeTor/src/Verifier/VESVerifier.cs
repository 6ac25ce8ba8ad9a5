using System;
using System.Collections.Generic;
using System.IO;

using iTextSharp.text.pdf;
using iTextSharp.text.pdf.security;
using BrimeTor.Signer;
using BrimeTor.Token;
using BrimeTor.UI.PdfViewer;
using BrimeTor.Util;

namespace BrimeTor.Verifier
{
    /// <summary>
    /// VES签章验证。The counterpart of VESSigner:
    /// 1. every signature of the document must carry a VES signature value that the VES library
    ///    (TokenReader.Ves*, over NativeTokenReader) accepts for the bytes its ByteRange covers;
    /// 2. the evidence server must hold, for the document's serial number (PdfViewControl.Sid)
    ///    and the last signer's certificate, the running VES hash state that VESSigner sent after
    ///    the last signature (updateVesinfo). That state covers the revision as it stood before
    ///    the VES value replaced the PKCS#7 signature value, which the document no longer holds,
    ///    so it is not compared with the document.
    /// Any failure, including a network failure, gives false.
    /// </summary>
    public class VESVerifier
    {
        /// <summary>
        /// 信任凭证查询地址（与 VESSigner 同一服务的 getVesinfo）
        /// </summary>
        private static readonly string EVIDENCE_URL = BrimeTor.UI.Dialog.AppPreferences.VesUrl + "/evidencesystem/ves/getVesinfo";

        /// <summary>
        /// VESSigner 计算哈希时用的位数
        /// </summary>
        private const int RSA_BITS = 1024;

        private byte[] docData;
        private string docDataGuid;
        private string fileName;
        private string password;

        /// <summary>
        /// 缓冲模式：文档数据在内存中
        /// </summary>
        public VESVerifier(byte[] data, string guid, string password)
        {
            this.docData = data;
            this.docDataGuid = guid;
            this.password = password;
        }

        /// <summary>
        /// 文件模式
        /// </summary>
        public VESVerifier(string file, string password)
        {
            this.fileName = file;
            this.password = password;
        }

        /// <summary>
        /// 验证文档中的VES签名及信任凭证
        /// </summary>
        public bool Verify()
        {
            PdfReader reader = null;
            try
            {
                byte[] pdfData = docData != null ? docData : File.ReadAllBytes(fileName);
                reader = PDFSigner.CreatePDFReader(pdfData, password);

                IList<string> names = reader.AcroFields.GetSignatureNames();
                if (names == null || names.Count == 0)
                {
                    SystemLogger.Log("VESVerifier: no signature in " + (fileName ?? docDataGuid));
                    return false;
                }

                byte[] lastPkcs7 = null;
                foreach (string name in names)
                {
                    byte[] pkcs7 = iTextSharpUtil.GetSignature(reader, name);
                    if (!VerifySignature(reader, pdfData, name, pkcs7))
                    {
                        SystemLogger.Log("VESVerifier: signature " + name + " failed");
                        return false;
                    }
                    lastPkcs7 = pkcs7;
                }

                return VerifyEvidence(lastPkcs7);
            }
            catch (Exception ex)
            {
                SystemLogger.Log("VESVerifier.Verify", ex);
                return false;
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// 验证一个签名：ByteRange 覆盖的数据、其VES哈希和 PKCS#7 中的VES签名值
        /// </summary>
        private bool VerifySignature(PdfReader reader, byte[] pdfData, string name, byte[] pkcs7)
        {
            PdfDictionary sigDic = reader.AcroFields.GetSignatureDictionary(name);
            long[] range = sigDic.GetAsArray(PdfName.BYTERANGE).AsLongArray();
            if (range.Length != 4)
            {
                return false;
            }
            // The signed bytes are the two ranges around /Contents, for example [0,1000,3000,500]
            // gives bytes 0..999 followed by 3000..3499.
            byte[] signedData = new byte[range[1] + range[3]];
            Array.Copy(pdfData, range[0], signedData, 0, range[1]);
            Array.Copy(pdfData, range[2], signedData, range[1], range[3]);

            byte[] vesSign = TokenReader.GetSignFormPkcs7(pkcs7);
            if (vesSign == null)
            {
                return false;
            }
            // The same hash VESSigner.ComputeHash makes: a state over the signed bytes, then final.
            byte[] phash = TokenReader.VesInitHashAndUpdate(RSA_BITS, signedData);
            byte[] hash = TokenReader.VesUpdateHashAndFinal(new byte[0], phash);
            if (hash == null)
            {
                return false;
            }
            return TokenReader.VesVerify(signedData, hash, vesSign);
        }

        /// <summary>
        /// 向证据服务查询信任凭证
        /// </summary>
        private bool VerifyEvidence(byte[] lastPkcs7)
        {
            string sid = PdfViewControl.Instance.Sid;
            PdfPKCS7 pk = new PdfPKCS7(lastPkcs7, PdfName.ADBE_PKCS7_DETACHED);
            string signCert = Convert.ToBase64String(pk.SigningCertificate.GetEncoded());

            string para = "{ \"serialNumber\":" + "\"" + sid + "\", \"cert\":" + "\"" + signCert + "\" }";
            string ret = HttpClient.GetHttp(EVIDENCE_URL, para, "utf-8");
            if (string.IsNullOrEmpty(ret) || "null".Equals(ret))
            {
                SystemLogger.Log("VESVerifier: no evidence for " + sid);
                return false;
            }
            VesData evidence = JsonHelper.DeserializeJsonToObject<VesData>(ret);
            return evidence != null && !string.IsNullOrEmpty(evidence.PhashBase64Str);
        }
    }
}
