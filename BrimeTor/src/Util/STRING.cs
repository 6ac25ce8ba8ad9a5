namespace BrimeTor.Util
{
    /// <summary>
    /// Texts of the Kinggrid stamp reader (GGStampDecoder).
    /// </summary>
    public static class STRING
    {
        /// <summary>
        /// Log text: the stamp data could not be read.
        /// </summary>
        public const string TR_Token_EAAAAAXbDNoDmfa4vnYfA = "读取金格印章数据失败";

        /// <summary>
        /// Log text: the stamp's certificate or signature could not be read from the token.
        /// </summary>
        public const string TR_Token_EAkMXauuXgmR = "从印章设备读取证书或签名数据失败";

        /// <summary>
        /// Seal format of a Kinggrid stamp.
        /// </summary>
        public const string TR_Token_2BZB4wEir = "gg_pic";
    }
}
