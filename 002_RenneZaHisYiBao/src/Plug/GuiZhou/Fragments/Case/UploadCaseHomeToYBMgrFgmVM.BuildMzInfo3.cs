/*
 * Builds a YBUploadCostDetail for the current patient from records fetched through static API
 * methods, which are found at run time by name. Every member name, method name and message comes
 * from LookupText, and DynamicGet, DynamicSet and DynamicCall turn those names into C#
 * runtime-binder call sites. caseInfo has to be fetched first, because later calls read keys from
 * it and the method then stamps and normalizes its fields. The cost properties, diagnoses,
 * surgeries and cost lists are then attached to builder.detail, which is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;
using CSharpBinder = Microsoft.CSharp.RuntimeBinder.Binder;
using HisApp = RenneZa.His.Common.His;

namespace RenneZa.His.YiBao.Plug.GuiZhou.Fragments.Case
{
	public partial class UploadCaseHomeToYBMgrFgmVM : ListViewModel<object>
	{
		public async Task<YBUploadCostDetail> BuildMzInfo3()
		{
			DiagnosisBuilder builder = new DiagnosisBuilder();
			dynamic caseInfo = await DynamicCall(typeof(ZyRegisterInfoApi), LookupText(435742), ((HisApp)HisApp.his).HospitalCode, DynamicGet(patient, LookupText(210812)), true);
			Dictionary<string, string> parameters = new Dictionary<string, string>();
			parameters[LookupText(191254)] = DynamicGet(caseInfo, LookupText(203028));
			List<YbMzJsxx02> records = await DynamicCall(typeof(YbMzJsxx02Api), LookupText(435310), ((HisApp)HisApp.his).HospitalCode, DynamicGet(patient, LookupText(210812)), DynamicGet(Patient, LookupText(384460)) + "");
			// This dictionary is created before the records go to AddCostProperty. The same
			// instance is then given to the detail as YBCostProperties.
			builder.ybCostProperties = new Dictionary<string, string>();
			// If the call returns null, nothing is added and the dictionary stays empty.
			records?.ForEach(builder.AddCostProperty);
			dynamic costList = await DynamicCall(typeof(ZyRegisterInfoApi), LookupText(435784), ((HisApp)HisApp.his).HospitalCode, DynamicGet(caseInfo, LookupText(204556)) + "");
			builder.detail = new YBUploadCostDetail
			{
				CaseInfo = caseInfo,
				YBProperties = parameters,
				YBCostProperties = builder.ybCostProperties,
				MzYBJieSuanProperties = records
			};
			builder.detail.YbCostList = costList;
			// DateTime.Now gives local time, not UTC.
			DynamicSet(caseInfo, LookupText(204480), DateTime.Now);
			DynamicSet(caseInfo, LookupText(275614), ((HisApp)HisApp.his).DepartmentName);
			DynamicSet(caseInfo, LookupText(275650), ((HisApp)HisApp.his).UserName);
			DynamicSet(caseInfo, LookupText(274420), DynamicCall(typeof(HisUtils), LookupText(200462), DynamicGet(caseInfo, LookupText(274420)) + ""));
			DynamicSet(caseInfo, LookupText(274592), DynamicCall(typeof(HisUtils), LookupText(200462), DynamicGet(caseInfo, LookupText(274592)) + ""));
			DynamicSet(caseInfo, LookupText(282884), DynamicGet(caseInfo, LookupText(274420)));
			DynamicSet(caseInfo, LookupText(282976), DynamicGet(caseInfo, LookupText(274420)));
			// The call's result is used directly as the condition; when it is true the whole build
			// stops with a message taken from the string table.
			if (DynamicCall(typeof(string), LookupText(200546), DynamicGet(caseInfo, LookupText(203076))))
			{
				throw new Exception(LookupText(435588));
			}
			DynamicSet(caseInfo, LookupText(275172), "");
			DynamicSet(caseInfo, LookupText(275212), "");
			DynamicSet(caseInfo, LookupText(275250), "");
			DynamicSet(caseInfo, LookupText(275288), "");
			// All four checks must pass before the counts are fetched.
			if (DynamicCall(typeof(string), LookupText(199342), DynamicGet(caseInfo, LookupText(275172)) + "")
				&& DynamicCall(typeof(string), LookupText(199342), DynamicGet(caseInfo, LookupText(275212)) + "")
				&& DynamicCall(typeof(string), LookupText(199342), DynamicGet(caseInfo, LookupText(275250)) + "")
				&& DynamicCall(typeof(string), LookupText(199342), DynamicGet(caseInfo, LookupText(275288)) + ""))
			{
				Dictionary<string, int> counts = await DynamicCall(typeof(PatientCaseInfoApi), LookupText(434066), DynamicGet(patient, LookupText(361888)));
				// The indexer throws KeyNotFoundException if the returned dictionary lacks any of
				// the four looked-up keys.
				DynamicSet(caseInfo, LookupText(275172), counts[LookupText(798)]);
				DynamicSet(caseInfo, LookupText(275212), counts[LookupText(804)]);
				DynamicSet(caseInfo, LookupText(275250), counts[LookupText(125596)]);
				DynamicSet(caseInfo, LookupText(275288), counts[LookupText(125652)]);
			}
			builder.detail.OpspDiseInfo = await DynamicCall(typeof(ZyRegisterInfoApi), LookupText(435812), ((HisApp)HisApp.his).HospitalCode, DynamicGet(patient, LookupText(248230)) + "");
			builder.detail.Diagnoses = new List<YBDiagnosis>();
			// This runs only when OpspDiseInfo is non-null; a null result leaves Diagnoses as the
			// empty list created above.
			builder.detail.OpspDiseInfo?.ForEach(builder.AddDiagnosis);
			builder.detail.Surgeries = new List<YBSurgery>();
			builder.detail.CostList = await DynamicCall(typeof(ZyRegisterInfoApi), LookupText(435844), ((HisApp)HisApp.his).HospitalCode, DynamicGet(patient, LookupText(407034)) + "");
			builder.detail.ZhongZhengJianHu = new List<object>();
			return builder.detail;
		}

		/// <summary>
		/// Maps a numeric id to its text through StringTable.
		/// </summary>
		private static string LookupText(int id)
		{
			return StringTable.StringLookup.Lookup(id);
		}

		/// <summary>
		/// Uses this class as the binding context, so member access is checked as if written here;
		/// a missing member throws RuntimeBinderException at run time.
		/// </summary>
		private static dynamic DynamicGet(object target, string name)
		{
			CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(CSharpBinder.GetMember(CSharpBinderFlags.None, name, typeof(UploadCaseHomeToYBMgrFgmVM), new[]
			{
				CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
			}));
			return site.Target(site, target);
		}

		/// <summary>
		/// The binder converts value to the member's type at run time, so a mismatch fails here
		/// rather than at compile time.
		/// </summary>
		private static void DynamicSet(object target, string name, object value)
		{
			CallSite<Func<CallSite, object, object, object>> site = CallSite<Func<CallSite, object, object, object>>.Create(CSharpBinder.SetMember(CSharpBinderFlags.None, name, typeof(UploadCaseHomeToYBMgrFgmVM), new[]
			{
				CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null),
				CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
			}));
			site.Target(site, target, value);
		}

		/// <summary>
		/// Invokes a static method named name on type; the result is dynamic, so a Task result can
		/// be awaited by the caller.
		/// </summary>
		private static dynamic DynamicCall(Type type, string name, params object[] args)
		{
			// The flags on this first argument make the Type value the static receiver rather than
			// an ordinary argument.
			List<CSharpArgumentInfo> argumentInfos = new List<CSharpArgumentInfo>
			{
				CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null)
			};
			// Adds one info per argument, with no flags, so each argument binds by its runtime
			// type.
			argumentInfos.AddRange(args.Select(arg => CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)));
			CallSiteBinder binder = CSharpBinder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(UploadCaseHomeToYBMgrFgmVM), argumentInfos);
			// The delegate's arity must match the argument count. For example, two args need
			// Func<CallSite, Type, object, object, object>.
			switch (args.Length)
			{
				case 1:
				{
					CallSite<Func<CallSite, Type, object, object>> site = CallSite<Func<CallSite, Type, object, object>>.Create(binder);
					return site.Target(site, type, args[0]);
				}
				case 2:
				{
					CallSite<Func<CallSite, Type, object, object, object>> site = CallSite<Func<CallSite, Type, object, object, object>>.Create(binder);
					return site.Target(site, type, args[0], args[1]);
				}
				case 3:
				{
					CallSite<Func<CallSite, Type, object, object, object, object>> site = CallSite<Func<CallSite, Type, object, object, object, object>>.Create(binder);
					return site.Target(site, type, args[0], args[1], args[2]);
				}
				default:
					// Zero arguments, or more than three, end up here.
					throw new ArgumentOutOfRangeException(nameof(args));
			}
		}
	}
}
