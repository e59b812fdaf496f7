/*
 * Turns the waiting-patient rows into a calling-screen queue and sends it to the calling display.
 * It also exposes the workstation's lookup dictionaries, selections, time range and search key as
 * bindable properties stored through GetValue and SetValue. RefreshCallingDisplay can filter
 * HouZhenDatas by department, leaves out the current patient and maps each row to a CallingItem.
 * SaveCallInfo gets items from GetItemData and passes them to CallingDisplayMng on a background
 * task. Setting the department, the room or the search key runs KeShiChange, ZhenShiChange or
 * FilterHouZhenDatas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Calling.Core.Model;
using RenneZa.Common.Fragments;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Returns null, not an empty list, when there are no rows or none pass the department
        /// filter, so callers must check for null before use.
        /// </summary>
        public List<CallingItem> RefreshCallingDisplay()
        {
            // The filtered result is assigned only to this local, so HouZhenDatas itself is left
            // unchanged.
            var datas = HouZhenDatas;
            if (IsFilterDept && FilterDepts?.Count > 0 && datas != null)
            {
                // A row stays if it matches any department id; an id that does not parse as a long
                // matches no row.
                datas = datas.FindAll(delegate (dynamic it) {
                    foreach (var deptId in FilterDepts)
                    {
                        long deptId2;
                        if (long.TryParse(deptId, out deptId2) && it.clinicdeptid == deptId2) return true;
                    }
                    return false;
                });
            }
            if (datas == null || datas.Count == 0) return null;

            List<CallingItem> items = new List<CallingItem>();
            foreach (dynamic item in datas)
            {
                long id;
                // A row whose Id cannot convert to long is skipped, so one bad row does
                // not stop the display.
                try { id = Convert.ToInt64(item.Id?.ToString()); } catch { continue; }
                // The current patient is left out of the queue. For example, with
                // CurrentPatient.Id 42 and rows 41, 42 and 43, only 41 and 43 are kept. With no
                // current patient the comparison uses -1, so only a row whose Id is -1 would be
                // dropped.
                if (id != (CurrentPatient?.Id ?? -1))
                {
                    // The shown age is Age plus AgeOffset, so 30 and 1 give 31.
                    items.Add(new CallingItem()
                    {
                        Id = id,
                        Name = item.Name,
                        No = item.his_mz_flow_no?.ToString(),
                        Sex = item.Sex,
                        Age = item.Age + item.AgeOffset,
                        IdNo = item.idcard_no
                    });
                }
            }
            return items;
        }

        /// <summary>
        /// Returns the GetItemData array only when it has at least one element, otherwise null. Any
        /// Status other than the default 0 only pushes the queue and calls no one.
        /// </summary>
        internal async Task<object> SaveCallInfo(int Status = 0)
        {
            dynamic data = null;
            var list = await GetItemData();
            if (list != null && list.Length > 0)
            {
                data = list;
            }
            // The configured screens get the waiting queue and, when a patient is called (0), the called patient.
            var callingDisplayMng = CallingDisplayMng;
            if (callingDisplayMng != null)
            {
                // CurrentPatient is copied before Task.Run, so the screen calls the patient who
                // was current at this moment even if the property changes before the task runs.
                var called = CurrentPatient;
                await Task.Run(() =>
                {
                    // A null list from GetItemData is pushed as an empty queue.
                    callingDisplayMng.PushQueue(list?.ToList() ?? new List<CallingItem>());
                    if (Status == 0 && called != null)
                    {
                        callingDisplayMng.Call(called);
                    }
                });
            }
            return data;
        }

        // ================科室选择========================
        public Dictionary<object, object> DeptDict
        {
            // The cast returns null for a null value and throws if the stored value is some other
            // type. The dictionary getters below work the same way.
            get { return (Dictionary<object, object>)GetValue("deptDict"); }
            set { SetValue(value, "deptDict"); }
        }

        // ==========================诊室选择===========================
        public Dictionary<object, object> ZhenShiDict
        {
            get { return (Dictionary<object, object>)GetValue("zhenShiDict"); }
            set { SetValue(value, "zhenShiDict"); }
        }

        // ========================病人类型
        public Dictionary<object, object> BrlxDict
        {
            get { return (Dictionary<object, object>)GetValue("brlxDict"); }
            set { SetValue(value, "brlxDict"); }
        }

        // ==========================性别
        public Dictionary<object, object> SexDict
        {
            get { return (Dictionary<object, object>)GetValue("sexDict"); }
            set { SetValue(value, "sexDict"); }
        }

        public Dictionary<object, object> RecKindDic
        {
            get { return (Dictionary<object, object>)GetValue("recKindDic"); }
            set { SetValue(value, "recKindDic"); }
        }

        public Dictionary<object, object> ZjlxDict
        {
            get { return (Dictionary<object, object>)GetValue("zjlxDict"); }
            set { SetValue(value, "zjlxDict"); }
        }

        // ==================选中的科室
        public string SelKeShiValue
        {
            get { return GetString("SelKeShiValue"); }
            set
            {
                SetValue(value, "SelKeShiValue");
                // Empty or whitespace values are stored but start no reload. While isLoadZhenShi
                // is set, a new department is stored without running KeShiChange again.
                if (!string.IsNullOrWhiteSpace(value) && !isLoadZhenShi)
                {
                    KeShiChange(value);
                }
            }
        }
        /// <summary>
        /// Setting an index only stores it. The department and room lookups run only from the value
        /// setters.
        /// </summary>
        public int SelKeShiIndex
        {
            get { return GetInt("SelKeShiIndex"); }
            set { SetValue(value, "SelKeShiIndex"); }
        }

        public int SelZhenShiIndex
        {
            get { return GetInt("SelZhenShiIndex"); }
            set { SetValue(value, "SelZhenShiIndex"); }
        }

        // ================选中的诊室
        public string SelZhenShiValue
        {
            get { return GetString("SelZhenShiValue"); }
            set
            {
                SetValue(value, "SelZhenShiValue");
                // Only non-blank room values run ZhenShiChange.
                if (!string.IsNullOrWhiteSpace(value))
                {
                    ZhenShiChange(value);
                }
            }
        }

        // ==================开始时间
        public DateTime StartTime
        {
            get { return GetDateTime("StartTime"); }
            set { SetValue(value, "StartTime"); }
        }

        // ================结束时间
        public DateTime EndTime
        {
            get { return GetDateTime("EndTime"); }
            set { SetValue(value, "EndTime"); }
        }

        // 查询的关键字
        public string QueryKey
        {
            get { return GetString("QueryKey"); }
            // Every assignment runs the filter again, even when the value is null or has not
            // changed.
            set { SetValue(value, "QueryKey"); FilterHouZhenDatas(); }
        }

        // ===============候诊列表======================
        public List<object> HouZhenList { get { return (List<object>)GetValue("HouZhenList"); } set { SetValue(value, "HouZhenList"); } }
    }
}
