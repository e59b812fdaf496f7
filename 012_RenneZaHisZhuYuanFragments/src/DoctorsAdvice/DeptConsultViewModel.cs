/*
 * Holds the department and doctor options for the consult dialog as code-string to name maps.
 * InitDatas must run first: it loads departments from the local cache, drops the current
 * department and sets isInited. After that, each DeptCode assignment reloads DoctorMap for that
 * department.
 */
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public class DeptConsultViewModel: RenneZa.Common.Fragments.ModalViewModel
    {
        /// <summary>
        /// Stays false until InitDatas runs, so setting DeptCode earlier triggers no doctor query.
        /// </summary>
        private bool isInited;

        public Dictionary<object, object> DeptMap
        {
            get => (Dictionary<object, object>)GetValue(nameof(DeptMap));
            set => SetValue(value, nameof(DeptMap));
        }

        public Dictionary<object, object> DoctorMap
        {
            get => (Dictionary<object, object>)GetValue(nameof(DoctorMap));
            set => SetValue(value, nameof(DoctorMap));
        }

        public long DeptCode
        {
            get => GetLong(nameof(DeptCode));
            set 
            {
                // Stored first because LoadDeptDoctors reads DeptCode for its query.
                SetValue(value, nameof(DeptCode));
                LoadDeptDoctors();
            }
        }

        public long? DoctorCode
        {
            get => (long?)GetValue(nameof(DoctorCode));
            set => SetValue(value, nameof(DoctorCode));
        }

        internal void InitDatas()
        {
            var depts = HisLocalCacheUtil.ListBySqlId("BasicProps.GetEmpDepts");
            // Finds the entry whose code equals the current department id; only that first match
            // is removed.
            var firstDept = depts.FirstOrDefault(a => His.Common.His.his.DepartmentIdInt == a.编码);
            if (firstDept != null)
            {
                depts.Remove(firstDept);
            }
            // ToDictionary throws if two entries share a code.
            DeptMap = depts.ToDictionary(k => k.编码.ToString(), v => v.名称);
            isInited = true;
        }

        private void LoadDeptDoctors()
        {
            if (!isInited)
            {
                return;
            }
            var list = HisLocalCacheUtil.ListBySqlId("BasicProps.GetDeptDoctors",DeptCode);
            DoctorMap = list.ToDictionary(k => k.编码.ToString(), v => v.名称);
        }
    }
}
