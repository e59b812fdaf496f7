/*
 * Builds the inpatient-only extension entries for an electronic invoice by copying fields of a
 * settlement object into a new list of ExtendInfo name-value pairs. The settlement is dynamic, so
 * every field is looked up by name at run time rather than checked at compile time. The entries
 * come out in the fixed order in which they are added below.
 */
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Security.Cryptography;
using RenneZa.ThirdParty.Api.Busi.BSNonTaxAndBill.Domain;
using RenneZa.ThirdParty.Interface.ElectronicInvoice.Interface;
using RenneZa.His.Common;
using RenneZa.Common;

namespace RenneZa.ThirdParty.Interface.ElectronicInvoice.Plug.HeiLongJiang
{
    /// <summary>
    /// 中软电子发票解决方案
    /// </summary>
    public partial class HljElectronicInvoiceV1Plug : InvoiceBase
    {
        /// <summary>
        /// 获取住院独有的扩展信息
        /// </summary>
        /// <param name="settlement"></param>
        /// <returns></returns>
        private List<ExtendInfo> GetZyExtendInfos(dynamic settlement)
        {
            // A new list is created on each call, so the caller owns it and can change it without
            // affecting other invoices.
            List<ExtendInfo> extendInfos = new List<ExtendInfo>();

            ExtendInfo extendInfo = new ExtendInfo();
            extendInfo = new ExtendInfo();
            extendInfo.InfoName = "患者住院号";
            // Values are copied as read, with no null or range check; a member the runtime object
            // lacks fails at this point, not at compile time.
            extendInfo.InfoValue = settlement.Brzyh;
            extendInfos.Add(extendInfo);

            extendInfo = new ExtendInfo();
            extendInfo.InfoName = "开始日期";
            extendInfo.InfoValue = settlement.Mzksrq;
            extendInfos.Add(extendInfo);

            extendInfo = new ExtendInfo();
            extendInfo.InfoName = "餐费";
            extendInfo.InfoValue = settlement.Cfje;
            extendInfos.Add(extendInfo);

            extendInfo = new ExtendInfo();
            extendInfo.InfoName = "卫生材料费";
            extendInfo.InfoValue = settlement.Wsclf;
            extendInfos.Add(extendInfo);

            extendInfo = new ExtendInfo();
            extendInfo.InfoName = "床位费";
            extendInfo.InfoValue = settlement.Cwf;
            extendInfos.Add(extendInfo);

            extendInfo = new ExtendInfo();
            extendInfo.InfoName = "护理费";
            extendInfo.InfoValue = settlement.hlf;
            extendInfos.Add(extendInfo);

            extendInfo = new ExtendInfo();
            extendInfo.InfoName = "西药费";
            extendInfo.InfoValue = settlement.Xyf;
            extendInfos.Add(extendInfo);

            extendInfo = new ExtendInfo();
            extendInfo.InfoName = "中草药费";
            extendInfo.InfoValue = settlement.Zcyf;
            extendInfos.Add(extendInfo);

            extendInfo = new ExtendInfo();
            extendInfo.InfoName = "中成药费";
            // Zcyf above and zcyf here are bound as two separate member names, so renaming either
            // one on the settlement side changes which amount appears under which label.
            extendInfo.InfoValue = settlement.zcyf;
            extendInfos.Add(extendInfo);

            extendInfo = new ExtendInfo();
            extendInfo.InfoName = "诊查费";
            extendInfo.InfoValue = settlement.ZCF;
            extendInfos.Add(extendInfo);

            extendInfo = new ExtendInfo();
            extendInfo.InfoName = "检查费";
            extendInfo.InfoValue = settlement.Jcf;
            extendInfos.Add(extendInfo);

            extendInfo = new ExtendInfo();
            extendInfo.InfoName = "检验费";
            extendInfo.InfoValue = settlement.jyf;
            extendInfos.Add(extendInfo);

            extendInfo = new ExtendInfo();
            extendInfo.InfoName = "其他费用";
            // Unlike the other entries, this value goes through a string into
            // NumberUtil.ToDecimal; the ?. passes null instead of throwing when Qtsfje is null.
            extendInfo.InfoValue = RenneZa.Common.Util.NumberUtil.ToDecimal(settlement.Qtsfje?.ToString()).ToString();
            extendInfos.Add(extendInfo);

            // On success the list always holds thirteen entries in the order added; if any lookup
            // throws, no partial list is returned.
            return extendInfos;
        }
    }

}
