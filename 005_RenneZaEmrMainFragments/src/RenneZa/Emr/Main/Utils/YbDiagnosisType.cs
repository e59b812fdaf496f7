namespace RenneZa.Emr.Main.Utils
{
    /// <summary>
    /// Diagnosis kinds of a patient's diagnosis rows (PatientDiagnosisRec.Type) as the insurance settlement reads them:
    /// the first diagnosis entered is "1", later ones "2" (PatientZhenDuanMgrFgmVM). No page of the program sets a
    /// separate top diagnosis, so 最高诊断 is the main one's code (this build's choice).
    /// </summary>
    public static class YbDiagnosisType
    {
        public const string 主要诊断 = "1";
        public const string 其他诊断 = "2";
        public const string 最高诊断 = 主要诊断;
    }
}
