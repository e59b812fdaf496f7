/*
 * Converts a dynamic sequence of fee detail rows, read by their Chinese member names, into a list
 * of ListDetail objects in input order. Each row's charge category code goes through GetChargeCode
 * with the mzOrZy flag, and its specification goes through SubSpecification with 20. Every item
 * gets SelfAmt 0 and a SortNo numbered from 1.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using Newtonsoft.Json.Linq;
using RenneZa.ThirdParty.Api;
using RenneZa.ThirdParty.Api.MedicalEleBill.Domain;
using RenneZa.Common.Util;
using System.Runtime.CompilerServices;
using RenneZa.ThirdParty.Api.MedicalEleBill.Request;
using RenneZa.ThirdParty.Api.MedicalEleBill.Response;
using RenneZa.ThirdParty.Api.MedicalEleBill;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.GuiZhou
{
    public partial class GzElectronicInvoicePlug : InvoiceBase
    {
        /// <summary>
        /// NoInlining keeps the JIT from folding this method into its callers, so it always runs as
        /// its own stack frame.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<ListDetail> GetListDetai(dynamic detailList, int mzOrZy)
        {
            // SortNo numbering starts here, so three rows get 1, 2 and 3. An empty detailList
            // returns an empty list.
            var rowIndex = 1;
            List<ListDetail> listDetails = new List<ListDetail>();
            foreach (var detail in detailList)
            {
                // The specification is read with ?., so a missing specification reaches
                // SubSpecification as null instead of throwing.
                ListDetail item = new ListDetail
                {
                    ListDetailNo = detail.序号,
                    ChargeCode = GetChargeCode(detail.费用类别代码.ToString(), mzOrZy),
                    ChargeName = detail.费用类别名称,
                    PrescribeCode = detail.医生开立项目代码,
                    ListTypeCode = detail.细目类别代码,
                    ListTypeName = detail.细目类别名称,
                    Code = detail.项目代码,
                    Name = detail.项目名称,
                    Form = detail.剂型名称,
                    Specification = SubSpecification(detail.规格描述?.ToString(), 20),
                    Unit = detail.计价单位,
                    Std = NumberUtil.ToDecimal(detail.单价),
                    Number = NumberUtil.ToDecimal(detail.数量),
                    Amt = NumberUtil.ToDecimal(detail.合计金额),
                    SelfAmt = 0,
                    Remark = detail.备注,
                    Chrgtype = detail.类型,
                    SortNo = rowIndex, // 确保唯一确定 , 且 需要从小 到大 递增 
                };
                listDetails.Add(item);
                // The counter advances only after the item is added, so SortNo always matches the
                // row's position counted from 1.
                rowIndex++;
            }
            return listDetails;
        } 
    }
}
