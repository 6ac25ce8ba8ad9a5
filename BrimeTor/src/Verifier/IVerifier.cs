using Org.BouncyCastle.Tsp;
using System;
using System.Security.Cryptography.X509Certificates;

namespace BrimeTor.Verifier
{
    /// <summary>
    /// Verifier of one signature in a PDF; VerifierFactory picks the implementation by the SubFilter.
    /// </summary>
    public interface IVerifier
    {
        /// <summary>
        /// Verifies the signature.
        /// </summary>
        bool Verify();

        string SigncertificateName { get; }

        string Reason { get; }

        string Location { get; }

        DateTime SignDate { get; }

        bool Verified { get; }

        X509Certificate2 SignCert { get; }

        TimeStampToken TimeStamp { get; }

        bool VerifyResult { get; }

        bool VerifyHash { get; }

        string HashMethod { get; }

        string SignMethod { get; }

        string SignTool { get; }

        string HashAlgID { get; }

        string SignAlgID { get; }

        string Ocsp { get; }

        string VerifyResultString { get; }

        bool IsTrust { get; }

        string SealFormat { get; }

        SealInfoDo SealInfo { get; }
    }
}
