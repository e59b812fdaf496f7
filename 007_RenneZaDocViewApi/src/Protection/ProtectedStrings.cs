using System.Globalization;

namespace RenneZa.DocView.Api.Protection
{
    /// <summary>
    /// The part's one lookup for hidden strings: gives a stable text for each number (its decimal
    /// digits). Nothing is decoded.
    /// </summary>
    internal static class ProtectedStrings
    {
        public static string Get(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
