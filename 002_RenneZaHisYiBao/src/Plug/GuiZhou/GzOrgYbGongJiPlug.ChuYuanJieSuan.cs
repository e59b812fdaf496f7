/*
 * Runs the base discharge settlement and, when the patient still owes cash afterwards, settles
 * that remainder a second time through GongJi. The request is a YBGongJi built from the patient
 * record and the base result. The response is read as JSON when AutherAreaType is 0 or 3, and as
 * XML otherwise. Either form is mapped into a second YBZhuYuanJieSuan, whose amounts are merged
 * into the base model and whose summary row is appended to Jsxx01List. Results are also written to
 * the patient's indexer under keys such as YBGongJi, JieSuanId, HasDoGongJi and the
 * gongji-prefixed keys, so later steps can read them.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州公共机制医保 - 医保异地就诊
    /// </summary>
    public partial class GzOrgYbGongJiPlug : GzOrgYbMzYdPlug
    {

        /// <summary>
        /// The attribute stops the JIT from inlining this override, so it always keeps its own
        /// stack frame.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override YBZhuYuanJieSuan ChuYuanJieSuan(YBZhuYuanPatient patient, bool isYuJieSuan)
        {
            // The base settlement must run first, because its identifiers and amounts become the
            // Init* fields of the request. The same model instance is changed in place further
            // down and is then returned.
            var model = base.ChuYuanJieSuan(patient, isYuJieSuan);
            // With no cash left to pay, there is nothing for the second settlement to cover. The
            // base result is returned unchanged, and the patient is not marked with IsGongJi.
            if (model.GeRenCash <= 0)
            {
                return model;
            }
            // Any failure in building, sending or parsing ends in the catch below and is rethrown
            // with the original exception kept as its inner exception.
            try
            {
                // A YBGongJi stored earlier under the patient's "YBGongJi" key replaces this fresh
                // instance. Values set on that stored object, such as IsUse, therefore carry over
                // into this call.
                YBGongJi yBGongJi = new YBGongJi();
                if (patient.SourceData.ContainsKey("YBGongJi"))
                {
                    yBGongJi = patient["YBGongJi"] as YBGongJi;
                }
                // A pre-settlement always sends the request. A real settlement sends it only when
                // IsUse is set on the YBGongJi.
                if (isYuJieSuan || yBGongJi.IsUse)
                {
                    yBGongJi.UserNo = patient.YiBaoPatientId;
                    yBGongJi.UserInsuAdmdvs = patient.InsuplcAdmdvs;
                    yBGongJi.UserName = patient.PatientName;
                    yBGongJi.IptOtpNo = patient.ZhuYuanNo;
                    // Doctor and department codes are looked up by HIS id. The empty second
                    // argument is passed to the lookup unchanged.
                    yBGongJi.AtddrNo = FindYBCodeById(patient.ZhuYuanDoctorId, "");
                    yBGongJi.DrName = patient.ZhuYuanDoctor;
                    yBGongJi.DrCertno = HisUtils.FindDoctorCardNoById(patient.ZhuYuanDoctorId, "");
                    // Both the code and the name prefer the discharge department and fall back to
                    // the admission department.
                    yBGongJi.DeptCode = FindDeptYBCodeById(patient.ChuYuanKeShi ?? patient.RuYuanKeShi);
                    yBGongJi.DeptName = string.IsNullOrWhiteSpace(patient.ChuYuanKeShi) ? patient.RuYuanKeShiName : patient.ChuYuanKeShiName;
                    yBGongJi.MainCondDscr = patient.BingQing;
                    yBGongJi.DiseCodg = patient.ChuYuanZhenDuanCode;
                    yBGongJi.DiseName = patient.ChuYuanZhenDuan;
                    // The Init* fields describe the base settlement this request builds on: its
                    // visit and settlement ids, certificate, medical type, total cost, account pay
                    // and remaining cash.
                    yBGongJi.InitMdtrtId = model.YiBaoId;
                    yBGongJi.InitSetlId = model.JieSuanId;
                    yBGongJi.InitCertno = model.IDNo;
                    yBGongJi.InitMedType = model.YBPayType;
                    yBGongJi.InitMedfeeSumamt = model.Cost;
                    // Slot 12 of the base result's RNArray is sent as the fund pay total.
                    yBGongJi.InitFundPaySumamt = model.RNArray[12];
                    yBGongJi.InitAcctPay = model.YBGeRenCost;
                    yBGongJi.InitCashPayamt = model.GeRenCash;
                    // Fixed batch number "12". The same value is later stored in
                    // patient["HasDoGongJi"], Rc17 and RCArray[7].
                    yBGongJi.ChrgBchno = "12";
                    // Medical type "21" is passed to GetZyJs01 in both branches. In the XML branch
                    // it also becomes the result's YBPayType.
                    yBGongJi.AutherMedType = "21";
                    List<dynamic> DiagList = new List<dynamic>();
                    // Every entry of DiagnosisList becomes one dynamic record. The records are
                    // numbered from 1 in list order.
                    for (int i = 0; i < patient.DiagnosisList.Count; i++)
                    {
                        var _diag = patient.DiagnosisList[i];
                        // Type mapping: "门诊诊断转住院诊断" becomes "2", "出院诊断" becomes "0", a literal
                        // "12" stays "12", and any other type becomes "3". For example, a third
                        // entry of type 出院诊断 gets DiagSrtNo 3 and DiagType "0".
                        var _diagType = "3";
                        if ("门诊诊断转住院诊断".Equals(_diag.Type))
                        {
                            _diagType = "2";
                        }
                        else if ("出院诊断".Equals(_diag.Type))
                        {
                            _diagType = "0";
                        }
                        else if ("12".Equals(_diag.Type))
                        {
                            _diagType = "12";
                        }

                        dynamic diag = new System.Dynamic.ExpandoObject();
                        diag.DiagSrtNo = i + 1;
                        diag.DiagType = _diagType;
                        diag.DiagCodg = _diag.ICDCode;
                        diag.DiagName = _diag.Name;
                        diag.DiagDeptName = patient.ChuYuanKeShi;
                        diag.AdmDiagDeptCode = FindYBCodeById(patient.ZhuYuanDoctorId, "");
                        diag.AdmDiagDeptName = patient.ZhuYuanDoctor;
                        diag.DiagDrName = _diag.Date.ToString(DateTimeFormat);
                        DiagList.Add(diag);
                    }
                    yBGongJi.DiagList = DiagList;
                    // The amount to settle is only the cash left by the base settlement. In the
                    // XML branch this value also becomes jieSuan.Cost.
                    yBGongJi.TotalAmount = model.GeRenCash;

                    // GongJi returns the response as text. A blank response skips all mapping, but
                    // the patient is still flagged at the end of this block.
                    var resp = this.GongJi(yBGongJi, isYuJieSuan);
                    if (!string.IsNullOrWhiteSpace(resp))
                    {
                        // AutherAreaType is read after the call has returned. Values 0 and 3
                        // select the JSON reader, and any other value selects the XML reader.
                        if (yBGongJi.AutherAreaType == 3 || yBGongJi.AutherAreaType == 0)
                        {
                            // Settlement fields are read from the "data" object. acct_year_info is
                            // read from the top level of the response, not from data.
                            var json = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(resp);
                            var data = json.Value<Newtonsoft.Json.Linq.JObject>("data");
                            YBZhuYuanJieSuan jieSuan = new YBZhuYuanJieSuan();
                            jieSuan.ZhuYuanNo = model.ZhuYuanNo;
                            jieSuan.YiBaoId = data.Value<string>("meet_no");
                            jieSuan.Id = data.Value<string>("per_no");
                            jieSuan.Name = data.Value<string>("per_name");
                            jieSuan.IDType = data.Value<string>("card_type");
                            jieSuan.IDNo = data.Value<string>("card_num");
                            jieSuan.InsureType = data.Value<string>("person_psn_type");
                            jieSuan.XianZhong = data.Value<string>("fixmedins_type");
                            jieSuan.JieSuanTime = data.Value<DateTime?>("settle_date");
                            jieSuan.YBPayType = data.Value<string>("med_type");
                            jieSuan.Cost = NumberUtil.ToDecimal(data.Value<decimal?>("medfee_sumamt"));
                            jieSuan.YBTongChouCost = NumberUtil.ToDecimal(data.Value<decimal?>("fund_pay_sumamt"));
                            // YBBigCost is the sum of hifp_pay and pool_prop_selfpay. For example,
                            // 300 and 50 give 350.
                            jieSuan.YBBigCost = NumberUtil.ToDecimal(data.Value<decimal?>("hifp_pay")) + NumberUtil.ToDecimal(data.Value<decimal?>("pool_prop_selfpay"));
                            jieSuan.YBOtherCost = NumberUtil.ToDecimal(data.Value<decimal?>("oth_pay"));
                            jieSuan.YBGeRenCost = NumberUtil.ToDecimal(data.Value<decimal?>("acct_pay"));
                            jieSuan.GeRenCash = NumberUtil.ToDecimal(data.Value<decimal?>("cash_payamt"));
                            jieSuan.YBGeRenBalance = NumberUtil.ToDecimal(data.Value<decimal?>("balc"));
                            // RNArray slots 0–16 hold the detailed amounts. Slots 0 and 13 both
                            // hold fulamt_ownpay_amt, and slot 12 repeats fund_pay_sumamt.
                            jieSuan.RNArray[0] = NumberUtil.ToDecimal(data.Value<decimal?>("fulamt_ownpay_amt"));
                            jieSuan.RNArray[1] = NumberUtil.ToDecimal(data.Value<decimal?>("overlmt_selfpay"));
                            jieSuan.RNArray[2] = NumberUtil.ToDecimal(data.Value<decimal?>("preselfpay_amt"));
                            jieSuan.RNArray[3] = NumberUtil.ToDecimal(data.Value<decimal?>("hifp_pay"));
                            jieSuan.RNArray[4] = NumberUtil.ToDecimal(data.Value<decimal?>("pool_prop_selfpay"));
                            jieSuan.RNArray[5] = NumberUtil.ToDecimal(data.Value<decimal?>("cvlserv_pay"));
                            jieSuan.RNArray[6] = NumberUtil.ToDecimal(data.Value<decimal?>("hosp_pay"));
                            var currentObj = json.Value<Newtonsoft.Json.Linq.JArray>("acct_year_info");
                            if (currentObj != null && currentObj.Count > 0)
                            {
                                // Only the entry with year_type "1" fills RNArray[7]. If several
                                // entries match, the last one wins.
                                foreach (var item in currentObj)
                                {
                                    if (string.Equals(item.Value<string>("year_type"), "1"))
                                    {
                                        jieSuan.RNArray[7] = NumberUtil.ToDecimal(item.Value<decimal?>("year_amt"));
                                    }
                                }
                            }
                            jieSuan.RNArray[8] = NumberUtil.ToDecimal(data.Value<decimal?>("bfee_pay_sumamt"));
                            jieSuan.RNArray[9] = NumberUtil.ToDecimal(data.Value<decimal?>("optins_insu_genr_limit"));
                            jieSuan.RNArray[10] = NumberUtil.ToDecimal(data.Value<decimal?>("comm_ord_amt"));
                            jieSuan.RNArray[11] = NumberUtil.ToDecimal(data.Value<decimal?>("comm_ord_selfpay"));
                            jieSuan.RNArray[12] = NumberUtil.ToDecimal(data.Value<decimal?>("fund_pay_sumamt"));
                            jieSuan.RNArray[13] = NumberUtil.ToDecimal(data.Value<decimal?>("fulamt_ownpay_amt"));
                            jieSuan.RNArray[14] = NumberUtil.ToDecimal(data.Value<decimal?>("hifob_pay"));
                            jieSuan.RNArray[15] = NumberUtil.ToDecimal(data.Value<decimal?>("othfund_pay_sumamt"));
                            jieSuan.RNArray[16] = NumberUtil.ToDecimal(data.Value<decimal?>("inscp_scp_amt"));
                            // The ward code comes from the shared context, and an empty string is
                            // used when the key yields null.
                            jieSuan.RCArray[0] = context["BingQuCode"]?.ToString() ?? "";
                            jieSuan.RCArray[1] = data.Value<string>("insu_optins");
                            jieSuan.RCArray[2] = data.Value<string>("fixmedins_type");
                            jieSuan.RCArray[3] = data.Value<string>("cnvs_optins_type");
                            jieSuan.RCArray[4] = data.Value<string>("medins_setl_id");
                            jieSuan.RCArray[5] = data.Value<string>("medcasno");
                            jieSuan.RCArray[6] = data.Value<string>("balc");
                            // RCArray[7] records the same fixed batch number "12" used for
                            // ChrgBchno.
                            jieSuan.RCArray[7] = "12";
                            jieSuan.RCArray[8] = data.Value<string>("refd_setl_flag");
                            jieSuan.RCArray[9] = yBGongJi.AutherCertno;
                            jieSuan.RCArray[10] = "";
                            jieSuan.RCArray[14] = yBGongJi.AutherAreaType.ToString() ?? "";
                            jieSuan.RCArray[15] = yBGongJi.AutherInsuAdmdvs;
                            jieSuan.FundPaymentCost = NumberUtil.ToDecimal(data.Value<decimal?>("fund_pay_sumamt")); //医保已经实际统筹报销
                            jieSuan.HospitalPay = NumberUtil.ToDecimal(data.Value<decimal?>("cvlserv_pay"));
                            // The insurer's share is total cost minus cash. For example, a cost of
                            // 1000 with 200 cash gives 800.
                            jieSuan.YBTotalPay = jieSuan.Cost - jieSuan.GeRenCash;
                            // In this branch the settlement id is read from a "JieSuanId" key
                            // inside data. It is written both to the patient and to the result.
                            var jieshuanid = data.Value<string>("JieSuanId");
                            patient["JieSuanId"] = jieshuanid;
                            jieSuan.JieSuanId = jieshuanid;
                            // The raw acct_year_info array text goes into RCArray[13]. It is null
                            // when the response has no such array.
                            string acc = json.Value<Newtonsoft.Json.Linq.JArray>("acct_year_info")?.ToString();
                            jieSuan.RCArray[13] = acc;
                            // The first Jsxx01List row, produced by the base settlement, is tagged
                            // with this settlement's account pay, batch number and ids. This
                            // requires the base settlement to have produced at least one row.
                            model.Jsxx01List[0].Rn17 = jieSuan.YBGeRenCost;
                            model.Jsxx01List[0].Rc17 = "12";
                            model.Jsxx01List[0].Rc18 = jieSuan.YiBaoId;
                            model.Jsxx01List[0].Rc19 = jieSuan.JieSuanId;

                            // YBTotalPay and YBGeRenCost are added to the base totals, but
                            // GeRenCash is replaced. For example, base cash 500, second-settlement
                            // cost 500 and remaining cash 80 give model.GeRenCash 80 and raise
                            // YBTotalPay by 420.
                            model.YBTotalPay += jieSuan.YBTotalPay;
                            model.YBGeRenCost += jieSuan.YBGeRenCost;
                            model.GeRenCash = jieSuan.GeRenCash;
                            // GetZyJs01 builds a summary row for this settlement from the object
                            // id, medical type "21" and the mapped result. The row is appended
                            // after the base rows.
                            var jsxx01 = YBCommUtil.GetZyJs01(ID.ToString(), yBGongJi.AutherMedType, jieSuan);
                            model.Jsxx01List.Add(jsxx01);

                            // These patient keys keep the batch number, visit id, settlement id,
                            // account pay and inpatient number for later steps.
                            patient["HasDoGongJi"] = yBGongJi.ChrgBchno;//门诊收费批次号
                            patient["gongjiHospCode"] = jieSuan.YiBaoId;
                            patient["gongjiClrOptins"] = jieshuanid;
                            patient["gongjiOwnpayAmt"] = jieSuan.YBGeRenCost;
                            patient["ipt_no"] = data.Value<string>("ipt_no");
                        }
                        else
                        {
                            // Each child element of <result> is treated as one settlement record.
                            // If <result> has several children, the merge steps below run once per
                            // child, so the totals grow each time and the last child's cash is the
                            // one kept.
                            var xml = System.Xml.Linq.XElement.Parse(resp);
                            var result = xml.Element("result")?.Elements();
                            YBZhuYuanJieSuan jieSuan = new YBZhuYuanJieSuan();
                            jieSuan.ZhuYuanNo = model.ZhuYuanNo;

                            foreach (var item in result)
                            {
                                // In this branch the ids, certificate type and medical type come
                                // from the YBGongJi object rather than from the response.
                                jieSuan.YiBaoId = yBGongJi.MdtrtId;
                                jieSuan.Id = yBGongJi.AutherNo;
                                jieSuan.Name = GetXElementValue(item, "psn_name");
                                jieSuan.IDType = yBGongJi.AutherCertType;
                                jieSuan.IDNo = GetXElementValue(item, "certno");
                                jieSuan.InsureType = GetXElementValue(item, "psn_type");
                                jieSuan.JieSuanTime = DateTimeUtil.GetDateTime(GetXElementValue(item, "insuplc_admdvs"));
                                jieSuan.YBPayType = yBGongJi.AutherMedType;
                                // Cost is the requested amount, TotalAmount, so YBTotalPay below
                                // becomes the request amount minus the cash still owed.
                                jieSuan.Cost = yBGongJi.TotalAmount;
                                jieSuan.YBTongChouCost = NumberUtil.ToDecimal(GetXElementValue(item, "fund_pay_sumamt"));
                                jieSuan.YBBigCost = NumberUtil.ToDecimal(GetXElementValue(item, "overlmt_selfpay"));
                                jieSuan.YBOtherCost = NumberUtil.ToDecimal(GetXElementValue(item, "spec_drug_selfpay"));
                                jieSuan.YBGeRenCost = NumberUtil.ToDecimal(GetXElementValue(item, "acct_pay"));
                                jieSuan.GeRenCash = NumberUtil.ToDecimal(GetXElementValue(item, "cash_payamt"));
                                jieSuan.YBGeRenBalance = NumberUtil.ToDecimal(GetXElementValue(item, "balc"));
                                jieSuan.RNArray[0] = NumberUtil.ToDecimal(GetXElementValue(item, "preselfpay_amt"));
                                jieSuan.RNArray[1] = NumberUtil.ToDecimal(GetXElementValue(item, "abovepsn_overlmt_amt"));
                                jieSuan.RNArray[2] = NumberUtil.ToDecimal(GetXElementValue(item, "abovepsn_addpay"));
                                // For insurance types 41, 42 and 43, overlmt_selfpay goes to
                                // RNArray[4] and slot 3 is zero; for any other type the two slots
                                // swap. For example, type "42" with 120 gives [3] = 0 and [4] =
                                // 120.
                                jieSuan.RNArray[3] = "41,42,43".Split(',').Contains(jieSuan.InsureType) ? 0 : NumberUtil.ToDecimal(GetXElementValue(item, "overlmt_selfpay"));
                                jieSuan.RNArray[4] = "41,42,43".Split(',').Contains(jieSuan.InsureType) ? NumberUtil.ToDecimal(GetXElementValue(item, "overlmt_selfpay")) : 0;
                                jieSuan.RNArray[5] = NumberUtil.ToDecimal(GetXElementValue(item, "cvlserv_pay"));
                                jieSuan.RNArray[6] = NumberUtil.ToDecimal(GetXElementValue(item, "hospcare_pay"));
                                // Each acct_year_info child is copied into a dictionary of its
                                // four values. The list is serialized into RCArray[13] further
                                // down, so it fills the same slot as the raw array text in the
                                // JSON branch.
                                var acctYearInfo = item.Element("acct_year_info")?.Elements();
                                var acctYearList = new List<Dictionary<string, object>>();
                                if (acctYearInfo != null && acctYearInfo.Count() > 0)
                                {
                                    foreach (var ele in acctYearInfo)
                                    {
                                        // As in the JSON branch, an entry with year_type "1" sets
                                        // RNArray[7], and a later match overwrites an earlier one.
                                        if (string.Equals(GetXElementValue(ele, "year_type"), "1"))
                                        {
                                            jieSuan.RNArray[7] = NumberUtil.ToDecimal(GetXElementValue(ele, "year_amt"));
                                        }
                                        var year_type = GetXElementValue(ele, "year_type");
                                        var year_balc = GetXElementValue(ele, "year_balc");
                                        var totalacctused = GetXElementValue(ele, "totalacctused");
                                        var year_amt = GetXElementValue(ele, "year_amt");
                                        acctYearList.Add(new Dictionary<string, object>() {
                                            { "year_type", year_type },
                                            { "year_balc", year_balc },
                                            { "totalacctused", totalacctused },
                                            { "year_amt", year_amt } });
                                    }
                                }
                                jieSuan.RNArray[8] = NumberUtil.ToDecimal(GetXElementValue(item, "bfee_pay_sumamt"));
                                jieSuan.RNArray[9] = NumberUtil.ToDecimal(GetXElementValue(item, "optins_insu_genr_limit"));
                                jieSuan.RNArray[10] = 0;
                                jieSuan.RNArray[11] = 0;
                                // Slot 12 holds the fund total minus account pay, while slot 19
                                // keeps the full total. For example, 900 and 100 give 800 in slot
                                // 12 and 900 in slot 19.
                                jieSuan.RNArray[12] = NumberUtil.ToDecimal(GetXElementValue(item, "fund_pay_sumamt")) - jieSuan.YBGeRenCost;
                                jieSuan.RNArray[13] = NumberUtil.ToDecimal(GetXElementValue(item, "fulamt_ownpay_amt"));
                                jieSuan.RNArray[14] = 0;
                                jieSuan.RNArray[15] = NumberUtil.ToDecimal(GetXElementValue(item, "hifob_pay"));
                                jieSuan.RNArray[16] = 0;
                                jieSuan.RNArray[17] = NumberUtil.ToDecimal(GetXElementValue(item, "oth_pay"));
                                jieSuan.RNArray[18] = NumberUtil.ToDecimal(GetXElementValue(item, "inscp_scp_amt"));
                                jieSuan.RNArray[19] = NumberUtil.ToDecimal(GetXElementValue(item, "fund_pay_sumamt"));
                                jieSuan.RCArray[0] = context["BingQuCode"]?.ToString() ?? "";
                                // RCArray[1] and RCArray[4] receive fixed codes in this branch,
                                // where the JSON branch reads response fields instead.
                                jieSuan.RCArray[1] = "5222";
                                jieSuan.RCArray[2] = GetXElementValue(item, "fixmedins_type");
                                jieSuan.RCArray[3] = yBGongJi.AutherCvlservFlag;
                                jieSuan.RCArray[4] = "3216";
                                jieSuan.RCArray[5] = "";
                                jieSuan.RCArray[6] = "";
                                jieSuan.RCArray[7] = "12";
                                jieSuan.RCArray[8] = GetXElementValue(item, "servorg_code");
                                jieSuan.RCArray[9] = yBGongJi.AutherCertno;
                                jieSuan.RCArray[10] = "";
                                jieSuan.RCArray[11] = GetXElementValue(item, "year_aggr_used_qcnt");
                                jieSuan.RCArray[12] = GetXElementValue(item, "year_aggr_used_toreql");
                                jieSuan.RCArray[14] = yBGongJi.AutherAreaType.ToString(); //异地就诊类型
                                jieSuan.RCArray[15] = yBGongJi.AutherInsuAdmdvs;
                                // This takes the cash owed from the stay's full patient.Cost,
                                // unlike the JSON branch, which uses fund_pay_sumamt. For example,
                                // a cost of 2000 with 80 cash gives 1920.
                                jieSuan.FundPaymentCost = patient.Cost - NumberUtil.ToDecimal(GetXElementValue(item, "cash_payamt")); //医保已经实际统筹报销
                                jieSuan.HospitalPay = NumberUtil.ToDecimal(GetXElementValue(item, "cvlserv_pay"));
                                jieSuan.YBTotalPay = jieSuan.Cost - jieSuan.GeRenCash;
                                // Here the settlement id comes from the record's setlid element.
                                var jieshuanid = GetXElementValue(item, "setlid");
                                patient["JieSuanId"] = jieshuanid;
                                jieSuan.JieSuanId = jieshuanid;
                                jieSuan.YiBaoId = yBGongJi.MdtrtId;
                                var acc = Newtonsoft.Json.JsonConvert.SerializeObject(acctYearList);
                                jieSuan.RCArray[13] = acc;
                                // The merge steps match the JSON branch: the first row is tagged,
                                // the totals are added, the cash is replaced and a new summary row
                                // is appended.
                                model.Jsxx01List[0].Rn17 = jieSuan.YBGeRenCost;
                                model.Jsxx01List[0].Rc17 = "12";
                                model.Jsxx01List[0].Rc18 = jieSuan.YiBaoId;
                                model.Jsxx01List[0].Rc19 = jieSuan.JieSuanId;

                                model.YBTotalPay += jieSuan.YBTotalPay;
                                model.YBGeRenCost += jieSuan.YBGeRenCost;
                                model.GeRenCash = jieSuan.GeRenCash;
                                var jsxx01 = YBCommUtil.GetZyJs01(ID.ToString(), yBGongJi.AutherMedType, jieSuan);
                                model.Jsxx01List.Add(jsxx01);
                            }
                        }

                        patient.IsGongJi = true;
                        patient["YBGongJi"] = yBGongJi;
                        patient["gongjiAuthCode"] = yBGongJi.AutherInsuAdmdvs;
                        patient["gongjiDZBH"] = yBGongJi.AutherNo;
                    }
                    // This runs whenever the request was sent, including when the response was
                    // blank. It stores the YBGongJi object and its authorization fields on the
                    // patient and sets IsGongJi.
                    patient.IsGongJi = true;
                    patient["YBGongJi"] = yBGongJi;
                    patient["gongjiAuthCode"] = yBGongJi.AutherInsuAdmdvs;
                    patient["gongjiDZBH"] = yBGongJi.AutherNo;
                }
            }
            catch (Exception e)
            {
                // The message is prefixed with a settlement-failure notice, and the caught
                // exception is kept as the inner exception.
                throw new Exception($"贵州公共机制医保住院结算失败！{e.Message}", e);
            }
            // This returns the same model instance that came from the base settlement, with any
            // changes made to it above.
            return model;
        }
    }
}
