// Stand-in for the seal-server login chooser of another version of the product (SimpleButton's
// "register" button opens it). The sign-in services behind it are not rebuilt: this plain form
// (UnavailableLoginForm) only says so and closes, so the calling code runs on.

namespace BrimeTor.UI.Dialog
{
    public class SelectLoginForm : UnavailableLoginForm
    {
        public SelectLoginForm()
            : base("盖章服务器登录在此版本中不可用。\nSeal server sign-in is not available in this build.",
                "盖章服务器")
        {
        }
    }
}
