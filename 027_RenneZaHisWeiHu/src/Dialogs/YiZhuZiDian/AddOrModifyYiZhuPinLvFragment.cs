using System.Windows.Controls;
using RenneZa.Common.Fragments;

namespace RenneZa.His.WeiHu.Dialogs.YiZhuZiDian
{
    /// <summary>
    /// 新增or修改医嘱频率数据
    /// </summary>
    public partial class AddOrModifyYiZhuPinLvFragment : DialogFragmentModal
    {
#if false // repeat: MODULE_ID is built from AddOrModifyYiZhuPinLvFragment.xaml.cs
        public static int MODULE_ID = 201001;
#endif

        /// <summary>
        /// This constructor sets only the module id and loads no row data.
        /// </summary>
        public AddOrModifyYiZhuPinLvFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
        }
    }
}
