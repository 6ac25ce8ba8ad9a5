using System.Runtime.InteropServices;

namespace TrayService
{
    partial class AutoStartUtil
    {
        /// <summary>
        /// 系统的快捷方式COM类(CLSID_ShellLink)，通过IShellLink读写.lnk文件
        /// </summary>
        [ComImport, Guid("00021401-0000-0000-C000-000000000046")]
        internal class ShellLink
        {
        }
    }
}
