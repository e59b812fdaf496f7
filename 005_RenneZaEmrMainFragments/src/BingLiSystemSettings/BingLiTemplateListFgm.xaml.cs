using System.Windows;

namespace RenneZa.Emr.Main.Fragments.BingLiSystemSettings
{
    /// <summary>
    /// 病历模板列表（选择模板的对话框）
    /// </summary>
    public partial class BingLiTemplateListFgm : RenneZa.Common.Fragments.DialogFragmentModal
    {
        public BingLiTemplateListFgm()
        {
            InitializeComponent();
            Model.BingLiTemplateListFgm = this;
            Model.LoadData(null, null);
        }

        /// <summary>
        /// Opens on the type the caller works in.
        /// </summary>
        public BingLiTemplateListFgm(string standardTypeId, string standardTypeName)
        {
            InitializeComponent();
            Model.BingLiTemplateListFgm = this;
            Model.LoadData(standardTypeId, standardTypeName);
        }

        private void TypeTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue is BingLiTemplateType type)
            {
                Model.SelectType(type, false);
            }
        }
    }
}
