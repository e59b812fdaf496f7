/*
 * Code-behind for the parameter list fragment: it tags its view model with module ID 201001 and
 * hands it a reference back to this fragment.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.His.WeiHu.Fragments.YiZhuZiDian
{
    /// <summary>
    /// CanShuZiDianFragment.xaml 的交互逻辑
    /// </summary>
    public partial class CanShuZiDianFragment : FragmentList
    {
        public static int MODULE_ID = 201001;

        public CanShuZiDianFragment()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }
    }
}
