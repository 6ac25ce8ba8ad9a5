// Stand-in for Microsoft PowerPoint's COM application (Microsoft.Office.Interop.PowerPoint):
// creating it fails as COM does when Office is absent, unless LibreOffice (soffice) is installed,
// which then does the conversion; see ../SofficeConverter.cs.
namespace Microsoft.Office.Interop.PowerPoint
{
    public class ApplicationClass
    {
        private readonly Presentations presentations;

        public ApplicationClass()
        {
            presentations = new Presentations(global::OfficeInterop.SofficeConverter.RequireOffice());
        }

        public Presentations Presentations
        {
            get { return presentations; }
        }

        public void Quit()
        {
        }
    }
}
