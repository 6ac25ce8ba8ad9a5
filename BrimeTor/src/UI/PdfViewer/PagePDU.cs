namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// Descripción breve de PagePDU.
    /// </summary>
    public class PagePDU
    {
        public int AtPage;
        public int Rotation;
        public int dpi;
        /// <summary>
        /// Sizes are in pixels at 100 dpi, so a page 8.5 inches wide is 850.
        /// </summary>
        public float PageWidth;  // 采用的像素数为100dpi情况下的数值
        public float PageHeight; // 采用的像素数为100dpi情况下的数值

        public float Y;

        public PagePDU()
        {
            // -1 means no dpi has been set yet.
            dpi = -1;
        }

    }
}
