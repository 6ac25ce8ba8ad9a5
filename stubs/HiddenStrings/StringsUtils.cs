// Stand-in for the obfuscator's hidden-string table that the first commit calls (its own code is not in the repo).
// It decodes nothing: every id answers with the id itself as text (e.g. 30004 -> "30004").
// Where a path or setting default comes out as such a placeholder, the program's start or its settings file sets
// the real value.
namespace BrimeTor
{
    internal static class StringsUtils
    {
        /// <summary>Answers the hidden-string id with the id itself as text.</summary>
        public static string GetString(int id)
        {
            return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
