// Stand-in for the cloud-seal login form of another version of the product (StampModeControl
// opens it when the stamp type is the cloud seal). The cloud sign-in service is not rebuilt: this
// plain form (UnavailableLoginForm) only says so and closes, so the calling code runs on.

namespace BrimeTor.UI.Dialog
{
    public class CloudLoginForm : UnavailableLoginForm
    {
        public CloudLoginForm()
            : base("云印章登录在此版本中不可用。\nCloud seal sign-in is not available in this build.",
                "云印章")
        {
        }
    }
}
