using System;
using System.Collections.Generic;
using RenneZa.His.YiBao.Interface;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using System.Linq.Expressions;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
#if false // repeat: DateTimeFormat is built from GzOrgYbPlug.cs
        protected static readonly string DateTimeFormat = "yyyyMMddHHmmss";
#endif

#if false // repeat: context is built from GzOrgYbPlug.QueryZhuYuanCostDetail.cs
        protected YBContext context;
#endif

        /// <summary>
        /// 上传处方
        /// </summary>
        /// <param name="patient"></param>
        /// <param name="list"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBMenZhenUploadCostReturn MenZhenUploadChuFang(YBMenZhenPatient patient, List<YBMenZhenChuFang> list)
        {
            // Prescription upload is a no-op that returns null.
            return null;
        }

        /// <summary>
        /// 是否有预结算
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool MenZhenIsHaveYuJieSuan()
        {
            return true;
        }

        /// <summary>
        /// 门诊登记
        /// </summary>
        /// <param name="patient"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override YBMenZhenJieSuan MenZhenDengJi(YBMenZhenPatient patient)
        {
            try
            {
                Exception ex = null;
                string body = null;
                string apiname = "";
                var centercode = patient.YBPatientInfo.CenterCode;
                var settleTime = patient.BeginDate;
                var param = new Dictionary<string, object>();
                param["psn_no"] = patient.GeRenCode;
                param["psn_type"] = patient.InsureType;

                //这个时间1秒都不能差
                param["setl_time"] = settleTime.AddMinutes(-10).ToString(DateTimeFormat);
                param["mdtrt_cert_type"] = patient["mdtrt_cert_type"];
                param["mdtrt_cert_no"] = patient["mdtrt_cert_no"];
                param["ipt_otp_no"] = patient.MenZhenNo;
                param["drord_dr_code"] = patient.DoctorYBCode;
                param["drord_dr_name"] = patient.DoctorName;
                param["drord_psn_dept_code"] = patient.DeptYBCode;
                param["drord_psn_dept_name"] = patient.DeptName;
                param["dept_code"] = patient.DeptYBCode;

                var data = new Dictionary<string, object>();
                data["data"] = param;

                ex = null;
                body = null;
                apiname = YBAPIName.MenZhenDengJi;
                ex = CallService(context, apiname, YBAPIFlag.AddMenZhen, data, ref body, centercode);
                if (ex != null)
                {
                    throw ex;
                }

                var json = (JObject)JsonConvert.DeserializeObject(body);
                //第一次，门诊登记信息
                //医保登记ID
                var mdtrt_id = json.Value<JObject>("data").Value<string>("mdtrt_id");
                // Stored on the patient before the upload call, so it stays set even if the detail
                // upload below throws; the registration itself is not undone here.
                patient["mdtrt_id"] = mdtrt_id;
                var param2 = new Dictionary<string, object>();
                param2["mdtrt_id"] = mdtrt_id;
                param2["psn_no"] = patient.GeRenCode;
                param2["psn_type"] = patient.InsureType;

                // Must equal setl_time from the registration call exactly, so both are derived
                // from the same settleTime (BeginDate 09:15:30 becomes 09:05:30, sent as
                // yyyyMMddHHmmss).
                param2["setl_time"] = settleTime.AddMinutes(-10).ToString(DateTimeFormat);
                // An empty ZhuSu still wins; ZhenDuanName is used only when ZhuSu is null.
                param2["dise_name"] = patient.ZhuSu ?? patient.ZhenDuanName;
                param2["dise_codg"] = patient.ChronicDiseaseCode;
                param2["dise"] = patient.ChronicDiseaseName;
                param2["dise_type_code"] = "";
                param2["otp_div_code"] = "";
                var diagnoses = new List<Dictionary<string, object>>();
                // With no diagnosis list, an empty otpDiseinfo array is still sent.
                if (patient.DiagList != null)
                {
                    string msg = "";
                    foreach (var v in patient.DiagList)
                    {
                        Dictionary<string, object> dic = new Dictionary<string, object>();
                        dic["diag_type"] = v.Type;
                        dic["maindiag_flag"] = v.IsZhuCi;
                        dic["diag_code"] = v.ZxCode;
                        dic["diag_name"] = v.ZxName;
                        dic["diag_dept"] = v.DeptYbCode;
                        dic["diag_time"] = v.CreateDate;
                        dic["diag_dr_code"] = v.DoctorYbCode;
                        dic["diag_dr_name"] = v.DoctorName;
                        dic["vali_flag"] = "1";
                        // Every diagnosis is checked before throwing, so the message lists all
                        // names that lack a code, not just the first.
                        if (string.IsNullOrWhiteSpace(v.ZxCode))
                        {
                            msg += string.Format("\n名称：{0}", v.ZxName);
                        }
                        diagnoses.Add(dic);
                    }
                    if (!string.IsNullOrWhiteSpace(msg))
                    {
                        // Thrown before the upload call, after the registration has already
                        // succeeded.
                        throw new Exception("诊断信息上传不能没有编码,请先完善编码\n" + msg);
                    }
                }
                var data2 = new Dictionary<string, object>();
                data2["otpMdtrtinfo"] = param2;
                data2["otpDiseinfo"] = diagnoses;

                ex = null;
                body = null;
                // Same API name as the registration; the flag selects the detail upload.
                apiname = YBAPIName.MenZhenDengJi;
                ex = CallService(context, apiname, YBAPIFlag.UploadMenZhenInfo, data2, ref body, centercode);
                if (ex != null)
                {
                    throw ex;
                }
                return new YBMenZhenJieSuan() { YiBaoDengJiId = mdtrt_id };
            }
            catch (YBException)
            {
                // YBExceptions, including those returned by CallService, pass through unchanged so
                // their context is kept.
                throw;
            }
            catch (Exception ex)
            {
                // Any other failure is recorded on the context and wrapped, so callers only ever
                // see YBException.
                context.Exception = ex;
                throw new YBException(ex.Message, context);
            }
        }
    }
}
