/*
 * Describes one cell of a grid layout: its row and column position, how many rows and columns it
 * spans, its horizontal and vertical alignment codes, and what it binds to or prints. Every
 * property reads and writes through the inherited TModelBase storage instead of a backing field,
 * with integers returned by GetInt and strings by GetString. The short JSON names ha and va map to
 * the two alignment properties.
 */
using BribeFen.Model;

namespace BribeFen.TDataDriver
{
	/// <summary>
	/// 字段单元格
	/// </summary>
	public class FieldCell : TModelBase
	{
		/// <summary>
		/// 行号
		/// </summary>
		[Newtonsoft.Json.JsonProperty("row")]
		public int Row
		{
			set { SetValue(value); }
			get { return GetInt(); }
		}

		/// <summary>
		/// 跨行数
		/// </summary>
		[Newtonsoft.Json.JsonProperty("row_span")]
		public int RowSpan
		{
			set { SetValue(value); }
			get { return GetInt(); }
		}

		/// <summary>
		/// 列号
		/// </summary>
		[Newtonsoft.Json.JsonProperty("column")]
		public int Column
		{
			set { SetValue(value); }
			get { return GetInt(); }
		}

		/// <summary>
		/// 跨列数
		/// </summary>
		[Newtonsoft.Json.JsonProperty("column_span")]
		public int ColumnSpan
		{
			set { SetValue(value); }
			get { return GetInt(); }
		}

		/// <summary>
		/// 文本水平对齐
		/// </summary>
		[Newtonsoft.Json.JsonProperty("ha")]
		public int HorizontalAlignment
		{
			set { SetValue(value); }
			get { return GetInt(); }
		}

		/// <summary>
		/// 文本垂直对齐
		/// </summary>
		[Newtonsoft.Json.JsonProperty("va")]
		public int VerticalAlignment
		{
			set { SetValue(value); }
			get { return GetInt(); }
		}

		/// <summary>
		/// 单元格绑定类型
		/// </summary>
		[Newtonsoft.Json.JsonProperty("binding_type")]
		public string BindingType
		{
			set { SetValue(value); }
			get { return GetString(); }
		}

		/// <summary>
		/// 绑定的数据标识
		/// </summary>
		[Newtonsoft.Json.JsonProperty("binding")]
		public string Binding
		{
			// Binding is a free string; nothing in this class checks it against BindingType or
			// Text.
			set { SetValue(value); }
			get { return GetString(); }
		}

		/// <summary>
		/// 输出的文本
		/// </summary>
		[Newtonsoft.Json.JsonProperty("text")]
		public string Text
		{
			set { SetValue(value); }
			get { return GetString(); }
		}
	}
}
