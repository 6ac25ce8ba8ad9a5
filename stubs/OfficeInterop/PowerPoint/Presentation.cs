// Stand-in for a PowerPoint presentation (Microsoft.Office.Interop.PowerPoint): saving as PDF
// runs soffice; see ../SofficeConverter.cs.
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Presentation
    {
        private readonly string soffice;
        private readonly string sourcePath;

        internal Presentation(string soffice, string sourcePath)
        {
            this.soffice = soffice;
            this.sourcePath = sourcePath;
        }

        /// <summary>Saves a copy at fileName; only the PDF format is available.</summary>
        public void SaveAs(string fileName, PpSaveAsFileType fileFormat, MsoTriState embedTrueTypeFonts)
        {
            if (fileFormat != PpSaveAsFileType.ppSaveAsPDF)
            {
                throw new COMException("Only the PDF format can be saved");
            }
            global::OfficeInterop.SofficeConverter.ConvertToPdf(soffice, sourcePath, fileName);
        }

        public void Close()
        {
        }
    }
}
