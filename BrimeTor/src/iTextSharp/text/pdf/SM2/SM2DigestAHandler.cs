namespace iTextSharp.text.pdf.SM2
{
    /// <summary>
    /// One encoding of an SM2 signature value: says whether it can read the given bytes and turns
    /// them into the 64-byte r||s form that the verifier is given.
    /// </summary>
    public interface SM2DigestAHandler
    {
        bool IsSupport(byte[] digest);

        byte[] doHandle(byte[] signData);
    }
}
