/*
 * Shows the medicine rows for a set of patients and lets the user pick which ones to send as a
 * prescription. InitData wires the commands, reads a system parameter and builds a department-name
 * lookup, then sets ReceiveDate, which starts LoadMedicineData. LoadMedicineData fills
 * MedicineDatas along with the pharmacy and usage maps used by the selectors. Changing YfCode or
 * Usage re-runs FilterDatas, which recomputes each row's CHECKED flag. SelectedSubmit passes the
 * checked rows' EXPAND values, the date and, in the per-pharmacy mode, one pharmacy code plus
 * usage indexes to FragmentClosedAction, then closes the fragment.
 */
using System;
using System.Linq;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using System.Dynamic;
using Renneza.Service.Client;
using System.Collections.Generic;
using RenneZa.Common.Util;
using RenneZa.His.Common;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public class FindGetMedicineViewModel : ListViewModel<ExpandoObject>
    {

		/// <summary>
		/// Called on submit with the EXPAND values, pharmacy code, receive date as yyyy-MM-dd, the
		/// PRESC_NO_IND list and the usage text, in that order.
		/// </summary>
		public Action<List<string>, string, string, List<long>, string> FragmentClosedAction { get; set; }

        /// <summary>
        /// Sent as patient_code_list in both service requests, so it must be filled before InitData
        /// triggers the first load.
        /// </summary>
        internal List<string> PatientCodes = new List<string>();

        internal Fragment Fragment { get; set; }

        /// <summary>
        /// Set only at the end of InitData. It blocks LoadMedicineData and FilterDatas until
        /// DeptDatas exists, because property setters can fire earlier.
        /// </summary>
        private bool haveInited;

        public List<dynamic> MedicineDatas
        {
            get { return GetValue<List<dynamic>>();}
            set { SetValue(value); }
        }

        public dynamic MedicineRow
        {
            get { return GetValue(); }
            set
            {
                SetValue(value, nameof(MedicineRow));
            }
        }

        /// <summary>
        /// 药房索引集对象
        /// </summary> 
        public Dictionary<string, object> YaoFangMap
        {
            get { return GetValue<Dictionary<string, object>>(); }
            set { SetValue(value); }
        }

        public string YfCode
        {
            get { return GetString(); }
            set
            {
                SetValue(value); 
                // Re-filtering overwrites any CHECKED flags the user set by hand.
                FilterDatas();
            }
        }

        /// <summary>
        /// 用法索引集对象
        /// </summary>
        public Dictionary<string, object> UsageMap
        {
            get { return GetValue<Dictionary<string, object>>(); }
            set { SetValue(value); }
        }

        public string Usage
        {
            get { return GetString(); }
            set
            {
                SetValue(value);
                FilterDatas();
            }
        }
        public Dictionary<object, object> DeptDatas
        {
            get { return GetValue<Dictionary<object, object>>(); }
            set { SetValue(value); }
        }
        public DateTime ReceiveDate
        {
            get
            {
                // When no value is stored yet, the getter falls back to the current time.
                return GetDateTime(DateTime.Now);
            }
            set
            {
                SetValue(value);
                // Every date change reloads the data from the service.
                LoadMedicineData();
            }
        }

        public ICommand CommandRowCheckedChange
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }

        public ICommand CommandSelectedRows
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }

        public ICommand CommandSelectedSubmit
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }

        public ICommand CommandClose
        {
            get { return GetValue<ICommand>(); }
            set { SetValue(value); }
        }

        public bool PrintByDeptCode
        {
            get { return GetBool(); }
            set { SetValue(value); }
        }

        internal async void InitData()
        {
            CommandRowCheckedChange = new ActionCommand(OnRowCheckedChange);
            CommandSelectedSubmit = new ActionCommand(SelectedSubmit);
            CommandClose = new ActionCommand(OnCommandClose);
            CommandSelectedRows = new ActionCommand(OnSelectedRows);
            // PrintByDeptCode is true when the parameter is "0", which is also its default. It
            // then switches submit to the single-pharmacy path and loads the usage index data.
            PrintByDeptCode = "0".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100201, "0"));
            await HisLocalCacheUtil.WaitCacheLoaded(Loading);

            List<dynamic> depts = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department, null);
            // Maps DEPT_CODE to CHINESE_NAME so pharmacy codes can be shown by name. A duplicate
            // DEPT_CODE would make ToDictionary throw.
            DeptDatas = depts.ToDictionary(p => p.DEPT_CODE.ToString(), v => v.CHINESE_NAME);
            // haveInited has to be true before ReceiveDate is assigned. Otherwise the setter's
            // LoadMedicineData call returns early and nothing loads.
            haveInited = true;
            ReceiveDate = DateTime.Now;
        }



        private void OnSelectedRows(object obj)
        {
            // Only the argument "0" checks all rows. Any other value, null included, unchecks them
            // all.
            bool isSelect = "0".Equals(obj?.ToString());
            foreach (var data in MedicineDatas)
            {
                data.CHECKED = isSelect;
            }
        }

        private void OnRowCheckedChange(object obj)
        {

        }

        /// <summary>
        /// Filled only when PrintByDeptCode is true. It holds the Usage and PRESC_NO_IND pairs that
        /// SelectedSubmit uses.
        /// </summary>
        List<dynamic> UsageYzIndexDatas;

        internal async void LoadMedicineData()
        {
            try
            {
                if (!haveInited)
                {
                    return;
                }
                // Sends the ward department, the patient codes and ReceiveDate as a long
                // timestamp, and gets back the medicine rows.
                var list = await Renneza.Service.Client.
                    ServiceRequestV2.Post("FindGetMedicine/LoadMedicineData").Json()
                    .Add("DEPT_CODE", His.Common.His.his.DepartmentId)
                    .Add("patient_code_list", PatientCodes)
                    .Add("dateTime", DateTimeUtil.DateTimeToLongTimeStamp(ReceiveDate))
                    .RequestList();
                // Both maps start with an empty key so the selectors offer a "no filter" entry. An
                // empty YfCode or Usage means the filter does not apply.
                var yfmap = new Dictionary<string, object> { { "", "药房" } };
                var ysyfmap = new Dictionary<string, object> { { "", "药房" } };
                foreach (dynamic dict in list ?? new List<object>())
                {
                    // Before any filter runs, only rows whose SYS_CLASS is "9" start out checked.
                    if ("9".Equals(dict.SYS_CLASS.ToString()))
                    {
                        dict.CHECKED = true;
                    }
                    else
                    {
                        dict.CHECKED = false;
                    }

                    if (!string.IsNullOrEmpty(dict.Usage))
                    {
                        ysyfmap[dict.Usage] = dict.Usage;
                    }

                    string yfcode = dict.YfCode.ToString();
                    if (!yfmap.ContainsKey(yfcode))
                    {
                        object deptName;
                        // If the code is not a known department, the code itself is used as the
                        // label, and each code is added only once.
                        var key = DeptDatas.TryGetValue(yfcode, out deptName) ? deptName.ToString() : yfcode;
                        yfmap.Add(yfcode, key);
                    }
                }
                // Loading new data does not re-run FilterDatas, so any current YfCode or Usage
                // selection is not applied to the fresh rows.
                MedicineDatas = list;
                YaoFangMap = yfmap;
                UsageMap = ysyfmap;
                if (PrintByDeptCode)
                {
                    var usageYzIndex = await Renneza.Service.Client.ServiceRequestV2.
                        Post("FindGetMedicine/LoadUsageYzIndexData").Json().Add("DEPT_CODE", His.Common.His.his.DepartmentId)
                        .Add("patient_code_list", PatientCodes)
                        .Add("dateTime", DateTimeUtil.DateTimeToLongTimeStamp(ReceiveDate))
                        .RequestList();
                    UsageYzIndexDatas = usageYzIndex;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                WdMessageBox.Alert("加载药品数据失败：" + ex.Message, "提示");
            }
            finally
            {
                // Hides the loading indicator on success, on failure and on the early return when
                // not yet initialised.
                Loading?.Hide();
            }
        }

        /// <summary>
        /// 应程序程序要求对MedicineDatas 该表执行所需的过滤处理操作
        /// </summary>
        private void FilterDatas()
        {
            if (!haveInited)
            {
                return;
            }

            // The pharmacy filter is applied first and the usage filter only to rows that survive
            // it. For example, with YfCode "A" and Usage "X", a row is checked only if its YfCode
            // is "A" and its Usage is "X". With both empty, every row is checked, which replaces
            // the SYS_CLASS defaults.
            foreach (dynamic row in MedicineDatas ?? new List<dynamic>())
            {
                //药房为空时，全部勾选
                if (string.IsNullOrEmpty(YfCode))
                {
                    row.CHECKED = true;
                }
                else
                {
                    //药房不为空时，检查药品中的药房是否与药房选择器匹配
                    if (YfCode.Equals(row.YfCode.ToString()))
                    {
                        row.CHECKED = true;
                    }
                    else
                    {
                        row.CHECKED = false;
                    }
                }

                if (!row.CHECKED)
                {
                    continue;
                }

                //用法为空时，保持勾选
                if (string.IsNullOrEmpty(Usage))
                {
                    row.CHECKED = true;
                }
                else
                {
                    //用法不为空时，检查药品中的用法是否与用法选择器匹配
                    if (Usage.Equals(row.Usage))
                    {
                        row.CHECKED = true;
                    }
                    else
                    {
                        row.CHECKED = false;
                    }
                }
            }
        }

        /// <summary>
        /// 发处方处理命令
        /// </summary>
        private void SelectedSubmit(object obj)
        {
            // If nothing is checked, the callback is skipped and the fragment simply closes at the
            // end.
            var selectDatas = MedicineDatas?.FindAll(a => a.CHECKED);
            if (selectDatas?.Count > 0)
            {
                var expands = new List<string>();
                foreach (var d in selectDatas)
                {
                    expands.Add(d.EXPAND);
                }

                if (PrintByDeptCode)
                {
                    var cf = new Dictionary<string, object>();
                    // Collects the distinct non-empty pharmacy codes among the selected rows,
                    // keyed by their string form.
                    foreach (dynamic row in selectDatas)
                    {
                        if (!string.IsNullOrEmpty(row.YfCode?.ToString()))
                        {
                            cf[row.YfCode.ToString()] = row.YfCode;
                        }
                    }
                    if (cf.Count > 1)
                    {
                        WdMessageBox.Alert("不支持同时发送多个药房的药品！", "提示");
                        // Returns without closing, so the user can narrow the selection and submit
                        // again.
                        return;
                    }
                    else
                    {
                        var list = new List<long>();
                        // Takes the one pharmacy code left after the multi-pharmacy check.
                        var code = cf[cf.Keys.First().ToString()].ToString();
                        var usage = Usage;
                        if (!string.IsNullOrEmpty(usage))
                        {
                            // Gathers the prescription indexes of the loaded usage records that
                            // match the selected usage. Without a usage filter, the list is passed
                            // on empty.
                            foreach (var useIndex in UsageYzIndexDatas.FindAll((a) => usage.Equals(a.Usage)).Select((a) => a.PRESC_NO_IND))
                            {
                                list.Add(useIndex);
                            }
                            if (list.Count == 0)
                            {
                                RenneZa.Common.Fragments.WdMessageBox.Alert("没有对应该用法的药品记录。【" + usage + "】", "提示");
                                return;
                            }
                            else
                            {
                                // Once matches are found, the usage text sent to the callback gets
                                // a prefix that labels it as an index-record usage.
                                usage = "药品记录索引【" + usage;
                            }
                        }
                        FragmentClosedAction?.Invoke(expands, code, ReceiveDate.ToString("yyyy-MM-dd"), list, usage);
                    }
                }
                else
                {
                    // Outside the per-pharmacy mode, no code, index list or usage is passed, only
                    // the EXPAND values and the date.
                    FragmentClosedAction?.Invoke(expands, "", ReceiveDate.ToString("yyyy-MM-dd"), null, "");
                }

            }
            Fragment.Close();
        }
        private void OnCommandClose(object obj)
        {
            // Closes without calling FragmentClosedAction.
            Fragment.Close();
        }
    }
}
