/*
 * Holds raw seal bytes with two labels chosen from integer codes and a fresh random ID; CaType
 * takes the strings the decoder factory switches on.
 */
using System;

namespace BrimeTor.Token
{
    /// <summary>
    /// 上海CA、重庆CA、后台用（GDCA解析使用原有预留字段保存）
    /// </summary>
    public class MoreCAStamp
    {
        public byte[] SealData;
        public string CaType;
        public string SealType;
        public int UserType;
        public string ID;

        public MoreCAStamp(byte[] sealData, int caType, int sealFormat)
        {
            this.SealData = sealData;
            // Codes 1 to 4 set a label; any other code, such as 0 or 5, leaves CaType null, which
            // the factory's default branch treats like "OBVAVAN".
            switch (caType)
            {
                default:
                    break;
                case 1:
                    CaType = "OBVAVAN";
                    break;
                case 2:
                    CaType = "BJCA";
                    break;
                case 3:
                    CaType = "SHCA";
                    break;
                case 4:
                    CaType = "CQCA";
                    break;
            }

            // Same scheme: outside 1 to 4, SealType stays null.
            switch (sealFormat)
            {
                default:
                    break;
                case 1:
                    SealType = "OBVAVAN";
                    break;
                case 2:
                    SealType = "GDCG";
                    break;
                case 3:
                    SealType = "GDNT";
                    break;
                case 4:
                    SealType = "SZCA";
                    break;
            }

            // Every construction gets a new GUID string, so stamps built from identical bytes
            // still differ by ID.
            ID = Guid.NewGuid().ToString();
        }
    }
}
