namespace BrimeTor.Util
{
    /// <summary>
    /// Log prefixes naming the background job whose exception is logged.
    /// </summary>
    public class ErrorCodeDefine
    {
        public const string 自动升级线程 = "自动升级线程";
        public const string TSA时间戳获取 = "TSA时间戳获取";
        public const string TSAPDF时间戳 = "TSAPDF时间戳";
        public const string 再审线程 = "再审线程";
        public const string 线程池再审 = "线程池再审";
        public const string 后台在审调用 = "后台在审调用";
    }
}
