namespace BrimeTor.Util
{
    public class SignatureData
    {
        /// <summary>
        /// Scheme name only, lower case, with no "://".
        /// </summary>
        public const string HTTP = "http";
    }
}
