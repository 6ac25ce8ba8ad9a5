/*
 * Holds certificate data for display and chain handling. CertInfo pairs an X509Certificate2 with
 * root and trust flags and, when constructed, caches the user name, user ID and issuer ID read
 * through CertificateUtil. CertChainInfo holds one root CA and one organization CA name-and-value
 * pair, and CertChain collects them in a list.
 */
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using BrimeTor.Util;

public class CertInfo
{
    // Row labels of the certificate details (CertChainForm); SignAlgType names the
    // sha1WithRSAEncryption algorithm (1.2.840.113549.1.1.5).
    public const string SignAlgIdentifier = "签名算法";
    public const string SignAlgType = "sha1RSA";
    public const string SubjectName = "使用者";
    public const string IssuerName = "颁发者";

    public bool IsRoot = false;
    public bool IsOBVAVANTrust = false;
    public X509Certificate2 cert;
    public string UserName = "";
    public string UserID = "";
    public string IssuerID = "";
    public CertInfo(bool bRoot, bool bOBVAVAN, X509Certificate2 _cert)
    {
        IsRoot = bRoot;
        IsOBVAVANTrust = bOBVAVAN;
        cert = _cert;
        // The three lookups run once, here, so the cached strings keep their values if cert is
        // reassigned later.
        UserName = CertificateUtil.GetCertUser(cert);
        UserID = CertificateUtil.GetCertUserID(cert);
        IssuerID = CertificateUtil.GetCertIssuerID(cert);
    }
}

public class CertChainInfo
{

    public string RootCAName;

    public string RootCA;

    public string OrgCAName;

    public string OrgCA;
}

public class CertChain
{
    public System.Collections.Generic.List<CertChainInfo> listCertChain = new System.Collections.Generic.List<CertChainInfo>();
}
