namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// Texts of signing results.
    /// </summary>
    public static class SignCode
    {
        public const string SignFailure = "签章失败";
    }
}
