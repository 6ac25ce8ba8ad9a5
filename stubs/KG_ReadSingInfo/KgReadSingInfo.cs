// Stand-in for KG_ReadSingInfo.dll, the Kinggrid library XSStampDecoder.ReadByDll reads seal
// pictures from a Kinggrid key with (its externs now forward here). Kinggrid keys are not
// modelled: no session opens, the key holds no seal.
using System;

namespace BrimeTor.Token.TelsaNix
{
    public static class KgReadSingInfo
    {
        public static bool KG_InitialSession(out IntPtr hse)
        {
            hse = IntPtr.Zero;
            return false;
        }

        public static int KG_GetSealCount(IntPtr hse)
        {
            return 0;
        }

        public static bool KG_GetSealInfo(IntPtr hse, int stampIdx, int type, byte[] stamp, out int lenth)
        {
            lenth = 0;
            return false;
        }

        public static void KG_CloseSession(IntPtr hse)
        {
        }
    }
}
