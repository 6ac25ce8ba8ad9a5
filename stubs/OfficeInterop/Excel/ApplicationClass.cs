// Stand-in for Microsoft Excel's COM application (Microsoft.Office.Interop.Excel): creating it
// fails as COM does when Office is absent, unless LibreOffice (soffice) is installed, which then
// does the conversion; see ../SofficeConverter.cs.
namespace Microsoft.Office.Interop.Excel
{
    public class ApplicationClass
    {
        private readonly Workbooks workbooks;

        public ApplicationClass()
        {
            workbooks = new Workbooks(global::OfficeInterop.SofficeConverter.RequireOffice());
        }

        public Workbooks Workbooks
        {
            get { return workbooks; }
        }

        public void Quit()
        {
        }
    }
}
