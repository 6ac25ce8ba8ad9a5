namespace BrimeTor.EventAssist.LinkNode
{
    /// <summary>
    /// One link area of a PDF page: the page, its rectangle in view coordinates, the link's URL
    /// and the data the link carries (signature data for the signature links, else null).
    /// </summary>
    public class LinkNodeInfo
    {
        /// <summary>
        /// Corners of a link area. ury is the top edge the view anchors the box at.
        /// </summary>
        public struct LinkRect
        {
            public float llx;
            public float lly;
            public float urx;
            public float ury;
        }

        public int page;
        public LinkRect position;
        public string url;
        public byte[] data;
    }
}
