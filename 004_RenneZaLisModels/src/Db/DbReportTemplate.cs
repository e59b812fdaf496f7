using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
	/// <summary>
	/// 报告取报模板
	/// </summary>
	public class DbReportTemplate : DbAttributeBaseModel
	{
		/// <summary>
		/// 记录编号
		/// </summary>
		[JsonProperty]
		public string Id { get { return GetString("Id"); } set { SetValue(value, "Id"); } }

		/// <summary>
		/// 同步次序
		/// @Int
		/// </summary>
		[IntTypeValue][JsonProperty]
		public string OrderNo { get { return GetString("OrderNo"); } set { SetValue(value, "OrderNo"); } }

		/// <summary>
		/// 签名
		/// </summary>
		[JsonProperty]
		public string Signature { get { return GetString("Signature"); } set { SetValue(value, "Signature"); } }
		/// <summary>
		/// 编号
		/// </summary>
		[JsonProperty]
		public string Comment { get { return GetString("Comment"); } set { SetValue(value, "Comment"); } }
		/// <summary>
		/// 名称
		/// </summary>
		[JsonProperty]
		public string Remark { get { return GetString("Remark"); } set { SetValue(value, "Remark"); } }

		/// <summary>
		/// 允许一起打印
		/// @Int
		/// </summary>
		[JsonProperty][IntTypeValue]
		public string AllowPrintTogether { get { return GetString("AllowPrintTogether"); } set { SetValue(value, "AllowPrintTogether"); } }
		
		/// <summary>
		/// 医疗机构代码
		/// </summary>
		[JsonProperty]
		public string HospitalCode { get { return GetString("HospitalCode"); } set { SetValue(value, "HospitalCode"); } }
		
		/// <summary>
		/// 医疗机构名称
		/// </summary>
		[JsonProperty]
		public string HospitalName { get { return GetString("HospitalName"); } set { SetValue(value, "HospitalName"); } }
	}
}
