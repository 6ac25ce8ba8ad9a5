namespace BrimeTor.Signer
{
    /// <summary>
    /// Requests PDFSigner hands to the local signing service (TrustStampService) over HTTP: each
    /// route is followed by the Base64 of the request's JSON.
    /// </summary>
    public static class Constant
    {
        /// <summary>
        /// Address of the local signing service.
        /// </summary>
        public const string FILE_SIGN_URL_NAME = "http://127.0.0.1:53618";

        public const string FILE_SIGN_URL = "/StampFile?";

        public const string FILE_REMOVESTAMP_URL = "/RemoveStamp?";

        public const string FILE_ADDWATERMASK_URL = "/AddWaterMask?";

        public const string FILE_ADDQRCODE_URL = "/AddQRCode?";
    }
}
