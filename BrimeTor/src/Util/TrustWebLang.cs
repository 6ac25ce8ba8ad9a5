namespace BrimeTor.Util
{
    /// <summary>
    /// Texts of the signing facade (TrustWebPdfUtil): keyword match modes as callers send them,
    /// stamp kinds, log types, error messages and HTTP option values.
    /// </summary>
    public class TrustWebLang
    {
        public const string StrSignWordMode_ALL = "全部";
        public const string StrSignWordMode_First = "第一个";
        public const string StrSignWordMode_First_En = "first";
        public const string StrSignWordMode_Appoint = "指定";
        public const string StrSignWordMode_Appoint_En = "appoint";
        public const string StrSignWordMode_Pattern = "正则";
        public const string StrSignWordMode_Form = "表单域";

        public const string StrSignSeam = "骑缝章";
        public const string StrSignPage = "多页签章";

        public const string StrScanSealType = "扫描印章";
        public const string StrCloudUnitName = "单位印章";

        public const string StrCheckExceptionFailed = "本机信息校验失败，不允许签章";
        public const string StrCheckLisenceTimeout = "授权已过期，不允许签章";
        public const string StrCheckNullCert = "未获取到证书";
        public const string StrCurrentCertNotRemoveSeal = "当前证书不能撤销该印章";
        public const string StrCheckFailed = "校验失败";

        /// <summary>HttpClient option: timeout in seconds for calls to the stamp service.</summary>
        public const string StrHttpOverTimer = "10";
        /// <summary>HttpClient option: timeout in seconds for the stamp service's control calls.</summary>
        public const string StrClearTip = "5";
    }
}
