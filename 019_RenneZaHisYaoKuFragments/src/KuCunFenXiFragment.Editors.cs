using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenneZa.Api.V2.His.Api;
using RenneZa.Api.V2.His.Api.Auto;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;

namespace RenneZa.His.YaoKu.Fragments
{
    public partial class KuCunFenXiFragment : FragmentList
    {
        /// <summary>
        /// 本页生成订货计划时的计划明细 (GetProcurePlane looks a drug's line up here)
        /// </summary>
        private readonly ProcurePlaneInfo Info = new ProcurePlaneInfo();

        private sealed class ProcurePlaneInfo
        {
            public List<YkProcurePlaneDetailExt> YkProcurePlaneDetail = new List<YkProcurePlaneDetailExt>();
        }

        /// <summary>
        /// The editors below carry the row being edited (its orgDrugCode is the stock id) and save
        /// the value the input panel returns; the row shows the new value only after the service
        /// call succeeds.
        /// </summary>
        private sealed class BatchNoEditor
        {
            public KuCunFenXiFragment Owner;

            public dynamic item;

            public async Task SaveAsync(string text)
            {
                var stock = new YkDrugStock();
                stock.DrugStockId = (long)item.orgDrugCode;
                stock.ProduceBatchNo = text;
                await YkDrugStockAutoApi.Update(stock);
                item.batchNo = text;
                Owner.Model.Message = "保存成功!";
                Owner.Model.MessageLevel = IconType.Success;
            }
        }

        private sealed class RemindEditor
        {
            public KuCunFenXiFragment Owner;

            public dynamic item;

            public async Task SaveAsync(string text)
            {
                var stock = new YkDrugStock();
                stock.DrugStockId = (long)item.orgDrugCode;
                stock.ItemRemark = text;
                await YkDrugStockAutoApi.Update(stock);
                item.remind = text;
                Owner.Model.Message = "保存成功!";
                Owner.Model.MessageLevel = IconType.Success;
            }
        }

        private sealed class BatchTimeEditor
        {
            public KuCunFenXiFragment Owner;

            public dynamic item;

            public async Task SaveAsync(DateTime? date)
            {
                var stock = new YkDrugStock();
                stock.DrugStockId = (long)item.orgDrugCode;
                stock.ExpiryDate = date;
                await YkDrugStockApi.UpdateExpiryDate(stock);
                item.batchTime = date;
                Owner.Model.Message = "保存成功!";
                Owner.Model.MessageLevel = IconType.Success;
            }
        }
    }
}
