namespace BrimeTor.Global
{
    /// <summary>
    /// Names of the signature kinds in a PDF and the values the verifiers report for them.
    /// </summary>
    public static class GlobalValue
    {
        /// <summary>
        /// SubFilter of a GM/T 0031 seal signature (PDFSigner writes it for SM2 seals).
        /// </summary>
        public const string SES_GM = "/ETSI.CAdES.SM2.detached";

        /// <summary>
        /// SubFilter of a GM PDF seal signature written by other signing tools.
        /// </summary>
        public const string SES_GM2 = "/GMPDF";

        /// <summary>
        /// SubFilter of a GB/T 38540 seal signature written by other signing tools.
        /// </summary>
        public const string SES_GB = "/GBTSPDF";

        /// <summary>
        /// SubFilter of a GB/T 38540 seal signature (PDFSigner writes it for SM2 mobile seals).
        /// </summary>
        public const string SES_FM = "/sha256ECDSA";

        /// <summary>
        /// Sign method of an SES signature.
        /// </summary>
        public const string SIGN_SES = "SES";

        /// <summary>
        /// Sign tools, told apart by the name of the signature field.
        /// </summary>
        public const string SIGN_METHOD_2012 = "SES 2012";
        public const string SIGN_METHOD_2014 = "SES 2014";
        public const string SIGN_METHOD_2014_DEV = "SES 2014 DEV";

        /// <summary>
        /// Parts of the signature field names of the 2014 sign tools.
        /// </summary>
        public const string SIGN_FIELD_NAME_2014 = "BRIMETOR-PDF/45.67.0A";
        public const string SIGN_FIELD_NAME_2014_NEW = "BRIMETOR-PDF/C45.67.0A";
        public const string SIGN_FIELD_NAME_2014_ORIGIN = "BRIMETOR-PDF";
        public const string SIGN_FIELD_NAME_2014_DEV = "upholdshusnewandlifeif1.1";

        /// <summary>
        /// OID of SM3.
        /// </summary>
        public const string RAW_HASH_ALGORITHM_SM3 = "1.2.156.10197.1.401";

        /// <summary>
        /// OID of SM2 signing with SM3.
        /// </summary>
        public const string RAW_SIGN_ALGORITHM_SM2 = "1.2.156.10197.1.501";

        /// <summary>
        /// OCSP of SM2 certificates.
        /// </summary>
        public const string RAW_OCSP_SM2_CFCA = "CFCA SM2 OCSP";
    }
}
