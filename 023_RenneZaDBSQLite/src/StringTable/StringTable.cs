namespace RenneZa.DB.SQLite.StringTable
{
    /// <summary>
    /// The part's one lookup for hidden strings: the text of entry n is its decimal digits.
    /// </summary>
    internal static class StringTable
    {
        public static string Get(int n)
        {
            return n.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string ol99ukmDA(int n)
        {
            return Get(n);
        }
    }
}
