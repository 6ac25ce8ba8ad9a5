namespace BrimeTor
{
    /// <summary>
    /// Keys of the texts Resource.GetString gives.
    /// </summary>
    public enum StringKey
    {
        /// <summary>The file to open is of a kind that cannot be opened or converted.</summary>
        UnsupportFormat,
        /// <summary>Fetching or converting the file failed; the cause is appended.</summary>
        FileConvertFailed
    }
}
