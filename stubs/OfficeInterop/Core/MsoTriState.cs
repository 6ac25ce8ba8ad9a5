// Stand-in for the Office core type library enum (Microsoft.Office.Core, office.dll) that the
// PowerPoint calls in FileConvertUtil pass; see ../SofficeConverter.cs.
namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0
    }
}
