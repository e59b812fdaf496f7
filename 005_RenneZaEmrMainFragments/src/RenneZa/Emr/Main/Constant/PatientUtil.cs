/*
 * Decides whether the current HIS user is tied to a patient, either by matching any of four doctor
 * IDs or by appearing among the patient's nurse IDs.
 */
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;

namespace RenneZa.Emr.Main.Constant
{
    public class PatientUtil
    {
        public static bool IsMyPatient(PatientModel r)
        {
            var his = (RenneZa.His.Common.His)RenneZa.His.Common.His.his;
            return his.DoctorId == r.ZrDoctorId ||
                his.DoctorId == r.ZzDoctorId ||
                his.DoctorId == r.KzrDoctorId ||
                his.DoctorId == r.ZyDoctorId ||
                (r.NurseIds?.Contains(his.DoctorId.ToString()) ?? false);
        }
    }
}
