/*
 * Holds one inpatient electronic invoice record on top of DictionaryModel. Each property reads and
 * writes a value in the inherited storage under a fixed snake_case key, so the class has no fields
 * of its own. Each getter and setter pair uses the same key string, so a key renamed in only one
 * of them would make writes invisible to reads. Newtonsoft.Json serializes the properties marked
 * with [JsonProperty], and the record time goes through JavaDateTimeConvert.
 */
using Newtonsoft.Json;
using System;
using RenneZa.Common;
using RenneZa.Common.Converter;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
	/// <summary>
	/// 模型[住院发票]
	/// </summary>
	public class ZyElectronicInvoice : DictionaryModel
	{
        /// <summary>
        /// 住院发票电子票据信息编码
        /// </summary>
        [JsonProperty]
		public string Id
		{
			get{ return GetString("id");}
			set{ this.SetValue(value, "id");}
		}
		
		/// <summary>
        /// 住院发票电子票据自增id
        /// </summary>
        [JsonProperty]
		public Int64 JsId
		{
			// Read through GetLong, so a missing or null value follows that getter's handling
			// rather than coming back as null the way PrintNum does.
			get{ return GetLong("js_id");}
			set{ this.SetValue(value, "js_id");}
		}
		
		/// <summary>
        /// 医院代码
        /// </summary>
        [JsonProperty]
		public string HospitalCode
		{
			get{ return GetString("hospital_code");}
			set{ this.SetValue(value, "hospital_code");}
		}
		
		/// <summary>
        /// 业务标识号
        /// </summary>
        [JsonProperty]
		public string BatchCode
		{
			get{ return GetString("batch_code");}
			set{ this.SetValue(value, "batch_code");}
		}
		
		/// <summary>
        /// 票据号码
        /// </summary>
        [JsonProperty]
		public string No
		{
			get{ return GetString("no");}
			set{ this.SetValue(value, "no");}
		}
		
		/// <summary>
        /// 校验码
        /// </summary>
        [JsonProperty]
		public string CheckCode
		{
			get{ return GetString("check_code");}
			set{ this.SetValue(value, "check_code");}
		}
		
		/// <summary>
        /// 创建日期
        /// </summary>
        [JsonProperty]
		public string CreateTime
		{
			// Kept as a string, unlike RecordTime, so no date conversion happens when it is read,
			// written or serialized.
			get{ return GetString("create_time");}
			set{ this.SetValue(value, "create_time");}
		}
		
		/// <summary>
        /// 二维码
        /// </summary>
        [JsonProperty]
		public string QrcodePath
		{
			get{ return GetString("qrcode_path");}
			set{ this.SetValue(value, "qrcode_path");}
		}
		
		/// <summary>
        /// 图片url
        /// </summary>
        [JsonProperty]
		public string PictureUrl
		{
			get{ return GetString("picture_url");}
			set{ this.SetValue(value, "picture_url");}
		}
		
		/// <summary>
        /// 图片网络路径
        /// </summary>
        [JsonProperty]
		public string PictureNetUrl
		{
			get{ return GetString("picture_net_url");}
			set{ this.SetValue(value, "picture_net_url");}
		}
		
		/// <summary>
        /// 开票日期
        /// </summary>
		[JsonConverter(typeof(JavaDateTimeConvert))] 
        [JsonProperty]
		public DateTime RecordTime
		{
			// A non-nullable DateTime read through GetDateTime; its JSON form is written and
			// parsed by JavaDateTimeConvert instead of Newtonsoft's default date handling.
			get{ return GetDateTime("record_time");}
			set{ this.SetValue(value, "record_time");}
		}
		
		/// <summary>
        /// 创建人
        /// </summary>
        [JsonProperty]
		public string CreateUser
		{
			get{ return GetString("create_user");}
			set{ this.SetValue(value, "create_user");}
		}
		
		/// <summary>
        /// 0退出 1正常
        /// </summary>
        [JsonProperty]
		public int Status
		{
			get{ return GetInt("status");}
			set{ this.SetValue(value, "status");}
		}
		
        [JsonProperty]
		public string Qrcode
		{
			// Stored under its own qrcode key, apart from the qrcode_path key behind QrcodePath,
			// so setting one leaves the other unchanged.
			get{ return GetString("qrcode");}
			set{ this.SetValue(value, "qrcode");}
		}
		
		/// <summary>
        /// 打印次数/发票状态0=正常 1=已打印 2=已退费
        /// </summary>
        [JsonProperty]
		public long? PrintNum
		{
			// Casts the raw stored value instead of using a typed getter, so a null stored value
			// reads as null, and any non-null value must already be a long for the cast to
			// succeed.
			get{ return (long?)GetValue("print_num");}
			set{ this.SetValue(value, "print_num");}
		}
	}
	
}
