/*
 * Code-behind for a modal fragment. On construction it loads its XAML, tags its view model with
 * MODULE_ID, and gives the view model a reference back to this fragment. It then starts loading
 * data.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Newtonsoft.Json;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Emr.Main.Fragments.QualityControl;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Model;

namespace RenneZa.Emr.Main.Fragments.QualityControl
{
    /// <summary>
    /// StandardBLDocWhiteMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class StandardBLDocWhiteMgrFgm : FragmentModal
    {

        public static int MODULE_ID = 907004;

        public StandardBLDocWhiteMgrFgm()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            // The back-reference is set before LoadData, so the load already runs with Fragment
            // assigned.
            Model.Fragment = this;
            Model.LoadData();

        }

       
    }
}
