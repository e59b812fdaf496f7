/*
 * Describes how a list presents source fields: whether each is enabled and an optional replacement
 * output key. FromFields seeds designs from field definitions, ParseFields keeps definitions that
 * have an enabled design, and ParseDataList reshapes rows into dictionaries keyed by the designs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BribeFen.Model;
using BribeFen.TDataDriver;
using BribeFen.TDataWork.Model;

namespace BribeFen.TDataList
{
	/// <summary>
	/// 列数据字段设计模型
	/// </summary>
	public class ListFieldDesign : TModelBase, IDataNodeDataBinding
	{
		/// <summary>
		/// 字段编码
		/// </summary>
		[Newtonsoft.Json.JsonProperty]
		public string Code
		{
			set { SetValue(value); }
			get { return GetString(); }
		}

		/// <summary>
		/// 字段名称
		/// </summary>
		[Newtonsoft.Json.JsonProperty]
		public string Name
		{
			set { SetValue(value); }
			get { return GetString(); }
		}

		/// <summary>
		/// 字段启用
		/// </summary>
		[Newtonsoft.Json.JsonProperty]
		public bool IsEnable
		{
			set { SetValue(value); }
			get { return GetBool(); }
		}

		/// <summary>
		/// 重定义列编码列数据
		/// </summary>
		[Newtonsoft.Json.JsonProperty]
		public string Recode
		{
			set { SetValue(value); }
			get { return GetString(); }
		}

		/// <summary>
		/// 字段样式转换提供取数来源字段集合
		/// </summary>
		public static List<ListFieldDesign> FromFields(IEnumerable<TDataField> fields)
		{
			// New designs start enabled with an empty Recode, so output keys equal the source
			// codes until edited.
			return new List<ListFieldDesign>(fields.Select(f => new ListFieldDesign { Code = f.Code, Name = f.Name, IsEnable = true, Recode = "" }));
		}

		/// <summary>
		/// 解析设计字段返回数据字段定义集合
		/// </summary>
		public static List<TDataField> ParseFields(List<ListFieldDesign> fieldDesigns, List<TDataField> fields)
		{
			List<TDataField> resultList = new List<TDataField>();
			foreach (var f in fields)
			{
				// A design with a null Code never matches. The result keeps the order of fields,
				// not of the designs.
				if (fieldDesigns.Find(fd => fd.Code?.Equals(f.Code) == true && fd.IsEnable) != null)
				{
					resultList.Add(f);
				}
			}
			return resultList;
		}

		/// <summary>
		/// 判断是否包含指定的字段标识
		/// </summary>
		public bool ContainsKey(string key)
		{
			return KeyValues.ContainsKey(key);
		}

		/// <summary>
		/// 设置字段值
		/// </summary>
		public void SetValue(string key, object value)
		{
			// The base overload takes the value first and the key second.
			base.SetValue(value, key);
		}

		public object GetValue(string key)
		{
			return base.GetValue(key);
		}

		/// <summary>
		/// 解析列表数据
		/// </summary>
		public static List<object> ParseDataList(List<ListFieldDesign> fieldDesigns, List<object> dataList)
		{
			// With no designs the same input list is returned, not a copy.
			if (fieldDesigns == null || fieldDesigns.Count == 0)
			{
				return dataList;
			}

			List<object> ds = new List<object>();

			foreach (dynamic d in dataList)
			{
				// Each row must convert to IDictionary<string, object>, as an ExpandoObject does;
				// other row types fail at runtime here.
				IDictionary<string, object> dd = d;
				Dictionary<string, object> data = new Dictionary<string, object>();
				ds.Add(data);
				foreach (var f in fieldDesigns)
				{
					if (f.IsEnable)
					{
						// Example: Code "amt" with Recode "total" writes row["amt"] under "total";
						// a missing source key gives null, and a later design with the same output
						// key overwrites an earlier one.
						string fieldCode = string.IsNullOrEmpty(f.Recode) ? f.Code : f.Recode;
						object value = dd.ContainsKey(f.Code) ? dd[f.Code] : null;
						data[fieldCode] = value;
					}
				}
			}

			return ds;
		}
	}
}
