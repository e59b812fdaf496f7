using System.Globalization;

namespace RenneZa.ThirdParty.Api
{
    /// <summary>
    /// The part's lookup of hidden strings: the text for a number is its decimal digits. The
    /// strings themselves are not decoded.
    /// </summary>
    public static class SR
    {
        public static string Get(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
