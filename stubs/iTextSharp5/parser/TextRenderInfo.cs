// Stands in for iTextSharp 5's iTextSharp.text.pdf.parser.TextRenderInfo, which the LGPL port
// lacks. One instance is one text-showing operation (Tj/TJ/'/") of a page, made from the letters
// PdfPig 0.1.16 reads for it; its lines are in user space like 5.x's: the baseline, and the ascent
// and descent lines from the font's ascent and descent (PdfPig's loose glyph box).
using System.Collections.Generic;
using System.Text;
using PigLetter = UglyToad.PdfPig.Content.Letter;
using PigPoint = UglyToad.PdfPig.Core.PdfPoint;

namespace iTextSharp.text.pdf.parser
{
    public class TextRenderInfo
    {
        private readonly IList<PigLetter> letters;

        internal TextRenderInfo(IList<PigLetter> letters)
        {
            this.letters = letters;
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
            return Line(letters[0].StartBaseLine, letters[letters.Count - 1].EndBaseLine);
        }

        public LineSegment GetAscentLine()
        {
            return Line(letters[0].GlyphRectangleLoose.TopLeft, letters[letters.Count - 1].GlyphRectangleLoose.TopRight);
        }

        public LineSegment GetDescentLine()
        {
            return Line(letters[0].GlyphRectangleLoose.BottomLeft, letters[letters.Count - 1].GlyphRectangleLoose.BottomRight);
        }

        // One TextRenderInfo per letter of this one, in drawing order.
        public List<TextRenderInfo> GetCharacterRenderInfos()
        {
            List<TextRenderInfo> list = new List<TextRenderInfo>(letters.Count);
            foreach (PigLetter letter in letters)
            {
                list.Add(new TextRenderInfo(new[] { letter }));
            }
            return list;
        }

        private static LineSegment Line(PigPoint start, PigPoint end)
        {
            return new LineSegment((float)start.X, (float)start.Y, (float)end.X, (float)end.Y);
        }
    }
}
