/*
 * Defines a popup form that, when constructed, positions itself by screen, applies a faded
 * background through DCWinUIMgr and stores itself in the static Instance.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;

using BrimeTor.Common.CryptoApi;
using BrimeTor.WinApp.UI;
using BrimeTor.Token;
using BrimeTor.UI.Dialog;
using BrimeTor.Common.FitImage;

namespace BrimeTor.UI.UsbSign
{
    /// <summary>
    /// 描述：usb印章管理界面
    ///       用于管理客户端所有的印章
    /// </summary>
    public partial class UsbSignForm : PopupForm
    {
        public static UsbSignForm Instance;

        /// <summary>
        /// 构造函数
        /// </summary>
        public UsbSignForm()
        {
            InitializeComponent();

            this.SetDefaultStyle();
            // Instance keeps pointing at the latest constructed form until another one replaces
            // it.
            Instance = this;
        }

        /// <summary>
        /// 样式调整
        /// </summary>
        protected void SetDefaultStyle()
        {
            // Positioning runs before the background is applied.
            this.setPositionByScreen();

            // 背景图片
            BrimeTor.Lib.Resource.DCWinUIMgr.Instance.SetWinFadeBackGround(this, true);
        }
    }
}
