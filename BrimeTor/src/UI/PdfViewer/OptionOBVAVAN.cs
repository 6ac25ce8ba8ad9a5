namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// Options of the batch sign dialog.
    /// </summary>
    public static class OptionOBVAVAN
    {
        /// <summary>
        /// The stamp type the stamp list is read with (StampReader.GetStamps). Empty means the
        /// type set in the preferences.
        /// </summary>
        public static string StampCache = "";
    }
}
