/*
 * Dialog view model with a fixed title and a single Name field that is validated on each
 * assignment.
 */
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;

namespace RenneZa.Emr.Main.Fragments.QualityControl
{
    public class EditRuleTypeFgmVM: ModalViewModel
    {
        public EditRuleTypeFgmVM()
        {
            Title = "编辑规则类型";
        }
        [Validate]
        public string Name
        {
            get
            {
                return GetString();
            }
            set
            {
                SetValue(value);
                // Null or empty names fail, and no message text is passed, unlike the Remark
                // check.
                Validate(() => !string.IsNullOrEmpty(value));
            }
        }
    }
}
