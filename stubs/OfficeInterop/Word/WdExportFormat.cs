// Stand-in for the Word interop enum WdExportFormat (Microsoft.Office.Interop.Word); see ../SofficeConverter.cs.
namespace Microsoft.Office.Interop.Word
{
    public enum WdExportFormat
    {
        wdExportFormatPDF = 17
    }
}
