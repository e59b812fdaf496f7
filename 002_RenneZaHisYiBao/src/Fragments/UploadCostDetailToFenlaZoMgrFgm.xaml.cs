using System.Windows;

using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 上传报表平台费用明细 (written for its view model: the list of visits, the insurance panel and the
    /// visit's upload records).
    /// </summary>
    public partial class UploadCostDetailToFenlaZoMgrFgm : FragmentList
    {
        public UploadCostDetailToFenlaZoMgrFgm()
        {
            this.InitializeComponent();
            this.Model.Fragment = this;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            this.Model.LoadingEx = this.Loading;
            this.Model.OnLoaded();
        }
    }
}
