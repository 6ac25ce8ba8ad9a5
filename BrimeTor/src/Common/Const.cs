namespace BrimeTor.Common
{
    /// <summary>
    /// File and date formats.
    /// </summary>
    public static class Const
    {
        public const string PDFFILE_EXTENSION = ".pdf";

        public const string DateTimeLongFormatString = "yyyy-MM-dd HH:mm:ss";
    }
}
