using BrimeTor.Util.Cryptography;

namespace BrimeTor.Signer
{
    /// <summary>
    /// The digest the signer uses for file hashes.
    /// </summary>
    public static class HashAlgorithm
    {
        public const string Name = AlgorithmKey.SHA256;
    }
}
