using System.Security.Cryptography.X509Certificates;

namespace BrimeTor.Util.Cryptography
{
    /// <summary>
    /// Picks the digest that matches a signing certificate: SM3 for SM2 certificates, SHA-256 for
    /// RSA certificates signed with SHA-256 or with a key above 1024 bits, otherwise SHA-1.
    /// </summary>
    public class HashFactory
    {
        public static HashUtil NewInstance(X509Certificate2 cert)
        {
            return new HashUtil(GetAlgorithm(cert));
        }

        public static string GetAlgorithm(X509Certificate2 cert)
        {
            int method = AlgorithmID.GetSginMethod(cert);
            if (method == AlgorithmID.SDG_SM3_SM2 || method == AlgorithmID.SDG_SM3_RSA)
            {
                return AlgorithmKey.SM3;
            }
            if (method == AlgorithmID.SDG_SHA256_RSA)
            {
                return AlgorithmKey.SHA256;
            }
            return AlgorithmKey.SHA1;
        }
    }
}
