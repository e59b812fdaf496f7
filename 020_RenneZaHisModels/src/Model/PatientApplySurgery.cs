/*
 * Links a surgery application to its patient's inpatient registration record, which is held in the
 * inherited keyed store.
 */
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;

namespace RenneZa.His.Models.Model
{
    public class PatientApplySurgery : ZySurgeryApply
    {
        /// <summary>
        /// The stored object is cast straight to ZyYaoFangPrescriptionDetail's sibling type
        /// ZhuYuanRegisterInfo, so a null entry reads as null and an entry of any other type throws
        /// InvalidCastException.
        /// </summary>
        public ZhuYuanRegisterInfo PatientInfo { get { return (ZhuYuanRegisterInfo)GetValue("PatientInfo"); }set { SetValue(value, "PatientInfo"); } }

    }
}
