/*
 * Provides a modal dialog for an advanced patient search, backed by a view model holding the
 * search criteria and the choice lists the view binds to. Constructing the dialog loads those
 * lists from the local cache and chooses the discharge or admission wording for the date ranges.
 * Picking a date-range option writes matching begin and end times into the criteria. Submit passes
 * the criteria to ActionSubmited and cancel passes null; either way the dialog then asks its
 * parent to close it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.His.ZhuYuan.Model;
using RenneZa.Service.Client;
using System.Windows.Controls;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.ZhuYuan.Fragments.PatientInfo
{
    /// <summary>
    /// AdvancedSearchFragment.xaml 的交互逻辑
    /// </summary>
    public partial class AdvancedSearchFragment : FragmentModal
    {
        /// <summary>
        /// 搜索 回调函数
        /// </summary>
        public Action<PatientModel> ActionSubmited { get; set; }
        /// <summary>
        /// The flag decides only whether the date-range labels speak of discharge or admission; the
        /// time bounds are the same either way.
        /// </summary>
        public AdvancedSearchFragment(bool isOutHospital)
        {
            this.InitializeComponent();
            this.Model.InitDatas(isOutHospital);
        }
        protected override void OnCommandSubmit(object obj)
        {
            // Runs before closing, so the callback sees the criteria while the dialog is still
            // open.
            ActionSubmited?.Invoke(this.Model.SearchModel);
            this.ParentFragment?.FragmentClose(this);
        }

        protected override void OnCommandCancel(object obj)
        {
            // Passing null tells the caller the search was abandoned rather than run with empty
            // criteria.
            ActionSubmited?.Invoke(null);
            this.ParentFragment?.FragmentClose(this);
        }
    }
    /// <summary>
    /// Each property is stored with GetValue/SetValue, and the date-range setter fills
    /// SearchModel's time bounds as a side effect.
    /// </summary>
    public class AdvancedSearchViewModel : ModalViewModel
    {
        /// <summary>
        /// 高级查询范围
        /// </summary>
        public PatientModel SearchModel { get => (PatientModel)this.GetValue(); set => this.SetValue(value); }
        /// <summary>
        /// 性别类型
        /// </summary>
        public Dictionary<object, object> SexDatas { get => (Dictionary<object, object>)this.GetValue(); set => this.SetValue(value); }
        /// <summary>
        /// 患者护理类型
        /// </summary>
        public Dictionary<object, object> HuLiLevelDatas { get => (Dictionary<object, object>)this.GetValue(); set => this.SetValue(value); }
        /// <summary>
        /// 患者病情类型
        /// </summary>
        public Dictionary<object, object> BingQingDatas { get => (Dictionary<object, object>)this.GetValue(); set => this.SetValue(value); }
        /// <summary>
        /// 显示医生列表
        /// </summary>
        public List<object> OpenDoctorDatas { get => (List<object>)this.GetValue(); set => this.SetValue(value); }
        /// <summary>
        /// 医生查询状态
        /// </summary>
        public string DoctorStyle { get => this.GetString(); set => this.SetValue(value); }
        /// <summary>
        /// 日期范围类型
        /// </summary>
        public Dictionary<object, object> DateSpanDatas { get => (Dictionary<object, object>)this.GetValue(); set => this.SetValue(value); }
        /// <summary>
        /// 选中搜索范围
        /// </summary>
        public int SelectDateSpanType
        {
            get => this.GetInt();
            set
            {
                // The value is stored first, so an unknown option is still recorded while the
                // existing bounds are left unchanged.
                this.SetValue(value);
                if (value == 1)
                {
                    //今天
                    SearchModel.BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 00:00:00"));
                    SearchModel.EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                }
                else if (value == 2)
                {
                    //昨天
                    SearchModel.BeginTime = DateTime.Parse(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 00:00:00"));
                    SearchModel.EndTime = DateTime.Parse(DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd 23:59:59"));
                }
                else if (value == 3)
                {
                    //近七天
                    SearchModel.BeginTime = DateTime.Parse(DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd 00:00:00"));
                    // Near seven days starts at midnight seven days back and ends at today's last
                    // second, which spans eight calendar days.
                    SearchModel.EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd 23:59:59"));
                }
                else if (value == 4)
                {
                    //本月
                    SearchModel.BeginTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01 00:00:00"));
                    // Example: in month M the begin is the 1st of M at midnight; the end takes the
                    // 1st of M+1 at 23:59:59 and steps back one day, giving the last day of M at
                    // 23:59:59, whatever the month's length.
                    SearchModel.EndTime = DateTime.Parse(DateTime.Now.AddMonths(1).ToString("yyyy-MM-01 23:59:59")).AddDays(-1);
                }
                else if (value == 5)
                {
                    //上月
                    SearchModel.BeginTime = DateTime.Parse(DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01 00:00:00"));
                    // The 1st of the current month at 23:59:59 minus one day is the last second of
                    // the previous month.
                    SearchModel.EndTime = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-01 23:59:59")).AddDays(-1);
                }
                else if (value == 6)
                {
                    //不限
                    SearchModel.BeginTime = default;
                    // Option 6 clears the range, as on a new PatientModel.
                    SearchModel.EndTime = default;
                }
            }
        }

        public AdvancedSearchViewModel()
        {
            // Created here because the date-range setter writes into SearchModel and would fail if
            // it were null.
            SearchModel = new PatientModel();
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        internal void InitDatas(bool isOutHospital)
        {
            // Any failure, such as a duplicate key making ToDictionary throw, is swallowed, and
            // every list after the failing step stays unset, as does the default date range.
            try
            {
                var szs = HisLocalCacheUtil.LoadGroupData("DICT_SEX");
                SexDatas = szs.ToDictionary(k => k.Key, v => v.Value);
                var hlDatas = HisLocalCacheUtil.LoadGroupData("DICT_BINGQING");
                BingQingDatas = hlDatas.ToDictionary(k => k.Key, v => v.Value);
                var hlleveldatas = HisLocalCacheUtil.LoadGroupData("DICT_HULILEVEL");
                HuLiLevelDatas = hlleveldatas.ToDictionary(k => k.Key, v => v.Value);
                OpenDoctorDatas = HisLocalCacheUtil.DoctorDatas(true, true);
                DoctorStyle = "医生";
                // Chooses the suffix shared by all six date-range labels.
                var outST = isOutHospital ? "出院" : "入院";
                //日排列范围
                DateSpanDatas = new Dictionary<object, object>()
                {
                    { 1,$"今天{outST}" },
                    { 2,$"昨天{outST}"},
                    { 3,$"近七天{outST}" },
                    { 4,$"本月{outST}" },
                    { 5,$"上月{outST}" },
                    { 6,$"不限{outST}"}
                };
                // Setting the default runs the setter, so the range starts unlimited.
                SelectDateSpanType = 6;
            }
            catch (Exception)
            {
            }
        }
    }
}
