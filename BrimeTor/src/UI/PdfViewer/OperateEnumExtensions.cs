namespace BrimeTor.UI.PdfViewer
{
    /// <summary>
    /// The field-name prefix of each OperateEnum kind.
    /// </summary>
    public static class OperateEnumExtensions
    {
        /// <summary>
        /// The three listed kinds get a prefix ending in "_". Any other value returns its bare enum
        /// name without one.
        /// </summary>
        public static string Code(this OperateEnum operate)
        {
            switch (operate)
            {
                case OperateEnum.InheritSign:
                    return "InheritSign_";
                case OperateEnum.InheritSignInBlank:
                    return "InheritSignInBlank_";
                case OperateEnum.MyBigPoint:
                    return "PGS_signature_";
                default:
                    return operate.ToString();
            }
        }
    }
}
