namespace BrimeTor.Util
{
    /// <summary>
    /// File conversion error codes; each indexes its message in Msgs.
    /// </summary>
    public class XErrCode
    {
        public const int ERR_FILECONVERTERROR = 0;
        public const int ERR_XPS_PRINT_ERROR = 1;

        public static readonly string[] Msgs =
        {
            "文件转换为PDF失败",
            "XPS打印失败"
        };
    }
}
