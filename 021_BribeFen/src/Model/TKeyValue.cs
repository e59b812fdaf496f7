/*
 * Pairs a key and a value as a model whose two properties are stored and fetched through the base
 * class's GetValue and SetValue under the names "Key" and "Value", both marked for Json.NET.
 */
namespace BribeFen.Model
{
	/// <summary>
	/// key-value型クラス
	/// </summary>
	public class TKeyValue<TKey, TValue> : TModelBase
	{
		public TKeyValue()
		{
		}
		public TKeyValue(TKey key, TValue value)
		{
			this.Key = key;
			this.Value = value;
		}

		/// <summary>
		/// キー
		/// </summary>
		[Newtonsoft.Json.JsonProperty]
		public TKey Key
		{
			get
			{
				return (TKey)GetValue("Key");
			}
			set
			{
				this.SetValue(value, "Key");
			}
		}

		/// <summary>
		/// 値
		/// </summary>
		[Newtonsoft.Json.JsonProperty]
		public TValue Value
		{
			get
			{
				return (TValue)GetValue("Value");
			}
			set
			{
				this.SetValue(value, "Value");
			}
		}
	}
}
