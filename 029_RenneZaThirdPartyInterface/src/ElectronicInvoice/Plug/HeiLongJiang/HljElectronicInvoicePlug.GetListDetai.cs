/*
 * Turns each record of a dynamically typed charge-detail list into a ListDetail by copying fields
 * by name, converting price, count and amount to decimal, and numbering entries by position from
 * 1. The charge code goes through GetChargeCode with the mzOrZy flag, and the specification
 * through SubSpecification with 20.
 */
using RenneZa.Common.Util;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using System.Collections.Generic;
using RenneZa.Common;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    /// <summary>
    /// 黑龙江省电子票据服务
    /// </summary>
    public partial class HljElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// 获取收费明细
        /// </summary>
        /// <param name="detailList"></param>
        /// <param name="mzOrZy"></param>
        /// <returns></returns>
        private List<ListDetail> GetListDetai(dynamic detailList, int mzOrZy)
        {
            List<ListDetail> list = new List<ListDetail>();
            // Running sequence number that only grows, so SortNo follows the order of detailList.
            int sortNo = 1;

            foreach (var detail in detailList)
            {
                ListDetail l = new ListDetail();
                l.ListDetailNo = detail.VISITDETAIL_CODE;
                // ToString is called on the dynamic value, so a null charge code fails at runtime
                // binding instead of passing null on.
                l.ChargeCode = GetChargeCode(detail.MZ_CHARGE_CODE.ToString(), mzOrZy);
                l.ChargeName = detail.MZ_CHARGE_NAME;
                l.PrescribeCode = detail.MZ_PRESCRIBLES_CODE;
                l.ListTypeCode = detail.DISCIPLINE_KIND_CODE;
                l.ListTypeName = detail.DISCIPLINE_KIND_NAME;
                l.Code = detail.YBSTD_CODE;
                l.Name = detail.YBSTD_NAME;
                l.Form = detail.PHARMACEUTICAL_FORM_CODE;
                // The same null rule applies to the specification.
                l.Specification = SubSpecification(detail.YBSTD_SPEC.ToString(), 20);
                l.Unit = detail.YBSTD_QTY_UNIT;
                l.Std = NumberUtil.ToDecimal(detail.MZ_CHARGE_STEP_PRICE);
                l.Number = NumberUtil.ToDecimal(detail.MZ_PRESDETAIL_CNT);
                l.Amt = NumberUtil.ToDecimal(detail.MZ_FEEDETAIL_AMOUNT);
                // The self-paid amount is always sent as zero, whatever the record holds.
                l.SelfAmt = 0;
                l.Remark = detail.Remark;
                l.Chrgtype = detail.YBSTD_CHARGE_RATE;
                // For three records, SortNo becomes 1, 2 and 3 in order.
                l.SortNo = sortNo;
                list.Add(l);
                sortNo++;
            }
            return list;
        }
    }
}
