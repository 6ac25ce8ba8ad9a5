// Stand-in for the Word interop enum WdExportRange (Microsoft.Office.Interop.Word); see ../SofficeConverter.cs.
namespace Microsoft.Office.Interop.Word
{
    public enum WdExportRange
    {
        wdExportAllDocument = 0
    }
}
