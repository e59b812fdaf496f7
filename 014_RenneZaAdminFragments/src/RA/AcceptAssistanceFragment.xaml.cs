/*
 * Defines a modal dialog and its view model. The view model sets the dialog title and holds a
 * Server value that is validated each time it is assigned.
 */
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;

namespace RenneZa.Admin.Fragments.RA
{
    public class AcceptAssistanceFragmentVM : ModalViewModel
    {
        public AcceptAssistanceFragmentVM() : base()
        {
            Title = "接受协助";
        }
        [Validate]
        public dynamic Server { get { return GetValue(); } set { SetValue(value, nameof(Server)); Validate(() => value != null, "请先选择服务器", "Server"); } }
    }

    /// <summary>
    /// AcceptAssistanceFragment.xaml 的交互逻辑
    /// </summary>
    public partial class AcceptAssistanceFragment : DialogFragmentModal
    {
        public AcceptAssistanceFragment() : base()
        {
            InitializeComponent();
        }
    }

}
