namespace BrimeTor.Global.Properties
{
    /// <summary>
    /// Shared log texts.
    /// </summary>
    public static class GlobalResource
    {
        /// <summary>
        /// Logged when the page renderer takes a request: {0} file, {1} page.
        /// </summary>
        public const string strCode2023 = "开始渲染页面：文件 {0}，第 {1} 页";
    }
}
