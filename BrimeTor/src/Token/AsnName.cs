namespace BrimeTor.Token
{
    /// <summary>
    /// Names of the basic-info items read from the token; AsnNameString gives their text.
    /// </summary>
    public enum AsnName
    {
        //证书校验方式
        SIGNET_TRUSTID,
        //证书序列号
        SIGNET_SN
    }
}
