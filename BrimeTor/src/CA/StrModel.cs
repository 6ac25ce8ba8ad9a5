namespace BrimeTor.CA.TextStringAssist
{
    /// <summary>
    /// Log texts of the CA seal decoders.
    /// </summary>
    public static class StrModel
    {
        public const string Decode_P7Sign_had_an_error = "解析PKCS7签名数据出错";

        public const string Get_stamp_picture_had_an_error = "读取印章图片出错";

        public const string Decode_stamp_data_had_an_error = "解析印章数据出错";

        public const string GetStampSourceList_had_an_error = "读取印章来源列表出错";
    }
}
