/*
 * Supplies the inpatient side of the Guizhou electronic invoice plugin. Undoing an inpatient
 * settlement reuses the outpatient undo. Printing either opens the invoice image URL in a browser
 * or prints a report voucher, depending on a system parameter. GetChargeDetail turns raw dynamic
 * fee rows into one summed line per charge code and checks the sum against the toatalAmt field.
 * Any gap becomes an extra balancing line before rows whose amount is not positive are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Model;
using RenneZa.ThirdParty.Interface.Utils;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.GuiZhou
{
    public partial class GzHxElectronicInvoicePlug : InvoiceBase
    {
        #region 结算-撤销结算

        /// <summary>
        /// 撤销结算 住院
        /// </summary>
        /// <param name="invoice">发票</param>
        /// <returns>发票实体</returns>
        public override InvoiceTable ZyJieSuanUndo(ReturnInvoiceInfo invoice)
        {
            // Inpatient undo has no logic of its own; the result is whatever the outpatient undo
            // returns for the same invoice.
            return MzJieSuanUndo(invoice);
        }

        #endregion


        #region 发票打印  

        public override void ZyPrintInvoice(InvoiceInfo invoice, bool isShowPreview = false)
        {
            if (invoice == null || invoice.InvoiceTable == null)
                return;
            // Parameter value "2" opens the invoice image in a browser; any other value, including
            // the empty default, prints through the report utility with the inpatient flag.
            if (HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100116, "") == "2")
            {
                // With no image URL, nothing is opened and no report is printed either.
                if (string.IsNullOrWhiteSpace(invoice.InvoiceTable.PictureUrl))
                    return;
                WdCommUtil.OpenChromeBrowserUrl(invoice.InvoiceTable.PictureUrl);
            }
            else
            {
                BillReportUtil.PrintBillVoucher(invoice, SysConstant.ZY, isShowPreview);
            }
        }

        #endregion

        /// <summary>
        /// Expected invoice total read by GetChargeDetail; when it differs from the sum of the
        /// grouped lines, the difference is added as a balancing line.
        /// </summary>
        private decimal? toatalAmt;


        #region 获取费用明细

        /// <summary>
        /// 获取费用明细
        /// </summary>
        /// <param name="detailList"></param>
        /// <param name="mzOrZy"></param>
        /// <returns></returns>
        private List<ChargeDetail> GetChargeDetail(dynamic detailList, int mzOrZy)
        {
            int number = 1; //数量
            int step = 1; //当前步骤
            var listChageCode = new List<ChargeDetail>();  //明细列表
            // Each raw row becomes one line whose code is mapped through GetChargeCode for the
            // outpatient or inpatient side; quantity and standard price are only set after
            // grouping.
            foreach (dynamic temp in detailList)
            {
                var chargeDetail = new ChargeDetail
                {
                    ChargeCode = GetChargeCode(temp.colname.ToString(), mzOrZy),
                    ChargeName = temp.name,
                    Unit = "盒",
                    Amt = NumberUtil.ToDecimal(temp.amt),
                    SelfAmt = 0,
                    Remark = temp.ylfzm,
                };
                listChageCode.Add(chargeDetail);
            }

            // Descending order puts equal codes next to each other, so the loop below can sum a
            // group by watching for the code to change.
            var chargeDetailOrderBy = listChageCode.OrderByDescending(x => x.ChargeCode);  //先排序，根据项目代码倒序


            var tempChargeCode = "";
            var list = new List<ChargeDetail>() { };  //汇总后列表
            ChargeDetail tempEntity = null;
            // Holds the first line of the current group and supplies the code and name for its
            // summed line.
            ChargeDetail xxh = null;
            decimal? std = 0;

            decimal? amt = 0;
            var index = 0;
            // Example: rows B=5, B=3, A=10 arrive as B, B, A. The change to A emits B with Std and
            // Amt 8 and SortNo 1. The last row then emits A with 10 and SortNo 2, giving amt 18.
            foreach (var entity in chargeDetailOrderBy)
            {
                index++;
                //第一次时查询
                if (string.IsNullOrWhiteSpace(tempChargeCode))
                {
                    tempChargeCode = entity.ChargeCode;
                    xxh = entity;
                }

                if (!Equals(entity.ChargeCode, tempChargeCode))
                {
                    tempEntity = new ChargeDetail
                    {
                        SortNo = step,
                        ChargeCode = xxh.ChargeCode,
                        ChargeName = xxh.ChargeName,
                        Unit = "盒",
                        Std = std,
                        Number = number,
                        Amt = std,
                        SelfAmt = 0,
                        Remark = ""
                    };
                    amt += tempEntity.Amt;
                    list.Add(tempEntity);
                    step = step + 1;
                    tempChargeCode = entity.ChargeCode;
                    xxh = entity;
                    // std is cleared after emitting, so the current entity's amount, added just
                    // below, starts the next group.
                    std = 0;
                }

                std += entity.Amt;

                //最后一次
                if (index == chargeDetailOrderBy.Count())
                {
                    tempEntity = new ChargeDetail
                    {
                        SortNo = step,
                        ChargeCode = entity.ChargeCode,
                        ChargeName = entity.ChargeName,
                        Unit = "盒",
                        Std = std,
                        Number = number,
                        Amt = std,
                        SelfAmt = 0
                    };
                    amt += tempEntity.Amt;
                    list.Add(tempEntity);
                }

            }
            // Example: toatalAmt 20 against amt 18 adds a line of 2. A null toatalAmt makes xe
            // null, and that line is then removed by the filter below.
            if (toatalAmt != amt)
            {
                var xe = toatalAmt - amt;
                tempEntity = new ChargeDetail
                {
                    SortNo = step,
                    ChargeCode = mzOrZy == SysConstant.MZ ? "MZFY001" : "ZYFY001",
                    ChargeName = "优惠低价费用",
                    Unit = "",
                    Std = xe,
                    Number = number,
                    Amt = xe * number,
                    SelfAmt = 0,
                    Remark = "不属于报销项目"
                };
                list.Add(tempEntity);
            }
            //过滤掉报销金额为0和负数的数据
            listChageCode = list.Where(e => e.Amt > 0).ToList();

            // Rows with zero, negative or null amounts have been removed, so a negative balancing
            // line never reaches the caller.
            return listChageCode;
        }
        #endregion
    }
}
