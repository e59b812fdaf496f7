using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response;

namespace RenneZa.His.MenZhen
{
    public static partial class Constants
    {
        /// <summary>
        /// The insurance patient search of the patient-info window: the context key its kind is put under and the
        /// two kinds (nonlocal online / all); chosen values, carried by name.
        /// </summary>
        public static class SearchType
        {
            public const string TYPE = "SearchType";
            public const string YWLJ = nameof(YWLJ);
            public const string QBSS = nameof(QBSS);
        }
    }
}

namespace RenneZa.His.MenZhen.Fragments.DoctorWorkstation
{
    public partial class PatientInfoViewModel
    {
        /// <summary>Backing field of AreaCommanHealth (the patient's regional public-health record).</summary>
        private BelviVexZPHPersonalHealthDocResponse kim;
    }

    /// <summary>Diagnosis kinds of the patient-info window's diagnosis list (MzDiagRecord.DiagnosisType).</summary>
    internal static class DiagnosisTypeDict
    {
        /// <summary>
        /// Values after the window's own add rule (OnCommandAddZhenDuan): a second type-1 entry becomes 2 once a
        /// WesternMedicine entry exists, a second type-3 entry becomes 4 once a WesternMedicinePatternDiagnosis
        /// entry exists, and type-4 entries go after the last TraditionalChineseMedicineSyndrome entry.
        /// </summary>
        public enum DiseaseType
        {
            WesternMedicine = 1,
            TraditionalChineseMedicineDisease = 2,
            WesternMedicinePatternDiagnosis = 3,
            TraditionalChineseMedicineSyndrome = 4
        }
    }

    /// <summary>Base dictionaries the patient-info window loads (HisLocalCacheUtil.LoadBaseDict).</summary>
    internal static class HisBaseTables
    {
        /// <summary>Age units: the dictionary the registration screen loads as "NLDW".</summary>
        public const string NLDW = "NLDW";
        /// <summary>Insurance participation kinds; chosen value, carried by name.</summary>
        public const string HISK11_PARTICIPANT = nameof(HISK11_PARTICIPANT);
    }

    /// <summary>Hospital-code prefixes of the regional variants (chosen: "AH" for Aksu, as the window's comment names it; "YZ" for Jiaxing).</summary>
    internal static class HospitalVersion
    {
        public const string AKESU_AH = "AH";
        public const string JIAXING_YZ = "YZ";
    }

    /// <summary>Columns of the illness cache rows the window sorts by (the row's code, and the PyCodeBZ column the same filter reads).</summary>
    internal static class HisCacheColumn
    {
        public const string CODE = "Code";
        public const string PY_CODE_BZ = "PyCodeBZ";
    }

    /// <summary>The public-health institution whose records the blood-pressure filing skips or confirms; chosen value, carried by name.</summary>
    internal static class HospitalCodeUtil
    {
        public const string 健为数字 = nameof(健为数字);
    }

    /// <summary>First/return visit of a registration (contactDistinctionId): chosen value, 2 for a return visit.</summary>
    internal enum ContactDistinctionEnum
    {
        FuZhen = 2
    }

    /// <summary>
    /// Local setting keys of the patient-info window: whether insurance is run with the patient info; saved after
    /// a save and read back when the window loads (chosen key, carried by name).
    /// </summary>
    internal static class HisConfigCodeConstant
    {
        public const string AUTO_CALL_WAIT_NO = nameof(AUTO_CALL_WAIT_NO);
    }
}
