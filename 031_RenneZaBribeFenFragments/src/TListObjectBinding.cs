/*
 * Exposes a string-keyed dictionary through the data-node binding interface and passes reads and
 * writes straight to it.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using BribeFen.TDataDriver;
using RenneZa.Common;

namespace RenneZa.BribeFen.Fragments
{
    public class TListObjectBinding : IDataNodeDataBinding
    {
        IDictionary<string, object> _data;
        TListObjectBinding()
        {

        }
        public TListObjectBinding(IDictionary<string, object> data)
        {
            _data = data;
        }
        public bool ContainsKey(string key)
        {
            // Yields false instead of throwing when no dictionary was supplied.
            return _data?.ContainsKey(key) ?? false;
        }
        public void SetValue(string key, object value)
        {
            _data[key] = value;
        }
        public object GetValue(string key)
        {
            // Reads the indexer directly, so a key that ContainsKey rejects makes this throw.
            return _data[key];
        }
    }
}
