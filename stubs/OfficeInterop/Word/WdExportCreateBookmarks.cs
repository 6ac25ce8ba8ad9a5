// Stand-in for the Word interop enum WdExportCreateBookmarks (Microsoft.Office.Interop.Word); see ../SofficeConverter.cs.
namespace Microsoft.Office.Interop.Word
{
    public enum WdExportCreateBookmarks
    {
        wdExportCreateWordBookmarks = 2
    }
}
