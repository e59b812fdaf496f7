using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
	/// <summary>
	/// 报告模板明细
	/// </summary>
	public class DbTemplateDetail : DbAttributeBaseModel
	{
		/// <summary>
		/// 记录编号
		/// </summary>
		[JsonProperty]
		public string Id { get { return GetString("Id"); } set { SetValue(value, "Id"); } }

		/// <summary>
		/// 医疗机构代码
		/// </summary>
		[JsonProperty]
		public string HospitalCode { get { return GetString("HospitalCode"); } set { SetValue(value, "HospitalCode"); } }

		/// <summary>
		/// 报告模板编码
		/// </summary>
		[JsonProperty]
		public string TemplateId { get { return GetString("TemplateId"); } set { SetValue(value, "TemplateId"); } }
		
		/// <summary>
		/// 取报描述
		/// </summary>
		[JsonProperty]
		public string DetailName { get { return GetString("DetailName"); } set { SetValue(value, "DetailName"); } }
		
		/// <summary>
		/// 对象值
		/// </summary>
		[JsonProperty]
		public string DetailValue { get { return GetString("DetailValue"); } set { SetValue(value, "DetailValue"); } }
		
		/// <summary>
		/// 同步次序
		/// @Int
		/// </summary>
		[IntTypeValue][JsonProperty]
		public string OrderNo { get { return GetString("OrderNo"); } set { SetValue(value, "OrderNo"); } }
		
		/// <summary>
		/// 医疗机构名称
		/// </summary>
		[JsonProperty]
		public string HospitalName { get { return GetString("HospitalName"); } set { SetValue(value, "HospitalName"); } }
	}
}
