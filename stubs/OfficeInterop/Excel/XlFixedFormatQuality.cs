// Stand-in for the Excel interop enum XlFixedFormatQuality (Microsoft.Office.Interop.Excel); see ../SofficeConverter.cs.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlFixedFormatQuality
    {
        xlQualityStandard = 0
    }
}
