/*
 * Holds a placeholder's name, trust ID and rectangle, which are set once in the constructor and
 * cannot be reassigned from outside.
 */
using iTextSharp.text;

namespace BrimeTor.Signer
{
    public class PlaceHolder
    {
        public string Name { get; private set; }
        public string TrustId { get; private set; }
        public Rectangle Rect { get; private set; }

        public PlaceHolder(string name, string trustId, Rectangle rect)
        {
            Name = name;
            TrustId = trustId;
            Rect = rect;
        }
    }
}
