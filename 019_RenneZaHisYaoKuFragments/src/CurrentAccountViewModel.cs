/*
 * Runs the current-account query page. InitializeData checks a system parameter, waits for the
 * local cache, and sets a default begin date and a user lookup map. It then creates both commands.
 * The query command sends the manufacturer name and date range to the service and fills Items with
 * the returned rows. The add command pushes an add page onto the hosting fragment's stack.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using Renneza.Service.Client;

namespace RenneZa.His.YaoKu.Fragments
{
	public class CurrentAccountViewModel : ListViewModel<object>
	{
		/// <summary>
		/// Set by the page constructor; AddCurrentAcct uses it to push the add page.
		/// </summary>
		internal Fragment Fragment { get; set; }

		/// <summary>
		/// 生效起始日期
		/// </summary>
		public DateTime BeginDate
		{
			get => GetDateTime(nameof(BeginDate));
			set => SetValue(value, nameof(BeginDate));
		}

		/// <summary>
		/// 生效截止日期
		/// </summary>
		public DateTime EndDate
		{
			// Falls back to the current time while no end date has been set.
			get => GetDateTime(DateTime.Now, nameof(EndDate));
			set => SetValue(value, nameof(EndDate));
		}

		/// <summary>
		/// 机构编码
		/// </summary>
		public string HospitalCode
		{
			get => GetString(nameof(HospitalCode));
			set => SetValue(value, nameof(HospitalCode));
		}

		/// <summary>
		/// 药厂名称
		/// </summary>
		public string ManufacturerName
		{
			get => GetString(nameof(ManufacturerName));
			set => SetValue(value, nameof(ManufacturerName));
		}

		/// <summary>
		/// 字典 码值
		/// </summary>
		public IDictionary<object, object> UserMap
		{
			get => (IDictionary<object, object>)GetValue(nameof(UserMap));
			set => SetValue(value, nameof(UserMap));
		}

		/// <summary>
		/// 查询
		/// </summary>
		public ICommand CommandQuery
		{
			get => (ICommand)GetValue(nameof(CommandQuery));
			set => SetValue(value, nameof(CommandQuery));
		}

		/// <summary>
		/// 新增当前账户
		/// </summary>
		public ICommand CommandAddCurrentAcct
		{
			get => (ICommand)GetValue(nameof(CommandAddCurrentAcct));
			set => SetValue(value, nameof(CommandAddCurrentAcct));
		}



		private bool IsInited { get; set; }

		/// <summary>
		/// 初始化数据
		/// </summary>
		async public void InitializeData()
		{
			// On failure the method returns before the commands are created, so neither query nor
			// add is wired up.
			if (!HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100299, "1", "", false))
			{
				WdWinUtils.Alert(Messager, "当前系统参数未开启，不能使用此功能", IconType.Warning);
				return;
			}

			this.HospitalCode = His.Common.His.his.HospitalCode;
			await HisLocalCacheUtil.WaitCacheLoaded(Loading);
			// Converts only the current year with pattern yyyy, so the begin date defaults to the
			// start of the current year.
			BeginDate = DateTimeUtil.ConvertToDateTime(DateTime.Now.Year.ToString(), "yyyy");

			List<object> userList = HisLocalCacheUtil.LoadTableAllData(HisLocalCacheUtil.Hospital_User);
			// Each user gets two keys, its Code and its Id as a string, both mapping to Name; a
			// repeated key makes ToDictionary or Add throw.
			var map = userList.ToDictionary(k => ((dynamic)k).Code, v => ((dynamic)v).Name);
			foreach (var user in userList)
			{
				map.Add(((dynamic)user).Id + "", ((dynamic)user).Name);
			}
			UserMap = map;

			CommandQuery = new ActionCommand(CurrentAccount);
			CommandAddCurrentAcct = new ActionCommand(AddCurrentAcct);
		}

		async private void CurrentAccount(object obj)
		{
			try
			{
				Loading?.Show();
				var manufacturerName = ManufacturerName;
				if (string.IsNullOrWhiteSpace(manufacturerName))
				{
					Messager?.Warning("请输入药厂名称");
					return;
				}

				// The list is cleared before the request, so a failed or empty query leaves it
				// empty.
				Items?.Clear();

				// Both dates go as long timestamps, under the argument names beginDate and
				// EndDateTime.
				var result = await ServiceRequestV2.Get("HisYao/CurrentAcct/QueryCurrentAcct")
					.Arg("manufacturerName", manufacturerName)
					.Arg("beginDate", DateTimeUtil.DateTimeToLongTimeStamp(BeginDate))
					.Arg("EndDateTime", DateTimeUtil.DateTimeToLongTimeStamp(DateTimeUtil.DayToEnd(EndDate)))
					.RequestList<object>();

				// Items is replaced only when rows came back; a null or empty result keeps the
				// cleared list.
				if (result?.Count > 0)
				{
					Items = new System.Collections.ObjectModel.ObservableCollection<object>(result);
				}
			}
			catch (Exception e)
			{
				WdWinUtils.Alert(e.Message);
			}
			finally
			{
				// Runs even on the early return for a blank name, so the loading indicator shown
				// above is hidden again.
				Loading?.Hide();
			}
		}

		private void AddCurrentAcct(object obj)
		{
			CurrentAccountAddFragment fragment = new CurrentAccountAddFragment();
			Fragment.FragmentStackPush(new FragmentHolder(fragment, false));
		}
	}
}
