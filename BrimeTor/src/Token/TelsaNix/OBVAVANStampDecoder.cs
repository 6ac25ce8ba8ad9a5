/*
 * Decodes seal data into OBVAVANStamp objects and collects them in the list lts, which
 * GetStampList returns. Read first tries a delimiter-separated text format (Decode). If that adds
 * nothing, it falls back to Decode_AllType, which treats each segment as base64 ASN.1 and tries
 * the GM layout, then the GB layout. ReadAsn1Seal, ReadGMSeal and ReadGBSeal reuse the same
 * parsers but return a single stamp and remove whatever they appended, so the list is unchanged
 * afterwards. Failures are logged or swallowed inside the decoders rather than thrown.
 */
using BrimeTor.UI.Dialog;
using Org.BouncyCastle.Asn1;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;

namespace BrimeTor.Token.TelsaNix
{
    /// <summary>
    /// lts is the accumulated result. Read, ReadDefault and ReadStamp_test append to it, while
    /// ReadGMSeal and ReadGBSeal remove whatever they add.
    /// </summary>
    public class OBVAVANStampDecoder
    {
        List<OBVAVANStamp> lts = null;

        public OBVAVANStampDecoder()
        {
            lts = new List<OBVAVANStamp>();
        }

        public void Read(byte[] data)
        {
            // Decode is tried first. Decode_AllType runs only when Decode added no stamp, for
            // example when the first entry has fewer than five fields or every entry threw.
            int before = lts.Count;
            Decode(data);
            if (lts.Count == before)
            {
                Decode_AllType(data);
            }
        }

        /// <summary>
        /// 解析金格印章，兼容国密和国标两种印章格式
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public OBVAVANStamp ReadAsn1Seal(byte[] data)
        {
            // The GM layout is tried first and the GB layout only if that returns null. Neither
            // path leaves a stamp in the list.
            OBVAVANStamp stampInfo = ReadGMSeal(data);
            if (stampInfo == null)
            {
                stampInfo = ReadGBSeal(data);
            }
            return stampInfo;
        }

        /// <summary>
        /// 解析国密印章
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public OBVAVANStamp ReadGMSeal(byte[] data)
        {
            // Records the count so that only stamps added by this call are taken and removed. The
            // first added stamp is returned, or null if none was added.
            int before = lts.Count;
            DecodeGMStamp(data);
            OBVAVANStamp result = null;
            if (lts.Count > before)
            {
                result = lts[before];
            }
            // RemoveRange with a zero count does nothing, so the list ends up restored in both
            // outcomes.
            lts.RemoveRange(before, lts.Count - before);
            return result;
        }

        /// <summary>
        /// 解析国标印章
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public OBVAVANStamp ReadGBSeal(byte[] data)
        {
            int before = lts.Count;
            DecodeGBStamp(data);
            OBVAVANStamp result = null;
            if (lts.Count > before)
            {
                result = lts[before];
            }
            lts.RemoveRange(before, lts.Count - before);
            return result;
        }

        /// <summary>
        /// Same as Read without the Decode_AllType fallback.
        /// </summary>
        public void ReadDefault(byte[] data)
        {
            Decode(data);
        }

        public void Decode(byte[] _data)
        {
            try
            {
                // The input is treated as UTF-8 text. The separator splits it into at most 6
                // entries, with the sixth keeping any remaining separators, and empty entries are
                // dropped.
                string dataStr = Encoding.UTF8.GetString(_data);
                string[] _dataAry = dataStr.Split(new string[] { "|4|1|7|5543|6|8|9|10|" }, 6, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < _dataAry.Length; i++)
                {
                    try
                    {
                        string _strStampInfo = _dataAry[i];
                        // Each entry splits into up to 10 fields. The first five are read in
                        // order: signature value, stamp ID, size text, sign time and base64 image.
                        string[] _StampInfoAry = _strStampInfo.Split(new string[] { "|12|13|14|11|" }, 10, StringSplitOptions.RemoveEmptyEntries);
                        if (_StampInfoAry.Length < 5)
                        {
                            // This return ends the whole Decode, so later entries are not read
                            // either. If this is the first entry, Read sees no added stamp and
                            // falls back.
                            return;
                        }
                        string signCode = _StampInfoAry[0];//签名值

                        string stampID = _StampInfoAry[1];//印章ID

                        string sizeInfo = _StampInfoAry[2];//印章长度和宽度
                        string signDateTime = _StampInfoAry[3];//签名时间
                        string base64 = _StampInfoAry[4];//图片的base64串            
                        // Bad base64 or unreadable image bytes throw into the per-entry catch,
                        // which logs and moves on to the next entry.
                        byte[] byteData = Convert.FromBase64String(base64);

                        Image scImg = ImageUtil.byteArrayToImage(byteData);
                        float _dpi = 96;
                        // Pixels are converted to millimetres at a fixed 96 DPI: 189 px gives 189
                        // * 25.4 / 96 = 50.00625. The width-derived value goes into _inchHeight
                        // and the height-derived one into _inchWeight, and they are passed in that
                        // order.
                        float _inchHeight = (float)(scImg.Width * 25.4 / _dpi);
                        float _inchWeight = (float)(scImg.Height * 25.4 / _dpi);

                        float newMm_w = 0;
                        float newMm_h = 0;
                        // A valid size text replaces both pixel-derived values with the numbers it
                        // carries.
                        bool exist = CheckSize(sizeInfo, ref newMm_w, ref newMm_h);
                        if (exist)
                        {
                            _inchHeight = newMm_w;
                            _inchWeight = newMm_h;
                        }

                        string orgName = "";

                        // Both dates are set to DateTime.MaxValue, and the decoded image bytes are
                        // passed both as image data and as the raw data argument.
                        OBVAVANStamp newStamp = new OBVAVANStamp(signCode, DateTime.MaxValue, DateTime.MaxValue, scImg,
                            byteData, _inchHeight, _inchWeight, stampID, orgName, ".esx", byteData);

                        newStamp.Source = "webServer";
                        lts.Add(newStamp);

                    }
                    catch (Exception ex)
                    {
                        SystemLogger.Log("Decode_OBVAVAN", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("Decode_OBVAVAN", ex);
            }
        }

        private bool CheckSize(string sizeInfo, ref float newMm_w, ref float newMm_h)
        {
            try
            {
                string[] strs = sizeInfo.Split(new char[] { '|' });
                if (strs.Length < 2)
                {
                    return false;
                }
                string newSizeInfo = strs[1];
                string[] strs2 = newSizeInfo.Split(new char[] { '*' });
                if (strs2.Length != 2)
                {
                    return false;
                }
                newMm_w = (float)Convert.ToDouble(strs2[0]);
                newMm_h = (float)Convert.ToDouble(strs2[1]);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 兼容国密和国标两种印章格式的印章
        /// </summary>
        /// <param name="data"></param>
        private void Decode_AllType(byte[] data)
        {
            try
            {
                string dataStr = System.Text.Encoding.UTF8.GetString(data);
                // Uses the same 6-entry split as Decode, but here each entry is expected to be
                // base64 of an ASN.1 seal.
                string[] _dataAry = dataStr.Split(new string[] { "|4|1|7|5543|6|8|9|10|" }, 6, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < _dataAry.Length; i++)
                {
                    try
                    {
                        byte[] _data = StringUtil.FromBase64String(_dataAry[i]);
                        if (_data == null)
                        {
                            // If the first entry does not decode, the raw input itself is parsed,
                            // which handles binary input with no separator. Later entries that do
                            // not decode are skipped.
                            if (i == 0)
                            {
                                _data = data;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        // GB is tried only when GM returns false, and DecodeGMStamp has already
                        // logged its failure by then. Exceptions from an entry are swallowed
                        // without logging.
                        if (!DecodeGMStamp(_data))
                        {
                            DecodeGBStamp(_data);
                        }
                    }
                    catch (Exception _ex)
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("Decode_AllTypeSeal", ex);
            }
        }

        /// <summary>
        /// 解析国密印章
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool DecodeGMStamp(byte[] data)
        {
            // Layout: [0] SEQUENCE with [1] IA5 seal ID, [2] property SEQUENCE (name at 1, UTCTime
            // validity at 4 and 5) and [3] image SEQUENCE (type, bytes, width, height). Direct
            // casts throw on any other type, and the exception is logged and false returned.
            try
            {
                using (Asn1InputStream aIn = new Asn1InputStream(new MemoryStream(data)))
                {
                    Asn1Object vo = aIn.ReadObject();
                    Asn1Sequence asn1stampIDNO = vo as Asn1Sequence;
                    var zero = (Asn1Sequence)asn1stampIDNO[0];

                    var esID = (DerIA5String)zero[1];
                    string sealID = esID.GetString();

                    var sealProperty = (Asn1Sequence)zero[2];
                    var sealNameObj = (DerUtf8String)sealProperty[1];
                    string SealName = sealNameObj.GetString();

                    Asn1UtcTime ValidStart = (Asn1UtcTime)sealProperty[4];
                    var ValidEnd = (Asn1UtcTime)sealProperty[5];
                    DateTime? startDt = ValidStart.ToDateTime();
                    DateTime? endDt = ValidEnd.ToDateTime();

                    var sealImg = (Asn1Sequence)zero[3];
                    var signImg = (DerIA5String)sealImg[0];
                    string imgType = signImg.GetString().ToLower();
                    var imgsignData = (Asn1OctetString)sealImg[1];
                    var imgSign = imgsignData.GetOctets();
                    Image scImg = ImageUtil.byteArrayToImage(imgSign);
                    DerInteger width = (DerInteger)sealImg[2];
                    DerInteger height = (DerInteger)sealImg[3];
                    // Width and height are passed as the stored integers, unlike Decode, which
                    // passes floats.
                    int weight = width.Value.IntValue;
                    int h = height.Value.IntValue;
                    var kk = BrimeTor.Util.UserInfo.cert;

                    string extType = ".esx";
                    // The extension depends on the SealFormat preference: ".gif" selects ".esf",
                    // and anything else keeps ".esx".
                    if (AppPreferences.Instance.SealFormat == ".gif")
                    {
                        extType = ".esf";
                    }
                    OBVAVANStamp newStamp = new OBVAVANStamp(sealID, startDt.Value, endDt.Value, scImg,
                        imgSign, weight, h, SealName, imgType, extType, data);
                    newStamp.VersionType = "GMSign";

                    // The stamp is added only after every field parsed, so a failure adds nothing
                    // to the list.
                    lts.Add(newStamp);
                    return true;
                }
            }
            catch (Exception exec)
            {
                SystemLogger.Log("Decode_GMStamp", exec);
                return false;
            }
        }

        /// <summary>
        /// 解析国标印章
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool DecodeGBStamp(byte[] data)
        {
            // Same shape as DecodeGMStamp, but validity is read as GeneralizedTime at property
            // positions 5 and 6. Because of the 'as' casts, a type mismatch shows up as a
            // NullReferenceException caught below.
            try
            {
                var vo = Asn1Sequence.GetInstance(data);
                var asn1stampIDNO = vo[0] as Asn1Sequence;
                var esID = asn1stampIDNO[1] as DerIA5String;
                string sealID = esID.GetString();
                var sealProperty = asn1stampIDNO[2] as Asn1Sequence;
                var sealNameObj = sealProperty[1] as DerUtf8String;
                string SealName = sealNameObj.GetString();

                DerGeneralizedTime ValidNotBeat = sealProperty[5] as DerGeneralizedTime;
                DerGeneralizedTime ValidNotAfter = sealProperty[6] as DerGeneralizedTime;
                DateTime? startDt = ValidNotBeat.ToDateTime();
                DateTime? endDt = ValidNotAfter.ToDateTime();

                var sealImg = asn1stampIDNO[3] as Asn1Sequence;
                var signImg = sealImg[0] as DerIA5String;
                string imgType = signImg.GetString().ToLower();
                var imgsignData = sealImg[1] as DerOctetString;
                var imgSign = imgsignData.GetOctets();
                Image scImg = ImageUtil.byteArrayToImage(imgSign);
                DerInteger width = sealImg[2] as DerInteger;
                DerInteger height = sealImg[3] as DerInteger;
                int weight = width.Value.IntValue;
                int h = height.Value.IntValue;
                var kk = BrimeTor.Util.UserInfo.cert;

                string extType = ".esx";
                if (AppPreferences.Instance.SealFormat == ".gif")
                {
                    extType = ".esf";
                }
                OBVAVANStamp newStamp = new OBVAVANStamp(sealID, startDt.Value, endDt.Value, scImg,
                    imgSign, weight, h, SealName, imgType, extType, data);
                newStamp.VersionType = "GBSign";

                lts.Add(newStamp);
                return true;
            }
            catch (Exception exec)
            {
                SystemLogger.Log("Decode_GBStamp", exec);
                return false;
            }
        }

        public List<OBVAVANStamp> GetStampList()
        {
            // Returns the live list, not a copy. Changes made by the caller show up here, and
            // later reads append to the same list.
            return lts;
        }

        //for TEST
        public void ReadStamp_test(byte[] _data)
        {
            try
            {
                // Unlike Decode, the DPI comes from the image's horizontal resolution, so 300 px
                // at 300 DPI gives 25.4. The ID is a new GUID each call, and the names are fixed
                // strings.
                byte[] byteData = _data;
                Image scImg = ImageUtil.byteArrayToImage(byteData);
                float _dpi = scImg.HorizontalResolution;
                float _inchHeight = (float)(scImg.Width * 25.4 / _dpi);
                float _inchWeight = (float)(scImg.Height * 25.4 / _dpi);
                string orgName = "示例机构";
                string guid = Guid.NewGuid().ToString();
                string sealName = "有效印章";

                OBVAVANStamp _off = new OBVAVANStamp(guid, DateTime.MaxValue, DateTime.MaxValue, scImg,
                    _data, _inchHeight, _inchWeight, sealName, orgName, ".esx", byteData);
                _off.Source = "webServer";
                lts.Add(_off);

            }
            catch (Exception ex)
            {
                SystemLogger.Log("ReadStamp Exception:", ex);
            }
        }

    }
}
