/*
 * View model for a modal dialog requesting supplementary material. It sets that title and holds a
 * single Question, which is stored before its length rule is checked.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Controls;

namespace RenneZa.Admin.Fragments.RA
{
    public class EditAssistanceFragmentVM : ModalViewModel
    {
        public EditAssistanceFragmentVM()
        {
             this.Title = "要求补充材料";
        }

        [Validate]
        public string Question
        {
            get { return GetString("Question"); }
            set
            {
                SetValue(value, "Question");
                // Null or empty passes, so the question may be left blank; a question of 201 or
                // more characters fails.
                Validate(() => { return string.IsNullOrEmpty(value) || value.Length <= 200; }, "Question超出长度范围", nameof(Question));
            }
        }
    }
}
