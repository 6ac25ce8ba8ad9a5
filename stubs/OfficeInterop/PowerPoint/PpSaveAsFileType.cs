// Stand-in for the PowerPoint interop enum PpSaveAsFileType (Microsoft.Office.Interop.PowerPoint); see ../SofficeConverter.cs.
namespace Microsoft.Office.Interop.PowerPoint
{
    public enum PpSaveAsFileType
    {
        ppSaveAsPDF = 32
    }
}
