/*
 * Describes the DIP charge-against call for medical settlement info: the service name selects the
 * remote operation, PrepareParam puts the four identifiers into the outgoing parameter map under
 * keys equal to their property names, and Validate requires each of them.
 */
namespace RenneZa.ThirdParty.Api.Busi.DIP.Request
{
    using System.Collections.Generic;
    using RenneZa.ThirdParty.Api.Busi.DIP.Response;
    using RenneZa.ThirdParty.Api.Util;

    public class BelviVexDIPMedicalSettleInfoChargeAgainstRequest : WdRequestBase<BelviVexDIPMedicalSettleInfoChargeAgainstResponse>
	{
		public override string ServiceName => "MedicalInsurance.API.DIP.MedicalSettleInfo.ChargeAgainst";

		public string AppId { get; set; }

		public string OrgCode { get; set; }

		public string YLJGDM { get; set; }

		public string QDLSH { get; set; }

		protected override void PrepareParam(IDictionary<string, dynamic> paramters)
		{
			paramters.Add("AppId", AppId);
			paramters.Add("OrgCode", OrgCode);
			paramters.Add("YLJGDM", YLJGDM);
			paramters.Add("QDLSH", QDLSH);
		}

		public override void Validate()
		{
			// Base checks run before the field checks.
			base.Validate();
			RequestValidator.ValidateRequired("AppId", AppId);
			RequestValidator.ValidateRequired("OrgCode", OrgCode);
			RequestValidator.ValidateRequired("YLJGDM", YLJGDM);
			RequestValidator.ValidateRequired("QDLSH", QDLSH);
		}
	}
}
