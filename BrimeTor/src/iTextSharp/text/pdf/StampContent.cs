using System.Runtime.CompilerServices;

namespace iTextSharp.text.pdf
{
    /** This class represents the actual content in a stamping operation.
    * It adds an indirection level that allows reusing the original content
    * stream, adding more pages and even having a few patterns.
    */

    public class StampContent : PdfContentByte
    {

        /// <summary>
        /// The page being stamped. Its pageN decides where annotations land.
        /// </summary>
        internal PdfStamperImp.PageStamp ps;
        internal PageResources pageResources;

        /// <summary>
        /// writer is the stamper passed to base, which the casts to PdfStamperImp rely on.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal StampContent(PdfStamperImp stamper, PdfStamperImp.PageStamp ps)
            : base(stamper)
        {
            this.ps = ps;
            // Taken from ps, so every StampContent for the same page shares one PageResources.
            pageResources = ps.pageResources;
        }


        //----------------------------------------------------------
        //*** 此处以下为 PdfContentByte 的派生方法 
        //-----------------------------------------------------------

        //link 批注
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetAction(PdfAction action, float llx, float lly, float urx, float ury)
        {
            ((PdfStamperImp)writer).AddAnnotation(writer.CreateAnnotation(llx, lly, urx, ury, action, null), ps.pageN);

        }

        //重载 duplicate 方法
        public override PdfContentByte Duplicate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The copy shares ps and its resources, so resources added through it land on the
                // same page.
                return new StampContent((PdfStamperImp)writer, ps);
            }
        }

        internal override PageResources PageResources
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return pageResources;
            }
        }

        /// <summary>
        /// Annotations are added to page ps.pageN.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal override void AddAnnotation(PdfAnnotation annot)
        {
            ((PdfStamperImp)writer).AddAnnotation(annot, ps.pageN);
        }
    }
}
