/*
 * Drives signing of the loaded PDF through the shared PDFSigner. openForSigning clears earlier
 * state, opens PDFSigner's static reader and records the password. performSigning adds the
 * signature field, then branches on the viewer mode. Ves mode goes to DoSignPdfVes, which uses the
 * VESSigner singleton. Every other mode goes to DoSignPdf: PDFSigner hashes the document,
 * SignerFactory supplies an ISigner, and the returned signature is written into the document.
 * Success ends in WriteBack, which keeps the bytes in buffer mode and sets
 * SignerParamWindow.SignSuccess; failure ends in DoSignPdfFail. DoSignPdf rethrows errors as
 * LocalException after cleanup, while DoSignPdfVes shows them in a dialog and returns.
 */
using System;
using BrimeTor.UI.PdfViewer;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using BrimeTor.Util;
using iTextSharp.text.pdf;
using Org.BouncyCastle.X509;
using iTextSharp.text.pdf.security;
using Org.BouncyCastle.Crypto;
using BrimeTor.Token;
using BrimeTor.UI.Dialog;
using System.Windows.Forms;

namespace BrimeTor.Signer
{
    class SigningController
    {
        /// <summary>
        /// Created on the first getInstance call; the constructor is public, so separate instances
        /// can also exist.
        /// </summary>
        private static SigningController instance;

        private PDFSigner pdfSigner;

        private string lastFilePassword;


        public delegate void SignPdfSuccess(string outFilename, Stream signedPdfDatam);

        public delegate void SignPdfFail();

        /// <summary>
        /// Filled by WriteBack only in buffer mode; cleared on every open and by DestroyComponent.
        /// </summary>
        private byte[] signedPdfDocument;

        public byte[] SignedPdfDocument
        {
            get { return signedPdfDocument; }
            set { signedPdfDocument = value; }
        }




        public static SigningController getInstance()
        {
            if (instance == null)
            {
                instance = new SigningController();
            }
            return instance;
        }


        public SigningController()
        {

            this.pdfSigner = PDFSigner.getInstance();
        }




        public void DestroyComponent()
        {
            if (this.pdfSigner != null)
            {
                this.pdfSigner.destroyComponent();
            }
            signedPdfDocument = null;
            
            // Forces a collection after dropping the possibly large signed document bytes.
            GC.Collect();
        }

        /// <summary>
        /// Opens the reader held in PDFSigner.pdfReader with the given password after clearing
        /// earlier signing state; failure raises LocalException 2001.
        /// </summary>
        public void openForSigning(byte[] data, string passwd)
        {
            this.pdfSigner.destroyComponent();
            bool opened;
            opened = pdfSigner.OpenForSigning(PDFSigner.pdfReader,true,passwd);
            if (!opened)
            {
                throw new LocalException(2001);
            }

            signedPdfDocument = null;
            // Kept for LastFilePassword after a successful open.
            this.lastFilePassword = passwd;

        }
        
        public void openForSigning(string file, string passwd)
        {
            this.pdfSigner.destroyComponent();
            bool opened;
            PdfReader reader=PDFSigner.pdfReader;
            opened = pdfSigner.OpenForSigning(reader,true,passwd);
            if (!opened)
            {
                throw new LocalException(2001);
            }

            signedPdfDocument = null;
            this.lastFilePassword = passwd;

        }

        public PdfReader Reader
        {
            get
            {
                return this.pdfSigner.CurrentReader;
            }
        }

        private bool VerifyCert(string pin, X509Certificate2 cert, string trustID, string stampID, string appID, string verifyingData)
        {
            return true;
        }
        public string LastFilePassword
        {
            get
            {
                return this.lastFilePassword;
            }
        }

       

        /// <summary>
        /// Non-Ves route. Any exception sets signFail, so the finally block tears down the signer,
        /// closes outStream, reloads the static reader and calls Failure. Apart from "NO_DIALOG"
        /// ones, every exception leaves as LocalException.
        /// </summary>
        private void DoSignPdf(SignerPDU pdu, Stream outStream, string pin,
         SignPdfSuccess Success, SignPdfFail Failure)
        {          
            bool isPKCS7Method = true;
            byte[] StampV3Data = null;
            DateTime cal = DateTime.Now;
            bool signFail = false;
            try
            {
                OBVAVANStamp stamp = StampReader.GetStampByID(pdu.Stamp.StampID);
                if (stamp != null)
                {
                    StampV3Data = stamp.RawData;
                }

                // A missing stamp gives no seal data and a length of 0 for the hash step.
                int StampV3DataLen = StampV3Data == null ? 0 : StampV3Data.Length;

                if (UserInfo.cert == null)
                    throw new LocalException(-2001, "证书错误");
                X509Certificate2 cert = UserInfo.cert;

                // The digest to sign comes from PDFSigner over the prepared output, given the
                // certificate, reason, time zone name, seal data length and version type.
                byte[] digest = pdfSigner.ComputeHash(cert, pdu.Reason, 
                    TimeZone.CurrentTimeZone.StandardName, outStream, StampV3DataLen, pdu.Stamp.VersionType);

                // The "VSIGN" check ignores case. On rejection the signer is destroyed and Failure
                // is called directly, with no exception and no null check.
                if (pdu.Stamp.VersionType != null && pdu.Stamp.VersionType.Equals("VSIGN", StringComparison.OrdinalIgnoreCase))
                {
                    string strHash = Convert.ToBase64String(digest);
                    bool isOk = VerifyCert(pin, cert, pdu.Stamp.TrustID, pdu.Stamp.StampID, AppPreferences.Instance.AppID, strHash);
                    if (!isOk)
                    {
                        pdfSigner.destroyComponent();
                        Failure();
                        return;
                    }
                }

                //tsaclient
                bool isTsa = AppPreferences.Instance.IsTsa;
                string tsaUrl = AppPreferences.Instance.TsaURL;
                string tsaUser = AppPreferences.Instance.TsaUser;
                string tsaPasswd = AppPreferences.Instance.TsaPasswd;


                ISigner signer = SignerFactory.NewInstance(cal, cert, isTsa, tsaUrl, tsaUser, tsaPasswd);



                //签发
                byte[] signedBytes = null;
                if (isPKCS7Method)
                {
                    // SESSigner receives the raw seal bytes here and matches them against the
                    // certificate for GM/GB stamps.
                    signedBytes = signer.SignByKey(StampV3Data, pin, digest, pdu.Stamp.VersionType);
                }
                else
                {
                    CSPSigner csp = new CSPSigner(cert, false, true);
                    signedBytes = csp.Sign(digest, true);
                }
                // A null signature becomes LocalException 2006, caught below so cleanup and
                // Failure run.
                if (signedBytes == null)
                {
                    LocalException le = new LocalException(2006);
                    throw le;
                }
                // The signature goes into the prepared document before Success writes the result
                // out.
                pdfSigner.signByHash(signedBytes);

                Success(pdu.SignedDocName, outStream);

            }
            catch (LocalException le)
            {
                signFail = true;
                // Failures flagged "NO_DIALOG" end quietly after cleanup; others go up to
                // performSigning's caller.
                if (le.dialog == "NO_DIALOG")
                    return;
                else
                    throw le;
            }
            catch (OutOfMemoryException err)
            {
                signFail = true;

                LocalException le = new LocalException(2000, Resources.Language.ErrorSignMemory);
                throw le;
            }
            catch (NullReferenceException err)
            {
                // A NullReferenceException anywhere in signing is reported with the same code 2006
                // as a null signature.
                signFail = true;
                LocalException le = new LocalException(2006);
                throw le;
            }
            catch (Exception err)
            {
                signFail = true;
                LocalException le = new LocalException(2000, err.Message);
                throw le;
            }
            finally
            {
                if (signFail)
                {
                    // Order matters: signer state and the stream are released and the static
                    // reader reloaded before Failure marks the attempt unsuccessful.
                    pdfSigner.destroyComponent();

                    outStream.Close();
                    PDFSigner.InitPdfReader();

                    if (Failure != null)
                    {
                        Failure();
                    }

                }

            }

        }

        /// <summary>
        /// Ves route. Every failure is shown through ExceptionBox and not rethrown, so
        /// performSigning returns normally even when signing fails.
        /// </summary>
        private void DoSignPdfVes(SignerPDU pdu, Stream outStream, string pin,
           SignPdfSuccess Success, SignPdfFail Failure)
        {

            VESSigner vesSigner = VESSigner.GetInstance();
            try
            {

                // Round-tripping through the default string format drops fractions of a second,
                // e.g. 10:15:30.742 becomes 10:15:30.
                DateTime cal = Convert.ToDateTime(DateTime.Now.ToString());
                string Reason = pdu.Reason;
                vesSigner.InitSigner(cal, Reason, TimeZone.CurrentTimeZone.StandardName, outStream);

                X509Certificate2 cert = UserInfo.cert;
                byte[] hash = vesSigner.ComputeHash();

                //tsaclient
                bool isTsa = AppPreferences.Instance.IsTsa;
                string tsaUrl = AppPreferences.Instance.TsaURL;
                string tsaUser = AppPreferences.Instance.TsaUser;
                string tsaPasswd = AppPreferences.Instance.TsaPasswd;

               
                ISigner signer = SignerFactory.NewInstance(cal, cert, isTsa, tsaUrl, tsaUser, tsaPasswd);

                byte[] signResult = null;
                // No seal data is passed; in SESSigner only the "Vsign" route skips the seal-data
                // checks.
                signResult = signer.SignByKey(null, pin, hash, pdu.Stamp.VersionType);

                // A null result is shown as error 2006. Cleanup here destroys pdfSigner rather
                // than vesSigner, and Failure is invoked without a null check.
                if (signResult == null)
                {
                    LocalException le = new LocalException(2006);
                    ExceptionBox.Show(ErrorLevel.ERROR, le);
                    pdfSigner.destroyComponent();
                    outStream.Close();
                    Failure();

                    return;
                }

                vesSigner.SignByVes(signResult);

                Success(pdu.SignedDocName, outStream);
            }
            catch (LocalException le)
            {
                vesSigner.DestroyComponent();
                outStream.Close();
                if (Failure != null)
                {
                    Failure();
                }
                // The Failure callback has already run, so "NO_DIALOG" only suppresses the message
                // box.
                if (le.dialog == "NO_DIALOG")
                    return;
                else
                    ExceptionBox.Show(ErrorLevel.ERROR, le);
                return;



            }
            catch (OutOfMemoryException err)
            {
                LocalException le = new LocalException(2000, Resources.Language.ErrorSignMemory);
                ExceptionBox.Show(ErrorLevel.ERROR, le);
                vesSigner.DestroyComponent();
                if (Failure != null)
                {
                    Failure();
                }
            }
            catch (NullReferenceException err)
            {
                LocalException le = new LocalException(2006);
                ExceptionBox.Show(ErrorLevel.ERROR, le);
                vesSigner.DestroyComponent();
                if (Failure != null)
                {
                    Failure();
                }
            }
            catch (Exception err)
            {
                // Any other failure keeps just its message under code 2000.
                LocalException le = new LocalException(2000, err.Message);
                ExceptionBox.Show(ErrorLevel.ERROR, le);
                vesSigner.DestroyComponent();
                if (Failure != null)
                {
                    Failure();
                }
            }



        }

        /// <summary>
        /// Success callback. In buffer mode outStream must be a MemoryStream, whose bytes become
        /// SignedPdfDocument. In either mode the stream is disposed in finally, and any error
        /// reports failure as LocalException 2004.
        /// </summary>
        private void WriteBack(string filename, Stream outStream)
        {
            try
            {
                if (PdfViewControl.Instance.BufferMode)
                {
                    signedPdfDocument = ((MemoryStream)outStream).ToArray();
                    outStream.Close();
                    outStream.Dispose();
                }
                SignerParamWindow.SignSuccess = true;
            }
            catch (Exception err)
            {
                SystemLogger.Log("openSrcStream失败", SystemLogger.LogLevel.ERROR, err);
                SignerParamWindow.SignSuccess = false;

                LocalException le = new LocalException(2004);
                throw le;

            }
            finally
            {
                if (outStream != null)
                {
                    outStream.Dispose();
                }
            }

            

            System.GC.Collect();
        }

        private void DoSignPdfFail()
        {
            // Failure callback; it only clears the success flag that SignerParamWindow reads.
            SignerParamWindow.SignSuccess = false;
        }




        /// <summary>
        /// The signature field is appended before either route computes its hash. The viewer's
        /// current mode picks the route, and WriteBack and DoSignPdfFail are the callbacks.
        /// </summary>
        public void performSigning(SignerPDU pdu, Stream outStream, string pin)
        {

            pdfSigner.appendSignatureField(pdu);

            switch (PdfViewControl.Instance.CurrentMode)
            {
                case PdfViewControl.SignMode.Ves:
                    DoSignPdfVes(pdu, outStream, pin, WriteBack, DoSignPdfFail);
                    break;
                default:
                    DoSignPdf(pdu, outStream, pin, WriteBack, DoSignPdfFail);
                    break;
            }
            return;

        }


 
    }
}
