/*
 * Describes the DIP upload of medical settlement info, which sends AppId and OrgCode with the
 * settlement record as a Json.NET object. Its response carries back a QDLSH value, the same name
 * the charge-against request requires.
 */
namespace RenneZa.ThirdParty.Api.Busi.DIP.Request
{
    using Newtonsoft.Json.Linq;
    using System.Collections.Generic;
    using RenneZa.ThirdParty.Api.Busi.DIP.Response;
    using RenneZa.ThirdParty.Api.Util;

	public class BelviVexDIPMedicalSettleInfoUploadRequest : WdRequestBase<BelviVexDIPMedicalSettleInfoUploadResponse>
	{
        public override string ServiceName => "MedicalInsurance.API.DIP.MedicalSettleInfo.Upload";

        public string AppId { get; set; }

		public string OrgCode { get; set; }

		public JObject MebSettleInfo { get; set; }

		protected override void PrepareParam(IDictionary<string, dynamic> paramters)
		{
			paramters.Add("AppId", AppId);
			paramters.Add("OrgCode", OrgCode);
			// The JObject goes into the map as it is, not converted to a string first.
			paramters.Add("MebSettleInfo", MebSettleInfo);
		}

		public override void Validate()
		{
			base.Validate();
			RequestValidator.ValidateRequired("AppId", AppId);
			RequestValidator.ValidateRequired("OrgCode", OrgCode);
			RequestValidator.ValidateRequired("MebSettleInfo", MebSettleInfo);
		}
	}
}
