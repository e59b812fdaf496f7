/*
 * Holds one prescription-review record as a DictionaryModel property bag. Each property maps to a
 * lowercase key in the base class through a typed getter and SetValue, and every property is
 * exposed to Newtonsoft.Json.
 */
namespace RenneZa.His.Models.Db
{
	using RenneZa.Common.Model;
	using System;
	using Newtonsoft.Json;
	using RenneZa.Common.Converter;

	/// <summary>
	/// 药房审方记录
	/// </summary>
    public class YfKcAcceptRecord : DictionaryModel
    {
		/// <summary>
		/// Unlike the long Id in YfDrugStopRecord, this Id is read and written as a string.
		/// </summary>
		[JsonProperty]
		public string Id { get { return GetString("id"); } set { SetValue(value, "id"); } }
		/// <summary>
		/// 医院编码
		/// </summary>
		[JsonProperty]
		public string HospitalCode { get { return GetString("hospitalCode"); } set { SetValue(value, "hospitalCode"); } }
		/// <summary>
		/// 医保删除标志
		/// </summary>
		[JsonProperty]
		public string Code { get { return GetString("code"); } set { SetValue(value, "code"); } }
		/// <summary>
		/// 住院号
		/// </summary>
		[JsonProperty]
		public string InBillNo { get { return GetString("inBillNo"); } set { SetValue(value, "inBillNo"); } }
		[JsonProperty]
		public long OrderIndex { get { return GetLong("orderIndex"); } set { SetValue(value, "orderIndex"); } }
		/// <summary>
		/// 挂号日期
		/// </summary>
		[JsonConverter(typeof(JavaDateTimeConvert))]
		[JsonProperty]
		public DateTime GhDate { get { return GetDateTime("ghDate"); } set { SetValue(value, "ghDate"); } }
		/// <summary>
		/// 审方人id
		/// </summary>
		[JsonProperty]
		public long AcceptUserId { get { return GetLong("acceptUserId"); } set { SetValue(value, "acceptUserId"); } }
		/// <summary>
		/// 审方人姓名
		/// </summary>
		[JsonProperty]
		public string AcceptUserName { get { return GetString("acceptUserName"); } set { SetValue(value, "acceptUserName"); } }
		/// <summary>
		/// 1:同意修改
		/// </summary>
		[JsonProperty]
		public string AcceptResult { get { return GetString("acceptResult"); } set { SetValue(value, "acceptResult"); } }
		/// <summary>
		/// CreateDate unboxes the raw GetValue result into DateTime?. It is null when GetValue
		/// returns null and throws InvalidCastException if the stored object is not a DateTime,
		/// whereas GhDate above uses GetDateTime and stays non-nullable.
		/// </summary>
		[JsonConverter(typeof(JavaDateTimeConvert))]
		[JsonProperty]
		public DateTime? CreateDate { get { return (DateTime?)GetValue("createDate"); } set { SetValue(value, "createDate"); } }
		
        public YfKcAcceptRecord()
        {
			// InitProperty runs before the constructor returns, so its setup precedes any property
			// access.
			InitProperty();
        }
    }
}
