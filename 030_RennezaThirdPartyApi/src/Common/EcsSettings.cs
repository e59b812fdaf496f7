namespace RenneZa.ThirdParty.Api.Common
{
    /// <summary>
    /// Another name of the part's hidden-string lookup; see <see cref="SR"/>.
    /// </summary>
    public static class EcsSettings
    {
        public static string GetEncodedString(int id)
        {
            return SR.Get(id);
        }
    }
}
