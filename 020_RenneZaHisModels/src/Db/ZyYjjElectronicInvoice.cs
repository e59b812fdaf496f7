/*
 * Holds one electronic receipt record in the DictionaryModel base. Each property reads and writes
 * the entry keyed by its own name through the typed helpers GetString, GetLong, GetInt and
 * GetDateTime. The nullable print count instead goes through GetValue with a cast. All members are
 * marked for Newtonsoft.Json, and only RecordTime uses JavaDateTimeConvert.
 */
namespace RenneZa.His.Models.Db
{
	using System;
	using System.Text;
	using RenneZa.Common.Model;
	using Newtonsoft.Json;
	using RenneZa.Common.Converter;

	/// <summary>
	/// 电子票据信息表(表名:zy_yjj_electronic_invoice)
	/// </summary>
	public class ZyYjjElectronicInvoice : DictionaryModel
	{
        /// <summary>
        /// 唯一标识
        /// </summary>
        [JsonProperty]
        public string Id
		{
            // Id is a string key, separate from the numeric JsId below. Both follow the
            // key-equals-property-name convention, so each getter and setter pair must use the
            // same literal.
            get { return this.GetString("Id"); }
			set { this.SetValue(value,"Id");}
		}
        /// <summary>
        /// 医集缴主键
        /// </summary>
        [JsonProperty]
        public Int64 JsId
		{
            get { return this.GetLong("JsId"); }
			set { this.SetValue(value,"JsId");}
		}
        /// <summary>
        /// 医院编码
        /// </summary>
        [JsonProperty]
        public string HospitalCode
		{
            get { return this.GetString("HospitalCode"); }
			set { this.SetValue(value,"HospitalCode");}
		}
        /// <summary>
        /// 批次号编码
        /// </summary>
        [JsonProperty]
        public string BatchCode
		{
            get { return this.GetString("BatchCode"); }
			set { this.SetValue(value,"BatchCode");}
		}
        /// <summary>
        /// 单号
        /// </summary>
        [JsonProperty]
        public string No
		{
            get { return this.GetString("No"); }
			set { this.SetValue(value,"No");}
		}
        /// <summary>
        /// 校验码
        /// </summary>
        [JsonProperty]
        public string CheckCode
		{
            get { return this.GetString("CheckCode"); }
			set { this.SetValue(value,"CheckCode");}
		}
        /// <summary>
        /// 生成时间
        /// </summary>
        [JsonProperty]
        public string CreateTime
		{
            // CreateTime is kept as a string, so unlike RecordTime it gets no date conversion or
            // JavaDateTimeConvert and is serialized as whatever text was set.
            get { return this.GetString("CreateTime"); }
			set { this.SetValue(value,"CreateTime");}
		}
        /// <summary>
        /// 二维码路径
        /// </summary>
        [JsonProperty]
        public string QrcodePath
		{
            get { return this.GetString("QrcodePath"); }
			set { this.SetValue(value,"QrcodePath");}
		}
        /// <summary>
        /// 图片云路径url
        /// </summary>
        [JsonProperty]
        public string PictureUrl
		{
            get { return this.GetString("PictureUrl"); }
			set { this.SetValue(value,"PictureUrl");}
		}
        /// <summary>
        /// 图片外网url
        /// </summary>
        [JsonProperty]
        public string PictureNetUrl
		{
            get { return this.GetString("PictureNetUrl"); }
			set { this.SetValue(value,"PictureNetUrl");}
		}
        /// <summary>
        /// 记录时间
        /// </summary>
        [JsonProperty]
        [JsonConverter(typeof(JavaDateTimeConvert))]
        public DateTime RecordTime
		{
            get { return this.GetDateTime("RecordTime"); }
			set { this.SetValue(value,"RecordTime");}
		}
        /// <summary>
        /// 创建者
        /// </summary>
        [JsonProperty]
        public string CreateUser
		{
            get { return this.GetString("CreateUser"); }
			set { this.SetValue(value,"CreateUser");}
		}
        /// <summary>
        /// 0:正常 1:删除
        /// </summary>
        [JsonProperty]
        public int Status
		{
            // Status is a plain int read via GetInt. Per its summary, 0 marks a normal record and
            // 1 a deleted one, and nothing in the property rejects other values.
            get { return this.GetInt("Status"); }
			set { this.SetValue(value,"Status");}
		}
        /// <summary>
        /// 二维码
        /// </summary>
        [JsonProperty]
        public string Qrcode
		{
            get { return this.GetString("Qrcode"); }
			set { this.SetValue(value,"Qrcode");}
		}
        /// <summary>
        /// 打印次数
        /// </summary>
        [JsonProperty]
        public Int64? PrintNum
		{
            // The cast unboxes the raw entry, so it must be null or a boxed Int64. A stored 2L
            // yields 2, while a boxed int 2 throws InvalidCastException.
            get { return (Int64?)GetValue("PrintNum"); }
			set { this.SetValue(value,"PrintNum");}
		}
	}
}
