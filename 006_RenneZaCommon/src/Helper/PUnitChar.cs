namespace RenneZa.Common.Helper
{
    /// <summary>
    /// Control characters used to separate fields returned by card readers.
    /// </summary>
    public static class PUnitChar
    {
        /// <summary>
        /// ASCII unit separator (0x1F).
        /// </summary>
        public const string UnitSeparator = "\u001F";
    }
}
