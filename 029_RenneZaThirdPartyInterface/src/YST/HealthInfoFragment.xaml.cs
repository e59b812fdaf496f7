/*
 * Shows a personal health record in a modal. The fragment sets the modal title and hands the
 * service response to its view model. The view model's HealthInfo property then holds that
 * response for the view to read.
 */
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.ThirdParty.Api.Busi.ZonePubHealth.Response;
using Wpf = System.Windows;

namespace RenneZa.ThirdParty.Interface.YST
{
    public class HealthInfoViewModel : ModalViewModel
    {
        public BelviVexZPHPersonalHealthDocResponse HealthInfo
        {
            get => (BelviVexZPHPersonalHealthDocResponse) GetValue();
            set => SetValue(value);
        }

        internal void InitData(BelviVexZPHPersonalHealthDocResponse dynamic)
        {
            // The response is stored as given, with no check, so a null response leaves HealthInfo
            // null.
            HealthInfo = dynamic;
        }
    }

    /// <summary>
    /// HealthInfoFragment.xaml 的交互逻辑
    /// </summary>
    public partial class HealthInfoFragment : FragmentModal
    {
        public HealthInfoFragment(BelviVexZPHPersonalHealthDocResponse dynamic)
        {
            InitializeComponent();
            Model.Title = "个人健康信息";
            Model.InitData(dynamic);
        }
    }

}
