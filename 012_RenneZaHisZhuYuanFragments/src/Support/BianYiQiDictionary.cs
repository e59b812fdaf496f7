namespace RenneZa.Emr.Models.InHospital
{
    /// <summary>
    /// Codes of the record dictionaries (t_code_list) the ward-entry dialog presets. The first commit holds no copy
    /// of this class; the cured treatment effect is the code the admission edit dialog (PatientInfoEditFgm2) presets
    /// on the same diagnosis panel.
    /// </summary>
    public static class BianYiQiDictionary
    {
        public static class TreatmentEffect
        {
            public const string Cure = "TreatmentCuring";
        }
    }
}
