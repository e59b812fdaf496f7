/*
 * Backs the role-rights dialog. InitData fetches the rights list, marks the rights whose ids are
 * in RoleRithts as selected, and passes the list through FilterDatas into BaseRightDatas for
 * display. Setting SearchKey filters again by Name or PyCode, and the select-all and cancel-all
 * commands change only the rows currently shown. CommandSave compares the selected ids with
 * RoleRithts and posts them with the role id only when they differ, then raises the dialog's
 * submit action and closes it. RoleRithts, RoleData and Fragment must be set before InitData or
 * CommandSave runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using RenneZa.Api.V2.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.WeiHu.Fragments.YiZhuZiDian;
using RenneZa.His.Common;
using Renneza.Service.Client;
using RenneZa.Common.Command;
using System.Windows.Input;

#pragma warning disable
namespace RenneZa.His.WeiHu.Dialogs
{
	/// <summary>
	/// 添加角色权限FragmentModal类型的业务逻辑处理对象
	/// </summary>
	public class AddJueSeQuanXianViewModal : ModalViewModel
	{
		/// <summary>
		/// 角色实体数据对象
		/// </summary>
		private BaseRole roleData;
		/// <summary>
		/// 权限集合
		/// </summary>
		private List<string> roleRights;
		/// <summary>
		/// FragmenModal数据对象
		/// </summary>
		private DialogFragmentModal fragment;
		/// <summary>
		/// 是否拥有权限
		/// </summary>
		private bool ifHave;
		/// <summary>
		/// 权限列表
		/// </summary>
		private List<BaseRightExt> RightExts;
		/// <summary>
		/// 时否已经初始化
		/// </summary>
		private bool IsInited;
		/// <summary>
		/// 获取或者设置角色数据
		/// </summary>
		public BaseRole RoleData
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return roleData;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				roleData = value;
			}
		}
		/// <summary>
		/// 获取或者设置角色权限列表
		/// </summary>
		public List<string> RoleRithts
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return roleRights;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				roleRights = value;
			}
		}
		/// <summary>
		/// 获取FragmenModal数据对象
		/// </summary>
		public DialogFragmentModal Fragment
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return fragment;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal set
			{
				fragment = value;
			}
		}
		/// <summary>
		/// 获取或者设置是否拥有权限
		/// </summary>
		private bool IfHave
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return ifHave;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				ifHave = value;
			}
		}
		/// <summary>
		/// 获取或者设置权限列表
		/// </summary>
		public ObservableCollection<BaseRightExt> BaseRightDatas
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (ObservableCollection<BaseRightExt>)GetValue("BaseRightDatas");
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(value, "BaseRightDatas");
			}
		}
		/// <summary>
		/// 获取或者设置用户范围数据数组
		/// </summary>
		public Dictionary<object, object> ShiYongFanWeiDataSet
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return (Dictionary<object, object>)GetValue("ShiYongFanWeiDataSet");
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(value, "ShiYongFanWeiDataSet");
			}
		}
		/// <summary>
		/// 获取或者设置搜索关键字
		/// </summary>
		public string SearchKey
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return GetString("SearchKey");
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				SetValue(value, "SearchKey");
				// Each assignment filters again at once; before InitData has finished, FilterDatas
				// returns without doing anything because IsInited is still false.
				FilterDatas();
			}
		}
		/// <summary>
		/// 获取命令，命令的参数为null
		/// </summary>
		public ICommand CommandAllCancel
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return new ActionCommand(delegate
				{
					// Acts only on rows in BaseRightDatas, the filtered view, so rows hidden by
					// the search keep their selection.
					ChangeRowSlected(false);
				}, 500L);
			}
		}
		/// <summary>
		/// 获取命令，命令的参数为null
		/// </summary>
		public ICommand CommandAllSelect
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return new ActionCommand(delegate
				{
					ChangeRowSlected(true);
				}, 500L);
			}
		}
		/// <summary>
		/// 获取命令，命令的参数为null
		/// </summary>
		public ICommand CommandSave
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return new ActionCommand(async delegate
				{
					// Selection is read from RightExts, the full list, so selected rows hidden by
					// the search still count toward the save.
					var selectedRights = (from m in RightExts.FindAll(m => m.IsSelected)
					select new { m.RightId }).ToList();
					bool changed = false;
					// Different counts mean a change; with equal counts, any selected id missing
					// from RoleRithts means a change. Example: old {A,B} and new {A,C} have the
					// same count, but C is missing, so the set is treated as changed.
					if (selectedRights.Count != RoleRithts.Count)
					{
						changed = true;
					}
					else
					{
						foreach (var item in selectedRights)
						{
							if (!RoleRithts.Contains(item.RightId))
							{
								changed = true;
								break;
							}
						}
					}
					if (!changed)
					{
						// When nothing differs, a warning is shown and no request is sent.
						WdWinUtils.Alert(Messager, "\u786e\u8ba4\u7684\u6743\u9650\u9879\u9879\u4e0e\u8be5\u7ec4\u5e76\u6ca1\u6709\u53d1\u751f\u53d8\u5316", IconType.Warning);
						return;
					}
					List<string> rightIds = new List<string>();
					foreach (var selectedRight in selectedRights)
					{
						rightIds.Add(selectedRight.RightId);
					}
					try
					{
						// An exception from the request is caught below and shown as a warning,
						// and the dialog stays open.
						await ServiceRequestV2.Post("api/his/right/relationRoleAndRight").Json().Add("rightIds", (object)rightIds, false).Add("roleId", (object)RoleData.RoleId, false).RequestAsync("", true, 1);
						// The submit callback runs before the parent closes the dialog; each step
						// is skipped when its target is null.
						Fragment.ActionSubmited?.Invoke(this);
						Fragment.ParentFragment?.FragmentClose(Fragment);
					}
					catch (Exception ex)
					{
						WdWinUtils.Alert(Messager, "\u63d0\u4ea4\u5230\u670d\u52a1\u5668\u51fa\u9519\uff1a" + ex.Message, IconType.Warning);
					}
					finally
					{
						// Hides any loading indicator whether the post succeeded or failed.
						Loading?.Hide();
					}
				}, 500L);
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public AddJueSeQuanXianViewModal()
		{
		}

		/// <summary>
		/// Declared async void, so the fragment's constructor does not wait for it and the list
		/// appears when the request completes; every exception in the body is caught below.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public async void InitData()
		{
			// This two-entry lookup is assigned before the request, so it is set even if loading
			// fails.
			ShiYongFanWeiDataSet = new Dictionary<object, object>
			{
				{
					"是",
					"1"
				},
				{
					"否",
					"2"
				}
			};
			try
			{
				Loading?.Show();
				// A null result shows an error alert and returns with IsInited still false, so
				// BaseRightDatas is never filled and searching has no effect.
				List<BaseRightExt> rights = await ServiceRequestV2.Get("api/his/right/getSubordinateRightsByUserId").RequestList<BaseRightExt>("usePower");
				if (rights == null)
				{
					WdWinUtils.Alert(Messager, "获取权限列表失败", IconType.Error);
					return;
				}
				foreach (BaseRightExt item in rights)
				{
					// Pre-selects each right the role already holds, matching on RightId.
					if (RoleRithts.Contains(item.RightId))
					{
						item.IsSelected = true;
					}
				}
				RightExts = rights;
				// IsInited is set before FilterDatas so that this first filter is not skipped.
				IsInited = true;
				FilterDatas();
			}
			catch (Exception ex)
			{
				// A failure here is reported through the Message property at Info level rather
				// than as an alert.
				Message = "获取权限列表失败：" + ex.Message;
				MessageLevel = IconType.Info;
			}
			finally
			{
				Loading?.Hide();
			}
		}
		/// <summary>
		/// 更改列表的全选或者反选
		/// </summary>
		/// <param name="isSelect">是否选择</param>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void ChangeRowSlected(bool isSelect)
		{
			// ToList copies the shown rows before IsSelected is set on each one; nothing happens
			// when BaseRightDatas is null.
			BaseRightDatas?.ToList().ForEach(delegate(BaseRightExt item)
			{
				item.IsSelected = isSelect;
			});
		}
		/// <summary>
		/// 过滤并赋值待显示列表
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void FilterDatas()
		{
			if (!IsInited)
			{
				return;
			}
			string searchKey = SearchKey;
			List<BaseRightExt> rightExts = RightExts;
			ObservableCollection<BaseRightExt> filteredRights = new ObservableCollection<BaseRightExt>();
			// An empty or null key shows every right. Otherwise a row matches when Name contains
			// the key exactly as typed, or when PyCode contains the lower-cased key. Example: the
			// key "AB" matches PyCode "abc" but not Name "xab".
			if (!string.IsNullOrEmpty(searchKey))
			{
				foreach (BaseRightExt item in rightExts)
				{
					if (item.Name.Contains(searchKey) || (!string.IsNullOrEmpty(item.PyCode) && item.PyCode.Contains(searchKey.ToLower())))
					{
						filteredRights.Add(item);
					}
				}
			}
			else
			{
				filteredRights = new ObservableCollection<BaseRightExt>(rightExts);
			}
			// A new collection is assigned each time instead of editing the old one, so the setter
			// receives the new list.
			BaseRightDatas = filteredRights;
		}
	}
}
