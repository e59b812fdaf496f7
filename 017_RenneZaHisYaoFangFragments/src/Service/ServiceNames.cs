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

        /// <summary>
        /// The inpatient dispensing update (YaoKu.SqlExecute: PatientCode, PrescriptionNO), which the other version names WdServiceNames.YaoKu.SqlExecute.
        /// </summary>
        public const string YaoKuSqlExecute = "YaoKu.SqlExecute";
    }
}
