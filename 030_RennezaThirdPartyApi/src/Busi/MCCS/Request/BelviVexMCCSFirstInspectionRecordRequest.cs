/*
 * Supplies the field list for a first-inspection record request by overriding a single hook of
 * MCCSReqBase, and hands the token straight to the base constructor. All shared behaviour sits in
 * the base class, and this type declares no fields or state of its own. Each call to the override
 * builds a fresh list of 69 ValidFieldJsonObj entries. Each entry is made from two strings fetched
 * from SR.Get by number.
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
	/// Request for sending first-inspection records. The type argument ties it to
	/// BelviVexMCCSFirstInspectionRecordResponse, so the reply is read as that type.
	/// </summary>
	public class BelviVexMCCSFirstInspectionRecordRequest : MCCSReqBase<BelviVexMCCSFirstInspectionRecordResponse>
	{
		/// <summary>
		/// Passes the token to MCCSReqBase unchanged and does nothing else. NoInlining stops the
		/// JIT from folding this constructor into its caller, so it keeps its own stack frame.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BelviVexMCCSFirstInspectionRecordRequest(string token) : base(token)
		{
		}
		/// <summary>
		/// The base type calls this override to get this request's field list, and NoInlining again
		/// keeps it as a separate frame. Because every call returns a new list, a caller that adds
		/// or removes entries changes only its own copy. Later calls still return the full set of
		/// 69.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override List<JObject> GetMustExistFieldList()
		{
			// The collection initializer passes each ValidFieldJsonObj to List<JObject>.Add, so
			// every entry must be usable as a JObject. The list keeps the order written here,
			// which is not sorted by lookup number (12624, then 14590, then 14210, then 14248), so
			// a new entry lands exactly where it is inserted. Nothing here rejects a repeated
			// pair, so adding the same lookup numbers twice yields two equal entries. The first
			// pair, SR.Get(12624) with SR.Get(12646), is also the first entry of the high-risk
			// details request's list.
			return new List<JObject>
			{
				new ValidFieldJsonObj(SR.Get(12624), SR.Get(12646)),
				new ValidFieldJsonObj(SR.Get(14590), SR.Get(14612)),
				new ValidFieldJsonObj(SR.Get(14210), SR.Get(14232)),
				new ValidFieldJsonObj(SR.Get(14248), SR.Get(14270)),
				new ValidFieldJsonObj(SR.Get(13422), SR.Get(13444)),
				new ValidFieldJsonObj(SR.Get(13464), SR.Get(13486)),
				new ValidFieldJsonObj(SR.Get(13510), SR.Get(13532)),
				new ValidFieldJsonObj(SR.Get(13550), SR.Get(13572)),
				new ValidFieldJsonObj(SR.Get(13594), SR.Get(13616)),
				new ValidFieldJsonObj(SR.Get(14634), SR.Get(14656)),
				new ValidFieldJsonObj(SR.Get(14680), SR.Get(14702)),
				new ValidFieldJsonObj(SR.Get(14722), SR.Get(14744)),
				new ValidFieldJsonObj(SR.Get(14768), SR.Get(14790)),
				new ValidFieldJsonObj(SR.Get(13636), SR.Get(13658)),
				new ValidFieldJsonObj(SR.Get(14810), SR.Get(14832)),
				new ValidFieldJsonObj(SR.Get(14852), SR.Get(14874)),
				new ValidFieldJsonObj(SR.Get(14890), SR.Get(14912)),
				new ValidFieldJsonObj(SR.Get(14928), SR.Get(14950)),
				new ValidFieldJsonObj(SR.Get(14968), SR.Get(14990)),
				new ValidFieldJsonObj(SR.Get(15008), SR.Get(15030)),
				new ValidFieldJsonObj(SR.Get(15050), SR.Get(15072)),
				new ValidFieldJsonObj(SR.Get(15092), SR.Get(15114)),
				new ValidFieldJsonObj(SR.Get(15134), SR.Get(15156)),
				new ValidFieldJsonObj(SR.Get(15176), SR.Get(15198)),
				new ValidFieldJsonObj(SR.Get(15218), SR.Get(15240)),
				new ValidFieldJsonObj(SR.Get(15260), SR.Get(15282)),
				new ValidFieldJsonObj(SR.Get(15302), SR.Get(15324)),
				new ValidFieldJsonObj(SR.Get(15344), SR.Get(15366)),
				new ValidFieldJsonObj(SR.Get(15388), SR.Get(15410)),
				new ValidFieldJsonObj(SR.Get(15432), SR.Get(15454)),
				new ValidFieldJsonObj(SR.Get(15476), SR.Get(15498)),
				new ValidFieldJsonObj(SR.Get(15520), SR.Get(15542)),
				new ValidFieldJsonObj(SR.Get(15564), SR.Get(15586)),
				new ValidFieldJsonObj(SR.Get(15604), SR.Get(15626)),
				new ValidFieldJsonObj(SR.Get(15642), SR.Get(15664)),
				new ValidFieldJsonObj(SR.Get(15682), SR.Get(15704)),
				new ValidFieldJsonObj(SR.Get(15722), SR.Get(15744)),
				new ValidFieldJsonObj(SR.Get(15766), SR.Get(15788)),
				new ValidFieldJsonObj(SR.Get(15814), SR.Get(15836)),
				new ValidFieldJsonObj(SR.Get(15858), SR.Get(15880)),
				new ValidFieldJsonObj(SR.Get(15904), SR.Get(15926)),
				new ValidFieldJsonObj(SR.Get(15946), SR.Get(15968)),
				new ValidFieldJsonObj(SR.Get(15988), SR.Get(16010)),
				new ValidFieldJsonObj(SR.Get(16030), SR.Get(16052)),
				new ValidFieldJsonObj(SR.Get(16074), SR.Get(16096)),
				new ValidFieldJsonObj(SR.Get(16122), SR.Get(16144)),
				new ValidFieldJsonObj(SR.Get(16172), SR.Get(16194)),
				new ValidFieldJsonObj(SR.Get(16212), SR.Get(16234)),
				new ValidFieldJsonObj(SR.Get(16254), SR.Get(16276)),
				new ValidFieldJsonObj(SR.Get(16298), SR.Get(16320)),
				new ValidFieldJsonObj(SR.Get(16342), SR.Get(16364)),
				new ValidFieldJsonObj(SR.Get(16384), SR.Get(16406)),
				new ValidFieldJsonObj(SR.Get(16426), SR.Get(16448)),
				new ValidFieldJsonObj(SR.Get(16474), SR.Get(16496)),
				new ValidFieldJsonObj(SR.Get(16518), SR.Get(16540)),
				new ValidFieldJsonObj(SR.Get(16566), SR.Get(16588)),
				new ValidFieldJsonObj(SR.Get(16610), SR.Get(16632)),
				new ValidFieldJsonObj(SR.Get(16652), SR.Get(16674)),
				new ValidFieldJsonObj(SR.Get(16698), SR.Get(16720)),
				new ValidFieldJsonObj(SR.Get(16744), SR.Get(16766)),
				new ValidFieldJsonObj(SR.Get(16788), SR.Get(16810)),
				new ValidFieldJsonObj(SR.Get(16832), SR.Get(16854)),
				new ValidFieldJsonObj(SR.Get(16878), SR.Get(16900)),
				new ValidFieldJsonObj(SR.Get(16926), SR.Get(16948)),
				new ValidFieldJsonObj(SR.Get(16974), SR.Get(16996)),
				new ValidFieldJsonObj(SR.Get(17016), SR.Get(17038)),
				new ValidFieldJsonObj(SR.Get(17058), SR.Get(17080)),
				new ValidFieldJsonObj(SR.Get(17104), SR.Get(17126)),
				new ValidFieldJsonObj(SR.Get(17146), SR.Get(17168))
			};
		}
	}
}
