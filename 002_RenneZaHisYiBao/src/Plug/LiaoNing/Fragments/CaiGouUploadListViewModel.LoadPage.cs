using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using Renneza.Service.Client;
using Renneza.Service.Client.Data;

using RenneZa.His.Models;
using RenneZa.His.Common;
using RenneZa.Common.Model;
using RenneZa.Common.Model.View;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class CaiGouUploadListViewModel : ListViewModel<Object>
    {
        /// <summary>
        /// Loads one page for the current filters, sets the paging state and fills operator display
        /// names before publishing the list.
        /// </summary>
        protected async Task LoadPage(int index = 1)
        {
            try
            {
                MgrPanelVm.Loading?.Show("加载中");

                var paged = await HuaXinYbApi.ListYbUploadCaiGouInfo(
                   new Dictionary<string, object>()
                    {
                        { "hospitalcode", RenneZa.His.Common.His.his.HospitalCode },
                            { "start_time", Begin },
                            { "end_time", End },
                            { "likeString", Key},
                            { "cg_or_th", OrderType },
                            { "upload_status", UploadStatus },
                                    { "PAN_DIAN_DATE", PAN_DIAN_DATE },
                        },

                   PageSize, index);

                // PageIndex is set only after the fetch returns, so a failed load keeps the
                // previous page, which TorefreshItems then re-queries.
                this.PageIndex = index;
                this.PageTotal = paged.Total;
                var Orders = paged.DataList;

                if (Orders != null && Orders.Any())
                {
                    // Items are dynamic rows; a name is set only when the staff cache finds the
                    // operator code, otherwise the name field is left unchanged.
                    foreach (dynamic item in Orders)
                    {
                        RenneZa.His.Common.HisCache.CachedDoctor doctor = HisUtils.FindDoctorById(item.INPUT_OPER + "");
                        if (doctor != null) item.INPUT_OPER_NAME = doctor.Name;

                        doctor = HisUtils.FindDoctorById(item.EXE_OPER + "");
                        if (doctor != null) item.EXE_OPER_NAME = doctor.Name;
                    }
                }

                this.OrderList = Orders;
                // A null result is reported as 0 records.
                MgrPanelVm.Loading?.Show($"最后一次加载{Orders?.Count ?? 0}条");
            }
            finally
            {
                // Runs even when the fetch throws, so the loading overlay is always hidden; the
                // exception still reaches the caller.
                MgrPanelVm.Loading?.Hide();
            }
        }


#if false // a refresh of another version: rows of a type Obj that stands nowhere, raising the base's PropertyChanged event directly; nothing calls TorefreshItems
        /// <summary>
        /// Re-queries the same filters and page, then matches records by PLA_ID, ORDER_NO and
        /// ORDER_SUB_NO.
        /// </summary>
        private async void TorefreshItems(object order)
        {
            var order1 = order;
            var paged = await HuaXinYbApi.ListYbUploadCaiGouInfo(
            new Dictionary<string, object>()
            {
                            { "hospitalcode", RenneZa.His.Common.His.his.HospitalCode },
                            { "start_time", Begin },
                            { "end_time", End },
                            { "likeString", Key},
                            { "cg_or_th", OrderType },
                            { "upload_status", UploadStatus },
                                    { "PAN_DIAN_DATE", PAN_DIAN_DATE },
            },
             PageSize, PageIndex); 

            var Orders = paged.DataList;

            if (Orders != null && Orders.Any())
            {
                // Rows that are not Obj are skipped by OfType.
                var plan = Orders.OfType<Obj>().Where(a => a.PLA_ID == (order1 as Obj).PLA_ID
                                           && a.ORDER_NO == (order1 as Obj).ORDER_NO
                                           && a.ORDER_SUB_NO == (order1 as Obj).ORDER_SUB_NO);
                List<Obj> item = plan.ToList();
                foreach (var obj in item)
                {
                    // The on-screen row is swapped for its fresh copy and the list republished.
                    OrderList = OrderList.Select(a => a == order1 ? obj : a).ToList();

                    // An empty property name signals that all properties changed.
                    PropertyChanged(plan as dynamic, new System.ComponentModel.PropertyChangedEventArgs(""));
                }
            }
        }

#endif
    }
}
