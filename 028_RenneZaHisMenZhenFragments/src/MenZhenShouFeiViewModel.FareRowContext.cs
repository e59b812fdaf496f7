/*
 * Provides row callbacks for the fare view. Two predicates match a cost entry or a department
 * against the captured row item by department id. An action fills the captured cost view model
 * with a receiving department and appends it to the fare list. Members are read dynamically, so
 * the objects must expose DeptId or ReceiveDeptId at run time.
 */
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.Common.Util;
using RenneZa.Emr.View;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenShouFeiViewModel : ListViewModel<object>
    {
        private sealed partial class FareRowContext
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool OnCheckColumn(MzSettCostViewModel a)
            {
                // A cost entry matches only if it is flagged as added and its item code equals the
                // row's DeptId.
                return string.Equals(a.ItemCode, ((dynamic)rowItem).DeptId) && a.IsAdd;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal bool OnCheckColumnEdit(object a)
            {
                // Both ids are converted to text first, so numeric and string ids of equal value
                // match; a null id throws at ToString.
                return string.Equals(((dynamic)a).DeptId.ToString(), ((dynamic)rowItem).ReceiveDeptId.ToString());
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void AddCostViewModel(object deptInfo)
            {
                costViewModel.Sign = 1;
                ((MzPrescriptionDetail)costViewModel).ReceiveDeptId = NumberUtil.ToLong(((dynamic)deptInfo).DeptId.ToString());
                ((MzPrescriptionDetail)costViewModel).PharmacyId = 0L;
                // The pharmacy id and name are cleared so the row carries only the receiving
                // department.
                costViewModel.PharmacyName = "";
                ((MzPrescriptionDetail)costViewModel).DrugStockId = btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(1696);
                // The row is added before AfterAddRowData runs, so that step already sees it.
                ide.FareList.Add(costViewModel);
                ide.AfterAddRowData();
            }
        }

        private sealed partial class YbItemContext
        {
            public string itemId;
            public string ybType;
        }
    }
}
