using System.Collections.Generic;

namespace RenneZa.ThirdParty.Interface.IntelligentAssistant
{
    /// <summary>
    /// One case of the assistant's case-analysis reply (IFlytekPlug.GetCaseAnalysis): the case, its
    /// admission (admiss_med), the doctor, the diagnoses, allergies and suggested drugs.
    /// </summary>
    public class CaseAnalysisModel
    {
        /// <summary>
        /// A date and hour of the reply (disease_time, ward_med_time, in_med_time).
        /// </summary>
        public class TimeModel
        {
            public int Year { get; set; }
            public int Month { get; set; }
            public int Day { get; set; }
            public int Hour { get; set; }
            public int MacroCenturies { get; set; }
            public int MicroCenturies { get; set; }
        }

        public bool IsClinicHistory { get; set; }
        public TimeModel DiseaseTime { get; set; } = new TimeModel();
        public string DueTo { get; set; }
        public List<Dictionary<string, object>> DiagDiseases { get; set; }
        public List<Dictionary<string, object>> Allergys { get; set; }
        public string WeightUnit { get; set; }
        public string Temperature { get; set; }
        public string TemperatureUnit { get; set; }
        public string BodyCondition { get; set; }
        public string Height { get; set; }
        public string HeightUnit { get; set; }
        public string OrgUid { get; set; }
        public string DeptId_biz { get; set; }
        public string Id { get; set; }
        public string CaseStatus { get; set; }
        public string CaseName { get; set; }
        public string Bed { get; set; }
        public short IsTreated { get; set; }
        public short DruggedType { get; set; }
        public string DoctorsLicenseId { get; set; }
        public string DoctorStaffInfoUid { get; set; }
        public string DoctorOrgUid { get; set; }
        public string DoctorDeptId { get; set; }
        public string DoctorStaffName { get; set; }
        public int WardMedTimeYear { get; set; }
        public int WardMedTimeMonth { get; set; }
        public int WardMedTimeDay { get; set; }
        public int WardMedTimeHour { get; set; }
        public int InMedTimeYear { get; set; }
        public int InMedTimeMonth { get; set; }
        public int InMedTimeDay { get; set; }
        public int InMedTimeHour { get; set; }
        public string InMedId { get; set; }
        public string MedTypeCode { get; set; }
        public string VisitType { get; set; }
        public string HospitalNoType { get; set; }
        public string CellPhone { get; set; }
        public string AdmisDepts { get; set; }
        public string IdCardNo { get; set; }
        public List<Dictionary<string, object>> Drugs { get; set; }
    }

    /// <summary>
    /// One entry of the assistant's word-search reply (IFlytekPlug.GetWordSearch).
    /// </summary>
    public class WordDictModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public string Extends { get; set; }
    }
}
