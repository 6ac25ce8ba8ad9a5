using BrimeTor.Global;

namespace BrimeTor.Common
{
    /// <summary>
    /// SubFilters of the GM and GB seal signatures; the same names VerifierFactory uses to pick
    /// GMVerify and GBVerify.
    /// </summary>
    public static class SignType
    {
        public const string GM_TRUST = GlobalValue.SES_GM;

        public const string GM_TIME = GlobalValue.SES_GM2;

        public const string GB_TRUST = GlobalValue.SES_GB;

        public const string GB_TIME = GlobalValue.SES_FM;
    }
}
