/*
 * Wraps a caller-supplied string-keyed dictionary so that reading a missing key returns null
 * instead of throwing, and so does any read when no dictionary was given. Writes go straight into
 * that shared dictionary, and they are dropped silently when it is null.
 */
using System;
using System.Collections.Generic;

namespace RenneZa.His.Common.Helper
{
    public class NullableValueDictionary
    {
        IDictionary<string, Object> _data = null;

        private NullableValueDictionary()
        {
        }

        public NullableValueDictionary(IDictionary<string, Object> data)
        {
            _data = data;
        }
        public Object this[string key]
        {
            get
            {
                if (_data?.ContainsKey(key) ?? false)
                {
                    return _data[key];
                }
                else
                    return null;
            }
            set
            {
                if (_data != null)
                    _data[key] = value;
            }
        }

    }
}
