// Stands in for iTextSharp 5's iTextSharp.text.pdf.parser.TextRenderInfo, which the LGPL port
// lacks. One instance is one text-showing operation (Tj/TJ/'/") of a page, made from the letters
// PdfPig 0.1.16 reads for it; its lines are in user space like 5.x's (PdfPig gives positions on the
// page as shown, turned by /Rotate and moved by the crop box; toUser takes them back): the baseline,
// and the ascent and descent lines from the font's ascent and descent (PdfPig's loose glyph box).
using System.Collections.Generic;
using System.Text;
using PigLetter = UglyToad.PdfPig.Content.Letter;
using PigPoint = UglyToad.PdfPig.Core.PdfPoint;
using PigMatrix = UglyToad.PdfPig.Core.TransformationMatrix;

namespace iTextSharp.text.pdf.parser
{
    public class TextRenderInfo
    {
        private readonly IList<PigLetter> letters;
        private readonly PigMatrix toUser;

        internal TextRenderInfo(IList<PigLetter> letters, PigMatrix toUser)
        {
            this.letters = letters;
            this.toUser = toUser;
        }

        public string GetText()
        {
            StringBuilder sb = new StringBuilder();
            foreach (PigLetter letter in letters)
            {
                sb.Append(letter.Value);
            }
            return sb.ToString();
        }

        public LineSegment GetBaseline()
        {
            return Line(toUser.Transform(letters[0].StartBaseLine), toUser.Transform(letters[letters.Count - 1].EndBaseLine));
        }

        public LineSegment GetAscentLine()
        {
            return Line(toUser.Transform(letters[0].GlyphRectangleLoose).TopLeft, toUser.Transform(letters[letters.Count - 1].GlyphRectangleLoose).TopRight);
        }

        public LineSegment GetDescentLine()
        {
            return Line(toUser.Transform(letters[0].GlyphRectangleLoose).BottomLeft, toUser.Transform(letters[letters.Count - 1].GlyphRectangleLoose).BottomRight);
        }

        // One TextRenderInfo per letter of this one, in drawing order.
        public List<TextRenderInfo> GetCharacterRenderInfos()
        {
            List<TextRenderInfo> list = new List<TextRenderInfo>(letters.Count);
            foreach (PigLetter letter in letters)
            {
                list.Add(new TextRenderInfo(new[] { letter }, toUser));
            }
            return list;
        }

        private static LineSegment Line(PigPoint start, PigPoint end)
        {
            return new LineSegment((float)start.X, (float)start.Y, (float)end.X, (float)end.Y);
        }
    }
}
