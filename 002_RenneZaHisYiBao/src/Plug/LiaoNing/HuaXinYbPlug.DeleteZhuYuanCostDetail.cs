/*
 * Edits an inpatient's insurance registration, cancels it, and rolls back a discharge settlement
 * by calling an insurance service through CallService. Each method builds a dictionary request
 * whose "registerinfo" entry holds the parameters, passes a service group and an operation name,
 * and throws any YBException that comes back. Other exceptions are stored on the shared context
 * and rethrown as YBException. DeleteZhuYuanCostDetail makes two calls in order: unless the
 * context holds DUI_ZHANG_MODE, it first reverses an abnormal mid-stay discharge, and then it asks
 * for the settlement to be restored.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using RenneZa.Controls;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        /// <summary>
        /// Returns true with no checks, so callers may always use EditZhuYuanPatientInfo for this
        /// plug.
        /// </summary>
        public override bool CanEditZhuYuanPatientInfo()
        {
            return true;
        }
        /// <summary>
        /// Sends the full registration again under "住院登记". Fields from the patient are joined with
        /// the diagnosis that BuildPatientInfo works out.
        /// </summary>
        public override void EditZhuYuanPatientInfo(YBZhuYuanPatient patient)
        {
            try
            {
                //参数定义
                string reqData = "";

                Dictionary<string, object> patientParms = new Dictionary<string, object>();
                //医保登记号
                patientParms["yb_no"] = patient.YiBaoId;
                patientParms["ybregNo"] = patient.YiBaoPatientId;
                patientParms["reporterName"] = patient.ParticipantName ?? "";
                patientParms["reporterTel"] = patient.ParticipantTelecom ?? "";
                // A missing admission time is sent as null, not as an empty string like most other
                // fields here.
                patientParms["eventOccurTime"] = patient.RuYuanDateTime?.ToString(DateTimeFormat);
                patientParms["eventAddress"] = "";
                //入院科室代码
                patientParms["adminDept"] = patient["adminDept"];
                patientParms["ybInType"] = patient.YiLiaoType;
                patientParms["certiNo"] = patient.ZhuYuanNo;
                patientParms["bh"] = patient.BingLiNo ?? "";
                //结算医生
                patientParms["doctorCode"] = FindYBCodeById(patient.ZhuYuanDoctorId);
                patientParms["doctorName"] = patient.ZhuYuanDoctor;
                //入院诊断
                patientParms["inDiagno"] = patient.RuYuanZhenDuan;
                patientParms["inDeptCode"] = FindDeptYBCodeById(patient.RuYuanKeShi);
                patientParms["inDeptName"] = patient.RuYuanKeShi;
                //床号
                patientParms["bedAdmin"] = patient.BedNo;
                // These two values are only placeholders, because they are overwritten from
                // BuildPatientInfo's result below.
                patientParms["outDiagno"] = patient.ChuYuanZhenDuanCode ?? "";
                patientParms["outDiagnoDesc"] = patient.ChuYuanZhenDuan ?? "";
                patientParms["inDiaCoode"] = patient.BingQing ?? "";

                //疾病代码

                if (!string.IsNullOrWhiteSpace(patient.BingZhongCode))
                {
                    patientParms["inSickCode"] = patient.BingZhongCode;
                    patientParms["inSickName"] = patient.BingZhongName;
                    patientParms["outSickCode"] = patient.BingZhongCode;
                }

                //手术代码
                patientParms["surgicalCode"] = patient.ZhuYuanSurgeryId ?? "";
                patientParms["surgicalName"] = patient.ZhuYuanSurgery ?? "";
                //计划生育证号
                patientParms["plansprobirtno"] = patient.ShengYuNo ?? "";
                patientParms["birthtype"] = patient.ShengYuType ?? "";
                patientParms["birthCode"] = patient.ShengYuSurgeryType ?? "";
                // Boolean flags are sent as the strings "是" or "否".
                patientParms["inMulti"] = patient.IsWanYu ? "是" : "否";
                patientParms["pregtWeeks"] = patient.ShengYuWeeks.ToString();
                patientParms["pregtCnt"] = patient.ShengYuCount.ToString();
                patientParms["mcs"] = patient.ShengYuBabies.ToString();
                patientParms["isprem"] = patient.IsShengYuZaoChan ? "是" : "否";
                patientParms["babyBirday"] = patient.BabyBirthDay?.ToString(DateTimeFormat) ?? "";
                // reqData is never reassigned, so begntime is always sent as an empty string.
                patientParms["begntime"] = reqData;

                // Only outDiagno and outDiagnoDesc are taken from the built "registerinfo", and
                // then the whole entry is replaced by patientParms. The cast throws if that entry
                // is not a Dictionary<string, object>, and the throw is wrapped as YBException
                // below.
                Dictionary<string, object> req = BuildPatientInfo(patient, true);
                patientParms["outDiagno"] = ((Dictionary<string, object>)req["registerinfo"])["outDiagno"];
                patientParms["outDiagnoDesc"] = ((Dictionary<string, object>)req["registerinfo"])["outDiagnoDesc"];
                req["registerinfo"] = patientParms;

                //调用接口
                YBException exception = null;
                string response = null;

                // If the patient has no "patientId" value, ToString throws before the call is
                // made.
                exception = CallService(context, "ZhuYuanGuanLi", "住院登记", req, ref response, patient["patientId"].ToString());

                if (exception != null) { throw exception; }
            }
            catch (YBException) { throw; }
            catch (Exception e)
            {
                // The original error is kept on the context so that callers can inspect it through
                // the wrapping YBException.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        /// <summary>
        /// The cancellation needs only the two insurance identifiers.
        /// </summary>
        public override void ZhuYuanDengJiUndo(YBZhuYuanPatient patient)
        {
            try
            {
                Dictionary<string, object> req = new Dictionary<string, object>();
                Dictionary<string, object> patientParms = new Dictionary<string, object>();
                patientParms["yb_no"] = patient.YiBaoId;
                patientParms["ybregNo"] = patient.YiBaoPatientId;

                req["registerinfo"] = patientParms;

                YBException exception = null;
                string response = null;

                exception = CallService(context, "ZhuYuanGuanLi", "住院撤销", req, ref response, patient["patientId"].ToString());

                if (exception != null)
                {
                    throw exception;
                }
            }
            catch (YBException) { throw; }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        public override void DeleteZhuYuanCostDetail(YBZhuYuanPatient patient)
        {
            try
            {
                Dictionary<string, object> req = new Dictionary<string, object>();
                Dictionary<string, object> patientParms = new Dictionary<string, object>();

                YBException exception = null;
                string response = null;

                // When the context holds DUI_ZHANG_MODE, the discharge reversal is skipped and
                // only the restore call runs.
                if (!this.context.ContainsKey(DUI_ZHANG_MODE))
                {
                    try
                    {
                        #region 执行中途出院撤销/注销

                        patientParms["ybregNo"] = patient.YiBaoPatientId;

                        patientParms["eventOccurTime"] = patient.RuYuanDateTime?.ToString(DateTimeFormat);
                        // The discharge date is sent in the eventAddress field.
                        patientParms["eventAddress"] = patient.ChuYuanDate.ToString(DateTimeFormat);

                        patientParms["ybInType"] = patient.YiLiaoType;
                        patientParms["yb_no"] = patient.YiBaoId;

                        req["registerinfo"] = patientParms;


                        exception = null;
                        response = null;

                        exception = CallService(context, "ZuAn", "中途结算异常出院撤销", req, ref response, patient["patientId"].ToString());

                        if (exception != null)
                        {
                            throw exception;
                        }

                        // If the first "output" entry reports jyzt as "否", the discharge itself is
                        // also undone through ChuYuanUndo. Any other value, or an empty array,
                        // skips that step.
                        if (string.Equals(JsonConvert.DeserializeObject<JObject>(response).Value<JArray>("output").FirstOrDefault()?.Value<string>("jyzt"), "否"))
                        {
                            ChuYuanUndo(patient);
                        }
                        #endregion
                    }
                    catch (Exception ex)
                    {
                        // An error whose message contains "异常出院撤销成功" is taken as success and
                        // swallowed. Every other error, including one from ChuYuanUndo, ends the
                        // method.
                        if (ex.Message?.Contains("异常出院撤销成功") != true)
                        {
                            throw ex;
                        }
                    }
                }

                // The two dictionaries are reused with their roles swapped. req becomes the single
                // entry of a list, and patientParms becomes the outer request that holds that list
                // under "registerinfo".
                patientParms.Clear();
                req.Clear();
                req["freshman_ind"] = "1";
                req["yb_no"] = patient.YiBaoId;
                req["ybregNo"] = patient.YiBaoPatientId;
                var reqItems = new List<Dictionary<string, object>>();
                reqItems.Add(req);
                patientParms["registerinfo"] = reqItems;
                exception = null;
                response = null;
                // Requests a settlement restore from the "WEBCarry" group. This runs after the
                // reversal, or alone in DUI_ZHANG_MODE.
                exception = CallService(context, "WEBCarry", "住院结算恢复", patientParms, ref response, patient["patientId"].ToString());

                if (exception != null)
                {
                    bool isExcept = true;
                    // These two messages mean there is no settlement to restore, so the method
                    // returns normally instead of throwing.
                    if (exception.Message.IndexOf("医保处方录入阶段发生的结算不能执行此操作") > -1 || exception.Message.IndexOf("请选择要恢复的记录") > -1)
                    {
                        isExcept = false;
                    }
                    if (isExcept) { throw exception; }
                }
            }
            catch (YBException) { throw; }
            catch (Exception e)
            {
                // Recorded on the context as in the other methods, so every failure leaves as a
                // YBException.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
    }
}
