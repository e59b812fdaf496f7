namespace RenneZa.His.YaoFang.Service
{
    /// <summary>
    /// Names of the server services the pharmacy pages call ("&lt;service&gt;.&lt;method&gt;").
    /// </summary>
    public static class ServiceNames
    {
        /// <summary>
        /// The patient service (outpatient prescriptions to return: PatientService.DrugReFeeChufang).
        /// </summary>
        public const string PatientService = "PatientService";
    }
}
