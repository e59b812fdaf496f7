using System;
using System.Text;
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    #region 数据库实体
	/// <summary>
    /// Description:健康上报健康档案记录Entity类
    /// </summary>
	public class ThirdGzHealthCaseRecord:DictionaryModel
	{

        #region 公有属性


		/// <summary>
		///医院编码 
		/// </summary>
		[JsonProperty]
		public string HospitalCode { get { return base.GetString("hospital_code"); } set { SetValue(value, "hospital_code"); } }

		/// <summary>
		///诊次key 
		/// </summary>
		[JsonProperty]
		public string UserKey { get { return base.GetString("user_key"); } set { SetValue(value, "user_key"); } }

		/// <summary>
		///业务类型(01挂号，02门诊，03住院) 
		/// </summary>
		[JsonProperty]
		public string BusType { get { return base.GetString("bus_type"); } set { SetValue(value, "bus_type"); } }

		/// <summary>
		///健康码ID 
		/// </summary>
		[JsonProperty]
		public string HealthCodeId { get { return base.GetString("health_code_id"); } set { SetValue(value, "health_code_id"); } }

		/// <summary>
		///创建时间 
		/// </summary>
		[JsonProperty]
		[JsonConverter(typeof(Common.Converter.JavaDateTimeConvert))]
		public DateTime? CreateDate { get { return (DateTime?)GetValue("create_date"); } set { SetValue(value, "create_date"); } }
		#endregion
	}
	#endregion
}
