/*
 * Builds text and loads lists for a patient document editing view model, mostly from loosely typed
 * objects. Two static helpers cache runtime binder call sites, one to read a named member and one
 * to call a static string method; the nested helper classes use them to add formatted text per
 * item to a string field. Other methods fetch YiJi data through YiJiRemoteInterface and load
 * DictDeCaseTmpl and PatientBtModel lists into bindable properties, reporting load errors through
 * ShowErrorMsg.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using His = RenneZa.His.Common.His;
	public partial class EditPatientBLDocFgmVM : ModalViewModel
	{
		/// <summary>
		/// Keyed by member name and shared by all instances, so each name gets one call site even
		/// when threads race through GetOrAdd.
		/// </summary>
		private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>> memberSites = new ConcurrentDictionary<string, CallSite<Func<CallSite, object, object>>>();

		private static readonly ConcurrentDictionary<string, CallSite<Func<CallSite, Type, object, object>>> stringMethodSites = new ConcurrentDictionary<string, CallSite<Func<CallSite, Type, object, object>>>();

		private static object GetDynamicMember(object target, string memberName)
		{
			// Members are bound at run time against the actual type of target; the context type
			// decides which non-public members are reachable.
			CallSite<Func<CallSite, object, object>> site = memberSites.GetOrAdd(memberName, name => CallSite<Func<CallSite, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.GetMember(CSharpBinderFlags.None, name, typeof(EditPatientBLDocFgmVM), new CSharpArgumentInfo[]
			{
				CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
			})));
			return site.Target(site, target);
		}

		private static object InvokeStringMethod(string methodName, object argument)
		{
			// The first argument info marks the receiver as a static type, so typeof(string) names
			// the type whose static method is called.
			CallSite<Func<CallSite, Type, object, object>> site = stringMethodSites.GetOrAdd(methodName, name => CallSite<Func<CallSite, Type, object, object>>.Create(Microsoft.CSharp.RuntimeBinder.Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(EditPatientBLDocFgmVM), new CSharpArgumentInfo[]
			{
				CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
				CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
			})));
			return site.Target(site, typeof(string), argument);
		}

		private sealed partial class ItemNamesCollector
		{
			internal void AppendItemName(object zyYz)
			{
				string format = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(140256);
				object first = GetDynamicMember(zyYz, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(63732));
				object second = GetDynamicMember(zyYz, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(140284));
				object third = GetDynamicMember(zyYz, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(140308));
				// itemNames only grows, so each call adds one formatted entry after the previous
				// ones.
				this.itemNames = this.itemNames + string.Format(format, first, second, third);
			}
		}

		private sealed class YiJiContentBuilder
		{
			public EditPatientBLDocFgmVM viewModel;

			public string yjContent;

			internal void AppendYiJi(object yj)
			{
				dynamic code = GetDynamicMember(yj, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(22050));
				// Converting the dynamic value to string throws if the member holds a non-string;
				// null passes through.
				string s = code;
				// Codes found in YiJiFormat are wrapped by their own format, with the code filling
				// {0}; null or empty codes are used as they are.
				if (!string.IsNullOrEmpty(s) && this.viewModel.YiJiFormat.ContainsKey(s))
				{
					s = string.Format(this.viewModel.YiJiFormat[s], s);
				}
				object first = GetDynamicMember(yj, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(140352));
				object second = GetDynamicMember(yj, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(140372));
				this.yjContent = this.yjContent + string.Format(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(140330), first, second, s);
				dynamic check = InvokeStringMethod(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(23824), GetDynamicMember(yj, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(140188)));
				// The dynamic result of the string method is read as a boolean, and the extra part
				// is added only when it is false.
				if (!check)
				{
					object result = GetDynamicMember(yj, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(140188));
					this.yjContent = this.yjContent + string.Format(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(14406), result);
				}
				// A fixed suffix ends each item's entry in yjContent.
				this.yjContent += btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(118004);
			}
		}

		private sealed class TemplateKeyFilter
		{
			public string key;

			internal bool Matches(object te)
			{
				// Throws InvalidCastException if te is not a DictDeCaseTmpl.
				DictDeCaseTmpl template = (DictDeCaseTmpl)(dynamic)te;
				// key is lowercased in place on each call, so matching ignores case; an empty key
				// matches every template.
				this.key = this.key.ToLower();
				string text = template.Name.ToLower();
				string text2 = RenneZa.Common.Util.PyWbCode.getPyCode(text).ToLower();
				string text3 = RenneZa.Common.Util.PyWbCode.getWbCode(text).ToLower();
				// A template matches if its lowercased name or the getPyCode or getWbCode form of
				// that name contains the key.
				return text.Contains(this.key) || text2.Contains(this.key) || text3.Contains(this.key);
			}
		}

		private async Task<object> GetCurSelectedYiJi()
		{
			return await (Task<object>)this.YiJiRemoteInterface?.OnRemoteInvoke(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(92956), new object[0]);
		}

		private async Task<List<object>> GetYiJiList()
		{
			// Any result that is not an IList gives null; otherwise items are copied into a new
			// List<object>.
			IList list = await (Task<object>)this.YiJiRemoteInterface?.OnRemoteInvoke(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(140388), new object[0]) as IList;
			if (list == null)
			{
				return null;
			}
			List<object> list2 = new List<object>();
			foreach (object current in list)
			{
				list2.Add(current);
			}
			return list2;
		}

		private async void LoadTemplateElementList()
		{
			try
			{
				List<DictDeCaseTmpl> list = await DictDeCaseTmplApi.List(His.his.HospitalCode, new int?(2), new long?(His.his.DepartmentIdInt), new long?(His.his.UserId));
				// A null response leaves TemplateElementList unchanged; otherwise only entries
				// passing IsTemplateElement are kept.
				if (list != null)
				{
					this.TemplateElementList = new ObservableCollection<DictDeCaseTmpl>(list.FindAll(CachedLambdas.Instance.IsTemplateElement));
				}
			}
			catch (Exception ex)
			{
				this.ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(140416) + ex.Message, RenneZa.Common.Constant.IconType.Error);
			}
		}

		private async void LoadTiWenList()
		{
			try
			{
				TiWenCollector collector = new TiWenCollector();
				DateTime ruYuanDate = this.EmrVM.Patient.Info.RuYuanDate;
				// Default end of the query range is ten minutes past now, for example 08:00
				// becomes 08:10; a ChuYuanDate value replaces it.
				DateTime dateTime = DateTime.Now.AddMinutes(10.0);
				DateTime? chuYuanDate = this.EmrVM.Patient.Info.ChuYuanDate;
				if (chuYuanDate.HasValue)
				{
					chuYuanDate = this.EmrVM.Patient.Info.ChuYuanDate;
					dateTime = chuYuanDate.Value;
				}
				List<PatientBtModel> result = await PatientTemperatureSheetApi.ListTest(His.his.HospitalCode, this.EmrVM.Patient.Id, ruYuanDate, dateTime);
				collector.list = new List<PatientBtModel>();
				// Collect decides which records reach collector.list, which is then rebuilt in
				// descending order of the GetTiWenTime key.
				result.ForEach(collector.Collect);
				collector.list = new List<PatientBtModel>(collector.list.OrderByDescending(CachedLambdas.Instance.GetTiWenTime));
				this.TiWenList = collector.list;
			}
			catch (Exception ex)
			{
				// Exceptions are caught here because this async void method has no caller that
				// could observe them.
				this.ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(140442) + ex.Message, RenneZa.Common.Constant.IconType.Error);
			}
		}
	}
}
