using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using System;
using BribeFen.Model;

namespace BribeFen.TMapping
{
	/// <summary>
	/// 映射字段对象
	/// 封装字段映射的各种属性和控制配置
	/// </summary>
	public class MappingFieldObject : TModelBase
	{
		/// <summary>
		/// Control type whose config is a SearchBoxCtrlConf, the name CtrlConfJsonConverter reads.
		/// </summary>
		public const string Ctrl_Type_Croup = "SearchBox";

		#region 基本属性

		/// <summary>
		/// 字段名称
		/// 在映射表中的显示名称
		/// </summary>
		[JsonProperty("name")]
		public string Name
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 字段类型
		/// 如：string、int、decimal、datetime等
		/// </summary>
		[JsonProperty("type")]
		public string Type
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 字段长度
		/// 字符串类型的最大长度
		/// </summary>
		[JsonProperty("length")]
		public int Length
		{
			get { return GetInt(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 是否可为空
		/// </summary>
		[JsonProperty("nullable")]
		public bool IsNullable
		{
			get { return GetBool(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 是否只读
		/// </summary>
		[JsonProperty("readonly")]
		public bool IsReadonly
		{
			get { return GetBool(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 备注说明
		/// </summary>
		[JsonProperty("remark")]
		public string Remark
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 映射规则
		/// 定义该字段如何映射到目标系统
		/// </summary>
		[JsonProperty("mapping")]
		public string Mapping
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 默认值
		/// 字段的默认值
		/// </summary>
		[JsonProperty("default")]
		public object DefaultValue
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 格式化规则
		/// 如：日期格式、数字格式等
		/// </summary>
		[JsonProperty("format")]
		public string Format
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 控件宽度
		/// </summary>
		[JsonProperty("width")]
		public double Width
		{
			get { return GetDouble(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 字典ID
		/// 关联数据字典的标识
		/// </summary>
		[JsonProperty("dict_id")]
		public string DictId
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 精度
		/// 数值类型的小数位数
		/// </summary>
		[JsonProperty("precision")]
		public int Precision
		{
			get { return GetInt(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 是否为主键
		/// </summary>
		[JsonProperty("pk")]
		public bool IsPk
		{
			get { return GetBool(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 是否为上传字段
		/// 用于判断该字段是否需要参与数据上传
		/// </summary>
		[JsonProperty("upload_field")]
		public bool IsUploadField
		{
			get { return GetBool(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 上传字段代码
		/// 上传字段的唯一标识代码
		/// </summary>
		[JsonProperty("upload_field_code")]
		public string UploadFieldCode
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 是否隐藏
		/// </summary>
		[JsonProperty("hidden")]
		public bool IsHidden
		{
			get { return GetBool(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 控件类型
		/// 定义该字段在界面上使用的控件类型
		/// </summary>
		[JsonProperty("ctrl_type")]
		public string CtrlType
		{
			get { return GetString(); }
			// Null or empty values are stored, but they are not copied into the control config, so
			// clearing the type leaves the config's own type unchanged.
			set
			{
				SetValue(value);
				if (!string.IsNullOrEmpty(value))
				{
					// The type is copied only into a config that is already assigned. If CtrlConf
					// is null or another object, or is set after this setter, it keeps its own
					// type.
					if (CtrlConf is CtrlConfBase c)
					{
						c.Type = value;
					}
					else if (CtrlConf is JObject o)
					{
						// An untyped config gets the lowercase key "type", while CtrlConfBase.Type
						// serializes under "Type".
						o["type"] = value;
					}
				}
			}
		}

		/// <summary>
		/// 控件配置
		/// 控件的具体配置参数
		/// </summary>
		[JsonConverter(typeof(CtrlConfJsonConverter))]
		[JsonProperty("ctrl_conf")]
		public object CtrlConf
		{
			// May hold a CtrlConfBase subtype or a raw JObject, and the CtrlType setter handles
			// both forms.
			get { return GetValue(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 标签
		/// 用于分类和标记字段
		/// </summary>
		[JsonProperty("tag")]
		public string Tag
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 国标代码
		/// 符合国家标准的代码
		/// </summary>
		[JsonProperty("gb_code")]
		public string GbCode
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// National-standard format string, stored and serialized under the key "gb_format".
		/// </summary>
		[JsonProperty("gb_format")]
		public string GbFormat
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 基础代码
		/// 字段的基础标识代码
		/// </summary>
		[JsonProperty("base_code")]
		public string BaseCode
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 索引号
		/// 字段在映射表中的排序索引
		/// </summary>
		[JsonProperty("index")]
		public string Index
		{
			get { return GetString(); }
			set { SetValue(value); }
		}

		/// <summary>
		/// 字段代码
		/// 字段的唯一标识代码
		/// </summary>
		[JsonProperty("code")]
		public string Code
		{
			get { return GetString(); }
			set { SetValue(value); }
		}
		#endregion

		/// <summary>
		/// Builds a nullable string field of length 50 that takes part in upload. Only BaseCode
		/// comes from f, so Name, Code and the control settings stay unset.
		/// </summary>
		public static MappingFieldObject NewStringObject(string f)
		{
			var c = new MappingFieldObject()
			{
				BaseCode = f,
				Type = "string",
				IsNullable = true,
				Length = 50,
				IsUploadField = true,
			};
			return c;
		}

		/// <summary>
		/// Sets a stored value by key name. The arguments are swapped because the base method takes
		/// the value first.
		/// </summary>
		public void SetValue(string key, object value)
		{
			base.SetValue(value, key);
		}

	}
}
