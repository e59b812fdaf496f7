/*
 * Json.NET converter that maps DateTime and DateTime? to milliseconds since the 1970 epoch.
 * ReadJson accepts integer milliseconds, date strings and date tokens. It throws JsonException
 * when a non-nullable DateTime would get an empty, unparseable or null value.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenneZa.Common.Converter
{
    public class JavaDateTimeConvert : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(DateTime)||objectType==typeof(DateTime?);
        }
        public override bool CanWrite => true;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken jToken = JToken.Load(reader);
            if (jToken.Type == JTokenType.Integer)
            {
                return ParseJavaTimeMillis(jToken.Value<long>());
            }
            else if (jToken.Type == JTokenType.String)
            {
                string temp = jToken.Value<string>();
                if (string.IsNullOrEmpty(temp))
                {
                    if (objectType != typeof(DateTime?))
                    {
                        throw new JsonException("错误:当前字段类型无法为null,请检查输入数据");
                    }
                    return null;
                }
                // Non-empty strings are parsed with DateTime.TryParse under the current culture.
                if (DateTime.TryParse(temp, out var date))
                {
                    return date;
                }
                if (objectType != typeof(DateTime?))
                {
                    throw new JsonException("错误:当前字段类型无法为null,请检查输入数据");
                }
                return null;
            }
            else if (jToken.Type == JTokenType.Date)
            {
                return jToken.Value<DateTime>();
            }
            else if (jToken.Type == JTokenType.Null && objectType != typeof(DateTime?))
            {
                throw new JsonException("错误:当前字段类型无法为null,请检查输入数据");
            }
            return serializer.Deserialize(reader);
        }
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value is DateTime dateValue)
            {
                // new DateTime(1970, 1, 1) has unspecified kind, so ToLocalTime treats it as UTC
                // and yields the epoch in local time. Subtracting its ticks and dividing by 10,000
                // ticks per millisecond reads the value as local time.
                serializer.Serialize(writer, (dateValue.Ticks - new DateTime(1970, 1, 1).ToLocalTime().Ticks) / 10000);
            }
            else
            {
                serializer.Serialize(writer, value);
            }
        }

        /// <summary>
        /// 1000 ms adds 10,000,000 ticks to the epoch, giving one second past midnight UTC on the
        /// epoch day, which ToLocalTime then shifts into local time.
        /// </summary>
        public static DateTime ParseJavaTimeMillis(long timeMillis)
        {
            DateTime date = new DateTime(1970, 1, 1);
            date = new DateTime(date.Ticks + timeMillis * 10000);
            return date.ToLocalTime();
        }
    }
}
