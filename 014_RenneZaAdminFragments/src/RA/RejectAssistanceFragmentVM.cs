/*
 * View model for a modal dialog that rejects a patient's request for supplementary material. It
 * sets that title and holds a single Reason, which is checked against a length rule after being
 * stored.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Controls;

namespace RenneZa.Admin.Fragments.RA
{
    public class RejectAssistanceFragmentVM : ModalViewModel
    {
        public RejectAssistanceFragmentVM()
        {
            this.Title = "驳回患者补充资料要求";
        }

        [Validate]
        public string Reason
        {
            get { return GetString("Reason"); }
            set
            {
                SetValue(value, "Reason");
                // Null or empty passes, so a reason is optional; beyond that, at most 200
                // characters are allowed.
                Validate(() => { return string.IsNullOrEmpty(value) || value.Length <= 200; }, "Reason超出长度范围", nameof(Reason));
            }
        }
    }
}
