// Stand-in for RectF, the page box the native MupdfLib wrapper returned (the wrapper DLL is not in the repo).
// Also the settings' stamp offset (UserInfo.StampOffset).
namespace BrimeTor.Util
{
    /// <summary>
    /// A box given by its four edges, in PDF points when it is a page box.
    /// </summary>
    public struct RectF
    {
        public float Left;
        public float Top;
        public float Right;
        public float Bottom;
    }
}
