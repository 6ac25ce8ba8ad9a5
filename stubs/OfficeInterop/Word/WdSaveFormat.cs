// Stand-in for the Word interop enum WdSaveFormat (Microsoft.Office.Interop.Word); see ../SofficeConverter.cs.
namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat
    {
        wdFormatPDF = 17
    }
}
