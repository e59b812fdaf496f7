/*
 * Dialog view model with a fixed title and one Remark field that is validated on every assignment.
 */
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    public class PatientRejectGuiDangVM : ModalViewModel
    {

        public PatientRejectGuiDangVM()
        {
            Title = "驳回归档";
        }

        [Validate]
        public string Remark
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
                // Each set re-runs the check: a null or empty remark fails with the message
                // "请输入驳回理由".
                Validate(() => !string.IsNullOrEmpty(value),"请输入驳回理由");
            }
        }


    }
}
