/*
 * Builds the XAML view on construction, and once the fragment has loaded runs the base loaded
 * handling before asking the view model to initialise its data.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Models;
using RenneZa.Lis.DictManagement.ViewModel;

namespace RenneZa.Lis.DictManagement.Fragments
{
    /// <summary>
    /// BaseEquipmenteFragment.xaml 的交互逻辑
    /// </summary>
    public partial class BaseEquipmenteFragment : FragmentList
    {

        public BaseEquipmenteFragment():base()
        {
           
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // WPF can raise Loaded again when the element re-enters the visual tree, so this call
            // repeats each time.
            Model.InitDatas();

        }

    }
}
