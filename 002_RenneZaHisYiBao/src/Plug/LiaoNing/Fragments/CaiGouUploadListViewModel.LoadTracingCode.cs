/*
 * Lazily loads the tracing codes for one purchase record from the insurance API, fetching once and
 * collapsing the cached list on later calls.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class CaiGouUploadListViewModel:ListViewModel<Object>
    {
        /// <summary>
        /// Both arguments are dynamic, so their member names are resolved only at run time.
        /// </summary>
        public async Task LoadTracingCode(dynamic rec, dynamic order)
        {
            if (rec == null)
            {
                return;
            }
            // Already loaded: collapse every cached code rather than request again.
            if (rec.TracingCodes != null)
            {
                foreach (var item in rec.TracingCodes)
                {
                    item.IsExpanded = false;
                }
                return;
            }
            try
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("pkgid", order.INVOICE_INFO_ID); //pkgid
                dic.Add("yb_mlszqy_code", rec.yb_mlszqy_code);//社保三目录统筹区

                // Assigned only on success; after a failure TracingCodes stays null, so the next
                // call retries.
                rec.TracingCodes = await RaldaVioYbApi.ListYbCaiGouTracingCode(dic);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("获取数据失败、请检查网络链接！" + ex.Message, IconType.Warning);
            }
        }
    }
}
