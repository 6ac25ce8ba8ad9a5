namespace BrimeTor.Util
{
    /// <summary>
    /// Stamp sources (OBVAVANStamp.Source) and stamp list kinds (StampReader.GetStamps/SetStamps).
    /// Constants, as they are used as case labels.
    /// </summary>
    public class StampSource
    {
        /// <summary>Seals of the user's own token certificate.</summary>
        public const string eSeal = "UofIIC证书";
        public const string localseal = "本地印章";
        public const string trustseal = "权用证书";
        public const string scanSeal = "扫描印章";
        public const string smartseal = "云端印章";
        /// <summary>Stamps made on the spot from text.</summary>
        public const string tempseal = "文字制章";
        public const string QRCode = "二维码印章";
        public const string qrcode = "qrcode";
    }
}
