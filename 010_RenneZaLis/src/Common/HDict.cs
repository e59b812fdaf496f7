namespace RenneZa.Lis
{
    /// <summary>Values of the shared dictionaries that the pages treat specially.</summary>
    internal static class HDict
    {
        /// <summary>The outside-system entry for the system being altered (left out of the match lists).</summary>
        internal static readonly string altera_sys = "altera_sys";
    }
}
