/*
 * Fetches one page of prescription-workflow records using the view model's paging, patient type,
 * query key, date range and hospital code, then stores the total count and page list; refresh
 * reloads a chosen page only once a load has reported records.
 */
using System;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using Renneza.Service.Client;
using Newtonsoft.Json;
using RenneZa.His.Models.Db;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class PrescriptionWorkflowLnDlVM : ListViewModel<Object>
    {
        public async Task OnLoad()
        {
            try
            {
                Loading?.Show(Lang.ReadingData);
                // A null patient-type key yields a null pat_type argument.
                dynamic regResp = await ServiceRequestV2.Get("prescription-workflow/list/for-ln-dl")
                 .Arg("pageSize", PageSize.ToString())
                 .Arg("pageIndex", PageIndex.ToString())
                .Arg("pat_type", BingRenTypeItem.Key?.ToString())
                .Arg("queryKey", QueryKey)
                .Arg("start", StartTime.ToString(DateTimeUtil.DateFormatStart))
                .Arg("end", EndTime.ToString(DateTimeUtil.DateFormatEnd))
                .Arg("hospitalCode", Common.His.his.HospitalCode)
                .RequestAsync();

                PageTotal = regResp.TotalRecord();
                RegisterList = regResp.PageList<YbTyGrxx01>();
            }
            catch (Exception ex)
            {
                // Any failure in the request or result parsing is shown as an alert, and the
                // finally block still hides the loading indicator.
                WdWinUtils.Alert(ex.Message, "异常");
            }
            finally
            {
                Loading?.Hide();
            }
        }

        public override async void OnCommandRefresh(object parameter)
        {
            // A zero total makes refresh a no-op.
            if (PageTotal == 0)
            {
                return;
            }
            // A null or non-int parameter falls back to page 0.
            PageIndex = parameter as int? ?? 0;
            await OnLoad();
        }
    }
}
