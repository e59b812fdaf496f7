/*
 * Fills a record's tracing-code list once from the API, keyed by one field from the order and one
 * from the record. Later calls skip the fetch and only clear the checkmarks. Errors become a
 * warning message.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments {
    public partial class OrgListViewModel : ListViewModel<Object> {
        public async Task InitUI(dynamic rec, dynamic order) {
            if (rec == null) {
                return;
            }
            // A non-null list means the codes were fetched earlier, so only IsChecked is reset and
            // no request is made.
            if (rec.TracingCodeList != null) {
                foreach (dynamic item in rec.TracingCodeList) {
                    item.IsChecked = false;
                }
                return;
            }
            try {
                Dictionary<string, object> reqYb = new Dictionary<string, object>();
                reqYb.Add("黑名单标记", order.黑名单标记);
                reqYb.Add("同意调剂", rec.同意调剂);
                List<object> result = await RaldaVioYbApi.ListYbCaiGouTracingCode(reqYb);
                rec.TracingCodeList = result;
            } catch (Exception ex) {
                // The list stays null after a failure, so the next call tries the fetch again.
                ShowErrorMsg("调用出错:" + ex.Message, IconType.Warning);
            }
        }
    }
}
