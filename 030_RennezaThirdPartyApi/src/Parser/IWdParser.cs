namespace RenneZa.ThirdParty.Api.Parser
{
    /// <summary>
    /// Parser
    /// </summary>
    public interface IWdParser<T>
    {
        /// <summary>
        /// Parse
        /// </summary>
        T Parse(string body);
    }
}
