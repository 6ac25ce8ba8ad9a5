/*
 * Decodes one DER-encoded stamp whose fields are read by position: version, name, two UTC times,
 * image bytes, image type, width and height, then packed into an OBVAVANStamp. Any parse failure
 * is logged and yields null.
 */
using Org.BouncyCastle.Asn1;
using System;
using System.IO;
using System.Text;

namespace BrimeTor.Token.TelsaNix
{
    class Asn1StampDecoder
    {

        /// <summary>
        /// 解析印章
        /// </summary>
        public OBVAVANStamp ReadAsn1Stamp(Byte[] data)
        {
            // Null input returns null at once, without logging.
            if (data == null)
            {
                return null;
            }
            OBVAVANStamp b = null;
            try
            {
                MemoryStream ms = new MemoryStream(data);
                Asn1InputStream asn1InputStream = new Asn1InputStream(ms);
                // Only the first top-level object is read; any trailing bytes are ignored.
                Asn1Object p2 = asn1InputStream.ReadObject();
                // Each cast assumes an exact type at a fixed index; a wrong type or a short
                // sequence throws, and the catch below handles both.
                Asn1Sequence asn1Sequence = (Asn1Sequence)p2;
                DerIA5String iA5String = (DerIA5String)asn1Sequence[0];
                string pic_version = iA5String.GetString();
                DerUtf8String utf8String = (DerUtf8String)asn1Sequence[1];
                string doc_name = utf8String.GetString();
                DerUtcTime time1 = (DerUtcTime)asn1Sequence[2];
                DateTime time1_ = time1.ToDateTime();
                DerUtcTime time2 = (DerUtcTime)asn1Sequence[3];
                DateTime time2_ = time2.ToDateTime();
                DerOctetString imageData = (DerOctetString)asn1Sequence[4];
                byte[] image = imageData.GetOctets();
                DerIA5String iA5String2 = (DerIA5String)asn1Sequence[5];
                // The image type is lowercased here, but it is never passed to OBVAVANStamp.
                string imageType = iA5String2.GetString().ToLower();
                DerInteger w = (DerInteger)asn1Sequence[6];
                // IntValue keeps only the low 32 bits before widening to float.
                float width = w.Value.IntValue;
                DerInteger h = (DerInteger)asn1Sequence[7];
                float height = h.Value.IntValue;

                b = new OBVAVANStamp(pic_version, doc_name, width, height, image, time1_, time2_);
            }
            catch (Exception e)
            {
                // The exception is swallowed after logging, so b stays null and callers must check
                // for it.
                SystemLogger.Log("解析印章出错", e);
            }

            return b;
        }
    }
}
