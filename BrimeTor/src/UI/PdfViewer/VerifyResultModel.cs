namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// Result of verifying the open document's signatures.
    /// </summary>
    public enum VerifyResultModel
    {
        /// <summary>Not verified, or no signature.</summary>
        None,
        /// <summary>The document was changed after signing.</summary>
        Modified,
        /// <summary>All signatures are valid and the current user's.</summary>
        Success,
        /// <summary>Valid, with a warning.</summary>
        Warn,
        /// <summary>Valid, signed by someone else.</summary>
        Other
    }
}
