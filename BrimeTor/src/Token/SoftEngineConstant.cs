namespace BrimeTor.Token
{
    /// <summary>
    /// Values sent to the cloud seal service.
    /// </summary>
    public static class SoftEngineConstant
    {
        /// <summary>
        /// The user id of a token request made without a signed-in user.
        /// </summary>
        public const string DefaultPersonID = "00000000";
    }
}
