using System;
using System.Windows;
using System.Windows.Controls;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Models.View;
using System.Dynamic;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YaoFang.Fragments
{
#if false // Repeat of the page class: the built copy is ZYHuiZongFaYaoFragment.Page.cs (FragmentList, as the XAML root; module id, loading).
    /// <summary>
    /// ZYHuiZongFaYaoFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ZYHuiZongFaYaoFragment : XamlFragment
    {
        public ZYHuiZongFaYaoFragment()
        {
            InitializeComponent();
        }
    }
#endif

    public partial class ZYHuiZongFaYaoViewModel : ListViewModel<ExpandoObject>
    {
        private string m_HzKey;
        private bool isbatch;
        private decimal totalmoney;
        /// <summary>
        /// Kept in a plain field rather than the GetValue/SetValue store used by the other
        /// properties.
        /// </summary>
        public string HzKey { get => m_HzKey; set => m_HzKey = value; }

        public bool BeginDateFocus { get => GetBool(); set => SetValue(value); }
        /// <summary>
        /// Reads as true until set.
        /// </summary>
        public bool IsNotAdmin { get => (bool)(GetValue() ?? true); set => SetValue(value); }
        
        public DateTime ReqBeginDate { get => GetDateTime(DateTime.Now); set => SetDateTime(value); }
        /// <summary>
        /// The fallback is now plus one day, so the default request range runs from now to this
        /// time tomorrow.
        /// </summary>
        public DateTime ReqEndDate { set => SetDateTime(value); get => GetDateTime(DateTime.Now.AddDays(1)); }

        public string SearchKey { get => GetString(); set => SetValue(value); }

        public bool AllHzState { get => GetBool(); set { SetValue(value); ClearChuFangDatas();  } }
        /// <summary>
        /// The pending filter counts as selected until a value is stored, because an unset value
        /// reads as true. Each of these four setters clears the loaded prescription lists so
        /// results from the previous state never stay on screen.
        /// </summary>
        public bool NotHzState { get => (bool)(GetValue() ?? true); set { SetValue(value); ClearChuFangDatas(); } }
        public bool HaveHzState { get => GetBool(); set { SetValue(value); ClearChuFangDatas(); } }
        public bool SendHzState { get => GetBool(); set { SetValue(value); ClearChuFangDatas(); } }

        public Dictionary<object, object> YaoFangMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public string ResYaoFangCode
        {
            get => GetString();
            set
            {
                SetValue(value);
                // Clears the prescription lists only while the pending filter is on; with any
                // other state the loaded lists stay.
                if (NotHzState){ ClearChuFangDatas(); }
            }
        }

        public List<object> UsageDatas { get => (List<object>)GetValue(); set => SetValue(value); }
        public string UsageVal { get => GetString(); set => SetValue(value); }


        public string HuiZongYaoFangCode
        {
            get => GetString();
            set
            {
                SetValue(value);
                // Same rule as ResYaoFangCode: clears only while the pending filter is on.
                if (NotHzState) { ClearChuFangDatas(); }
            }
        }

        public bool IsInHospitalDept
        {
            get => (bool)(GetValue() ?? true);
            set
            {
                SetValue(value);
                // Reads as true until set, and clears the lists only while the pending filter is
                // on.
                if (NotHzState) { ClearChuFangDatas(); }
            }
        }

        public string CfKeShiCode
        {
            get => (string)GetValue();
            set
            {
                SetValue(value);
                // Clears only for a non-empty department while the pending filter is on, so
                // emptying the department keeps the current lists.
                if (!string.IsNullOrEmpty(value) && NotHzState) { ClearChuFangDatas(); }
            }
        }

        public string ReqKeShiParam { get => GetString(); set => SetValue(value); }

        public string KaiDanDoctorCode { get => GetString(); set => SetValue(value); }
        public string ReqKaiDanDocParam { get => GetString(); set => SetValue(value); }

        public string ReqChuFangHao { get => (string)GetValue(); set => SetValue(value); }
        

        public string ResHuiZongYaoFangCode { get => GetString(); set => SetValue(value); }
        public Dictionary<object, object> HuiZongRenYuanMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public string HuiZongRenYuan { get => GetString(); set => SetValue(value); }
        public Dictionary<object, object> KeShiMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public string KeShiCode { get => GetString(); set => SetValue(value); }

        /// <summary>
        /// These dispensing-state filters clear the summarised lists through ClearHuiZongDatas, not
        /// the prescription lists.
        /// </summary>
        public bool ReqFaYaoState { get => GetBool(); set { SetValue(value);ClearHuiZongDatas(); } }
        /// <summary>
        /// Reads as true until set, so "not dispensed" is the starting dispensing filter.
        /// </summary>
        public bool ReqFaYaoStateNot { get => (bool)(GetValue() ?? true); set { SetValue(value);ClearHuiZongDatas(); } }
        public bool ReqFaYaoStateSend { get => GetBool(); set { SetValue(value);ClearHuiZongDatas(); } }


        public List<YaoFangPrescription> ChuFangMainDatas { get => (List<YaoFangPrescription>)GetValue(); set => SetValue(value); }
        /// <summary>
        /// Selecting a row immediately loads that prescription's details, so every assignment, null
        /// included, reaches LoadChuFangDetailData.
        /// </summary>
        public YaoFangPrescription ChuFangMainRowData { get => (YaoFangPrescription)GetValue(); set { SetValue(value); OnChuFangMainSelectedChanged(value, false); } }
        public Dictionary<object, object> BingRenTypeMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public Dictionary<object, object> KaiDanYiShengMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public Dictionary<object, object> ComeFromMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }





        public List<ZyPrescriptionDetailExt> ChuFangDetailsDatas { get => (List<ZyPrescriptionDetailExt>)GetValue(); set => SetValue(value); }
        public Dictionary<object, object> JiJiaDanWeiMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public Dictionary<object, object> TrueFalseMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public Dictionary<object, object> ContainerNumberMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public Dictionary<object, object> BatchCodeMap { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public Dictionary<object, object> MaterialModes { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }
        public Dictionary<object, object> PackageSettings { get => (Dictionary<object, object>)GetValue(); set => SetValue(value); }

        private decimal TotalMoney { get => totalmoney; set => totalmoney = value; }

        /// <summary>
        /// Like HzKey, held in a plain field.
        /// </summary>
        public bool IsBatch {
            get => isbatch;
            set {
                isbatch = value;
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<ZyPrescriptionDetailExt> HuiZongChooseDatas
        {
            get => (System.Collections.ObjectModel.ObservableCollection<ZyPrescriptionDetailExt> )GetValue();
            set => SetValue(value);
        }

        public string ChooseMsg
        {
            get => (string)GetValue();
            set => SetValue(value);
        }

        public DateTime HuiZongBeginDate { get => GetDateTime(DateTime.Now); set => SetDateTime(value); }
        /// <summary>
        /// Unlike ReqEndDate, this end date falls back to now, not to the next day.
        /// </summary>
        public DateTime HuiZongEndDate { get => GetDateTime(DateTime.Now); set => SetDateTime(value); }
    }
}
