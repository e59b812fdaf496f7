/*
 * Queries the paged list of medical-insurance inventory records and loads tracing codes for a
 * single record on demand. Query checks that an inventory date is set, sends the filters with the
 * page size and requested page, then stores the page number, total and rows. ImportDatas stores
 * the fetched codes on the record itself, so that record's later calls reuse them.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Threading.Tasks;

using RenneZa.His.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Controls;
using RenneZa.His.Models;
using RenneZa.Common.Constant;
using RenneZa.Common;
using Renneza.Service.Client.Data;
using RenneZa.Api.V2.His.Api;
using RenneZa.Emr.Models;
using System.Net.Http;
using RenneZa.Common.Model;
using Point = System.Windows.Point;
using Panel = System.Windows.Controls.Panel;
using MessageBox = System.Windows.MessageBox;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    /// <summary>
    /// 医保盘点信息查询
    /// </summary>
    public partial class InsuranceListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Errors from the list call are not caught here, but the finally block still hides the
        /// loading indicator.
        /// </summary>
        private async Task Query(int index)
        {
            if (!PAN_DIAN_DATE.HasValue)
            {
                this.ShowErrorMsg("请选择盘点日期", IconType.Error);
                return;
            }
            try
            {
                MgrPanelVm.Loading?.Show("正在查询数据，请稍等...");
                //盘点查询
                var data = await RaldaVioYbApi.ListYbUploadPanDianInfo(new Dictionary<string, object>
                {
                    { "HOSIPAL_CODE", RenneZa.His.Common.His.his.HospitalCode},
                    { "PAN_DIAN_DATE", PAN_DIAN_DATE},
                    { "UploadStatus", UploadStatus},
                    { "Key", Key},
                }, PageSize, index);
                // Paging state changes only after the call returns, so a failed query keeps the
                // previous page number and rows.
                PageIndex = index;
                PageTotal = data.Total;
                RecList = data.DataList;
                MgrPanelVm.Loading?.Show(string.Format("一共查询到{0}条数据", data.Total));
            }
            finally
            {
                MgrPanelVm.Loading?.Hide();
            }
        }

        /// <summary>
        /// 加载追溯码
        /// </summary>
        /// <returns></returns>
        private async Task ImportDatas(dynamic rec)
        {
            if (rec == null)
                return;
            // Codes already loaded act as a cache: the call only clears each code's check mark and
            // does not fetch again.
            if (rec.YbTraceCode != null)
            {
                foreach (var item in rec.YbTraceCode)
                {
                    item.IsChecked = false;
                }
                return;
            }
            try
            {
                var data = new Dictionary<string, object>();
                data.Add("BILL_NO", rec.BILL_NO);
                data.Add("ITEM_CODE", rec.ITEM_CODE);
                // If this call throws, YbTraceCode stays null, so the next call for this record
                // tries the fetch again.
                rec.YbTraceCode = await RaldaVioYbApi.ListYbCaiGouTracingCode(data);
            }
            catch (Exception e)
            {
                this.ShowErrorMsg("数据导出失败：" + e.Message, IconType.Error);
            }
        }
    }
}
