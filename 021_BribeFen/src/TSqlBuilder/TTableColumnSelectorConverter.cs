/*
 * Reads selector JSON into a concrete TTableColumnSelector subclass chosen by the object's "type"
 * value; writing is not supported, so CanWrite is false and output falls back to default
 * serialization.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BribeFen.TSqlBuilder
{
    public class TTableColumnSelectorConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            var jsonObject = JToken.Load(reader);
            if (jsonObject.Type == JTokenType.Null) return null;

            // Only "db_project" and "string_format" are recognised; a missing or other type, or a
            // token that is not an object such as an array, yields null rather than an error.
            if (jsonObject.Type == JTokenType.Object)
            {
                var objectType1 = jsonObject.Value<string>("type");
                if ("db_project".Equals(objectType1))
                    return jsonObject.ToObject<TDbProjectSelector>();
                if ("string_format".Equals(objectType1))
                    return jsonObject.ToObject<TStringFormatColumnSelector>();
            }

            return null;
        }

        public override bool CanConvert(Type objectType) => true;
    }
}
