/*
 * Decodes Base64 seal records with the same ASN.1 layout that NetCAStampDecoder reads, but here
 * each failing record is skipped silently. If the list is still empty after all items, every item
 * is processed again through XSStampDecoder and its stamps are appended. The list grows across
 * calls and this class offers no way to clear it, so stamps from earlier Read calls also block the
 * fallback.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.IO;
using Org.BouncyCastle.Asn1;

namespace BrimeTor.Token.TelsaNix
{
    class SZCAStampDecoder
    {
        /// <summary>
        /// GetStampList hands out this same list object.
        /// </summary>
        List<OBVAVANStamp> stampList;
        public List<OBVAVANStamp> GetStampList()
        {
            //查询印章列表,
            return stampList;
        }
        public SZCAStampDecoder()
        {
            stampList = new List<OBVAVANStamp>();
        }

        public void Read(List<string> listSealData)
        {
            //遍历读取印章
            for (int i = 0; i < listSealData.Count; i++)
            {
                string item = listSealData[i];
                // The Base64 decode is outside any try, so a bad string throws out of Read before
                // the fallback runs.
                byte[] itemBytes = Convert.FromBase64String(item);
                Decode(itemBytes);
            }
            //如果该方式读取到印章，说明是NET2.0版制发印章，否则，是XS类印章
            if (stampList.Count == 0)
            {
                Read_XS(listSealData);
            }

        }

        private void Decode(byte[] sealBytes)
        {
            // A wrong element type makes an `as` cast give null, and the next access throws; the
            // empty catch drops that record, and because the add comes last, nothing partial is
            // stored.
            try
            {
                Asn1InputStream asn1InputStream = new Asn1InputStream(new MemoryStream(sealBytes));
                Asn1Sequence seq = asn1InputStream.ReadObject() as Asn1Sequence;
                var objSeq = seq[0] as Asn1Sequence;
                //获取印章属性
                DerIA5String strType = objSeq[1] as DerIA5String;
                string type = strType.GetString();
                Asn1Sequence subjectSeq = objSeq[2] as Asn1Sequence;
                DerUtf8String str = subjectSeq[1] as DerUtf8String;
                string subject = str.GetString();
                //获取印章图片内容
                Asn1Sequence sealSeq = objSeq[3] as Asn1Sequence;
                DerIA5String strImageType = sealSeq[0] as DerIA5String;
                string imageType = strImageType.GetString().ToLower();
                Asn1OctetString imageByte = sealSeq[1] as Asn1OctetString;
                byte[] imageBytes = imageByte.GetOctets();
                Image image = ImageUtil.byteArrayToImage(imageBytes);
                DerInteger imageWidth = sealSeq[2] as DerInteger;
                DerInteger imageHeight = sealSeq[3] as DerInteger;
                int widthOnStamp = imageWidth.Value.IntValue;
                int heightOnStamp = imageHeight.Value.IntValue;


                OBVAVANStamp stamp = new OBVAVANStamp(type, DateTime.MaxValue, DateTime.MaxValue, image, imageBytes, widthOnStamp, heightOnStamp, subject, imageType, OBVAVANStamp.StampTypes.sztype_pic, sealBytes);

                stamp.Source = "当前印章";
                stampList.Add(stamp);
            }
            catch
            {

            }
        }


        /// <summary>
        /// 处理XS类印章
        /// </summary>
        /// <param name="listSealData"></param>
        public void Read_XS(List<string> listSealData)
        {
            //遍历读取印章
            for (int i = 0; i < listSealData.Count; i++)
            {
                // This is public, so it can also be called directly, without the first ASN.1 pass.
                string item = listSealData[i];
                byte[] itemBytes = Convert.FromBase64String(item);
                Decode_XS(itemBytes);
            }
        }
        /// <summary>
        /// 处理XS类印章
        /// </summary>
        /// <param name="sealBytes"></param>
        private void Decode_XS(byte[] sealBytes)
        {
            // If XS decoding fails, that item is skipped without notice.
            try
            {
                // A fresh decoder is used for each item, so its list holds only that item's
                // stamps.
                XSStampDecoder dec = new XSStampDecoder();
                dec.Read(sealBytes);

                // This appends to the list, so after Read_XS the list holds the stamps of
                // every item that reached this line.
                stampList.AddRange(dec.GetStampList());

            }
            catch
            {

            }

        }
    }
}
