using BrimeTor.UI.PdfViewer;

namespace BrimeTor.UI.Dialog
{
    /// <summary>
    /// What one signing needs: the open file, the seal to put on it, and where the signed copy
    /// goes (empty in buffer mode, where the result stays in memory).
    /// </summary>
    public class SignerParam
    {
        public string OriginalPath { get; set; }

        public string TempPath { get; set; }

        public StampPDU StampPDU { get; set; }

        public string OutPath { get; set; }
    }
}
