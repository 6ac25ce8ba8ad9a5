namespace BrimeTor
{
    /// <summary>
    /// Texts of the file-open messages, by key.
    /// </summary>
    public static class Resource
    {
        public static string GetString(StringKey key)
        {
            switch (key)
            {
                case StringKey.UnsupportFormat:
                    return "不支持打开该格式的文件";
                case StringKey.FileConvertFailed:
                    return "文件获取或转换失败：";
                default:
                    // Keys with no case here return the enum member name as their text.
                    return key.ToString();
            }
        }
    }
}
