/*
 * Turns ASN.1 seal records, given as Base64 strings or raw bytes, into OBVAVANStamp objects, and
 * can also build a stamp directly from a picture. Read(List) decodes each string and hands the
 * bytes to Read(byte[]), which passes them to Decode. Decode adds each result to the shared stamp
 * list. Decode catches nothing, so a malformed record throws out of Read and skips the remaining
 * items, while stamps added before it stay in the list. ReadPicture does not touch the list, and
 * it returns null on any failure.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using Org.BouncyCastle.Asn1;
using BrimeTor.Util.Cryptography;

namespace BrimeTor.Token.TelsaNix
{
    /// <summary>
    /// Decodes ASN.1 seal records into OBVAVANStamp entries. Stamps accumulate across Read calls until
    /// ClearStampList is called.
    /// </summary>
    class NetCAStampDecoder
    {
        /// <summary>
        /// GetStampList returns this list object itself, so callers see later additions and the
        /// effect of ClearStampList.
        /// </summary>
        List<OBVAVANStamp> stampList;
        public List<OBVAVANStamp> GetStampList()
        {
            return stampList;
        }
        public NetCAStampDecoder()
        {
            stampList = new List<OBVAVANStamp>();
        }

        public void Read(List<string> listSealData)
        {
            //遍历读取印章
            for (int i = 0; i < listSealData.Count; i++)
            {
                string item = listSealData[i];
                // Invalid Base64 throws FormatException here, and nothing catches it.
                byte[] itemBytes = Convert.FromBase64String(item);
                Read(itemBytes);
            }
        }

        public void ClearStampList()
        {
            stampList.Clear();
        }

        public void Read(byte[] sealData)
        {
            Decode(sealData);
        }

        public OBVAVANStamp ReadPicture(byte[] picData)
        {
            try
            {
                // 计算图片的sha1哈希
                byte[] hashBytes = HashUtil.ComputeHash("SHA1", picData);
                string hashValue = StringUtil.ByteToStringUnicode(hashBytes);

                Image img = ImageUtil.byteArrayToImage(picData);
                string Source = "当前图片";

                // Converts pixels to millimetres at 96 pixels per inch, with 25.4 mm per inch; for
                // example, 192 px gives 50.8, and the int cast below makes it 50.
                double widthmm = img.Width * 25.4 / 96;
                double heightmm = img.Height * 25.4 / 96;

                // The hash string also fills the slot where Decode passes the image type, and the
                // last argument is null where Decode passes the raw record bytes.
                OBVAVANStamp stamp = new OBVAVANStamp(hashValue, DateTime.MaxValue, DateTime.MaxValue, img, picData, (int)widthmm, (int)heightmm, Source, hashValue, OBVAVANStamp.StampTypes.sztype_pic, null);

                return stamp;
            }
            catch (System.Exception)
            {
                // Any failure, such as unreadable image bytes, gives null, so callers must check
                // for it.
                return null;
            }


        }

        private void Decode(byte[] sealBytes)
        {
            // The expected layout is an outer SEQUENCE whose element 0 is a SEQUENCE holding the
            // type at [1], a subject SEQUENCE at [2] and an image SEQUENCE at [3] with image type,
            // image octets, width and height.
            Asn1InputStream asn1InputStream = new Asn1InputStream(new MemoryStream(sealBytes));
            // If the top object is not a SEQUENCE, `as` gives null and the next line throws
            // NullReferenceException; a wrong element type makes a hard cast throw
            // InvalidCastException.
            Asn1Sequence seq = asn1InputStream.ReadObject() as Asn1Sequence;
            var objSeq = (Asn1Sequence)seq[0];
            //获取印章属性
            DerIA5String strType = (DerIA5String)objSeq[1];
            string type = strType.GetString();
            Asn1Sequence subjectSeq = (Asn1Sequence)objSeq[2];
            DerUtf8String str = (DerUtf8String)subjectSeq[1];
            string subject = str.GetString();
            //获取印章图片内容
            Asn1Sequence sealSeq = (Asn1Sequence)objSeq[3];
            DerIA5String strImageType = (DerIA5String)sealSeq[0];
            // The image type is lower-cased, so "PNG" becomes "png".
            string imageType = strImageType.GetString().ToLower();
            Asn1OctetString imageByte = (Asn1OctetString)sealSeq[1];
            byte[] imageBytes = imageByte.GetOctets();
            Image image = ImageUtil.byteArrayToImage(imageBytes);
            DerInteger imageWidth = (DerInteger)sealSeq[2];
            DerInteger imageHeight = (DerInteger)sealSeq[3];
            int widthOnStamp = imageWidth.Value.IntValue;
            int heightOnStamp = imageHeight.Value.IntValue;


            // Unlike ReadPicture, the width and height here are taken as stored in the record,
            // with no conversion.
            OBVAVANStamp stamp = new OBVAVANStamp(type, DateTime.MaxValue, DateTime.MaxValue, image, imageBytes, widthOnStamp, heightOnStamp, subject, imageType, OBVAVANStamp.StampTypes.sztype_pic, sealBytes);

            stamp.Source = "当前印章";
            stampList.Add(stamp);
        }
    }
}
