/*
 * Holds one result line as named entries in DictionaryModel, with each property keyed by its own
 * name through nameof and marked JsonProperty for Json.NET. Unlike YjApplyJcResultDetail, it has
 * no date fields and no custom converters. ResultNo and ApplyKind are plain ints, and DataType is
 * the only property that casts the raw stored value.
 */
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db {
  public class YjApplyJyResultDetail : DictionaryModel {
		//医疗机构代码
		[JsonProperty]
		public string HospitalCode {
			get { return GetString(nameof(HospitalCode)); }
			set { SetValue(value, nameof(HospitalCode)); }
		}
		//申请编号
		[JsonProperty]
		public long ApplyId {
			get { return GetLong(nameof(ApplyId)); }
			set { SetValue(value, nameof(ApplyId)); }
		}
		//医嘱码
		[JsonProperty]
		public string YjCode {
			get { return GetString(nameof(YjCode)); }
			set { SetValue(value, nameof(YjCode)); }
		}
    //结果编号
    [JsonProperty]
    public int ResultNo {
      // ResultNo and ApplyKind are read through GetInt, so they expose a non-nullable int instead
      // of int?.
      get { return GetInt(nameof(ResultNo)); }
      set { SetValue(value, nameof(ResultNo)); }
    }
    //申请类型
    [JsonProperty]
    public int ApplyKind {
      get { return GetInt(nameof(ApplyKind)); }
      set { SetValue(value, nameof(ApplyKind)); }
    }
    //项目名称
    [JsonProperty]
    public string ItemName {
			get { return GetString(nameof(ItemName)); }
			set { SetValue(value, nameof(ItemName)); }
		}
		//数据类型
		[JsonProperty]
		public int? DataType {
			// The cast needs a boxed int or null in the entry; any other stored type throws
			// InvalidCastException.
			get { return (int?)GetValue(nameof(DataType)); }
			set { SetValue(value, nameof(DataType)); }
		}
		//参考值
		[JsonProperty]
		public string RefValue {
			get { return GetString(nameof(RefValue)); }
			set { SetValue(value, nameof(RefValue)); }
		}
		//检验结果
		[JsonProperty]
		public string Result {
			// Result, RefValue and Unit are plain strings that nothing here parses or compares, so
			// numeric results stay as text.
			get { return GetString(nameof(Result)); }
			set { SetValue(value, nameof(Result)); }
		}
		//结果单位
		[JsonProperty]
		public string Unit {
			get { return GetString(nameof(Unit)); }
			set { SetValue(value, nameof(Unit)); }
		}
		//异常标志
		[JsonProperty]
		public string ResultHint {
			get { return GetString(nameof(ResultHint)); }
			set { SetValue(value, nameof(ResultHint)); }
		}
		//标本条码
		[JsonProperty]
		public string LabNum {
			get { return GetString(nameof(LabNum)); }
			set { SetValue(value, nameof(LabNum)); }
		}
		//检验序列号
		[JsonProperty]
		public string CheckNum {
			get { return GetString(nameof(CheckNum)); }
			set { SetValue(value, nameof(CheckNum)); }
		}
		
	}
}
