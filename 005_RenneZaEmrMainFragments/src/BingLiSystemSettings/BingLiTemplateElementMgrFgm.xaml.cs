using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.Emr.Main.ViewModel;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// 病历模板模块管理: the page of BingLiTemplateElementMgrFgmVM (module tree and the module editor).
    /// </summary>
    public partial class BingLiTemplateElementMgrFgm : FragmentModal
    {
        public BingLiTemplateElementMgrFgm()
        {
            // InitializeComponent creates Model and the editor view used below.
            InitializeComponent();
            Model.Fragment = this;
            Model.EmrVM = new WDEmrBaseVM(EmrView);
            Model.EmrVM.FragmentModal = this;
            Model.LoadData();
        }

        private void DETree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The model's SelectedType opens the chosen module (after offering to save the current one).
            if (e.NewValue is WDTreeItem item && !ReferenceEquals(item, Model.SelectedType))
            {
                Model.SelectedType = item;
            }
        }
    }
}
