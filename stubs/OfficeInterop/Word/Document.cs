// Stand-in for a Word document (Microsoft.Office.Interop.Word): saving or exporting as PDF runs
// soffice; see ../SofficeConverter.cs.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public class Document
    {
        private readonly string soffice;
        private readonly string sourcePath;

        internal Document(string soffice, string sourcePath)
        {
            this.soffice = soffice;
            this.sourcePath = sourcePath;
        }

        /// <summary>Saves a copy at fileName; only the PDF format is available.</summary>
        public void SaveAs(ref object fileName, ref object fileFormat, ref object lockComments, ref object password,
            ref object addToRecentFiles, ref object writePassword, ref object readOnlyRecommended, ref object embedTrueTypeFonts,
            ref object saveNativePictureFormat, ref object saveFormsData, ref object saveAsAOCELetter, ref object encoding,
            ref object insertLineBreaks, ref object allowSubstitutions, ref object lineEnding, ref object addBiDiMarks)
        {
            if (!(fileFormat is WdSaveFormat) || (WdSaveFormat)fileFormat != WdSaveFormat.wdFormatPDF)
            {
                throw new COMException("Only the PDF format can be saved");
            }
            global::OfficeInterop.SofficeConverter.ConvertToPdf(soffice, sourcePath, (string)fileName);
        }

        /// <summary>Exports the whole document as PDF to outputFileName.</summary>
        public void ExportAsFixedFormat(string outputFileName, WdExportFormat exportFormat, bool openAfterExport,
            WdExportOptimizeFor optimizeFor, WdExportRange range, int from, int to, WdExportItem item,
            bool includeDocProps, bool keepIRM, WdExportCreateBookmarks createBookmarks, bool docStructureTags,
            bool bitmapMissingFonts, bool useISO19005_1, ref object fixedFormatExtClassPtr)
        {
            if (exportFormat != WdExportFormat.wdExportFormatPDF)
            {
                throw new COMException("Only the PDF format can be exported");
            }
            global::OfficeInterop.SofficeConverter.ConvertToPdf(soffice, sourcePath, outputFileName);
        }

        /// <summary>The source is never changed, so there is nothing to save.</summary>
        public void Close(ref object saveChanges, ref object originalFormat, ref object routeDocument)
        {
        }
    }
}
