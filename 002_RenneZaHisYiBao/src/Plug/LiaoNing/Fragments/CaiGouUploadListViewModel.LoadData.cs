/*
 * Loads the purchase-upload detail rows for one selected order into RecList, asynchronously. It
 * queries by the order's sale number and drug code, then stamps each row with the order's drug and
 * producer, and copies price, amount and settlement fields under the display names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.Api.V2.His.Api;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public partial class CaiGouUploadListViewModel : ListViewModel<object>
    {
        /// <summary>
        /// 查询药品采购订单(要求先收到表3501消息)
        /// </summary>
        public async void LoadData(dynamic order)
        {
            // With no order selected, the list is cleared to an empty list rather than left
            // holding the previous order's rows.
            if (order==null)
            {
                RecList = new List<dynamic>();
                return;
            }
            //传入参数构建固定参数字典。
            var para = new Dictionary<string, dynamic>();
            para.Add(Keywords.sy_org_id, RenneZa.His.Common.His.his.HospitalCode); //	医院编号
            para.Add(Keywords.bill_sellno, order.bill_sellno);
            para.Add(Keywords.md_aio_drug_code, order.md_aio_drug_code);
            para.Add(Keywords.medins_list_code, HisUtils.GetYbCode());//医保机构编码
            var rslt = await HuaXinYbApi.ListYbUploadCaiGouDetail(para, 99999, 0);
            var dataList= rslt.DataList;
            if (dataList!=null&& dataList.Any())
            {
                // Each row gets the order's drug identity, because the query result is keyed only
                // by sale number and drug code.
                foreach (dynamic item in dataList)
                {
                    item.Remark = null;
                    item.drug_id = order.aka141;
                    item.drug_name = order.aka140;
                    item.producer = order.producer;
                    item.drug_price = item.bka254;
                    item.drug_amount = item.bka216;
                    item.jsdj_code = item.bkb009;
                    item.jsdj_name = item.bkb010;
                }
            }
            // RecList is assigned even when the query returns null or no rows.
            RecList = dataList;
        }
    }
}
