using System;
using System.Collections.Generic;
using RenneZa.His.Models.View;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    /// <summary>
    /// The order editor opened by a nurse for the patient's executing doctor: on close it reports the
    /// registration, the patient type and whether stopped orders are shown (no).
    /// </summary>
    internal class MedicalAdviceDoctorFragment : YiZhuEditFragment
    {
        public ZhuYuanRegisterInfo PatientInfo { get; set; }

        public string DoctorId { get; set; }

        public Action<string, int, bool> CloseCallback { get; set; }

        public MedicalAdviceDoctorFragment(ZhuYuanRegisterInfo patientInfo, int stationType)
            : base(patientInfo, true, new List<PatientYiZhuRec>(), stationType)
        {
            ActionFragmentClosed = saved => CloseCallback?.Invoke(patientInfo.RegisterId, YiJiCommon.Instance.PatientType ?? 2, false);
        }
    }

}
