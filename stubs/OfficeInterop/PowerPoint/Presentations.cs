// Stand-in for PowerPoint's Presentations collection (Microsoft.Office.Interop.PowerPoint); see ../SofficeConverter.cs.
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Presentations
    {
        private readonly string soffice;

        internal Presentations(string soffice)
        {
            this.soffice = soffice;
        }

        /// <summary>Opens the presentation at fileName; it is only ever read.</summary>
        public Presentation Open(string fileName, MsoTriState readOnly, MsoTriState untitled, MsoTriState withWindow)
        {
            if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
            {
                throw new COMException("PowerPoint could not find the file: " + fileName);
            }
            return new Presentation(soffice, fileName);
        }
    }
}
