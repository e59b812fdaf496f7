using System;
using System.Text;
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    #region 数据库实体
	/// <summary>
    /// Description:科室信息维护Entity类
    /// </summary>
	public class ThirdIdrsBaseDept:DictionaryModel
	{

        #region 公有属性


		/// <summary>
		///医院编码 
		/// </summary>
		[JsonProperty]
		public string HospitalCode { get { return base.GetString("hospital_code"); } set { SetValue(value, "hospital_code"); } }

		/// <summary>
		///科室编码 
		/// </summary>
		[JsonProperty]
		public string DeptCode { get { return base.GetString("dept_code"); } set { SetValue(value, "dept_code"); } }

		/// <summary>
		///插入时间 
		/// </summary>
		[JsonProperty]
		[JsonConverter(typeof(Common.Converter.JavaDateTimeConvert))]
		public DateTime? CreateTime { get { return (DateTime?)GetValue("create_time"); } set { SetValue(value, "create_time"); } }

		/// <summary>
		///上传时间 
		/// </summary>
		[JsonProperty]
		[JsonConverter(typeof(Common.Converter.JavaDateTimeConvert))]
		public DateTime? UploadTime { get { return (DateTime?)GetValue("upload_time"); } set { SetValue(value, "upload_time"); } }
		#endregion
	}
	#endregion
}
