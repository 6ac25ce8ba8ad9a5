/*
 * Decoders accept seal data as bytes or strings and return parsed stamps.
 */
using System;
using System.Collections.Generic;

namespace BrimeTor.Token.TelsaNix
{
    interface IStampDecoder
    {
        List<OBVAVANStamp> GetStampList();
        void Read(List<string> listSealData);
        void Read(Byte[] sealData);
    }
}
