using Newtonsoft.Json.Linq;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// Reads and writes one property of a JSON object held as text (an element's Tag).
    /// </summary>
    public static class JsonUtil
    {
        /// <summary>False when the text is no JSON object or lacks the property.</summary>
        public static bool GetPropertyJsonString(string json, string name, out string value)
        {
            value = null;
            try
            {
                var token = JObject.Parse(json)[name];
                if (token == null)
                {
                    return false;
                }
                value = token.Type == JTokenType.String ? (string)token : token.ToString();
                return true;
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return false;
            }
        }

        /// <summary>Sets the property (adding it when missing); false, and newJson the text unchanged, when it is no JSON object.</summary>
        public static bool SetPropertyToJsonString(string json, string name, string value, out string newJson)
        {
            newJson = json;
            try
            {
                var obj = JObject.Parse(json);
                obj[name] = value;
                newJson = obj.ToString(Newtonsoft.Json.Formatting.None);
                return true;
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return false;
            }
        }
    }
}
