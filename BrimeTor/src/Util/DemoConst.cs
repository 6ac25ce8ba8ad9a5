namespace BrimeTor.Util
{
    /// <summary>
    /// Request templates, placeholders and reply codes of the virtual (cloud) seal web service
    /// used by WebServicesUtil. The templates are the Map XML the service answers with.
    /// </summary>
    public class DemoConst
    {
        public const string SIGN_TYPE = "$SIGN_TYPE$";
        public const string USER_ID = "$USER_ID$";
        public const string TOKEN = "$TOKEN$";

        /// <summary>The token and seals are protected by the user's key (PIN).</summary>
        public const string SIGN_TYPE_PIN = "0";
        /// <summary>The request is signed with the card (application) key.</summary>
        public const string SIGN_TYPE_CARD = "1";

        public const string TOKEN_REQUEST_PARS =
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Map><Entry>" +
            "<signType>" + SIGN_TYPE + "</signType><userId>" + USER_ID + "</userId>" +
            "</Entry></Map>";

        public const string SEAL_REQUEST_PARS =
            "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Map><Entry>" +
            "<signType>" + SIGN_TYPE + "</signType><token>" + TOKEN + "</token><userId>" + USER_ID + "</userId>" +
            "</Entry></Map>";

        public const string CLOUD_RET_SUCCESS = "0";
        public const string CLOUD_RET_NOT_REGISTERED = "1";
        public const string CLOUD_RECV_MSG = "云印章服务返回错误码：";
    }
}
