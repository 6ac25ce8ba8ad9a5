namespace BrimeTor.Util
{
    /// <summary>
    /// Shared texts of the ActiveX control: log prefix of public methods, URL scheme, list
    /// separator, the server-certificate type and memory units.
    /// </summary>
    public class Macros
    {
        public const string PUBLIC_METHOD = "Public Method: ";
        public const string STR_EMPTY = "";
        public const string HTTP = "http";
        public const string SPLIT_CHAR = "|";
        public const string CERT_SERVERCERT = "SERVERCERT";

        public class MEMORY_UNIT
        {
            public const string Byte = FSizeUnit.BYTE;
            public const string KB = FSizeUnit.KB;
            public const string MB = FSizeUnit.MB;
        }
    }
}
