// Stand-in for the Word interop enum WdExportOptimizeFor (Microsoft.Office.Interop.Word); see ../SofficeConverter.cs.
namespace Microsoft.Office.Interop.Word
{
    public enum WdExportOptimizeFor
    {
        wdExportOptimizeForPrint = 0
    }
}
