/*
 * Maps the two AsnName keys to their attribute name strings; type initialization fails with
 * LocalException 1000 if the table does not hold exactly two entries.
 */
using System;
using System.Collections.Generic;

namespace BrimeTor.Token
{
    /// <summary>
    /// 字符串名称
    /// </summary>
    public static class AsnNameString
    {
        private static Dictionary<AsnName, String> nameList;
        static AsnNameString()
        {
            nameList = new Dictionary<AsnName, String>();
            //证书校验方式
            nameList.Add(AsnName.SIGNET_TRUSTID, "SignetTrustID");
            //证书序列号
            nameList.Add(AsnName.SIGNET_SN, "CertUniq");

            if (nameList.Count != 2)
            {
                throw new LocalException(1000, "Authority Resource Loss");
            }
        }

        /// <summary>
        /// 获取名称
        /// </summary>
        public static String Get(AsnName key)
        {
            String retv = null;
            try
            {
                // An unknown key throws inside the lookup; it is logged at DEBUG level and Get
                // returns null.
                retv = nameList[key];
            }
            catch (System.Exception e)
            {
                SystemLogger.Log(typeof(BrimeTor.Token.TokenReader), SystemLogger.LogLevel.DEBUG, "[get] token path failed:" + e.Message);
            }
            return retv;
        }
    }
}
