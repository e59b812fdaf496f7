/*
 * Adds only a token-forwarding constructor and a four-entry field list to MCCSReqBase, following
 * the first-inspection request's pattern.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.ThirdParty.Api.Busi.MCCS.Domain;
using RenneZa.ThirdParty.Api.Busi.MCCS.Response;
using RenneZa.ThirdParty.Api.Busi.MCCS.Request.Base;

namespace RenneZa.ThirdParty.Api.Busi.MCCS.Request
{
	/// <summary>
	/// Request for high-risk screening record details. Its reply is read as
	/// BelviVexMCCSHighRiskFilterRecordsDetailsResponse.
	/// </summary>
	public class BelviVexMCCSHighRiskFilterRecordsDetailsRequest : MCCSReqBase<BelviVexMCCSHighRiskFilterRecordsDetailsResponse>
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BelviVexMCCSHighRiskFilterRecordsDetailsRequest(string token) : base(token)
		{
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override List<JObject> GetMustExistFieldList()
		{
			// Builds a new four-entry list on each call. Its first pair, SR.Get(12624) with
			// SR.Get(12646), matches the first-inspection list's first entry, and the other three
			// pairs differ from every pair there.
			return new List<JObject>
			{
				new ValidFieldJsonObj(SR.Get(12624), SR.Get(12646)),
				new ValidFieldJsonObj(SR.Get(17192), SR.Get(17214)),
				new ValidFieldJsonObj(SR.Get(17234), SR.Get(17256)),
				new ValidFieldJsonObj(SR.Get(17276), SR.Get(17298))
			};
		}
	}
}
