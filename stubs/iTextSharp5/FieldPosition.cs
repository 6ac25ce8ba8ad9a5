// Stands in for iTextSharp 5's AcroFields.FieldPosition (a nested class the LGPL port lacks; its
// GetFieldPositions returns float[]). Filled by Its5Names' AcroFields.GetFieldPositionList.
namespace iTextSharp.text.pdf
{
    public class FieldPosition
    {
        public int page;
        public Rectangle position;
    }
}
