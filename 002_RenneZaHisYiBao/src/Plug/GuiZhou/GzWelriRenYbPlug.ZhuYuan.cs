/*
 * Runs the inpatient settlement steps for a medical insurance plug. Confirming and undoing a
 * settlement go through the dynamic Com_yhYBClass object. Refunding, undoing discharge and
 * printing the settlement sheet go through CallSvr under "zyjsdj". The first two read their key
 * from context and get their result back in the shared fields aint_appcode and astr_appmsg,
 * treating a missing or negative code as failure. The other three build an XML fragment of patient
 * fields, wrap it with inputFormat into the shared astr_jysr_xml field, and send it with a
 * transaction code. A refund calls ChuYuanUndo only after its own request succeeds, so the two
 * requests always run in that order.
 */
using System;
using System.Text;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Util;
using RenneZa.His.YiBao.Interface;
using RenneZa.Common.Util;
using System.Runtime.CompilerServices;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        #region 住院结算确认
        /// <summary>
        /// 住院结算确认
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="jieSuanInfo"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZhuYuanJieSuanConfirm(YBZhuYuanPatient patient, YBZhuYuanJieSuan jieSuanInfo)
        {
            // Calling ToString on each entry assumes both keys were put into context earlier. The
            // two values are logged and then passed to the dynamic call in this order.
            string ly_akc190 = context["外键"].ToString();
            string ly_aae036 = context["operator3"].ToString();
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("-----住院结算操作  Guizhou-input-----").AppendLine(ly_akc190);
            sb.AppendLine("-----住院结算操作  Guizhou-input-----").AppendLine(ly_aae036);

            //住院结算确认
            ((dynamic)Com_yhYBClass).UploadHospitalSettlMentInfoAgain(ly_akc190, ly_aae036, ref aint_appcode, ref astr_appmsg);

            StringBuilder sbOut = new StringBuilder();
            sbOut.AppendLine("---------------Guizhou-output-------------");
            sbOut.AppendLine(aint_appcode.ToString());
            sbOut.AppendLine("---------------Guizhou-output-------------");
            sbOut.AppendLine(astr_appmsg.ToString());
            // The request and the reply are logged before the result is checked, so a failed
            // confirmation still leaves its code and message in the log.
            YBLogger.Log(ID, "住院结算操作", sb.ToString(), sbOut.ToString());

            // A code of 0 or above counts as success. For example, -1 throws with the returned
            // message, while 0 returns normally.
            if (aint_appcode == null  || int.Parse(aint_appcode?.ToString() ?? "") < 0)
            {
                throw new YBException(astr_appmsg.ToString(), context) { IsCancel = false };
            }
        }
        #endregion
        #region 住院结算撤销
        /// <summary>
        /// 住院结算撤销
        /// </summary>
        /// <param name="zySick"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZhuYuanJieSuanUndo(YBZhuYuanPatient zySick)
        {
            // Only the key taken from context is sent; the zySick argument is not read by this
            // method.
            string ly_akc190 = context["外键"].ToString();
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("---------住院结算撤销操作--input--------------").AppendLine(ly_akc190);

            ((dynamic)Com_yhYBClass).DelHospitalAction(ly_akc190, ref aint_appcode, ref astr_appmsg);

            StringBuilder sbOut = new StringBuilder();
            sbOut.AppendLine("----------住院结算撤销操作--output-------------");
            sbOut.AppendLine(aint_appcode.ToString());
            sbOut.AppendLine("----------住院结算撤销操作--output-------------");
            sbOut.AppendLine(astr_appmsg.ToString());
            YBLogger.Log(ID, "住院结算撤销操作", sb.ToString(), sbOut.ToString());
            // The same rule as the confirmation applies: a null or negative code throws the
            // returned message with IsCancel set to false.
            if (aint_appcode == null || int.Parse(aint_appcode?.ToString() ??"") < 0)
            {
                throw new YBException(astr_appmsg.ToString(), context) { IsCancel = false };
            }

        }
        #endregion
        #region 住院退费
        /// <summary>
        /// 住院退费
        /// </summary>
        /// <param name="zySick"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ZhuYuanJieSuanRefund(YBZhuYuanPatient zySick)
        {
            try
            {
                // A null patient becomes a plain Exception, which the catch below wraps into a
                // YBException that carries the context.
                if (zySick == null)
                    throw new Exception("无法获取对方返回数据");
                var zxye = this.context.Input;
                StringBuilder inputBuilder = new StringBuilder(500);
                // Each field is written as one element per line in a fixed order. Values come from
                // the patient object, its indexer entries and the operator held in context, and
                // end_time is set to the current time.
                inputBuilder
                    .Append("<unique_id>").Append(zySick.YiBaoId).Append("</unique_id>").AppendLine()
                    .Append("<patient_id>").Append(zySick["住院号"]).Append("</patient_id>").AppendLine()
                    .Append("<regi_type_code>").Append(zySick.YiLiaoType).Append("</regi_type_code>").AppendLine()
                    .Append("<jievisit_id>").Append(zySick.YBJieSuanId).Append("</jievisit_id>").AppendLine()
                    .Append("<oper_id>").Append(context.GetInput(InputProperty.UserId)).Append("</oper_id>").AppendLine()
                    .Append("<oper_name>").Append(context.GetInput(InputProperty.UserName)).Append("</oper_name>").AppendLine()
                    .Append("<end_time>").Append(DateTimeUtil.DateTimeConvertFormat(DateTimeUtil.DateFormatLong, DateTime.Now)).Append("</end_time>").AppendLine()
                    .Append("<quit_type>").Append("C").Append("</quit_type>").AppendLine()//撤销操作将 出院退还 标志定为“出院退还”
                    .Append("<blanch>").Append(zySick["分院名称"]).Append("</blanch>").AppendLine()
                    .Append("<person_id>").Append(zySick.YiBaoPatientId).Append("</person_id>").AppendLine();
                // For a non-local patient, and only when context holds YwlbNote, a ywlx element is
                // added from the first entry of GetPatients() rather than from zySick. This needs
                // that list to be non-empty.
                if (isNonlocal && this.context.ContainsKey("YwlbNote"))
                {
                    var patient = GetPatients()[0];
                    inputBuilder.Append("<ywlx>").Append(patient["业务类型"]).Append("</ywlx>").AppendLine();
                }
                // string.Format puts the fragment into inputFormat, and the wrapped request is
                // kept in the shared field astr_jysr_xml.
                astr_jysr_xml = string.Format(inputFormat, inputBuilder.ToString());
                string errorMsg = "";
                YBException errorEx = null;
                // Only the refund request passes isConfirm: true. The undo and print requests use
                // the default.
                errorEx = CallSvr(this.context, "zyjsdj", "e3066", astr_jysr_xml, ref errorMsg, isConfirm: true);
                // CallSvr reports failure by returning an exception instead of throwing one.
                // Throwing it here stops the discharge undo below from running after a failed
                // refund.
                if (errorEx != null)
                    throw errorEx;

                // Runs only after the refund request has succeeded. If this step fails, its
                // YBException leaves this method unchanged even though the refund was already
                // accepted.
                this.ChuYuanUndo(zySick);
            }
            catch (YBException)
            {
                // A YBException from CallSvr or ChuYuanUndo passes through as it is, so it is
                // never wrapped twice.
                throw;
            }
            catch (Exception e)
            {
                // Any other error is stored in context.Exception and rewrapped with its message.
                this.context.Exception = e;
                throw new YBException(e.Message, this.context);
            }
        }
        #endregion
        #region 出院撤销
        /// <summary>
        /// 出院撤销
        /// </summary>
        /// <param name="zySick"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void ChuYuanUndo(YBZhuYuanPatient zySick)
        {
            try
            {
                // When no patient is passed but context holds both registration entries, the
                // stored registration patient is used instead. Its 住院号 entry is overwritten with
                // YBCenterCode, so patient_id below carries that value.
                if (context.ContainsKey("zybRegisterInfo") && zySick == null && context.ContainsKey("zybRegisterPatient"))
                {
                    YBZhuYuanPatientQueryPatient patient = (YBZhuYuanPatientQueryPatient)context["zybRegisterPatient"];
                    patient["住院号"] = patient.YBCenterCode;
                    zySick = patient;
                }
                if (zySick == null)
                    throw new Exception("无法获取对方返回数据");
                var zxye = this.context.Input;
                StringBuilder inputBuilder = new StringBuilder(500);
                // Sends the same fields as the refund request minus oper_id and quit_type, in a
                // different order. The value for ywlx is read from zySick itself.
                inputBuilder
                    .Append("<unique_id>").Append(zySick.YiBaoId).Append("</unique_id>").AppendLine()
                    .Append("<regi_type_code>").Append(zySick.YiLiaoType).Append("</regi_type_code>").AppendLine()
                    .Append("<jievisit_id>").Append(zySick.YBJieSuanId).Append("</jievisit_id>").AppendLine()
                    .Append("<oper_name>").Append(context.GetInput(InputProperty.UserName)).Append("</oper_name>").AppendLine()
                    .Append("<end_time>").Append(DateTimeUtil.DateTimeConvertFormat(DateTimeUtil.DateFormatLong, DateTime.Now)).Append("</end_time>").AppendLine()
                    .Append("<patient_id>").Append(zySick["住院号"]).Append("</patient_id>").AppendLine()
                    .Append("<person_id>").Append(zySick.YiBaoPatientId).Append("</person_id>").AppendLine()
                    .Append("<blanch>").Append(zySick["分院名称"]).Append("</blanch>").AppendLine();
                if (isNonlocal && this.context.ContainsKey("YwlbNote"))
                {
                    inputBuilder.Append("<ywlx>").Append(zySick["业务类型"]).Append("</ywlx>").AppendLine();
                }
                astr_jysr_xml = string.Format(inputFormat, inputBuilder.ToString());
                string errorMsg = "";
                YBException errorEx = null;
                // Sent as e3067 without isConfirm, so CallSvr uses its default for that flag.
                errorEx = CallSvr(this.context, "zyjsdj", "e3067", astr_jysr_xml, ref errorMsg);
                if (errorEx != null)
                    throw errorEx;
                // The status changes only after a successful request, so any failure leaves
                // YBStatus as it was.
                this.context.YBStatus = YBStatus.ChuYuanUndo;
            }
            catch (YBException)
            {
                throw;
            }
            catch (Exception e)
            {
                this.context.Exception = e;
                throw new YBException(e.Message, this.context);
            }
        }
        #endregion
        #region PrintZhuYuanJieSuanDan 打印住院结算单
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void PrintZhuYuanJieSuanDan(YBZhuYuanPatient patient)
        {
            try
            {
                if (patient == null)
                    throw new Exception("无法获取对方返回数据");
                var cxlx = this.context.Input;
                StringBuilder inputBuilder = new StringBuilder(500);
                inputBuilder
                    .Append("<unique_id>").Append(patient.YiBaoId).Append("</unique_id>").AppendLine()
                    .Append("<patient_id>").Append(patient["住院号"]).Append("</patient_id>").AppendLine()
                    .Append("<regi_type_code>").Append(patient.YiLiaoType).Append("</regi_type_code>").AppendLine()
                    .Append("<jievisit_id>").Append(patient.YBJieSuanId).Append("</jievisit_id>").AppendLine()
                    .Append("<blanch>").Append(patient["分院名称"]).Append("</blanch>").AppendLine();
                if (isNonlocal && this.context.ContainsKey("YwlbNote"))
                {
                    inputBuilder.Append("<ywlx>").Append(patient["业务类型"]).Append("</ywlx>").AppendLine();
                }
                astr_jysr_xml = string.Format(inputFormat, inputBuilder.ToString());
                string XH = "";
                // Only the returned exception decides the outcome; a successful print changes no
                // status in context.
                YBException errorEx = CallSvr(this.context, "zyjsdj", "e3021", astr_jysr_xml, ref XH);
                if (errorEx != null)
                    throw errorEx;
            }
            catch (YBException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                this.context.Exception = e;
                // Errors other than YBException are stored in context and get the 无效有数据 prefix
                // before their message, unlike the wrappers in the other methods.
                throw new YBException("无效有数据" + e.Message, this.context);
            }
        }
        #endregion
    }
}
