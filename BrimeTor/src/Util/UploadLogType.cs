namespace BrimeTor.Util
{
    /// <summary>
    /// Kinds of signing operation, as recorded in the operation log.
    /// </summary>
    public class UploadLogType
    {
        public const string type_stampToOne = "stampToOne";
        public const string type_stampMulti = "stampMulti";
        public const string type_stampToPageSeal = "stampToPageSeal";
        public const string type_stampMultiToLocation = "stampMultiToLocation";
        public const string type_AddQRCode = "AddQRCode";

        public enum OperationType
        {
            Sign,
            Remove
        }
    }
}
