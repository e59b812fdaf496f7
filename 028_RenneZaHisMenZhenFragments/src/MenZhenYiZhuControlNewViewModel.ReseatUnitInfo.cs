using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.Api.V2;
using RenneZa.His.YiBao;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class MenZhenYiZhuControlNewViewModel : ListViewModel<object>
    {

        /// <summary>
        /// 修改医嘱时，重新绑定关联信息
        /// </summary>
#if false // another version's unit reset: nothing calls it; HisBizType and NumberUtil.ConvertToDecimal exist nowhere
        private void ReseatUnitInfo(MzYzRecViewModel item)
        {

            // With a null or empty catalogue list, the order is left unchanged.
            if (OpenYiZhuDatas?.Count > 0)
            {

                if (HisBizType.Cy.Equals(item.YzTypeCode) || HisBizType.KaiFang.Equals(item.YzTypeCode) || HisBizType.Hq.Equals(item.YzTypeCode) || HisBizType.ZhengLiao.Equals(item.YzTypeCode))//只有药品和开方需要绑定关联信息
                {
                    dynamic itemYz = OpenYiZhuDatas.FirstOrDefault(_ =>
                    {
                        dynamic vm = _;
                        var x = true;

                        return x;
                    });
                    //重设关联项目和单价
                    if (itemYz != null)
                    {

                        item.TotalUnit = itemYz.unit;
                        item.UnitPrice = NumberUtil.ConvertToDecimal(itemYz.sale_price);

                        // Entries are joined with "/" or " / " and a "/" is left at the end, e.g.
                        // "10/box / M / 5mg / A1/".
                        item.TotalUnitInfo = itemYz.packing
                                              + "/" + itemYz.unit
                                              + " / " + itemYz.manufacturer_name
                                              + "/" + itemYz.specification
                                              + " / " + itemYz.approval_no + "/";

                        // bool true prints as "True", so only that exact casing counts as allowed;
                        // a lower-case "true" string leaves IsDispart false.
                        item.IsDispart = string.Equals(itemYz.allowed_dispart.ToString(), "True");
                        //有药品编码时，从本地缓存加载计量单位
                        if (!string.IsNullOrEmpty(itemYz.progid + ""))
                        {
                            var sql = @"   select  m.measure_name 
                                           from med_measure_unit m ,med_product p where m.progid=p.progid  and p.progid= @progsid ";

                            var Para = new Dictionary<string, object>();
                            Para.Add("progsid", itemYz.progid);

                            
                            List<dynamic> dt = HisLocalCacheUtil.LoadTableData(sql, Para, "");
                            // With no rows, or a null result, MeasureUnit keeps its previous
                            // value; when several rows come back, only the first is used.
                            if(dt?.Count>0)
                            {
                                item.MeasureUnit = dt[0].MEASURE_NAME; 
                            }
                        }
                        




                    }
                }
            }

        }
#endif

    }
}
