// Stands in for iTextSharp 5's iTextSharp.text.pdf.parser.LineSegment (a line in user space, such
// as the baseline of a piece of text), which the LGPL port lacks. TextRenderInfo makes it.
using System;

namespace iTextSharp.text.pdf.parser
{
    public class LineSegment
    {
        private readonly float x1;
        private readonly float y1;
        private readonly float x2;
        private readonly float y2;

        public LineSegment(float x1, float y1, float x2, float y2)
        {
            this.x1 = x1;
            this.y1 = y1;
            this.x2 = x2;
            this.y2 = y2;
        }

        public float GetLength()
        {
            return (float)Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }

        // The smallest upright rectangle holding both ends (5.x spelling "Rectange" kept).
        public RectangleJ GetBoundingRectange()
        {
            float x = Math.Min(x1, x2);
            float y = Math.Min(y1, y2);
            return new RectangleJ(x, y, Math.Max(x1, x2) - x, Math.Max(y1, y2) - y);
        }
    }
}
