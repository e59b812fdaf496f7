/*
 * A string-to-string dictionary that turns typed values into text and silently skips entries whose
 * key or text is null or empty. The object overload picks a text form by runtime type and hands it
 * to the string overload, which does the filtering.
 */
using System;
using System.Collections.Generic;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Core
{
    public class WdDictionary : Dictionary<string,string>
    {
        public WdDictionary()
            : base()
        {
        }

        /// <summary>
        /// Entries copied here bypass the filter, so empty values from the source dictionary are
        /// kept.
        /// </summary>
        public WdDictionary(IDictionary<string,string> dictionary)
            : base(dictionary)
        {
            
        }

        public void Add(string key, object value)
        {
            string valueString;
            // A null value becomes null text, so the string overload drops the entry.
            if (value == null)
            {
                valueString = null;
            }
            else if (value is string)
            {
                valueString = (string)value;
            }
            else if (value is DateTime)
            {
                valueString = BelviVexUtils.FormatDateTime((DateTime)value);
            }
            else if (value is bool)
            {
                // bool becomes lowercase, e.g. true gives "true" instead of "True".
                valueString = ((bool)value).ToString().ToLower();
            }
            else if (value is DateTime?)
            {
                DateTime? dt = value as DateTime?;
                valueString = dt.HasValue ? BelviVexUtils.FormatDateTime(dt.Value) : null;
            }
            else if (value is Int16?)
            {
                Int16? int16 = value as Int16?;
                valueString = int16.HasValue ? int16.Value.ToString() : null;
            }
            else if (value is Int32?)
            {
                Int32? int32 = value as Int32?;
                valueString = int32.HasValue ? int32.Value.ToString() : null;
            }
            else if (value is Int64?)
            {
                Int64? int64 = value as Int64?;
                valueString = int64.HasValue ? int64.Value.ToString() : null;
            }
            else if (value is Single?)
            {
                Single? Single = value as Single?;
                valueString = Single.HasValue ? Single.Value.ToString() : null;
            }
            else if (value is Decimal?)
            {
                Decimal? dec = value as Decimal?;
                valueString = dec.HasValue ? dec.Value.ToString() : null;
            }
            else if (value is Double?)
            {
                Double? dou = value as Double?;
                valueString = dou.HasValue ? dou.Value.ToString() : null;
            }
            else if (value is bool?)
            {
                bool? booa = value as bool?;
                valueString = booa.HasValue ? booa.Value.ToString().ToLower() : null;
            }
            else if (value is byte[])
            {
                // Byte arrays are stored as Base64, e.g. bytes 1,2,3 give "AQID".
                valueString = Convert.ToBase64String((byte[])value);
            }
            else
            {
                valueString = value.ToString();
            }
            // valueString is typed string, so this call resolves to the filtering overload below
            // rather than recursing.
            this.Add(key, valueString);
        }

        public new void Add(string key, string value)
        {
            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
            {
                // A duplicate key still throws from the base Dictionary.
                base.Add(key, value);
            }
        }
    }
}
