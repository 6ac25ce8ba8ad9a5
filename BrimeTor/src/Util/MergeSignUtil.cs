using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;
using iTextSharp.text.pdf;
using Newtonsoft.Json.Linq;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Cms;
using BrimeTor.Signer;
using BrimeTor.EventAssist.LinkNode;

namespace BrimeTor.Util
{
    /// <summary>
    /// 签名数据的提取与合并（易签保）
    /// A signed PDF is its unsigned document plus the revisions that carry the signatures. The
    /// signature data taken out of a signed PDF is the JSON of those signed bytes measured against
    /// the unsigned document, so that merging it into the same unsigned document (or into an
    /// earlier revision of the same signed chain) gives back exactly the bytes that were signed,
    /// and every signature in it verifies.
    /// - Signed by incremental update: the unsigned document is the file up to the %%EOF that ends
    ///   the revision before the first signature. BaseLength and BaseHash name it, Data holds the
    ///   bytes after it.
    /// - Signed by rewriting the whole file: there is no unsigned revision inside the file.
    ///   BaseLength is 0, Data holds the whole signed file, and PageHash holds the hash of every
    ///   page's content in the first signed revision; a document merged with it must have the same
    ///   pages.
    /// </summary>
    public class MergeSignUtil
    {
        private static readonly byte[] EOF_MARK = Encoding.ASCII.GetBytes("%%EOF");

        /// <summary>URLs of the links that stand for a signature made over http.</summary>
        private static readonly string[] SIGN_HTTP_URLS = { "EP", "http://signatures.example/stamp.html" };

        /// <summary>
        /// 从已签名的PDF中获取签名数据
        /// Returns the signature data (JSON) of a signed PDF, or "" when the PDF holds no signature.
        /// </summary>
        public string GetSignDataFromPdf(byte[] pdfData)
        {
            PdfReader reader = new PdfReader(pdfData);
            try
            {
                AcroFields af = reader.AcroFields;
                IList<string> names = af.GetSignatureNames();
                if (names == null || names.Count == 0)
                {
                    SystemLogger.Log("GetSignDataFromPdf: 文件中没有签名");
                    return "";
                }

                // The first signature is the one whose signed revision ends first.
                int firstContents = 0;
                int firstEnd = int.MaxValue;
                JArray signatures = new JArray();
                foreach (string name in names)
                {
                    PdfDictionary dic = af.GetSignatureDictionary(name);
                    PdfArray byteRange = dic.GetAsArray(PdfName.Byterange);
                    int contentsStart = byteRange.GetAsNumber(1).IntValue;
                    int end = byteRange.GetAsNumber(2).IntValue + byteRange.GetAsNumber(3).IntValue;
                    if (end < firstEnd)
                    {
                        firstEnd = end;
                        firstContents = contentsStart;
                    }
                    PdfName subFilter = dic.GetAsName(PdfName.Subfilter);
                    JObject sig = new JObject();
                    sig["Name"] = name;
                    sig["Revision"] = af.GetRevision(name);
                    sig["SubFilter"] = subFilter == null ? "" : subFilter.ToString();
                    signatures.Add(sig);
                }

                int baseLength = 0;
                int eof = LastIndexOf(pdfData, EOF_MARK, firstContents);
                if (eof >= 0)
                {
                    baseLength = eof + EOF_MARK.Length;
                }

                JObject result = new JObject();
                result["Version"] = 1;
                result["BaseLength"] = baseLength;
                result["BaseHash"] = HashOf(pdfData, 0, baseLength);
                if (baseLength == 0)
                {
                    byte[] firstRevision = new byte[firstEnd];
                    Array.Copy(pdfData, firstRevision, firstEnd);
                    result["PageHash"] = new JArray(GetPageHashes(new PdfReader(firstRevision)));
                }
                result["Signatures"] = signatures;
                byte[] tail = new byte[pdfData.Length - baseLength];
                Array.Copy(pdfData, baseLength, tail, 0, tail.Length);
                result["Data"] = Convert.ToBase64String(tail);
                return result.ToString(Newtonsoft.Json.Formatting.None);
            }
            finally
            {
                reader.Close();
            }
        }

        /// <summary>
        /// 将签名数据写入PDF
        /// Merges signature data taken by GetSignDataFromPdf into pdfData, the document it was
        /// signed from (password opens it when it is encrypted). On success signedData holds the
        /// signed PDF and true is returned; data that does not belong to this document gives false.
        /// </summary>
        public bool MergeSignatrue_Ep(string StampData, byte[] pdfData, string password, ref byte[] signedData)
        {
            if (string.IsNullOrEmpty(StampData) || pdfData == null)
            {
                SystemLogger.Log("MergeSignatrue_Ep: 签名数据或文件为空");
                return false;
            }
            JObject signData = JObject.Parse(StampData);
            int baseLength = (int)signData["BaseLength"];
            string baseHash = (string)signData["BaseHash"];
            byte[] tail = Convert.FromBase64String((string)signData["Data"]);

            byte[] result;
            if (baseLength > 0)
            {
                // The document must be the unsigned one, or an earlier revision of the signed file.
                if (pdfData.Length < baseLength || HashOf(pdfData, 0, baseLength) != baseHash)
                {
                    SystemLogger.Log("MergeSignatrue_Ep: 签名数据与文件不符");
                    return false;
                }
                int extra = pdfData.Length - baseLength;
                if (extra > tail.Length || !SameBytes(pdfData, baseLength, tail, 0, extra))
                {
                    SystemLogger.Log("MergeSignatrue_Ep: 文件中已有其它修订版本");
                    return false;
                }
                result = new byte[baseLength + tail.Length];
                Array.Copy(pdfData, result, baseLength);
                Array.Copy(tail, 0, result, baseLength, tail.Length);
            }
            else
            {
                JArray pageHash = (JArray)signData["PageHash"];
                PdfReader reader = PDFSigner.CreatePDFReader(pdfData, password);
                List<string> pages;
                try
                {
                    pages = GetPageHashes(reader);
                }
                finally
                {
                    reader.Close();
                }
                if (pageHash == null || pageHash.Count != pages.Count)
                {
                    SystemLogger.Log("MergeSignatrue_Ep: 签名数据与文件页数不符");
                    return false;
                }
                for (int i = 0; i < pages.Count; i++)
                {
                    if ((string)pageHash[i] != pages[i])
                    {
                        SystemLogger.Log("MergeSignatrue_Ep: 签名数据与文件第" + (i + 1) + "页内容不符");
                        return false;
                    }
                }
                result = tail;
            }

            // The merged file must open and hold every signature of the data.
            JArray signatures = (JArray)signData["Signatures"];
            PdfReader merged = PDFSigner.CreatePDFReader(result, password);
            try
            {
                IList<string> names = merged.AcroFields.GetSignatureNames();
                if (signatures != null && names.Count < signatures.Count)
                {
                    SystemLogger.Log("MergeSignatrue_Ep: 合并后的文件缺少签名");
                    return false;
                }
            }
            finally
            {
                merged.Close();
            }
            signedData = result;
            return true;
        }

        /// <summary>
        /// 合并多个签名文件
        /// files are copies of one document; the first is taken as it is, and the signature data
        /// of each following file is merged into the result in the given order. The merged PDF is
        /// written to destFile. A file whose signatures cannot be merged stops the merge with a
        /// LocalException.
        /// </summary>
        public bool MergeSignature(List<string> files, string destFile)
        {
            if (files == null || files.Count == 0 || string.IsNullOrEmpty(destFile))
            {
                return false;
            }
            byte[] current = File.ReadAllBytes(files[0]);
            for (int i = 1; i < files.Count; i++)
            {
                string signData = GetSignDataFromPdf(File.ReadAllBytes(files[i]));
                if (signData == "")
                {
                    throw new LocalException(5001, "文件中没有签名：" + Path.GetFileName(files[i]));
                }
                byte[] merged = null;
                if (!MergeSignatrue_Ep(signData, current, "", ref merged))
                {
                    throw new LocalException(5002, "签名无法合并，文件内容不同：" + Path.GetFileName(files[i]));
                }
                current = merged;
            }
            File.WriteAllBytes(destFile, current);
            return true;
        }

        /// <summary>
        /// 获取PDF中的超链接
        /// Lists the URI links of every page, with their rectangles in view coordinates (as the
        /// signature boxes are). A link that carries data in its Contents, or whose URL is one of
        /// the http-signature URLs, stands for a signature made over http; those are listed only
        /// when isSignHttp is true, i.e. when the document has no signature fields.
        /// </summary>
        public static List<LinkNodeInfo> GetURLFromPDF(PdfReader reader, bool isSignHttp)
        {
            List<LinkNodeInfo> list = new List<LinkNodeInfo>();
            for (int page = 1; page <= reader.NumberOfPages; page++)
            {
                PdfArray annots = reader.GetPageN(page).GetAsArray(PdfName.Annots);
                if (annots == null)
                {
                    continue;
                }
                for (int i = 0; i < annots.Size; i++)
                {
                    PdfDictionary annot = annots.GetAsDict(i);
                    if (annot == null || !PdfName.Link.Equals(annot.GetAsName(PdfName.Subtype)))
                    {
                        continue;
                    }
                    PdfDictionary action = annot.GetAsDict(PdfName.A);
                    if (action == null || !PdfName.Uri.Equals(action.GetAsName(PdfName.S)))
                    {
                        continue;
                    }
                    PdfString uri = action.GetAsString(PdfName.Uri);
                    PdfArray rectArray = annot.GetAsArray(PdfName.Rect);
                    if (uri == null || rectArray == null || rectArray.Size < 4)
                    {
                        continue;
                    }
                    string url = uri.ToUnicodeString();
                    PdfString contents = annot.GetAsString(PdfName.Contents);
                    byte[] data = contents == null ? null : contents.GetOriginalBytes();
                    bool signHttp = data != null || Array.IndexOf(SIGN_HTTP_URLS, url) >= 0;
                    if (signHttp && !isSignHttp)
                    {
                        continue;
                    }

                    iTextSharp.text.Rectangle rect = new iTextSharp.text.Rectangle(
                        rectArray.GetAsNumber(0).FloatValue, rectArray.GetAsNumber(1).FloatValue,
                        rectArray.GetAsNumber(2).FloatValue, rectArray.GetAsNumber(3).FloatValue);
                    rect.Normalize();
                    rect = PDFSigner.ConvertCoordinate(reader, page, rect);

                    LinkNodeInfo node = new LinkNodeInfo();
                    node.page = page;
                    node.url = url;
                    node.data = data;
                    node.position.llx = rect.Left;
                    node.position.lly = rect.Bottom;
                    node.position.urx = rect.Right;
                    node.position.ury = rect.Top;
                    list.Add(node);
                }
            }
            return list;
        }

        /// <summary>
        /// 验证签名数据是否是当前盖章数据
        /// base64Data is a certificate, or signature data (the Data of GetSignDataFromPdf); true
        /// when that certificate, or a signer of that data, is the current stamping certificate.
        /// </summary>
        public static bool CheckMergeData(string base64Data)
        {
            X509Certificate2 current = UserInfo.cert;
            if (current == null || string.IsNullOrEmpty(base64Data))
            {
                return false;
            }
            byte[] raw;
            try
            {
                raw = Convert.FromBase64String(base64Data);
            }
            catch (FormatException)
            {
                return false;
            }

            List<byte[]> certs = new List<byte[]>();
            try
            {
                certs.Add(new X509Certificate2(raw).RawData);
            }
            catch (CryptographicException)
            {
                certs.AddRange(GetSignerCerts(raw));
            }
            foreach (byte[] cert in certs)
            {
                if (SameBytes(cert, 0, current.RawData, 0, current.RawData.Length) && cert.Length == current.RawData.Length)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Signer certificates of the PKCS#7 signatures found in the /Contents of the data.
        /// Contents that are not PKCS#7 (the GM/GB seal formats) are passed over.
        /// </summary>
        private static List<byte[]> GetSignerCerts(byte[] data)
        {
            List<byte[]> certs = new List<byte[]>();
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(data);
            foreach (Match m in Regex.Matches(text, @"/Contents\s*<([0-9A-Fa-f]+)>"))
            {
                try
                {
                    byte[] der = HexToBytes(m.Groups[1].Value);
                    Asn1Object obj = new Asn1InputStream(der).ReadObject();
                    CmsSignedData signedData = new CmsSignedData(ContentInfo.GetInstance(obj));
                    var store = signedData.GetCertificates();
                    foreach (SignerInformation signer in signedData.GetSignerInfos().GetSigners())
                    {
                        foreach (Org.BouncyCastle.X509.X509Certificate cert in store.EnumerateMatches(signer.SignerID))
                        {
                            certs.Add(cert.GetEncoded());
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return certs;
        }

        private static List<string> GetPageHashes(PdfReader reader)
        {
            List<string> hashes = new List<string>();
            for (int page = 1; page <= reader.NumberOfPages; page++)
            {
                byte[] content = reader.GetPageContent(page);
                hashes.Add(HashOf(content, 0, content.Length));
            }
            return hashes;
        }

        private static string HashOf(byte[] data, int offset, int count)
        {
            using (SHA256 sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(data, offset, count));
            }
        }

        private static bool SameBytes(byte[] a, int aOffset, byte[] b, int bOffset, int count)
        {
            if (a.Length - aOffset < count || b.Length - bOffset < count)
            {
                return false;
            }
            for (int i = 0; i < count; i++)
            {
                if (a[aOffset + i] != b[bOffset + i])
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Start of the last occurrence of mark that ends at or before limit, or -1.</summary>
        private static int LastIndexOf(byte[] data, byte[] mark, int limit)
        {
            for (int i = Math.Min(limit, data.Length) - mark.Length; i >= 0; i--)
            {
                if (SameBytes(data, i, mark, 0, mark.Length))
                {
                    return i;
                }
            }
            return -1;
        }

        private static byte[] HexToBytes(string hex)
        {
            byte[] bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return bytes;
        }
    }
}
