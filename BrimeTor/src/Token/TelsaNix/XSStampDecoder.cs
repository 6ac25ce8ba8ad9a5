/*
 * Turns an XS seal blob into picture stamps, either by parsing its text or through the native
 * session functions. Read decodes the bytes as text, takes source names from the header before
 * "<?xml", takes declared lengths from CompartLength, then splits the rest on '@', remaps each
 * long part through TrimString, Base64-decodes it and builds a stamp sized in millimetres.
 * Read_dll gets the picture bytes from ReadByDll instead and uses the same source-name lookup.
 * Both append to stampList, which GetStampList returns; nothing here clears it, so repeated reads
 * accumulate.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.InteropServices;

using System.Drawing;
using System.Collections.Generic;



namespace BrimeTor.Token.TelsaNix
{
    /// <summary>
    /// Reads the XS seal format, either by parsing its text or through KG_ReadSingInfo.dll.
    /// </summary>
    public class XSStampDecoder
    {
        /// <summary>
        /// Created in the constructor and shared by Read and Read_dll, so it is never null.
        /// </summary>
        private List<OBVAVANStamp> stampList;

        // KG_ReadSingInfo.dll's functions, served by its stand-in (stubs/KG_ReadSingInfo).
        public static Boolean KG_InitialSession(out IntPtr hse) => KgReadSingInfo.KG_InitialSession(out hse);
        /// <summary>
        /// ReadByDll treats a count of 0 as no seals and returns null.
        /// </summary>
        public static Int32 KG_GetSealCount(IntPtr hse) => KgReadSingInfo.KG_GetSealCount(hse);
        /// <summary>
        /// ReadByDll calls this twice per seal: once with a null buffer to learn the length, then
        /// with a buffer of that size to fill it.
        /// </summary>
        public static Boolean KG_GetSealInfo(System.IntPtr hse, Int32 stampIdx, Int32 type, byte[] stamp, out Int32 lenth) => KgReadSingInfo.KG_GetSealInfo(hse, stampIdx, type, stamp, out lenth);
        public static void KG_CloseSession(System.IntPtr hse) => KgReadSingInfo.KG_CloseSession(hse);


        /// <summary>
        /// Errors for a single picture are logged and the loop moves on; an error outside the loop
        /// is logged and ends the read.
        /// </summary>
        public void Read(byte[] _data)
        {
            try
            {
                // Encoding.Default is the machine's code page, so non-ASCII header text decodes
                // differently on differently configured systems.
                string origString = System.Text.Encoding.Default.GetString(_data);
                // NUL bytes become '@' so that the Split on '@' below separates the embedded
                // pictures.
                origString = origString.Replace('\0', '@');
                // Holds server name, IP and node, in that order; the stamp with index n takes
                // entry n as its source.
                List<string> sourceList = GetStampSourceList(origString);
                // Holds one declared length per part; TrimString cuts each accepted picture part
                // to the next one.
                List<int> lengthList = CompartLength(origString);
                int startIndex = origString.IndexOf("<?xml");
                // Without an XML marker the whole string is searched for pictures.
                if (startIndex == -1)
                {
                    startIndex = 0;
                }
                string strImage = origString.Substring(startIndex);
                char[] separator = { '@' };
                // At most 10 parts are produced, and the loop looks at indexes 0 to 4 only. An
                // index past the end throws and is logged by the inner catch.
                string[] pictureArray = strImage.Split(separator, 10);
                // With 7 parts length is 4 and i runs 0 to 4; with 3 parts length is 3 and i runs
                // 0 to 3.
                int length = pictureArray.Length > 4 ? 4 : pictureArray.Length;
                // index counts stamps actually added and drives the name and source lookup;
                // ilength counts parts that passed the size check. A part that fails to decode
                // advances ilength but not index.
                int index = 0;
                int ilength = 0;
                for (int i = 0; i <= length; i++)
                {
                    try
                    {
                        //这里需要限制，否则很多无效的字符串，会报异常
                        if (pictureArray[i].Length < 100)
                        {
                            continue;
                        }
                        // Each accepted part uses the next declared length from CompartLength, in
                        // order.
                        string strBase64 = TrimString(pictureArray[i], lengthList[ilength]);
                        ilength++;
                        if (ilength > lengthList.Count)
                        {
                            break;
                        }
                        // The remapped text must be valid Base64 here, or the inner catch logs the
                        // part and moves on.
                        byte[] tt = System.Convert.FromBase64String(strBase64);
                        Image img = ImageUtil.byteArrayToImage(tt);
                        string name = "印章图片" + index.ToString();

                        float dpiX = img.HorizontalResolution;
                        // Both sizes use the horizontal resolution: 300 px at 96 DPI gives 300 *
                        // 25.4 / 96 = 79.375 mm.
                        float widthmm = (float)((img.Width) * 25.4 / dpiX);
                        float heightmm = (float)((img.Height) * 25.4 / dpiX);

                        // A source entry is used only when it exists and is non-empty; otherwise
                        // the name falls back to "印章" plus the index.
                        string Source = index < sourceList.Count && !string.IsNullOrEmpty(sourceList[index]) ? sourceList[index] : "印章" + index.ToString();

                        // The hash field gets this fixed text rather than a computed hash.
                        string hashValue = "当前图片";

                        // Validity dates are MaxValue, and the decoded bytes are passed both as
                        // the picture data and as the raw seal data.
                        OBVAVANStamp stamp = new OBVAVANStamp(name, DateTime.MaxValue, DateTime.MaxValue, img, tt, widthmm, heightmm, Source, hashValue, OBVAVANStamp.StampTypes.sztype_pic, tt);

                        stampList.Add(stamp);

                        index++;
                    }
                    catch (Exception ex)
                    {
                        // Logging here keeps one bad part from stopping the others.
                        SystemLogger.Log(CA.TextStringAssist.StrModel.Get_stamp_picture_had_an_error, ex);
                    }

                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log(CA.TextStringAssist.StrModel.Decode_stamp_data_had_an_error, ex);
            }

        }

        /// <summary>
        /// 通过DLL读取
        /// </summary>
        /// <param name="_data"></param>
        public void Read_dll(byte[] _data)
        {
            try
            {
                string origString = System.Text.Encoding.Default.GetString(_data);
                origString = origString.Replace('\0', '@');
                List<string> sourceList = GetStampSourceList(origString);

                // Null and an empty list both mean no pictures, so the method adds nothing.
                List<byte[]> listImage = ReadByDll();
                if (listImage == null || listImage.Count == 0)
                {
                    return;
                }
                // index advances only after a stamp is added, so names stay consecutive when a
                // picture fails to load.
                int index = 0;
                for (int i = 0; i < listImage.Count; i++)
                {
                    try
                    {
                        byte[] tt = listImage[i];
                        string name = "印章图片" + index.ToString();
                        Image img = ImageUtil.byteArrayToImage(tt);
                        float dpiX = img.HorizontalResolution;
                        float widthmm = (float)((img.Width) * 25.4 / dpiX);
                        float heightmm = (float)((img.Height) * 25.4 / dpiX);
                        string Source = "印章" + index.ToString();
                        // A source entry is used only when it exists and is non-empty; otherwise
                        // the name falls back to "印章" plus the index.
                        if (index < sourceList.Count)
                        {
                            string source = sourceList[index];
                            Source = string.IsNullOrEmpty(source) ? "印章" + index.ToString() : source;
                        }
                        string hashValue = "当前图片";

                        OBVAVANStamp stamp = new OBVAVANStamp(name, DateTime.MaxValue, DateTime.MaxValue, img, tt, widthmm, heightmm, Source, hashValue, OBVAVANStamp.StampTypes.sztype_pic, tt);

                        stampList.Add(stamp);

                        index++;
                    }
                    catch (Exception ex)
                    {
                        SystemLogger.Log("通过DLL获取印章图人：", ex);
                    }

                }
            }
            catch (Exception ex)
            {
                SystemLogger.Log("通过DLL获取印章时发生异常", ex);
            }

        }




        /// <summary>
        /// 获取印章的来源信息
        /// </summary>
        /// <param name="sealCode"></param>
        /// <returns></returns>
        private List<string> GetStampSourceList(string sealCode)
        {
            //获取印章个数
            List<string> sourceList = new List<string>();
            try
            {
                // The header is the text before "<?xml". With no marker iPos is 0, the header is
                // empty, all three entries come out empty, and Read falls back to "印章" plus the
                // index.
                int iPos = sealCode.IndexOf("<?xml");
                if (iPos == -1)
                {
                    iPos = 0;
                }
                string subStr = sealCode.Substring(0, iPos);

                // The non-greedy pattern takes the first match only; with no match Groups[1].Value
                // is an empty string, so the list still gets its entry and keeps the three
                // positions in order.
                Match objMatch = System.Text.RegularExpressions.Regex.Match(subStr, @"<SERVER_NAME>(.*?)</SERVER_NAME>");
                string strName = objMatch.Groups[1].Value;
                sourceList.Add(strName);

                objMatch = System.Text.RegularExpressions.Regex.Match(subStr, @"<IP>(.*?)</IP>");
                strName = objMatch.Groups[1].Value;
                sourceList.Add(strName);

                objMatch = System.Text.RegularExpressions.Regex.Match(subStr, @"<NODE>(.*?)</NODE>");
                strName = objMatch.Groups[1].Value;

                sourceList.Add(strName);
            }
            catch (Exception ex)
            {
                // On an exception the list keeps whatever entries were added before it.
                SystemLogger.Log(CA.TextStringAssist.StrModel.GetStampSourceList_had_an_error, ex);
            }
            return sourceList;
        }

        /// <summary>
        /// 比较印章长度
        /// </summary>
        /// <param name="origString"></param>
        /// <returns></returns>
        private List<int> CompartLength(string origString)
        {
            List<int> CompartResult = new List<int>();
            try
            {
                //如果没有说类型则直接返回图片长度
                if (origString.StartsWith("<?xml"))
                {
                    CompartResult.Add(origString.Length);
                    return CompartResult;
                }
                string[] separator = { "@_" };
                // Splits on "@_" into at most four non-empty pieces; the fourth piece keeps any
                // later separators.
                string[] ID = origString.Split(separator, 4, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < ID.Length; i++)
                {
                    try
                    {
                        // The last six characters are read as a number: a piece ending in "012345"
                        // yields 12345. A piece shorter than six characters or not ending in
                        // digits throws, and its own length is used instead.
                        string strNew = ID[i].Substring(ID[i].Length - 6, 6);
                        int length = int.Parse(strNew);
                        CompartResult.Add(length);
                    }
                    catch (Exception)
                    {
                        CompartResult.Add(ID[i].Length);
                    }

                }
                return CompartResult;
            }
            catch
            {
                return CompartResult;
            }
        }

        /// <summary>
        /// Removes '@' padding, cuts the value to the given length, and maps each character through
        /// the two tables. Characters not in the first table are dropped. Returns null if the value
        /// is shorter than the length.
        /// </summary>
        private String TrimString(String value, int length)
        {
            try
            {
                // '@' is trimmed from both ends, so the NUL padding turned into '@' by Read does
                // not count toward the length.
                value = value.Trim('@');
                if (value.Length != length)
                {
                    // A value of 120 characters with a length of 100 keeps its first 100; a
                    // shorter value throws here and the method returns null.
                    value = value.Substring(0, length);
                }
                StringBuilder stringBuilder = new StringBuilder();
                String str1 = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmn";
                String str2 = "bVwXTUl9SqsdmaZnBzYtEfvhOuGpILjDMxiWcArPCJelgNK";
                for (int i = 0; i < value.Length; ++i)
                {
                    char character = value[i];
                    // A character at position n of str1 becomes str2[n]; digits and any other
                    // character missing from str1 add nothing to the output, so the result can be
                    // shorter than length.
                    int num = str1.IndexOf(character);
                    if (num != -1)
                    {
                        char c = str2[num];
                        stringBuilder.Append(c);
                    }
                }
                string result = stringBuilder.ToString();
                return result;
            }
            catch (Exception ex)
            {
                string message = ex.Message;
                return null;
            }
        }
        /// <summary>
        /// 通过DLL获取文件数据
        /// </summary>
        /// <returns></returns>
        public List<byte[]> ReadByDll()
        {
            try
            {
                int handleValue = 0;
                // The zero handle is replaced by the out argument of KG_InitialSession.
                IntPtr intPtr = new IntPtr(handleValue);
                Boolean result = KG_InitialSession(out intPtr);
                int num = KG_GetSealCount(intPtr);

                // Returning null here reads the same to Read_dll as the error path below.
                if (num == 0)
                {
                    return null;
                }
                int length = 0;

                List<byte[]> listImage = new List<byte[]>();
                for (int i = 0; i < num; i++)
                {
                    // Seals are asked for by indexes 1 to num, with the type argument fixed at 1.
                    result = KG_GetSealInfo(intPtr, i + 1, 1, null, out length);
                    // A reported length of 0 skips the seal without allocating a buffer.
                    if (length != 0)
                    {
                        byte[] image = new byte[length];
                        result = KG_GetSealInfo(intPtr, i + 1, 1, image, out length);
                        if (image.Length != 0)
                        {
                            listImage.Add(image);
                            // length is reset so the next seal's size query starts from zero.
                            length = 0;
                        }
                    }
                }
                KG_CloseSession(intPtr);
                return listImage;
            }
            catch (Exception ex)
            {
                // Any exception is logged and turned into null, so Read_dll adds no stamps.
                SystemLogger.Log("通过DLL获取印章出错：", ex);
                return null;
            }

        }

        /// <summary>
        /// Returns the live list rather than a copy; later reads on this instance show up in it.
        /// </summary>
        public List<OBVAVANStamp> GetStampList()
        {
            //查询印章列表,
            return stampList;
        }

        public XSStampDecoder()
        {
            stampList = new List<OBVAVANStamp>();
        }
    }
}
