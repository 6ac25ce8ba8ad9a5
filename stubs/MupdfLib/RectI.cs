// Stand-in for RectI, the integer box of the native MupdfLib wrapper's text selection (the wrapper DLL is not in the repo).
namespace BrimeTor.Util
{
    /// <summary>
    /// A box in pixels from corner (x0, y0) to corner (x1, y1).
    /// </summary>
    public struct RectI
    {
        public int x0;
        public int y0;
        public int x1;
        public int y1;
    }
}
