/*
 * Runs an outpatient settlement in which, after the ordinary medical-insurance settlement, any
 * cash the patient still owes is sent through a second top-up settlement via GongJi, and the two
 * results are merged into one YBMenZhenJieSuan. In pre-settlement mode a dialog first asks for the
 * personal settlement type, and the choice is stored on the patient. The top-up response is read
 * either as JSON or as XML depending on gongJi.AutherAreaType. Both paths add a second Jsxx01List
 * record, adjust the totals, and store the YBGongJi object back on the patient so a later call can
 * reuse it.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg;
using RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments;
using RenneZa.His.YiBao.Util;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbGongJiPlug : GzOrgYbMzYdPlug
    {
        /// <summary>
        /// Any failure in the top-up step is caught and shown in an alert, and the base result is
        /// returned; a dialog cancel instead throws out of the method before anything is settled.
        /// </summary>
        public override YBMenZhenJieSuan MenZhenJieSuan(YBMenZhenPatient patient, bool isYuJieSuan, List<YBMenZhenChuFang> chuFangList)
        {
            YBMenZhenJieSuan jieSuan;
            if (isYuJieSuan)
            {
                // These are the values the dialog opens with: ChengNei样本 as the type and personal
                // use switched on.
                string geRenJieSuanType = GeRenJieSuanType.ChengNei样本;
                bool isUseGeRen = true;
                var geRFgm = new GzOrgJieSuanFgm()
                {
                    Model = {
                        GeRenJieSuanTypeMap = GzOrgYbPlug.GetMapByField("GeRenJieSuanType"),
                        GeRenJieSuanType = geRenJieSuanType,
                        IsUseGeRen = isUseGeRen
                    }
                };
                var geRenJieSuanDialog = new FragmentDialogWindow(geRFgm);
                // ShowDialog returns bool?, so both false and null count as a cancel. The IsCancel
                // flag on the YBException lets callers tell a cancel apart from a real error, and
                // the throw comes before the base settlement runs.
                if (geRenJieSuanDialog.ShowDialog() != true)
                {
                    throw new YBException("个人结算方式选择被取消", context) { IsCancel = true };
                }
                geRenJieSuanType = geRFgm.Model.GeRenJieSuanType;
                isUseGeRen = geRFgm.Model.IsUseGeRen;
                // IsUseGeRen is stored as the string "0" when the dialog value is true and "1"
                // when it is false. These keys are already on the patient before the base call.
                // RCArray[0] later reads GeRenJieSuanType back from here in both response
                // branches.
                patient["GeRenJieSuanType"] = geRenJieSuanType;
                patient["IsUseGeRen"] = isUseGeRen ? "0" : "1";
            }
            // The ordinary settlement runs in both modes, and its result is the starting point
            // that the top-up amounts are added to.
            jieSuan = base.MenZhenJieSuan(patient, isYuJieSuan, chuFangList);
            // With no cash remaining for the patient there is nothing to top up, so the base
            // result is returned as is. For example, GeRenCash 0 returns at once.
            if (jieSuan.GeRenCash <= 0)
                return jieSuan;
            try
            {
                //补充公积
                YBGongJi gongJi = new YBGongJi();
                // On a repeated call the object saved at the end of this method is reloaded, so
                // earlier top-up details carry over into the final settlement.
                if (patient.SourceData.ContainsKey("YBGongJi"))
                {
                    gongJi = patient["YBGongJi"] as YBGongJi;
                }
                // Pre-settlement always attempts the top-up. The final settlement does so only
                // when the stored object's IsUse is set.
                if (isYuJieSuan || gongJi.IsUse)
                {
                    gongJi.UserNo = patient.GeRenCode;
                    gongJi.UserInsuAdmdvs = patient.YBPatientInfo.CenterCode;
                    gongJi.UserName = patient.Name;
                    gongJi.IptOtpNo = patient.MenZhenNo;
                    // The doctor and department of the first prescription are sent for the whole
                    // visit. An empty chuFangList makes this indexer throw, and the catch below
                    // turns that into an alert.
                    gongJi.AtddrNo = chuFangList[0].KaiDanDoctorYBCode;
                    gongJi.DrName = chuFangList[0].KaiDanDoctorName;
                    gongJi.DrCertno = chuFangList[0].KaiDanDoctorIdNo;
                    gongJi.DeptCode = FindDeptYBCodeById(chuFangList[0].KaiDanDeptId);
                    gongJi.DeptName = chuFangList[0].KaiDanDeptName;
                    gongJi.MainCondDscr = patient.ZhuSu;
                    gongJi.DiseCodg = patient.ZhenDuanCode;
                    gongJi.DiseName = patient.ZhenDuanName;

                    // The Init* fields describe the base settlement just performed, so the top-up
                    // request can refer to it by its registration and settlement IDs.
                    gongJi.InitMdtrtId = jieSuan.YiBaoDengJiId;
                    gongJi.InitSetlId = jieSuan.YBJieSuanId;
                    gongJi.InitCertno = jieSuan.IDNo;
                    gongJi.InitMedType = jieSuan.YBPayType;
                    gongJi.InitMedfeeSumamt = jieSuan.Cost;
                    // This relies on the base settlement having filled RNArray[12]; the JSON
                    // branch below fills the same slot from fund_pay_sumamt.
                    gongJi.InitFundPaySumamt = jieSuan.RNArray[12];//基金支付总额
                    gongJi.InitAcctPay = jieSuan.YBGeRenCost;
                    gongJi.InitCashPayamt = jieSuan.GeRenCash;
                    gongJi.ChrgBchno = "0";
                    gongJi.AutherMedType = "310";
                    // Each diagnosis is passed through AssignMemberFromValue before the list is
                    // attached to the request. A null DiagList is skipped, and the request then
                    // carries null.
                    patient.DiagList?.ForEach(AssignMemberFromValue);

                    gongJi.DiagList = patient.DiagList;

                    // Only the base settlement's cash remainder is offered to the top-up. For
                    // example, with Cost 500, funds 380 and GeRenCash 120, TotalAmount is 120.
                    gongJi.TotalAmount = jieSuan.GeRenCash;
                    string gongJiResult = GongJi(gongJi, isYuJieSuan);

                    // An empty or whitespace result means no top-up was applied. The settlement
                    // then stays as the base produced it and the patient is not flagged.
                    if (!string.IsNullOrWhiteSpace(gongJiResult))
                    {
                        // AutherAreaType 0 or 3 selects the JSON response shape; any other value
                        // is parsed as XML.
                        if (gongJi.AutherAreaType == 0 || gongJi.AutherAreaType == 3)
                        {
                            // JSON branch: setl_info holds the settlement fields and hsp_pay03list
                            // is a top-level array next to it.
                            var result_Json = JsonConvert.DeserializeObject<JObject>(gongJiResult);
                            var setlinfo_Json = result_Json.Value<JObject>("setl_info");

                            YBMenZhenJieSuan jieSuan1 = new YBMenZhenJieSuan();
                            jieSuan1.YiBaoDengJiId = setlinfo_Json.Value<string>("mdtrt_id");
                            jieSuan1.GeRenCode = setlinfo_Json.Value<string>("psn_no");
                            jieSuan1.Name = setlinfo_Json.Value<string>("psn_name");
                            jieSuan1.IDType = setlinfo_Json.Value<string>("certype");
                            jieSuan1.IDNo = setlinfo_Json.Value<string>("certno");
                            jieSuan1.InsureType = setlinfo_Json.Value<string>("insutype");
                            jieSuan1.XianZhong = setlinfo_Json.Value<string>("hifp_pay");
                            jieSuan1.SetlTime = setlinfo_Json.Value<string>("setl_time");
                            jieSuan1.YBPayType = setlinfo_Json.Value<string>("med_type");
                            jieSuan1.Cost = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("medfee_sumamt"));
                            jieSuan1.YBTongChouCost = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("fund_pay_sumamt"));
                            // Two response fields are summed here, for example hifp_pay 30 and
                            // cvlserv_pay 10 give YBBigCost 40.
                            jieSuan1.YBBigCost = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("hifp_pay")) + NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("cvlserv_pay"));//大病
                            jieSuan1.YBOtherCost = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("acct_pay"));
                            jieSuan1.YBGeRenCost = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("psn_cash_pay"));
                            jieSuan1.GeRenCash = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("cash_payamt"));
                            jieSuan1.GeRenBalance = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("balc"));

                            jieSuan1.RNArray[0] = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("clinic_minamt"));
                            // Slots 1 and 3 both take hifp_pay, and slots 2 and 4 both take
                            // cvlserv_pay.
                            jieSuan1.RNArray[1] = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("hifp_pay"));
                            jieSuan1.RNArray[2] = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("cvlserv_pay"));
                            jieSuan1.RNArray[3] = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("hifp_pay"));
                            jieSuan1.RNArray[4] = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("cvlserv_pay"));
                            jieSuan1.RNArray[5] = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("hifob_pay"));
                            jieSuan1.RNArray[6] = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("hifes_pay"));
                            var hsp_pay03list = result_Json.Value<JArray>("hsp_pay03list");
                            if (hsp_pay03list != null && hsp_pay03list.Count > 0)
                            {
                                foreach (var item in hsp_pay03list)
                                {
                                    // Every entry is scanned. If several have amttyp_code "04",
                                    // the last one's med_amt is kept in RNArray[7].
                                    if (string.Equals(item.Value<string>("amttyp_code"), "04"))
                                    {
                                        jieSuan1.RNArray[7] = NumberUtil.ToDecimal(item.Value<decimal?>("med_amt"));
                                    }
                                }
                            }
                            jieSuan1.RNArray[8] = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("acct_pay"));
                            jieSuan1.RNArray[9] = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("hsorg_mi_rlet_amt"));
                            jieSuan1.RNArray[10] = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("det_item_regt_amt"));
                            jieSuan1.RNArray[11] = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("med_sal"));
                            jieSuan1.RNArray[12] = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("fund_pay_sumamt"));
                            jieSuan1.RNArray[13] = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("fulamt_ownpay_amt"));
                            jieSuan1.RNArray[14] = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("overlmt_amt"));
                            jieSuan1.RNArray[15] = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("preselfpay_amt"));
                            jieSuan1.RNArray[16] = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("inscp_scp_amt"));

                            // The type chosen in the dialog is carried into the record, or an
                            // empty string if the patient key is null.
                            jieSuan1.RCArray[0] = patient["GeRenJieSuanType"]?.ToString() ?? "";
                            jieSuan1.RCArray[1] = setlinfo_Json.Value<string>("insutype");
                            jieSuan1.RCArray[2] = setlinfo_Json.Value<string>("hifp_pay");
                            jieSuan1.RCArray[3] = setlinfo_Json.Value<string>("psn_type");
                            jieSuan1.RCArray[4] = setlinfo_Json.Value<string>("cvlserv_flag");
                            jieSuan1.RCArray[5] = setlinfo_Json.Value<string>("hsorg_rufu_psn_flag");
                            jieSuan1.RCArray[6] = setlinfo_Json.Value<string>("spepsn_type");
                            jieSuan1.RCArray[7] = "0";
                            jieSuan1.RCArray[8] = setlinfo_Json.Value<string>("housorg_area");
                            jieSuan1.RCArray[9] = gongJi.AutherCertno;
                            jieSuan1.RCArray[10] = "";
                            // RCArray[14] and RCArray[15] come from the request object rather than
                            // the response, so they hold whatever GongJi left in AutherAreaType
                            // and AutherInsuAdmdvs.
                            jieSuan1.RCArray[14] = gongJi.AutherAreaType + "";
                            jieSuan1.RCArray[15] = gongJi.AutherInsuAdmdvs;

                            jieSuan1.FundPaymentCost = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("fund_pay_sumamt"));
                            jieSuan1.HospitalPay = NumberUtil.ToDecimal(setlinfo_Json.Value<decimal?>("hifob_pay"));
                            // The pooled share of the top-up is its cost minus the cash still
                            // owed. For example, 120 − 20 = 100.
                            jieSuan1.YBTotalPay = jieSuan1.Cost - jieSuan1.GeRenCash;
                            var ybJsId = setlinfo_Json.Value<string>("setl_id");
                            patient["YBJieSuanId"] = ybJsId;
                            jieSuan1.YBJieSuanId = ybJsId;
                            // The raw JSON text of hsp_pay03list is kept in RCArray[13], or an
                            // empty list when the response has none.
                            var _jsonStr = hsp_pay03list != null ? hsp_pay03list.ToString() : "[]";
                            jieSuan1.RCArray[13] = _jsonStr;
                            // The first Jsxx01List record, from the base settlement, is linked to
                            // the top-up: Rn17 gets its personal cost, and Rc18/Rc19 get its
                            // registration and settlement IDs. This needs the base result to hold
                            // at least one record.
                            jieSuan.Jsxx01List[0].Rn17 = jieSuan1.YBGeRenCost;
                            jieSuan.Jsxx01List[0].Rc17 = "0";
                            jieSuan.Jsxx01List[0].Rc18 = jieSuan1.YiBaoDengJiId;
                            jieSuan.Jsxx01List[0].Rc19 = jieSuan1.YBJieSuanId;

                            // Pooled and personal-account amounts accumulate, but GeRenCash is
                            // replaced because the top-up's cash is what remains to be paid. For
                            // example, base YBTotalPay 380 plus 100 gives 480, and GeRenCash 120
                            // becomes 20.
                            jieSuan.YBTotalPay += jieSuan1.YBTotalPay;
                            jieSuan.YBGeRenCost += jieSuan1.YBGeRenCost;
                            jieSuan.GeRenCash = jieSuan1.GeRenCash;

                            // The top-up gets its own detail record, built with AutherMedType and
                            // appended after the base record.
                            var jiesuan01 = YBCommUtil.GetMzJs01(GzOrgYbPlug.ID.ToString(), patient.MenZhenNo, gongJi.AutherMedType, jieSuan1);
                            jieSuan.Jsxx01List.Add(jiesuan01);
                            // These patient keys keep the top-up's batch number, IDs, personal
                            // cost and clearing name for later steps. The batch number is whatever
                            // ChrgBchno holds after the GongJi call.
                            patient["GongJiSerialNumber"] = gongJi.ChrgBchno;
                            patient["GongJiYiBaoDengJiId"] = jieSuan1.YiBaoDengJiId;
                            patient["GongJiYiBaoJieSuanId"] = ybJsId;
                            patient["GongJiYiBaoGeRenCost"] = jieSuan1.YBGeRenCost;
                            patient["clr_name"] = setlinfo_Json.Value<string>("clr_name");
                        }
                        else
                        {
                            //获取resuleString的xml
                            IEnumerable<XElement> rEnumerable = XElement.Parse(gongJiResult).Element("setl_info")?.Elements();
                            YBMenZhenJieSuan jieSuan1 = new YBMenZhenJieSuan();
                            // A missing setl_info leaves rEnumerable null, and the foreach then
                            // throws into the catch below.
                            foreach (var item in rEnumerable)
                            {
                                // Unlike the JSON branch, the IDs, certificate type, medical type
                                // and cost come from the request object, not from the response.
                                jieSuan1.YiBaoDengJiId = gongJi.MdtrtId;
                                jieSuan1.GeRenCode = gongJi.AutherNo;
                                jieSuan1.Name = GetXElementValue(item, "psn_name");
                                jieSuan1.IDType = gongJi.AutherCertType;
                                jieSuan1.IDNo = GetXElementValue(item, "certno");
                                jieSuan1.InsureType = GetXElementValue(item, "insutype");
                                jieSuan1.XianZhong = GetXElementValue(item, "hifp_pay");
                                jieSuan1.SetlTime = GetXElementValue(item, "setl_time");
                                jieSuan1.YBPayType = gongJi.AutherMedType;
                                jieSuan1.Cost = gongJi.TotalAmount;
                                jieSuan1.YBTongChouCost = NumberUtil.ToDecimal(GetXElementValue(item, "fund_pay_sumamt"));
                                jieSuan1.YBBigCost = NumberUtil.ToDecimal(GetXElementValue(item, "hifp_pay"));
                                jieSuan1.YBOtherCost = NumberUtil.ToDecimal(GetXElementValue(item, "acct_pay"));
                                jieSuan1.YBGeRenCost = NumberUtil.ToDecimal(GetXElementValue(item, "psn_cash_pay"));
                                jieSuan1.GeRenCash = NumberUtil.ToDecimal(GetXElementValue(item, "cash_payamt"));
                                jieSuan1.GeRenBalance = NumberUtil.ToDecimal(GetXElementValue(item, "balc"));

                                jieSuan1.RNArray[0] = NumberUtil.ToDecimal(GetXElementValue(item, "clinic_minamt"));
                                jieSuan1.RNArray[1] = NumberUtil.ToDecimal(GetXElementValue(item, "hsorg_aprv_amt"));
                                jieSuan1.RNArray[2] = NumberUtil.ToDecimal(GetXElementValue(item, "hsorg_aprv_ratio"));
                                // Slots 3 and 4 split hifp_pay by InsureType: "1" or "2" puts it
                                // in slot 4 and zeroes slot 3, and any other value does the
                                // reverse. For example, InsureType "2" with hifp_pay 50 gives slot
                                // 3 = 0 and slot 4 = 50.
                                jieSuan1.RNArray[3] = "1,2".Split(',').Contains(jieSuan1.InsureType) ? 0 : NumberUtil.ToDecimal(GetXElementValue(item, "hifp_pay"));
                                jieSuan1.RNArray[4] = "1,2".Split(',').Contains(jieSuan1.InsureType) ? NumberUtil.ToDecimal(GetXElementValue(item, "hifp_pay")) : 0;
                                jieSuan1.RNArray[5] = NumberUtil.ToDecimal(GetXElementValue(item, "cvlserv_pay"));
                                jieSuan1.RNArray[6] = NumberUtil.ToDecimal(GetXElementValue(item, "hifob_pay"));
                                var hsp_pay03list = item.Element("hsp_pay03list")?.Elements();
                                // The XML entries are rebuilt as string dictionaries, so
                                // RCArray[13] holds a JSON array in this branch too.
                                List<Dictionary<string, object>> _hsp_pay03Dicts = new List<Dictionary<string, object>>();
                                if (hsp_pay03list != null && hsp_pay03list.Count() > 0)
                                {
                                    foreach (var _03 in hsp_pay03list)
                                    {
                                        // As in the JSON branch, the last entry with amttyp_code
                                        // "04" sets RNArray[7]. Every entry is also added to the
                                        // list whatever its code.
                                        if (string.Equals(GetXElementValue(_03, "amttyp_code"), "04"))
                                        {
                                            jieSuan1.RNArray[7] = NumberUtil.ToDecimal(GetXElementValue(_03, "med_amt"));
                                        }
                                        var amttyp_code = GetXElementValue(_03, "amttyp_code");
                                        var ctrt_med_bal_amt = GetXElementValue(_03, "ctrt_med_bal_amt");
                                        var ctrt_comp_reg = GetXElementValue(_03, "ctrt_comp_reg");
                                        var med_amt = GetXElementValue(_03, "med_amt");
                                        _hsp_pay03Dicts.Add(new Dictionary<string, object>()
                                        {
                                            {"amttyp_code",amttyp_code },
                                            {"ctrt_med_bal_amt",ctrt_med_bal_amt},
                                            {"ctrt_comp_reg",ctrt_comp_reg },
                                            {"med_amt",med_amt }
                                        });
                                    }
                                }
                                jieSuan1.RNArray[8] = NumberUtil.ToDecimal(GetXElementValue(item, "acct_pay"));
                                jieSuan1.RNArray[9] = NumberUtil.ToDecimal(GetXElementValue(item, "hsorg_mi_rlet_amt"));
                                jieSuan1.RNArray[10] = 0;
                                jieSuan1.RNArray[11] = 0;
                                // Slot 12 is med_sal less the personal cash part. For example,
                                // med_sal 120 with psn_cash_pay 20 gives 100.
                                jieSuan1.RNArray[12] = NumberUtil.ToDecimal(GetXElementValue(item, "med_sal")) - jieSuan1.YBGeRenCost;
                                jieSuan1.RNArray[13] = NumberUtil.ToDecimal(GetXElementValue(item, "det_item_regt_amt"));
                                jieSuan1.RNArray[14] = 0;
                                jieSuan1.RNArray[15] = NumberUtil.ToDecimal(GetXElementValue(item, "rmb_uppr"));
                                jieSuan1.RNArray[16] = 0;
                                jieSuan1.RNArray[17] = NumberUtil.ToDecimal(GetXElementValue(item, "hifp_cvlserv_pay"));
                                jieSuan1.RNArray[18] = NumberUtil.ToDecimal(GetXElementValue(item, "hifes_pay"));
                                jieSuan1.RNArray[19] = NumberUtil.ToDecimal(GetXElementValue(item, "med_sal"));

                                jieSuan1.RCArray[0] = patient["GeRenJieSuanType"]?.ToString() ?? "";
                                // The insurance type slot is the fixed value "2" here, while the
                                // JSON branch copies insutype from the response.
                                jieSuan1.RCArray[1] = "2";
                                jieSuan1.RCArray[2] = GetXElementValue(item, "hifp_pay");
                                jieSuan1.RCArray[3] = gongJi.AutherCvlservFlag;
                                jieSuan1.RCArray[4] = "";
                                jieSuan1.RCArray[5] = "";
                                jieSuan1.RCArray[6] = "";
                                jieSuan1.RCArray[7] = "0";
                                jieSuan1.RCArray[8] = GetXElementValue(item, "spepsn_type");
                                jieSuan1.RCArray[9] = gongJi.AutherCertno;
                                jieSuan1.RCArray[10] = "";
                                jieSuan1.RCArray[11] = GetXElementValue(item, "clr_name");
                                jieSuan1.RCArray[12] = GetXElementValue(item, "clr_optins_no");
                                jieSuan1.RCArray[14] = gongJi.AutherAreaType.ToString();
                                jieSuan1.RCArray[15] = gongJi.AutherInsuAdmdvs;

                                // The fund payment is measured against the patient's whole
                                // TotalAmount, not the top-up's Cost. For example, TotalAmount 500
                                // with cash_payamt 20 gives 480.
                                jieSuan1.FundPaymentCost = patient.TotalAmount - NumberUtil.ToDecimal(GetXElementValue(item, "cash_payamt"));
                                jieSuan1.HospitalPay = NumberUtil.ToDecimal(GetXElementValue(item, "cvlserv_pay"));
                                // This is the same cost-minus-cash rule as the JSON branch, using
                                // gongJi.TotalAmount as Cost.
                                jieSuan1.YBTotalPay = jieSuan1.Cost - jieSuan1.GeRenCash;
                                var ybJsId = GetXElementValue(item, "setl_id");
                                patient["YBJieSuanId"] = ybJsId;
                                jieSuan1.YBJieSuanId = ybJsId;
                                jieSuan1.YiBaoDengJiId = gongJi.MdtrtId;
                                var _jsonStr = JsonConvert.SerializeObject(_hsp_pay03Dicts);
                                jieSuan1.RCArray[13] = _jsonStr;
                                // Rc18/Rc19 on the base record are overwritten on each item, so
                                // the last item's IDs stay.
                                jieSuan.Jsxx01List[0].Rn17 = jieSuan1.YBGeRenCost;
                                jieSuan.Jsxx01List[0].Rc17 = "0";
                                jieSuan.Jsxx01List[0].Rc18 = jieSuan1.YiBaoDengJiId;
                                jieSuan.Jsxx01List[0].Rc19 = jieSuan1.YBJieSuanId;
                                // Totals accumulate per item, and GeRenCash takes the last item's
                                // cash_payamt.
                                jieSuan.YBTotalPay += jieSuan1.YBTotalPay;
                                jieSuan.YBGeRenCost += jieSuan1.YBGeRenCost;
                                jieSuan.GeRenCash = jieSuan1.GeRenCash;
                                var jiesuan01 = YBCommUtil.GetMzJs01(GzOrgYbPlug.ID.ToString(), patient.MenZhenNo, gongJi.AutherMedType, jieSuan1);
                                jieSuan.Jsxx01List.Add(jiesuan01);
                            }
                        }
                        patient.IsGongJi = true;
                        patient["YBGongJi"] = gongJi;
                        patient["GongJiAreaType"] = gongJi.AutherInsuAdmdvs;
                        patient["GongJiDengJiId"] = gongJi.AutherNo;

                    }
                }
            }
            catch (Exception e)
            {
                // The exception is swallowed after the alert. Changes already made to jieSuan
                // before the failure are kept in the returned result.
                WdWinUtils.Alert("社区补偿公积金独立封顶线发生异常:" + e.Message, "异常");
            }
            // The result is the merged settlement, or the base result when the top-up was skipped,
            // came back empty or failed.
            return jieSuan;
        }
    }
}
