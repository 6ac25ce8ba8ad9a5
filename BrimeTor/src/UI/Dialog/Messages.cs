namespace BrimeTor.UI.Dialog
{
    /// <summary>
    /// Texts and the font of the QR code dialog (QRCodeForm).
    /// </summary>
    public static class Messages
    {
        /// <summary>
        /// Font family of the dialog's labels and buttons (GB2312 charset, 134).
        /// </summary>
        public const string FontFamily = "宋体";

        public const string QRCode_CreateFailed = "生成二维码失败";
    }
}
