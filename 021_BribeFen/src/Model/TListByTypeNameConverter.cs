/*
 * Reads a JSON array into a List<T>, turning each element into the class registered in
 * TConverterTypeList under the name in that element's type-name property. This keeps subclasses of
 * T intact. Because CanWrite is false, writing is left to Json.NET's default handling.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace BribeFen.Model
{
	/// <summary>
	/// 型名を文字列として定義されたListをJSONから変換するクラス
	///  テンプレート Ｔ はリストのアイテムの型を意味する
	/// </summary>
	public class TListByTypeNameConverter<T> : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return true;
		}

		public override bool CanWrite
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// 型が文字列として定義されたListJSON出力を変換する
		///  テンプレート Ｔ はリストのアイテムの型を意味する
		/// Tの値を使わないのは、大抵はBaseClassが使われるのがほとんどのため、
		/// 配列内の'_type'指定されたClassのインスタンスにしたいため
		/// </summary>
		/// <param name="reader">例：［ {_type":"BribeFen.Model.EnemyMaster","E_id":108303871,･･･　} ］</param>
		public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, JsonSerializer serializer)
		{
			JToken jToken = JToken.Load(reader);

			// JSONがnullの場合はnullを返す
			if (jToken.Type == JTokenType.Null)
			{
				return null;
			}
			else if (jToken.Type == JTokenType.Array)
			{
				// JSONに記入されている順序で配列を取得
				JArray jArray = (JArray)jToken;
				// リストを作成
				List<T> list = new List<T>();

				for (int index = 0; index < jArray.Count; index += 1)
				{
					JToken jItem = jArray[index];
					// 型名の文字列からタイプを取得
					var jObjectType = TConverterTypeList.Get(jItem.Value<string>(TJsonSettings.TypeName));
					// Elements whose name is missing or unregistered are dropped: for three
					// elements with an unknown middle one, the list holds two.
					if (jObjectType != null)
					{
						// ToObject uses a fresh default serializer, not the one passed in, and the
						// cast throws if the registered type is not a T.
						list.Add((T)jItem.ToObject(jObjectType));
					}
				}

				return list;
			}
			// Any other token, such as a single object, yields null rather than a one-item list.
			return null;
		}

		public override void WriteJson(JsonWriter writer, Object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}
	}
}
