/*
 * Builds the case summary on an upload's dynamic CaseInfo object from the insurance properties,
 * the cost list and the settlement data. BuildCaseCostDetail works in a fixed order. It fills the
 * person code and the amounts first, then the dates, then the payment map from the settlement "vn"
 * JSON. When NeedConvertDict is set, it finally maps field codes through dictionaries and turns
 * the person code into an insured-place code.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.Models.Db;
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.Common;
using System.Runtime.CompilerServices;
using System.Collections;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.HeiLongJiang
{
    /// <summary>
    /// 东软接口
    /// </summary>
    public partial class RaldaVioYbPlug : YBBase
    {

        /// <summary>
        /// 构建病例信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void BuildCaseCostDetail(YBUploadCostDetail detail)
        {
            // A null detail is rejected before any field is touched, so callers get a message
            // instead of a null dereference.
            if (detail == null)
            {
                throw new Exception("费用清单数据不能为空！");
            }

            dynamic CaseInfo = detail.CaseInfo;

            var YBCostProperties = detail.YBCostProperties;

            // Id keeps the raw "grbh" code here, because the type checks near the end compare
            // against these raw codes before the code is mapped.
            CaseInfo.Id = detail.YBProperties["grbh"];

            // An amount whose key is missing, empty or unparsable stays zero, since TryParse
            // writes zero when it fails.
            decimal CostMedinsPayAmount = new decimal();
            decimal CostActpayAmount = new decimal();
            decimal CostactOwnpay = new decimal();
            if (YBCostProperties.ContainsKey("mzfy"))
            {
                if (!string.IsNullOrEmpty(YBCostProperties["mzfy"]?.ToString()))
                {
                    decimal.TryParse(YBCostProperties["mzfy"].ToString(), out CostMedinsPayAmount);
                }
            }
            if (YBCostProperties.ContainsKey("grzfy"))
            {
                if (!string.IsNullOrEmpty(YBCostProperties["grzfy"]?.ToString()))
                {
                    decimal.TryParse(YBCostProperties["grzfy"].ToString(), out CostActpayAmount);
                }
            }
            if (YBCostProperties.ContainsKey("gryp"))
            {
                if (!string.IsNullOrEmpty(YBCostProperties["gryp"]?.ToString()))
                {
                    decimal.TryParse(YBCostProperties["gryp"].ToString(), out CostactOwnpay);
                }
            }

            // With gryp=100, mzfy=30 and grzfy=20, MedMedinsPayAmount is 100-(30+20)=50 and
            // MedicalExpenselimit is 50.
            CaseInfo.MedMedinsPayAmount = CostactOwnpay - (CostMedinsPayAmount + CostActpayAmount);
            CaseInfo.MedicalExpenselimit = CostMedinsPayAmount + CostActpayAmount;


            // When a cost list exists, its totals replace both header-based values set just above;
            // only CostactOwnpay from "gryp" is kept.
            if (detail.YbCostList != null)
            {

                decimal CostMedinsPayAmountYbCostList = new decimal();
                decimal DrugAmount = new decimal();
                decimal CostactOwnpayYbCostList = new decimal();

                for (int i = 0; i < detail.YbCostList.Count; i++)
                {

                    // A null amount on an item counts as zero. CostMedinsPayAmount is reused here,
                    // so the value parsed from "mzfy" is lost after the loop.
                    DrugAmount = ((dynamic)detail.YbCostList[i]).CostActpayAmount != null ? (decimal)((dynamic)detail.YbCostList[i]).CostActpayAmount : decimal.Zero;
                    CostMedinsPayAmount = ((dynamic)detail.YbCostList[i]).CostMedinsPayAmount != null ? (decimal)((dynamic)detail.YbCostList[i]).CostMedinsPayAmount : decimal.Zero;
                    CostMedinsPayAmountYbCostList = CostMedinsPayAmountYbCostList + DrugAmount;
                    CostactOwnpayYbCostList = CostactOwnpayYbCostList + CostMedinsPayAmount;

                }
                // An empty list gives a limit of zero and leaves MedMedinsPayAmount equal to the
                // "gryp" amount.
                CaseInfo.MedicalExpenselimit = CostMedinsPayAmountYbCostList + CostactOwnpayYbCostList;
                CaseInfo.MedMedinsPayAmount = CostactOwnpay - (CostMedinsPayAmountYbCostList + CostactOwnpayYbCostList);

            }

            CaseInfo.CaseNum = "";
            CaseInfo.CaseMane = FormatValue(CaseInfo.CaseMane, CaseInfo.CaseMane);
            if (!string.IsNullOrEmpty(CaseInfo.DiagName))
            {
                CaseInfo.DiagCode = FormatCode(CaseInfo.DiagName);
                CaseInfo.DescribInfo = FormatValue(CaseInfo.DiagName);
            }
            // These keys are read without the ContainsKey guard used for the amounts above.
            CaseInfo.DiagData = YBCostProperties["jzksRq"];
            CaseInfo.DiagEndDate = YBCostProperties["jzjsRq"];
            CaseInfo.ResideDate = YBCostProperties["ryRq"];
            CaseInfo.OutPlace = YBCostProperties["cydd"];
            CaseInfo.SettleDate = YBCostProperties["jsRq"];
            CaseInfo.OperatorName = YBCostProperties["czyxm"];

            // Inpatient settlement properties are used when present; otherwise the outpatient ones
            // supply the "vn" JSON.
            var vnList = detail.ZyYBJieSuanProperties != null ? detail.ZyYBJieSuanProperties.Find(t => t.Name == "vn").Value : detail.MzYBJieSuanProperties.Find(t => t.Name == "vn").Value;
            Dictionary<string, string> yePaye = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(vnList))
            {
                JArray jArray = JsonConvert.DeserializeObject<JArray>(vnList);

                foreach (var item in jArray)
                {

                    // Each payment name is mapped through the "vn" dictionary to become the PayMap
                    // key, and its "_t_copy_clr_1" value becomes the amount. A later item with the
                    // same mapped key overwrites the earlier one.
                    var vn2 = GetFieldValueByKey("vn", item.Value<string>("vn"));
                    yePaye[vn2] = item.Value<string>("_t_copy_clr_1");

                    // The personal-account and cash entries are also copied to AccountPay and
                    // CashPay, using the raw names before mapping.
                    if ("个人账户".Equals(item.Value<string>("vn")))
                    {
                        CaseInfo.AccountPay = item.Value<string>("_t_copy_clr_1");
                    }
                    else if ("现金".Equals(item.Value<string>("vn")))
                    {
                        CaseInfo.CashPay = item.Value<string>("_t_copy_clr_1");
                    }
                }
            }

            detail.PayMap = yePaye;

            if (detail.NeedConvertDict)
            {
                HashSet<string> err = new HashSet<string>();
                // An entry "FIELD:DICT" converts FIELD through dictionary DICT, so
                // "VIP_ROOM:VIPROOM" uses key VIP_ROOM with dictionary VIPROOM. An entry with no
                // colon uses its own name as both key and dictionary.
                err.Add("VIP_ROOM:VIPROOM");
                err.Add("INPT_OPER_BED");
                err.Add("RESITRN_SETL_FLAG");
                err.Add("BALABCE_INHOSP_CHAG");
                err.Add("BALABCE_INHOSP_SUGACAT_CHAG");
                err.Add("INPT_BERTH_ALAT_CHAG_FLAG");
                err.Add("SP_INFEPRICE_MBCHG_FLAG");
                err.Add("SPCL_FLAG");
                err.Add("AFTER_RECP_STAS");
                err.Add("CLAIMS_DATA_REFUSE_REASON");
                // This is the same object as CaseInfo, viewed as a dictionary so fields can be
                // looked up by string key.
                IDictionary<string, object> CaseInfoDict = detail.CaseInfo;
                foreach (var it in err)
                {
                    var key = it.ToUpper();
                    var values = it;
                    if (it.Contains(":"))
                    {
                        var stemp = it.Split(':');
                        key = stemp[0].ToUpper();
                        values = stemp[1];
                    }

                    // Fields that are absent or empty keep their value unchanged.
                    if (CaseInfoDict.ContainsKey(key))
                    {
                        if (!string.IsNullOrEmpty(CaseInfoDict[key]?.ToString()))
                        {
                            CaseInfoDict[key] = GetFieldValueByKey(values, CaseInfoDict[key]?.ToString());
                        }
                    }
                }

                if (!string.IsNullOrEmpty(CaseInfoDict["Id"]?.ToString()))
                {
                    if (object.Equals("WY", CaseInfoDict["Id"]))
                    {
                        CaseInfoDict["InwHospTypeNo"] = "31";
                        CaseInfoDict["SpcHospTypeNo"] = "";
                        CaseInfoDict["HouseArrTypeNo"] = "";
                    }
                    else if ("A005,A008,A007,A009,A017,A018,".Contains(CaseInfoDict["Id"].ToString() + ","))
                    {
                        CaseInfoDict["InwHospTypeNo"] = "32";
                        CaseInfoDict["SpcHospTypeNo"] = "";
                        CaseInfoDict["HouseArrTypeNo"] = "";
                    }
                    // The lookup replaces the raw person code only after the type checks above
                    // have used it.
                    CaseInfoDict["Id"] = YBInsuplcMap.InsuplcMap[CaseInfoDict["Id"].ToString()];
                }

                // When the electronic-invoice parameter is not "1", both hospitalization fields
                // are sent empty.
                if (RenneZa.His.Common.HisUtils.GetElectronicInvoiceParam() != "1")
                {
                    CaseInfoDict["Hospitalized"] = "";
                    CaseInfoDict["HospzDatetimeDiag"] = "";
                }

            }
        }


    }
}
