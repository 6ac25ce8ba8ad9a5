namespace BrimeTor.Util.Test
{
    /// <summary>
    /// How a test locates a keyword before signing; tklNone signs at the given position with no
    /// keyword search.
    /// </summary>
    public enum TextKeyWordLocatorType
    {
        tklNone = 0
    }
}
