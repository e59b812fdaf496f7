using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using RenneZa.Common.Annotations;
using RenneZa.Common.DataBase;
using RenneZa.Common.Extensions;
using RenneZa.Common.Fragments;
using RenneZa.Common.Managers;
using RenneZa.Common.Models;
using RenneZa.Common.ViewModels;
using RenneZa.Controls;
using RenneZa.His.Models;
using RenneZa.His.Models.Bean;
using RenneZa.Emr;
using RenneZa.His.Models.Statistic;
using RenneZa.His.Models.Pay;
using RenneZa.His.YiBao.Bean;
using RenneZa.His.Models.Cri;
using BribeFen.EntLib.Common.Data;
using RenneZa.His.Models.Bean.Pay;
using RenneZa.His.YiBao;
using RenneZa.His.YiBao.Grfwpt;
using RenneZa.Common.Helpers;
using BribeFen.EntLib.Common.Configuration;
using BribeFen.EntLib.Common.Data.Common;
using RenneZa.Emr.Models;
using Net = RenneZa.Api.V2.Net;
using Newtonsoft.Json;
using RenneZa.His.Common;
using System.Windows.Markup;
using static RenneZa.Common.Controls.PathIconControl;
using RenneZa.His.Models.DataStatistics;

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

        public override void PostParams(dynamic type)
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
