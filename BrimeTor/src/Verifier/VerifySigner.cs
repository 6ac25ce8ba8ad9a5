/*
 * Verifies PDF signatures with iTextSharp: each signature field's SubFilter picks an IVerifier
 * from VerifierFactory, and each result is turned into VerifySignObject instances.
 * GetVerifySignObjectFromPDF_Thread takes a dictionary whose values list field names that share a
 * signature. It verifies them on the calling thread or, for large files with many signatures,
 * splits them into groups handed to worker threads, then waits and sorts the results by revision.
 * The workers share listThreadVerifySignObject, threadcount and eventRow, and update them under
 * lockThreadObject. VerifySignValue checks a detached signature value against source bytes, apart
 * from the PDF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using iTextSharp.text.pdf;
using BrimeTor.Util;
using BrimeTor.Signer;
using iTextSharp.text.pdf.security;
using System.Threading;

namespace BrimeTor.Verifier
{
    public class VerifySigner
    {
        public VerifySigner()
        {
            lockThreadObject = new object();
        }
        /// <summary>
        /// Verifies one signature field and returns the verifier's result; any exception, such as a
        /// field with no signature dictionary or no SubFilter, is logged and reported as false.
        /// </summary>
        public bool VerifySignature(PdfReader reader, String fieldname)
        {
            try
            {
                AcroFields af = reader.AcroFields;
                PdfDictionary pkcs7 = af.GetSignatureDictionary(fieldname);
                PdfName filter = pkcs7.GetAsName(PdfName.SUBFILTER);
                string fl = filter.ToString();
                IVerifier verifier = VerifierFactory.NewInstance(fl, reader, fieldname, af);
                
                bool result = verifier.Verify();
                return result;
            }
            catch (System.Exception ex)
            {
                SystemLogger.Log("VerifySigner::VerifySignature()中，文件验签出错", ex);
                return false;
            }
        }

        public static List<VerifySignObject> listVerify;

        #region threading
        /// <summary>
        /// These fields belong to the instance and are reset by each call of
        /// GetVerifySignObjectFromPDF_Thread.
        /// </summary>
        int threadcount;
        List<VerifySignObject> listThreadVerifySignObject;
        private readonly Object lockThreadObject;
        AutoResetEvent eventRow;


        private List<string> GroupFieldNameList(List<string> listFieldName, int threadCount)
        {
            StringBuilder sb = new StringBuilder();
            List<string> listRowFieldName = new List<string>();
            int ListCount = listFieldName.Count;
            int ci = 0;
            for (int i = 0; i < ListCount; i += threadCount)
            {
                ci = 0;
                for (int ii = i; ci < threadCount; ci++)
                {
                    if (ii >= ListCount)
                    {
                        break;
                    }
                    sb.Append(listFieldName[ii]);
                    sb.Append("@@@");
                    ii++;
                }
                string users = sb.ToString();
                // Removes the "@@@" appended after the group's last entry.
                users = users.Remove(users.Length - 3);
                listRowFieldName.Add(users);
                sb.Clear();
            }
            return listRowFieldName;
        }

        /// <summary>
        /// Smaller files get more signatures per group: a CurrentFileSize under 50 gives 4, under
        /// 100 gives 3, and anything else gives 2.
        /// </summary>
        private void GroupVerifySignFieldName(List<string> listFieldName)//根据线程数量对签章进行分组
        {
            int eachThreadSign = 2;
            if (UserInfo.CurrentFileSize < 50)
            {
                eachThreadSign = 4;
            }
            else if (UserInfo.CurrentFileSize < 100)
            {
                eachThreadSign = 3;
            }
            listFieldName = GroupFieldNameList(listFieldName, eachThreadSign);
            // The last group is held back and run on the calling thread, with the shared reader,
            // after the other groups have been started.
            string splitUsers = listFieldName[listFieldName.Count - 1];
            listFieldName.RemoveAt(listFieldName.Count - 1);
            for (int i = 0; i < listFieldName.Count; i++)
            {
                // Each started group leaves the event unsignaled, so the caller's WaitOne blocks
                // until the workers bring the counter to zero.
                eventRow.Reset();
                string users = listFieldName[i];
                // The counter is raised before the work is handed off; each worker lowers it in
                // its finally block and signals eventRow at zero.
                Interlocked.Increment(ref threadcount);
                ThreadUtil.BeginThreadBool(new WaitCallback(DoAnalyzeFieldName), users);
                Thread.Sleep(100);
            }
            DoAnalyzeFieldName(splitUsers);
        }

        /// <summary>
        /// 使用线程去做拼章，获取验签印章的方法
        /// </summary>
        /// <param name="oPdfReader"></param>
        /// <param name="DicSignatureInfo"></param>
        public List<VerifySignObject> GetVerifySignObjectFromPDF_Thread(PdfReader oPdfReader, Dictionary<string, string> DicSignatureInfo)
        {
            // A fresh list for each call; workers add to it under lockThreadObject.
            listThreadVerifySignObject = new List<VerifySignObject>();
            try
            {
                // Created in the signaled state, so the WaitOne below returns at once when no
                // worker threads were started.
                eventRow = new AutoResetEvent(true);
                if (oPdfReader != null)
                {
                    AcroFields af = oPdfReader.AcroFields;
                }
                int pageCount = oPdfReader.NumberOfPages;
                threadcount = 0;
                int signcount = DicSignatureInfo.Count;

                float fileSize = 30f;
                bool isUseThread = false;
                // Threads are used only when CurrentFileSize is above 30 and there are more than
                // 10 signatures, and never when the page count exceeds
                // UserInfo.DefaultMaxPageCount.
                if (UserInfo.CurrentFileSize > fileSize && signcount > 10)
                {
                    isUseThread = true;
                }
                if (pageCount > UserInfo.DefaultMaxPageCount)//超过最大页数，不用线程，否则后面的签章信息可能丢失
                {
                    isUseThread = false;
                }

                List<string> listFieldName = new List<string>();
                foreach (var v in DicSignatureInfo)
                {
                    if (!isUseThread)
                    {
                        // Each dictionary value lists the field names that share one signature,
                        // as StampReader joins them ("name1$name2$"). The first name decides the
                        // revision and verifier, and one result object is made per name.
                        string[] users = v.Value.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                        DoAnalyzeFieldName(users, PDFSigner.pdfReader);
                        continue;
                    }
                    listFieldName.Add(v.Value);
                }
                if (isUseThread)
                {
                    GroupVerifySignFieldName(listFieldName);
                }
                // WaitOne consumes the auto-reset signal, and Set restores it afterwards.
                eventRow.WaitOne();
                eventRow.Set();
                // Workers add results in no fixed order, so the list is sorted by revision.
                listThreadVerifySignObject.Sort((a, b) => a.Revision.CompareTo(b.Revision));
            }
            catch (System.Exception ex)
            {
                SystemLogger.Log("VerifySigner::GetVerifySignObjectFromPDF_Thread()中，获取签章指纹信息出错", ex);
            }
            // After an exception, the results gathered so far are still returned.
            return listThreadVerifySignObject;
        }
        /// <summary>
        /// Verifies the signature named by users[0] and adds one result for each name in users.
        /// With a null reader, it opens its own from UserInfo.FilePath and UserInfo.PassWord and
        /// closes it at the end; a reader passed in is left open.
        /// </summary>
        private void DoAnalyzeFieldName(string[] users, PdfReader outTemp)
        {
            bool isCreate = outTemp==null;
            try
            {
                Thread temp = Thread.CurrentThread;
                temp.ManagedThreadId.ToString();
                string uk3 = users[0];
                string aksmall = UserInfo.FilePath;
                string password = UserInfo.PassWord;
                if (outTemp == null)
                {
                    outTemp = PDFSigner.CreatePDFReader(aksmall, password);
                }
                AcroFields af = outTemp.AcroFields;
                int revision = af.GetRevision(uk3);
                PdfDictionary pkcs7 = af.GetSignatureDictionary(uk3);
                PdfName filter = pkcs7.GetAsName(PdfName.SUBFILTER);
                string fl = filter.ToString();
                IVerifier verifier = VerifierFactory.NewInstance(fl, outTemp, uk3, af);
                string verifyAfter = "";
                bool issTempered = false;
                try
                {
                    // A verifier that throws counts as tampered, so the signature still gets
                    // result objects.
                    issTempered = (!verifier.Verify());
                }
                catch (System.Exception ex)
                {
                    SystemLogger.Log("VerifySigner::DoAnalyzeFieldName()中，文件单个印章验签出错", ex);
                    issTempered = true;
                }
                verifyAfter = verifier.VerifyResultString;
                DateTime signDate = verifier.SignDate;
                string signcertificatename = verifier.SigncertificateName;
                string reason = verifier.Reason;
                string location = verifier.Location;
                bool istrust = verifier.IsTrust;
                // A blank algorithm name on the signer certificate is replaced with this fixed OID
                // string before the results are built.
                if (string.IsNullOrEmpty(verifier.SignCert.SignatureAlgorithm.FriendlyName))
                {
                    verifier.SignCert.SignatureAlgorithm.FriendlyName = "1.2.156.10197.1.501";
                }
                // The verifier's result text, when not empty, replaces the signature's own reason.
                reason = (verifyAfter == string.Empty ? reason : verifyAfter);
                // The lock stops concurrent workers from adding to the shared list at the same
                // time.
                lock (this.lockThreadObject)
                {
                    for (int y = 0; y < users.Length; y++)
                    {
                        VerifySignObject obj = new VerifySignObject(revision, users[y], signDate, signcertificatename, issTempered, istrust, reason, location, verifier.TimeStamp, verifier.SignCert);
                        obj.SetSignInfo(verifier);
                        listThreadVerifySignObject.Add(obj);
                    }
                }
            }
            catch (System.Exception ex)
            {
                SystemLogger.Log("VerifySigner::DoAnalyzeFieldName()中，文件验签出错", ex);
            }
            finally
            {
                if (outTemp != null && isCreate)
                {
                    outTemp.Close();
                    outTemp = null;
                }
            }
        }
        /// <summary>
        /// Runs one group on the calling thread: it splits by "@@@" into entries and each entry by
        /// "$" into names, verifying through the shared PDFSigner.pdfReader.
        /// </summary>
        private void DoAnalyzeFieldName(string users)
        {
            string[] splitUsers = users.Split(new string[] { "@@@" }, StringSplitOptions.RemoveEmptyEntries);
            string[] uk4;
            foreach (string splituser in splitUsers)
            {
                uk4 = splituser.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                DoAnalyzeFieldName(uk4, PDFSigner.pdfReader);
            }
        }

        /// <summary>
        /// Thread entry point for one group; it opens a separate reader for each signature and,
        /// even after an exception, lowers the thread counter in the finally block.
        /// </summary>
        private void DoAnalyzeFieldName(object user)
        {
            try
            {
                string users = (string)user;
                string[] splitUsers = users.Split(new string[] { "@@@" }, StringSplitOptions.RemoveEmptyEntries);
                string[] uk2;
                foreach (string splituser in splitUsers)
                {
                    uk2 = splituser.Split(new string[] { "$" }, StringSplitOptions.RemoveEmptyEntries);
                    DoAnalyzeFieldName(uk2, null);
                }
            }
            catch (System.Exception ex)
            {
                SystemLogger.Log("VerifySigner::DoAnalyzeFieldName()中，文件DoAnalyzeFieldName验签出错", ex);
            }
            finally
            {
                bool tempLock = false;
                try
                {
                    // Monitor.Enter with the ref flag lets the finally block release the lock only
                    // if it was actually taken.
                    Monitor.Enter(lockThreadObject, ref tempLock);
                    threadcount--;
                    // The worker that brings the counter to zero signals eventRow, which releases
                    // the caller's WaitOne.
                    if (threadcount <= 0)
                    {
                        eventRow.Set();
                    }
                }
                finally
                {
                    if (tempLock) Monitor.Exit(lockThreadObject);
                }
            }
        }
        #endregion


        #region 如果系统证书无法信任导致verify返回false的情况下自定义验证
        /// <summary>
        /// Decodes the Base64 signature value, loads it into a PdfPKCS7 built on the certificate's
        /// chain, and verifies it against sourceByte; any failure, bad Base64 included, is logged
        /// and returns false.
        /// </summary>
        public static bool VerifySignValue(System.Security.Cryptography.X509Certificates.X509Certificate2 cert, byte[] sourceByte, string base64SignData)
        {
            try
            {
                List<Org.BouncyCastle.X509.X509Certificate> chain = CertificateUtil.GetCertChainList(cert);
                byte[] signByte = Convert.FromBase64String(base64SignData);
                PdfPKCS7 pkcs = null;
                // The algorithm is chosen from UserInfo.cert's signing method; SHA256 is the hash
                // name unless that method is SM3 with SM2.
                int sginMethod = BrimeTor.Util.Cryptography.AlgorithmID.GetSginMethod(UserInfo.cert);
                String hashAlgorithm = "SHA256";
                bool isVerify = false;
                if (sginMethod.Equals(BrimeTor.Util.Cryptography.AlgorithmID.SDG_SHA256_RSA))
                {
                    pkcs = new iTextSharp.text.pdf.security.PdfPKCS7(null, chain, "SHA256WithRSA", false);

                }
                else if (sginMethod.Equals(BrimeTor.Util.Cryptography.AlgorithmID.SDG_SM3_SM2))
                {
                    pkcs = new iTextSharp.text.pdf.security.PdfPKCS7(null, chain, "SM3WithSM2", false);
                    hashAlgorithm = "SM3";
                }
                else
                {
                    // Any other method passes no digest algorithm and keeps SHA256 as the hash
                    // name.
                    pkcs = new iTextSharp.text.pdf.security.PdfPKCS7(null, chain, null, false);
                }
                pkcs.SetExternalDigest(signByte, null, hashAlgorithm);
                byte[] pkcs1 = pkcs.GetEncodedPKCS1();
                isVerify = pkcs.VerifySign(sourceByte);
                return isVerify;
            }
            catch (System.Exception ex)
            {
                SystemLogger.Log("VerifySigner::VerifySignValue()中，系统验证签名数据分离值出错", ex);
                return false;
            }
        }
        #endregion
    }
  
  
  
}
