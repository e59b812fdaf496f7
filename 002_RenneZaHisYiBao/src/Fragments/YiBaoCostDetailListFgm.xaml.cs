using System.Windows;
using RenneZa.Common.Fragments;

namespace RenneZa.His.YiBao.Fragments
{
    /// <summary>
    /// 医保明细列表: the dialog YiBaoCostDetailListFgmVM.Show opens; its grid gets one column per
    /// field once the model has its data.
    /// </summary>
    public partial class YiBaoCostDetailListFgm : DialogFragmentModal
    {
        public YiBaoCostDetailListFgm()
        {
            InitializeComponent();
            Model.DataGrid = dgData;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.Init();
        }
    }
}
