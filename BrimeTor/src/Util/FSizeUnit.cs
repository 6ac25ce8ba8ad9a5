namespace BrimeTor.Util
{
    /// <summary>
    /// Units for FileConvertUtil.GetFileSize.
    /// </summary>
    public class FSizeUnit
    {
        public const string BYTE = "byte";
        public const string KB = "kb";
        public const string MB = "mb";
    }
}
