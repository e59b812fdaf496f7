using Newtonsoft.Json.Converters;

namespace RenneZa.ThirdParty.Api.Parser
{
    /// <summary>
    /// Writes and reads dates as "yyyy-MM-dd HH:mm:ss", the form the services use.
    /// </summary>
    public class DateTimeConverter : IsoDateTimeConverter
    {
        public DateTimeConverter()
        {
            DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        }
    }
}
