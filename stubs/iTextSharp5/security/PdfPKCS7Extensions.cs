// Stands in for the modified iTextSharp's PdfPKCS7Extensions (only that library had it): the
// algorithm name SESSigner hands to PdfPKCS7 for SM3-with-SM2 signatures. The library's own value
// is not in the repository; the OID of SM3withSM2 is what PdfPKCS7 takes as that name here.
namespace iTextSharp.text.pdf.security
{
    public static class PdfPKCS7Extensions
    {
        public const string SDG_SM3_SM2 = "1.2.156.10197.1.501";
    }
}
