// Stand-in for ImageSize, the size of the page image the native MupdfLib wrapper last rendered (the wrapper DLL is not in the repo).
namespace BrimeTor.Util
{
    /// <summary>
    /// Pixel size of a rendered page image.
    /// </summary>
    public struct ImageSize
    {
        public int Width;
        public int Height;
    }
}
