// Stand-in for the obfuscator's hidden-string table that the first commit calls (its own code is not in the repo).
// It decodes nothing: every id answers with the id itself as text (e.g. 30004 -> "30004").
// Where a path or setting default comes out as such a placeholder, the program's start or its settings file sets
// the real value.
namespace eIQAJ3BrGWBNhiB9AM
{
    internal static class edJcH9OrQ64WNrbZRf
    {
        /// <summary>The obfuscator's constructor-init call; the stand-in does nothing.</summary>
        public static void BkiSYsqzlisWi()
        {
        }
    }
}
