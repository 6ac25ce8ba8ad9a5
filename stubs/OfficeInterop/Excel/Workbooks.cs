// Stand-in for Excel's Workbooks collection (Microsoft.Office.Interop.Excel); see ../SofficeConverter.cs.
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbooks
    {
        private readonly string soffice;

        internal Workbooks(string soffice)
        {
            this.soffice = soffice;
        }

        /// <summary>Opens the workbook at filename; the other arguments are not read.</summary>
        public Workbook Open(string filename, object updateLinks, object readOnly, object format, object password,
            object writeResPassword, object ignoreReadOnlyRecommended, object origin, object delimiter, object editable,
            object notify, object converter, object addToMru, object local, object corruptLoad)
        {
            if (string.IsNullOrEmpty(filename) || !File.Exists(filename))
            {
                throw new COMException("Excel could not find the file: " + filename);
            }
            // Unlike Excel, which loads the file here, this stub only records the path, so an
            // unreadable file fails later, at export.
            return new Workbook(soffice, filename);
        }
    }
}
