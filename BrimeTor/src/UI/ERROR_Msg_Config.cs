namespace BrimeTor.UI
{
    /// <summary>
    /// Error texts of the certificate/token toolbar (SimpleButton).
    /// </summary>
    public static class ERROR_Msg_Config
    {
        /// <summary>
        /// Reading the chosen certificate failed: the certificate store or the token's driver is
        /// not installed or not reachable.
        /// </summary>
        public const string DataBankNoInstall = "无法读取证书，请确认证书库或USB Key驱动已正确安装";
    }
}
