using Newtonsoft.Json;
using System;
using RenneZa.ThirdParty.Api.Core;
using RenneZa.ThirdParty.Api.Util;

namespace RenneZa.ThirdParty.Api.Busi.MSISS.Domain
{
	/// <summary>
	/// 手术操作-费用明细上传
	/// </summary>
	[Serializable]
	public class DAFsiOperation : IValidate
	{
		/// <summary>
		/// 结算清单手术操作ID
		/// </summary>
		[JsonProperty(PropertyName = "setl_list_oprn_id")]
		public string SetlListOprnId { get; set; }

		/// <summary>
		/// 手术操作代码
		/// </summary>
		[JsonProperty(PropertyName = "oprn_code")]
		public string OprnCode { get; set; }

		/// <summary>
		/// 手术操作名称
		/// </summary>
		[JsonProperty(PropertyName = "oprn_name")]
		public string OprnName { get; set; }

		/// <summary>
		/// 主手术操作标志
		/// </summary>
		[JsonProperty(PropertyName = "main_oprn_flag")]
		public string MainOprnFlag { get; set; }

		/// <summary>
		/// 手术操作日期
		/// </summary>
		[JsonProperty(PropertyName = "oprn_date")]
		public string OprnDate { get; set; }

		/// <summary>
		/// 麻醉方式
		/// </summary>
		[JsonProperty(PropertyName = "anst_way")]
		public string AnstWay { get; set; }

		/// <summary>
		/// 手术医生名称
		/// </summary>
		[JsonProperty(PropertyName = "oper_dr_name")]
		public string OperDrName { get; set; }

		/// <summary>
		/// 手术医师代码
		/// </summary>
		[JsonProperty(PropertyName = "oper_dr_code")]
		public string OperDrCode { get; set; }

		/// <summary>
		/// 麻醉医生姓名
		/// </summary>
		[JsonProperty(PropertyName = "anst_dr_name")]
		public string AnstDrName { get; set; }

		/// <summary>
		/// 麻醉医师代码
		/// </summary>
		[JsonProperty(PropertyName = "anst_dr_code")]
		public string AnstDrCode { get; set; }

		/// <summary>
		/// Only the operation ID and the main-operation flag are required. Code, name, date,
		/// anaesthesia method and the doctor fields are never checked here, so any of them may
		/// still be null or empty when the record is sent.
		/// </summary>
		public void Validate()
		{
			// The first argument is the Chinese field label matching the property summary, not the
			// JSON name.
			RequestValidator.ValidateRequired("结算清单手术操作ID", SetlListOprnId);
			RequestValidator.ValidateRequired("主手术操作标志", MainOprnFlag);
		}
	}
}
