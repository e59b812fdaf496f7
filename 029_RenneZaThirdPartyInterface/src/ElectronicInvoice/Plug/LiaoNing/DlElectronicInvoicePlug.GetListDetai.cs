/*
 * Converts each row of a dynamic detail collection into an sfxx_mx line and returns them in input
 * order. Every line gets the same caller-supplied iSXH, and mzOrZy decides the category key passed
 * to GetItemXm1.
 */
using System.Collections.Generic;
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    /// <summary>
    /// 大连电子发票
    /// </summary>
    public partial class DlElectronicInvoicePlug : InvoiceBase
    {

        /// <summary>
        /// 获取发票详情
        /// </summary>
        /// <param name="detailList"></param>
        /// <param name="mzOrZy"></param>
        /// <param name="iSXH"></param>
        /// <returns></returns>
        private List<sfxx_mx> GetListDetai(dynamic detailList, int mzOrZy, int iSXH)
        {
            var mxList = new List<sfxx_mx>();
            // Fields such as ITEM_CODE and UNIT are resolved at run time on each dynamic item.
            // Only ITEM_NAME and SPECS are read with the null-conditional operator.
            foreach (var item in detailList)
            {
                // An mzOrZy of 1 passes "mz" to GetItemXm1, and any other value, such as 2, passes
                // "zy". Name and spec go through SubString with a limit of 30.
                sfxx_mx sfxxItem = new sfxx_mx()
                {
                    SXH = iSXH,
                    XMBM = (string)item.ITEM_CODE.ToString(),
                    XMMC = SubString(item.ITEM_NAME?.ToString(), 30),
                    GG = SubString(item.SPECS?.ToString(), 30),
                    JLDW = (string)item.UNIT.ToString(),
                    DJ = NumberUtil.ToDecimal(item.PRICE),
                    SL = NumberUtil.ToDecimal(item.SL),
                    JE = NumberUtil.ToDecimal(item.INCOME),
                    XM1 = GetItemXm1(item.ITEM_CODE.ToString(), mzOrZy, mzOrZy == 1 ? "mz" : "zy"),
                };
                mxList.Add(sfxxItem);
            }
            // An empty detailList yields an empty list, not null.
            return mxList;
        }
    }
}
