namespace BrimeTor.Signer
{
    /// <summary>
    /// Digest names as PdfPKCS7 takes them.
    /// </summary>
    public static class HashID
    {
        public const string SHA256 = "SHA-256";
    }
}
