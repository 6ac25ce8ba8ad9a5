using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace BrimeTor.Util
{
    /// <summary>
    /// Stamp image work for signing: PNG bytes of a bitmap, and the cut of a seal image into
    /// upright strips for a page-seam (riding) stamp, one strip per page.
    /// </summary>
    public class DealImage
    {
        public static byte[] GetByteImage(Bitmap image)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, ImageFormat.Png);
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Cuts the image left to right into count strips of equal width (the last one takes the
        /// remainder), each as tall as the image.
        /// </summary>
        public static List<Bitmap> SpilitImage(Bitmap image, int count)
        {
            List<Bitmap> list = new List<Bitmap>();
            if (count < 1)
            {
                count = 1;
            }
            int stripWidth = Math.Max(1, image.Width / count);
            for (int i = 0; i < count; i++)
            {
                int x = Math.Min(i * stripWidth, image.Width - 1);
                int width = (i == count - 1) ? image.Width - x : stripWidth;
                Bitmap strip = new Bitmap(Math.Max(1, width), image.Height, PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(strip))
                {
                    g.Clear(Color.Transparent);
                    g.DrawImage(image, new Rectangle(0, 0, strip.Width, strip.Height),
                        new Rectangle(x, 0, strip.Width, image.Height), GraphicsUnit.Pixel);
                }
                list.Add(strip);
            }
            return list;
        }
    }
}
