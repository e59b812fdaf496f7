/*
 * Quality control list view: after base loading it hands itself to the model, initializes the
 * model's data, sets the left column to 300 units and gives the model the image control. A grid
 * double-click asks the model to change the result.
 */
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.Lis.Business.Fragments
{
    /// <summary>
    /// QualityControlFragment.xaml 的交互逻辑
    /// </summary>
    public partial class QualityControlFragment : FragmentList
    {
        public QualityControlFragment()
        {
            InitializeComponent();
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.fragment = this;
            Model.InitDatas();
            left.Width = new GridLength(300);
            // This is assigned after InitDatas, so the synchronous part of InitDatas cannot see
            // this image yet.
            Model.ResultImage = QualityControlImage;
        }
        #region 通过鼠标按键更改质控的结果
        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Model.ChangeQcResult();
        }
        #endregion
    }
}
