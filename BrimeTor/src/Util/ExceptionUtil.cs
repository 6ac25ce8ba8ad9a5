namespace BrimeTor.Util
{
    /// <summary>
    /// Has no members.
    /// </summary>
    public class ExceptionUtil
    {
    }
}
