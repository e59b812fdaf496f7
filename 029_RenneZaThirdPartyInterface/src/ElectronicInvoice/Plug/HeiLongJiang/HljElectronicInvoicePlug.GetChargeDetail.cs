/*
 * Turns a dynamic list of fee rows into invoice charge lines: each row's code is mapped through
 * GetChargeCode with mzOrZy, then rows are sorted by code descending and summed into one line per
 * code. The grouped total is compared with toatalAmt, which is not declared in this method, and
 * any difference is added as a "其他费用" line. Zero-amount lines are dropped before the list is
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    public partial class HljElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// 获取收费明细
        /// </summary>
        /// <returns></returns>
        private List<ChargeDetail> GetChargeDetail(dynamic detailList, int mzOrZy)
        {
            var arrDetail = new List<ChargeDetail>();
            foreach (dynamic temp in detailList)
            {
                // Each source row is billed in unit "次" with no self-paid amount.
                var data = new ChargeDetail
                {
                    ChargeCode = GetChargeCode(temp.DO_COST_CODE.ToString(), mzOrZy),
                    ChargeName = temp.DO_COST_NAME,
                    Unit = "次",
                    Amt = NumberUtil.ToDecimal(temp.FEE_AMT),
                    SelfAmt = 0,
                    Remark = temp.ItemSpec
                };
                arrDetail.Add(data);
            }

            // 处理排序
            var chargeList = arrDetail.OrderByDescending(o => o.ChargeCode);
            var code = "";
            var arrDetail2 = new List<ChargeDetail>();
            ChargeDetail newData = null;
            ChargeDetail temp2 = null; //存储当前要添加的对象
            var i = 1;
            
            
            decimal? totalAmt = 0;
            var chargeCount = 0;
            decimal? subtotal = 0;

            // The descending sort puts equal codes next to each other, so a group ends when the
            // code changes. For example, B 10, B 5, A 3 gives B 15 with SortNo 1 and A 3 with
            // SortNo 2, so totalAmt is 18.
            foreach (var temp in chargeList)
            {
                //统计项目总金额、人工加1
                chargeCount++;
                if (string.IsNullOrWhiteSpace(code))
                {
                    code = temp.ChargeCode;
                    // temp2 keeps the row whose code and name label the open group.
                    temp2 = temp;
                }
                //处理合计
                if (!string.Equals(temp.ChargeCode, code))
                {
                    // A code change closes the previous group as one line with Number 1, where Std
                    // and Amt both equal the subtotal.
                    newData = new ChargeDetail
                    {
                        SortNo = i, ChargeCode = temp2.ChargeCode, ChargeName = temp2.ChargeName, Unit = "次",
                        Std = subtotal, Number = 1, SelfAmt = 0, Remark = ""
                    };
                    newData.Amt = newData.Std;
                    totalAmt = totalAmt + newData.Amt;
                    arrDetail2.Add(newData);
                    i++;
                    //重置code，和小计
                    code = temp.ChargeCode;
                    temp2 = temp;
                    // The subtotal is reset before the current row's amount is added below, so
                    // that row starts the new group.
                    subtotal = 0;
                }

                subtotal = subtotal + temp.Amt;

                //最后一笔
                if (chargeCount == chargeList.Count())
                {
                    // The last row flushes the open group, because no later code change would emit
                    // it.
                    newData = new ChargeDetail
                    {
                        SortNo = i, ChargeCode = temp.ChargeCode, ChargeName = temp.ChargeName, Unit = "次",
                        Std = subtotal, Number = 1, SelfAmt = 0, Remark = ""
                    };
                    newData.Amt = newData.Std;
                    totalAmt = totalAmt + newData.Amt;
                    arrDetail2.Add(newData);
                }
            }

            //处理差额和合计
            if (toatalAmt != totalAmt)
            {
                // For example, if toatalAmt is 20 and the grouped lines total 18, a line of 2 is
                // added.
                var amt = toatalAmt - totalAmt;
                //差额
                var data = new ChargeDetail
                {
                    SortNo = i, ChargeCode = "100000000000000", ChargeName = "其他费用", Unit = "次", Std = amt, Number = 1,
                    Amt = amt * 1, SelfAmt = 0, Remark = "+/-差额"
                };
                arrDetail2.Add(data);
            }

            // A group whose amounts cancel out to zero is removed here as well.
            return arrDetail2.Where(w => w.Amt != 0 && w.Amt != 0).ToList();
        }
    }
}
