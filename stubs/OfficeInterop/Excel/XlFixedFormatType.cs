// Stand-in for the Excel interop enum XlFixedFormatType (Microsoft.Office.Interop.Excel); see ../SofficeConverter.cs.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlFixedFormatType
    {
        xlTypePDF = 0
    }
}
