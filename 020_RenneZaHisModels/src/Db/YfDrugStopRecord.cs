/*
 * Holds one drug-stop record as a DictionaryModel property bag whose typed getters and SetValue
 * calls share lowercase keys. Newtonsoft.Json serializes it through [JsonProperty].
 */
namespace RenneZa.His.Models.Db
{
	using RenneZa.Common.Model;
	using System;
	using Newtonsoft.Json;
	using RenneZa.Common.Converter;

	/// <summary>
	/// 开方停药记录表
	/// </summary>
    public class YfDrugStopRecord : DictionaryModel
    {
		[JsonProperty]
		public long Id { get { return GetLong("id"); } set { SetValue(value, "id"); } }
		/// <summary>
		/// 医院编码
		/// </summary>
		[JsonProperty]
		public string HospitalCode { get { return GetString("hospitalCode"); } set { SetValue(value, "hospitalCode"); } }
		/// <summary>
		/// 库存id
		/// </summary>
		[JsonProperty]
		public long DrugStockId { get { return GetLong("drugStockId"); } set { SetValue(value, "drugStockId"); } }
		/// <summary>
		/// 0:指停药状态修改成功
		/// </summary>
		[JsonProperty]
		public int IsStop { get { return GetInt("isStop"); } set { SetValue(value, "isStop"); } }
		[JsonProperty]
		public long CreateUser { get { return GetLong("createUser"); } set { SetValue(value, "createUser"); } }
		/// <summary>
		/// CreateDate is a non-nullable DateTime read through GetDateTime, and JavaDateTimeConvert
		/// controls its JSON form.
		/// </summary>
		[JsonConverter(typeof(JavaDateTimeConvert))]
		[JsonProperty]
		public DateTime CreateDate { get { return GetDateTime("createDate"); } set { SetValue(value, "createDate"); } }
		
        public YfDrugStopRecord()
        {
			// InitProperty runs during construction, before any property is accessed.
			InitProperty();
        }
    }
}
