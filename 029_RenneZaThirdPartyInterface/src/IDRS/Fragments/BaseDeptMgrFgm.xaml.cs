/*
 * Code-behind for a list fragment that loads its XAML, tags its view model with a shared module
 * id, links the model back to the fragment, then initializes the model.
 */
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    /// <summary>
    /// BaseDeptMgrFgm.xaml 的交互逻辑
/// Logic for BaseDeptMgrFgm.xaml
    /// </summary>
    public partial class BaseDeptMgrFgm : FragmentList
    {
        /// <summary>
        /// Read in each constructor, so changing it only affects fragments created afterwards;
        /// until assigned it stays -1.
        /// </summary>
        public static int MODULE_ID = -1;
        public BaseDeptMgrFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            this.Model.Fragment = this;
            // Init is called last, after ModuleId and the Fragment back-reference are set.
            this.Model.Init();
        }
    }
}
