namespace BrimeTor.Token
{
    /// <summary>
    /// What happened to the stamp lists, as StampReader.StampChangedEvent reports it.
    /// </summary>
    public enum StampEventType
    {
        /// <summary>
        /// The stamp lists were changed.
        /// </summary>
        Update
    }
}
