/*
 * Code-behind for a user control whose layout and behaviour are defined entirely in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Emr.Main.ViewModel;
using RenneZa.Common.Attach;

namespace RenneZa.Emr.Main.Fragments.HuanZhe
{
    /// <summary>
    /// PatientListFragment.xaml 的交互逻辑
    /// </summary>
    public partial class PatientListFragment : UserControl
    {
        public PatientListFragment()
        {
            InitializeComponent();
        }
    }
}
