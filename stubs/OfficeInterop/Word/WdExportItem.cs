// Stand-in for the Word interop enum WdExportItem (Microsoft.Office.Interop.Word); see ../SofficeConverter.cs.
namespace Microsoft.Office.Interop.Word
{
    public enum WdExportItem
    {
        wdExportDocumentContent = 0
    }
}
