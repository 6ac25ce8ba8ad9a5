namespace BrimeTor.UI
{
    /// <summary>
    /// Texts of the reading toolbar (ReaderingButton).
    /// </summary>
    public static class __StringTable
    {
        /// <summary>
        /// Label in front of the page count; the count is appended to it.
        /// </summary>
        public const string S_LBLPAGECOUNT = "页数：";

        /// <summary>
        /// Suffix of the zoom level, which is shown as a percentage.
        /// </summary>
        public const string S_ZOOMLEVEL = "%";

        public const string S_MESSAGEBOX_PRINTFAILEDFIRST = "请先打开文档";

        public const string S_MESSAGEBOX_SIGNFAILEDFIRST = "请先打开文档，再进行签章";
    }
}
