/*
 * Plain data holder for one patient's request: flow, patient and inpatient codes, name, sex, age
 * with its unit, diagnosis, requesting doctor and department, bed number and ID card, all as
 * strings. Stutas is a public field rather than a property and starts as "否".
 */
namespace RenneZa.His.Common.MedicalTechnology
{
    public class LisPacsPeople
    {
        public string FlowCode { get; set; }
        public string PatientCode { get; set; }
        public string ZyCode { get; set; }
        public string PatientName { get; set; }
        public string SexID { get; set; }
        public string PatientAge { get; set; }
        public string AgeUnit { get; set; }
        public string Diag { get; set; }
        public string ApplyDoctorID { get; set; }
        public string ApplyDoctor { get; set; }
        public string BedNo { get; set; }
        public string ApplyDeptID { get; set; }
        public string ApplyDept { get; set; }
        public string IdenCard { get; set; }
        public string Stutas;
        public LisPacsPeople()
        {
            Stutas = "否";
        }
    }
}
