using System.Collections.Generic;

namespace BribeFen.TDataDriver
{
	/// <summary>
	/// 格子视图配置类
	/// </summary>
	public class CellGridViewConfig
	{
		/// <summary>
		/// 设置纵向页面尺寸（厘米）
		/// </summary>
		[Newtonsoft.Json.JsonProperty("page_width")]
		public double PageWidth { set; get; }

		/// <summary>
		/// 设置横向页面尺寸（厘米）
		/// </summary>
		[Newtonsoft.Json.JsonProperty("page_height")]
		public double PageHeight { set; get; }

		/// <summary>
		/// 针对Excel文件驱动器来输出时指定的Excel文件路径
		/// </summary>
		[Newtonsoft.Json.JsonProperty("excel_path")]
		public string ExcelPath { set; get; }

		/// <summary>
		/// 设置列数
		/// </summary>
		[Newtonsoft.Json.JsonProperty("column_count")]
		public int ColumnCount { set; get; }

		/// <summary>
		/// 手动设置列宽（逗号分隔）
		/// </summary>
		[Newtonsoft.Json.JsonProperty("column_widths")]
		public string ColumnWidths { set; get; }

		/// <summary>
		/// 设置行数
		/// </summary>
		[Newtonsoft.Json.JsonProperty("row_count")]
		public int RowCount { set; get; }

		/// <summary>
		/// 手动设置行高（逗号分隔）
		/// </summary>
		[Newtonsoft.Json.JsonProperty("row_heights")]
		public string RowHeights { set; get; }

		/// <summary>
		/// 单元格信息
		/// </summary>
		[Newtonsoft.Json.JsonProperty("cells")]
		public List<FieldCell> Cells { set; get; }
	}
}
