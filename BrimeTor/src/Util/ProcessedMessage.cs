namespace BrimeTor.Util
{
    /// <summary>
    /// Window messages ThreadUtil.SendToProcess sends to the tray program.
    /// </summary>
    public enum ProcessedMessage
    {
        /// <summary>
        /// The cached stamps were all deleted; the tray reads the stamp data again.
        /// </summary>
        DELETED_CACHE_ALL = 5778
    }
}
