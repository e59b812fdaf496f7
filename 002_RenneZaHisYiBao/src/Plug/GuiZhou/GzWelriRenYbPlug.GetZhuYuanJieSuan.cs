/*
 * Turns the XML reply of an insurance settlement or pre-settlement call into a YBZhuYuanJieSuan
 * for an inpatient. The one method parses the XML, copies identifiers and amounts into named
 * fields, and derives totals from those amounts. It then fills two fixed-position arrays and
 * builds a single property group. The isYuJieSuan flag decides which reply fields are expected:
 * several identity, settlement-ID and account fields are read only for a final settlement. The
 * patient object supplies the inpatient number and the fallbacks, and the plugin's context
 * supplies one extra value.
 */
namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;
    using RenneZa.Common.Util;
    using RenneZa.Common.Controls;
    using RenneZa.His.Models;
    using RenneZa.His.YiBao.Interface;
    using RenneZa.His.YiBao.Model;

    /// <summary>
    /// 银海医保服务适配
    /// </summary>
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        /// <summary>
        /// 获取住院结算
        /// </summary>
        /// <param name="astr_jysc_xml">The astr_jysc_xml.</param>
        /// <param name="patient">病人信息</param>
        /// <param name="isYuJieSuan">是否预结算</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private YBZhuYuanJieSuan GetZhuYuanJieSuan(string astr_jysc_xml, YBZhuYuanPatient patient, bool isYuJieSuan)
        {
            // Every field is filled from the parsed root or the patient, so the result does not
            // depend on any earlier call on this instance.
            YBZhuYuanJieSuan jiesuan = new YBZhuYuanJieSuan();

            // Fields read as root.Element(name).Value must be present in the reply, because
            // Element returns null and .Value then throws. Fields read through GetXElementValue
            // are passed an empty-string default instead.
            XElement root = XElement.Parse(astr_jysc_xml.ToString());

            jiesuan.ZhuYuanNo = patient.ZhuYuanNo;
            // The insurance ID comes from the reply's ybsjh element when there is one. Otherwise
            // it keeps the ID already on the patient.
            jiesuan.YiBaoId = root.Elements("ybsjh").Any()
                ? root.Element("ybsjh").Value
                : patient.YiBaoId;
            jiesuan.YBPayType = patient[StringTable.StringLookup.Lookup(294950)].ToString();
            jiesuan.InsureType = patient[StringTable.StringLookup.Lookup(295282)].ToString();

            if (!isYuJieSuan)
            {
                // These elements are read only for a final settlement, so a pre-settlement reply
                // may omit them.
                jiesuan.IDNo = root.Element("psn_cert_no").Value;
                jiesuan.Name = root.Element("psn_name").Value;
                jiesuan.JieSuanId = root.Element("setl_id").Value;
                jiesuan.XianZhong = patient["psn_type"]?.ToString();
                jiesuan.YBGeRenCost = NumberUtil.ToDecimal(root.Element("psn_setlcost").Value);
            }

            jiesuan.Id = root.Element("fixmedins_setl_id").Value;
            jiesuan.Cost = NumberUtil.ToDecimal(root.Element("medfee_sumamt").Value);
            // The personal cost comes from psn_cashpay in a pre-settlement and from psn_setlcost
            // in a settlement. This value is the one the YBOtherCost subtraction below uses.
            jiesuan.YBGeRenCost = isYuJieSuan
                ? NumberUtil.ToDecimal(GetXElementValue(root, "psn_cashpay", ""))
                : NumberUtil.ToDecimal(root.Element("psn_setlcost").Value);
            jiesuan.GeRenCash = jiesuan.GeRenCash = NumberUtil.ToDecimal(root.Element("cash_payamt").Value);//这里需要将 自费金额获取出来

            //totalPay = cost - personalCash
            jiesuan.YBTotalPay = jiesuan.Cost - jiesuan.GeRenCash;
            // The pooled amount must be set here, before the YBOtherCost line, which subtracts it.
            jiesuan.YBTongChouCost = NumberUtil.ToDecimal(root.Element("hifp_payamt").Value);

            // This depends on the cost, cash, personal and pooled values set above, so those
            // assignments must come first. For example, a cost of 1000, cash of 200, pooled cost of
            // 150 and personal cost of 300 give a total of 800 and other of 350. Nothing stops the
            // result from going negative.
            jiesuan.YBOtherCost = jiesuan.YBTotalPay - jiesuan.YBTongChouCost - jiesuan.YBGeRenCost;
            // YBBigCost reads the same hifmi_payamt element that is added into FundPaymentCost
            // below.
            jiesuan.YBBigCost = NumberUtil.ToDecimal(root.Element("hifmi_payamt").Value);
            jiesuan.YBTongChouCost2nd = decimal.Zero;

            // In a pre-settlement the account payment is forced to zero instead of being read from
            // acct_pay.
            jiesuan.YBGeRenBalance = isYuJieSuan ? decimal.Zero : NumberUtil.ToDecimal(root.Element("acct_pay").Value);
            jiesuan.HospitalPay = NumberUtil.ToDecimal(GetXElementValue(root, "hosp_part_amt", ""));//医院承担

            // Adds eight reply amounts, and every one must be present. For example, overlmt_amt
            // 10, hifmi_payamt 20, hifp_payamt 300 and the other five at 0 give 330.
            jiesuan.FundPaymentCost = NumberUtil.ToDecimal(root.Element("overlmt_amt").Value)
                + NumberUtil.ToDecimal(root.Element("hifmi_payamt").Value)
                + NumberUtil.ToDecimal(root.Element("hifp_payamt").Value)
                + NumberUtil.ToDecimal(root.Element("cvlserv_pay").Value)
                + NumberUtil.ToDecimal(root.Element("fund_pay_sumamt").Value)
                + NumberUtil.ToDecimal(root.Element("oth_pay").Value)
                + NumberUtil.ToDecimal(root.Element("hifes_pay").Value)
                + NumberUtil.ToDecimal(root.Element("hifob_pay").Value);

            // Each amount is identified only by its array index, so moving a line changes what is
            // stored at that position. Slots 0–4 and 6 must be present in the reply. Slot 5 and
            // slots 7–11 go through GetXElementValue.
            jiesuan.RNArray[0] = NumberUtil.ToDecimal(root.Element("hifp_payamt").Value);
            jiesuan.RNArray[1] = NumberUtil.ToDecimal(root.Element("cvlserv_pay").Value);
            jiesuan.RNArray[2] = NumberUtil.ToDecimal(root.Element("fund_pay_sumamt").Value);
            jiesuan.RNArray[3] = NumberUtil.ToDecimal(root.Element("oth_pay").Value);
            jiesuan.RNArray[4] = NumberUtil.ToDecimal(root.Element("hifob_pay").Value);
            jiesuan.RNArray[5] = NumberUtil.ToDecimal(GetXElementValue(root, "hosp_part_amt", ""));
            jiesuan.RNArray[6] = NumberUtil.ToDecimal(root.Element("hifes_pay").Value);
            jiesuan.RNArray[7] = NumberUtil.ToDecimal(GetXElementValue(root, StringTable.StringLookup.Lookup(294662), ""));
            jiesuan.RNArray[8] = NumberUtil.ToDecimal(GetXElementValue(root, "maf_pay", ""));
            jiesuan.RNArray[9] = NumberUtil.ToDecimal(GetXElementValue(root, "vpay", ""));
            jiesuan.RNArray[10] = NumberUtil.ToDecimal(GetXElementValue(root, "pay_loc_pay", ""));
            jiesuan.RNArray[11] = NumberUtil.ToDecimal(GetXElementValue(root, "clr_optins", ""));
            
            // insutype and med_type are required. The other text slots go through
            // GetXElementValue, and slot 5 is always set to an empty string.
            jiesuan.RCArray[0] = root.Element("insutype").Value;
            jiesuan.RCArray[1] = root.Element("med_type").Value;
            jiesuan.RCArray[2] = GetXElementValue(root, "psn_type", "");
            jiesuan.RCArray[3] = GetXElementValue(root, "cvlserv_flag", "");
            jiesuan.RCArray[4] = GetXElementValue(root, StringTable.StringLookup.Lookup(294902), "");
            jiesuan.RCArray[5] = "";
            jiesuan.RCArray[6] = GetXElementValue(root, "begntime", "");
            // setl_time is required in both modes and is converted by DateTimeUtil.GetDateTime.
            jiesuan.JieSuanTime = DateTimeUtil.GetDateTime(root.Element("setl_time").Value);
             
            // This comes from the patient's PsnType property, while XianZhong above comes from the
            // patient's psn_type indexer entry.
            jiesuan.PoorObject = patient.PsnType;

            // The result holds a list containing just one group, basic.
            List<YBJieSuanPropertyGroup> batchs = new List<YBJieSuanPropertyGroup>();

            YBJieSuanPropertyGroup basic = new YBJieSuanPropertyGroup();

            #region 结算结果

            // Each call passes the parsed reply root along with an element name, some of them
            // produced by the string lookup.
            AddGroupProperty(basic, "fixmedins_setl_id", root);
            AddGroupProperty(basic, "setl_time", root);//[医保]结算时间
            AddGroupProperty(basic, "medfee_sumamt", root);//医疗费总额
            AddGroupProperty(basic, "pay_loc_pay", root);//本级医保支付金额
            AddGroupProperty(basic, "clr_optins", root);//清算经办机构
            AddGroupProperty(basic, "maf_pay", root);//医疗补助资金支出
            AddGroupProperty(basic, "vpay", root);//个人自付金额(挂号就诊)
            AddGroupProperty(basic, "overlmt_amt", root);//超限价金额
            AddGroupProperty(basic, "hifmi_payamt", root);//大额医疗补助基金支付金额
            AddGroupProperty(basic, "hifp_payamt", root);//统筹金支付金额
            AddGroupProperty(basic, "cvlserv_pay", root);//公务员补助支付金额
            AddGroupProperty(basic, "fund_pay_sumamt", root);//[医保]基本医疗保险统筹基金支出
            AddGroupProperty(basic, "oth_pay", root);//其他支出
            AddGroupProperty(basic, "hifes_pay", root);//医疗救助基金支出
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(296906), root);
            AddGroupProperty(basic, "hifob_pay", root);//生育保险基金支出
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(294638), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(296692), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(296734), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(296774), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(304850), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(296814), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(296858), root);
            AddGroupProperty(basic, "insutype", root);//险种类型
            AddGroupProperty(basic, "med_type", root);//医疗类别
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(296994), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(297018), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(297054), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(297098), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(297144), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(297190), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(297248), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(297300), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(297370), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(297416), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(297466), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(297524), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(297574), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(297346), root);
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(304874), root);
            AddGroupProperty(basic, "cash_payamt", root);//现金支付金额
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(294662), root);
            AddGroupProperty(basic, "hosp_part_amt", root);
            // This property is given a string from context.GetOutput(OutputProperty.ChuYuanType)
            // instead of the reply root, so its value comes from the plugin's context and not from
            // the XML.
            AddGroupProperty(basic, StringTable.StringLookup.Lookup(304898), context.GetOutput(OutputProperty.ChuYuanType).ToString());

            #endregion

            // These entries are added only for a final settlement, matching the fields read in the
            // !isYuJieSuan block near the top.
            if (!isYuJieSuan)
            {
                AddGroupProperty(basic, "setl_id", root);//医保结算ID
                AddGroupProperty(basic, StringTable.StringLookup.Lookup(304922), root);
                AddGroupProperty(basic, StringTable.StringLookup.Lookup(304946), root);
                AddGroupProperty(basic, "psn_setlcost", root);//个人统计本次医保内发生的费用总和
                AddGroupProperty(basic, StringTable.StringLookup.Lookup(295222), root);
                AddGroupProperty(basic, StringTable.StringLookup.Lookup(296950), root);
                AddGroupProperty(basic, "acct_pay", root);//[医保]账户支出
                AddGroupProperty(basic, "begntime", root);//开始时间
                AddGroupProperty(basic, "psn_name", root); //[人员信息]人员姓名
                AddGroupProperty(basic, StringTable.StringLookup.Lookup(295362), root);
                AddGroupProperty(basic, "psn_cert_no", root);
                AddGroupProperty(basic, StringTable.StringLookup.Lookup(295398), root);
                AddGroupProperty(basic, StringTable.StringLookup.Lookup(295422), root);
                AddGroupProperty(basic, StringTable.StringLookup.Lookup(295458), root);
                AddGroupProperty(basic, StringTable.StringLookup.Lookup(295494), root);
                AddGroupProperty(basic, "psn_type", root);//人员类别
                AddGroupProperty(basic, "cvlserv_flag", root);//公务员标志
            }
            else
            {
                // A pre-settlement adds only psn_cashpay here, the same element that YBGeRenCost
                // is read from in that mode.
                AddGroupProperty(basic, "psn_cashpay", root);//[医保]个人现金支出金额
            }

            batchs.Add(basic);

            // The list is stored only after every property has been added to basic.
            jiesuan.Properties = batchs;

            return jiesuan;
        }
    }
}
