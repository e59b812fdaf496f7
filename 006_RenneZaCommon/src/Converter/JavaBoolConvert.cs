/*
 * Json.NET converter for bool and bool? that writes true as 1 and false as 0. CanRead is false, so
 * Json.NET does not call ReadJson and reads these values with its default handling.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenneZa.Common.Converter
{
    public class JavaBoolConvert : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(bool) || objectType==typeof(bool?);
        }
        public override bool CanRead => false;

        public override bool CanWrite => true;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken token = JToken.Load(reader);
            if (token.Type == JTokenType.String)
            {
                return !"1".Equals(token.Value<string>());
            }
            else if (objectType == typeof(bool?))
            {
                return token.Value<bool?>();
            }
            else if (objectType == typeof(bool))
            {
                return token.Value<bool>();
            }
            else
            {
                return serializer.Deserialize(reader);
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is bool)
            {
                var boolValue = (bool)value;
                // Serializing an int instead of the bool makes the output a JSON number, 1 or 0.
                serializer.Serialize(writer, boolValue ? 1 : 0);
            }
            else
            {
                // Anything that is not a boxed bool goes to the serializer unchanged.
                serializer.Serialize(writer, value);
            }
        }
    }
}
