namespace BrimeTor.Util
{
    /// <summary>
    /// ErrorCode values in the replies of the local signing service (OBVAVANWebUtil).
    /// </summary>
    public enum opErrorCode
    {
        Success = 0
    }
}
