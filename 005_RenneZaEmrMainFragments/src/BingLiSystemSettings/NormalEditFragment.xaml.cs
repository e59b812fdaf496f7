using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// Asks for one value (NormalEditFragmentVM.Name) under a caption and a submit button that the
    /// caller sets.
    /// </summary>
    public partial class NormalEditFragment : DialogFragmentModal
    {
        public NormalEditFragment()
        {
            InitializeComponent();
        }
    }
}
