namespace BrimeTor.UI
{
    /// <summary>
    /// Texts of the token toolbar (drametixButton).
    /// </summary>
    public static class Strings
    {
        public const string Ex_READ_TOKEN_CERT_ERROR = "读取USB Key中的证书失败，请确认USB Key已插好";
    }
}
