/*
 * Describes the DIP organisation registration call. Eight organisation details are set on the
 * request, PrepareParam copies them into the parameter map, and Validate requires every one of
 * them after the base checks. The response returns an AppId, a key that the settlement upload and
 * charge-against requests also send.
 */
namespace RenneZa.ThirdParty.Api.Busi.DIP.Request
{
    using System.Collections.Generic;
    using RenneZa.ThirdParty.Api.Busi.ComLib.Enum;
    using RenneZa.ThirdParty.Api.Busi.DIP.Response;
    using RenneZa.ThirdParty.Api.Core;
    using RenneZa.ThirdParty.Api.Util;

    public class BelviVexDIPOrgRegistAddRequest : WdRequestBase<BelviVexDIPOrgRegistAddResponse>
	{
		public override string ServiceName => "MedicalInsurance.API.DIP.OrgRegist.Add";

		public string ClinetIp { get; set; }

		public string OrgCode { get; set; }

		public string OrgName { get; set; }

		/// <summary>
		/// Held as an enum here, but sent as a string.
		/// </summary>
		public OrgTypeEnum OrgType { get; set; }

		public string Contacts { get; set; }

		public string Address { get; set; }

		public string Phone { get; set; }

		public string RegCode { get; set; }

		protected override void PrepareParam(IDictionary<string, dynamic> paramters)
		{
			paramters.Add("ClinetIp", ClinetIp);
			paramters.Add("OrgCode", OrgCode);
			paramters.Add("OrgName", OrgName);
			// OrgType is the only field converted before sending: StringEnum.GetStringValue turns
			// the enum into its string form, while Validate checks the enum value itself.
			paramters.Add("OrgType", StringEnum.GetStringValue(OrgType));
			paramters.Add("Contacts", Contacts);
			paramters.Add("Address", Address);
			paramters.Add("Phone", Phone);
			paramters.Add("RegCode", RegCode);
		}

		public override void Validate()
		{
			base.Validate();
			RequestValidator.ValidateRequired("ClinetIp", ClinetIp);
			RequestValidator.ValidateRequired("OrgCode", OrgCode);
			RequestValidator.ValidateRequired("OrgName", OrgName);
			RequestValidator.ValidateRequired("OrgType", OrgType);
			RequestValidator.ValidateRequired("Contacts", Contacts);
			RequestValidator.ValidateRequired("Address", Address);
			RequestValidator.ValidateRequired("Phone", Phone);
			RequestValidator.ValidateRequired("RegCode", RegCode);
		}
	}
}
