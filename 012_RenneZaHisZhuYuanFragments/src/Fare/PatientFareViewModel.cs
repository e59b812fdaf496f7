using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using RenneZa.Common.Fragments;
using System.Windows.Input;

using RenneZa.His.Models.View;
using RenneZa.His.Models;
using RenneZa.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.Fare
{
    public partial class PatientFareViewModel : ListViewModel<object>
    {
        internal Fragment Fragment { get; set; }

        /// <summary>
        /// Set only by InitData and read by OnCommandRefresh.
        /// </summary>
        private bool IsInited;

        /// <summary>
        /// 消费日期
        /// </summary>
        public DateTime? CfDate
        {
            get { return (DateTime?)GetValue("CfDate"); }
            set { SetValue(value, "CfDate"); }
        }
        /// <summary>
        /// 药品名或拼音
        /// </summary>
        public string DrugCode
        {
            get { return GetString("DrugCode"); }
            set { SetValue(value, "DrugCode"); }
        }

        /// <summary>
        /// 单位
        /// </summary>
        public Dictionary<object, object> MedicinalUnit
        {
            get { return (Dictionary<object, object>)GetValue("MedicinalUnit"); }
            set { SetValue(value, "MedicinalUnit"); }
        }
        /// <summary>
        /// 基本单位
        /// </summary>
        public Dictionary<object, object> BaseUnit
        {
            get { return (Dictionary<object, object>)GetValue("BaseUnit"); }
            set { SetValue(value, "BaseUnit"); }
        }

        public Dictionary<object, object> DeptMap
        {
            get { return (Dictionary<object, object>)GetValue("DeptMap"); }
            set { SetValue(value, "DeptMap"); }
        }
        public Dictionary<object, object> UserMap
        {
            get { return (Dictionary<object, object>)GetValue("UserMap"); }
            set { SetValue(value, "UserMap"); }
        }

        public bool IsDrug
        {
            // IsDrug reads as true until it is set, because of the default passed to GetBool.
            get { return GetBool(true, "IsDrug"); }
            set { SetValue(value, "IsDrug"); }
        }

        public bool IsMetery
        {
            get { return GetBool("IsMetery"); }
            set { SetValue(value, "IsMetery"); }
        }

        public bool IsProject
        {
            get { return GetBool("IsProject"); }
            set { SetValue(value, "IsProject"); }
        }

        public object CurrentFareRow
        {
            get { return GetValue("CurrentFareRow"); }
            // The cast to dynamic makes the SetValue overload be chosen at run time from the
            // value's actual type.
            set { SetValue((dynamic)value, "CurrentFareRow"); }
        }


        /// <summary>
        /// 病人编码
        /// </summary>
        public string PatientCode
        {
            get;
            set;
        }

        /// <summary>
        /// 病人详情信息
        /// </summary>
        public ZhuYuanRegisterInfo PatientInfo
        {
            get;
            set;
        }

        /// <summary>
        /// 药品可用数据
        /// </summary>
        public List<dynamic> YaoPinDatas { get; private set; }
        /// <summary>
        /// 住院处治疗项目可用数据
        /// </summary>
        public List<object> ZhuYuanDatas { get; private set; }
        public List<dynamic> OpenDoctorDataList { get; private set; }

        /// <summary>
        /// 是否查询药品的信息
        /// </summary>
        public bool IsCheckYpInfo { get; private set; }

        /// <summary>
        /// This is async void, so callers cannot await it, and an exception from a query is not
        /// returned to the caller. The three queries run one after another, and each is awaited
        /// before the next starts.
        /// </summary>
        internal async void InitData()
        {
            YaoPinDatas = RenneZa.His.Common.HisCache.HisLocalCacheUtil.YaoPinDatas();
            ZhuYuanDatas = RenneZa.His.Common.HisCache.HisLocalCacheUtil.YiZhuDatas(RenneZa.His.Common.HisCache.HisLocalCacheUtil.Zy_Flag);
            OpenDoctorDataList = RenneZa.His.Common.HisCache.HisLocalCacheUtil.DoctorDatas(true);
            SetValue(CfDate, "CfDate");
            SetValue(DrugCode, "DrugCode");
            LoadPatientFares();
            // This flag is set only after all three lists are loaded and the first load has
            // started, which opens the gate in OnCommandRefresh.
            IsInited = true;
        }

        public ICommand CommandRealoadFares { get { return (ICommand)GetValue("CommandRealoadFares"); } set { SetValue(value, "CommandRealoadFares"); } }
        public ICommand CommandEmpty { get { return (ICommand)GetValue("CommandEmpty"); } set { SetValue(value, "CommandEmpty"); } }
        public ICommand CommandFareBack { get { return (ICommand)GetValue("CommandFareBack"); } set { SetValue(value, "CommandFareBack"); } }
        public ICommand CommandAddFare { get { return (ICommand)GetValue("CommandAddFare"); } set { SetValue(value, "CommandAddFare"); } }

#if false // empty repeats of LoadPatientCounts, LoadPatientFares and RealoadFares; PatientFareViewModel.LoadBaseDatas.cs implements them
        /// <summary>
        /// 加载病人费用的记录
        /// </summary>
        internal async Task<int> LoadPatientCounts(string patientCode)
        {
            return 0;
        }

        /// <summary>
        /// 加载病人的消费记录
        /// </summary>
        internal async void LoadPatientFares()
        {
        }

        private async void RealoadFares(Object obj)
        {
        }
#endif

        private void EmptyRequestArg(Object obj)
        {
            // An empty nullable clears the date filter. The drug filter is set to an empty string,
            // not null.
            CfDate = new DateTime?();
            DrugCode = "";
        }

        /// <summary>
        /// 返回，触发事件
        /// </summary>
        private async void BackSelectFare(Object obj)
        {
        }

        public override void OnCommandRefresh(object parameter)
        {
            base.OnCommandRefresh(parameter);
            // Refresh requests that arrive before InitData has finished are ignored, so no list is
            // loaded before the drug, treatment and doctor lists exist.
            if (!IsInited) return;
            // A null parameter means page 0. A non-null parameter must be a boxed int, or the
            // unboxing cast throws.
            base.PageIndex = (int?)parameter ?? 0;
            LoadPatientFares();
        }
    }
}
