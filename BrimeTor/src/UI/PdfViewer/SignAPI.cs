namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// The signing modes PageView hands to PDFSigner.SignStamp, which tells them apart by the
    /// DocumentPDU field kinds.
    /// </summary>
    public static class SignAPI
    {
        /// <summary>One seal at the clicked position.</summary>
        public const string SignOnce = DocumentPDU.PDF_SIGN_FIELD_SIGN_ONE;

        /// <summary>A seal across the page edges (PDFSigner.SignPageStamps).</summary>
        public const string SignPage = DocumentPDU.PDF_SIGN_FIELD_SIGN_PDFSPC;

        /// <summary>Every placed position at once (PDFSigner.SignManyStamps).</summary>
        public const string SignFormal = DocumentPDU.PDF_SIGN_FIELD_SIGN_BLANK;

        /// <summary>At a given location (PDFSigner.SignLocationStamp).</summary>
        public const string SignLocation = DocumentPDU.PDF_SIGN_FIELD_SIGN_LOCATION;
    }
}
