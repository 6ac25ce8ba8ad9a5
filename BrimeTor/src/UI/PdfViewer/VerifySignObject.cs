/*
 * Holds the result of checking one signature field: its revision, signing date, signer name,
 * tamper and trust flags, optional reason and location, timestamp token and signing certificate. A
 * constructor records these values, and SetSignInfo then copies the hash, signature, tool and OCSP
 * details from an IVerifier. Until SetSignInfo is called, those getters return null and VerifyHash
 * stays false. After construction, Revision, FieldName, SignDate, IsValid, VerifyHash and IsTrust
 * can still be overwritten, while the rest are read-only. Certificate details are exposed as new
 * CertificateVo objects built on each read.
 */
using System;
using Org.BouncyCastle.Tsp;
using System.Security.Cryptography.X509Certificates;
using BrimeTor.Verifier;

namespace BrimeTor.UI.PdfViewer
{
    public partial class VerifySignObject
    {
        public partial class CertificateVo
        {
            public string SerialNumber;

            public string SignatureAlgorithm;

            public string FriendlyName;

            public string IssuerName;

            public string IssuerID;

            public string SubjectName;

            public string Thumbprint;

            /// <summary>
            /// Key size is kept as text rather than a number, so callers must parse it if they need
            /// arithmetic.
            /// </summary>
            public string keySize;

            public int Version;

            public DateTime NotAfter;

            public DateTime NotBefore;
        }

        private int revision;

        private string fieldName;

        private DateTime signDate;

        private string signCertificateName;

        /// <summary>
        /// Raw tamper flag; the public IsTamper property returns a display symbol derived from it,
        /// not this bool.
        /// </summary>
        private bool isTamper;

        /// <summary>
        /// Set to the inverse of isTamper by both constructors, but settable separately afterwards,
        /// so it can drift from the tamper flag.
        /// </summary>
        private bool isValid;

        /// <summary>
        /// Stays false until SetSignInfo or the VerifyHash setter assigns it.
        /// </summary>
        private bool verifyHash;

        private bool isTrust;

        private string reason;

        private string location;

        private TimeStampToken timeStampToken;

        private string hashMethod;

        private string hashAlgID;

        private string signMethod;

        private string signAlgID;

        private string ocsp;

        private string signTool;

        private X509Certificate2 signCert;

        private X509Certificate2 timeStampCert;

        private string tspCertName;

        /// <summary>
        /// Null or empty reason and location are stored as empty strings, so Reason and Location
        /// never return null; for example, passing null for reason gives Reason == "".
        /// </summary>
        public VerifySignObject(int revision, string fieldname, DateTime signdate, string signcertificatename, bool istamper, bool isTrust, string reason, string location, TimeStampToken timeStampToken, X509Certificate2 signCert)
        {
            this.revision = revision;
            this.fieldName = fieldname;
            this.signDate = signdate;
            this.signCertificateName = signcertificatename;
            this.isTamper = istamper;
            this.reason = string.IsNullOrEmpty(reason) ? "" : reason;
            this.location = string.IsNullOrEmpty(location) ? "" : location;
            // A signature starts valid only when it is not tampered: istamper true gives IsValid
            // false, and istamper false gives IsValid true.
            this.isValid = !istamper;
            this.isTrust = isTrust;
            this.timeStampToken = timeStampToken;
            this.signCert = signCert;
        }

        /// <summary>
        /// Same as the full constructor, except that reason and location are always the empty
        /// string.
        /// </summary>
        public VerifySignObject(int revision, string fieldname, DateTime signdate, string signcertificatename, bool istamper, bool isTrust, TimeStampToken timeStampToken, X509Certificate2 signCert)
        {
            this.revision = revision;
            this.fieldName = fieldname;
            this.signDate = signdate;
            this.signCertificateName = signcertificatename;
            this.isTamper = istamper;
            this.reason = "";
            this.location = "";
            this.isValid = !istamper;
            this.isTrust = isTrust;
            this.timeStampToken = timeStampToken;
            this.signCert = signCert;
        }

        /// <summary>
        /// Copies seven values from the verifier: the hash and signature algorithm names and IDs,
        /// the signing tool, the OCSP text and the hash check result. Call it after construction
        /// and before reading HashAlg, SignAlg, SignTool, Ocsp or VerifyHash. Calling it again
        /// overwrites all seven.
        /// </summary>
        public void SetSignInfo(IVerifier verifier)
        {
            hashMethod = verifier.HashMethod;
            signMethod = verifier.SignMethod;
            signTool = verifier.SignTool;
            hashAlgID = verifier.HashAlgID;
            signAlgID = verifier.SignAlgID;
            ocsp = verifier.Ocsp;
            verifyHash = verifier.VerifyHash;
        }

        public int Revision
        {
            get
            {
                return revision;
            }
            set
            {
                revision = value;
            }
        }

        public string FieldName
        {
            get
            {
                return fieldName;
            }
            set
            {
                fieldName = value;
            }
        }

        public DateTime SignDate
        {
            get
            {
                return signDate;
            }
            set
            {
                signDate = value;
            }
        }

        public string SignCertificateName
        {
            get
            {
                return signCertificateName;
            }
        }

        /// <summary>
        /// Returns a symbol instead of a bool: "○" when the signature was not tampered with, "×"
        /// when it was.
        /// </summary>
        public string IsTamper
        {
            get
            {
                if (!isTamper)
                {
                    return "○";
                }
                else
                {
                    return "×";
                }
            }
        }

        public bool IsValid
        {
            get
            {
                return isValid;
            }
            set
            {
                isValid = value;
            }
        }

        public bool VerifyHash
        {
            get
            {
                return verifyHash;
            }
            set
            {
                verifyHash = value;
            }
        }

        /// <summary>
        /// Settable, so trust can be updated after construction without touching the tamper or
        /// validity flags.
        /// </summary>
        public bool IsTrust
        {
            get
            {
                return isTrust;
            }
            set
            {
                isTrust = value;
            }
        }

        public string Reason
        {
            get
            {
                return reason;
            }
        }

        public string Location
        {
            get
            {
                return location;
            }
        }

        public TimeStampToken TimeStamp
        {
            get
            {
                return timeStampToken;
            }
        }

        public string HashAlg
        {
            get
            {
                return hashMethod;
            }
        }

        public string HashAlgId
        {
            get
            {
                return hashAlgID;
            }
        }

        public string SignAlg
        {
            get
            {
                return signMethod;
            }
        }

        public string SignAlgId
        {
            get
            {
                return signAlgID;
            }
        }

        public string Ocsp
        {
            get
            {
                return ocsp;
            }
        }

        public string SignTool
        {
            get
            {
                return signTool;
            }
        }

        public X509Certificate2 SignCert
        {
            get
            {
                return signCert;
            }
        }

        public X509Certificate2 TimeStampCert
        {
            get
            {
                return timeStampCert;
            }
        }

        public string TspCertName
        {
            get
            {
                return tspCertName;
            }
        }

        /// <summary>
        /// Builds a new CertificateVo from signCert on every read, so each call gives a separate
        /// object. Returns null when no signing certificate was passed to the constructor.
        /// </summary>
        public CertificateVo CertInfo
        {
            get
            {
                if (signCert == null)
                {
                    return null;
                }
                else
                {
                    return new CertificateVo(signCert);
                }
            }
        }

        /// <summary>
        /// Works like CertInfo but for timeStampCert, and returns null while that field is unset.
        /// </summary>
        public CertificateVo TspCertInfo
        {
            get
            {
                if (timeStampCert == null)
                {
                    return null;
                }
                else
                {
                    return new CertificateVo(timeStampCert);
                }
            }
        }
    }
}
