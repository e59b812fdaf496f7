/*
 * Loads one page of stocktaking upload records for the selected date from the insurance API into
 * the list state, and fetches tracing codes for a single record on demand. Load checks the date,
 * shows a loading message and hides it in finally even when the request throws. UploadPD fetches
 * codes once, then later calls only clear their checks.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class LoadDataViewModel : ListViewModel<object>
    {
        private async Task Load(int index)
        {
            // Without a date no request is made and the current page stays as it was.
            if (null == PAN_DIAN_DATE)
            {
                ShowErrorMsg("请选择盘点日期");
                return;
            }
            try
            {
                MgrPanelVm.Loading?.Show("正在加载盘点信息");
                var list = await RaldaVioYbApi.ListYbUploadPanDianInfo(new Dictionary<string, object>()
                {
                    { "yyDm", RenneZa.His.Common.His.his.HospitalCode },
                    { "panDianDate", PAN_DIAN_DATE },
                    { "uploadState", UploadStatus },
                    { "ybNo", Key },
                }, PageSize, index);
                // Paging state changes only after the request succeeds, so a failed call keeps the
                // previous page.
                this.PageIndex = index;
                this.PageTotal = list.Total;
                this.RecList = list.DataList;
                MgrPanelVm.Loading?.Show($"加载完成,共{list.Total} 条");
            }
            finally
            {
                MgrPanelVm.Loading?.Hide();
            }

        }
        // 上传
        private async Task UploadPD(dynamic rec)
        {
            if (rec == null)
                return;
            // Codes already fetched are not requested again; their check marks are cleared
            // instead.
            if (rec.tracingCode != null)
            {
                foreach (var item in rec.tracingCode)
                    item.IsChecked = false;
                return;
            }
            try
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("ybNo", rec.ybNo);
                dic.Add("ypDm", rec.ypDm);
                rec.tracingCode = await RaldaVioYbApi.ListYbCaiGouTracingCode(dic);
            }
            catch (Exception ex)
            {
                // Errors are shown rather than rethrown, leaving tracingCode unset.
                ShowErrorMsg("错误:" + ex.Message);
            }
        }
    }
}
