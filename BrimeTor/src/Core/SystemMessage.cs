namespace BrimeTor.Core
{
    /// <summary>
    /// Texts of the scan and cloud-key signing (ScanSigner).
    /// </summary>
    public static class SystemMessage
    {
        public const string GetSignResultV2 = "获取扫码签名结果出错";

        public const string GetSignVal = "生成签名值出错";

        public const string ErrTsaConfig = "时间戳服务器配置错误";

        public const string ErrSVSes = "签名值验证失败";

        /// <summary>
        /// Title of the sign-in form that asks for the user id and password.
        /// </summary>
        public const string ConfigUidPwd = "配置用户名和密码";

        public const string SignFail = "扫码签名失败";

        public const string IsScanSignV2 = "读取扫码签名版本出错";

        public const string CloudKeySignData = "云密钥签名出错";

        public const string GetKeySealInfo = "获取云密钥印章信息出错";

        public const string CheckCert = "检查证书状态出错";
    }
}
