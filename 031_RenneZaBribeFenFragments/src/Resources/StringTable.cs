namespace Resources
{
    /// <summary>
    /// The part's lookup of hidden strings: the texts are not recovered, each number gives a stable
    /// text of its own (its decimal digits), so keys and labels built from it stay distinct and
    /// repeatable. ol99ukmDA is the same lookup under the name some callers use.
    /// </summary>
    public static class StringTable
    {
        public static string GetString(int id)
        {
            return id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string ol99ukmDA(int id)
        {
            return GetString(id);
        }
    }
}
