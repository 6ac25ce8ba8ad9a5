namespace BrimeTor.Verifier
{
    /// <summary>
    /// The values GMVerify reports for a GM seal signature.
    /// </summary>
    public static class UtilClass
    {
        public const string SignHashAlg = "SM3";

        public const string SignTool = "GM/T 0031";

        public const string SM2SignMethod = "SM2";

        /// <summary>
        /// OID of SM2 signing with SM3.
        /// </summary>
        public const string SignAlgOid = "1.2.156.10197.1.501";

        /// <summary>
        /// A seal signature carries no OCSP.
        /// </summary>
        public const string OCSP = "";
    }
}
