/*
 * Holds the state and commands of a window that shows a patient's charges: the patient, query
 * dates, query type, charge type, selected charge, the filter switches and the filter text. Nearly
 * every property keeps its value in the base class's keyed store through GetValue and SetValue,
 * while ZhuYuanNo, Fragment and PatientCost use plain fields. Several setters start work right
 * after storing. A new query type reloads data, the IsNormal, IsPartBack, IsAllBack and
 * IsBackNeedFare switches and the filter text refilter the charges, the charge type and
 * IsShowTuiFei rerun the type-change handling, and a new selected charge loads its tracing codes.
 * The constructor builds a drug name-to-code map and a drug row list from the local cache and
 * wires each command to its handler.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.Controls.ViewModel;
using RenneZa.His.Client;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Fragments;
namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    public partial class PatientCostQueryFgmVM : ModalViewModel
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PatientCostQueryFgmVM()
        {
          base.Title = "病人费用窗口";
          // Setting QueryType runs LoadData immediately, before the lines below assign
          // MaterialModes, YaoPinDatas, the commands and Prescriptions, so LoadData runs without
          // those values at this point.
          this.QueryType = CostQueryType.逐日明细;
          // The drug table is read from the local cache here and read again for YaoPinDatas, so
          // the map and the row list come from two separate LoadTableData calls.
          List<object> tableData = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info, null, "");
          // Maps each drug row's YPMC value to its YPSBH value. ToDictionary throws if two rows
          // share a YPMC or one has a null YPMC. The cached rows are ExpandoObjects, read through
          // IDictionary<string, object> (a cast to Dictionary<string, object> fails on every row).
          this.MaterialModes = tableData.ToDictionary<object, object, object>(row => Kw_Record.GetKw<string, object>((IDictionary<string, object>)row, "YPMC"), row => Kw_Record.GetKw<string, object>((IDictionary<string, object>)row, "YPSBH"));
          // YaoPinDatas keeps the whole rows, while MaterialModes keeps only name-to-code pairs.
          // The List<object> result assigns to the List<dynamic> field because object and dynamic
          // are the same runtime type.
          this.YaoPinDatas = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.YaoPin_Info, null, "");
          // Every command is built the same way, with 500L and an empty bool?. A new command
          // should pass the same arguments to behave like the others.
          this.RefreshCommand = new ActionCommand(new Action<object>(this.OnRefreshCommand), 500L, new bool?());
          this.SearchCommand = new ActionCommand(new Action<object>(this.OnSearchCommand), 500L, new bool?());
          // The print keys of the page's split-button menus go to ToChuFangPrint (.13); OnPrintCommand (.3) is another
          // version's XSLT bill print.
          this.PrintCommand = new ActionCommand(new Action<object>(this.ToChuFangPrint), 500L, new bool?());
          this.FareBackCommand = new ActionCommand(new Action<object>(this.OnFareBackCommand), 500L, new bool?());
          this.CommandCodeLostFocus = new ActionCommand(new Action<object>(this.TracingCodeLostFocus), 500L, new bool?());
          // The agent binding of the selected charge is .8's ShowBindAgent; .4's BindAgent is the admission page's card binding.
          this.CommandBindAgent = new ActionCommand(new Action<object>(o => this.ShowBindAgent()), 500L, new bool?());
          // Prescriptions starts as an empty list rather than null, so code can enumerate it or
          // add to it before anything is loaded.
          this.Prescriptions = new List<object>();
          // All three category switches start switched on.
          this.IsYaoPin = true;
          this.IsCaiLiao = true;
          this.IsZhenLiao = true;
        }

        /// <summary>
        /// Reference-typed properties like this one cast the stored object directly. A stored value
        /// of another type makes the getter throw InvalidCastException, while null passes through
        /// as null.
        /// </summary>
        public PatientCostModel PatientInfo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return (PatientCostModel) this.GetValue("PatientInfo");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "PatientInfo");
            }
        }

        public string PatientInfoText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return this.GetString("PatientInfoText");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "PatientInfoText");
            }
        }

        public ICommand RefreshCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return (ICommand) this.GetValue("RefreshCommand");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "RefreshCommand");
            }
        }

        public ICommand SearchCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return (ICommand) this.GetValue("SearchCommand");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "SearchCommand");
            }
        }

        public ICommand PrintCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return (ICommand) this.GetValue("PrintCommand");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "PrintCommand");
            }
        }

        public ICommand FareBackCommand
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return (ICommand) this.GetValue("FareBackCommand");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "FareBackCommand");
            }
        }

        public CostQueryType QueryType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                // This unboxing cast needs a stored CostQueryType, because a null entry would
                // throw. The constructor assigns one at creation.
                return (CostQueryType) this.GetValue("QueryType");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The value is stored before LoadData runs, so LoadData reading QueryType sees the
                // new type. Every assignment reloads, even one that repeats the current value.
                this.SetValue(value, "QueryType");
                this.LoadData(value);
            }
        }

        public ICommand CommandCodeLostFocus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return (ICommand) this.GetValue("CommandCodeLostFocus");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "CommandCodeLostFocus");
            }
        }

        public ICommand CommandBindAgent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return (ICommand) this.GetValue("CommandBindAgent");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "CommandBindAgent");
            }
        }

        public DateTime? Begin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                // Casting a null entry to DateTime? gives null, so an unset date reads as no date
                // instead of throwing.
                return (DateTime?) this.GetValue("Begin");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "Begin");
            }
        }

        public DateTime? End
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return (DateTime?) this.GetValue("End");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "End");
            }
        }

        public bool IsNormal
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // The value is read with "as bool?", so an unset or non-bool entry reads as true.
                // For example, nothing stored gives GetValueOrDefault(true), which is true, so all
                // four status switches start on.
                return (this.GetValue("IsNormal") as bool?).GetValueOrDefault(true);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "IsNormal");
                // The flag is stored before FilterCostDatas runs, so the refilter uses the new
                // value. Each of the four status switches and FilterKey end the same way.
                this.FilterCostDatas();
            }
        }

        public bool IsPartBack
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (this.GetValue("IsPartBack") as bool?).GetValueOrDefault(true);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "IsPartBack");
                this.FilterCostDatas();
            }
        }

        public bool IsAllBack
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (this.GetValue("IsAllBack") as bool?).GetValueOrDefault(true);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "IsAllBack");
                this.FilterCostDatas();
            }
        }

        public bool IsBackNeedFare
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return (this.GetValue("IsBackNeedFare") as bool?).GetValueOrDefault(true);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "IsBackNeedFare");
                this.FilterCostDatas();
            }
        }

        public bool IsShowTuiFei
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                // This flag is read through GetBool, unlike the "as bool?" pattern of the status
                // switches, so its unset value is whatever GetBool returns rather than true.
                return this.GetBool("IsShowTuiFei");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "IsShowTuiFei");
                // Toggling this flag reruns the charge-type handling with the current CostType, so
                // the list is rebuilt without the type changing.
                this.OnCostTypeChanged(CostType);
            }
        }

        public List<object> CostTypeList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return (List<object>) this.GetValue("CostTypeList");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "CostTypeList");
            }
        }

        /// <summary>
        /// Declared dynamic, so member access on the value and calls that take it as an argument
        /// are bound at run time through the C# runtime binder.
        /// </summary>
        public dynamic CostType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return this.GetValue("CostType");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "CostType");
                // Because value is dynamic, the call to OnCostTypeChanged is resolved at run time
                // against the object's actual type.
                this.OnCostTypeChanged(value);
            }
        }

        public List<object> CostList
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return (List<object>) this.GetValue("CostList");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "CostList");
            }
        }

        public dynamic Cost
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return this.GetValue("Cost");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // The selection is stored first, then the tracing-code load is started and its
                // task discarded. The setter therefore returns before loading completes and does
                // not observe its outcome.
                this.SetValue(value, "Cost");
                // Each change of the selected charge loads its tracing codes, including a change
                // to null when the selection is cleared.
                _ = this.LoadYfTracingCodeData();
            }
        }

        public string CostTypeTitle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return this.GetString("CostTypeTitle");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "CostTypeTitle");
            }
        }

        public Dictionary<object, object> XiangMuDanWeiMap
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return (Dictionary<object, object>) this.GetValue("XiangMuDanWeiMap");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "XiangMuDanWeiMap");
            }
        }

        public CostDomain Domain
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return (CostDomain) this.GetValue("Domain");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "Domain");
            }
        }

        /// <summary>
        /// Backed by a plain field instead of the keyed store, so assignments here skip SetValue.
        /// </summary>
        public string ZhuYuanNo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return this.zhuYuanNo;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.zhuYuanNo = value;
            }
        }

        public string TypeColumnHeader
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                // The store key "_typeColumnHeader" differs from the property name. Any code that
                // reads or writes this value through GetValue/SetValue must use the key.
                return this.GetString("_typeColumnHeader");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "_typeColumnHeader");
            }
        }

        public string TypeColumnHeaderEx
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return this.GetString("_typeColumnHeaderEx");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "_typeColumnHeaderEx");
            }
        }

        public bool IsShowTypeEx
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                // Stored under the key "_isShowTypeEx", not the property name.
                return this.GetBool("_isShowTypeEx");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "_isShowTypeEx");
            }
        }

        public PatientCostQueryFgm Fragment
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                // The fragment reference is kept in a plain field, outside the keyed store.
                return this.fragment;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.fragment = value;
            }
        }

        /// <summary>
        /// Charge rows are held as dynamic, so their members are resolved at run time.
        /// </summary>
        private List<dynamic> CostDatas;
        private string zhuYuanNo;
        private PatientCostQueryFgm fragment;
        /// <summary>
        /// The backing field for PatientCost. It is kept apart from PatientInfo, which lives in the
        /// keyed store, so the two can hold different objects.
        /// </summary>
        private PatientCostModel patientCost;
        private YBContextVM YBPanelVM;
        private List<object> detailDatas;
        /// <summary>
        /// Assigned once in the constructor from the cached drug table.
        /// </summary>
        private List<dynamic> YaoPinDatas;

        /// <summary>
        /// Plain get/set over patientCost, with no store entry and no side effects.
        /// </summary>
        public PatientCostModel PatientCost
        {
            get
            {
                return this.patientCost;
            }
            set
            {
                this.patientCost = value;
            }
        }

        public List<WDMenuItemViewModel> PatientCostMenu
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                // Stored under the key "_patientCostMenu", not the property name.
                return (List<WDMenuItemViewModel>) this.GetValue("_patientCostMenu");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "_patientCostMenu");
            }
        }

        public bool IsShowYiBao
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                // Stored under the key "_isShowYiBao", not the property name.
                return this.GetBool("_isShowYiBao");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "_isShowYiBao");
            }
        }

        public string FilterKey
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                return this.GetString("_filterKey");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "_filterKey");
                // Each change to the filter text refilters at once, so typing a character reruns
                // FilterCostDatas with the partial key.
                this.FilterCostDatas();
            }
        }

        public bool IsUseDigits4
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                
                // The store key "IsUse4Digits" orders its words differently from the property name
                // IsUseDigits4. Code using the store directly needs the key as written.
                return this.GetBool("IsUse4Digits");
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.SetValue(value, "IsUse4Digits");
            }
        }
    }
}
