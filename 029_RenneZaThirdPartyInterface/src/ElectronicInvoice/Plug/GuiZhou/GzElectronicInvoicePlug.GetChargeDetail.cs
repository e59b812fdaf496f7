/*
 * Builds inpatient invoice operations and an invoice detail list for a Guizhou electronic invoice
 * plug. Inpatient settlement undo reuses the outpatient undo. Printing either opens the invoice
 * image in a browser or prints a voucher, depending on a system parameter. GetChargeDetail turns
 * raw charge rows into one line per charge code. It then adds a balancing line when the grouped
 * sum differs from toatalAmt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Interface.Utils;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.GuiZhou
{
    public partial class GzElectronicInvoicePlug : InvoiceBase
    {
        #region 方法

        /// <summary>
        /// 撤销结算
        /// </summary>
        /// <param name="invoice"></param>
        /// <returns></returns>
        public override InvoiceTable ZyJieSuanUndo(ReturnInvoiceInfo invoice)
        {
            // Inpatient undo has no separate logic here: the outpatient path handles both.
            return MzJieSuanUndo(invoice);
        }

        /// <summary>
        /// 打印发票
        /// </summary>
        /// <param name="invoice"></param>
        public override void ZyPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false)
        {
            if (invoice == null || invoice.InvoiceTable == null)
            {
                return;
            }
            // The parameter value "1" selects showing the hosted invoice picture; any other value,
            // including empty, falls back to the printed voucher.
            string e_n_type = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100116, "", false);
            if(string.Equals(e_n_type,"1"))
            {
                // Without a picture URL nothing is shown, and there is no voucher fallback.
                if(string.IsNullOrWhiteSpace(invoice.InvoiceTable.PictureUrl)) { return; }
                WdCommUtil.OpenChromeBrowserUrl(invoice.InvoiceTable.PictureUrl);
            }
            else
            {
                BillReportUtil.PrintBillVoucher(invoice, SysConstant.ZY,isShowPreview);
            }
        }
        #endregion

        /// <summary>
        /// 获取新电子发票明细
        /// 按收费项目聚合
        /// </summary>
        /// <param name="mzOrZy">SysConstant.MZ 或 SysConstant.ZY</param>
        /// <returns></returns>
        private List<ChargeDetail> GetChargeDetail(dynamic detailList, int mzOrZy)
        {
            // Every grouped line uses a count of 1, so Std and Amt of each line are equal.
            int invoiceDivided = 1;
            List<ChargeDetail> list = new List<ChargeDetail>();
            foreach (var x in detailList)
            {
                // Each source row becomes a line whose code is mapped per outpatient or inpatient.
                // The f_spec remark is kept only here and is not carried into the grouped lines.
                ChargeDetail detail = new ChargeDetail
                {
                    ChargeCode = GetChargeCode(x.p_code.ToString(), mzOrZy),
                    ChargeName = x.p_name,
                    Unit = "次",
                    Amt = NumberUtil.GetAmount(x.f_money),
                    SelfAmt = 0,
                    Remark = x.f_spec,
                };
                list.Add(detail);
            }

            // Descending sort puts equal codes next to each other, which the single-pass grouping
            // below relies on.
            var sortDetail = list.OrderByDescending(h => h.ChargeCode);
            //分组
            string flagClass = "";
            List<ChargeDetail> chargeList = new List<ChargeDetail>();
            ChargeDetail addDetail = null;
            ChargeDetail oldDetail = null;
            int sortNumber = 1;
            decimal? totalAmt = 0;
            int i = 0;
            decimal? totalStd = 0;
            foreach (var x in sortDetail)
            {
                //记录当前累加值，最后求差赋值到汇总次进行平衡校正
                i++;

                if (string.IsNullOrWhiteSpace(flagClass))
                {
                    flagClass = x.ChargeCode;
                    oldDetail = x;
                }

                // A code change closes the previous group, named after its first row. For example,
                // sorted rows B=3, A=10, A=5 emit B with 3 when the first A arrives.
                if (!string.Equals(x.ChargeCode, flagClass))
                {
                    addDetail = new ChargeDetail
                    {
                        SortNo = sortNumber,
                        ChargeCode = oldDetail.ChargeCode,
                        ChargeName = oldDetail.ChargeName,
                        Unit = "次",
                        Std = totalStd,
                        Number = invoiceDivided,
                        Amt = totalStd,
                        SelfAmt = 0,
                        Remark = ""
                    };
                    totalAmt += addDetail.Amt;
                    addDetail.Remark = "";
                    chargeList.Add(addDetail);
                    sortNumber++;
                    flagClass = x.ChargeCode;
                    oldDetail = x;
                    totalStd = 0;
                }

                totalStd += x.Amt;

                // The last row closes the final group, which is A with 15 in the example, giving
                // totalAmt 18.
                if (i == sortDetail.Count())
                {
                    addDetail = new ChargeDetail
                    {
                        SortNo = sortNumber,
                        ChargeCode = x.ChargeCode,
                        ChargeName = x.ChargeName,
                        Unit = "次",
                        Std = totalStd,
                        Number = invoiceDivided,
                        Amt = totalStd,
                        SelfAmt = 0
                    };
                    totalAmt += addDetail.Amt;
                    chargeList.Add(addDetail);
                }
            }

            // If toatalAmt were 18.5, a 汇总 line of 0.5 is added so the lines add up to it. With
            // empty input, this line alone can result.
            if (toatalAmt!= totalAmt)
            {
                var chabu = toatalAmt - totalAmt;
                ChargeDetail hzDetail = new ChargeDetail
                {
                    SortNo = sortNumber,
                    ChargeCode = (mzOrZy == SysConstant.MZ) ? "42" : "13",
                    ChargeName = "汇总",
                    Unit = "",
                    Std = chabu,
                    Number = invoiceDivided,
                    Amt = (chabu) * invoiceDivided,
                    SelfAmt = 0,
                    Remark = "补平差异"
                };
                chargeList.Add(hzDetail);
            }


            // Lines whose amount is zero, including groups that net to zero, are dropped from the
            // result.
            return chargeList.Where(x => x.Amt != 0).ToList();
        }
    }
}
