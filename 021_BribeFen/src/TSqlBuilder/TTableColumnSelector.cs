/*
 * Abstract base for selectors that render a field's column bindings into select SQL, picked by
 * "type" in JSON; the public key/value members expose the model's keyed store through
 * IDataNodeDataBinding.
 */
using Newtonsoft.Json;
using BribeFen.Model;
using BribeFen.TDataDriver;

namespace BribeFen.TSqlBuilder
{
    public abstract class TTableColumnSelector : TModelBase, IDataNodeDataBinding
    {
        [JsonProperty("type")]
        public string Type
        {
            get => GetString(nameof(Type));
            set => SetValue(value, nameof(Type));
        }

        public bool ContainsKey(string key) => KeyValues.ContainsKey(key);

        /// <summary>
        /// Takes the key first and swaps to the base order; inside this class and its subclasses a
        /// call with two string arguments binds to the protected overload instead, which takes the
        /// value first.
        /// </summary>
        public void SetValue(string key, object value) => base.SetValue(value, key);

        /// <summary>
        /// The (value, key) form the property setters write; see TBindableModelBase.
        /// </summary>
        protected void SetValue(string value, string propertyName) => base.SetValue(value, propertyName);

        public object GetValue(string key) => base.GetValue(key);

        public abstract string BuildSelectSql(TDbDataField dbDataField, object context);
    }
}
