using System;

namespace BrimeTor.UI
{
    /// <summary>
    /// The option bits of IObjectSafety.
    /// </summary>
    [Flags]
    public enum INTERFACESAFE
    {
        INTERFACESAFE_FOR_UNTRUSTED_CALLER = 0x00000001,
        INTERFACESAFE_FOR_UNTRUSTED_DATA = 0x00000002
    }
}
