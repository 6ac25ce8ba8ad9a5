using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using QRCoder;

/// <summary>
/// Image helpers shared by the viewer, the dialogs, the stamp readers and the signers: byte
/// conversion, copies, transparency, QR codes, text images, stamp cursors and screen DPI.
/// </summary>
public class ImageUtil
{
    public static Image byteArrayToImage(byte[] data)
    {
        // No data, no image: StampBox.PDU asks this for a signature box, whose PDU has no picture.
        if (data == null)
        {
            return null;
        }
        // GDI+ keeps reading from the stream for the life of the image, so it stays open.
        MemoryStream ms = new MemoryStream(data);
        return Image.FromStream(ms);
    }

    /// <summary>
    /// PNG bytes of the image, so transparency survives.
    /// </summary>
    public static byte[] ImageToBytes(Image image)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            using (Bitmap copy = new Bitmap(image))
            {
                copy.Save(ms, ImageFormat.Png);
            }
            return ms.ToArray();
        }
    }

    public static Image CloneImage(Image image)
    {
        if (image == null)
        {
            return null;
        }
        return new Bitmap(image);
    }

    /// <summary>
    /// A copy of the image drawn at width x height.
    /// </summary>
    public static Image CloneImage(Image image, int width, int height)
    {
        if (image == null)
        {
            return null;
        }
        Bitmap bmp = new Bitmap(Math.Max(1, width), Math.Max(1, height), PixelFormat.Format32bppArgb);
        using (Graphics g = Graphics.FromImage(bmp))
        {
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.SmoothingMode = SmoothingMode.HighQuality;
            g.PixelOffsetMode = PixelOffsetMode.HighQuality;
            g.Clear(Color.Transparent);
            g.DrawImage(image, new Rectangle(0, 0, bmp.Width, bmp.Height));
        }
        return bmp;
    }

    /// <summary>
    /// A copy of the image with every pixel's alpha multiplied by alpha (0 to 1).
    /// </summary>
    public static Image TransparentImage(Image image, float alpha)
    {
        Bitmap bmp = new Bitmap(image.Width, image.Height, PixelFormat.Format32bppArgb);
        ColorMatrix matrix = new ColorMatrix();
        matrix.Matrix33 = alpha;
        using (ImageAttributes attributes = new ImageAttributes())
        using (Graphics g = Graphics.FromImage(bmp))
        {
            attributes.SetColorMatrix(matrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            g.Clear(Color.Transparent);
            g.DrawImage(image, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, image.Width, image.Height,
                GraphicsUnit.Pixel, attributes);
        }
        return bmp;
    }

    /// <summary>
    /// QR code of text (UTF-8). scale is the size of one module in pixels; errorCorrect is the
    /// correction level 0 = L, 1 = M, 2 = Q, 3 and above = H. The PNG is written to stream (left at
    /// position 0) and returned as an iTextSharp image; null when the code cannot be made.
    /// </summary>
    public static iTextSharp.text.Image GetQRCodeImage(string text, float scale, int errorCorrect, ref Stream stream)
    {
        try
        {
            QRCodeGenerator.ECCLevel ecc;
            switch (errorCorrect)
            {
                case 0: ecc = QRCodeGenerator.ECCLevel.L; break;
                case 1: ecc = QRCodeGenerator.ECCLevel.M; break;
                case 2: ecc = QRCodeGenerator.ECCLevel.Q; break;
                default: ecc = errorCorrect < 0 ? QRCodeGenerator.ECCLevel.M : QRCodeGenerator.ECCLevel.H; break;
            }
            int pixelsPerModule = Math.Max(1, (int)Math.Round(scale));
            byte[] png;
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(text, ecc, true))
            using (QRCode code = new QRCode(data))
            using (Bitmap bmp = code.GetGraphic(pixelsPerModule, Color.Black, Color.White, true))
            using (MemoryStream ms = new MemoryStream())
            {
                bmp.Save(ms, ImageFormat.Png);
                png = ms.ToArray();
            }
            if (stream == null)
            {
                stream = new MemoryStream();
            }
            stream.Write(png, 0, png.Length);
            stream.Position = 0;
            return iTextSharp.text.Image.GetInstance(png);
        }
        catch (Exception ex)
        {
            SystemLogger.Log("GetQRCodeImage", ex);
            return null;
        }
    }

    /// <summary>
    /// The text drawn in color at fontSize points on a transparent image, turned angle degrees
    /// anticlockwise; the image is just large enough to hold the turned text.
    /// </summary>
    public static Image CreateImageByText(string text, Color color, int fontSize, int angle = 45)
    {
        using (Font font = new Font(SystemFonts.DefaultFont.FontFamily, Math.Max(1, fontSize), FontStyle.Regular, GraphicsUnit.Point))
        {
            SizeF textSize;
            using (Bitmap probe = new Bitmap(1, 1))
            using (Graphics pg = Graphics.FromImage(probe))
            {
                textSize = pg.MeasureString(text, font);
            }
            double rad = angle * Math.PI / 180.0;
            double cos = Math.Abs(Math.Cos(rad));
            double sin = Math.Abs(Math.Sin(rad));
            int width = Math.Max(1, (int)Math.Ceiling(textSize.Width * cos + textSize.Height * sin));
            int height = Math.Max(1, (int)Math.Ceiling(textSize.Width * sin + textSize.Height * cos));

            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            using (SolidBrush brush = new SolidBrush(color))
            {
                g.Clear(Color.Transparent);
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.TextRenderingHint = TextRenderingHint.AntiAlias;
                g.TranslateTransform(width / 2f, height / 2f);
                g.RotateTransform(-angle);
                g.DrawString(text, font, brush, -textSize.Width / 2f, -textSize.Height / 2f);
            }
            return bmp;
        }
    }

    /// <summary>
    /// A cursor showing the bitmap with its hot spot in the middle, so a stamp lands centred where
    /// the user clicks. name is kept in the cursor's Tag.
    /// </summary>
    public static Cursor GetCursor(Bitmap bitmap, string name)
    {
        Cursor cursor;
        if (Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
            cursor = new Cursor(bitmap.GetHicon());
        }
        else
        {
            using (MemoryStream ms = new MemoryStream(BuildCursorFile(bitmap)))
            {
                cursor = new Cursor(ms);
            }
        }
        cursor.Tag = name;
        return cursor;
    }

    /// <summary>
    /// A .cur file (one 32-bit image) for the bitmap. Mono's X11 driver makes a cursor only when its width is a
    /// multiple of 8, and reads a size of 256 as 0: the bitmap is drawn in the middle of the next such size,
    /// shrunk to fit 248 x 248 when larger, so its centre stays the hot spot.
    /// </summary>
    private static byte[] BuildCursorFile(Bitmap source)
    {
        float scale = Math.Min(1f, 248f / Math.Max(source.Width, source.Height));
        int sw = Math.Max(1, (int)(source.Width * scale));
        int sh = Math.Max(1, (int)(source.Height * scale));
        int w = (sw + 7) / 8 * 8;
        int h = (sh + 7) / 8 * 8;
        using (Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb))
        using (MemoryStream ms = new MemoryStream())
        using (BinaryWriter bw = new BinaryWriter(ms))
        {
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.DrawImage(source, (w - sw) / 2, (h - sh) / 2, sw, sh);
            }
            int maskStride = ((w + 31) / 32) * 4;
            int imageSize = 40 + w * h * 4 + maskStride * h;
            // ICONDIR
            bw.Write((short)0);
            bw.Write((short)2);
            bw.Write((short)1);
            // ICONDIRENTRY
            bw.Write((byte)w);
            bw.Write((byte)h);
            bw.Write((byte)0);
            bw.Write((byte)0);
            bw.Write((short)(w / 2));
            bw.Write((short)(h / 2));
            bw.Write(imageSize);
            bw.Write(6 + 16);
            // BITMAPINFOHEADER (height counts the colour rows and the mask rows)
            bw.Write(40);
            bw.Write(w);
            bw.Write(h * 2);
            bw.Write((short)1);
            bw.Write((short)32);
            bw.Write(0);
            bw.Write(w * h * 4 + maskStride * h);
            bw.Write(0);
            bw.Write(0);
            bw.Write(0);
            bw.Write(0);
            // colour rows, bottom-up BGRA
            for (int y = h - 1; y >= 0; y--)
            {
                for (int x = 0; x < w; x++)
                {
                    Color c = bmp.GetPixel(x, y);
                    bw.Write(c.B);
                    bw.Write(c.G);
                    bw.Write(c.R);
                    bw.Write(c.A);
                }
            }
            // AND mask, bottom-up: a set bit is a see-through pixel
            for (int y = h - 1; y >= 0; y--)
            {
                byte[] row = new byte[maskStride];
                for (int x = 0; x < w; x++)
                {
                    if (bmp.GetPixel(x, y).A < 128)
                    {
                        row[x / 8] |= (byte)(0x80 >> (x % 8));
                    }
                }
                bw.Write(row);
            }
            bw.Flush();
            return ms.ToArray();
        }
    }

    /// <summary>
    /// The screen's horizontal and vertical DPI; 96 when they cannot be read.
    /// </summary>
    public static void SystemDpi(out int dpiX, out int dpiY)
    {
        dpiX = 96;
        dpiY = 96;
        try
        {
            using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
            {
                dpiX = (int)g.DpiX;
                dpiY = (int)g.DpiY;
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Scale factor of a DPI against the standard 96 DPI, e.g. 144 gives 1.5.
    /// </summary>
    public static float Scaling(int dpi)
    {
        return dpi / 96f;
    }
}
