/*
 * Loads a record's detail list once, when it has none yet: Read builds a request dictionary from
 * the record's fields, awaits RaldaVioYbApi.ListYbUploadXiaoShouTracingCode, and writes the
 * returned list and an HTML tooltip back onto the record. Errors are passed to ShowErrorMsg.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments
{
    public partial class DrugListViewModel : ListViewModel<object>
    {
        async public void Read(dynamic rec, string VisitType)
        {
            try
            {
            // A non-null rec.List means the data is already loaded, so the request is skipped.
            if (rec != null && rec.List == null)
            {
                Dictionary<string, dynamic> dic = new Dictionary<string, dynamic>();
                dic.Add("医疗机构代码", RenneZa.His.Common.His.his.HospitalCode);

                dic.Add("收费登记业务流水号", rec.收费登记业务流水号);
                dic.Add("地区编码", rec.行政区划代码);
                dic.Add("参保机构",rec.参保机构);
                dic.Add("Param4", rec.Field4);
                // A Field5 that does not parse as a long makes long.Parse throw, which the catch
                // reports.
                dic.Add("Param5", long.Parse(rec.Field5 + ""));
                dic.Add("Param6", VisitType);
                // Zero counts as positive: -1 gives NegativeFlag, 0 gives PositiveFlag.
                dic.Add("Param7", rec.Field7 < 0 ? "NegativeFlag" : "PositiveFlag");
                dic.Add("Param8", rec.Field8);
                //发送交易
                List<object> listData = await RaldaVioYbApi.ListYbUploadXiaoShouTracingCode(dic);
                //处理
                if (listData != null)
                {
                    // Setting List here means later calls skip the request.
                    rec.List = listData;
                    IEnumerable<string> results = listData.Select<object, string>(data => string.Format("医保编码为:{0}  收费登记号为:{1}<br> ", ((dynamic)data).医保中心返回用药记录唯一标识, ((dynamic)data).收费登记业务流水号));
                    // The tooltip header counts rows, so two items give 共2行, followed by each
                    // item's two identifiers.
                    rec.Tooltip = string.Format("院内收取明细下载成功,共{0}行的信息:", listData.Count) + string.Join("<br>", results);
                }
                else
                {
                    // A null result clears both fields, so the next call tries again.
                    rec.Tooltip = "";
                    rec.List = null;
                }
            }
            }
            catch (Exception ex)
            {
                // rec.List stays null, so the next call retries.
                ShowErrorMsg(ex);
            }
        }
    }
}
