/*
 * Code-behind for a WPF list fragment: it loads its XAML, then binds the inherited Model to this
 * module and instance before initializing it.
 */
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model.View;
using RenneZa.His.Common;
using RenneZa.Controls;
using RenneZa.Api.V2;
using Newtonsoft.Json;
using RenneZa.Common;
using RenneZa.Common.Util;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    public partial class DictDrugMappingMgrFgm : FragmentList
    {
        /// <summary>
        /// Shared by all instances and read only at construction, so later changes leave existing
        /// fragments unchanged.
        /// </summary>
        public static int MODULE_ID = -1;

        public DictDrugMappingMgrFgm()
        {
            InitializeComponent();
            // These are assigned before Init, so Init runs with both values already set.
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.Init();
        }
    }
}
