using System.Collections.Generic;
using System.Text;

namespace BrimeTor.Token.TelsaNix
{
    /// <summary>
    /// Reads the seal data of BJCA devices. It is the Kinggrid stamp text that OBVAVANStampDecoder
    /// already parses; each entry is one such text. Stamps accumulate across entries.
    /// </summary>
    class BJCAStampDecoder : OBVAVANStampDecoder
    {
        public BJCAStampDecoder()
        {
        }

        public void Read(List<string> listSealData)
        {
            //遍历读取印章
            for (int i = 0; i < listSealData.Count; i++)
            {
                string item = listSealData[i];
                Read(Encoding.UTF8.GetBytes(item));
            }
        }
    }
}
