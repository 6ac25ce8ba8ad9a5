namespace BrimeTor.Signer
{
    /// <summary>
    /// Where a signature field sits: page number and rectangle.
    /// </summary>
    public class fieldPosition
    {
        public int page;

        public float left;

        public float bottom;

        public float right;

        public float top;

        public fieldPosition(int page, float left, float bottom, float right, float top)
        {
            this.page = page;
            this.left = left;
            this.bottom = bottom;
            this.right = right;
            this.top = top;
        }
    }
}
