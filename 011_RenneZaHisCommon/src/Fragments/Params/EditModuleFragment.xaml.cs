using RenneZa.Common.Fragments;

namespace RenneZa.His.Common.Fragments.Params
{
    public partial class EditModuleFragment : DialogFragmentModal
    {
        public EditModuleFragment()
        {
            // This builds the view model declared in XAML as the DataContext, reachable as Model.
            InitializeComponent();
        }
    }
}
