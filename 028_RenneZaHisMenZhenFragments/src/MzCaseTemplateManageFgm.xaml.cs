/*
 * Code-behind for a modal dialog that links its model back to itself, initializes the model, and
 * passes tree selection changes on to it.
 */
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;

namespace RenneZa.His.MenZhen.Fragments
{
    /// <summary>
    /// MzCaseTemplateManageFgm.xaml 的交互逻辑
    /// </summary>
    public partial class MzCaseTemplateManageFgm : DialogFragmentModal
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public MzCaseTemplateManageFgm()
        {
            InitializeComponent();
            Model.Fragment = this;
            // Fragment is assigned first, so the model already holds this dialog when Init runs.
            Model.Init();
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public MzCaseTemplateManageFgm(bool isAsSave) : this()
        {
            // The chained constructor has already run Init, so these flags are set after
            // initialization.
            Model.IsAsSave = isAsSave;
            Model.IsPreview = true;
        }

        private void BLTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The direct cast throws if the selection is not a WDTreeItem; a null selection passes
            // through as null.
            WDTreeItem item = (WDTreeItem)BLTree.SelectedItem;
            Model.OnSelectedItem(item);
        }
    }
}
