/*
 * Turns a dynamic sequence of bill rows into ListDetail records for the Dalian medical e-bill,
 * numbering them in input order; mzOrZy picks which self-pay ratio goes into each record's remark.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RenneZa.ThirdParty.Api.MedicalEleBill;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.ThirdParty.Interface.ElectronicInvoice;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.Common.Util;
using System.Runtime;






namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.LiaoNing
{
    /// <summary>
    /// 辽宁大连智慧医疗平台医保电子票据
    /// </summary>
    public partial class DlElectronicInvoiceV1Plug : InvoiceBase
    {
        /// <summary>
        /// 获取明细列表
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private List<ListDetail> GetListDetai(dynamic detailList, int mzOrZy)
        {
            List<ListDetail> listDetails = new List<ListDetail>();

            // Sort numbers start at 1, so three rows get SortNo 1, 2 and 3.
            int i = 1;
            // An empty sequence yields an empty list, and every row must expose the members read
            // below, since they are bound at run time.
            foreach (var s in detailList)
            {
                // When mzOrZy is 1 the remark uses MzSelfRatio, otherwise ZySelfRatio; a ratio of
                // 0.25 becomes 25 times the percent sign's base, written as "25%".
                listDetails.Add(new ListDetail()
                {
                    ListDetailNo = s.ListDetailNo,
                    ChargeCode = GetChargeCode(s.ChargeItemID.ToString(), mzOrZy),
                    ChargeName = GetChargeName(s.ChargeItemID.ToString(), mzOrZy),
                    PrescribeCode = s.PrescriptionID,
                    ListTypeCode = s.ListTypeCode,
                    ListTypeName = s.ListTypeName,
                    Code = s.ItemID,
                    Name = s.ItemName,
                    Form = s.HisDrugForm,
                    Specification = SubSpecification(s.Spec?.ToString(), 20),
                    Unit = s.Unit,
                    Std = NumberUtil.ToDecimal(s.Price),
                    Number = NumberUtil.ToDecimal(s.Amount),
                    Amt = NumberUtil.ToDecimal(s.TotAmount),
                    SelfAmt = NumberUtil.ToDecimal(s.BusAmount, 0),
                    Remark = mzOrZy == 1 ? string.Format("{0}%", NumberUtil.ToDecimal(s.MzSelfRatio, 0) * 100) : string.Format("{0}%", NumberUtil.ToDecimal(s.ZySelfRatio, 0) * 100),
                    Chrgtype = s.Chrgtype,// 费用类型              
                    SortNo = i
                });
                // Incremented after each add so the numbering follows the input order.
                ++i;
            }
            return listDetails;
        }
    }
}
