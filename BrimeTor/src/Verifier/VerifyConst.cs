namespace BrimeTor.Verifier
{
    /// <summary>
    /// Keys of the signature dictionary the verifiers read.
    /// </summary>
    public static class VerifyConst
    {
        /// <summary>
        /// The entry carrying the check data of a signature.
        /// </summary>
        public const string DIGSIGN_CHECKSIG_DATA = "CheckSigData";
    }
}
