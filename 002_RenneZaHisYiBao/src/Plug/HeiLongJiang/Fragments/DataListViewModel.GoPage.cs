/*
 * Loads one page of procurement upload records from the API using the view model's filter fields,
 * fills in doctor names on each returned row, and publishes the rows to OrderList. A loading
 * indicator is shown throughout and hidden in the finally block, so it also closes when the
 * request throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DataListViewModel : ListViewModel<object>
    {
        public async Task GoPage(int index)
        {
            MgrPanelVm.Loading?.Show("正在加载...");
            try
            {
                // The filters are sent as a dictionary keyed by API field names, while the page
                // size and requested index are passed separately.
                var paged = await RaldaVioYbApi.ListYbUploadCaiGouInfo(new Dictionary<string, object> {
                   { "org_id",RenneZa.His.Common.His.his.HospitalCode},
                   { "begin_date", Begin},
                   { "end_date", End},
                   { "key", this.Key},
                   { "cgOrTh", this.SelectedTypeCode},
                   { "UploadStatus", this.UploadStatus},
                   { "PAN_DIAN_DATE", this.PAN_DIAN_DATE}
                }, PageSize, index);
                // PageIndex and PageTotal change only after the call succeeds, so a failed request
                // leaves the previous paging state in place.
                this.PageIndex = index;
                this.PageTotal = paged.Total;
                var list = paged.DataList;
                if (list != null && list.Any())
                {
                    // Rows are dynamic, so these properties resolve at runtime; a row whose id
                    // matches no cached doctor gets no name field set.
                    foreach (dynamic item in list)
                    {
                        CachedDoctor doctor = HisUtils.FindDoctorById(item.zbrq);
                        if (doctor != null)
                        {
                            item.brjsczyMc = doctor.Name;
                        }
                        CachedDoctor doctor2 = HisUtils.FindDoctorById(item.zdyssfzh);
                        if (doctor2 != null)
                        {
                            item.shyjysMc = doctor2.Name;
                        }
                    }
                }
                // This is assigned even when the list is null or empty, which clears rows from the
                // previous page.
                OrderList = list;
                MgrPanelVm.Loading?.Show($"加载完毕，共{list?.Count ?? 0}条");
            }
            finally 
            {
                MgrPanelVm.Loading?.Hide();
            }
        }
    }
}
