using System.Dynamic;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.Emr.Models;
using RenneZa.Api.V2.His.Api.Auto;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    using RenneZa.Common.Fragments;
    /// <summary>
    /// AnesthesiaItemMgrFgm.xaml 的交互逻辑
    /// </summary>
    public partial class AnesthesiaItemMgrFgm : DialogFragmentModal
    {

#if false // repeats the constructor, built once from the fuller AnesthesiaItemMgrFgm.Constructor.cs
        /// <summary>
        /// The view model is declared in XAML as FragmentModal.Model, so it exists once
        /// InitializeComponent returns.
        /// </summary>
        public AnesthesiaItemMgrFgm()
        {
            InitializeComponent();
        }
#endif
    }
}
