// Stands in for iTextSharp 5's PdfSigLockDictionary (a /SigFieldLock dictionary for a signature
// field's /Lock entry), which the LGPL port lacks.
namespace iTextSharp.text.pdf
{
    public class PdfSigLockDictionary : PdfDictionary
    {
        // The /P values of ISO 32000-2 12.8.2.4 (Table 233): 1 = no changes allowed.
        public enum LockPermissions
        {
            NO_CHANGES_ALLOWED = 1,
        }

        // Locks all fields (/Action /All) with the given DocMDP-style permission.
        public PdfSigLockDictionary(LockPermissions p) : base(new PdfName("SigFieldLock"))
        {
            Put(PdfName.Action, new PdfName("All"));
            Put(PdfName.P, new PdfNumber((int)p));
        }
    }
}
