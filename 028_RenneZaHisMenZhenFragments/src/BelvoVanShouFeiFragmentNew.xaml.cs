/*
 * WPF code-behind for a list fragment that drives a view model held in Model. The constructor
 * stamps the model with the module id and a reference back to this fragment. On load the model
 * initializes its data and gets a callback that resets three combo boxes. Double-clicking the
 * history grid calls the model's SetDataFromHistory. On close, the history collection is saved as
 * one JSON object per line.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using RenneZa.Common;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.Common.Model;
using System.Collections.ObjectModel;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using RenneZa.His.Models;
using RenneZa.His.Common;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using System.IO;
using System.Dynamic;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
    }

    /// <summary>
    /// BelvoVanShouFeiFragmentNew.xaml 的交互逻辑
    /// </summary>
    public partial class BelvoVanShouFeiFragmentNew : FragmentList
    {
        /// <summary>
        /// Copied into Model.ModuleId by each new instance; since it is static and not readonly, a
        /// change affects only later instances.
        /// </summary>
        public static int MODULE_ID = 101600;

        public BelvoVanShouFeiFragmentNew()
        {
            InitializeComponent();
            Model.ModuleId = MODULE_ID;
            Model.Fragment = this;
        }

        protected override void OnFragmentLoaded(object sender, RoutedEventArgs e)
        {
            base.OnFragmentLoaded(sender, e);
            Model.InitData();
            // Set after InitData, so ClearData cannot be reached through this action while
            // InitData runs.
            Model.ClearDataAction = ClearData;
        }

        protected override bool OnFocusMoveOutside()
        {
            // Returns true in every case.
            return true;
        }

        private void ClearData()
        {
            // Index 0 selects each box's first item, so each box needs at least one item.
            CboxYaoFang.SelectedIndex = 0;
            CboxJzState.SelectedIndex = 0;
            CboxMzType.SelectedIndex = 0;
        }

        private void DataGrid_History_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            Model.SetDataFromHistory();
        }

        private void DataGrid_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        public override void OnClosed(EventArgs e)
        {
            List<string> belvoVanStr = new List<string>();
            // A null collection falls back to an empty one, so the file is still written, just
            // with no lines.
            foreach(var i in Model.BelvoVanHistoryDatas??new ObservableCollection<RenneZa.His.MenZhen.ViewModel.BelvoVanModel>())
            {
                var str = JsonConvert.SerializeObject(i);
                belvoVanStr.Add(str);
            }
            // WriteAllLines creates or overwrites the file on every close.
            System.IO.File.WriteAllLines(AppDomain.CurrentDomain.BaseDirectory + Model.FileName, belvoVanStr);
        }

        private void InvoiceNumber_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Model.GetInvoiceNumber();
        }
    }
}
