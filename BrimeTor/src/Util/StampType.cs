namespace BrimeTor.Util
{
    /// <summary>
    /// Save modes of StampReader.GetStampByText: a virtual stamp lives only in this session's
    /// list ("TempMode"), a saved one is written to the stamp folder ("SaveMode").
    /// </summary>
    public class StampType
    {
        public const string STAMP_VIRTUAL = "TempMode";
        public const string STAMP_SAVE = "SaveMode";
    }
}
