// Stands in for iTextSharp 5's iTextSharp.text.pdf.security.SignaturePermissions (missing from the
// LGPL port): what a signature's /Reference transform parameters (DocMDP /P, FieldMDP) still
// allow, chained with the permissions of the signatures before it.
namespace iTextSharp.text.pdf.security
{
    public class SignaturePermissions
    {
        private readonly bool fillInAllowed = true;

        public SignaturePermissions(PdfDictionary sigDict, SignaturePermissions previous)
        {
            if (previous != null)
            {
                fillInAllowed = previous.FillInAllowed;
            }
            PdfArray reference = sigDict.GetAsArray(PdfName.Reference);
            if (reference == null)
            {
                return;
            }
            for (int i = 0; i < reference.Size; i++)
            {
                PdfDictionary dict = reference.GetAsDict(i);
                PdfDictionary parameters = dict == null ? null : dict.GetAsDict(PdfName.Transformparams);
                PdfNumber p = parameters == null ? null : parameters.GetAsNumber(PdfName.P);
                // /P 1: no changes at all, so no form filling either.
                if (p != null && p.IntValue == 1)
                {
                    fillInAllowed = false;
                }
            }
        }

        public bool FillInAllowed
        {
            get { return fillInAllowed; }
        }
    }
}
