using Newtonsoft.Json;

namespace RenneZa.His.Common.Util
{
    /// <summary>
    /// JSON conversions of loosely typed rows.
    /// </summary>
    public static class JsonSerialize
    {
        /// <summary>Turns a row (ExpandoObject, dictionary or another model) into T by its field names.</summary>
        public static T JsonCast<T>(object row) => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(row));
    }
}
