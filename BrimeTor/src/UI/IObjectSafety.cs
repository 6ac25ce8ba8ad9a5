using System;
using System.Runtime.InteropServices;

namespace BrimeTor.UI
{
    /// <summary>
    /// The ActiveX safety interface Internet Explorer asks a control for before it lets a page
    /// script it. NewForm and ComApi answer that they are safe for untrusted callers and data.
    /// </summary>
    [ComVisible(true)]
    [Guid("CB5BDC81-93C1-11CF-8F20-00805F2CD064")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObjectSafety
    {
        [PreserveSig]
        void GetInterfaceSafetyOptions(Int32 riid, out Int32 pdwSupportedOptions, out Int32 pdwEnabledOptions);

        [PreserveSig]
        void SetInterfaceSafetyOptions(Int32 riid, Int32 pdwSupportedOptions, Int32 pdwEnabledOptions);
    }
}
