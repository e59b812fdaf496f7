/*
 * Builds and runs an outpatient settlement with the medical-insurance service for one visit.
 * MenZhenJieSuan totals the prescriptions into patient.TotalAmount and counts drug packages using
 * the pub_yb_mzxm catalogue. It then writes a tagged message with one PrescriptionInfo block per
 * item, wraps it in inputFormat and sends it through CallSvr. GetMzJisSuanInfo parses the reply
 * into the returned result, and the raw replies are kept in the context output slots. When the
 * reply leaves a personal cash amount and the operator confirms, a second message settles that
 * amount, and its figures are merged into the first result.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Text;
using System.Security;
using System.Windows;
using System.Runtime.CompilerServices;
using System.Linq;
using RenneZa.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Api;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Util;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using System.Collections;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        /// <summary>
        /// Settles or pre-settles the given prescriptions and returns the parsed settlement with
        /// its Jsxx01List records. Any YBException, including the validation ones raised below,
        /// reaches the caller unchanged. Every other exception is stored in context.Exception and
        /// rethrown as a YBException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBMenZhenJieSuan MenZhenJieSuan(YBMenZhenPatient patient, bool isYuJieSuan, List<YBMenZhenChuFang> chuFangList)
        {
			try
			{
				_ = context.Input;
                _ = context.Output;

                StringBuilder inputstr = new StringBuilder(500);
                // A pre-settlement sends an empty AAZ217, while a real settlement sends the
                // visit's registration id patient.YiBaoDjId.
                if (isYuJieSuan)
                    inputstr.Append("<AAZ217>").Append("").Append("</AAZ217>").AppendLine();
                else
                    inputstr.Append("<AAZ217>").Append(patient.YiBaoDjId).Append("</AAZ217>").AppendLine();
				inputstr.Append("<AAZ500>").Append(patient.GeRenCode).Append("</AAZ500>").AppendLine();//个人编码
				inputstr.Append("<AAZ135>").Append(patient.ZhenDuanName).Append("</AAZ135>").AppendLine();//诊断信息 诊断名字疾病名字拼接
                // Overwrites the caller's patient.TotalAmount with the sum of the prescription
                // totals, so an empty list gives 0. This same amount is later passed to the
                // scan-to-pay check and sent again as Aka120 in the self-pay message.
                patient.TotalAmount = 0;
                foreach (YBMenZhenChuFang yishuyongyao in chuFangList)
                    patient.TotalAmount += yishuyongyao.TotalAmount;
				inputstr.Append("<AAE019>").Append(patient.TotalAmount).Append("</AAE019>").AppendLine();//发生费用总金额
				inputstr.Append("<KKE100>").Append(patient.YBPayType).Append("</KKE100>").AppendLine();//业务类型
                inputstr.Append("<ZKA101>").Append("").Append("</ZKA101>").AppendLine();//共济账户授权额度
                inputstr.Append("<DIC660>").Append("").Append("</DIC660>").AppendLine();//用药审方页的处方号
                inputstr.Append("<AAE011>").Append(context.GetInput(InputProperty.UserId)).Append("</AAE011>").AppendLine();//操作员id
                inputstr.Append("<AAE036>").Append(context.GetInput(InputProperty.UserName)).Append("</AAE036>").AppendLine();//操作员姓名
                inputstr.Append("<AAZ162>").Append(patient.InsureType).Append("</AAZ162>").AppendLine();//险种类型
                // YSJGBM is added only when isNonlocal is set and the context also holds the
                // "ccccc" key. Its value is read from the patient's "Rc2" entry.
                if (isNonlocal)
                {
                    if (context.ContainsKey("ccccc"))
                    {
                        inputstr.Append("<YSJGBM>").Append(patient["Rc2"]).Append("</YSJGBM>").AppendLine();//医师机构编码
                    }
                }

                //获取当前处方的销售件装量
                List<string> codes = new List<string>();
                // Collects the HIS item codes of every detail whose HilistType is not "3". Only
                // these codes are looked up for package sizes below.
                foreach (YBMenZhenChuFang item in chuFangList)
                {
                    foreach (YBMenZhenChuFangDetails detail in item.ChuFangItemDetails)
                    {
                        // HilistType is dereferenced here, so a null value throws. The general
                        // catch at the end then wraps that error as a settlement failure.
                        if (!detail.HilistType.Equals("3"))
                        {
                            codes.Add(detail.HisItemCode);
                        }
                    }
                }
                // YYNum and ZYNum are package counts sent as KKA182 and KKA183. Both stay 0 when
                // no codes were collected.
                int YYNum = 0; int ZYNum = 0;
                if (codes.Count > 0)
                {
                    // Builds one bind placeholder per code so that no item code is pasted into the
                    // SQL text. For three codes this gives ":c00000,:c00001,:c00002".
                    string codeStr = string.Join(",", codes.Select((d, idx) => ":c" + idx.ToString("D5")));
                    // Oracle DECODE picks the package size per item. Flag '4' uses guige and flag
                    // '3' uses zhuangji. Any other flag uses zhuangji, or guige when zhuangji is
                    // null.
                    string strSql = @"select yahis_code,decode(flag_jiliang_danwei,'4',guige,decode(flag_jiliang_danwei,'3',zhuangji,decode(zhuangji,null,guige,zhuangji))) zhuangji
 from pub_yb_mzxm where stopflag<>'2' and hospitalcode=:00002 and yahis_code in (" + codeStr + ")";
                    Dictionary<string, object> par = new Dictionary<string, object>();
                    par.Add("00002", RenneZa.His.Common.His.his.HospitalCode);
                    // Parameter names are the placeholders without the colon, so index 1 binds
                    // "c00001" to codes[1].
                    for (int idx = 0; idx < codes.Count; idx++)
                        par.Add("c" + idx.ToString("D5"), codes[idx]);

                    // Maps each row's first column (yahis_code) to its second (the chosen size).
                    // ToDictionary throws on a duplicate yahis_code, and the general catch turns
                    // that into a settlement failure.
                    Dictionary<object, object> dicTable = HisLocalCacheUtil.QueryDatas(strSql, par, "").ToDictionary(d => ((dynamic)d)[0], d => ((dynamic)d)[1]);

                    IEnumerable<YBMenZhenChuFang> chufangs = chuFangList;
                    foreach (YBMenZhenChuFang chuFangItem in chufangs ?? Enumerable.Empty<YBMenZhenChuFang>())
                    {
                        IEnumerable<YBMenZhenChuFangDetails> details = chuFangItem.ChuFangItemDetails;
                        foreach (YBMenZhenChuFangDetails yishuyongyaoDetail in details ?? Enumerable.Empty<YBMenZhenChuFangDetails>())
                        {
                            object gg;
                            // Details whose code returned no catalogue row add nothing to either
                            // count.
                            if (dicTable.TryGetValue(yishuyongyaoDetail.HisItemCode, out gg))
                            {
                                decimal zhuangji = System.Convert.ToDecimal(gg);
                                // A zero size is skipped so that the division below never divides
                                // by zero.
                                if (zhuangji != 0)
                                {
                                    if (yishuyongyaoDetail.HilistType.Equals("1"))
                                    {
                                        // Rounds up to whole packages per detail. For example, a
                                        // quantity of 25 with a size of 10 gives 2.5, which counts
                                        // as 3. Type "1" goes to KKA182 and type "5" to KKA183,
                                        // and other types are looked up but not counted.
                                        YYNum += (int)Math.Ceiling(yishuyongyaoDetail.Quantity / zhuangji);
                                    }
                                    else if (yishuyongyaoDetail.HilistType.Equals("5"))
                                    {
                                        ZYNum += (int)Math.Ceiling(yishuyongyaoDetail.Quantity / zhuangji);
                                    }
                                }
                            }
                        }
                    }
                }
                inputstr.Append("<KKA182>").Append(YYNum).Append("</KKA182>").AppendLine();//西药件装
                inputstr.Append("<KKA183>").Append(ZYNum).Append("</KKA183>").AppendLine();//中药件装

                inputstr.Append("<PHYSICIANMEDICINELIST>");
                foreach (YBMenZhenChuFang chuFangItem in chuFangList)
                {
                    // A prescription with a null or empty detail list stops the whole settlement
                    // before anything is sent.
                    if (chuFangItem.ChuFangItemDetails == null || chuFangItem.ChuFangItemDetails.Count == 0)
                    {
                        throw new YBException("缺少医嘱列表信息。处方笺：" + chuFangItem.ChuFangNo + "里没有项目。", context);
                    }
                    foreach (YBMenZhenChuFangDetails yishuyongyaoDetail in chuFangItem.ChuFangItemDetails)
                    {
                        // Each item must have both a local and a national insurance code.
                        // Otherwise the call fails with the item's name, before any request is
                        // made.
                        if (string.IsNullOrWhiteSpace(yishuyongyaoDetail.YBItemCode))
                        {
                            throw new YBException("医疗服务项目编码为空。 项目" + yishuyongyaoDetail.HisItemName + "没有对应医保目录。", context);
                        }
                        if (string.IsNullOrWhiteSpace(yishuyongyaoDetail.CountryYBCode))
                        {
                            throw new YBException("医疗服务项目编码为空。 项目" + yishuyongyaoDetail.HisItemName + "没有对应国家医保目录。", context);
                        }
                        #region  计算的明细
                        inputstr.Append("<PrescriptionInfo>");
                        inputstr.Append("<AAE031>").Append(yishuyongyaoDetail.ItemSerialNumber).Append("</AAE031>").AppendLine();//医嘱记录序号
                        inputstr.Append("<AKA120>").Append(yishuyongyaoDetail.HisItemCode).Append("</AKA120>").AppendLine();//HI项目代码：HIS项目代码
                        inputstr.Append("<AKA121>").Append(yishuyongyaoDetail.HisItemName).Append("</AKA121>").AppendLine();//HI项目名称：HIS项目名称
                        inputstr.Append("<AKA130>").Append(yishuyongyaoDetail.YBItemCode).Append("</AKA130>").AppendLine();//医保项目代码：医保主数据代码
                        // Only the insurance item name is escaped with SecurityElement.Escape, so
                        // characters such as & or < in it do not break the tag structure. The
                        // other values are appended as they are.
                        inputstr.Append("<AKA120A>").Append(SecurityElement.Escape(yishuyongyaoDetail.YBItemName)).Append("</AKA120A>").AppendLine();//医保项目名称：医保主数据名称
                        inputstr.Append("<CKA009>").Append(yishuyongyaoDetail.Quantity).Append("</CKA009>").AppendLine();//数量
                        inputstr.Append("<AKC225>").Append(yishuyongyaoDetail.UnitPrice).Append("</AKC225>").AppendLine();//单价
                        inputstr.Append("<AKC264>").Append(NumberUtil.GetTotalAmount(yishuyongyaoDetail.UnitPrice, yishuyongyaoDetail.Quantity, 2)).Append("</AKC264>").AppendLine();//医疗总金额

                        //医嘱明细主要信息
                        inputstr.Append("<KaiDanKeShiId>").Append(chuFangItem.KaiDanDeptId).Append("</KaiDanKeShiId>").AppendLine();//开单科室ID
                        inputstr.Append("<KaiDanKeShiName>").Append(chuFangItem.KaiDanDeptName).Append("</KaiDanKeShiName>").AppendLine();//开单科室名称
                        inputstr.Append("<AAA070>").Append(chuFangItem.KaiDanDoctorIdNo).Append("</AAA070>").AppendLine();//开单医生ID
                        inputstr.Append("<BCC704>").Append(chuFangItem.KaiDanDoctorYBCode).Append("</BCC704>").AppendLine();//开单医生医保码
                        inputstr.Append("<ZZZ900>").Append(chuFangItem.KaiDanDoctorName).Append("</ZZZ900>").AppendLine();//开单医生姓名
                        inputstr.Append("<BCC708>").Append(chuFangItem.JieDanDeptId).Append("</BCC708>").AppendLine();//执行科室ID
                        inputstr.Append("<KSBCMC>").Append(chuFangItem.JieDanDeptName).Append("</KSBCMC>").AppendLine();//执行科室名称
                        inputstr.Append("<BCC707>").Append(chuFangItem.JieDanDoctorIdNo).Append("</BCC707>").AppendLine();//执行医生ID
                        inputstr.Append("<BCC709>").Append(chuFangItem.JieDanDoctorName).Append("</BCC709>").AppendLine();//执行医生姓名
                        inputstr.Append("<BCC388>").Append(DateTimeUtil.DateTimeConvertFormat(DateTimeUtil.DateFormatLong, chuFangItem.KaiDanDate)).Append("</BCC388>").AppendLine();//开单时间
                        inputstr.Append("<BCC702>").Append(context.GetInput(InputProperty.UserName)).Append("</BCC702>").AppendLine();//填写人
                        // AAE397 is the current local time when the message is built, not a time
                        // stored on the prescription.
                        inputstr.Append("<AAE397>").Append(DateTimeUtil.DateTimeConvertFormat(DateTimeUtil.DateFormatLong, DateTime.Now)).Append("</AAE397>").AppendLine();//填写时间
                        inputstr.Append("<BKC236>").Append(chuFangItem.Remarks).Append("</BKC236>").AppendLine();//备注
                        inputstr.Append("<BKC228>").Append("").Append("</BKC228>").AppendLine();//自制购买标志
                        inputstr.Append("<BKC010>").Append(yishuyongyaoDetail.ZhongYaoUseMode).Append("</BKC010>").AppendLine();//饮片用法
                        inputstr.Append("<BKC229>").Append("").Append("</BKC229>").AppendLine();//药品剂型
                        inputstr.Append("<BKA313>").Append(yishuyongyaoDetail.GuiGe).Append("</BKA313>").AppendLine();//规格
                        inputstr.Append("<BKA484>").Append(yishuyongyaoDetail.JiXing).Append("</BKA484>").AppendLine();//剂型
                        inputstr.Append("<BKA087>").Append("").Append("</BKA087>").AppendLine();//一次投药量
                        inputstr.Append("<BKA086>").Append("").Append("</BKA086>").AppendLine();//一次投药量单位
                        inputstr.Append("<BKC203>").Append(yishuyongyaoDetail.ShenPiFalg).Append("</BKC203>").AppendLine();//审批标志
                        // A blank first ParamArr entry sends "1" as the self-pay ratio. ParamArr
                        // must have at least one element, or an index error is wrapped by the
                        // general catch.
                        inputstr.Append("<ZFBL>").Append(string.IsNullOrWhiteSpace(yishuyongyaoDetail.ParamArr[0]) ? "1" : yishuyongyaoDetail.ParamArr[0]).Append("</ZFBL>").AppendLine();//自负比例
                        inputstr.Append("<CountryHisCode>").Append(yishuyongyaoDetail.CountryYBCode).Append("</CountryHisCode>").AppendLine();//国家HIS项目编码
                        inputstr.Append("<CountryYBName>").Append(yishuyongyaoDetail.CountryYBName).Append("</CountryYBName>").AppendLine();//国家医保名称
                        #endregion
                        inputstr.Append("</PrescriptionInfo>");
                    }
                }
				inputstr.Append("</PHYSICIANMEDICINELIST>");

                // The body is the argument to string.Format, so braces inside item values are
                // safe. inputFormat itself must contain the {0} slot.
                astr_jysr_xml = string.Format(inputFormat, inputstr.ToString());
                YBException ex = null;
                string prescriptions = "";
                bool isScanToPay = false;
                // The four output slots are reset so that no values from an earlier call remain.
                // The two DANJU slots stay empty unless the self-pay step below runs.
                context[OUTPUTProperty.YIBAO_LIST] = "";
                context[OUTPUTProperty.YIBAO_LISTXML] = "";
                context[OUTPUTProperty.YIBAO_DANJUXML] = "";
                context[OUTPUTProperty.YIBAO_DANJU] = "";

                #region 扫码交易前业务验证
                YBPatient ybPatient = context.GetData<YBPatient>(YBDataProperty.Patient);
                // Scan-to-pay is confirmed only for a real settlement, and only when the patient's
                // source data holds a non-blank order number. ScanToPayConfirm returns an
                // exception to throw or null. On success, isScanToPay is passed to both parses.
                if (!isYuJieSuan && ybPatient.SourceData.ContainsKey(YIBAOConst.ScanToPayOrderNo))
                {
                    if (!string.IsNullOrWhiteSpace(ybPatient[YIBAOConst.ScanToPayOrderNo]?.ToString() ?? ""))
                    {
                        ex = ScanToPayConfirm(ybPatient[YIBAOConst.ScanToPayOrderNo].ToString(), patient.GeRenCode, patient.TotalAmount);
                        if (ex != null) { throw ex; }
                        isScanToPay = true;
                    }
                }
                #endregion

                #region 收费预结费
                // Sends the main message for both pre- and real settlement, and fails on a
                // returned YBException. On success, prescriptions holds the reply that
                // GetMzJisSuanInfo parses, and the context result slots are copied to YIBAO_LIST
                // and YIBAO_LISTXML.
                ex = CallSvr(context, "3101", "307104", astr_jysr_xml, ref prescriptions, false);
				if (ex != null) { throw ex; }
				context[OUTPUTProperty.YIBAO_LIST] = context[OUTPUTProperty.RESULT_OUTPUT].ToString();
				context[OUTPUTProperty.YIBAO_LISTXML] = context[OUTPUTProperty.RESULT_REMARK].ToString();
                YBMenZhenJieSuan jiesuanjieguo = GetMzJisSuanInfo(prescriptions.ToString(), patient, isScanToPay);
                // The main record ybtymzdata is added to Jsxx01List only at the end. So when the
                // self-pay step runs, its record comes first and the main record second.
                jiesuanjieguo.Jsxx01List = new List<YbMzJsxx01>();
                YbMzJsxx01 ybtymzdata = YBCommUtil.GetMzJs01(ID.ToString(), patient.MenZhenNo, patient.YBPayType, jiesuanjieguo);
                #region 个人自负部分结算
                // A personal cash share above zero starts the self-pay step. The person code outDT
                // comes from the stored Rc1 record for this visit, or else from RCArray[0] of the
                // first patient that GetPatients returns.
                if (jiesuanjieguo.GeRenCash > 0M)
                {
                    YbTyGrxx01 grxx = HisYiBaoApi.MzFindYbGrxx01(patient.MenZhenNo, ID.ToString());
                    string outDT = "";
                    if (grxx == null)
                    {
                        // Any failure in GetPatients is swallowed and leaves outDT empty, which
                        // skips the self-pay step. The first settlement is then returned as it is.
                        try
                        {
                            List<YBPatient> patientInfo = GetPatients();
                            if (patientInfo != null && patientInfo.Count > 0 && patientInfo[0] != null)
                            {
                                outDT = patientInfo[0].RCArray[0];
                                string rc2 = patientInfo[0].RCArray[1];
                                string rc3 = patientInfo[0].RCArray[2];
                                string rc4 = patientInfo[0].RCArray[3];
                            }
                        }
                        catch { }
                    }
                    else
                    {
                        outDT = grxx.Rc1;
                        string rc2 = grxx.Rc2;
                        string rc3 = grxx.Rc3;
                        string rc4 = grxx.Rc4;
                    }
                    // The self-pay step runs only with a person code and the operator's
                    // confirmation. If the operator cancels, GeRenCash keeps the amount from the
                    // first reply.
                    if (!string.IsNullOrWhiteSpace(outDT) && WdWinUtils.WinConfirm("实际结算需医保自负金额，\r\n请到医保窗口完成结算，缴费后再点“确定”继续交易。", "是否要完成结算"))
                    {
                        try
                        {
                            // The shared field and the builder are emptied and reused for the
                            // second message, which carries the first settlement's ids, amounts
                            // and person details.
                            astr_jysr_xml = null;
                            inputstr.Clear();
                            inputstr.Append("<AAZ500>").Append(outDT).Append("</AAZ500>").AppendLine();//医保人员编码
                            inputstr.Append("<AAZ135>").Append(patient.ZhenDuanName).Append("</AAZ135>").AppendLine();//诊断信息 诊断名字疾病名字拼接
                            inputstr.Append("<AAE019>").Append(jiesuanjieguo.GeRenCash).Append("</AAE019>").AppendLine();//个人现金支付金额
                            inputstr.Append("<KKE100>").Append("2").Append("</KKE100>").AppendLine();//业务类型
                            inputstr.Append("<ZKA101>").Append("").Append("</ZKA101>").AppendLine();//共济账户授权额度
                            inputstr.Append("<DIC660>").Append("").Append("</DIC660>").AppendLine();//用药审方页的处方号
                            inputstr.Append("<AAE011>").Append(context.GetInput(InputProperty.UserId)).Append("</AAE011>").AppendLine();//操作员id
                            inputstr.Append("<AAE036>").Append(context.GetInput(InputProperty.UserName)).Append("</AAE036>").AppendLine();//操作员姓名
                            inputstr.Append("<AAZ218>").Append(jiesuanjieguo.YiBaoDengJiId).Append("</AAZ218>").AppendLine();//医保登记号
                            inputstr.Append("<AAZ263>").Append(jiesuanjieguo.YBJieSuanId).Append("</AAZ263>").AppendLine();//医保结算号
                            inputstr.Append("<AAC002>").Append(jiesuanjieguo.IDNo).Append("</AAC002>").AppendLine();//身份证id
                            inputstr.Append("<KKE100>").Append("2").Append("</KKE100>").AppendLine();//业务类型
                            inputstr.Append("<Aka120>").Append(patient.TotalAmount).Append("</Aka120>").AppendLine();//发生医疗费用
                            inputstr.Append("<AAE019>").Append(jiesuanjieguo.GeRenCash).Append("</AAE019>").AppendLine();//个人现金支付金额
                            inputstr.Append("<AAE020>").Append(jiesuanjieguo.YBGeRenCost).Append("</AAE020>").AppendLine();//医疗支付
                            inputstr.Append("<AAE042>").Append(jiesuanjieguo.GeRenCash).Append("</AAE042>").AppendLine();//个人现金支付
                            inputstr.Append("<AAC001>").Append(jiesuanjieguo.GeRenCode).Append("</AAC001>").AppendLine();//个人编号
                            inputstr.Append("<AAC003>").Append(jiesuanjieguo.Name).Append("</AAC003>").AppendLine();//人员姓名
                            inputstr.Append("<CenterCode>").Append(jiesuanjieguo.CenterCode).Append("</CenterCode>").AppendLine();//统筹
                            astr_jysr_xml = string.Format(inputFormat, inputstr.ToString());
                            // Sends the self-pay message through CallSvr. This overwrites
                            // prescriptions with its reply, and the reply's raw slots go to
                            // YIBAO_DANJUXML and YIBAO_DANJU.
                            ex = CallSvr(context, "2109", "308207", astr_jysr_xml, ref prescriptions, false);
                            if (ex != null) { throw ex; }
                            context[OUTPUTProperty.YIBAO_DANJUXML] = context[OUTPUTProperty.RESULT_OUTPUT].ToString();
                            context[OUTPUTProperty.YIBAO_DANJU] = context[OUTPUTProperty.RESULT_REMARK].ToString();

                            // The second reply is parsed with InsureType forced to "1". Rc11 to
                            // Rc17 on the main record store the second settlement's registration
                            // id, RCArray[6], settlement id, insurance type and person code, plus
                            // the constants "2" and "1".
                            YBMenZhenJieSuan tempJsjg = GetMzJisSuanInfo(prescriptions.ToString(), patient, isScanToPay);
                            tempJsjg.InsureType = "1";
                            ybtymzdata.Rc11 = tempJsjg.YiBaoDengJiId;
                            ybtymzdata.Rc12 = tempJsjg.RCArray[6];
                            ybtymzdata.Rc13 = "2";
                            ybtymzdata.Rc14 = tempJsjg.YBJieSuanId;
                            ybtymzdata.Rc15 = tempJsjg.InsureType;//险种类型
                            ybtymzdata.Rc16 = tempJsjg.GeRenCode;
                            ybtymzdata.Rc17 = "1";

                            // Merges the two settlements. Both YBTotalPay and YBGeRenCost grow by
                            // the second YBGeRenCost, and GeRenCash is replaced by the second
                            // step's cash. For example, first cash 30 and second YBGeRenCost 30
                            // with cash 0 add 30 to both totals and leave GeRenCash at 0.
                            jiesuanjieguo.YBTotalPay += tempJsjg.YBGeRenCost;
                            jiesuanjieguo.YBGeRenCost = jiesuanjieguo.YBGeRenCost + tempJsjg.YBGeRenCost;
                            jiesuanjieguo.GeRenCash = tempJsjg.GeRenCash;

                            // The self-pay record is built with pay type "2" instead of
                            // patient.YBPayType.
                            YbMzJsxx01 tempybtymzdata = YBCommUtil.GetMzJs01(ID.ToString(), patient.MenZhenNo, "2", tempJsjg);
                            jiesuanjieguo.Jsxx01List.Add(tempybtymzdata);

                        }
                        catch (YBException bybEx)
                        {
                            throw bybEx;
                        }
                    }
                }
                #endregion
                jiesuanjieguo.Jsxx01List.Add(ybtymzdata);
                return jiesuanjieguo;
                #endregion
            }
            catch (YBException bybEx)
            {
                throw bybEx;
            }
			catch (Exception ex)
			{
				// The original exception is kept in context.Exception, and its message is appended
				// to the raised settlement failure.
				context.Exception = ex;
				throw new YBException("门诊处方结算失败。" + ex.Message, context);
			}
        }
    }
}
