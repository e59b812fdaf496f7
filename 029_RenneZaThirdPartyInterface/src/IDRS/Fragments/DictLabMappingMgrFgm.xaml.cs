/*
 * Builds the WPF fragment, then gives its model the module id and this fragment before calling the
 * model's Init.
 */
using System.Windows.Controls;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    /// <summary>
    /// 实验室编码对照 维护界面
    /// </summary>
    public partial class DictLabMappingMgrFgm
    {
        /// <summary>
        /// Static and writable, so the value read at construction time is the one passed to the
        /// model; it stays -1 unless set earlier.
        /// </summary>
        public static int MODULE_ID = -1;
        public DictLabMappingMgrFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.Init();
        }
    }
}
