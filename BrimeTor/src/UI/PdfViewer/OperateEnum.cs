namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// Kinds of signature field, told apart by the start of the field name (see
    /// OperateEnumExtensions.Code).
    /// </summary>
    public enum OperateEnum
    {
        /// <summary>A signature inherited from an earlier revision.</summary>
        InheritSign,
        /// <summary>An inherited signature placed in an empty field.</summary>
        InheritSignInBlank,
        /// <summary>A signature this program made (PDFSigner names its fields "PGS_signature_...").</summary>
        MyBigPoint
    }
}
