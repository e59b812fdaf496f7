/*
 * Fetches one page of records from the API, filtered by the view model's date, key, type, status
 * and stock-count properties, and shows a loading indicator while it runs. Doctor codes on each
 * returned row are then swapped for cached doctor names before the rows and paging totals are
 * published to the view.
 */
#region

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using NPOI.HSSF.UserModel;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

#endregion

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments {
    public partial class OrgListViewModel : ListViewModel<object> {
        /// <summary>
        /// PageIndex, PageTotal and OrderList change only after the fetch returns, so a failing
        /// call leaves the earlier page state in place.
        /// </summary>
        public async Task PageLoad(int index) {
            try {
                MgrPanelVm.Loading?.Show("加载中...");
                var pagination = await RaldaVioYbApi.ListYbUploadCaiGouInfo(new Dictionary<string, object> {
                        { "HOSPITAL_CODE", RenneZa.His.Common.His.his.HospitalCode }, 
                        { "BEGIN_STA_DATE", Begin }, 
                        { "END_STA_DATE", End }, 
                        { "DRUG_ID", Key }, 
                        { "UPLOAD_CODE", PurchaseReturnType }, 
                        { "UPLOAD_STATUS", UploadStatus },
                        { "PAN_DIAN_DATE", PAN_DIAN_DATE },
                    },
                    PageSize, index
                );

                PageIndex = index;
                PageTotal = pagination.Total;
                var list = pagination.DataList;
                if (list != null && list.Any()) {
                    // Rows are dynamic, so the code fields are read at run time; when no cached
                    // doctor matches, the row's existing name field is kept.
                    foreach (dynamic order in list) {
                        RenneZa.His.Common.HisCache.CachedDoctor cachedDoctor = HisUtils.FindDoctorById(order.CJ_YS_CODE);
                        if (cachedDoctor != null) order.CJ_YS_NAME = cachedDoctor.Name;
                        RenneZa.His.Common.HisCache.CachedDoctor cachedDoctor1 = HisUtils.FindDoctorById(order.DOC_ERP_CODE);
                        if (cachedDoctor1 != null) order.DOC_NAME = cachedDoctor1.Name;
                    }
                }

                OrderList = list;
                // A null list counts as zero records here.
                MgrPanelVm.Loading?.Show($"共{list?.Count ?? 0}条记录");
            } finally {
                // Runs on success or failure; exceptions are not caught and still reach the
                // caller.
                MgrPanelVm.Loading?.Hide();
            }
        }
    }
}
