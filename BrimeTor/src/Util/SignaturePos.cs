/*
 * Holds a signature's page number and its rectangle, given as lower-left (lx, ly) and upper-right
 * (rx, ry) corners, plus a list of rectF values that starts empty.
 */
using System.Collections.Generic;

namespace BrimeTor.Util
{
    public class SignaturePos
    {
        public int atPage;
        public float lx;
        public float ly;
        public float rx;
        public float ry;
        public List<rectF> listPos;
        public SignaturePos(int page, float llx, float lly, float urx, float ury)
        {
            listPos = new List<rectF>();
            this.atPage = page;
            this.lx = llx;
            this.ly = lly;
            this.rx = urx;
            this.ry = ury;
        }
    }
}
