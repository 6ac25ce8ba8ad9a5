/*
 * A rendered page image, stored with its 1-based page number and the DPI it was rendered at.
 */
namespace BrimeTor.UI.ImageProduct
{
    public class PdfImage
    {
        public PdfImage(int pagenum, int dpi, System.Drawing.Image img)
        {
            AtPage = pagenum;
            DPI = dpi;
            PageImage = img;
        }

        public int AtPage;
        public System.Drawing.Image PageImage;
        public int DPI;
    }
}
