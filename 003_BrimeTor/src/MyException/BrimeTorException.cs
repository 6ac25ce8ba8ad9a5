using System;
using System.Collections.Generic;
using BrimeTor.Util;
using System.IO;

namespace BrimeTor.MyException
{
    public class ErrorCode
    {
        public int ID;
        public String Issue;
        public String Reason;
        public String Solution;
    }


    /// <summary>
    /// Holds the error catalogue keyed by ID. The table stays empty until Intialize succeeds, so
    /// Get returns null for every code before then.
    /// </summary>
    public static class ErrorCodeBook
    {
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
                if(table.ContainsKey(errID))
                {
                    ret = table[errID];
                }
            }
            catch
            {; }

            return ret;
        }

        /// <summary>
        /// Clears the table before loading, so a failed reload leaves it empty or partly filled,
        /// and the method returns false. A duplicate ID in the resource makes Add throw, which also
        /// ends in false.
        /// </summary>
        public static bool Intialize()
        {
            try
            {
                table.Clear();
                using (var stream = new MemoryStream(Properties.Resources.errTbl))
                {
                    ErrorCodeTable tbl = ObjectXMLSerializer<ErrorCodeTable>.LoadStream(stream);

                    foreach (var item in tbl.Items)
                    {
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
        public ErrorCode[] Items;
    }
}
