using System.Runtime.InteropServices;

namespace BrimeTor.UI
{
    /// <summary>
    /// Marks the classes a web page hosts in Internet Explorer (NewForm, ComApi). It has no
    /// members: the two share nothing but being hosted.
    /// </summary>
    [ComVisible(true)]
    public interface IIEProperty
    {
    }
}
