using System.Collections.ObjectModel;
using RenneZa.Common.Fragments;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Util;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Common.Views;
using System.Dynamic;
using System.Net.NetworkInformation;
using System.Windows.Ink;
using System.Windows.Interactivity;
using RenneZa.Api.V2;
using RenneZa.Calling.Core;
using RenneZa.Common.Model;
using RenneZa.DocView;
using RenneZa.His.MenZhen.Util;


namespace RenneZa.His.MenZhen.Fragments
{
    public partial class BelvoVanShouFeiViewModelNew : ListViewModel<ExpandoObject>
    {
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
                // Each row's Money (as AddRowData's rows carry it) is read dynamically, and a null value hands null to
                // ToDecimal instead of calling ToString on it. Rows of 12.50 and 3.20 give
                // 15.70.
                this.ChuFangJinE += (NumberUtil.ToDecimal(item.Money?.ToString()));
            }
            return this.ChuFangJinE;
        }
    }
}
