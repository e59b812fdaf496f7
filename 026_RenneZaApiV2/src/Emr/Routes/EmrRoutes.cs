namespace RenneZa.Api.V2.Emr.Api
{
    /// <summary>
    /// Base path of the record (EMR) service; the clients add "/Resource" or "/Resource/Action".
    /// </summary>
    internal static class CnTable
    {
        public const string EMR_API = "Api/Emr";
    }

    /// <summary>
    /// Service names by area. The EMR one is the base path of <see cref="CnTable"/>.
    /// </summary>
    internal static class ServiceName
    {
        public static class Api
        {
            public const string EMR_API = CnTable.EMR_API;
        }
    }

    /// <summary>
    /// Routes of the baby temperature sheet and case archive queries.
    /// </summary>
    internal static class NetRequestUrl
    {
        public const string get_list_baby_date = CnTable.EMR_API + "/BabyTemperatureSheet/ListDate";
        public const string list_baby_test = CnTable.EMR_API + "/BabyTemperatureSheet/ListTest";
        public const string list_baby_ts = CnTable.EMR_API + "/BabyTemperatureSheet/ListBabyTest";
        public const string post_baby_ts_save = CnTable.EMR_API + "/BabyTemperatureSheet/Save";
        public const string case_get_dir_archive_count = CnTable.EMR_API + "/CaseArchive/CountByDirId";
    }

    /// <summary>
    /// Argument and body keys of the record service queries.
    /// </summary>
    internal static class ColumnName
    {
        public const string HOSP_CODE = "hospCode";
        public const string PATIENT_ID = "patientId";
        public const string BABY_ID = "babyId";
        public const string DIR_ID = "dirId";
        /// <summary>Start of a time range.</summary>
        public const string ENTRY_TIME = "entryTime";
        /// <summary>End of a time range.</summary>
        public const string END_TIME = "endTime";
    }
}
