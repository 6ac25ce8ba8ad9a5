// Stand-in for an Excel workbook (Microsoft.Office.Interop.Excel): exporting as PDF runs soffice;
// see ../SofficeConverter.cs.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbook
    {
        private readonly string soffice;
        private readonly string sourcePath;

        internal Workbook(string soffice, string sourcePath)
        {
            this.soffice = soffice;
            this.sourcePath = sourcePath;
        }

        /// <summary>Exports the workbook as PDF to filename.</summary>
        public void ExportAsFixedFormat(XlFixedFormatType type, object filename, XlFixedFormatQuality quality,
            bool includeDocProperties, bool ignorePrintAreas, object from, object to, object openAfterPublish,
            object fixedFormatExtClassPtr)
        {
            if (type != XlFixedFormatType.xlTypePDF)
            {
                throw new COMException("Only the PDF format can be exported");
            }
            global::OfficeInterop.SofficeConverter.ConvertToPdf(soffice, sourcePath, (string)filename);
        }

        /// <summary>The workbook is never changed, so saving on close writes nothing.</summary>
        public void Close(object saveChanges, object filename, object routeWorkbook)
        {
        }
    }
}
