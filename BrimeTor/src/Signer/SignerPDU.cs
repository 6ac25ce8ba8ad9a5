/*
 * Bundles one signing request's stamp, certificate identifiers, reason and document names.
 */
using System.Windows.Forms;
using BrimeTor.UI.PdfViewer;

namespace BrimeTor.Signer
{
    public class SignerPDU
    {
        /// <summary>
        /// Supplies StampID and VersionType, which select the seal data and the signing route.
        /// </summary>
        public StampPDU Stamp;
        public string SerialNo ;
        public string Thumbprint;
        public string Reason;
        public string OrgDocName;
        public string SignedDocName;
    }
}
