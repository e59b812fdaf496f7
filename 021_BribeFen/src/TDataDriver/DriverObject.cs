/*
 * A string-keyed dictionary with typed read helpers: a missing key returns the caller's default,
 * and a present key is cast to the requested type.
 */
using System.Collections.Generic;

namespace BribeFen.TDataDriver
{
    public class DriverObject:Dictionary<string,object>
    {
        public T ValueOf<T>(string key, T defaultValue=default(T) )
        {
            if (!this.ContainsKey(key))
            {
                return defaultValue;
            }

            // Plain cast: a boxed int read as double, or null read as int, throws instead of
            // returning the default.
            return (T)(this[key]);
        }

        public string Value(string key,string defaultValue=null)
        {
            return this.ValueOf<string>(key, defaultValue);
        }

        public int Value(string key,int defaultValue=0)
        {
            return this.ValueOf<int>(key, defaultValue);
        }

        public double Value(string key, double defaultValue = 0)
        {
            return this.ValueOf<double>(key, defaultValue);
        }
    }

}
