using RenneZa.Common.Fragments;

namespace RenneZa.His.Common.Fragments.Params
{
    public partial class EditModuleReportFragment : DialogFragmentModal
    {
        public EditModuleReportFragment()
        {
            // This builds the view model declared in XAML as the DataContext, reachable as Model.
            InitializeComponent();
        }
    }
}
