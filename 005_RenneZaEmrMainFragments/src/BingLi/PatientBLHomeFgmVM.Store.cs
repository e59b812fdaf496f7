using System.Collections.Generic;
using System.Reflection;
using BribeFen.TValidate;
using RenneZa.Emr.Models.Model;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeFgmVM
    {
        // Backing fields of the properties that keep their value outside the keyed store.
        private Dictionary<long, string> gvt; // HospDoctorList
        private PatientCaseModel gvu;         // Info
        private object gvv;                   // ZhuYuanInfo

        /// <summary>Value of an enabled system parameter (SYS_PA_100035, SYS_PA_100288), as the other "1".Equals(HisParam(...)) checks read it.</summary>
        private const string ParamEnabledValue = "1";

        /// <summary>SYS_PA_100035 value that lets a stay keep its own admission number as case code (multiple admissions).</summary>
        private const string MultipleAdmissionEnabledValue = "1";

        // Names of the front-page template's child reports filled with the diagnosis and surgery rows.
        private const string ZhenDuanTable = "ZhenDuanTable";
        private const string ZhenDuanTable2 = "ZhenDuanTable2";
        private const string SurgeryTable = "SurgeryTable";

        /// <summary>
        /// The page's save button: OnValidate checks the rules and fields and, when they pass, writes the page back
        /// through PatientCaseInfoApi.UpdateCase (the case GetCase loads).
        /// </summary>
        private void OnSaveCommand(object obj)
        {
            OnValidate();
        }

        /// <summary>Messages of the DIP upload (YxDipApi.OnShowMessageEvent: counts of rows sent) shown on the page.</summary>
        private void OnShowMessage(string message)
        {
            ShowErrorMsg(message, RenneZa.Common.Constant.IconType.Info);
        }

        /// <summary>The keyed value of the property whose accessor is running, under the property's name.</summary>
        protected object GetValue(MethodBase accessor)
        {
            return GetValue(PropertyName(accessor));
        }

        /// <summary>Stores the value under the name of the property whose accessor is running.</summary>
        protected void SetValue(object value, MethodBase accessor)
        {
            SetValue(value, PropertyName(accessor));
        }

        private static string PropertyName(MethodBase accessor)
        {
            string name = accessor.Name;
            return name.StartsWith("get_") || name.StartsWith("set_") ? name.Substring(4) : name;
        }

        /// <summary>Keys of the diagnosis and surgery lists in the data the rules validate.</summary>
        private static class ConstData
        {
            public const string ZhenDuan = "ZhenDuanList";
            public const string Surgery = "SurgeryList";
        }

        // Selection and order of the rule results kept in ValidateList.
        private static bool IsFailedResult(TRuleResult<IDictionary<string, object>> result)
        {
            return !result.IsPass;
        }

        private static bool IsZhenDuanResult(TRuleResult<IDictionary<string, object>> result)
        {
            return result.Field != null && result.Field.StartsWith(ConstData.ZhenDuan);
        }

        private static bool IsSurgeryResult(TRuleResult<IDictionary<string, object>> result)
        {
            return result.Field != null && result.Field.StartsWith(ConstData.Surgery);
        }

        private static int ResultSortOrder(TRuleResult<IDictionary<string, object>> result)
        {
            return result._order;
        }
    }

    /// <summary>Columns of the archived case index rows PatientCaseInfoApi.FindPatientZhuYuanRecord returns.</summary>
    internal static class EMR_PATIENT_CASEINFO_BASIC_TABLE
    {
        public const string FIELD_INP_NO = "INP_NO";
        public const string FIELD_CASE_CODE = "CASE_CODE";
    }
}
