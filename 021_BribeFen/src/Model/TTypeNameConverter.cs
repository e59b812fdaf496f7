/*
 * Reads one JSON object as the class registered in TConverterTypeList under the name in its
 * type-name property. It returns null for JSON null, for tokens that are not objects, and for
 * unregistered names.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace BribeFen.Model
{
	/// <summary>
	/// 型名を文字列として定義されたオブジェクトをJSONから変換するクラス
	/// </summary>
	public class TTypeNameConverter : JsonConverter
	{
		public override bool CanWrite
		{
			get
			{
				return false;
			}
		}

		public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
		{
			JToken jToken = JToken.Load(reader);

			// JSONがnullの場合はnullを返す
			if (jToken.Type == JTokenType.Null)
			{
				return null;
			}
			else if (jToken.Type == JTokenType.Object)
			{

				// 型名の文字列からタイプを取得
				var jObjectType = TConverterTypeList.Get(jToken.Value<string>(TJsonSettings.TypeName));
				if (jObjectType != null)
				{
					// Built with ToObject's default serializer, so settings of the calling
					// serializer do not reach the nested properties.
					return jToken.ToObject(jObjectType);
				}
			}	

			return null;
		}

		public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}

		public override bool CanConvert(Type objectType)
		{
			return true;
		}
	}
}
