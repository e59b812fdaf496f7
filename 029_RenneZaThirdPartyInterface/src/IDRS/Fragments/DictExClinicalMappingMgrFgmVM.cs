/*
 * A WPF list view model for pairing entries from a locally cached data table with external check
 * codes, backed by remote mapping APIs. Init waits for the HIS local cache, loads the data table
 * into CheckDataSource, and then calls LoadData. LoadData fetches mapping rows for the current
 * hospital into CheckList. The search, page, delete and mapping commands all end by calling
 * LoadData again. Delete and mapping read fields from the dynamic Check object through two
 * runtime-binder helpers, so those fields are resolved by name only when a command runs.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using Microsoft.CSharp.RuntimeBinder;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
	/// <summary>
	/// Bindable values are stored in the ListViewModel base through GetValue and SetValue, each
	/// under a key returned by ol99ukmDA. A maintainer adding a property must give it its own key,
	/// because two properties sharing a key would read and overwrite the same slot.
	/// </summary>
	public class DictExClinicalMappingMgrFgmVM : ListViewModel<object>
	{
		/// <summary>
		/// Plain backing field for Fragment. Unlike the other properties, it is not stored through
		/// the base class's SetValue.
		/// </summary>
		private Fragment fvi;

		/// <summary>
		/// Each command property holds an ActionCommand that the constructor creates, so views bind
		/// to the instance assigned there.
		/// </summary>
		public ICommand PageCommand
		{
			get
			{
				return (ICommand)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(33606));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(33606));
			}
		}

		public ICommand SearchCommand
		{
			get
			{
				return (ICommand)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1332));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1332));
			}
		}

		public ICommand DeleteCommand
		{
			get
			{
				return (ICommand)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(33272));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(33272));
			}
		}

		public ICommand MappingCommand
		{
			get
			{
				return (ICommand)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(33818));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(33818));
			}
		}

		/// <summary>
		/// Filled by Init from the local cache table. Nothing else in this class writes it.
		/// </summary>
		public List<object> CheckDataSource
		{
			get
			{
				return (List<object>)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35052));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35052));
			}
		}

		/// <summary>
		/// Rows returned by the last LoadData call, replaced wholesale on each load rather than
		/// merged.
		/// </summary>
		public List<object> CheckList
		{
			get
			{
				return (List<object>)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35086));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35086));
			}
		}

		/// <summary>
		/// Dynamic, so members such as the HIS code and name are looked up by name at runtime
		/// through GetMember. A missing member fails when a command runs, not at compile time.
		/// </summary>
		public dynamic Check
		{
			get
			{
				return base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35108));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35108));
			}
		}

		public Fragment Fragment
		{
			get
			{
				return fvi;
			}
			set
			{
				fvi = value;
			}
		}

		public string Keyword
		{
			get
			{
				return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(33380));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(33380));
			}
		}

		/// <summary>
		/// Chooses which of two filter strings LoadData passes to the List API.
		/// </summary>
		public bool IsMapping
		{
			get
			{
				return base.GetBool(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(33882));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(33882));
			}
		}

		/// <summary>
		/// Fixed option list built once in the constructor. Nothing in this class changes it
		/// afterwards.
		/// </summary>
		public List<object> CheckDictMap
		{
			get
			{
				return (List<object>)base.GetValue(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35122));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35122));
			}
		}

		/// <summary>
		/// OnMappingCommand refuses to run while this value is null or empty, and copies it into
		/// the mapping's Code.
		/// </summary>
		public string DictCheckCode
		{
			get
			{
				return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35150));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35150));
			}
		}

		public string DictCheckName
		{
			get
			{
				return base.GetString(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35180));
			}
			set
			{
				SetValue(value, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35180));
			}
		}

		public DictExClinicalMappingMgrFgmVM()
		{
			// Every command is created with the same 500L argument and a null third argument.
			SearchCommand = new ActionCommand(OnSearchCommand, 500L, null);
			PageCommand = new ActionCommand(OnPageCommand, 500L, null);
			DeleteCommand = new ActionCommand(OnDeleteCommand, 500L, null);
			MappingCommand = new ActionCommand(OnMappingCommand, 500L, null);
			// Each of the nine ExpandoObjects gets exactly two members under the same pair of
			// keys. Because ExpandoObject implements IDictionary, the members are set by string
			// here but can be read as dynamic properties later.
			List<object> list = new List<object>();
			IDictionary<string, object> dictionary = new ExpandoObject();
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34146)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34840);
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34158)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34852);
			list.Add(dictionary);
			dictionary = new ExpandoObject();
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34146)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34862);
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34158)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34874);
			list.Add(dictionary);
			dictionary = new ExpandoObject();
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34146)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34888);
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34158)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34900);
			list.Add(dictionary);
			dictionary = new ExpandoObject();
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34146)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34914);
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34158)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34926);
			list.Add(dictionary);
			dictionary = new ExpandoObject();
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34146)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34934);
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34158)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34946);
			list.Add(dictionary);
			dictionary = new ExpandoObject();
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34146)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34972);
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34158)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34984);
			list.Add(dictionary);
			dictionary = new ExpandoObject();
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34146)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34992);
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34158)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35004);
			list.Add(dictionary);
			dictionary = new ExpandoObject();
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34146)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35018);
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34158)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35030);
			list.Add(dictionary);
			dictionary = new ExpandoObject();
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34146)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(25632);
			dictionary[btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34158)] = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(35044);
			list.Add(dictionary);
			// The list is assigned only after it is fully built, so bindings never observe a
			// partly filled list.
			CheckDictMap = list;
		}

		/// <summary>
		/// Declared async void, so callers cannot await it. Exceptions are caught here and shown as
		/// an error message instead of being rethrown.
		/// </summary>
		public async void Init()
		{
			try
			{
				base.WaitMessage = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34622);
				// The cache must be loaded before LoadTableData runs. Otherwise the table read
				// would run against an unready cache.
				await HisLocalCacheUtil.WaitCacheLoaded(null);
				CheckDataSource = HisLocalCacheUtil.LoadTableData(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(97640), new Dictionary<string, object>
				{
					{
						btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(97670),
						btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(30048)
					}
				}, "");
				// PageSize is set before the first LoadData call.
				PageSize = 50;
				// LoadData is async void and is not awaited. The finally block below clears
				// WaitMessage while the fetch is still running, and LoadData shows its own Loading
				// indicator instead.
				LoadData(0);
			}
			catch (Exception e)
			{
				ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34642) + e.Message, IconType.Error);
			}
			finally
			{
				base.WaitMessage = null;
			}
		}

		/// <summary>
		/// Fetches all mappings for the current hospital, filtered only by the IsMapping choice.
		/// Load failures are reported through ShowErrorMsg rather than thrown.
		/// </summary>
		private async void LoadData(int index)
		{
			try
			{
				Loading?.Show(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(96700));
				List<object> list = await ThirdIdrsDictCheckMappingApi.List(RenneZa.His.Common.His.his.HospitalCode, IsMapping ? btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(126) : btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(120));
				CheckList = list;
				// The row count is reported with an Info icon. If CheckList is null, the
				// null-conditional passes null into string.Format, which formats it as empty text.
				ShowErrorMsg(string.Format(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(96716), CheckList?.Count), IconType.Info);
			}
			catch (Exception e)
			{
				ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(96740) + e.Message, IconType.Error);
			}
			finally
			{
				Loading?.Hide();
			}
		}

		private void OnSearchCommand(object obj)
		{
			LoadData(0);
		}

		/// <summary>
		/// Reloads using base.PageIndex, which the base ListViewModel is expected to have updated
		/// before the page command fires.
		/// </summary>
		private void OnPageCommand(object obj)
		{
			LoadData(base.PageIndex);
		}

		private async void OnDeleteCommand(object obj)
		{
			// The same runtime string test appears in OnMappingCommand, where it selects Insert.
			// So a row that this guard rejects for deletion is one that mapping would insert
			// rather than update.
			if (Check == null || InvokeStatic(typeof(string), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(14344), GetMember((object)Check, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34146))))
			{
				ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(97454), IconType.Error);
				return;
			}
			// Deletion only proceeds on an explicit Yes; any other dialog result returns silently.
			if (WdWinUtils.AskYesNo(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(97484), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(71880)) != MessageBoxResult.Yes)
			{
				return;
			}
			try
			{
				// The API method is bound by name at runtime and its dynamic result is awaited, so
				// that result must be awaitable. The argument is the Check member that
				// OnMappingCommand stores as HisCode.
				await InvokeStatic(typeof(ThirdIdrsDictCheckMappingApi), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(96894), GetMember((object)Check, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(97506)));
				ShowSuccessMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(96910));
				// Reloading keeps the current page so the removed row disappears without resetting
				// the view.
				LoadData(base.PageIndex);
			}
			catch (Exception e)
			{
				ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(96924) + e.Message, IconType.Error);
			}
			finally
			{
				base.Loading?.Hide();
			}
		}

		/// <summary>
		/// Saves a mapping from the selected Check to the entered dictionary code and name, then
		/// refreshes the list.
		/// </summary>
		private async void OnMappingCommand(object obj)
		{
			if (Check == null || string.IsNullOrEmpty(DictCheckCode))
			{
				ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(97614), IconType.Error);
				return;
			}
			try
			{
				ThirdIdrsDictCheckMapping thirdIdrsDictCheckMapping = new ThirdIdrsDictCheckMapping();
				thirdIdrsDictCheckMapping.HospitalCode = RenneZa.His.Common.His.his.HospitalCode;
				// HisCode and HisName are assigned from dynamic values, so their types are checked
				// only at runtime.
				thirdIdrsDictCheckMapping.HisCode = GetMember((object)Check, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(97506));
				thirdIdrsDictCheckMapping.HisName = GetMember((object)Check, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(97552));
				thirdIdrsDictCheckMapping.Code = DictCheckCode;
				thirdIdrsDictCheckMapping.Name = DictCheckName;
				// Worked case: if the test returns true for Check's member, Insert creates a new
				// mapping; any other result calls Update. The dynamic result must convert to bool
				// for this if.
				if (InvokeStatic(typeof(string), btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(14344), GetMember((object)Check, btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(34146))))
				{
					await ThirdIdrsDictCheckMappingAutoApi.Insert(thirdIdrsDictCheckMapping);
				}
				else
				{
					await ThirdIdrsDictCheckMappingAutoApi.Update(thirdIdrsDictCheckMapping);
				}
				ShowSuccessMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(97572));
				// Refreshing after either Insert or Update keeps CheckList in step with the
				// server.
				LoadData(base.PageIndex);
			}
			catch (Exception e)
			{
				ShowErrorMsg(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(97586) + e.Message, IconType.Error);
			}
			finally
			{
				base.Loading?.Hide();
			}
		}

		/// <summary>
		/// Reads a member by name from any object through the C# runtime binder. This works for
		/// ExpandoObject instances as well as ordinary objects, and a new call site is created on
		/// every call.
		/// </summary>
		private static dynamic GetMember(object target, string name)
		{
			// The context type is passed so member accessibility is checked as if the access were
			// written inside this class.
			CallSite<Func<CallSite, object, object>> site = CallSite<Func<CallSite, object, object>>.Create(Binder.GetMember(CSharpBinderFlags.None, name, typeof(DictExClinicalMappingMgrFgmVM), new[]
			{
				CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
			}));
			return site.Target(site, target);
		}

		/// <summary>
		/// Calls a static method of the given type by name with one argument whose type is resolved
		/// at runtime.
		/// </summary>
		private static dynamic InvokeStatic(Type type, string name, object argument)
		{
			// Flagging the first argument UseCompileTimeType and IsStaticType makes the binder
			// treat the Type value as the static receiver, not as an instance to call the method
			// on.
			CallSite<Func<CallSite, Type, object, object>> site = CallSite<Func<CallSite, Type, object, object>>.Create(Binder.InvokeMember(CSharpBinderFlags.None, name, null, typeof(DictExClinicalMappingMgrFgmVM), new[]
			{
				CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.UseCompileTimeType | CSharpArgumentInfoFlags.IsStaticType, null),
				CSharpArgumentInfo.Create(CSharpArgumentInfoFlags.None, null)
			}));
			// The result is returned as dynamic, so callers can either test it as a bool or await
			// it as a task.
			return site.Target(site, type, argument);
		}
	}
}
