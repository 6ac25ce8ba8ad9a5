namespace BrimeTor.Token
{
    /// <summary>
    /// Results of the token library's stamp calls (getStampList, getStampInfo); the same codes
    /// TokenReader.ErrCode gives.
    /// </summary>
    public static class StampHelper
    {
        public enum obvavanTF_Result
        {
            obvavanTF_SUCCESS = (int)TokenReader.ErrCode.ERR_OK,
            /// <summary>
            /// The buffer was too small; the needed length is returned in the size argument.
            /// </summary>
            obvavanTF_ERR_INTERNAL_BUFFER_NOT_ENOUGH = (int)TokenReader.ErrCode.ERR_BUFFER_LACK
        }
    }
}
