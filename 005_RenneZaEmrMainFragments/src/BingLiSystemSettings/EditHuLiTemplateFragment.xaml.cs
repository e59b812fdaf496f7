/*
 * Code-behind for a dialog modal that only loads its XAML components and adds no behaviour of its
 * own.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings {
    /// <summary>
    /// EditHuLiTemplateFragment.xaml 的交互逻辑
    /// </summary>
    public partial class EditHuLiTemplateFragment : DialogFragmentModal {
        public EditHuLiTemplateFragment() {
            InitializeComponent();
        }
    }
}
