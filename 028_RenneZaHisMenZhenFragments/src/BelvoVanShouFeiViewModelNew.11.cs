using System.Collections.ObjectModel;
using RenneZa.Common.Fragments;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Messages;
using RenneZa.Common.Util;
using RenneZa.Common.Views;
using RenneZa.Emr.View;
using RenneZa.Emr.XmlParser;
using RenneZa.His.Common;
using RenneZa.His.Common.Models;
using RenneZa.His.Common.Models.BingLi;
using RenneZa.His.Common.Models.System;
using RenneZa.His.Common.Util;
using RenneZa.His.Common.Views;
using System.Dynamic;
using System.Net.NetworkInformation;
using System.Windows.Ink;
using System.Windows.Interactivity;
using RenneZa.Api.V2;
using RenneZa.Api.V2.Service.Request;
using RenneZa.Api.V2.Service.Response;
using RenneZa.Calling.Core;
using RenneZa.Common.Converters;
using RenneZa.Common.Cui.Views;
using RenneZa.Common.Lib;
using RenneZa.Common.Model;
using RenneZa.Common.Net.RedisObject.ArchiveBean;
using RenneZa.Controls.DataGridExt;
using RenneZa.DocView;
using RenneZa.DocView.Model;
using RenneZa.DocView.Util;
using RenneZa.Emr.View.Controls;
using RenneZa.Emr.XmlParser.JSZT;
using RenneZa.His.Common.Controls;
using RenneZa.His.Common.Core;
using RenneZa.His.Common.Util.Print;
using RenneZa.His.Common.Views.JianYan;
using RenneZa.His.Common.Views.Util;
using RenneZa.His.MenZhen.Models.ViewModel;
using RenneZa.His.MenZhen.Util;
using RenneZa.Service.Client;
using RenneZa.ThirdParty.Api.HaiLiang.BingLi;
using RenneZa.ThirdParty.Api.ZhiHuiJianKang;
using RenneZa.ThirdParty.Interface;


namespace RenneZa.His.MenZhen.Fragments
{
    public class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
        public decimal ChuFangJinE { get; set; }

        public ObservableCollection<ExpandoObject> YaoPinDgDatas { get; set; }

        /// <summary>
        /// Stores the sum in ChuFangJinE as well as returning it.
        /// </summary>
        internal decimal CalcTotalMoeny()
        {
            // Resetting first makes repeated calls recompute the total instead of adding onto the
            // previous one.
            this.ChuFangJinE = 0.00m;
            // A null list counts as empty and leaves the amount at zero.
            foreach (dynamic item in (this.YaoPinDgDatas ?? new ObservableCollection<ExpandoObject>()))
            {
                // Each row's zongJia is read dynamically, and a null value hands null to
                // ParseDecimal instead of calling ToString on it. Rows of 12.50 and 3.20 give
                // 15.70.
                this.ChuFangJinE += (NumberUtil.ParseDecimal(item.zongJia?.ToString()));
            }
            return this.ChuFangJinE;
        }
    }
}
