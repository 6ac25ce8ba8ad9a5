namespace BrimeTor.Util.Test
{
    /// <summary>
    /// Seal kind a test passes where the signing calls take a stamp index: the gold seal is the
    /// first stamp read from the token.
    /// </summary>
    public enum SignatureType
    {
        stGoldSeal = 0
    }
}
