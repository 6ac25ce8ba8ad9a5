namespace BrimeTor.Util
{
    /// <summary>
    /// Details of the last signature, filled in while signing (PDFSigner, iTextSharpUtil) and read
    /// when the operation log is uploaded (UpdateLogUtil). Hash and signature values are hex text.
    /// </summary>
    public class LogInfoVo
    {
        public static string FileHash = "";
        public static string SignVal = "";
        public static string FileBeforeHash = "";
        public static string FileAfterHash = "";
        public static string SealName = "";
        public static string SealID = "";
        public static float sealWidth = 0;
        public static float sealHeight = 0;
    }
}
