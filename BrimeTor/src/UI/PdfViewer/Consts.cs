namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// Names and tags the page view gives its boxes and cursors, and the operation names it logs.
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// Box type of a signature box: a placed seal waiting to be signed, or a signature already
        /// in the document.
        /// </summary>
        public const string StampBox_SignSeal = "signature";

        /// <summary>
        /// Box type of an empty signature field the user double-clicks to sign.
        /// </summary>
        public const string SignatureBox_StampBox = "blanksignature";

        /// <summary>
        /// Name and type of the watermark box (AddWaterMaskImg names its box "WaterMask").
        /// </summary>
        public const string StampBox_WaterMask = "WaterMask";

        /// <summary>
        /// Name and type of the QR code box, and the tag of the cursor that places it (QRCodeForm
        /// tags that cursor "TrustSign_QRCode").
        /// </summary>
        public const string StampBox_QRCode = "TrustSign_QRCode";

        /// <summary>
        /// Name of the boxes that mark the hits of a keyword search.
        /// </summary>
        public const string StampBox_KeyMask = "KeyMask";

        /// <summary>
        /// Tag of the cursor that places a seal; it must equal the tag PdfViewControl.AppendStamp
        /// gives that cursor.
        /// </summary>
        public const string SignSealFlag = "ºv!:b\\TÈÿÏ¼ØÏØù£;«Ö¾>òÖ\\Ô\u008eVj¹";

        /// <summary>
        /// Text of a signature box whose signature failed verification (StampReader.iTextAddBoxByName).
        /// </summary>
        public const string Verify_Failed = "驗證失敗";

        /// <summary>
        /// When the verify mode contains this, verified signature boxes carry the OK mark.
        /// </summary>
        public const string SignTimestampTagName = "Timestamp";

        /// <summary>
        /// Link addresses that stand for embedded signature data rather than a web page: the date
        /// stamp and the personal signature details.
        /// </summary>
        public const string StampBoxUri_Arc = "TrustSign://Arc";
        public const string StampBoxUri_SignDetail = "TrustSign://SignDetail";

        /// <summary>
        /// Operation names and the result logged for a signing.
        /// </summary>
        public const string OperateType_Sign = "Sign";
        public const string OperateType_SignFormal = "SignFormal";
        public const string OperateResult_True = "true";
    }
}
