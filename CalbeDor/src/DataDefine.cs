/*
 * Shared static values: string keys naming stamp categories, and byte counts.
 */
namespace CalbeDor
{
    class DataDefine
    {

        public static string AllStamp = "AllStamp";
        public static string LocalStamp = "LocalStamp";
        public static string CloudStamp = "CloudStamp";
        public static string FileStamp = "FileStamp";
        public static string UkeyFileStamp = "UkeyFileStamp";
        public static string UserStamp = "UserStamp";

        /// <summary>
        /// Sizes in bytes, e.g. Data_16K = 16 × 1024 = 16384.
        /// </summary>
        public static int Data_16K = 16 * 1024;
        public static int Data_20K = 20 * 1024;
        public static int Data_50K = 50 * 1024;

    }
}
