namespace BrimeTor.Verifier
{
    /// <summary>
    /// Texts of the verification failures.
    /// </summary>
    public static class ErrorMessage
    {
        public const string FILE_PARSE_ERROR = "读取签名范围的文件数据失败";

        public const string SIGNATURE_PARSE_ERROR = "读取签名数据失败";

        public const string CERTIFICATE_ERROR = "从签名数据中读取证书失败";
    }
}
