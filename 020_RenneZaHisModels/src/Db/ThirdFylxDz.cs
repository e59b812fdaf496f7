using System.Text;
using RenneZa.Common.Model;
using Newtonsoft.Json;

namespace RenneZa.His.Models.Db
{
    #region 数据库实体
	/// <summary>
    /// Description:类别字典对照Entity类
    /// </summary>
	public class ThirdFylxDz:DictionaryModel
	{

        #region 公有属性


		/// <summary>
		///医院编码 
		/// </summary>
		[JsonProperty]
		public string HospitalCode { get { return base.GetString("hospital_code"); } set { SetValue(value, "hospital_code"); } }

		/// <summary>
		///HIS费用类型编码 
		/// </summary>
		[JsonProperty]
		public long HisFylxbm { get { return base.GetLong("his_fylxbm"); } set { SetValue(value, "his_fylxbm"); } }

		/// <summary>
		///第三方费用类型编码 
		/// </summary>
		[JsonProperty]
		public string DssFylxbm { get { return base.GetString("dss_fylxbm"); } set { SetValue(value, "dss_fylxbm"); } }

		/// <summary>
		///第三方费用类别(1普通Y类 2自费Y类 3普通甲类 4普通乙类 5自费乙类) 
		/// </summary>
		[JsonProperty]
		public int DssType { get { return base.GetInt("dss_type"); } set { SetValue(value, "dss_type"); } }

		/// <summary>
		///第三方费用类型名称 
		/// </summary>
		[JsonProperty]
		public string DssName { get { return base.GetString("dss_name"); } set { SetValue(value, "dss_name"); } }

		/// <summary>
		///医保费用类型(1西药费,2中成药费,3中草药费,4诊疗费,5检查费,6床位费,7挂号费,8材料费,9先担费用) 
		/// </summary>
		[JsonProperty]
		public int? BuiType { get { return (int?)GetValue("bui_type"); } set { SetValue(value, "bui_type"); } }
		#endregion
	}
	#endregion
}
