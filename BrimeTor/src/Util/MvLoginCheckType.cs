namespace BrimeTor.Util
{
    /// <summary>
    /// Values of AppPrefs.LoginCheck.
    /// </summary>
    public enum MvLoginCheckType
    {
        /// <summary>Check the certificate and upload the operation log.</summary>
        LOG_FILE_CHECK = 0,
        /// <summary>Neither upload the operation log nor check.</summary>
        NOT_LOG_FILE_NOT_CHECK = 1
    }
}
