using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common.Fragments;
using RenneZa.Emr.Main.Dialogs;
using RenneZa.Emr.Main.Utils;
using RenneZa.His.Models.Db;
using RenneZa.Emr.Models;
using RenneZa.Api.V2.His.Api.Auto;
using BribeFen.ProgDriver;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// AnesthesiaItemMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class AnesthesiaItemMgrFgm : FragmentModal
    {

        /// <summary>
        /// The view model is declared in XAML as FragmentModal.Model, so it exists once
        /// InitializeComponent returns.
        /// </summary>
        public AnesthesiaItemMgrFgm()
        {
            InitializeComponent();
        }
    }
}
