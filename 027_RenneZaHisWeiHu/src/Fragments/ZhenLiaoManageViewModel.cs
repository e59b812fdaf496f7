/*
 * Holds the bindable state of a ZhenLiao list screen: filter strings, lookup dictionaries, the
 * selected and edited rows, the medical-insurance mapping selections and the command properties.
 * Almost every property keeps its value in the base ListViewModel store through GetValue/SetValue
 * under its own name, not in a field. A few setters chain work. Setting a non-null ZhenLiaoRow
 * calls OnSelectedZhenLiaoRow. Picking a YiBaoDuiMaItem sets YiBaoType, which copies into
 * ReqYiBaoZhenLiaoParam. Picking a YiBaoZhenLiaoItem prompts and may call OnAddRelation.
 */
using Newtonsoft.Json;
using SqlSugar;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api;
using RenneZa.Api.V2;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.Views;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;

namespace RenneZa.His.WeiHu.Fragments
{
	public partial class ZhenLiaoManageViewModel : RenneZa.Common.Fragments.ListViewModel<ExpandoObject>
	{
		private Fragment mFragment;

		/// <summary>
		/// Public delegate field with no default, so it stays null until something assigns it and
		/// must be null-checked before invoking.
		/// </summary>
		public Action<int> SelectTabControlIndex;

		private string matchedAuthor;

		/// <summary>
		/// Internal accessor over the plain mFragment field; it bypasses the GetValue/SetValue
		/// store the other properties use.
		/// </summary>
		internal Fragment Fragment
		{
			get
			{
				return mFragment;
			}
			set
			{
				mFragment = value;
			}
		}

		/// <summary>
		/// 隐藏显示空值
		/// </summary>
		public bool EmptyHiddenOrShow
		{
			get
			{
				// When nothing is stored yet, GetValue yields null and the property reads as true;
				// the stored value is unboxed, so it must be a bool.
				return (bool)(GetValue(nameof(EmptyHiddenOrShow)) ?? true);
			}
			set
			{
				// With no row selected, any assignment is forced to false. For example, setting
				// true while ZhenLiaoRow is null stores false.
				if (ZhenLiaoRow == null)
				{
					value = false;
				}
				SetValue(value, nameof(EmptyHiddenOrShow));
			}
		}

		public bool IsWholeData
		{
			get
			{
				return GetBool(nameof(IsWholeData));
			}
			set
			{
				SetValue(value, nameof(IsWholeData));
			}
		}

		public bool IsRootAdmin
		{
			get
			{
				return GetBool(nameof(IsRootAdmin));
			}
			set
			{
				SetValue(value, nameof(IsRootAdmin));
			}
		}


		public string ZhenLiaoCode
		{
			get
			{
				return GetString(nameof(ZhenLiaoCode));
			}
			set
			{
				SetValue(value, nameof(ZhenLiaoCode));
			}
		}

		public string ZhenLiaoName
		{
			get
			{
				return GetString(nameof(ZhenLiaoName));
			}
			set
			{
				SetValue(value, nameof(ZhenLiaoName));
			}
		}

		/// <summary>
		/// This and the other dictionary properties are cast back from the shared store. Each reads
		/// as null until assigned, and the cast requires a Dictionary&lt;object, object&gt; to have
		/// been stored under that name.
		/// </summary>
		public Dictionary<object, object> ZhenLiaoStateMap
		{
			get
			{
				return (Dictionary<object, object>)GetValue(nameof(ZhenLiaoStateMap));
			}
			set
			{
				SetValue(value, nameof(ZhenLiaoStateMap));
			}
		}

		public string ZhenLiaoState
		{
			get
			{
				return GetString(nameof(ZhenLiaoState));
			}
			set
			{
				SetValue(value, nameof(ZhenLiaoState));
			}
		}

		public Dictionary<object, object> QueryFeiYongTypeDatas
		{
			get
			{
				return (Dictionary<object, object>)GetValue(nameof(QueryFeiYongTypeDatas));

			}
			set
			{
				SetValue(value, nameof(QueryFeiYongTypeDatas));
			}
		}

		public string FeiYongType
		{
			get
			{
				return GetString(nameof(FeiYongType));
			}
			set
			{
				SetValue(value, nameof(FeiYongType));
			}
		}

		public Dictionary<object, object> QueryCaiWuTypeDatas
		{
			get
			{
				return (Dictionary<object, object>)GetValue(nameof(QueryCaiWuTypeDatas));
			}
			set
			{
				SetValue(value, nameof(QueryCaiWuTypeDatas));
			}
		}

		public string CaiWuType
		{
			get
			{
				return GetString(nameof(CaiWuType));
			}
			set
			{
				SetValue(value, nameof(CaiWuType));
			}
		}

		/// <summary>
		/// Read back by casting from the store, so it is null until a collection is assigned.
		/// </summary>
		public ObservableCollection<WdZhenLiao> ZhenLiaoDatas
		{
			get
			{
				return (ObservableCollection<WdZhenLiao>)GetValue(nameof(ZhenLiaoDatas));
			}
			set
			{
				SetValue(value, nameof(ZhenLiaoDatas));
			}
		}

		private int mSelectedIndex;

		/// <summary>
		/// Unlike most properties here, this is backed by the plain mSelectedIndex field rather
		/// than the GetValue/SetValue store.
		/// </summary>
		public int SelectedIndex
		{
			get
			{
				return mSelectedIndex;
			}
			set
			{
				mSelectedIndex = value;
			}
		}

		/// <summary>
		/// 选中行
		/// </summary>
		public WdZhenLiao ZhenLiaoRow
		{
			get
			{
				return (WdZhenLiao)GetValue(nameof(ZhenLiaoRow));
			}
			set
			{
				// The value is stored before the handler runs, so OnSelectedZhenLiaoRow already
				// sees the new row. Clearing the selection to null stores null but runs no
				// handler.
				SetValue(value, nameof(ZhenLiaoRow));
				if (value != null)
				{
					OnSelectedZhenLiaoRow();
				}
			}
		}

		/// <summary>
		/// 编辑
		/// </summary>
		public WdZhenLiao ZhenLiaoEdit
		{
			get
			{
				return (WdZhenLiao)GetValue(nameof(ZhenLiaoEdit));
			}
			set
			{
				SetValue(value, nameof(ZhenLiaoEdit));
			}
		}

		public string WanZhengInfo
		{
			get
			{
				return GetString(nameof(WanZhengInfo));
			}
			set
			{
				SetValue(value, nameof(WanZhengInfo));
			}
		}

		public string TongBuInfo
		{
			get
			{
				return GetString(nameof(TongBuInfo));
			}
			set
			{
				SetValue(value, nameof(TongBuInfo));
			}
		}

		public Dictionary<object, object> FeiYongTypeDatas
		{
			get
			{
				return (Dictionary<object, object>)GetValue(nameof(FeiYongTypeDatas));
			}
			set
			{
				SetValue(value, nameof(FeiYongTypeDatas));
			}
		}

		public Dictionary<object, object> CaiWuTypeDatas
		{
			get
			{
				return (Dictionary<object, object>)GetValue(nameof(CaiWuTypeDatas));
			}
			set
			{
				SetValue(value, nameof(CaiWuTypeDatas));
			}
		}

		public Dictionary<object, object> JianChaTypeDatas
		{
			get
			{
				return (Dictionary<object, object>)GetValue(nameof(JianChaTypeDatas));
			}
			set
			{
				SetValue(value, nameof(JianChaTypeDatas));
			}
		}

		public Dictionary<object, object> JieDanKeShiDatas
		{
			get
			{
				return (Dictionary<object, object>)GetValue(nameof(JieDanKeShiDatas));
			}
			set
			{
				SetValue(value, nameof(JieDanKeShiDatas));
			}
		}

		public Dictionary<object, object> TrueFalseDatas
		{
			get
			{
				return (Dictionary<object, object>)GetValue(nameof(TrueFalseDatas));
			}
			set
			{
				SetValue(value, nameof(TrueFalseDatas));
			}
		}

		public bool IsEditing
		{
			get
			{
				return GetBool(nameof(IsEditing));
			}
			set
			{
				SetValue(value, nameof(IsEditing));
			}
		}

		public bool IsSuperAdd
		{
			get
			{
				return GetBool(nameof(IsSuperAdd));
			}
			set
			{
				SetValue(value, nameof(IsSuperAdd));
			}
		}

		public List<object> ItemUnitLocalDatas
		{
			get
			{
				return (List<object>)GetValue(nameof(ItemUnitLocalDatas));
			}
			set
			{
				SetValue(value, nameof(ItemUnitLocalDatas));
			}
		}

		public Dictionary<object, object> ItemUnitDatas
		{
			get
			{
				return (Dictionary<object, object>)GetValue(nameof(ItemUnitDatas));
			}
			set
			{
				SetValue(value, nameof(ItemUnitDatas));
			}
		}

		public List<dynamic> YiBaoDuiMaDatas
		{
			get
			{
				return (List<dynamic>)GetValue(nameof(YiBaoDuiMaDatas));
			}
			set
			{
				SetValue(value, nameof(YiBaoDuiMaDatas));
			}
		}

		public ExpandoObject YiBaoDuiMaItem
		{
			get
			{
				return (ExpandoObject)GetValue(nameof(YiBaoDuiMaItem));
			}
			set
			{
				// The item is stored first. Its type member is then read through dynamic binding,
				// so an item without that member fails at runtime when assigned.
				SetValue(value, nameof(YiBaoDuiMaItem));
				if (value != null)
				{
					YiBaoType = ((dynamic)value).type;
				}
			}
		}

		public Dictionary<object, object> HospitalYiBaoDatas
		{
			get
			{
				return (Dictionary<object, object>)GetValue(nameof(HospitalYiBaoDatas));
			}
			set
			{
				SetValue(value, nameof(HospitalYiBaoDatas));
			}
		}

		public string YiBaoType
		{
			get
			{
				return GetString(nameof(YiBaoType));
			}
			set
			{
				SetValue(value, nameof(YiBaoType));
				// Mirrors every YiBaoType assignment into the request parameter. An item whose
				// type is "A" leaves both YiBaoType and ReqYiBaoZhenLiaoParam holding "A" until
				// one is set on its own.
				ReqYiBaoZhenLiaoParam = value;
			}
		}

		public string ReqYiBaoZhenLiaoParam
		{
			get
			{
				// Appending "" turns a null stored value into an empty string, so this getter
				// never returns null.
				return GetString(nameof(ReqYiBaoZhenLiaoParam)) + "";
			}
			set
			{
				SetValue(value, nameof(ReqYiBaoZhenLiaoParam));
			}
		}

		public ExpandoObject YiBaoZhenLiaoItem
		{
			get
			{
				return (ExpandoObject)GetValue(nameof(YiBaoZhenLiaoItem));
			}
			set
			{
				// The item is stored before the prompt in every case. OnAddRelation(null) runs
				// only when AlertConfirm returns false, and a null assignment skips the prompt
				// entirely.
				SetValue(value, nameof(YiBaoZhenLiaoItem));
				if (value != null)
				{
					if (WdWinUtils.AlertConfirm("是否修改医保对码？", "提示"))
						return;

					this.OnAddRelation(null);
				}
			}
		}

		public List<object> ZlYbExportDatas
		{
			get
			{
				return (List<object>)GetValue(nameof(ZlYbExportDatas));
			}
			set
			{
				SetValue(value, nameof(ZlYbExportDatas));
			}
		}

		public bool IsShowCityLevel
		{
			get
			{
				return GetBool(nameof(IsShowCityLevel));
			}
			set
			{
				SetValue(value, nameof(IsShowCityLevel));

			}
		}

		/// <summary>
		/// Private auto-property kept outside the shared store, so changes to it go through no
		/// SetValue call.
		/// </summary>
		bool IsInited
		{
			get;
			set;
		}

		public bool IsShowWjUnitCode
		{
			get
			{
				return GetBool(nameof(IsShowWjUnitCode));
			}
			set
			{
				SetValue(value, nameof(IsShowWjUnitCode));
			}
		}




		#region(Command)
		/// <summary>
		/// Each command is kept in the shared store like the data properties. It reads as null
		/// until an ICommand is assigned under its name.
		/// </summary>
		public ICommand CommandSave
		{
			get
			{
				return (ICommand)GetValue(nameof(CommandSave));
			}
			set
			{
				this.SetValue(value, nameof(CommandSave));
			}
		}

		public ICommand CommandUpdate
		{
			get
			{
				return (ICommand)GetValue(nameof(CommandUpdate));
			}
			set
			{
				this.SetValue(value, nameof(CommandUpdate));
			}
		}

		public ICommand CommandEnable
		{
			get
			{
				return (ICommand)GetValue(nameof(CommandEnable));
			}
			set
			{
				this.SetValue(value, nameof(CommandEnable));
			}
		}

		public ICommand CommandEnableExcel
		{
			get
			{
				return (ICommand)GetValue(nameof(CommandEnableExcel));
			}
			set
			{
				this.SetValue(value, nameof(CommandEnableExcel));
			}
		}


		public ICommand CommandDisable
		{
			get
			{
				return (ICommand)GetValue(nameof(CommandDisable));
			}
			set
			{
				this.SetValue(value, nameof(CommandDisable));
			}
		}


		public ICommand CommandEdit
		{
			get
			{
				return (ICommand)GetValue(nameof(CommandEdit));
			}
			set
			{
				this.SetValue(value, nameof(CommandEdit));
			}
		}



		#endregion (Command)

	}
}
