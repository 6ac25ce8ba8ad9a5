using System.Runtime.InteropServices;

namespace BrimeTor.UI
{
    /// <summary>
    /// The event ComApi raises to the hosting page.
    /// </summary>
    [ComVisible(true)]
    [Guid("0B7C4D52-2E6A-4F3C-8A51-9D0E6B1C7F22")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IControlEvents
    {
        [DispId(1)]
        void OnNotify(string data);
    }
}
