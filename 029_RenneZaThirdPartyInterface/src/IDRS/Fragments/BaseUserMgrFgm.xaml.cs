/*
 * Builds a fragment-list screen that loads its XAML layout, then hands the model its module id and
 * itself before initializing it.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    /// <summary>
    /// 基础数据处理管理界面
    /// </summary>
    public partial class BaseUserMgrFgm : FragmentList
    {
        /// <summary>
        /// 当前模块的id
        /// </summary>
        public static int MODULE_ID = -1;

        public BaseUserMgrFgm()
        {
            InitializeComponent();
            // The static id is read here, so it must be set before construction or the model gets
            // -1.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.Init();
        }
    }
}
