/*
 * Inpatient invoice operations for this plug. Settlement undo reuses the outpatient path. Printing
 * either opens the invoice image URL in a browser or prints a voucher, depending on a system
 * parameter. GetChargeDetail turns raw cost rows into charge lines grouped and summed by charge
 * code. It then adds a balancing "其他" line when the summed amount differs from the instance field
 * toatalAmt.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.His.Common.Util;
using System.Runtime.CompilerServices;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    public partial class DlElectronicInvoiceV1Plug : InvoiceBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override InvoiceTable ZyJieSuanUndo(ReturnInvoiceInfo invoice)
        {
            // Inpatient undo has no separate logic; it returns whatever the outpatient undo
            // returns for the same invoice.
            return MzJieSuanUndo(invoice);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZyPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false)
        {
            if (invoice == null || invoice.InvoiceTable == null)
            {
                return;
            }

            // Parameter value "2" selects opening the stored invoice picture URL; any other value,
            // including the "" default, prints a voucher with the ZY flag.
            if (string.Equals(HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100116, ""), "2") )
            {
                //若为空则返回
                if (string.IsNullOrWhiteSpace(invoice.InvoiceTable.PictureUrl))
                {
                    return;
                }
                WdCommUtil.OpenChromeBrowserUrl(invoice.InvoiceTable.PictureUrl);
            }
            else
            {
                BillReportUtil.PrintBillVoucher(invoice,SysConstant.ZY, isShowPreview);
            }
        }

        /// <summary>
        /// 获取医保收费项目
        /// </summary>
        /// <param name="detailList"></param>
        /// <param name="mzOrZy"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ChargeDetail> GetChargeDetail(dynamic detailList, int mzOrZy)
        {
            //获取价格项目信息
            var chargeDetail = new List<ChargeDetail>();
            // Each row's ITEM_CODE is mapped to a charge code and name, so different item codes
            // can fall under the same charge code and be merged below.
            foreach (var row in detailList)
            {
                var chargeDetailmodel = new ChargeDetail
                {
                    ChargeCode = GetChargeCode(row.ITEM_CODE.ToString(), mzOrZy),
                    ChargeName = GetChargeName(row.ITEM_CODE.ToString(), mzOrZy),
                    Unit = "项",
                    Amt = NumberUtil.ToDecimal(row.COST),
                    Remark = row.MEMO,
                    SelfAmt = 0
                };
                chargeDetail.Add(chargeDetailmodel);
            }

            //倒序并且合并
            chargeDetail = chargeDetail.OrderByDescending(n => n.ChargeCode).ToList();
            var chargeCode = "";
            var newChargeDetailList = new List<ChargeDetail>();
            ChargeDetail newChargeParentDetail = null;
            ChargeDetail lastChargeDetail = null;
            int nostep = 1;
            decimal? toatalAmt = 0m;
            int tempCount = 0;
            decimal? temAmt = 0m;
            foreach (var row in chargeDetail)
            {
                tempCount++;
                // The first row starts the first group. An empty input never enters the loop and
                // yields no grouped lines.
                if (string.IsNullOrWhiteSpace(chargeCode))
                {
                    chargeCode = row.ChargeCode;
                    lastChargeDetail = row;
                }

                // A code change closes the previous group with the sum in temAmt. The code and
                // name come from the row that opened that group.
                if (!string.Equals(row.ChargeCode, chargeCode))
                {
                    newChargeParentDetail = new ChargeDetail
                    {
                        SortNo = nostep,
                        ChargeCode = lastChargeDetail.ChargeCode,
                        ChargeName = lastChargeDetail.ChargeName,
                        Unit = "项",
                        Std = temAmt,
                        Number = 1,
                        Amt = temAmt,
                        SelfAmt = 0,
                        Remark = "",
                    };
                    toatalAmt = toatalAmt + newChargeParentDetail.Amt;
                    newChargeDetailList.Add(newChargeParentDetail);

                    nostep++;
                    chargeCode = row.ChargeCode;
                    lastChargeDetail = row;
                    temAmt = 0m;
                }
                // The current row is added only after any group close and temAmt reset, so it
                // counts toward its own code's group.
                temAmt = temAmt + row.Amt;

                // The last row closes the final group here, because no later code change would
                // trigger the close.
                if (tempCount == chargeDetail.Count)
                {
                    newChargeParentDetail = new ChargeDetail
                    {
                        SortNo = nostep,
                        ChargeCode = row.ChargeCode,
                        ChargeName = row.ChargeName,
                        Unit = "项",
                        Std = temAmt,
                        Number = 1,
                        Amt = temAmt,
                        SelfAmt = 0,
                    };
                    toatalAmt = toatalAmt + newChargeParentDetail.Amt;
                    newChargeDetailList.Add(newChargeParentDetail);
                   
                }
            }

            // A gap between the instance field this.toatalAmt and the grouped sum is booked as one
            // "其他" line. The code is "c" for outpatient and "a" otherwise. With the example above
            // and a field of 10.5, the line carries 0.5.
            if (this.toatalAmt != toatalAmt)
            {
                var temptotalAmt = this.toatalAmt - toatalAmt;
                var remark = mzOrZy == SysConstant.MZ ? "c" : "a";

                var chargeDetailmodel = new ChargeDetail
                {
                   SortNo = nostep,
                   ChargeCode = remark,
                    ChargeName = "其他",
                    Unit = "",
                    Std = temptotalAmt,
                    Number = 1,
                    Amt = temptotalAmt * 1,
                    Remark = "存在舍位数据,按进一法收取",
                    SelfAmt = 0
                };

                newChargeDetailList.Add(chargeDetailmodel);
            }

            // Lines whose Amt is zero, negative or null are dropped. A negative "其他" difference
            // therefore never appears, and neither does a group whose null Amt made its sum null.
            return newChargeDetailList.Where(x => x.Amt > 0).ToList();
        }

    }
}
