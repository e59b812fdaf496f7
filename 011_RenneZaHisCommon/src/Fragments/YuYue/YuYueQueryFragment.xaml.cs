/*
 * Code-behind for the reservation query fragment, whose constructor links its view model to the
 * view and then starts the view model.
 */
using System.Windows;
using System.Windows.Controls;
using Renneza.Service.Client;
using RenneZa.Common.Fragments;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using System.Windows.Threading;
using RenneZa.Common.Constant;
using NPOI.Util;
using RenneZa;

namespace RenneZa.His.Common.Fragments.YuYue
{
    /// <summary>
    /// YuYueQueryFragment.xaml 的交互逻辑
    /// </summary>
    public partial class YuYueQueryFragment : FragmentModal
    {
        public YuYueQueryFragment()
        {

            InitializeComponent();
            // Fragment is set before Init so that Init can already reach this view.
            Model.Fragment = this;
            Model.Init();
        }
    }
}
