/*
 * Builds the XAML view; on load, after the base handling, it gives the view model a reference to
 * this fragment and then has it initialise data.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Lis.Models;
using RenneZa.Lis.DictManagement.ViewModel;

namespace RenneZa.Lis.DictManagement.Fragments
{
    /// <summary>
    /// ExamineProjectFragment.xaml 的交互逻辑
    /// </summary>
    public partial class ExamineProjectFragment : FragmentList
    {
        public ExamineProjectFragment():base()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            // Set before InitDatas, so the view model already holds this fragment while it
            // initialises.
            Model.fragment = this;
            Model.InitDatas();

        }
    }
}
