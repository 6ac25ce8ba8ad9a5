namespace BrimeTor.Util
{
    /// <summary>
    /// Text the stamp service's replies contain on success.
    /// </summary>
    public class ResultCode
    {
        public const string Success = "success";
    }
}
