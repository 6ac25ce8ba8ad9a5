// Stands in for the modified iTextSharp's PdfSignature3 (only that library had it): the name of
// the signature-dictionary entry that carries CTS seal information, and the byte-range helper.
namespace iTextSharp.text.pdf
{
    public class PdfSignature3
    {
        // Key of the seal-information entry in a signature dictionary (the library's own value is
        // not in the repository; nothing here writes the entry, PKCS7Verifier only tests for it).
        public const string CONTENTS_CTS_SEALINFO = "CTS_SealInfo";

        public static long[] AsLongArray(PdfArray array)
        {
            return array.AsLongArray();
        }
    }
}
