using Newtonsoft.Json;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Parser
{
    /// <summary>
    /// Base of the JSON reply parsers: gives them a serializer that reads dates in the services'
    /// "yyyy-MM-dd HH:mm:ss" form.
    /// </summary>
    public abstract class JsonSerializerBaseParser<T> : IWdParser<T> where T : WdResponse
    {
        public abstract T Parse(string body);

        protected JsonSerializer GetJsonSerializer()
        {
            var serializer = new JsonSerializer();
            foreach (var converter in BelviVexUtils.GetJsonConverters())
            {
                serializer.Converters.Add(converter);
            }
            return serializer;
        }
    }
}
