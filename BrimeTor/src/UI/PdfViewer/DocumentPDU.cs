/*
 * Keeps the layout of the open PDF as one vertical column of pages, along with the list of stamps
 * and which of them is current. InitPagePDUs reads page sizes from the viewer's PDF, taken from
 * the in-memory buffer or from the file, and builds one PagePDU per page. Each page is stacked
 * under the previous one while the widest width and the total height are tracked. GetMaxPagePDU
 * then picks the widest page. Stamps are looked up by Guid in ListStampPDU.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// Descripción breve de DocumentPDU.
    /// </summary>
    public class DocumentPDU
    {
        // Kinds of signing (the reason PDFSigner passes to Sign_Internal); they also begin the
        // names of the signature fields made for them.
        public const string PDF_SIGN_FIELD_SIGN_ONE = "SIGN_ONE_";
        public const string PDF_SIGN_FIELD_SIGN_BLANK = "SIGN_BLANK_";
        public const string PDF_SIGN_FIELD_SIGN_PDFSPC = "SIGN_PDFSPC_";
        public const string PDF_SIGN_FIELD_SIGN_LOCATION = "Trust_Blank_Location";
        // Version types of a stamp: an SM2 seal signature (GM/T 0031, the word SESSigner branches on),
        // or a PKCS#7 signature.
        public const string SIGN_TYPE_SIGN_SM2 = "GMSign";
        public const string SIGN_TYPE_STAMP = "STAMP";
        public PagePDU[] PagePDUs;
        //当前印章
        public StampPDU StampPDU;
        //最大一页的信息
        public PagePDU MaxPDU = null;

        //PS印章
        public List<StampPDU> PSStampPDU;
        //印章列表
        public List<StampPDU> ListStampPDU;
        //当前印章索引
        private int stampIndex = 0;

        /// <summary>
        /// The setter wraps any value at or past ListStampPDU.Count back to 0. For example, with 3
        /// stamps, setting 3 gives 0. Negative values are stored unchanged.
        /// </summary>
        public int StampIndex
        {
            get { return stampIndex; } 
            set { 
                stampIndex = value;
                if (stampIndex >= ListStampPDU.Count) {
                    stampIndex = 0;
                }
            }
        }
        //内容宽度
        public float BookWidth = 0;
        //内容高度
        public float BookHeight = 0;

        public DocumentPDU()
        {
            // Both lists start empty here, so StampIndex and GetStampPdu can read Count without a
            // null check.
            PSStampPDU = new List<StampPDU>();
            ListStampPDU = new List<StampPDU>();
        }

        //相邻页的间距大小
        public static int PageSpace
        {
            get { return 4; }
        }

        public static int PageMargin
        {
            get { return 0; }
        }

        //初始化每一页的坐标信息
        public void InitPagePDUs(int pagetotal, int currentdpi)
        {
            PagePDUs = new PagePDU[pagetotal];

            // Sizes are read only for the first realNums pages, capped by DefaultMaxPageCount,
            // which limits how many pages get parsed.
            int preNums = Util.UserInfo.DefaultMaxPageCount;
            int realNums = pagetotal > preNums ? preNums : pagetotal;
            List<Size> pageSizes = null;
            if (PdfViewControl.Instance.BufferMode)
            {
                pageSizes = BrimeTor.UI.ImageProduct.PdfParseHelper.GetPDFPageSizes(PdfViewControl.Instance.DocData, PdfViewControl.Instance.DocDataGuid, PdfViewControl.Instance.M_Password, realNums);
            }
            else
            {
                pageSizes = BrimeTor.UI.ImageProduct.PdfParseHelper.GetPDFPageSizes(PdfViewControl.Instance.M_OriginalFileName, PdfViewControl.Instance.M_Password, realNums);
            }
            float Y = 0;
            BookWidth = 0;
            int realIndex = 0;
            for (int i = 0; i < pagetotal; i++)
            {
                int at = i + 1;

                PagePDU pagepdu = new PagePDU();

                pagepdu.AtPage = at;
                pagepdu.Rotation = 0;

                // Pages past the cap reuse the size of the first page. With 50 pages and a cap of
                // 20, pages 21 to 50 all take page 1's size.
                realIndex = i < realNums ? i : 0;
                pagepdu.PageWidth = pageSizes[realIndex].Width;
                pagepdu.PageHeight = pageSizes[realIndex].Height;

                // Y is the top of this page, the sum of the heights of all earlier pages, with no
                // PageSpace gap added. With heights 1100 and 850, Y is 0 and then 1100, and
                // BookHeight ends at 1950.
                pagepdu.Y = Y;

                PagePDUs[i] = pagepdu;

                if (pagepdu.PageWidth > BookWidth)
                {
                    BookWidth = pagepdu.PageWidth;
                }

                Y = Y + pagepdu.PageHeight;

            }
            BookHeight = Y;
            // MaxPDU is computed only after every page has been filled in, because GetMaxPagePDU
            // scans all of PagePDUs.
            MaxPDU = GetMaxPagePDU();
        }

        // 存储最大一页内容的信息
        public PagePDU GetMaxPagePDU()
        {
            // The first pass finds the largest width and the second returns the first page with
            // that width, so ties go to the earliest page. If no page matches, the final line
            // returns the first page.
            int pagetotal = PagePDUs.Length;

            // 第一步，找到最大宽度
            float maxW = 0;
            PagePDU pagepdu = null;
            for (int i = 0; i < pagetotal; i++)
            {
                pagepdu = PagePDUs[i];
                maxW = maxW > pagepdu.PageWidth ? maxW : pagepdu.PageWidth;
            }

            // 第二步，已找到的最大宽度，再找到最大宽度对应的对象（第一个）
            for (int j = 0; j < pagetotal; j++)
            {
                pagepdu = PagePDUs[j];
                if (pagepdu.PageWidth == maxW)
                    return PagePDUs[j];
            }

            return PagePDUs[0];

        }

        /// <summary>
        /// 查找一个图章
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public StampPDU GetStampPdu(string key)
        {
            // This is a linear search that returns the first stamp whose Guid equals key, or null
            // when none does.
            for (int i = 0; i < ListStampPDU.Count; i++)
            {
                StampPDU pdu = ListStampPDU[i];
                if (pdu.Guid == key)
                {
                    return pdu;
                }
            }
            return null;
        }

    }
}
