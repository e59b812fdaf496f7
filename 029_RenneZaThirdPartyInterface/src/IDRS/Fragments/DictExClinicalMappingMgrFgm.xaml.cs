/*
 * Loads the XAML, then gives Model the static module id and this fragment before calling Init, so
 * Init sees both.
 */
using log4net;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.BribeFen;
using System.Windows;
using System.Windows.Controls;
using Renneza.Service.Client;

namespace RenneZa.ThirdParty.Interface.IDRS.Fragments
{
    /// <summary>
    /// Interaction logic for DictExClinicalMappingMgrFgm.xaml
    /// </summary>
    public partial class DictExClinicalMappingMgrFgm : FragmentList
    {
        /// <summary>
        /// Read only in the constructor, so changing it affects only fragments built afterwards.
        /// </summary>
        public static int MODULE_ID = -1;
        public DictExClinicalMappingMgrFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
            Model.Init();
        }
    }
}
