namespace BrimeTor.Token.TelsaNix
{
    class StampDecoderFactory
    {

        /// <summary>
        /// An unknown or null CaType falls to the default and gets the OBVAVAN decoder. "CQCA" is
        /// mapped to the SZCA decoder and "SHCA" to the NetCA decoder.
        /// </summary>
        public static IStampDecoder NewInstance(string sealType,string CaType)
        {
            IStampDecoder decoder = null;
            switch (CaType)
            {
                default:
                    decoder = new OBVAVANStampDecoder(sealType);
                    break;
                case "OBVAVAN":
                    decoder = new OBVAVANStampDecoder(sealType);
                    break;
                case "BJCA":
                    decoder = new BJCAStampDecoder(sealType);
                    break;
                case "CQCA":
                    decoder = new SZCAStampDecoder(sealType);
                    break;
                case "SHCA":
                    decoder = new NetCAStampDecoder(sealType);
                    break;

            }
            return decoder;

        }
    }
}
