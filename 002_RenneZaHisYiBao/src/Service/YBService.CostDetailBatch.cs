/*
 * Turns one dynamic cost-detail row into a YBZhuYuanCostDetailItem, appends it to the batch's
 * detailList and adds the row's ID to the comma-separated sbIds text, so both grow together with
 * one entry per mapped row.
 */
using System.Collections.Generic;
using RenneZa.Common.Util;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Service
{
    public partial class YBService
    {
        private sealed partial class CostDetailBatch
        {
            internal void MapCostDetail(dynamic item)
            {
                // item must implement IDictionary<string, object> or this conversion throws at
                // runtime; the dictionary view feeds the column copy and ID lookup below.
                IDictionary<string, object> fields = item;
                YBZhuYuanCostDetailItem dtl = new YBZhuYuanCostDetailItem();
                //项目流水号
                dtl.ItemSerialNumber = item.ID?.ToString();
                //退费项目流水号
                dtl.TuiFeiItemSerialNumber = DynamicUtil.IsPropertyExist(item, "SFZBTUILIUSHUIHAO") ? item.SFZBTUILIUSHUIHAO?.ToString() : "";
                //医院定点项目代码
                dtl.HisItemCode = item.ITEMCODE;
                //医院定点项目名称
                dtl.HisItemName = item.ITEMNAME;
                //医保项目编码
                dtl.YBItemCode = item.YBITMECODE;
                //医保项目名称
                dtl.YBItemName = item.YBITMENAME;
                //规格
                dtl.Spec = item.SPEC;
                //剂型
                dtl.JiXing = item.JIXING;
                //单位
                dtl.Unit = item.Unit;
                //单价
                dtl.UnitPrice = (decimal)item.Price;
                //数量
                dtl.Quantity = (decimal)item.Num;
                //出方日期
                dtl.ChuFangDate = item.CHUFANGDATE?.ToString(YBContact.DATETIME_FORMAT);
                //合计金额
                dtl.TotalAmount = (decimal)item.Amount;
                //外检标志
                dtl.WaiJianFlag = item.WAIJIANFLAG + "";
                //外检医院编码
                dtl.WaiJianHospCode = item.WAIJIANHOSPCODE + "";

                // Every raw column is also stored through the item's indexer, so columns without a
                // typed property still travel with the item.
                foreach (KeyValuePair<string, object> field in fields)
                {
                    dtl[field.Key] = field.Value;
                }
                detailList.Add(dtl);

                // The comma goes only between IDs, so IDs 5 then 7 give "5,7".
                if (sbIds.Length > 0)
                {
                    sbIds.Append(",");
                }
                // The indexer throws KeyNotFoundException if the row has no ID column.
                sbIds.Append(fields["ID"]);
            }
        }
    }
}
