/*
 * A modal fragment whose view model lives in its XAML resources; the constructor links that model
 * back to the fragment and loads its data, and PostParams later sets QingSuanEnabled from a
 * name-value parameter collection.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Models;
using RenneZa.Emr;
using RenneZa.His.YiBao;
using RenneZa.Emr.Models;
using Newtonsoft.Json;
using RenneZa.His.Common;
using System.Windows.Markup;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoQingSuanFgmVM : ModalViewModel
    {

    }

    /// <summary>
    /// YiBaoQingSuanFgm.xaml 的交互逻辑
    /// </summary>
    public partial class YiBaoQingSuanFgm : FragmentModal
    {
        // The view model is the XAML's "Model" resource; it exists once InitializeComponent has run.
        public YiBaoQingSuanFgmVM Model => (YiBaoQingSuanFgmVM)Resources["Model"];

        public YiBaoQingSuanFgm()
        {
            InitializeComponent();

            // Model reads Resources, so these steps must come after InitializeComponent.
            this.Model.Fragment = this;
            this.Model.InitData();
        }

        public void PostParams(dynamic type)
        {
            // Any other argument, null included, becomes an empty collection, leaving
            // QingSuanEnabled true.
            var param = type as System.Collections.Specialized.NameValueCollection ?? new System.Collections.Specialized.NameValueCollection();

            // Only the exact, case-sensitive value "DISABLE" turns it off; "disable" keeps it
            // true.
            Model.QingSuanEnabled = param["QingSuanDisable"] == null || !"DISABLE".Equals(param["QingSuanDisable"].ToString());
        }
    }
}
