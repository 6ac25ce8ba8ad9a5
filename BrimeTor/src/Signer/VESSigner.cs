/*
 * Produces a PDF signature whose hash continues from a partial hash kept on a server, rather than
 * being computed afresh each time. The constructor copies the reader, stamper, field name, images
 * and temp-file path from the shared PDFSigner. InitSigner fetches credential data (VesData) for
 * the current sid. ComputeHash pre-closes the document with a reserved Contents slot, seeds or
 * restores the partial hash over the original bytes, and finishes it over the appended bytes.
 * SignByVes embeds the PKCS#7, re-signs it through TokenReader, patches the result into the file,
 * writes it out and uploads the partial hash extended over the new increment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BrimeTor.UI.Dialog;
using BrimeTor.UI.PdfViewer;
using iTextSharp.text.pdf;
using BrimeTor.Token;
using System.IO;
using BrimeTor.Util;
using System.Runtime.CompilerServices;
using System.Drawing;

namespace BrimeTor.Signer
{
    internal class VESSigner
    {
        /// <summary>
        /// Set by GetInstance before the constructor runs, because the constructor reads all of its
        /// starting state from it.
        /// </summary>
        private static PDFSigner pdfSigner;

        private static VESSigner instance;

        private PdfReader reader;
        private String password;
        private String fieldName;
        private iTextSharp.text.Image backgroud;
        private iTextSharp.text.Image customBackgroud;
        private PdfStamper stamper;
        private String tempFile;
        private string reason;
        private string location;
        private DateTime cal;
        private Stream os;

        private VesData vesData;
        private String sid;
        private Stream tempStream;

        //原始文件长度
        private readonly long size;

        /// <summary>
        /// The whole range stream captured by ComputeHash; SignByVes signs exactly these bytes, so
        /// ComputeHash must run before SignByVes.
        /// </summary>
        private byte[] toSignData;
        /// <summary>
        /// Partial hash state: ComputeHash sets it from the server value or from the original
        /// bytes, and updateHash later extends it over the newly appended increment.
        /// </summary>
        private byte[] phash;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static VESSigner GetInstance()
        {
            // Assigned before new VESSigner() so the private constructor finds the current
            // PDFSigner; each call builds a fresh instance and replaces the static one.
            pdfSigner = PDFSigner.getInstance();
            instance = new VESSigner();
            return instance;
        }

        /// <summary>
        /// Takes a snapshot of PDFSigner at construction, so reassigning PDFSigner's properties
        /// afterwards does not change these fields; size records the original file length, where
        /// the incremental update will begin.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private VESSigner()
        {
            sid = PdfViewControl.Instance.Sid;
            //将PdfSigner中的数据复制到VESSigner

            reader = pdfSigner.CurrentReader;
            // 读取密码
            password = pdfSigner.Passwd;
            fieldName = pdfSigner.SignatureName;
            backgroud = pdfSigner.SignBackground;
            customBackgroud = pdfSigner.SignGraphic;
            stamper = pdfSigner.Stamper;
            tempFile = pdfSigner.TmpFile;
            // 获得原始文件数据长度
            size = reader.FileLength;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitSigner(DateTime cal, string reason, string location, Stream outStream)
        {
            this.cal = cal;
            this.reason = reason;
            this.location = location;
            os = outStream;

            // Receives the signed PDF from the stamper created in preClosePdf; SignByVes casts it
            // back to MemoryStream, so it must stay one.
            tempStream = new MemoryStream();

            try
            {

                // Fills vesData, which ComputeHash and SignByVes both read; if the request fails,
                // the exception propagates out of InitSigner.
                getVesData();

            }
            catch (LocalException le)
            {
                throw le;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Returns the finished hash of the range stream. The first size bytes are the original
        /// file, because preClosePdf appends in incremental mode; the rest is the new revision
        /// without the Contents placeholder. Example: a 10,000-byte original and a 14,500-byte
        /// range stream leave a 4,500-byte tail, which VesUpdateHashAndFinal adds on top of phash.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public byte[] ComputeHash()
        {
            byte[] ret = null;

            // 获得原始文件数据长度
            long size = stamper.Reader.FileLength;

            // 计算hash
            PdfSignatureAppearance appearance = preClosePdf();
            using (Stream os = appearance.GetRangeStream())
            {
                // A range stream shorter than the original means the original bytes cannot be its
                // prefix, so the split below would be meaningless.
                if (os.Length < size)
                {
                    throw new LocalException(7000, "原始数据读取错误");
                }

                toSignData = new byte[os.Length];
                os.Seek(0, SeekOrigin.Begin);
                os.Read(toSignData, 0, toSignData.Length);

                byte[] data = new byte[os.Length - size];
                os.Seek(size, SeekOrigin.Begin);
                os.Read(data, 0, data.Length);

                // A partial hash stored on the server replaces hashing the original bytes, so
                // hashing continues from the state saved by an earlier signing.
                if (vesData.PhashBase64Str != null && vesData.PhashBase64Str != String.Empty)
                {
                    // 免加签导致重签
                    phash = Convert.FromBase64String(vesData.PhashBase64Str);
                }
                else
                {
                    // Starts a new partial hash over only the original bytes, so the same state
                    // can be extended without rereading them.
                    byte[] rawData = new byte[size];
                    os.Seek(0, SeekOrigin.Begin);
                    os.Read(rawData, 0, rawData.Length);
                    phash = TokenReader.VesInitHashAndUpdate(1024, rawData);
                }

                ret = TokenReader.VesUpdateHashAndFinal(data, phash);
            }

            return ret;
        }

        /// <summary>
        /// Needs ComputeHash to have run first, since it uses toSignData, phash and the pre-closed
        /// stamper. The closed PDF is reread from tempStream, and its new increment extends phash
        /// for the next signing. The PKCS#7 then gets its signature value replaced by one from
        /// VesSign over toSignData and is patched back into the file.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SignByVes(byte[] pkcs7Data)
        {
            // 将签名值 加入pdf页面的签名域中
            addPkcs7ToPdf(pkcs7Data);
            // Reread because addPkcs7ToPdf has now completed the file in tempStream; the later
            // steps need its full length and its signature dictionary.
            reader = new PdfReader(((MemoryStream)tempStream).ToArray());

            byte[] patch = getCurrentRaw();

            // The partial hash now covers the original plus the whole new revision; it is uploaded
            // at the end so the next signing can continue from this file.
            byte[] unsignPhash = updateHash(patch);


            byte[] data = toSignData;


            byte[] bCert = null;
            bCert = Convert.FromBase64String(vesData.CredCertBase64Str);

            byte[] signForm = TokenReader.GetSignFormPkcs7(pkcs7Data);


            byte[] bSign = TokenReader.VesSign(data, signForm, bCert);

            byte[] newPkcs7 = TokenReader.ReplaceSignFromPkcs7(pkcs7Data, bSign);

            // Padded to 4000 bytes so its hex form, 8000 digits plus two angle brackets, fills
            // exactly the 8002 bytes reserved in preClosePdf; a longer PKCS#7 makes Array.Copy
            // throw.
            byte[] outc = new byte[4000];
            PdfDictionary dic2 = new PdfDictionary();
            Array.Copy(newPkcs7, 0, outc, 0, newPkcs7.Length);
            dic2.Put(PdfName.CONTENTS, new PdfString(outc).SetHexWriting(true));
            ByteBuffer bb_ = new ByteBuffer();
            PdfObject obj_contents = dic2.Get(PdfName.CONTENTS);
            // Serializes the Contents string into bb_ exactly as it appears in the file, brackets
            // included.
            obj_contents.ToPdf(null, bb_);

            string sigFieldName_ = iTextSharpUtil.GetLastSignatureFieldName(reader);

            PdfArray arr_ = reader.AcroFields.GetSignatureDictionary(sigFieldName_).GetAsArray(PdfName.BYTERANGE);
            // ByteRange holds two offset/length pairs; element 1 is the length of the first range,
            // which is also the offset where the Contents string starts.
            if (4 != arr_.Size)
            {
                throw new LocalException(7001, "签名定位失败");
            }

            byte[] bts_ = iTextSharpUtil.GetBytesFromReaderByRange(reader, new long[] { 0, reader.FileLength });
            // Overwrites the placeholder in place; file length and ByteRange stay valid because
            // both spans are 8002 bytes.
            Array.Copy(bb_.Buffer, 0, bts_, arr_.AsLongArray()[1], bb_.Size);

            // Writing starts at position 0, so os must be seekable.
            os.Seek(0, SeekOrigin.Begin);
            os.Write(bts_, 0, bts_.Length);
            os.Close();
            reader.Close();

            // The upload carries only the extended partial hash and the sid; the certificate field
            // is sent empty.
            vesData = new VesData();
            vesData.CredCertBase64Str = "";
            vesData.PhashBase64Str = Convert.ToBase64String(unsignPhash);
            vesData.Sid = sid;
            sendVesData(vesData);
        }

        /// <summary>
        /// Closes the pending signature with the given PKCS#7 in the reserved Contents slot, which
        /// finishes writing the PDF into tempStream, and then releases the PDFSigner components.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void addPkcs7ToPdf(byte[] pkcs7Data)
        {

            if (stamper == null)
            {
                throw new LocalException(2000, "PDF签名对象未初始化");
            }
            if (fieldName == null)
            {
                throw new LocalException(2000, "签名字段未初始化");
            }

            byte[] outc = new byte[4000];
            PdfDictionary dic2 = new PdfDictionary();
            Array.Copy(pkcs7Data, 0, outc, 0, pkcs7Data.Length);
            dic2.Put(PdfName.CONTENTS, new PdfString(outc).SetHexWriting(true));

            stamper.SignatureAppearance.Close(dic2);
            pdfSigner.destroyComponent();

        }

        /// <summary>
        /// Returns the bytes appended after the original file, read from offset size for FileLength
        /// minus size bytes; any read failure becomes LocalException 7000.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] getCurrentRaw()
        {
            byte[] patch = null;
            long offset = size;
            long len = reader.FileLength - size;
            try
            {
                patch = iTextSharpUtil.GetBytesFromReaderByRange(reader, new long[] { offset, len });
            }
            catch (Exception)
            {
                throw new LocalException(7000, "PDF增量缺失");
            }
            return patch;
        }

        /// <summary>
        /// Closes the stamper copied from PDFSigner, reopens tempFile with the password and starts
        /// an append-mode signature whose output goes to tempStream. Append mode keeps the original
        /// bytes as an unchanged prefix, which ComputeHash and getCurrentRaw rely on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private PdfSignatureAppearance preClosePdf()
        {
            if (stamper == null)
            {
                throw new LocalException(2000, "PDF签名对象未初始化");
            }
            if (fieldName == null)
            {
                throw new LocalException(2000, "签名字段未初始化");
            }
            stamper.Close();

            // A null password is passed as an empty byte array.
            reader = new PdfReader(tempFile, System.Text.Encoding.Default.GetBytes(password == null ? "" : password));
            reader.RemoveUsageRights();
            // No temp file: the LGPL port's PreClose reopens it while its own stream to it is still open (sharing violation).
            stamper = PdfStamper.CreateSignature(reader, tempStream, '\0', null, true);

            //get the signature appearance  
            PdfSignatureAppearance appearance = stamper.SignatureAppearance;
            appearance.CertificationLevel = PdfSignatureAppearance.NOT_CERTIFIED;

            if (backgroud != null)
            {
                appearance.Image = backgroud;
            }
            if (customBackgroud != null)
            {
                appearance.SignatureGraphic = customBackgroud;
            }
            appearance.SetVisibleSignature(fieldName);

            appearance.Acro6Layers = true;
            // Empty layer texts keep generated description text out of the visible appearance,
            // leaving the images.
            appearance.Layer2Text = string.Empty;
            appearance.Layer4Text = string.Empty;
            
            PdfDictionary dic = new PdfDictionary();
            dic.Put(PdfName.FT, PdfName.SIG);
            dic.Put(PdfName.FILTER, PdfName.ADOBE_PPKLITE);
            dic.Put(PdfName.M, new PdfDate(cal));
            dic.Put(PdfName.REASON, new PdfString(reason, PdfObject.TEXT_UNICODE));
            dic.Put(PdfName.LOCATION, new PdfString(location, PdfObject.TEXT_UNICODE));
            appearance.CryptoDictionary = dic;

            // The 8002 bytes hold a 4000-byte value written as hex plus its two angle brackets,
            // which matches the buffers in addPkcs7ToPdf and SignByVes.
            Dictionary<PdfName, int> exc = new Dictionary<PdfName, int>();
            dic.Put(PdfName.SUBFILTER, PdfName.ADBE_PKCS7_DETACHED);
            exc[PdfName.CONTENTS] = 8002;// we save the space for the actual signature
            appearance.PreClose(exc); //为了获取文件长度、需要预先关闭，在获取完长度后重新指定文档的位置，并且把文档在Close之后，stream关闭之前讲数据拷贝到os（原始outstream）

            return appearance;
        }

        /// <summary>
        /// Extends the partial hash phash over patch and returns the resulting state, without
        /// finalizing it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private byte[] updateHash(byte[] patch)
        {
            byte[] phash1 = null;

            try
            {
                phash1 = TokenReader.VesUpdateHash(patch, phash);
            }
            catch (LocalException le)
            {
                throw le;
            }
            catch (Exception e)
            {
                throw e;
            }

            return phash1;
        }

        /// <summary>
        /// 向服务端请求信任凭证数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void getVesData()
        {
            // UserInfo.cert must be set; the request carries the sid and the base64 DER
            // certificate.
            System.Security.Cryptography.X509Certificates.X509Certificate2 cert = UserInfo.cert;
            byte[] rawCert = cert.RawData;
            string signCert = Convert.ToBase64String(rawCert);

            //get hashdata
            string stampip = AppPreferences.VesUrl + "/evidencesystem/ves/getVesinfo";

            if (stampip == null || String.Empty == stampip)
            {
                throw new LocalException(7000, "信任凭证获取失败");
            }

            string para = "{ \"serialNumber\":" + "\"" + sid + "\", \"cert\":" + "\"" + signCert;
            string charse = "utf-8";

            string ret = HttpClient.GetHttp(stampip, para, charse);

            // An empty body or the literal text null counts as no credential data.
            if (String.Empty.Equals(ret) || "null".Equals(ret))
            {
                throw new LocalException(7000, "信任凭证返回错误！");
            }

            try
            {
                VesData data = JsonHelper.DeserializeJsonToObject<VesData>(ret);
                this.vesData = data;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// 上传更新后的信任凭证数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool sendVesData(VesData data)
        {
            // Returns true only when the server answers exactly success; any other reply gives
            // false, and transport errors propagate.
            bool ret = false;

            string stampip = AppPreferences.VesUrl + "/evidencesystem/ves/updateVesinfo";

            if (stampip == null || String.Empty == stampip)
            {
                throw new LocalException(7000, "信任凭证获取失败");
            }

            string charse = "utf-8";

            try
            {
                string para = JsonHelper.SerializeObject(data);

                string get2 = HttpClient.PostHttp(stampip, para, charse);
                if ("success".Equals(get2))
                {
                    ret = true;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            return ret;
        }

        /// <summary>
        /// 释放组件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void DestroyComponent()
        {
            // stamper and reader are nulled, so a repeated call skips them; os is closed on every
            // call, so InitSigner must have run first.
            if (stamper != null)
            {
                stamper.Close();
                stamper = null;
            }
            if (reader != null)
            {
                reader.Close();
                reader = null;
            }

            backgroud = null;
            customBackgroud = null;

            fieldName = null;

            os.Close();

            pdfSigner.destroyComponent();
            GC.Collect();
        }
    }
}
