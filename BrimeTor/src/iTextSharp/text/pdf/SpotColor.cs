using System;
using System.Security.Cryptography.Xml;
using System.Security.Cryptography.X509Certificates;

using System.Runtime.CompilerServices;


namespace iTextSharp.text.pdf
{
    /**
    * This is a Color that represents a spot color.
    * <P>
    * <the>{@link SpotColor#getTint() gettint}</the> returns a parameter between 0 and 1.
    * If 0 then <the>{@link SpotColor#getPdfSpotColor() } getPdfSpotColor}.getAlternativeCS</the> is set to white, if 1 the the colors defined in <the>{@link SpotColor#getPdfSpotColor() } getPdfSpotColor}.getAlternativeCS</the> are used.
    * If <the>{@link SpotColor#getPdfSpotColor() } getPdfSpotColor}.getAlternativeCS</the> was CMYK, the the values for CMYK are:
    * <P>
    * <ul type=disc>
    *     <li>cyan = (CMYK cyan) * tint  + (1 - tint)
    *     <li>magenta = (CMYK magenta) * tint + (1 - tint) 
    *     <li>yellow = (CMYK yellow) * tint + (1 - tint) 
    *     <li>black = (CMYK black) *tint + (1 - tint)
    * </ul>
    */
    public class SpotColor : ExtendedColor
    {
        /** the color value */
        private PdfSpotColor value;

        /** the intensity */
        private float tint;

        /**
        * Returns the PdfSpotColor.
        */
        public virtual PdfSpotColor PdfSpotColor
        {
            // Returns the stored instance itself, not a copy.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return value;
            }
        }

        /**
        * Returns the intensity.
        */
        public virtual float Tint
        {
            // The getter hands back the stored tint as is and does no clamping to 0..1.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.tint;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(Object obj)
        {
            // Colours are equal only with equal PdfSpotColor and exactly equal tint, so 0.5f and
            // 0.50001f differ.
            return (obj is SpotColor && ((SpotColor)obj).value.Equals(this.value) && ((SpotColor)obj).tint == this.tint);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // Built from the same two fields as Equals, so equal colours hash alike.
            return value.GetHashCode() ^ tint.GetHashCode();
        }
    }
}
