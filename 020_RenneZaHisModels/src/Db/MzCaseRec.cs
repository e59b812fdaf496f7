using Newtonsoft.Json;
using RenneZa.Common.Model;

namespace RenneZa.His.Models.Db
{
    /// <summary>
    /// 门诊病历记录: one outpatient case record (complaint, histories, examination, vital signs, diagnoses). Each value is kept under the property's own name.
    /// </summary>
    public class MzCaseRec : DictionaryModel
    {
        [JsonProperty]
        public string AllergyHistory { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public int? BloodAverage { get => GetValue<int?>(); set => SetValue(value); }

        [JsonProperty]
        public int? BloodHigh { get => GetValue<int?>(); set => SetValue(value); }

        [JsonProperty]
        public int? BloodLow { get => GetValue<int?>(); set => SetValue(value); }

        [JsonProperty]
        public int? BloodOxygen { get => GetValue<int?>(); set => SetValue(value); }

        [JsonProperty]
        public string BloodPressure { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string BloodSugar { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Bmi { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public int? Breath { get => GetValue<int?>(); set => SetValue(value); }

        [JsonProperty]
        public string CaseThing { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DealOpinion { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string DiagnosisDescribe { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public long FlowNo { get => GetLong(); set => SetValue(value); }

        [JsonProperty]
        public string HealthEducation { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public int? HeartRate { get => GetValue<int?>(); set => SetValue(value); }

        [JsonProperty]
        public string Height { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string HospitalCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string InfectDiseasesDescribe { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string IopOd { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string IopOs { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public bool IsCrb { get => GetBool(); set => SetValue(value); }

        [JsonProperty]
        public bool IsGm { get => GetBool(); set => SetValue(value); }

        [JsonProperty]
        public string JiWangShi { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string LeftEyeCorrectedVision { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string LeftEyeVision { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string MainSymptom { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string MedicalHistory { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Memo { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string MzDiagnosis { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string MzDiagnosisCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string MzQtDiag { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string MzQtDiagCode { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Narration { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public long OperatorId { get => GetLong(); set => SetValue(value); }

        [JsonProperty]
        public string OperatorName { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string PhysicalExam { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string PostprandialBloodSugar { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public int? Pulse { get => GetValue<int?>(); set => SetValue(value); }

        [JsonProperty]
        public string RandomBloodSugar { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string RgihtEyeVision { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string RightEyeCorrectedVision { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public decimal? Temperate { get => GetValue<decimal?>(); set => SetValue(value); }

        [JsonProperty]
        public string VisitPurpose { get => GetString(); set => SetValue(value); }

        [JsonProperty]
        public string Weight { get => GetString(); set => SetValue(value); }
    }
}
