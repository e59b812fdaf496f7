/*
 * Deletes a group of entries on the server and then from the local YiZhuList, and posts revoke
 * requests whose endpoint depends on IsMbEdit. DeleteYzAsync gets the group for one code, sends
 * all of the group's codes with the first entry's flow number, and removes the entries locally
 * only after the server reports success. If the server call fails, the list is left unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Newtonsoft.Json;

using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.Models;
using static RenneZa.His.MenZhen.ViewModel.MzYzRecViewModel;
using RenneZa.His.MenZhen.ViewModel;
using System.Windows.Controls;
using Renneza.Service.Client;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel:  ListViewModel<object>
    {
        public async Task DeleteYzAsync(string yzCode = null)
        {
            // A null, empty or whitespace code does nothing, and the task simply completes.
            if (!string.IsNullOrWhiteSpace(yzCode))
            {
                if (YiZhuList != null && YiZhuList.Count > 0)
                {
                    // Whatever GetGroupYz returns is deleted as one batch, and collect[0].FlowNo
                    // is sent for every entry in it.
                    var collect = this.GetGroupYz(yzCode, false);
                    if (collect != null && collect.Count() > 0)
                    {
                        var ls = new List<string>();
                        collect.ForEach(t => { ls.Add(t.YzCode); });
                        // ÊЬЙ
                        var rst = await DelServerYz(ls, collect[0].FlowNo.ToString());
                        if (rst)
                        {
                            // Entries are removed locally only when DelServerYz returns true,
                            // which keeps YiZhuList in step with the server.
                            collect.ForEach(t => { YiZhuList.Remove(t); });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// и∞ГзФ®жЛЫеЉЯдЉЗеЈ•жµБеПЦжґИ
        /// </summary>
        /// <param name="flowNo"></param>
        /// <param name="yzCodeList"></param>
        /// <returns></returns>
        private async Task<bool> CallRevokeFlow(string flowNo, List<string> yzCodeList)
        {
            // A blank flow number or an empty or null code list means there is nothing to revoke,
            // so it returns true and callers treat it as success.
            if (string.IsNullOrWhiteSpace(flowNo) || yzCodeList == null || yzCodeList.Count == 0)
            {
                return true;
            }
            // Both branches send the same body of flowNo, yzCodeList and hospital code; IsMbEdit
            // only switches the endpoint to RevokeFlowMb.
            if (!IsMbEdit)
            {
                var client = ServiceRequestV2.Post("/YizhuFlowMeth/RevokeFlow")
                            .Json()
                            .AddDataValues(new Dictionary<string, object>
                            {
                            { "flowNo",flowNo},
                            { "yzCodeList",yzCodeList},
                            { "hospitalCode",RenneZa.His.Common.His.his.HospitalCode }
                            },false,false);
                var response = await client.RequestAsync();
                // Only the response's Status flag is returned, and no response body is read.
                return response.Status;
            }
            else
            {
                var client = ServiceRequestV2.Post("/YizhuFlowMeth/RevokeFlowMb")
                    .Json()
                    .AddDataValues(new Dictionary<string, object>
                    {
                    { "flowNo",flowNo},
                    { "yzCodeList",yzCodeList},
                    { "hospitalCode",RenneZa.His.Common.His.his.HospitalCode }
                    }, false, false);
                var response = await client.RequestAsync();
                return response.Status;
            }
        }
    }
}
