/*
 * Reverses outpatient settlements for work-injury patients, first with the medical insurance
 * services and then by handing over to the base plugin's undo and refund logic. Remote patients
 * get a single cancel call with header values taken from the shared context. Local patients get up
 * to three cancel calls in a fixed order: diagnosis, settlement, visit. Each call runs only if its
 * manual-number key is still in the context, and that key is removed once the call succeeds. The
 * refund path checks the patient's identity and cancels any linked settlement before it restores
 * the patient's own area and calls the base refund.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug;
using System.Runtime.CompilerServices;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.YiBao.Api;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    /// <summary>
    /// 贵州工伤医保门诊插件
    /// </summary>
    public partial class GzOrgYbGongJiPlug : GzOrgYbMzYdPlug
    {

        #region 门诊退费
        
        /// <summary>
        /// 门诊结算退费
        /// </summary>
        /// <param name="patient"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void MenZhenJieSuanUndo(YBMenZhenPatient patient)
        {
            //是工伤患者
            if (patient.IsGongJi)
            {
                // This runs before the base undo. If it throws, the base undo is never reached, so
                // the ordinary settlement is not reversed while a work-injury cancel has failed.
                GongJiUndo(patient.SourceData, patient.MenZhenNo);
            }
            //调用门诊退费接口
            base.MenZhenJieSuanUndo(patient);
        }
        #endregion
        /// <summary>
        /// 工伤病人退费
        /// </summary>
        /// <param name="patient"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void GongJiUndo(IDictionary<string, object> patient, string iptOtpNo)
        {
            // Missing keys or null values in the patient dictionary fail on ToString, and the
            // catch below turns that into a YBException.
            try
            {
            
                string AreaCode = patient[YbDict.ybCenter].ToString();           //参保人医保区划编码  医保中心区划
                string GeRenCode = patient[YbDict.ybGerenCode].ToString();       //参保人个人编码
                YBException exx = null;  //公共错误信息
                string Out = null;  //公共返回信息
                string strServiceCode = "";  //服务代码

                Dictionary<string, object> input = null;
                Dictionary<string, object> inputs = null;

                // The area type chosen by the insurance-centre code decides between the remote
                // branch and the local three-step branch.
                int areaType = GetAreaType(AreaCode);
                if (IsYdPatient(areaType.ToString()))
                {
                    // These values are read from the context under keys prefixed with
                    // GONG_JI_FLAG. The indexer lookup fails if they were never stored.
                    object aaa = context[GzOrgYbPlug.GONG_JI_FLAG + YbDict.aaa027];
                    object bbb = context[GzOrgYbPlug.GONG_JI_FLAG + YbDict.bbb027];
                    var headers = new Dictionary<string, object> {
                            {YbDict.aaa027,aaa },{ YbDict.bbb027,bbb},{ YbDict.grbm,GeRenCode}
                        };
                    strServiceCode = YbServiceCode.province_jiesuanCancel;
                    // The remote cancel sends an empty body. It identifies the record only through
                    // the headers built above.
                    exx = CallServiceYD(context, strServiceCode, YbServiceName.visit_jiesuanCancel, "", ref Out, AreaCode, false,"",false, headers);
                    if (exx != null)
                    {
                        throw exx;
                    }
                }
                else
                {
                    // These fields are read before any step is checked. A missing registration
                    // code or bill number fails here even when none of the three cancels will run.
                    string siCaseNo = patient[YbDict.rycode].ToString();                        //住院号 人员住院编码
                    string opsp_Unique = patient[YbDict.ddh].ToString();                        //单据号 单据号
                    string jiezhenDj = patient[YbDict.jiezhenid]?.ToString();                   //诊断号 诊断登记号
                    // The context key only acts as a marker that a diagnosis was registered. Its
                    // value is replaced below by the patient's work-injury number.
                    string yyBillNo = context.ContainsKey(YbDict.CURRENT_MANUAL_NO + GzOrgYbPlug.GONG_JI_FLAG + YbDict.jiezhenid) ? context[YbDict.CURRENT_MANUAL_NO + GzOrgYbPlug.GONG_JI_FLAG + YbDict.jiezhenid]?.ToString() : "";  //手工单据号 手工单据号
                                                                                                //工伤诊断撤销
                    if (string.IsNullOrEmpty(yyBillNo) == false && string.IsNullOrWhiteSpace(jiezhenDj) == false)
                    {
                        // The diagnosis cancel is called only when both the context marker and a
                        // non-blank diagnosis registration number are present.
                        yyBillNo = patient[YbDict.gzbh].ToString();    //工伤号
                        input = new Dictionary<string, object>();
                        input[YbDict.ydjbbm] = GeRenCode;
                        input[YbDict.gzbh] = yyBillNo;
                        input[YbDict.zd_lx] = YbDict.zd_lx_MZ;
                        inputs = new Dictionary<string, object>();
                        inputs[YbDict.input] = input;
                        exx = null;
                        Out = null;
                        strServiceCode = YbServiceCode.city_gongshang_diag_cancel;
                        exx = CallService(context, strServiceCode, YbServiceName.visit_jiesuanCancel, inputs, ref Out, AreaCode, false, "", false);
                        if (exx != null)
                        {
                            throw exx;
                        }
                        // The key is removed only after success. If a later step throws, a retry
                        // skips this cancel and does not repeat it.
                        context.Remove(YbDict.CURRENT_MANUAL_NO + GzOrgYbPlug.GONG_JI_FLAG + YbDict.jiezhenid);//删除
                    }
                    //工伤结算撤销
                    yyBillNo = context.ContainsKey(YbDict.CURRENT_MANUAL_NO + GzOrgYbPlug.GONG_JI_FLAG + YbDict.jiezhenZDid) ? context[YbDict.CURRENT_MANUAL_NO + GzOrgYbPlug.GONG_JI_FLAG + YbDict.jiezhenZDid]?.ToString() : "";  //手工单据号 手工单据号
                    // The settlement cancel is independent of the diagnosis step and runs whenever
                    // its own marker is present in the context.
                    if (!string.IsNullOrEmpty(yyBillNo))
                    {
                        input = new Dictionary<string, object>();
                        input[YbDict.ybdjlsh] = siCaseNo;        //住院号
                        input[YbDict.ddh] = opsp_Unique;         //单据号
                        input[YbDict.ydjbbm] = GeRenCode;        //参保人个人编码
                        inputs = new Dictionary<string, object>();
                        inputs[YbDict.input] = input;
                        exx = null;
                        Out = null;
                        strServiceCode = YbServiceCode.city_gongshang_settle_cancel;
                        exx = CallService(context, strServiceCode, YbServiceName.visit_jiesuanCancel, inputs, ref Out, AreaCode, false, "", false);
                        if (exx != null)
                        {
                            throw exx;
                        }
                        // The same removal-after-success rule applies here, so the settlement is
                        // cancelled at most once across retries.
                        context.Remove(YbDict.CURRENT_MANUAL_NO + GzOrgYbPlug.GONG_JI_FLAG + YbDict.jiezhenZDid);//删除
                    }
                    //工伤就诊信息撤销
                    yyBillNo = context.ContainsKey(YbDict.CURRENT_MANUAL_NO + GzOrgYbPlug.GONG_JI_FLAG + YbDict.jiezhenJZid) ? context[YbDict.CURRENT_MANUAL_NO + GzOrgYbPlug.GONG_JI_FLAG + YbDict.jiezhenJZid]?.ToString() : "";  //手工单据号 手工单据号
                    // The visit cancel comes last and passes the outpatient number given by the
                    // caller as the visit id.
                    if (string.IsNullOrEmpty(yyBillNo) == false)
                    {
                        input = new Dictionary<string, object>();
                        input[YbDict.ydjbbm] = GeRenCode;              //参保人个人编码
                        input[YbDict.ybdjlsh] = siCaseNo;
                        input[YbDict.jiezhenid] = iptOtpNo;
                        inputs = new Dictionary<string, object>();
                        inputs[YbDict.input] = input;
                        exx = null;
                        Out = null;
                        strServiceCode = YbServiceCode.city_gongshang_visit_cancel;
                        exx = CallService(context, strServiceCode, YbServiceName.visit_jiesuanCancel, inputs, ref Out, AreaCode, false, "", false);
                        if (exx != null)
                        {
                            throw exx;
                        }
                        // After all three removals, a repeated call on the local branch makes no
                        // service calls.
                        context.Remove(YbDict.CURRENT_MANUAL_NO + GzOrgYbPlug.GONG_JI_FLAG + YbDict.jiezhenJZid);//删除
                    }
                }
            }
            catch (YBException)
            {
                // A YBException from CallService is rethrown unchanged, so its context is kept.
                throw;
            }
            catch (Exception ex)
            {
                // Other failures are recorded on the shared context before they are wrapped, so
                // callers see a single exception type.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }

        }

        #region 门诊结算撤销
        /// <summary>
        /// 门诊结算撤销接口
        /// </summary>
        /// <param name="patient">患者所需信息</param>
        /// <returns>返回的信息</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override List<YbMzJsxx01> MenZhenJieSuanRefund(YBMenZhenPatient patient)
        {
            // A record whose Rc17 equals OUT_TREATMENT points through Rc19 to a linked settlement,
            // and that settlement must be cancelled before this refund.
            YbMzJsxx01 mzJsxx1 = HisYiBaoApi.MzYbJsxx01(patient.YBJieSuanId);//取出门诊唯一编码
            YbMzJsxx01 tj = null;
            if (mzJsxx1 != null && string.Equals(mzJsxx1.Rc17, PayType.OUT_TREATMENT))
            {
                tj = HisYiBaoApi.MzYbJsxx01(mzJsxx1.Rc19);
            }
            Dictionary<string, object> input = new Dictionary<string, object>();
            Dictionary<string, object> inputs = new Dictionary<string, object>();
            // The centre code is stored on the patient here because the identity query below takes
            // its area argument from this entry.
            patient[YbDict.aaa027] = patient.YBCenterCode; //医保中心代码
            var patients = GetPatients();
            YBPatient yBPatients = patients?.FirstOrDefault();

            // The business context is set up for the patient's own area before the identity query.
            InitBuss(yBPatients.AreaType); //初始化地区
            YBException exx = null;  //公共错误信息
            string Out = null;  //公共返回信息

            input = new Dictionary<string, object>();
            // The identity query request is filled from the first patient returned by GetPatients.
            inputs = new Dictionary<string, object>
            {
                {YbDict.cbajgbm, yBPatients[YbDict.cbajgbm]},
                {YbDict.kh, yBPatients[YbDict.kh]},
                { YbDict.xm,yBPatients[YbDict.xm]},
                { YbDict.sfzhm, yBPatients[YbDict.sfzhm]},
                { YbDict.xb, yBPatients[YbDict.xb]},
                { YbDict.csrq, yBPatients[YbDict.csrq]},
                { YbDict.cbzchbm, yBPatients[YbDict.cbzchbm]},
                { YbDict.ywzchbm, yBPatients[YbDict.ywzchbm]},
                { YbDict.ryzt, yBPatients[YbDict.ryzt]}
            };
            input = inputs;
            string service = YbServiceCode.patient_security_info_query;
            // An area type of 2 passes AREA_YD_CODE; any other value passes an empty string. For
            // example, a patient with AreaType 2 is queried with the remote code.
            exx = CallService(context, service, YbServiceName.visit_jiesuanCancel, input, ref Out, patient[YbDict.aaa027].ToString(), false, yBPatients.AreaType == 2 ? AREA_YD_CODE : "", true);
            //身份查询

            if (exx != null)
            {
                throw exx;
            }
            if (tj != null)
            {
                //说明有关联结算信息，先进行撤销再进行门诊退费
                string areaCode1 = tj.Rc16;
                // The linked settlement can belong to a different area, so the area is set up
                // again from its own code in Rc16.
                int areaType = GetAreaType(areaCode1);
                //初始化地区
                InitBuss(areaType);//重新初始化地区
                if (IsYdPatient(areaType.ToString()))
                {
                    // The remote cancel sends an XML body holding the settlement serial, the
                    // registration serial and the current HIS user as operator.
                    StringBuilder strInput = new StringBuilder();
                    strInput.AppendLine("<input>");
                    strInput.AppendLine("<data>");
                    strInput.AppendLine("<record>");

                    strInput.Append("<fsetid>").Append(tj.YbJslsh).AppendLine("</fsetid>");
                    strInput.Append("<item_no>").Append(tj.YbDjlsh).AppendLine("</item_no>");
                    strInput.Append("<oper_person_code>").Append(Common.His.his.UserName).AppendLine("</oper_person_code>");

                    strInput.AppendLine("</record>");
                    strInput.AppendLine("</data>");
                    strInput.AppendLine("</input>");

                    service = YbServiceCode.personal_conName_query;
                    input = new Dictionary<string, object> { { YbDict.grbm, tj.Grbm } };
                    Out = "";
                    // The personal code goes in as a header, while the XML string is the request
                    // body.
                    exx = CallServiceYD(context, service, YbServiceName.visit_jiesuanCancel, strInput.ToString(), ref Out, areaCode1, false, "", false, input);
                    if (exx != null)
                    {
                        throw exx;
                    }
                }
                else
                {
                    // The local cancel sends the original settlement fields. The original
                    // settlement time is sent empty.
                    inputs = new Dictionary<string, object>
                    {
                        {YbDict.ybjslsh, tj.YbJslsh},//医保结算流水号
                        {YbDict.ybdjlsh, tj.YbDjlsh},//医保登记流水号
                        {YbDict.ydjbbm, tj.Grbm},//个人
                        {YbDict.jsybh, patient.GeRenCode},//结算员编号
                        {YbDict.ybpaytype, tj.YbpayType},//医保结算类型
                        {YbDict.oldjssj, ""},//原结算操作时间
                        {YbDict.grzhzf, tj.Grzhzf},//原账户支付
                    };
                    // The cancel fields are nested under the input key of the request dictionary.
                    input[YbDict.input] = inputs;
                    service = YbServiceCode.city_gongshang_dzyy_03;
                    exx = CallService(context, service, YbServiceName.visit_jiesuanCancel, input, ref Out, areaCode1, false, "", false);
                    if (exx != null)
                    {
                        throw exx;
                    }
                }
            }

            // The patient's area and info are copied onto the refund patient for the base refund
            // to use.
            patient.AreaType = yBPatients.AreaType;
            patient.YBPatientInfo = yBPatients;
            // The area is set up again because the linked-settlement branch may have switched it
            // to another area.
            InitBuss(yBPatients.AreaType); //初始化地区
            base.MenZhenJieSuanRefund(patient);
            
            // Whatever the base refund returns, this method always returns null.
            return null;//没有要返回的ID
        }
        #endregion
    }
}
