using RenneZa.Common.Fragments;
using System.Windows;
using RenneZa.Api.V2;
using log4net;
using System.Windows.Controls;
using RenneZa.His.Common;
using Newtonsoft.Json;
using System.Windows.Input;

namespace RenneZa.His.WeiHu.Fragments
{
    /// <summary>
    /// Interaction logic for CostTypeDictMgrFgm.xaml
    /// </summary>
    public partial class CostTypeDictMgrFgm : FragmentModal
    {
        /// <summary>The view model declared in the fragment's resources (key "Model").</summary>
        public CostTypeDictMgrFgmVM Model => (CostTypeDictMgrFgmVM)Resources["Model"];

        public CostTypeDictMgrFgm()
        {         
            InitializeComponent();
            // Model is the XAML resource, assigned only inside InitializeComponent, so Init must
            // come after it.
            Model.Init();
        }
        /// <summary>
        /// 确定: ends the dialog with the pick (DssFylxbm, DssName) for the caller to read; without a
        /// pick it stays open.
        /// </summary>
        protected override void OnCommandSubmit(object obj)
        {
            if (string.IsNullOrEmpty(Model.DssFylxbm))
            {
                Model.Message = "请双击选择第三方费用类型";
                return;
            }
            if (Window.GetWindow(this) is FragmentDialogWindow window)
            {
                window.ResultOk();
            }
            else
            {
                Close();
            }
        }
        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // ThirdDictId is the selected row's Key; when no row is selected, nothing is copied.
            if (!string.IsNullOrEmpty(this.Model.ThirdDictId))
            {
                Model.DssName = Model.ThirdDictMap[Model.ThirdDictId];
                Model.DssFylxbm = Model.ThirdDictId;
            }

        }
    }
}
