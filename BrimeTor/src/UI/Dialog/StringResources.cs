namespace BrimeTor.UI.Dialog
{
    /// <summary>
    /// Messages of the QR code dialog (QRCodeForm).
    /// </summary>
    public static class StringResources
    {
        /// <summary>
        /// The QR content comes from the token certificate, and no token is read.
        /// </summary>
        public const string TokenNotInTip = "未检测到USB Key，请插入USB Key后再生成二维码";

        public const string MessageEmptyText = "二维码内容不能为空";

        public const string FileNotOpenTip = "请先打开文档";

        /// <summary>
        /// The document already carries signatures, so a QR code cannot be added to it.
        /// </summary>
        public const string ReqFormatInvalid = "文档已签章，不能再添加二维码";

        /// <summary>
        /// As ReqFormatInvalid, for the file fingerprint (word) mode.
        /// </summary>
        public const string CalculateWordFileFingerPrintFormatInvalid = "文档已签章，不能再添加文件指纹二维码";

        /// <summary>
        /// A verify code needs the token certificate, and no token is read.
        /// </summary>
        public const string TokenNotInHint = "生成验证码需要USB Key，请插入USB Key";
    }
}
