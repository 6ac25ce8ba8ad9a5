/*
 * Holds error records and a static table of them keyed by ID, which is filled from the embedded
 * errTbl resource deserialized as XML into an ErrorCodeTable. Intialize must run before Get can
 * return anything. Get returns null for any ID that is missing. Intialize returns false on any
 * failure, and the table may then hold only the entries added before the failure.
 */
using System;
using System.Collections.Generic;
using BrimeTor.Util;
using System.IO;

namespace BrimeTor.MyException
{
    public class ErrorCode
    {
        /// <summary>
        /// The time-stamp server gave no time stamp (the code the other signers give for it).
        /// </summary>
        public const int TSA_FAIL = 2007;
        /// <summary>
        /// The signature value from the token has a wrong length.
        /// </summary>
        public const int INVALID_SE_DATA = 2003;

        public int ID;
        public String Issue;
        public String Reason;
        public String Solution;
    }


    public static class ErrorCodeBook
    {
        public const int CertExpired = -3001;
        public const int CertRevoked = -3002;
        public const int CertGetError = -3003;
        public const int PinError = -3004;
        public const int SignedCertDiff = -3005;
        public const int SignTimeError = -3006;
        public const int RemoveStampCertDiff = -3007;
        public const int AutoRemovbrimeTorror = -3008;

        /// <summary>
        /// Stays empty until Intialize succeeds.
        /// </summary>
        private static Dictionary<int, ErrorCode> table;
        static ErrorCodeBook()
        {
            table = new Dictionary<int, ErrorCode>();
        }

        public static ErrorCode Get(int errID)
        {
            ErrorCode ret = null;
            try
            {
                // Checking first avoids KeyNotFoundException, so a missing ID yields null.
                if(table.ContainsKey(errID))
                {
                    ret = table[errID];
                }
            }
            catch
            {; }

            return ret;
        }

        public static bool Intialize()
        {
            try
            {
                // Clearing first lets Intialize run again without Add hitting duplicate keys from
                // an earlier load.
                table.Clear();
                using (var stream = new MemoryStream(Properties.Resources.errTbl))
                {
                    ErrorCodeTable tbl = ObjectXMLSerializer<ErrorCodeTable>.LoadStream(stream);

                    foreach (var item in tbl.Items)
                    {
                        // A duplicate ID in the resource makes Add throw. The catch turns this
                        // into false and keeps the earlier entries.
                        table.Add(item.ID, item);
                    }

                    return true;
                }
            }
            catch
            { ;}
            return false;
        }

    }

    public class ErrorCodeTable
    {
        /// <summary>
        /// Each element's ID becomes its key in ErrorCodeBook's table. If this is null, Intialize
        /// returns false.
        /// </summary>
        public ErrorCode[] Items;
    }
}
