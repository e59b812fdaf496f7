/*
 * Supplies the view model for a patient-history list. Its filter values live in the base class's
 * property store through GetValue/SetValue. It overrides ListPatient, so the base class's paging
 * fetches rows from PatientInfoApi.ListHistory. Changing PatientType after the list has loaded
 * reloads it with the new department filter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.His.Common;
using RenneZa.Emr.Models.Model;
using Renneza.Service.Client.Data;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    public class HuanZheHistoryMgrVM: HuanZheMgrVM
    {

        public HuanZheHistoryMgrVM()
        {
            // The keys of this map are the values PatientType is set to here; the default "门诊" is
            // one of them.
            PatientTypeMap = new Dictionary<string, string> { { "住院", "在院" }, { "门诊", "取消" } };
            PatientType = "门诊";
        }

        public Dictionary<string,string> PatientTypeMap { get
            {
                return (Dictionary<string, string>)GetValue();
            } set
            {
                SetValue(value);
            }
        }

        public string PatientType { get {
                return (string)GetValue();
            }set {
                SetValue(value);
                // Reloads only when Loaded is true. While it is false, a new type is simply stored
                // and used by the next LoadData call.
                if (Loaded) LoadData();
            } }

        public string Name { get
            {
                return (string)GetValue();
            }
            set
            {
                SetValue(value);
            }
        }
        public string RegisterId { get
            {
                return (string)GetValue();
            }
            set
            {
                SetValue(value);
            } }
        public string IdNo { get
            {
                return (string)GetValue();
            }
            set
            {
                SetValue(value);
            } }

        /// <summary>
        /// Builds the filter from the hospital code, IdNo and PatientType, and asks for page index
        /// with PageSize rows. For example, with PatientType "门诊" the current DepartmentId is sent
        /// as deptCode, while with "住院" deptCode is null.
        /// </summary>
        protected override async Task<Paged<PatientModel>> ListPatient(int index,HuanZheAdvancedSearchVM advanced = null)
        {

            return await PatientInfoApi.ListHistory(new Dictionary<string, object>
            {
                { "hosCode", His.Common.His.his.HospitalCode },
                { "patientNo", IdNo},
                { "deptCode", "门诊".Equals(PatientType) ? His.Common.His.his.DepartmentId : null}
            }, PageSize, index);
        }

    }
}
