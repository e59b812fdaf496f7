using System;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Api;
using RenneZa.His.YiBao.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 医保对帐
    /// </summary>
	public partial class YiBaoDuiZhangGZFgm2VM:global::RenneZa.Common.Fragments.ModalViewModel
	{
		private YiBaoDuiZhangGZFgm2 reconciliationFragment;
		private YBContextVM YBPanelVM;
#if false // repeat: IsHaveRefund is built from YiBaoDuiZhangGZFgm2VM.Filters.cs
		/// <summary>
		 /// 是否查询到退款数据
		/// </summary>
		public bool IsHaveRefund{ get; set; }
#endif
		/// <summary>
		/// This is a plain field with no change notification, unlike the properties stored through
		/// SetValue.
		/// </summary>
		public YiBaoDuiZhangGZFgm2 Fragment{ get{return reconciliationFragment;} set{reconciliationFragment=value;}}
		
		public YiBaoDuiZhangGZFgm2VM()
		{
			// This starts as true before any search has run.
			IsHaveRefund=true;
			// Begin is midnight on the first day of the current month. On 17 March, AddDays(1 -
			// 17) gives 1 March, and Date drops the time.
			this.Begin = DateTime.Now.AddDays(1 - DateTime.Now.Day).Date;
			 
			// End is the last second of the current month, as 1 March + 1 month = 1 April, minus
			// one second = 31 March 23:59:59. The range stays inclusive to the second.
			this.End = DateTime.Now.AddDays(1 - DateTime.Now.Day).Date.AddMonths(1).AddSeconds(-1);
			 
			// Every command is built here, so reading a command property after construction never
			// returns an unset value.
			SearchCommand = new ActionCommand(this.OnSearchCommand,500);
			DuiZhangCommand = new ActionCommand(o => this.Query(),500);
			CommandReversal = new ActionCommand(this.OnCommandReversal,500);
			MxDuiZhangCommand = new ActionCommand(o => this.QueryYBZongZhang(),500);
			
			CommandYDReversal = new ActionCommand(this.OnCommandYDReversal,500);
			MxDuiZhangYDCommand = new ActionCommand(o => this.QueryYBZongZhangYD(),500);
			SearchReversalCommand = new ActionCommand(o => this.YiDiDuiZhangQuery(), 500);
			ExportCommand=new ActionCommand(o => this.Export(), 500);
			
		}
		/// <summary>
		/// 查询
		/// </summary>
		public ICommand SearchCommand
		{
			get { return (ICommand)GetValue("SearchCommand"); }
			set { SetValue(value, "SearchCommand"); }
		}
		/// <summary>
		/// 对帐
		/// </summary>
		public ICommand DuiZhangCommand
		{
			get { return (ICommand)GetValue("DuiZhangCommand"); }
			set { SetValue(value, "DuiZhangCommand"); }
		}
		/// <summary>
		/// 冲红
		/// </summary>
		public ICommand CommandReversal
		{
			get { return (ICommand)GetValue("CommandReversal"); }
			set { SetValue(value, "CommandReversal"); }
		}
		/// <summary>
		/// 医保明细结算查询
		/// </summary>
		public ICommand MxDuiZhangCommand
		{
			get { return (ICommand)GetValue("MxDuiZhangCommand"); }
			set { SetValue(value, "MxDuiZhangCommand"); }
		}
		/// <summary>
		/// 医保明细结算查询
		/// </summary>
		public ICommand MxDuiZhangYDCommand
		{
			get { return (ICommand)GetValue("MxDuiZhangYDCommand"); }
			set { SetValue(value, "MxDuiZhangYDCommand"); }
		}
		/// <summary>
		/// 冲红
		/// </summary>
		public ICommand CommandYDReversal
		{
			get { return (ICommand)GetValue("CommandYDReversal"); }
			set { SetValue(value, "CommandYDReversal"); }
		}
		public ICommand SearchReversalCommand
		{
			get { return (ICommand)GetValue("SearchReversalCommand"); }
			set { SetValue(value, "SearchReversalCommand"); }
		}
		public ICommand ExportCommand
		{
			get { return (ICommand)GetValue("ExportCommand"); }
			set { SetValue(value, "ExportCommand"); }
		}
		

		/// <summary>
		/// 是否过滤系统不匹配
		/// </summary>
		public bool IsFilter
		{
			get{return GetBool("IsFilter");}
			set{
				// The value is stored before IsFilterChange runs, so the handler reading IsFilter
				// sees the new value.
				this.SetValue(value,"IsFilter");  
				IsFilterChange(value);
			}
		}
		/// <summary>
		/// 是否过滤系统不匹配
		/// </summary>
		public bool IsFilterYD
		{
			get{return GetBool("IsFilterYD");}
			set{
				// The value is stored first, so IsFilterChangeYD reading IsFilterYD sees the new
				// value.
				this.SetValue(value,"IsFilterYD");  
				IsFilterChangeYD(value);
			}
		}
		
		/// <summary>
			/// 主页签索引
			/// </summary>
		public int MainTabIndex
		{
			get{return GetInt("MainTabIndex");}
			set{this.SetValue(value,"MainTabIndex");  }
		}
		/// <summary>
		/// 收费列表
		/// </summary>
		public System.Collections.Generic.List<object> JieSuanList
		{
			// The value is stored and notified under the key AllItemList, not JieSuanList. Code
			// using either name shares this one list.
			get{return (System.Collections.Generic.List<object>)GetValue("AllItemList");}
			set{this.SetValue(value,"AllItemList");  }
		}
		/// <summary>
		/// 已选中收费项目
		/// </summary>
		public object SelJieSuanItem
		{
			get{return GetValue("SelJieSuanItem");}
			set{
				this.SetValue(value,"SelJieSuanItem");
			}
		}
		
		/// <summary>
		/// 收费列表
		/// </summary>
		public System.Collections.Generic.List<object> MxJieSuanList
		{
			get{return (System.Collections.Generic.List<object>)GetValue("MxJieSuanList");}
			set{this.SetValue(value,"MxJieSuanList");  }
		}
		/// <summary>
		/// 已选中收费项目
		/// </summary>
		public object SelMxJieSuanItem
		{
			get{return GetValue("SelMxJieSuanItem");}
			set{
				this.SetValue(value,"SelMxJieSuanItem");
			}
		}
		
		/// <summary>
		/// 收费列表
		/// </summary>
		public System.Collections.Generic.List<object> MxJieSuanYDList
		{
			get{return (System.Collections.Generic.List<object>)GetValue("MxJieSuanYDList");}
			set{this.SetValue(value,"MxJieSuanYDList");  }
		}
		/// <summary>
		/// 已选中收费项目
		/// </summary>
		public object SelMxYDJieSuanItem
		{
			get{return GetValue("SelMxYDJieSuanItem");}
			set{
				this.SetValue(value,"SelMxYDJieSuanItem");
			}
		}
		/// <summary>
		/// 退款列表
		/// </summary>
		public System.Collections.Generic.List<object> YBResultList
		{
			get{return (System.Collections.Generic.List<object>)GetValue("YBResultList");}
			set{this.SetValue(value,"YBResultList");  }
		}
		/// <summary>
		/// 退款列表
		/// </summary>
		public System.Collections.Generic.List<object> YBResultAllList
		{
			get{return (System.Collections.Generic.List<object>)GetValue("YBResultAllList");}
			set{this.SetValue(value,"YBResultAllList");  }
		}
		/// <summary>
		/// 已选中收费项目
		/// </summary>
		public dynamic SelYBResultItem
		{
			get{return GetValue("SelYBResultItem");}
			set{
				this.SetValue(value,"SelYBResultItem");
			}
		}
		
		/// <summary>
		/// 退款列表
		/// </summary>
		public System.Collections.Generic.List<object> YBResultYDList
		{
			get{return (System.Collections.Generic.List<object>)GetValue("YBResultYDList");}
			set{this.SetValue(value,"YBResultYDList");  }
		}
		/// <summary>
		/// 退款列表
		/// </summary>
		public System.Collections.Generic.List<object> YBResultYDAllList
		{
			get{return (System.Collections.Generic.List<object>)GetValue("YBResultYDAllList");}
			set{this.SetValue(value,"YBResultYDAllList");  }
		}
		/// <summary>
		/// 已选中收费项目
		/// </summary>
		public object SelYBResultYDItem
		{
			get{return GetValue("SelYBResultYDItem");}
			set{
				this.SetValue(value,"SelYBResultYDItem");
			}
		}
		
		public DateTime Begin
		{
			// Unboxing throws if no value was stored under this key. The constructor sets Begin
			// and End so that reads after construction succeed.
			get{return (DateTime)GetValue("Begin");}
			set{this.SetValue(value,"Begin");}
		}
		
		public DateTime End
		{
			get{return (DateTime)GetValue("End");}
			set{this.SetValue(value,"End");}
		}
		/// <summary>
		/// 医保类型
		/// </summary>
		public System.Collections.Generic.Dictionary<object, object> YBTypeMap {
			// The getter and setter must pass the same lookup id, or they address different stored
			// values.
			get { return (System.Collections.Generic.Dictionary<object, object>)GetValue(global::StringTable.StringLookup.Lookup(360390)); }
			set { this.SetValue(value, global::StringTable.StringLookup.Lookup(360390)); }
		}

		public string YBType {
			get
			{
				return GetString(global::StringTable.StringLookup.Lookup(360332));
			}
			set
			{
				SetValue(value, global::StringTable.StringLookup.Lookup(360332));
				// A null, empty or whitespace-only type is stored but does not call YBTypeChange.
				if (!string.IsNullOrWhiteSpace(value))
				{
					YBTypeChange(value);
				}
			}
		}
		/// <summary>
		/// 医保类型 
		/// </summary>
		public System.Collections.Generic.Dictionary<object, object> YBClassifyMap {
			// The getter and setter share lookup id 391554, and changing one alone splits the
			// stored value.
			get { return (System.Collections.Generic.Dictionary<object, object>)GetValue(global::StringTable.StringLookup.Lookup(391554)); }
			set { this.SetValue(value, global::StringTable.StringLookup.Lookup(391554)); }
		}

		public string YBClassifyType {
			get
			{
				return GetString(global::StringTable.StringLookup.Lookup(286386));
			}
			set
			{
				SetValue(value, global::StringTable.StringLookup.Lookup(286386));
				// This check is IsNullOrEmpty, not IsNullOrWhiteSpace, so a whitespace-only value
				// still calls YBClassifyTypeChange, unlike YBType.
				if (!string.IsNullOrEmpty(value))
				{
					YBClassifyTypeChange(value);
				}
			}
		}
	}
}
