/*
 * Opens a modal fragment and tags its model with a fixed module number before initialising it.
 */
using RenneZa.Common.Fragments;

namespace RenneZa.Emr.Main.Fragments.QualityControl
{
    public partial class BingLiWarnQueryFgmV2 : FragmentModal
    {
        public static int MODULE_ID = 907002;
        public BingLiWarnQueryFgmV2()
        {
            InitializeComponent();
            // 绑定ModuleId,用于传递给POP层,匹配权限
            Model.ModuleId = MODULE_ID;
            // Called only after ModuleId has been assigned.
            Model.Init();
        }
    }
}
