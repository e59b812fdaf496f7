using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RenneZa.His.MenZhen
{
    /// <summary>Keys of the outpatient doctor's local settings.</summary>
    public static class MzSystemCode
    {
        /// <summary>
        /// Setting holding the address of the server the doctor workstation's room, queue and order calls go to; blank
        /// (the default) sends them to the API server the program is signed in to.
        /// </summary>
        public const string HisCloudApiAddr = "HisCloudApiAddr";
    }

    /// <summary>JSON reading and writing of the doctor workstation's server bodies.</summary>
    public static class JsonUtil
    {
        /// <summary>The value (JSON text, or a JSON node as the server answer holds it) read as T; default when null.</summary>
        public static T ToObject<T>(object value)
        {
            if (value == null)
            {
                return default(T);
            }
            if (value is string text)
            {
                return JsonConvert.DeserializeObject<T>(text);
            }
            if (value is JToken token)
            {
                return token.ToObject<T>();
            }
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value));
        }

        public static string ToJson(object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
