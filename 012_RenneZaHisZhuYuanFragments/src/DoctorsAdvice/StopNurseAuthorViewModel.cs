/*
 * View model for the stop-nurse dialog. It stores the nurse name, a request parameter and the
 * resolved nurse record through the base class's named GetString, GetValue and SetValue slots.
 * InitDatas fills the first two from the current session.
 */
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public class StopNurseAuthorViewModel : ModalViewModel
    {
        public string StopNurseName
        {
            get { return GetString("StopNurseName"); }
            set { SetValue(value, "StopNurseName"); }
        }


        public string NurseReqParam
        {
            get { return GetString("NurseReqParam"); }
            set { SetValue(value, "NurseReqParam"); }
        }

        /// <summary>
        /// Set to the resolved nurse record. The fragment treats null as "not found" and blocks
        /// submit.
        /// </summary>
        public dynamic NurseInfo
        {
            get { return GetValue("NurseInfo"); }
            set { SetValue(value, "NurseInfo"); }
        }

        /// <summary>
        /// Called from the fragment's load handler. It overwrites any values set earlier, using the
        /// session's user name and department id.
        /// </summary>
        internal void InitDatas()
        {
            StopNurseName = RenneZa.His.Common.His.his.UserName;
            NurseReqParam = RenneZa.His.Common.His.his.DepartmentId;
        }
    }
}
