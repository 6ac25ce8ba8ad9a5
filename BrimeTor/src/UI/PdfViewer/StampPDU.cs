using System.Drawing;
using BrimeTor;
using BrimeTor.UI.Dialog;
using System.Collections.Generic;
namespace BrimeTor.UI.PdfViewer
{
        /// <summary>
        /// 坐标
        /// </summary>
    public class StampPDU
        {
            /// <summary>
            /// TrustID
            /// </summary>
            public string TrustID;
            /// <summary>
            /// 证书序列号
            /// </summary>
            public string CertSN;
            /// <summary>
            /// 印章GUID
            /// </summary>
            public string Guid;
            /// <summary>
            /// 印章名称
            /// </summary>
            public string StamerName;
            /// <summary>
            /// 印章物理宽度
            /// </summary>
            public string PhysicsWidth;
            /// <summary>
            /// 印章物理高度
            /// </summary>
            public string PhysicsHight;

        /// <summary>
        /// 印章ID
        /// </summary>
        public string StampID;

        /// <summary>
        /// 印章版本类型
        /// </summary>
        public string VersionType;

            /// <summary>
            /// 要盖在哪一页
            /// </summary>
            public int AtPage;
            /// <summary>
            /// 盖章旋转角度
            /// </summary>
            public int Rotation;
            /// <summary>
            /// 盖章图片缩放比例
            /// </summary>
            public float ZoomLevel;
            /// <summary>
            /// 印章图片
            /// </summary>
            public Image Image;
            /// <summary>
            /// 印章图片二进制
            /// </summary>
            public byte[] ImageBinary;

            #region -------------左下角坐标
            /// <summary>
            /// 盖章位置X(PDF坐标系)
            /// </summary>
            private float m_X;
            /// <summary>
            /// X and Y are the lower-left corner in PDF page coordinates and are set only by the
            /// constructors and SetPosition.
            /// </summary>
            public float X
            {
                get { return this.m_X; }
            }
            /// <summary>
            /// 盖章位置Y(PDF坐标系)
            /// </summary>
            private float m_Y;
            public float Y
            {
                get { return this.m_Y; }
            }

            /// <summary>
            /// 图片宽度(PDF坐标系)
            /// </summary>
            private float m_Width;
            public float Width
            {
                get { return this.m_Width; }
            }
            /// <summary>
            /// 图片高度(PDF坐标系)
            /// </summary>
            private float m_Height;
            public float Height
            {
                get { return this.m_Height; }
            }

            #endregion

            #region -------------中心坐标
            /// <summary>
            /// 中心X
            /// </summary>
            public float centerX;
            /// <summary>
            /// 中心Y
            /// </summary>
            public float centerY;
            #endregion

            #region ------------骑缝印 简单配置
            /// <summary>
            /// 页码列表，0基准
            /// </summary>
            public List<int> listPages;
            #endregion

            /// <summary>
            /// 构造方法
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <param name="width"></param>
            /// <param name="height"></param>
            public StampPDU(float x,float y,float width,float height)
            {
                this.m_X = x;
                this.m_Y = y;
                this.m_Width = width;
                this.m_Height = height;
            }
            /// <summary>
            /// 根据页面信息计算实际位置
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <param name="width"></param>
            /// <param name="height"></param>
            /// <param name="pdu"></param>
            public StampPDU(float x, float y, float width, float height, PagePDU pdu)
            {
                // Turns a top-left screen-style position into PDF space, where Y grows upward from
                // the page bottom.
                float pageHeight = pdu.PageHeight;
                // Negative rotations are normalised into 0..359; note this changes the Rotation on
                // the passed page object.
                if (pdu.Rotation < 0)
                {
                    pdu.Rotation = pdu.Rotation + 360;
                }

                // For quarter turns the page's width serves as its visual height; e.g. width 595,
                // y 100 gives Y 495.
                if (pdu.Rotation == 90 || pdu.Rotation == 270)
                {
                    pageHeight = pdu.PageWidth;
                    this.m_X = x;
                    this.m_Y = pageHeight - y;
                }
                else if(pdu.Rotation==180)
                {
                    // At 180 degrees X mirrors across the page; page width 595, x 100, width 50
                    // gives X 445, and Y becomes y minus height.
                    this.m_X =pdu.PageWidth-x-width;
                    this.m_Y =(y-height);
                }
                else
                {
                    this.m_X = x;
                    // Upright page: height 842 and y 100 give Y 742.
                    this.m_Y =(pageHeight - y);
                }
                
                this.m_Width = width;
                this.m_Height = height;
            }

            /// <summary>
            /// 设置大小
            /// </summary>
            /// <param name="width"></param>
            /// <param name="height"></param>
            public void SetSize(float width,float height)
            {
                // Only stores the size; position is not adjusted, so the lower-left corner stays
                // fixed.
                this.m_Width= width;
                this.m_Height= height;
            }

            /// <summary>
            /// 设置位置
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            public void SetPosition(float x,float y)
            {
                // Values are taken as PDF coordinates as they are, with no rotation handling.
                this.m_X = x;
                this.m_Y = y;
            }
        }
}
