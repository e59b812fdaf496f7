/*
 * Loads the purchase upload detail rows for one selected order, copies the order's fields onto
 * each row, and maps drug-named fields to item-named fields before publishing them as RecList.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Win32;
using System.Windows.Threading;

using RenneZa.Controls;
using RenneZa.Common.Fragments;
using Renneza.Service.Client.Data;

using RenneZa.His.Common;
using RenneZa.His.Models;

using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DataListViewModel : ListViewModel<object>
    {
        private async void Search(dynamic order)
        {
            // With no order, the list is replaced by an empty list, so the previous order's rows
            // are not left showing.
            if (order == null)
            {
                RecList = new List<object>();
                return;
            }

            var wherem = new Dictionary<string, object>();
            wherem.Add("hospitalCode", RenneZa.His.Common.His.his.HospitalCode);
            wherem.Add("yf", order.yf);
            wherem.Add("yblsh", order.yblsh);
            wherem.Add("ybCode", HisUtils.GetYbCode());

            // The page size is 99999 from offset 0, so one call is meant to return every matching
            // row.
            var resp = await RaldaVioYbApi.ListYbUploadCaiGouDetail(wherem, 99999, 0);

            var rlist = resp.DataList;
            
            if(rlist !=null && rlist.Any())
            {
                foreach (dynamic r in rlist)
                {
                    r.yfsmc = order.yfmc;
                    r.yfsbm = order.yfbm;
                    r.cgdh = order.cgdh;
                    // Copies ypbm, ypmc, ypgg and ypdw onto xmbm, xmmc, gg and dw.
                    r.xmbm = r.ypbm;
                    r.xmmc = r.ypmc;
                    r.gg = r.ypgg;
                    r.dw = r.ypdw;
                }
            }

            // A null or empty DataList is assigned as it is, without mapping.
            RecList = rlist;
        }
    }
}
