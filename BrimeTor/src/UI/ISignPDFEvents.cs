using System.Runtime.InteropServices;

namespace BrimeTor.UI
{
    /// <summary>
    /// The events NewForm raises to the hosting page; each hands over one string.
    /// </summary>
    [ComVisible(true)]
    [Guid("6E8E3A1B-5C1D-4E9B-9C2A-3F1B7D2E4A10")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface ISignPDFEvents
    {
        [DispId(1)]
        void AfterDelSignature(string data);

        [DispId(2)]
        void AfterSignPDF(string data);

        [DispId(3)]
        void AfterUploadFile(string data);

        [DispId(4)]
        void AfterOpenFile(string data);
    }
}
