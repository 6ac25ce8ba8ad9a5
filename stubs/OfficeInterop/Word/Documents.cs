// Stand-in for Word's Documents collection (Microsoft.Office.Interop.Word); see ../SofficeConverter.cs.
using System.IO;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    public class Documents
    {
        private readonly string soffice;

        internal Documents(string soffice)
        {
            this.soffice = soffice;
        }

        /// <summary>Opens the file named by fileName; only that argument is read.</summary>
        public Document Open(ref object fileName, ref object confirmConversions, ref object readOnly, ref object addToRecentFiles,
            ref object passwordDocument, ref object passwordTemplate, ref object revert, ref object writePasswordDocument,
            ref object writePasswordTemplate, ref object format, ref object encoding, ref object visible,
            ref object openAndRepair, ref object documentDirection, ref object noEncodingDialog, ref object xmlTransform)
        {
            // Word honours readOnly, passwords and format; this stub ignores them.
            string path = fileName as string;
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                throw new COMException("Word could not find the file: " + path);
            }
            return new Document(soffice, path);
        }
    }
}
