// Stand-in for Microsoft Word's COM application (Microsoft.Office.Interop.Word): creating it
// fails as COM does when Office is absent, unless LibreOffice (soffice) is installed, which then
// does the conversion; see ../SofficeConverter.cs.
namespace Microsoft.Office.Interop.Word
{
    public class ApplicationClass
    {
        private readonly Documents documents;

        public ApplicationClass()
        {
            documents = new Documents(global::OfficeInterop.SofficeConverter.RequireOffice());
        }

        public Documents Documents
        {
            get { return documents; }
        }

        public void Quit(ref object saveChanges, ref object originalFormat, ref object routeDocument)
        {
        }
    }
}
