using System.Collections.Generic;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.MenZhen
{
    /// <summary>
    /// The names the charging desk's after-settlement step (MenZhenShouFeiViewModel.JieSuanAfter: invoice,
    /// charge list and prescription prints, insurance slip) reads, taken from the settled visit and the
    /// settlement record the settlement screens filled in.
    /// </summary>
    public static class MzSettlementAfterKeys
    {
        public static void Fill(Dictionary<string, object> param, dynamic visit, object patientTypeName, object operatorName)
        {
            var settlement = param[MzSetttlementProper._MZ_SETTLEMENT] as MzSettlement;
            // The self-pay reply gives the settlement id under its own node; the insured one leaves it on the record.
            param.TryGetValue(FeeCostViewRow.TABLE_NAME, out object settlementId);
            param["id"] = (settlementId ?? settlement.Id ?? "").ToString();
            param["kbill_n"] = settlement.InvoiceNo ?? "";
            param["kcasename"] = Text(visit.Name);
            param["shenfen_no"] = Text(visit.IDNo);
            param["ksex"] = Text(visit.Sex);
            param["nl"] = Text(visit.Age);
            param["mobile_no"] = Text(visit.Telephone);
            param["creditNo"] = Text(visit.CardNo);
            param["brxzname"] = patientTypeName ?? "";
            param["real_money"] = settlement.ShiShouMoney ?? 0m;
            param["yb_dwmc"] = (param.TryGetValue(MzSetttlementProper.YB_PATIENT, out object ybPatient) ? (ybPatient as YBPatient)?.WorkUnit : null) ?? "";
            // No field of the visit or the record names the unit code: the print gets it empty.
            param["CCKUnitCode"] = "";
            param["operatorname"] = operatorName ?? "";
            // The insurance slip's personal number, which the insured screen writes as "personCode".
            param[KeyConst.KEY_YB_GRBH] = settlement.PersonCode ?? "";
        }

        private static string Text(object value)
        {
            return value?.ToString() ?? "";
        }
    }
}
