// Stands in for iTextSharp 5's iTextSharp.text.pdf.parser.RectangleJ (a rectangle in user space,
// X/Y the lower-left corner), which the LGPL port lacks. LineSegment.GetBoundingRectange makes it.
namespace iTextSharp.text.pdf.parser
{
    public class RectangleJ
    {
        public RectangleJ(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public float X { get; set; }

        public float Y { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }
    }
}
