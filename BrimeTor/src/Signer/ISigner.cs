namespace BrimeTor.Signer
{
    /// <summary>
    /// A signer of the PDF signing paths; SignerFactory picks the implementation by the certificate.
    /// </summary>
    public interface ISigner
    {
        /// <summary>
        /// Signs the hash with the key of the token.
        /// </summary>
        /// <param name="seSealData">the undecoded seal data of the stamp</param>
        /// <param name="pin">PIN of the token</param>
        /// <param name="hash">hash of the signed ranges</param>
        /// <param name="stampType">kind of the stamp</param>
        /// <returns>the signature data</returns>
        byte[] SignByKey(byte[] seSealData, string pin, byte[] hash, string stampType);

        /// <summary>
        /// Signs the hash with a private key held in software.
        /// </summary>
        byte[] SignByPrivateKey(byte[] hash);
    }
}
