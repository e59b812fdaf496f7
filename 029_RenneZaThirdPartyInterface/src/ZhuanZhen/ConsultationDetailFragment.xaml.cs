/*
 * Modal dialog that shows one consultation. The constructor stores the consultation id on its view
 * model, and loading the dialog starts the model's fetch for that id.
 */
using RenneZa.Common.Fragments;
using System.Windows;

namespace RenneZa.ThirdParty.Interface.ZhuanZhen
{
    /// <summary>
    /// Interaction logic for ConsultationDetailFragment.xaml
    /// </summary>
    public partial class ConsultationDetailFragment : DialogFragmentModal
    {

        public ConsultationDetailFragment(string id)
        {
            InitializeComponent();
            Model.ConsultationId = id;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
        }
    }
}
