/*
 * Json.NET extension helpers: ToJSON serializes any object, returning null for null, and FromJSON
 * parses a string into T.
 */
using System;
using Newtonsoft.Json;

namespace RenneZa.ThirdParty.Api.Core
{
    public static class JsonNewtonsoft
    {
        public static string ToJSON(this object o)
        {
            if (o == null)
            {
                return null;
            }
            return JsonConvert.SerializeObject(o);
        }

        public static T FromJSON<T>(this string input)
        {
           
            try
            {
                return JsonConvert.DeserializeObject<T>(input);
            }
            catch(Exception ex)
            {
                // Any parse error is only printed; callers get default(T), e.g. null or 0.
                Console.WriteLine(ex.Message);
                return default(T);
            }
            
        }
    }
}
