/*
 * Keeps one process-wide map from type-name strings to Type objects. The JSON converters look
 * names up here to decide which concrete class each JSON object is read into. Load fills the map
 * from a name-to-type-string dictionary and, by default, replaces all earlier entries.
 */
using System;
using System.Collections.Generic;
using BribeFen.Utils;

namespace BribeFen.Model
{
	/// <summary>
	/// 文字列からタイプへの変換を管理するクラス
	/// </summary>
	public class TConverterTypeList
	{
		private static readonly Dictionary<string, Type> Types;

		/// <summary>
		/// クラス化関数
		/// </summary>
		static TConverterTypeList()
		{
			Types = new Dictionary<string, Type>();
		}

		/// <summary>
		/// 設定追加
		/// </summary>
		public static void Add(string typeName, Type type)
		{
			// Overwrites an entry with the same name instead of throwing.
			Types[typeName] = type;
		}

		/// <summary>
		/// 設定を全て削除する
		/// </summary>
		public static void Clear()
		{
			Types.Clear();
		}

		/// <summary>
		/// Dictionaryからタイプの取得を行う
		/// </summary>
		public static Type Get(string typeName)
		{
			// A null or unregistered name yields null, which both converters treat as "skip".
			if (typeName == null || Types.ContainsKey(typeName) == false)
			{
				return null;
			}
			return Types[typeName];
		}

		/// <summary>
		/// Typeのロード
		/// </summary>
		public static void Load(Dictionary<string, object> typeMap, bool isClear = true)
		{
			if (isClear)
			{
				Clear();
			}

			if (typeMap == null)
			{
				return;
			}
			foreach (var record in typeMap)
			{
				var type = TypeUtil.GetTypeDynamic(record.Value.ToString());
				Add(record.Key, type);
			}

		}

	}
}
