/*
 * Reads a stamp container file and turns its records into a list of stamp objects. Read loads the
 * whole container into memory and reads a fixed 64-slot directory near its start. Each slot points
 * to an embedded file by offset and length. GetDataByIndex uses the directory to pull out embedded
 * files. The file with index 1 holds text records, and each record names another embedded file
 * that holds an encoded picture. The reader, the directory and the stamp list persist as fields,
 * so GetDataByIndex works only after Read has run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;

using BrimeTor.Util;

namespace BrimeTor.Token.TelsaNix
{
    public class GGStampDecoder
    {
        #region Enum
        /// <summary>
        /// Read only ever assigns Network or Personal; Unkown is never set in this class.
        /// </summary>
        public enum STAMP_VERSION
        {
            Network,
            Personal,
            Unkown
        };
        #endregion

        #region 私有变量
        private byte[] gg_data;
        /// <summary>
        /// Filled by readCRCEntry with exactly 64 entries; every lookup scans it, so it is null
        /// until Read has run.
        /// </summary>
        private GGStampDecoder.CrcEntry[] crc_entry;
        private MemoryStream mStream;
        /// <summary>
        /// Kept open over the in-memory copy after Read returns, so later GetDataByIndex calls can
        /// seek back into the same bytes.
        /// </summary>
        private BinaryReader bReader;
        /// <summary>
        /// Read never clears this list, so calling Read twice on one instance appends the second
        /// container's stamps after the first.
        /// </summary>
        private List<OBVAVANStamp> mStampList;
        #endregion

        #region 公共属性
        /// <summary>
        /// 金格印章版本
        /// </summary>
        public STAMP_VERSION Version { get; private set; }
        #endregion

        #region 构造函数
        public GGStampDecoder()
        {
            mStampList = new List<OBVAVANStamp>();
        }
        #endregion

        #region 公有方法
        /// <summary>
        /// 读取金格印章
        /// </summary>
        /// <param name="filename">金格印章文件名</param>
        public void Read(string filename)
        {
            // The cast to int limits files to 2 GB; the whole file is read into memory and handed
            // to the byte overload.
            using (BinaryReader br = new BinaryReader(File.OpenRead(filename)))
            {
                byte[] data = br.ReadBytes((int)br.BaseStream.Length);
                Read(data);
            }
        }

        /// <summary>
        /// 读取金格印章
        /// </summary>
        /// <param name="data">金格印章二进制数据</param>
        public void Read(byte[] data)
        {
            // Any failure while parsing is only logged, not rethrown, so callers cannot tell a
            // failure from success except by inspecting the list. Stamps added before the failing
            // record stay in mStampList.
            try
            {
                gg_data = data;
                mStream = new MemoryStream(gg_data);
                bReader = new BinaryReader(mStream);

                // Must run before analyzeStampList, which looks up embedded files through the
                // directory this fills.
                readCRCEntry();                                     //读取CRC List
                analyzeStampList();                                 //分析印章列表
            }
            catch (Exception ex)
            {
                SystemLogger.Log(STRING.TR_Token_EAAAAAXbDNoDmfa4vnYfA, ex);
            }
        }

        /// <summary>
        /// 获取印章列表
        /// </summary>
        /// <returns>印章列表</returns>
        public List<OBVAVANStamp> GetStampList()
        {
            return mStampList;
        }

        /// <summary>
        /// 通过构建时间次序和文件编号索引出一个文件
        /// </summary>
        /// <param name="index">文件编号</param>
        /// <returns>指向文件开头的指针（失败时为NULL）</returns>
        public byte[] GetDataByIndex(uint index)
        {
            byte[] data = null;
            // Only entries whose BuildTag is 1 are searched. Because FileIndex is a byte, any
            // index above 255 finds nothing and yields null.
            int INDEXOfCrcEntry = GetIndexofCRCEntry(1, index);

            if (INDEXOfCrcEntry >= 0)
            {
                // Reads Length bytes starting at Offset. If the entry runs past the end of the
                // buffer, ReadBytes returns fewer bytes rather than throwing.
                bReader.BaseStream.Seek(this.crc_entry[INDEXOfCrcEntry].Offset, SeekOrigin.Begin);
                data = bReader.ReadBytes((int)this.crc_entry[INDEXOfCrcEntry].Length);
            }
            return data;
        }

        /// <summary>
        /// 将二进制数据写入文件
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="fileName">文件名称</param>
        public static void BytesToFile(byte[] data, string fileName)
        {
            // File.Create overwrites an existing file of that name.
            using (BinaryWriter bw = new BinaryWriter(File.Create(fileName)))
            {
                bw.Write(data);
                bw.Close();
            }
        }
        #endregion

        #region 私有方法
        /// <summary>
        /// 在void* crcEntry[]中搜寻dwBuildTag == dwToSeek[0]且dwIndex == dwToSeek[1]返回idx
        /// </summary>
        /// <param name="dwToSearch">构建次序</param>
        /// <param name="dwIndex">文件编号</param>
        /// <returns>idx（失败时为-1</returns>
        private int GetIndexofCRCEntry(uint dwToSearch, uint dwIndex)
        {
            int rValue = -1;

            // A linear scan that returns the first matching entry, so if two slots share the same
            // tag and index, the earlier slot wins.
            for (int i = 0; i < this.crc_entry.Length; i++)
            {
                if (this.crc_entry[i].BuildTag == dwToSearch && this.crc_entry[i].FileIndex == dwIndex)
                {
                    rValue = i; break;
                }
            }
            return rValue;
        }

        /// <summary>
        /// 读取CRC Entry
        /// </summary>
        private void readCRCEntry()
        {
            // The directory starts after a 4-byte header. Each entry is 4 single bytes plus two
            // little-endian UInt32 values, 12 bytes in all, so 64 entries span bytes 4 through
            // 771.
            bReader.BaseStream.Seek(4, SeekOrigin.Begin);               //第i个八字节

            this.crc_entry = new CrcEntry[64];                          //64个CRC Entry
            for (int i = 0; i < 64; i++)
            {
                CrcEntry entry = new CrcEntry();    
                entry.BuildTag = bReader.ReadByte();                    //构建次序
                entry.FileIndex = bReader.ReadByte();                   //第i个文件
                entry.Flag = bReader.ReadByte();                        //dwBuildTag >= dwToSeek[0] (Always 'FF')
                entry.Resolution = bReader.ReadByte();                  //dwIndex == dwToSeek[1] (Resolution)
                entry.Offset = bReader.ReadUInt32();                    //文件的偏移量
                entry.Length = bReader.ReadUInt32();                    //文件的长度
                this.crc_entry[i] = entry;
            }

            analyzeStampVersion();
        }

        /// <summary>
        /// 判断印章的类型
        /// </summary>
        private void analyzeStampVersion()
        {
            // A directory slot with BuildTag 1 and FileIndex 255 marks the Personal kind. If no
            // such slot exists, the container is treated as Network, including when the directory
            // holds only junk.
            int index = GetIndexofCRCEntry(1, 255);
            if (index >= 0)
            {
                this.Version = STAMP_VERSION.Personal;
            }
            else
            {
                this.Version = STAMP_VERSION.Network;
            }
        }

        public static byte[] Decode(string cipher, string mTable)
        {
            Base64Decoder bdecoder = new Base64Decoder();
            // When mTable is null, SetMTable is not called and the decoder keeps whatever table it
            // starts with.
            if (mTable != null)
            {
                bdecoder.SetMTable(mTable);
            }
            return bdecoder.GetDecoded(cipher);
        }

        /// <summary>
        /// 分析印章列表
        /// </summary>
        private void analyzeStampList()
        {
            // Embedded file 1 holds all the text records. If it is missing, this is null and
            // GetString throws, which Read catches and logs, so no stamps are added.
            byte[] index1Data = GetDataByIndex(1);
            string encString = Encoding.UTF8.GetString(index1Data);
            // Records are separated by this fixed literal; RemoveEmptyEntries drops empty pieces,
            // such as those before a leading separator or after a trailing one.
            string[] encData = encString.Split(new string[] { @"&(LIT:0)&/&(eo:18706)&\&(RND:0)&&(LIT:1)&" }, StringSplitOptions.RemoveEmptyEntries);

            // The return value is not used here. A native failure inside it throws LocalException,
            // which aborts parsing before any stamp is added.
            getCertTrustID();

            int stampIndex = 1;
            foreach (string entry in encData)
            {
                // Fields are separated by '%' and read by position from 0 to 8, with field 4 never
                // read. A record with fewer than nine fields throws IndexOutOfRangeException,
                // which ends parsing at that record.
                string[] attr = entry.Split('%');
                uint resPicIndex = uint.Parse(attr[0]);
                // Field 1 is the decode table for this record's encoded fields and its picture, so
                // each record can use a different table.
                string eKey = attr[1];

                string reserved = "";
                if (attr[2].Length > 0)
                {
                    reserved = Encoding.UTF8.GetString(GGStampDecoder.Decode(attr[2], eKey));
                }
                string Depart = "";
                if (attr[3].Length > 0)
                {
                    Depart = Encoding.UTF8.GetString(GGStampDecoder.Decode(attr[3], eKey));
                }
                string Name = attr[5];
                // Sizes are scaled by ten, so a stored "4.2" becomes 42.
                float Height = float.Parse(attr[6]) * 10;
                float Width = float.Parse(attr[7]) * 10;

                byte[] signImageDesc = null;
                if (attr[8].Length > 0)
                {
                    signImageDesc = GGStampDecoder.Decode(attr[8], eKey);            //印章制作信息
                    string deco = Encoding.UTF8.GetString(signImageDesc);
                }
                

                // The picture file is stored as encoded text. It is turned into a string, decoded
                // with the record's table, and the resulting bytes are loaded as an image.
                string ResPicEncData = Encoding.UTF8.GetString(GetDataByIndex(resPicIndex));
                byte[] ResPicData = GGStampDecoder.Decode(ResPicEncData, eKey);

                Image stampImg = null;
                using (MemoryStream stampImgStream = new MemoryStream(ResPicData))
                {
                    stampImg = Image.FromStream(stampImgStream);
                }
                // Stamps are named in record order as "Stamp1", "Stamp2" and so on; the counter
                // starts at 1 for each Read call.
                string certSN = "Stamp" + stampIndex.ToString(); stampIndex++;

                // Both dates are set to DateTime.MaxValue, and every stamp gets the whole record
                // file index1Data rather than just its own record.
                OBVAVANStamp stamp = new OBVAVANStamp(certSN,
                                                DateTime.MaxValue,
                                                DateTime.MaxValue,
                                                stampImg,
                                                ResPicData,
                                                Height,
                                                Width,
                                                Depart,
                                                Name,
                                                BrimeTor.Util.STRING.TR_Token_2BZB4wEir,
                                                index1Data);

                mStampList.Add(stamp);
            }
        }

        private byte[] verifyGGStamperIconSign(byte[] sealData, int signCertIndex )
        {
            byte[] ICON_CRT_DATA = null;

            try
            {
                int ICON_CRT_DATA_SIZE = 20480;
                byte[] buffer = new byte[ICON_CRT_DATA_SIZE];

                // Starts with a 20480-byte buffer. A return of 7 means the buffer was too small
                // and that ICON_CRT_DATA_SIZE now holds the size needed, so the call is retried
                // once with a buffer of that size.
                Int32 ret = NativeTokenReader.verifyGGStamper(sealData, sealData.Length, signCertIndex, buffer, out ICON_CRT_DATA_SIZE);

                if (ret == 0)
                {
                    ICON_CRT_DATA = new byte[ICON_CRT_DATA_SIZE];
                    // Only the first ICON_CRT_DATA_SIZE bytes are meaningful, so they are copied
                    // into an array of exactly that length.
                    Array.Copy(buffer, ICON_CRT_DATA, ICON_CRT_DATA_SIZE);
                }
                else if (ret == 7)
                {
                    buffer = new byte[ICON_CRT_DATA_SIZE];
                    ret = NativeTokenReader.verifyGGStamper(sealData, sealData.Length, signCertIndex, buffer, out ICON_CRT_DATA_SIZE);
                    if (ret == 0)
                    {
                        ICON_CRT_DATA = new byte[ICON_CRT_DATA_SIZE];
                        Array.Copy(buffer, ICON_CRT_DATA, ICON_CRT_DATA_SIZE);
                    }
                }
            }
            catch
            {
                SystemLogger.Log(typeof(GGStampDecoder), SystemLogger.LogLevel.ERROR, STRING.TR_Token_EAkMXauuXgmR);
                throw new LocalException(1004);
            }

            // Null when the native call returned anything other than 0, or 7 followed by 0. Only
            // exceptions are turned into LocalException(1004).
            return ICON_CRT_DATA;
        }

        private byte[] verifyGGStamperHashSign(string uniqueID, byte[] hashData)
        {
            byte[] ICON_HASH_DATA = null;

            try
            {
                int ICON_HASH_DATA_SIZE = 20480;
                byte[] buffer = new byte[ICON_HASH_DATA_SIZE];
                
                // Same grow-and-retry-once handling as verifyGGStamperIconSign, keyed on return
                // code 7.
                Int32 ret = NativeTokenReader.pkcs7Verify(uniqueID, uniqueID.Length, hashData, hashData.Length, buffer, out ICON_HASH_DATA_SIZE);

                if (ret == 0)
                {
                    ICON_HASH_DATA = new byte[ICON_HASH_DATA_SIZE];
                    Array.Copy(buffer, ICON_HASH_DATA, ICON_HASH_DATA_SIZE);
                }
                else if (ret == 7)
                {
                    buffer = new byte[ICON_HASH_DATA_SIZE];
                    ret = NativeTokenReader.pkcs7Verify(uniqueID, uniqueID.Length, hashData, hashData.Length, buffer, out ICON_HASH_DATA_SIZE);

                    if (ret == 0)
                    {
                        ICON_HASH_DATA = new byte[ICON_HASH_DATA_SIZE];
                        Array.Copy(buffer, ICON_HASH_DATA, ICON_HASH_DATA_SIZE);
                    }
                }

                // Unlike the icon variant, any non-zero final code throws. That throw is caught by
                // the catch below, which raises a new LocalException(1004), so callers see code
                // 1004 for every failure.
                if (ret != 0)
                {
                    SystemLogger.Log(typeof(GGStampDecoder), SystemLogger.LogLevel.ERROR, STRING.TR_Token_EAkMXauuXgmR);
                    throw new LocalException(1004);
                }
            }
            catch
            {
                SystemLogger.Log(typeof(GGStampDecoder), SystemLogger.LogLevel.ERROR, STRING.TR_Token_EAkMXauuXgmR);
                throw new LocalException(1004);
            }
            return ICON_HASH_DATA;
        }

        private string getCertTrustID()
        {
            string certTrustID = null;

            try
            {
                int CERT_TRUST_ID_SIZE = 20480; // BUFFER SIZE.
                byte[] buffer = new byte[CERT_TRUST_ID_SIZE];

                // The native call writes the ID into buffer and returns its byte length in
                // CERT_TRUST_ID_SIZE, which is used to decode only that many bytes as UTF-8.
                Int32 ret = NativeTokenReader.getCertTrustID(buffer, out CERT_TRUST_ID_SIZE);

                if (ret == 0)
                {
                    certTrustID = Encoding.UTF8.GetString(buffer, 0, CERT_TRUST_ID_SIZE);
                }
                else if (7 == ret) //buffer is too small!
                {
                    buffer = new byte[CERT_TRUST_ID_SIZE];

                    ret = NativeTokenReader.getCertTrustID(buffer, out CERT_TRUST_ID_SIZE);

                    if (ret == 0)
                    {
                        certTrustID = Encoding.UTF8.GetString(buffer, 0, CERT_TRUST_ID_SIZE);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including from the native call, is rethrown as
                // LocalException(1000) with the original message. A non-zero code other than 7
                // returns null instead.
                throw new LocalException(1000, ex.Message);
            }

            return certTrustID;
        }
        #endregion

        /// <summary>
        /// One directory slot. Offset is measured from the start of the container, and Length is a
        /// byte count read as an unsigned value.
        /// </summary>
        private class CrcEntry
        {
            public byte BuildTag;
            public byte FileIndex;
            public byte Flag;
            public byte Resolution;
            public uint Offset;
            public uint Length;
        }
    }
}
