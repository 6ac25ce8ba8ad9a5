namespace BrimeTor.Util
{
    /// <summary>
    /// Seal modes compared with UserInfo.GetSealMode(). Soft protection signs with the token
    /// (ISigner.SignByKey), as PDFSigner.HardSign does in TOKEN_MODE; other modes sign through the
    /// certificate store.
    /// </summary>
    public class SealModeConst
    {
        public const string 软保护 = BrimeTor.UI.Dialog.AppPreferences.TOKEN_MODE;
    }
}
