using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrimeTor.Token;
using BrimeTor.Util;

namespace TrayService
{
    /// <summary>
    /// 印章视图：以图片和名称列出当前证书的印章
    /// </summary>
    public class StampControl : UserControl
    {
        private readonly ListView listStamp = new ListView();
        private readonly ImageList imageStamp = new ImageList();

        public StampControl()
        {
            // The ImageList scales every stamp picture to 96×96, whatever its own size.
            imageStamp.ImageSize = new Size(96, 96);
            imageStamp.ColorDepth = ColorDepth.Depth32Bit;
            listStamp.Dock = DockStyle.Fill;
            listStamp.View = View.LargeIcon;
            listStamp.LargeImageList = imageStamp;
            listStamp.BorderStyle = BorderStyle.None;
            Dock = DockStyle.Fill;
            Controls.Add(listStamp);
        }

        //显示印章信息
        public void SetStampInfo(List<OBVAVANStamp> list)
        {
            listStamp.Items.Clear();
            // The images are cleared with the items so that image indexes start from 0 again and
            // line up with the new items.
            imageStamp.Images.Clear();
            if (list == null) return;
            foreach (OBVAVANStamp stamp in list)
            {
                Image image = stamp.ImageBinary == null ? null : ImageUtil.byteArrayToImage(stamp.ImageBinary);
                if (image != null) imageStamp.Images.Add(stamp.ID ?? stamp.Name ?? "", image);
                // The image just added is the last one, so Count - 1 is its index; -1 leaves the
                // item without a picture when there is no image.
                listStamp.Items.Add(new ListViewItem(stamp.Name, image == null ? -1 : imageStamp.Images.Count - 1));
            }
        }
    }
}
