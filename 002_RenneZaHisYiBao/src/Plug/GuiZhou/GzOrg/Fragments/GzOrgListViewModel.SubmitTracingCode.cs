/*
 * Saves a drug tracing code typed in for a selected record, by one of two paths. When the record
 * is flagged for update, the changed row in the given list is saved through GzOrgYbApi. Otherwise
 * the drug's data is looked up in the local cache, and one new tracing entry is built and posted
 * to a remote submit endpoint. Either way, a success message is shown and the code on SelectedRec
 * is cleared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;
using RenneZa.Common;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.Common.Fragments;
using RenneZa.Api.V2.His.Api;
using BribeFen;
using RenneZa.Emr.Models;
using Renneza.Service.Client;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        private async Task SubmitTracingCode(dynamic rec, List<dynamic> list, string VisitType, string tcode)
        {
            // A null or empty code returns before any save, message or reset of SelectedRec.
            if (String.IsNullOrEmpty(tcode))
                return;
            // rec.Update is compared with the string "1", so any other value, including a boolean
            // true, goes to the insert branch.
            if ("1".Equals(rec.Update))
            {
                // Only the first row whose Update is true is saved, and any other changed rows are
                // left out.
                dynamic obj = list.Find(item => item.Update == true);
                if (obj == null)
                    throw new Exception("无修改数据");
                // MzId takes rec.MainId only for "粗放码" and ZyId only for "精细码", so any other
                // VisitType leaves both null.
                await GzOrgYbApi.SaveTracingCode(new Dictionary<string, object> { { "DealType", 0 }, { "Id", SnowflakeTool.NextId() }, { "HospitalCode", Common.His.his.HospitalCode }, { "RegisterId", obj.RegisterId },
                    { "PrescriptNo", obj.PrescriptNo }, { "ItemCode", obj.ItemCode }, { "DrugStockId", obj.DrugStockId }, { "State", -1 }, { "Unit", obj.Unit },
                    { "TracingCode", tcode }, { "Quantity", obj.Quantity }, { "VisitId", obj.VisitId }, { "Ext3", "import" },
                    { "MzId", "粗放码".Equals(VisitType) ? rec.MainId : null }, { "ZyId", "精细码".Equals(VisitType) ? rec.MainId : null } }, VisitType);
            }
            else
            {
                // The lookup matches on ItemCode alone, and its first row supplies Unit and
                // TracingType.
                dynamic msg = HisLocalCacheUtil.LoadTableData("YfZyDrugstoreOut", new Dictionary<string, object> { { "ItemCode", rec.ItemCode } }, "")?.FirstOrDefault();
                if (msg == null)
                    throw new Exception("追溯码信息不存在");
                int tracingType;
                // Quantity is fixed at 1. long.Parse on rec.VisitId throws if it is not numeric,
                // and an unknown VisitType sets both ids to 0.
                var end = new YfTracingCodeExt
                {
                    Update = 0,
                    Id = SnowflakeTool.NextId(),
                    HospitalCode = Common.His.his.HospitalCode,
                    RegisterId = rec.RegisterId,
                    PrescriptNo = rec.PrescriptNo,
                    ItemCode = rec.ItemCode,
                    ItemName = rec.ItemName,
                    DrugStockId = rec.DrugStockId,
                    Quantity = 1,
                    Unit = msg.Unit,
                    TracingCode = tcode,
                    TracingType = int.TryParse(msg.TracingType + "", out tracingType) ? tracingType : 0,
                    BackCode = null,
                    MzId = "粗放码".Equals(VisitType) ? long.Parse(rec.VisitId) : 0,
                    ZyId = "精细码".Equals(VisitType) ? long.Parse(rec.VisitId) : 0,
                    Remark = $"手工补录-{DateTime.Now}"
                };
                // The path segment is "Coarse" for "粗放码" and "Elaborate" for any other VisitType.
                // The response is not inspected here.
                var requestEntity = await ServiceRequestV2.Post($"His_Renneza_Service_Renlavio_V2/api/app/RenneZa.His.Renlavio/zy/A08/{("粗放码".Equals(VisitType) ? "Coarse" : "Elaborate")}/Submit")
                                                          .Json().Add("tracingCodes", new List<object> { end }).RequestAsync();
            }
            ShowSuccessMsg("追溯码已更新");
            ((dynamic)SelectedRec).TracingCode = null;
            // Assigning SelectedRec to itself makes its setter run again after TracingCode was
            // cleared.
            SelectedRec = SelectedRec;
        }
    }
}
