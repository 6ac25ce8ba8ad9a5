namespace BrimeTor.Util
{
    public class DataConst
    {
        /// <summary>
        /// 24-hour clock with zero-padded fields; parsing must use the same pattern.
        /// </summary>
        public const string CERT_DATETIME_FORMATE = "yyyy-MM-dd HH:mm:ss";
    }
}
