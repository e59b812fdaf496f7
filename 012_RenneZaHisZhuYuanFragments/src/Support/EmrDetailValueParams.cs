namespace RenneZa.His.Common.Models.Emr
{
    /// <summary>
    /// Names of the fields the other-fee patient dialog (ZyOtherFarePatientModel) posts. The first commit holds no
    /// copy of this class; the names are the columns of the record the same service lists back (020's
    /// ZyFareOtherCalc).
    /// </summary>
    public static class EmrDetailValueParams
    {
        public const string PATIENTID = "patient_code";
        public const string PATIENTNAME = "patient_name";
        public const string IDCARD = "patient_id_no";
        public const string MONTH_MONEY = "month_money";
        public const string DAY_MONEY = "day_money";
        public const string INHOSTIPTALDATE = "in_hospital_date";
    }
}
