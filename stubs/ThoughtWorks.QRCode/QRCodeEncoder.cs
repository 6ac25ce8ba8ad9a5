// Stand-in for ThoughtWorks.QRCode.Codec.QRCodeEncoder (the ThoughtWorks QRCode library, not served
// as a package). Only the members the project calls; the encoding is handed to QRCoder 1.8.1.
using System.Drawing;
using System.Text;
using QRCoder;

namespace ThoughtWorks.QRCode.Codec
{
    public class QRCodeEncoder
    {
        public enum ENCODE_MODE
        {
            ALPHA_NUMERIC,
            NUMERIC,
            BYTE
        }

        public enum ERROR_CORRECTION
        {
            L,
            M,
            Q,
            H
        }

        public Color QRCodeBackgroundColor = Color.White;
        public ENCODE_MODE QRCodeEncodeMode = ENCODE_MODE.BYTE;
        /// <summary>Pixels per module.</summary>
        public int QRCodeScale = 4;
        /// <summary>0 lets the encoder pick the smallest version that holds the text.</summary>
        public int QRCodeVersion = 0;
        public ERROR_CORRECTION QRCodeErrorCorrect = ERROR_CORRECTION.M;

        public Bitmap Encode(string content, Encoding encoding)
        {
            QRCodeGenerator.ECCLevel ecc = ToEccLevel(QRCodeErrorCorrect);
            using (QRCodeGenerator generator = new QRCodeGenerator())
            {
                QRCodeData data;
                if (QRCodeVersion <= 0)
                {
                    data = generator.CreateQrCode(encoding.GetBytes(content), ecc);
                }
                else
                {
                    data = generator.CreateQrCode(content, ecc, encoding is UTF8Encoding, false,
                        QRCodeGenerator.EciMode.Default, QRCodeVersion);
                }
                using (data)
                using (QRCoder.QRCode code = new QRCoder.QRCode(data))
                {
                    return code.GetGraphic(QRCodeScale < 1 ? 1 : QRCodeScale, Color.Black, QRCodeBackgroundColor, true);
                }
            }
        }

        private static QRCodeGenerator.ECCLevel ToEccLevel(ERROR_CORRECTION level)
        {
            switch (level)
            {
                case ERROR_CORRECTION.L: return QRCodeGenerator.ECCLevel.L;
                case ERROR_CORRECTION.Q: return QRCodeGenerator.ECCLevel.Q;
                case ERROR_CORRECTION.H: return QRCodeGenerator.ECCLevel.H;
                default: return QRCodeGenerator.ECCLevel.M;
            }
        }
    }
}
