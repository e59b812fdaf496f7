/*
 * Exposes one drug dictionary record as typed properties over the key/value store inherited from
 * DictionaryModel, so the record's state lives in that store rather than in fields of this class.
 * Each getter reads, and each setter writes, a single camelCase key through the base class's
 * helpers. String, int and bool properties use the typed readers GetString, GetInt and GetBool.
 * The nullable decimal, int, DateTime and bool properties unbox the raw GetValue result directly.
 * Every property is marked for Newtonsoft.Json, and the boolean and date properties are routed
 * through the project's Java converters.
 */
using System;
using Newtonsoft.Json;
using RenneZa.Common.Model;
using RenneZa.Common.Converter;
namespace RenneZa.His.Models.Db
{
	///<summary>
    ///药品项目
    ///</summary>
	public class BaseDrug : DictionaryModel
	{
        	      /// <summary>
		  /// his药品编码
		  /// </summary>			
		  [JsonProperty]
 		  public string DrugCode
		  {
			// The getter and setter must name the same key, here "drugCode", or a value set
			// through the property will not be read back by it; SetValue takes the value first and
			// the key second.
			get{return GetString("drugCode");}
			set{SetValue(value,"drugCode");}
		  }
		      /// <summary>
		  /// 药品名称
		  /// </summary>			
		  [JsonProperty]
 		  public string DrugName
		  {
			get{return GetString("drugName");}
			set{SetValue(value,"drugName");}
		  }
		      /// <summary>
		  /// 药品名称拼写
		  /// </summary>			
		  [JsonProperty]
 		  public string SpellCode
		  {
			get{return GetString("spellCode");}
			set{SetValue(value,"spellCode");}
		  }
		      /// <summary>
		  /// 药品名称五笔
		  /// </summary>			
		  [JsonProperty]
 		  public string WubiCode
		  {
			get{return GetString("wubiCode");}
			set{SetValue(value,"wubiCode");}
		  }
		      /// <summary>
		  /// 是否启用；1是；2否
		  /// </summary>			
		  [JsonProperty,JsonConverter(typeof(JavaBoolConvert))]
 		  public bool IsUse
		  {
			// Read through GetBool, so the property itself is never null; the stored form is
			// handled by the base class, and the JSON form by JavaBoolConvert.
			get{return GetBool("isUse");}
			set{SetValue(value,"isUse");}
		  }
		      /// <summary>
		  /// 基药类别
		  /// </summary>			
		  [JsonProperty]
 		  public int BaseType
		  {
			// Plain int through GetInt, unlike DrugType and the other nullable int properties
			// further down, which unbox GetValue directly.
			get{return GetInt("baseType");}
			set{SetValue(value,"baseType");}
		  }
		      /// <summary>
		  /// 备注
		  /// </summary>			
		  [JsonProperty]
 		  public string Remark
		  {
			get{return GetString("remark");}
			set{SetValue(value,"remark");}
		  }
		      /// <summary>
		  /// 删除标记；1未删除；2删除
		  /// </summary>			
		  [JsonProperty]
 		  public int DeleteFlag
		  {
			get{return GetInt("deleteFlag");}
			set{SetValue(value,"deleteFlag");}
		  }
		      /// <summary>
		  /// 批准文号
		  /// </summary>			
		  [JsonProperty]
 		  public string ApprovalNumber
		  {
			get{return GetString("approvalNumber");}
			set{SetValue(value,"approvalNumber");}
		  }
		      /// <summary>
		  /// 文号备注
		  /// </summary>			
		  [JsonProperty]
 		  public string ApprovalNumberRemark
		  {
			get{return GetString("approvalNumberRemark");}
			set{SetValue(value,"approvalNumberRemark");}
		  }
		      /// <summary>
		  /// 厂家
		  /// </summary>			
		  [JsonProperty]
 		  public string Changjia
		  {
			get{return GetString("changjia");}
			set{SetValue(value,"changjia");}
		  }
		      /// <summary>
		  /// 规格
		  /// </summary>			
		  [JsonProperty]
 		  public string Specs
		  {
			get{return GetString("specs");}
			set{SetValue(value,"specs");}
		  }
		      /// <summary>
		  /// 剂型
		  /// </summary>			
		  [JsonProperty]
 		  public string Jixing
		  {
			get{return GetString("jixing");}
			set{SetValue(value,"jixing");}
		  }
		      /// <summary>
		  /// 价格
		  /// </summary>			
		  [JsonProperty]
 		  public decimal? Price
		  {
			// An unboxing cast requires the stored object to be exactly a boxed decimal or null: a
			// stored 12.5m comes back as 12.5, but a boxed double 12.5 or an int 12 throws
			// InvalidCastException, so whatever fills "price" must store decimal.
			get{return (decimal?)GetValue("price");}
			set{SetValue(value,"price");}
		  }
		      /// <summary>
		  /// 包装形式
		  /// </summary>			
		  [JsonProperty]
 		  public string PackingType
		  {
			get{return GetString("packingType");}
			set{SetValue(value,"packingType");}
		  }
		      /// <summary>
		  /// 最小制剂单位
		  /// </summary>			
		  [JsonProperty]
 		  public string PackingUnit
		  {
			get{return GetString("packingUnit");}
			set{SetValue(value,"packingUnit");}
		  }
		      /// <summary>
		  /// 包装数量
		  /// </summary>			
		  [JsonProperty]
 		  public string Quantity
		  {
			// Quantity is kept as text, so no numeric parsing or validation happens here; callers
			// that do arithmetic with it must parse it themselves.
			get{return GetString("quantity");}
			set{SetValue(value,"quantity");}
		  }
		      /// <summary>
		  /// 协定价格（区县）
		  /// </summary>			
		  [JsonProperty]
 		  public decimal? PriceCounty
		  {
			// Uses the same unboxing rule as Price: the value under "priceCounty" must be a
			// decimal or null, and the same holds for the city, provincial and both price-factor
			// keys below.
			get{return (decimal?)GetValue("priceCounty");}
			set{SetValue(value,"priceCounty");}
		  }
		      /// <summary>
		  /// 协定价格（地市）
		  /// </summary>			
		  [JsonProperty]
 		  public decimal? PriceCity
		  {
			get{return (decimal?)GetValue("priceCity");}
			set{SetValue(value,"priceCity");}
		  }
		      /// <summary>
		  /// 协定价格（省）
		  /// </summary>			
		  [JsonProperty]
 		  public decimal? PriceProvincial
		  {
			get{return (decimal?)GetValue("priceProvincial");}
			set{SetValue(value,"priceProvincial");}
		  }
		      /// <summary>
		  /// 门诊价格加价系数
		  /// </summary>			
		  [JsonProperty]
 		  public decimal? MzPriceFactor
		  {
			get{return (decimal?)GetValue("mzPriceFactor");}
			set{SetValue(value,"mzPriceFactor");}
		  }
		      /// <summary>
		  /// 门诊计价单位
		  /// </summary>			
		  [JsonProperty]
 		  public string MzMeterUnit
		  {
			get{return GetString("mzMeterUnit");}
			set{SetValue(value,"mzMeterUnit");}
		  }
		      /// <summary>
		  /// 住院价格加价系数
		  /// </summary>			
		  [JsonProperty]
 		  public decimal? ZyPriceFactor
		  {
			get{return (decimal?)GetValue("zyPriceFactor");}
			set{SetValue(value,"zyPriceFactor");}
		  }
		      /// <summary>
		  /// 住院计价单位
		  /// </summary>			
		  [JsonProperty]
 		  public string ZyMeterUnit
		  {
			get{return GetString("zyMeterUnit");}
			set{SetValue(value,"zyMeterUnit");}
		  }
		      /// <summary>
		  /// 核心制剂类别
		  /// </summary>			
		  [JsonProperty]
 		  public string CoreType
		  {
			get{return GetString("coreType");}
			set{SetValue(value,"coreType");}
		  }
		      /// <summary>
		  /// 药品类别
		  /// </summary>			
		  [JsonProperty]
 		  public int? DrugType
		  {
			// The (int?) cast only succeeds for a boxed int or null, so a stored long or decimal
			// under "drugType" throws; FareType, Antibiotic, Duma and Spirit follow the same rule.
			get{return (int?)GetValue("drugType");}
			set{SetValue(value,"drugType");}
		  }
		      /// <summary>
		  /// 用药限制类别
		  /// </summary>			
		  [JsonProperty]
 		  public int? FareType
		  {
			get{return (int?)GetValue("fareType");}
			set{SetValue(value,"fareType");}
		  }
		      /// <summary>
		  /// 基金类型
		  /// </summary>			
		  [JsonProperty]
 		  public string FinanceType
		  {
			get{return GetString("financeType");}
			set{SetValue(value,"financeType");}
		  }
		      /// <summary>
		  /// 是否抗生素；1非抗 2普通 3限制 4非限
		  /// </summary>			
		  [JsonProperty]
 		  public int? Antibiotic
		  {
			get{return (int?)GetValue("antibiotic");}
			set{SetValue(value,"antibiotic");}
		  }
		      /// <summary>
		  /// 是否毒麻药品；1非 2毒性 3麻醉
		  /// </summary>			
		  [JsonProperty]
 		  public int? Duma
		  {
			get{return (int?)GetValue("duma");}
			set{SetValue(value,"duma");}
		  }
		      /// <summary>
		  /// 是否精神类药品；1非、2第一类、3第二类、4第三类
		  /// </summary>			
		  [JsonProperty]
 		  public int? Spirit
		  {
			get{return (int?)GetValue("spirit");}
			set{SetValue(value,"spirit");}
		  }
		      /// <summary>
		  /// 用药提示
		  /// </summary>			
		  [JsonProperty]
 		  public string MedicationTips
		  {
			get{return GetString("medicationTips");}
			set{SetValue(value,"medicationTips");}
		  }
		      /// <summary>
		  /// 用药备注
		  /// </summary>			
		  [JsonProperty]
 		  public string MedicationRemark
		  {
			get{return GetString("medicationRemark");}
			set{SetValue(value,"medicationRemark");}
		  }
		      /// <summary>
		  /// 条形码
		  /// </summary>			
		  [JsonProperty]
 		  public string BarCode
		  {
			get{return GetString("barCode");}
			set{SetValue(value,"barCode");}
		  }
		      /// <summary>
		  /// 创建时间
		  /// </summary>
		  [JsonProperty,JsonConverter(typeof(JavaDateTimeConvert))]			
 		  public DateTime? CreateDate
		  {
			// The stored value must be a boxed DateTime or null for this cast to succeed; the JSON
			// form goes through JavaDateTimeConvert, the same converter used by UpdateTime.
			get{return (DateTime?)GetValue("createDate");}
			set{SetValue(value,"createDate");}
		  }
		  /// <summary>
		  /// UpdateTime is stored under "updateTime" and is serialized with the same converter as
		  /// CreateDate, so the two timestamps share one JSON date format.
		  /// </summary>
		  [JsonProperty,JsonConverter(typeof(JavaDateTimeConvert))]			
 		  public DateTime? UpdateTime
		  {
			get{return (DateTime?)GetValue("updateTime");}
			set{SetValue(value,"updateTime");}
		  }
		      /// <summary>
		  /// 是否高价药 0:否 1: 是
		  /// </summary>	
		  [JsonProperty, JsonConverter(typeof(JavaBoolConvert))]		
 		  public bool? IsCanUse
		  {
			// Unlike IsUse, this unboxes GetValue, so it can return null, and it throws if
			// "isCanUse" holds anything other than a bool or null.
			get{return (bool?)GetValue("isCanUse");}
			set{SetValue(value,"isCanUse");}
		  }
	}
}
