namespace BrimeTor.Signer.Resources
{
    /// <summary>
    /// Texts of the signing errors.
    /// </summary>
    internal static class Language
    {
        internal const string ErrorSignMemory = "内存不足，签章失败";
    }
}
