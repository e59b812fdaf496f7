/*
 * Links a drug's HIS code and name to a YbDrugCode and YbDrugName for one YlType, using typed
 * properties that read and write camelCase keys in the DictionaryModel store. All but one of the
 * properties are strings, and all are marked for Newtonsoft.Json.
 */
using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
	///<summary>
    ///药品医保类型对应表
    ///</summary>
	public class BaseDrugYbRelation : DictionaryModel
	{
        	      /// <summary>
		  /// 医疗类型（11:门诊 21:住院）
		  /// </summary>			
		  [JsonProperty]
 		  public string YlType
		  {
			// Kept as a string, so medical types are held as text such as "11", not as the number
			// 11.
			get{return GetString("ylType");}
			set{SetValue(value,"ylType");}
		  }
		      /// <summary>
		  /// His药品代码
		  /// </summary>			
		  [JsonProperty]
 		  public string HisDrugCode
		  {
			get{return GetString("hisDrugCode");}
			set{SetValue(value,"hisDrugCode");}
		  }
		      /// <summary>
		  /// His药品名称
		  /// </summary>			
		  [JsonProperty]
 		  public string HisDrugName
		  {
			get{return GetString("hisDrugName");}
			set{SetValue(value,"hisDrugName");}
		  }
		      /// <summary>
		  /// 核心制剂类别（null：非核心 1：核心制剂 2：基药 3：核心基药）
		  /// </summary>			
		  [JsonProperty]
 		  public int CoreType
		  {
			// Declared as a plain int read through GetInt, so the property's type has no null
			// value; what a missing "coreType" key yields is decided by GetInt.
			get{return GetInt("coreType");}
			set{SetValue(value,"coreType");}
		  }
		      /// <summary>
		  /// 医保药品代码
		  /// </summary>			
		  [JsonProperty]
 		  public string YbDrugCode
		  {
			get{return GetString("ybDrugCode");}
			set{SetValue(value,"ybDrugCode");}
		  }
		      /// <summary>
		  /// 医保药品名称
		  /// </summary>			
		  [JsonProperty]
 		  public string YbDrugName
		  {
			get{return GetString("ybDrugName");}
			set{SetValue(value,"ybDrugName");}
		  }
		      /// <summary>
		  /// 医院收费类型
		  /// </summary>			
		  [JsonProperty]
 		  public string ChargeType
		  {
			get{return GetString("chargeType");}
			set{SetValue(value,"chargeType");}
		  }
	}
}
