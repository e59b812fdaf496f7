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
        public YiBaoQingSuanFgm()
        {
            // Model is the x:Name'd resource in the XAML, so the field is set only by this call
            // and must not be used before it.
            InitializeComponent();

            this.Model.Fragment = this;
            this.Model.Init();
        }

        public void PostParams(dynamic type)
        {
            // A null or non-NameValueCollection argument becomes an empty collection, which leaves
            // clearing enabled.
            var param = type as System.Collections.Specialized.NameValueCollection ?? new System.Collections.Specialized.NameValueCollection();

            // Clearing is disabled only when QingSuanDisable is exactly "DISABLE"
            // (case-sensitive); a missing key or any other value enables it.
            Model.QingSuanEnabled = param["QingSuanDisable"] == null || !"DISABLE".Equals(param["QingSuanDisable"].ToString());
        }
    }
}
