namespace BrimeTor.Action
{
    /// <summary>
    /// What happened to the token, as TokenReader.TokenChangedEvent reports it.
    /// </summary>
    public enum TokenEventType
    {
        /// <summary>
        /// No stamp was found on the token.
        /// </summary>
        Null,
        /// <summary>
        /// The token was removed.
        /// </summary>
        Remove,
        /// <summary>
        /// The stamps on the token were read anew.
        /// </summary>
        Update
    }
}
