using Newtonsoft.Json;

namespace RenneZa.Lis.Models.Db
{
	/// <summary>
	/// 组合项目
	/// </summary>
	public class DbTestGroup : DbAttributeBaseModel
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
		/// 组合项目名称
		/// </summary>
		[JsonProperty]
		public string CombinationName { get { return GetString("CombinationName"); } set { SetValue(value, "CombinationName"); } }

		/// <summary>
		/// 英文名
		/// </summary>
		[JsonProperty]
		public string EnName { get { return GetString("EnName"); } set { SetValue(value, "EnName"); } }

		/// <summary>
		/// 简称
		/// </summary>
		[JsonProperty]
		public string AnotherName { get { return GetString("AnotherName"); } set { SetValue(value, "AnotherName"); } }

		/// <summary>
		/// 类型
		/// </summary>
		[JsonProperty]
		public string TypeId { get { return GetString("TypeId"); } set { SetValue(value, "TypeId"); } }

		/// <summary>
		/// 标本类别
		/// </summary>
		[JsonProperty]
		public string ExemplarId { get { return GetString("ExemplarId"); } set { SetValue(value, "ExemplarId"); } }

		/// <summary>
		/// 采样方式
		/// </summary>
		[JsonProperty]
		public string SampleMeansMethod { get { return GetString("SampleMeansMethod"); } set { SetValue(value, "SampleMeansMethod"); } }

		/// <summary>
		/// 工作组（仪器组）编码
		/// </summary>
		[JsonProperty]
		public string PipeId { get { return GetString("PipeId"); } set { SetValue(value, "PipeId"); } }

		/// <summary>
		/// 拼音码
		/// </summary>
		[JsonProperty]
		public string PyCode { get { return GetString("PyCode"); } set { SetValue(value, "PyCode"); } }

		/// <summary>
		/// 五笔码
		/// </summary>
		[JsonProperty]
		public string WbCode { get { return GetString("WbCode"); } set { SetValue(value, "WbCode"); } }

		/// <summary>
		/// 临床意义
		/// </summary>
		[JsonProperty]
		public string ClinicSense { get { return GetString("ClinicSense"); } set { SetValue(value, "ClinicSense"); } }

		/// <summary>
		/// 收费单价
		/// @Int
		/// </summary>
		[JsonProperty][IntTypeValue]
		public string Charge { get { return GetString("Charge"); } set { SetValue(value, "Charge"); } }

		/// <summary>
		/// 报告时间
		/// @Int
		/// </summary>
		[JsonProperty][IntTypeValue]
		public string ReportTime { get { return GetString("ReportTime"); } set { SetValue(value, "ReportTime"); } }

		/// <summary>
		/// 申请性别
		/// </summary>
		[JsonProperty]
		public int ApplySex { get { return GetInt("ApplySex"); } set { SetValue(value, "ApplySex"); } }

		/// <summary>
		/// 启用
		/// </summary>
		[JsonProperty]
		public int IsUse { get { return GetInt("IsUse"); } set { SetValue(value, "IsUse"); } }

		/// <summary>
		/// 标本数量
		/// </summary>
		[JsonProperty]
		public int SampleAmount { get { return GetInt("SampleAmount"); } set { SetValue(value, "SampleAmount"); } }

		/// <summary>
		/// 合并采血管
		/// </summary>
		[JsonProperty]
		public int CombineSample { get { return GetInt("CombineSample"); } set { SetValue(value, "CombineSample"); } }

		/// <summary>
		/// 不同标本类别时使用采样方式
		/// </summary>
		[JsonProperty]
		public string UseExamineType { get { return GetString("UseExamineType"); } set { SetValue(value, "UseExamineType"); } }

		/// <summary>
		/// 需要手工分析
		/// </summary>
		[JsonProperty]
		public int IsHandWorkItem { get { return GetInt("IsHandWorkItem"); } set { SetValue(value, "IsHandWorkItem"); } }

		/// <summary>
		/// 其他的样本类型也可以使用
		/// </summary>
		[JsonProperty]
		public int IsOtherTypeUse { get { return GetInt("IsOtherTypeUse"); } set { SetValue(value, "IsOtherTypeUse"); } }

		/// <summary>
		/// 备注
		/// </summary>
		[JsonProperty]
		public string Remark { get { return GetString("Remark"); } set { SetValue(value, "Remark"); } }

		/// <summary>
		/// 生物体ID
		/// </summary>
		[JsonProperty]
		public string SysId { get { return GetString("SysId"); } set { SetValue(value, "SysId"); } }
	}
}
