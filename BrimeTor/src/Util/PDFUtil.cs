/*
 * Collects every character drawn on one PDF page together with its box, through iTextSharp's text
 * parser. The parser hands text chunks to CharPositionRenderListener.RenderText, which splits each
 * chunk into single characters. Each character and its box go into one shared ContentPosition, and
 * the caller reads both back through GetContentPosition. Each listener is built for one page, and
 * that page number is stamped into every box.
 */
using iTextSharp.text.pdf.parser;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.util;

namespace BrimeTor.Util
{
    public class CharPositionRenderListener : IRenderListener
    {
        private int pageNum;
        private ContentPosition contentPosition = null;
        public CharPositionRenderListener(int pageNum)
        {
            this.pageNum = pageNum;
            this.contentPosition = new ContentPosition(pageNum);
        }

        /// <summary>
        /// 划重点！文字监听器内容
        /// </summary>
        /// <param name="renderInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RenderText(TextRenderInfo renderInfo)
        {
            // The chunk is broken into one render info per glyph, so each character gets its own
            // box.
            List<TextRenderInfo> list = renderInfo.GetCharacterRenderInfos() as List<TextRenderInfo>;
            foreach (TextRenderInfo renderInfo2 in list)
            {
                string textPart = renderInfo2.GetText();
                // Only the last character of a multi-character part is kept, so each loop step
                // adds at most one character to the text.
                if (textPart.Length > 1)
                {
                    textPart = textPart.Substring(textPart.Length - 1, 1);
                }

                // The position comes from the ascent line, a horizontal segment across the top of
                // the glyph, so its bounding box usually has zero height.
                RectangleJ startPoint = renderInfo2.GetAscentLine().GetBoundingRectange();
                RectangleJ endPoint = renderInfo2.GetDescentLine().GetBoundingRectange();

                float x = (float)startPoint.X; //X
                float y = (float)startPoint.Y; //Y
                float width = (float)(startPoint.Width == 0 ? startPoint.Height : startPoint.Width); //Width
                float height = (float)startPoint.Height;
                // With zero height, the gap between the ascent and descent lines is used instead:
                // for ascent Y 712 and descent Y 700, the height is 12.
                if (startPoint.Height == 0)
                {
                    height = Math.Abs(startPoint.Y - endPoint.Y);
                }
                contentPosition.addContent(textPart);
                // Each entry is laid out as {page, x, y, width, height}. Entry i lines up with
                // character i of the text as long as every part is exactly one character.
                contentPosition.addPosition(new float[] { pageNum, x, y, width, height });
            }
        }

        /// <summary>
        /// Block boundaries and images are not tracked, and these empty callbacks only fill out the
        /// interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void BeginTextBlock()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void EndTextBlock()
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void RenderImage(ImageRenderInfo arg0)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int GetPageNum()
        {
            return pageNum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ContentPosition GetContentPosition()
        {
            return contentPosition;
        }
    }

    /// <summary>
    /// Accumulates one page's text in a StringBuilder next to a list of boxes, both appended in the
    /// same order.
    /// </summary>
    public class ContentPosition
    {
        int pageNum;
        StringBuilder contentBuilder;
        List<float[]> charPosition;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ContentPosition(int pageNum)
        {
            this.pageNum = pageNum;
            contentBuilder = new StringBuilder();
            charPosition = new List<float[]>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public int getPageNum()
        {
            return this.pageNum;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public StringBuilder getContentBuilder()
        {
            return this.contentBuilder;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void addContent(string content)
        {
            // Append returns the same builder, so the assignment keeps the existing instance.
            this.contentBuilder = this.contentBuilder.Append(content);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<float[]> getCharPositions()
        {
            return this.charPosition;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void addPosition(float[] position)
        {
            this.charPosition.Add(position);
        }
    }
}
