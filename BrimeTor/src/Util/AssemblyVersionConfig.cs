namespace BrimeTor.Util
{
    /// <summary>
    /// Ids of versioned methods, written into logs so a failure can be traced to the version of
    /// the method that raised it.
    /// </summary>
    public class AssemblyVersionConfig
    {
        public class VersionConfig
        {
            public const string MAIN_Pdfp_GetKeyWordPositionList = "MAIN_Pdfp_GetKeyWordPositionList_V2";
        }
    }
}
