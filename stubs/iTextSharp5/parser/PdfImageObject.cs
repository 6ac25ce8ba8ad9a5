// Stands in for iTextSharp 5's iTextSharp.text.pdf.parser.PdfImageObject, which the LGPL port
// lacks: an image of a PDF as file bytes (JPEG and JPEG 2000 kept as they are, every other image
// decoded through the port's stream filters and written as PNG, its /SMask as the alpha channel),
// or an image PdfPig 0.1.16 read from a page.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace iTextSharp.text.pdf.parser
{
    public class PdfImageObject
    {
        private readonly byte[] imageBytes;
        private readonly string fileType;
        private readonly PdfDictionary dictionary;

        public PdfImageObject(PrStream stream)
        {
            dictionary = stream;
            PdfObject filter = PdfReader.GetPdfObject(stream.Get(PdfName.Filter));
            PdfName lastFilter = filter as PdfName;
            if (filter is PdfArray && ((PdfArray)filter).Size > 0)
            {
                PdfArray filters = (PdfArray)filter;
                lastFilter = PdfReader.GetPdfObject(filters[filters.Size - 1]) as PdfName;
            }
            if (PdfName.Dctdecode.Equals(lastFilter) || PdfName.Jpxdecode.Equals(lastFilter))
            {
                // Encoded picture files: only the filters before the last one are undone.
                byte[] bytes = PdfReader.GetStreamBytesRaw(stream);
                if (filter is PdfArray)
                {
                    PdfArray filters = (PdfArray)filter;
                    for (int i = filters.Size - 2; i >= 0; i--)
                    {
                        if (PdfName.Flatedecode.Equals(PdfReader.GetPdfObject(filters[i])))
                        {
                            bytes = PdfReader.FlateDecode(bytes);
                        }
                    }
                }
                imageBytes = bytes;
                fileType = PdfName.Dctdecode.Equals(lastFilter) ? "jpg" : "jp2";
                return;
            }
            imageBytes = ToPng(stream);
            fileType = "png";
        }

        internal PdfImageObject(byte[] imageBytes, string fileType)
        {
            this.imageBytes = imageBytes;
            this.fileType = fileType;
        }

        // The image's stream dictionary (null for an image PdfPig read).
        public PdfDictionary GetDictionary()
        {
            return dictionary;
        }

        public byte[] GetImageAsBytes()
        {
            return imageBytes;
        }

        // "png", "jpg" or "jp2", without a dot, as 5.x gives it.
        public string GetFileType()
        {
            return fileType;
        }

        public System.Drawing.Image GetDrawingImage()
        {
            return System.Drawing.Image.FromStream(new MemoryStream(imageBytes));
        }

        private static byte[] ToPng(PrStream stream)
        {
            int width = stream.GetAsNumber(PdfName.Width).IntValue;
            int height = stream.GetAsNumber(PdfName.Height).IntValue;
            byte[] argb = Decode(stream, width, height);
            PdfObject smaskObject = PdfReader.GetPdfObject(stream.Get(PdfName.Smask));
            if (smaskObject is PrStream)
            {
                PrStream smask = (PrStream)smaskObject;
                int mw = smask.GetAsNumber(PdfName.Width).IntValue;
                int mh = smask.GetAsNumber(PdfName.Height).IntValue;
                byte[] mask = Decode(smask, mw, mh);
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        // The mask may have its own size; it is sampled at the matching place.
                        int m = ((y * mh / height) * mw + (x * mw / width)) * 4;
                        argb[(y * width + x) * 4 + 3] = mask[m];
                    }
                }
            }
            using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb))
            {
                BitmapData data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                for (int y = 0; y < height; y++)
                {
                    Marshal.Copy(argb, y * width * 4, data.Scan0 + y * data.Stride, width * 4);
                }
                bitmap.UnlockBits(data);
                MemoryStream png = new MemoryStream();
                bitmap.Save(png, ImageFormat.Png);
                return png.ToArray();
            }
        }

        // Decodes the samples of an image stream into BGRA bytes (blue in byte 0, alpha 255).
        private static byte[] Decode(PrStream stream, int width, int height)
        {
            byte[] samples = PdfReader.GetStreamBytes(stream);
            bool imageMask = stream.GetAsBoolean(PdfName.Imagemask) != null && stream.GetAsBoolean(PdfName.Imagemask).BooleanValue;
            PdfNumber bpcNumber = stream.GetAsNumber(PdfName.Bitspercomponent);
            int bpc = imageMask || bpcNumber == null ? 1 : bpcNumber.IntValue;
            PdfObject colorSpace = PdfReader.GetPdfObject(stream.Get(PdfName.Colorspace));

            byte[] lookup = null;
            int lookupComponents = 0;
            int components = imageMask ? 1 : ComponentCount(colorSpace);
            PdfArray csArray = colorSpace as PdfArray;
            if (csArray != null && PdfName.Indexed.Equals(PdfReader.GetPdfObject(csArray[0])))
            {
                lookupComponents = ComponentCount(PdfReader.GetPdfObject(csArray[1]));
                PdfObject table = PdfReader.GetPdfObject(csArray[3]);
                lookup = table is PrStream ? PdfReader.GetStreamBytes((PrStream)table) : ((PdfString)table).GetOriginalBytes();
                components = 1;
            }

            int max = (1 << bpc) - 1;
            int rowBits = width * components * bpc;
            int rowBytes = (rowBits + 7) / 8;
            byte[] argb = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int o = (y * width + x) * 4;
                    int first = y * rowBytes * 8 + x * components * bpc;
                    if (lookup != null)
                    {
                        int index = Sample(samples, first, bpc);
                        byte[] c = new byte[lookupComponents];
                        for (int k = 0; k < lookupComponents; k++)
                        {
                            int at = index * lookupComponents + k;
                            c[k] = at < lookup.Length ? lookup[at] : (byte)0;
                        }
                        SetColor(argb, o, c, lookupComponents);
                    }
                    else
                    {
                        byte[] c = new byte[components];
                        for (int k = 0; k < components; k++)
                        {
                            c[k] = (byte)(Sample(samples, first + k * bpc, bpc) * 255 / max);
                        }
                        if (imageMask)
                        {
                            // A stencil mask paints where the sample is 0 (no /Decode [1 0]).
                            bool paint = c[0] == 0;
                            argb[o] = argb[o + 1] = argb[o + 2] = 0;
                            argb[o + 3] = paint ? (byte)255 : (byte)0;
                            continue;
                        }
                        SetColor(argb, o, c, components);
                    }
                    argb[o + 3] = 255;
                }
            }
            return argb;
        }

        private static int Sample(byte[] samples, int bitOffset, int bpc)
        {
            if (bpc == 8)
            {
                int i = bitOffset / 8;
                return i < samples.Length ? samples[i] : 0;
            }
            if (bpc == 16)
            {
                int i = bitOffset / 8;
                return i + 1 < samples.Length ? ((samples[i] << 8) | samples[i + 1]) : 0;
            }
            int value = 0;
            for (int b = 0; b < bpc; b++)
            {
                int bit = bitOffset + b;
                int i = bit / 8;
                int v = i < samples.Length ? (samples[i] >> (7 - bit % 8)) & 1 : 0;
                value = (value << 1) | v;
            }
            return value;
        }

        private static void SetColor(byte[] argb, int o, byte[] c, int components)
        {
            if (components >= 4)
            {
                // CMYK to RGB without a profile.
                int k = c[3];
                argb[o + 2] = (byte)((255 - c[0]) * (255 - k) / 255);
                argb[o + 1] = (byte)((255 - c[1]) * (255 - k) / 255);
                argb[o] = (byte)((255 - c[2]) * (255 - k) / 255);
            }
            else if (components == 3)
            {
                argb[o + 2] = c[0];
                argb[o + 1] = c[1];
                argb[o] = c[2];
            }
            else
            {
                argb[o] = argb[o + 1] = argb[o + 2] = c[0];
            }
        }

        private static int ComponentCount(PdfObject colorSpace)
        {
            if (colorSpace is PdfArray)
            {
                PdfArray array = (PdfArray)colorSpace;
                PdfObject family = PdfReader.GetPdfObject(array[0]);
                if (PdfName.Iccbased.Equals(family))
                {
                    PdfDictionary profile = (PdfDictionary)PdfReader.GetPdfObject(array[1]);
                    return profile.GetAsNumber(PdfName.N).IntValue;
                }
                if (PdfName.Calrgb.Equals(family) || new PdfName("Lab").Equals(family))
                {
                    return 3;
                }
                if (new PdfName("DeviceN").Equals(family))
                {
                    return ((PdfArray)PdfReader.GetPdfObject(array[1])).Size;
                }
                if (PdfName.Indexed.Equals(family))
                {
                    return 1;
                }
                return 1;
            }
            if (PdfName.Devicergb.Equals(colorSpace) || PdfName.Calrgb.Equals(colorSpace))
            {
                return 3;
            }
            if (PdfName.Devicecmyk.Equals(colorSpace))
            {
                return 4;
            }
            return 1;
        }
    }
}
