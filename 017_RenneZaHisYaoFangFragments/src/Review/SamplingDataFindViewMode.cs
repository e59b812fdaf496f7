/*
 * A view model for a dialog that samples a month of pharmacy records and saves the chosen ones.
 * InitDatas fills the lookup maps and filter defaults and creates the three commands, so it must
 * run before any command is used. Search spreads the requested sample count across the days of the
 * chosen month, posts the filters and per-day counts to the monthSampling endpoint, and shows the
 * returned rows, all marked selected. Select-all toggles those rows. Save posts only the selected
 * rows, hands the server's result to SaveAction and closes the owning fragment.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Renneza.Service.Client;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.View;

namespace RenneZa.His.YaoFang.Fragments.Review
{
    public class SamplingDataFindViewMode : ListViewModel<Dictionary<object, object>>
    {

        /// <summary>
        /// Owning fragment; OnCommandSave closes it through its parent after a successful save.
        /// </summary>
        internal Fragment Fragment;
        /// <summary>
        /// Callback that receives the list returned by the saveSampling endpoint.
        /// </summary>
        public Action<List<YfSamplingDetailExt>> SaveAction;


        /// <summary>
        /// Set true only when InitDatas finishes without throwing.
        /// </summary>
        private bool IsInited;

        public DateTime QueryMonth
        {
            // The getter passes the current time minus one month to GetDateTime, so the previous
            // calendar month is involved whenever no value has been stored.
            get { return GetDateTime(DateTime.Now.AddMonths(-1)); }
            set { this.SetValue(value); }
        }

        public Dictionary<object, object> BusTypeMap
        {
            get { return (Dictionary<object, object>)(this.GetValue()); }
            set { this.SetValue(value); }
        }

        public int BusType
        {
            get { return GetInt(); }
            set { this.SetValue(value); }
        }

        public Dictionary<object, object> PatientTypeMap
        {
            get { return (Dictionary<object, object>)(this.GetValue()); }
            set { this.SetValue(value); }
        }

        public String PatientType
        {
            get { return GetString(); }
            set { this.SetValue(value); }
        }

        public Dictionary<object, object> YaoFangMap
        {
            get { return (Dictionary<object, object>)(this.GetValue()); }
            set { this.SetValue(value); }
        }

        public string YaoFangCode
        {
            get { return GetString(); }
            set { this.SetValue(value); }
        }

        public Dictionary<object, object> DeptMap
        {
            get { return (Dictionary<object, object>)(this.GetValue()); }
            set { this.SetValue(value); }
        }

        public String DeptCode
        {
            get { return GetString(); }
            set { this.SetValue(value); }
        }

        public Dictionary<object, object> DoctorMap
        {
            get { return (Dictionary<object, object>)(this.GetValue()); }
            set { this.SetValue(value); }
        }

        public String Doctor
        {
            get { return GetString(); }
            set { this.SetValue(value); }
        }

        public Dictionary<object, object> TrueFalseMap
        {
            get { return (Dictionary<object, object>)(this.GetValue()); }
            set { this.SetValue(value); }
        }

        public Dictionary<object, object> JinShenMap
        {
            get { return (Dictionary<object, object>)(this.GetValue()); }
            set { this.SetValue(value); }
        }

        public string JinShen
        {
            get { return GetString(); }
            set { this.SetValue(value); }
        }

        public string AntibacterialDrug
        {
            get { return GetString(); }
            set { this.SetValue(value); }
        }

        public string InjectionDrug
        {
            get { return GetString(); }
            set { this.SetValue(value); }
        }

        public string BaseDrug
        {
            get { return GetString(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// The getter passes 10 to GetInt, in the same way QueryMonth passes a date.
        /// </summary>
        public int SamplingCount
        {
            get { return GetInt(10); }
            set { this.SetValue(value); }
        }

        public string Remark
        {
            get { return GetString(); }
            set { this.SetValue(value); }
        }
        
        public List<YfSamplingDetailExt> YfSamplingDetails
        {
            get { return (List<YfSamplingDetailExt>)(this.GetValue()); }
            set { this.SetValue(value); }
        }


        public ICommand CommandSearch
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        public ICommand CommandSave
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        public ICommand CommandSelectDatas
        {
            get { return (ICommand)this.GetValue(); }
            set { this.SetValue(value); }
        }

        /// <summary>
        /// Builds every lookup map used by the filter controls, resets the text filters to empty
        /// strings and creates the commands. Any failure, including a duplicate CODE rejected by
        /// ToDictionary, is shown as an error alert, and IsInited stays false.
        /// </summary>
        internal void InitDatas()
        {
            try
            {
                BusTypeMap = new Dictionary<object, object>()
                {
                    { 1, "药剂科" },
                    { 2, "临床科室"}
                };
                // One shared entry with an empty-string CODE is inserted at the front of the
                // patient-type, department and doctor lists, so each map gets an empty-string key
                // matching the empty defaults set below.
                dynamic first = new ExpandoObject();
                first.CODE = "";
                first.NAME = "全部";
                List<dynamic> items = HisLocalCacheUtil.HospitalYiBaoDatas();
                items.Insert(0, first);
                PatientTypeMap = items.ToDictionary(k => k.CODE, v => v.NAME);
                List<dynamic> yaoFangs = HisLocalCacheUtil.YaoFangDatas(true, false);
                // The pharmacy list gets no blank entry. A missing or empty list aborts
                // initialisation with a message saying the user's department has no linked
                // pharmacy.
                if (yaoFangs == null || yaoFangs.Count == 0)
                {
                    throw new Exception("您的科室没有关联药房信息");
                }
                YaoFangMap = yaoFangs.ToDictionary(k => k.CODE.ToString(), v => v.NAME);
                List<dynamic> depts = HisLocalCacheUtil.DepartmentDatas(true);
                depts.Insert(0, first);
                // Department and doctor keys are converted to strings because OnCommandSearch
                // looks them up with ToString() of the returned ids. The patient-type, TRUE_FALSE
                // and GwJinShen maps keep CODE as it is.
                DeptMap = depts.ToDictionary(k => k.CODE.ToString(), v => v.NAME);
                List<dynamic> doctors = HisLocalCacheUtil.DoctorDatas(true);
                doctors.Insert(0, first);
                DoctorMap = doctors.ToDictionary(k => k.CODE.ToString(), v => v.NAME);
                List<dynamic> items1 = HisLocalCacheUtil.LoadGroupData("TRUE_FALSE");
                TrueFalseMap = items1.ToDictionary(k => k.CODE, v => v.NAME);
                List<dynamic> items2 = HisLocalCacheUtil.LoadGroupData("GwJinShen");
                JinShenMap = items2.ToDictionary(k => k.CODE, v => v.NAME);
                PatientType = "";

                DeptCode = "";

                Doctor = "";

                AntibacterialDrug = "";
                JinShen = "";

                InjectionDrug = "";

                BaseDrug = "";

                CommandSearch = new ActionCommand(OnCommandSearch, 500);
                CommandSave = new ActionCommand(OnCommandSave, 500);
                CommandSelectDatas = new ActionCommand(OnSelectDatas, 0);

                IsInited = true;
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Error, Constants.ERR);
            }
        }

        /// <summary>
        /// Returns an array indexed by day of month (index 0 is never filled) whose entries sum to
        /// count. Each day first gets count / monthDays. The remaining count % monthDays samples
        /// are placed one each in equal-width windows of days, at a random day inside each window.
        /// The last window runs to month end. Example: 65 samples over 30 days gives 2 per day plus
        /// 5 extras in windows 1–6, 7–12, 13–18, 19–24 and 25–30.
        /// </summary>
        private int[] CaclDaySamplingCount(int count)
        {
            int monthDays = DateTimeUtil.GetMonthDays(QueryMonth);
            int[] dayCounts = new int[monthDays + 1];
            for (int i = 0; i < dayCounts.Length; i++)
            {
                dayCounts[i] = 0;
            }
            // When count is an exact multiple of monthDays, this remainder is 0, so only the even
            // spread is applied.
            int limitCount = count % monthDays;
            if (count > monthDays)
            {
                int avgCount = count / monthDays;
                for (int i = 1; i < dayCounts.Length; i++)
                {
                    dayCounts[i] = avgCount;
                }
            }
            else
            {
                // When count is at most monthDays, no even spread is applied and every sample is a
                // window extra. For example, 10 over 30 days gives windows of 3 days with one
                // sample each. With count equal to monthDays, cc is 1 and every day gets exactly
                // one.
                limitCount = count;
            }
            if (limitCount > 0)
            {
                // limitCount is always below monthDays or equal to it here, so cc is at least 1
                // and every window is non-empty.
                int cc = monthDays / limitCount;
                Random rd = new Random();
                for (int i = 0; i < limitCount; i++)
                {
                    int st = cc * i + 1;
                    int end = st + cc;
                    if (i == limitCount - 1)
                    {
                        end = monthDays + 1;
                    }
                    // Random.Next excludes the upper bound, so day falls in st..end-1. For the
                    // last window that is up to monthDays, which stays inside the array.
                    int day = rd.Next(st, end);
                    dayCounts[day]++;
                }
            }
            return dayCounts;
        }


        /// <summary>
        /// Validates the inputs, asks for confirmation, then requests a fresh sample from the
        /// server. Every early return still reaches the finally block that hides the loading
        /// indicator.
        /// </summary>
        async void OnCommandSearch(object obj)
        {
            try
            {
                // Cleared first, so the grid is empty during the request and stays empty if
                // validation or the request fails.
                YfSamplingDetails = null;
                Loading?.Show();
                int samplingCount = SamplingCount;
                int busType = BusType;
                string yfCode = YaoFangCode;
                if (samplingCount < 1)
                {
                    WdWinUtils.Alert(Messager, "抽样数量不能小于1", IconType.Error, Constants.ERR);
                    return;
                }
                // 0 is the unselected value. The map only offers 1 and 2.
                if (busType == 0)
                {
                    WdWinUtils.Alert(Messager, "请选择抽样类型", IconType.Error, Constants.ERR);
                    return;
                }
                if (String.IsNullOrEmpty(yfCode))
                {
                    WdWinUtils.Alert(Messager, "请选择药房信息", IconType.Error, Constants.ERR);
                    return;
                }
                if (!WdWinUtils.WinConfirm($"确定要抽取{QueryMonth}的{samplingCount}条数据，抽取完成后将重新抽取数据并覆盖原有抽取结果?", Constants.ERR))
                {
                    return;
                }
                int[] dayCounts = CaclDaySamplingCount(samplingCount);
                DateTime monthFirstDay = DateTimeUtil.GetMonthsFirstDay(QueryMonth);
                String patientTYpe = PatientType;
                string deptCode = DeptCode;
                string doctor = Doctor;
                string antibacterialDrug = AntibacterialDrug;
                string injectionDrug = InjectionDrug;
                string baseDrug = BaseDrug;
                string jinshen = JinShen;
                // Only days with a positive count are sent, keyed by day number.
                Dictionary<Object, Object> dicts = new Dictionary<Object, Object>();
                for (int i = 1; i < dayCounts.Length; i++)
                {
                    if (dayCounts[i] > 0)
                    {
                        dicts.Add(i, dayCounts[i]);
                    }
                }
                // queryMonth is sent as the timestamp of the first day of the month, not the
                // selected date itself.
                var data = await ServiceRequestV2.Post(HisUrl.YAOFANG + "/yaoFangController/monthSampling")
                    .Json()
                    .Add("queryMonth", DateTimeUtil.DateTimeToLongTimeStamp(monthFirstDay), false)
                    .Add("busType", busType, false)
                    .Add("patientType", patientTYpe, false)
                    .Add("moduleId", yfCode, false)
                    .Add("openDeptId", deptCode, false)
                    .Add("openDoctorId", doctor, false)
                    .Add("isKss", antibacterialDrug, false)
                    .Add("isZssm", injectionDrug, false)
                    .Add("isZss", baseDrug, false)
                    .Add("isJsms", jinshen, false)
                    .Add("dayCounts", dicts, false)
                    .Add("monthTotal", samplingCount, false)
                    .RequestList<YfSamplingDetailExt>("data");
                // Every returned row starts selected. For business type 2 (clinical departments in
                // BusTypeMap), the department and doctor names are filled from the local maps by
                // string id. Ids missing from a map leave the name unchanged.
                foreach (var item in data)
                {
                    item.IsSelected = true;
                    if (busType == 2)
                    {
                        String deptId = item.OpenDeptId.ToString();
                        if (DeptMap.ContainsKey(deptId))
                        {
                            item.OpenDeptName = DeptMap[deptId].ToString();
                        }
                        deptId = item.OpenDoctorId.ToString();
                        if (DoctorMap.ContainsKey(deptId))
                        {
                            item.OpenDoctorName = DoctorMap[deptId].ToString();
                        }
                    }
                }
                // Assigned only after the rows are enriched, so the view receives the completed
                // list in one change.
                YfSamplingDetails = data;
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Error, Constants.ERR);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// Sends only the rows whose IsSelected is set. If there are none, or no search has run, it
        /// returns without a message.
        /// </summary>
        async void OnCommandSave(object obj)
        {
            try
            {
                var sdts = YfSamplingDetails?.FindAll(a => a.IsSelected);
                if (sdts == null || sdts.Count == 0)
                {
                    return;
                }
                // The moduleId for saving comes from a system parameter resolved for ModuleId, not
                // from the pharmacy chosen for the search.
                String moduleid = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100333);
                var data = await Renneza.Service.Client.ServiceRequestV2.Post(HisUrl.YAOFANG + "/yaoFangController/saveSampling")
                .Json()
                .Add("remark", Remark, false)
                .Add("yfSamplingDetails", sdts, false)
                .Add("moduleId", moduleid, false)
                .RequestList<YfSamplingDetailExt>("data");
                // The callback gets the server's returned list before the fragment is closed. A
                // failed request skips both and shows an alert instead.
                SaveAction?.Invoke(data);
                Fragment.ParentFragment?.FragmentClose(Fragment);
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(Messager, e.Message, IconType.Error, Constants.ERR);
            }
            finally
            {
                Loading?.Hide();
            }
        }

        /// <summary>
        /// The command parameter's text decides the state. Only the string "true" selects all rows,
        /// and any other value deselects them.
        /// </summary>
        private void OnSelectDatas(object obj)
        {
            var items = YfSamplingDetails;
            bool isSelected = "true".Equals(obj.ToString());
            if (items == null)
            {
                // An empty list stands in for a missing result, so the loop simply does nothing
                // when no search has run.
                items = new List<YfSamplingDetailExt>();
            }
            foreach (var item in items)
            {
                item.IsSelected = isSelected;
            }
        }
    }
}
