namespace BrimeTor.Util.Cryptography
{
    /// <summary>
    /// Names of the digest algorithms HashUtil accepts.
    /// </summary>
    public class AlgorithmKey
    {
        public const string MD5 = "MD5";
        public const string SHA1 = "SHA1";
        public const string SHA256 = "SHA256";
        public const string SM3 = "SM3";
    }
}
