/*
 * Code-behind for the booking call dialog, which exposes its model under a typed public name.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.His.Common.Fragments.YuYue
{
    /// <summary>
    /// YuYueCallFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YuYueCallFragment : DialogFragmentModal
    {
        /// <summary>
        /// 视图模型
        /// </summary>
        public YuYueCallFragmentVM ViewModel
        {
            // Callers use this property to set the call data before they show the dialog.
            get { return Model; }
        }

        public YuYueCallFragment()
        {
            InitializeComponent();
        }
    }
}
