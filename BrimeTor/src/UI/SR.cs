namespace BrimeTor.UI
{
    /// <summary>
    /// Texts of the certificate toolbar (garnorixButton): labels, the certificate dialog, tips
    /// and the messages it logs or shows.
    /// </summary>
    public static class SR
    {
        public const string MySelectCert = "选择证书";
        public const string SelectMyDigitalCert = "请选择用于签章的数字证书";
        public const string MyPhysicalSign = "读取本机证书列表失败，请确认数字证书已正确安装";
        public const string OpenCSPFail = "打开证书存储失败，无法选择证书";
        public const string MySelectStampName = "正在读取证书对应的印章，请稍候...";
        public const string MyNoSelectCert = "尚未选择证书，请先选择证书";
        public const string MyNoFindCert = "未能读取到该证书对应的印章";
        public const string GerSignatureData = "生成水印图片时出错";
        public const string MyWaterMaskNoRotate = "旋转水印图片时出错";
    }
}
