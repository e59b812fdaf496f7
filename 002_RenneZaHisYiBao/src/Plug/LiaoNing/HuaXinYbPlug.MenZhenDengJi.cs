/*
 * Outpatient registration for this insurance plug. Prescription upload is a no-op and
 * pre-settlement is reported as required. MenZhenDengJi first shows a settlement dialog and stores
 * the user's choices on the patient. It then calls gadj30601 to obtain pi_si_person_id and feeds
 * that id, with the diagnosis list, into the gadj30602 pre-settlement call. The id is returned as
 * YiBaoDengJiId, and every failure leaves the method as a YBException.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using Newtonsoft.Json;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.LiaoNing.Fragments;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    /// <summary>
    /// 华信医保
    /// </summary>
    public partial class HuaXinYbPlug : YBBase
    {
        /// <summary>
        /// Both the patient and the list are ignored, and callers receive null rather than an
        /// upload result object.
        /// </summary>
        public override YBMenZhenUploadCostReturn MenZhenUploadChuFang(YBMenZhenPatient patient, List<YBMenZhenChuFang> list)
        {
            // 华信插件不需要上传处方信息
            return null;
        }

        /// <summary>
        /// 门诊结算是否需要预结算步骤。
        /// </summary>
        /// <returns></returns>
        public override bool MenZhenIsHaveYuJieSuan()
        {
            return true;
        }

        /// <summary>
        /// 门诊登记(结算)
        /// </summary>
        /// <param name="patient"></param>
        /// <returns></returns>
        public override YBMenZhenJieSuan MenZhenDengJi(YBMenZhenPatient patient)
        {
            // Wrapping the whole body means parsing failures, runtime binder errors and the
            // missing-code check all surface as YBException.
            try
            {
                // These locals are shared by both service calls and are reset before each one.
                YBException err = null;
                string str_Result = null;
                string serviceName = "";
                Dictionary<string, object> should_params = null;
                Dictionary<string, object> reqData = null;

                // The centre code is passed as the last argument to both CallService calls.
                string ys_dbaae011 = patient.YBCenterCode;
                DateTime beginDate = patient.BeginDate;
                string ge_ren_jie_suan_type = StaticSet.C01;
                bool is_use_ge_ren = true;
                // The dialog is pre-filled with StaticSet.C01 as the settlement type and
                // IsUseGeRen set to true, and its options come from GetMapByField.
                HuaXinJieSuanFgm jieSuanDialog = new HuaXinJieSuanFgm(1) { Model = { GeRenJieSuanTypeMap = GetMapByField("ge_ren_jie_suan_type"), GeRenJieSuanType = ge_ren_jie_suan_type, IsUseGeRen = is_use_ge_ren } };
                // GetValueOrDefault treats both a null and a false dialog result as a cancel.
                // IsCancel is set so the first catch rethrows the cancel unchanged.
                if (!new RenneZa.Common.Fragments.FragmentDialogWindow(jieSuanDialog).ShowDialog().GetValueOrDefault())
                {
                    throw new YBException("结算取消", this.context) { IsCancel = true };
                }
                // The values are read back only after the dialog is confirmed, so any changes the
                // user made are the ones that get used.
                ge_ren_jie_suan_type = jieSuanDialog.Model.GeRenJieSuanType;
                is_use_ge_ren = jieSuanDialog.Model.IsUseGeRen;

                string daoboyy = jieSuanDialog.Model.local_dise_code;

                patient["ge_ren_jie_suan_type"] = ge_ren_jie_suan_type;
                // The flag is stored as StaticSet.Y or StaticSet.N rather than as a bool.
                patient["is_use_ge_ren"] = is_use_ge_ren ? StaticSet.Y : StaticSet.N;
                patient["local_dise_code"] = daoboyy;

                // 请求个人基本信息   -------------------------------------------------------------  start
                should_params = new Dictionary<string, object>();
                should_params["ge_ren_bian_hao"] = patient.GeRenCode;
                should_params["yi_bao_type"] = patient.InsureType;  // 医保类型
                // The occurrence time is ten minutes before BeginDate: a BeginDate of 10:05 is
                // sent as 09:55 in DateTimeFormat. The same offset is used again in the
                // pre-settlement request.
                should_params["fa_sheng_shi_jian"] = beginDate.AddMinutes(-10).ToString(DateTimeFormat);  // 发生时间
                should_params["patient_id_no"] = patient["patient_id_no"];  // 身份证号
                should_params["patient_name"] = patient["patient_name"];  // 姓名
                should_params["men_zhen_no"] = patient.MenZhenNo;  // 门诊号
                should_params["jbr_can_bao_ren_ybbm"] = patient.DoctorYBCode;
                should_params["jbr_can_bao_ren_xm"] = patient.DoctorName;
                should_params["jbr_can_bao_ren_bm"] = this.FindDeptYBCodeById(patient.DeptCode);
                should_params["jbr_can_bao_ren_bmmc"] = patient.DeptName;
                // This gets the same department code as jbr_can_bao_ren_bm.
                should_params["jbr_se_bao_fei_bie"] = this.FindDeptYBCodeById(patient.DeptCode);
                reqData = new Dictionary<string, object>();
                reqData["_datastore"] = should_params;

                err = null;
                str_Result = null;
                serviceName = "YB330102006000002.gadj30601";
                // CallService returns an error object instead of throwing, and the response JSON
                // comes back through str_Result. A non-null error stops the method before any
                // parsing.
                err = CallService(context, serviceName, "输入", reqData, ref str_Result, ys_dbaae011);
                if (err != null) throw err;

                // The id is read from the "_datastore" object of the response. It is also kept on
                // the patient.
                string PI_SI_PERSON_ID = JsonConvert.DeserializeObject<Newtonsoft.Json.Linq.JObject>(str_Result).Value<Newtonsoft.Json.Linq.JObject>("_datastore").Value<string>("pi_si_person_id");
                patient["pi_si_person_id"] = PI_SI_PERSON_ID;
                // 请求个人基本信息   ------------------------------------------------------------- end

                // 门诊预结算 --------------------------------------------------------------------  start
                Dictionary<string, object> reqDataPreSettle = new Dictionary<string, object>();
                reqDataPreSettle["pi_si_person_id"] = PI_SI_PERSON_ID;
                reqDataPreSettle["ge_ren_bian_hao"] = patient.GeRenCode;
                reqDataPreSettle["yi_bao_type"] = patient.InsureType;
                reqDataPreSettle["fa_sheng_shi_jian"] = beginDate.AddMinutes(-10).ToString(DateTimeFormat);  // 发生时间
                // Only null falls back to ZhenDuanName; an empty ZhuSu is sent as is.
                reqDataPreSettle["zhu_su"] = (patient.ZhuSu ?? patient.ZhenDuanName);
                reqDataPreSettle["women_shen_qing_fan_dao_zxfs"] = "";
                reqDataPreSettle["yi_bao_mzzybs"] = patient.ChronicDiseaseCode;
                reqDataPreSettle["ei_db_mzlcmc"] = patient.ChronicDiseaseName;
                reqDataPreSettle["yment"] = "";
                reqDataPreSettle["qt_lz"] = "";
                reqDataPreSettle["qtmb_jiazai"] = "";
                reqDataPreSettle["kst"] = "N";
                // The dialog's code is wrapped in a one-property JSON string. For example, "X"
                // becomes {"e_dbscredentialreq":"X"}.
                reqDataPreSettle["e_dbscredentialreq"] = JsonConvert.SerializeObject(new { e_dbscredentialreq = daoboyy });

                List<Dictionary<string, object>> reqList = new List<Dictionary<string, object>>();
                // When DiagList is null, an empty list is sent.
                if (patient.DiagList != null)
                {
                    // Every diagnosis is still added to the list, so all items missing local_code
                    // are reported together before any pre-settlement call is made.
                    string str = "";
                    // Because the item is dynamic, member names are resolved at runtime, and a
                    // missing member throws a binder error that the generic catch wraps.
                    foreach (dynamic item in patient.DiagList)
                    {
                        var reqItem = new Dictionary<string, object>();
                        reqItem["ei_db_zdmc"] = item.DiagName;
                        reqItem["ei_db_zdid"] = item.Code;
                        reqItem["ei_db_zzpm"] = item.local_code;
                        reqItem["ei_db_zdmb"] = item.Name;
                        reqItem["ei_db_zzxz"] = this.ConvertZhenDuanType(item.dise_type_code);
                        reqItem["ei_db_zdlx"] = item.SortNo;
                        reqItem["ei_db_zdsj"] = item.DiagTime;
                        reqItem["ei_db_zdys"] = item.DoctorName;
                        reqItem["ei_db_zfbz"] = StaticSet.Y;
                        reqList.Add(reqItem);
                        if (string.IsNullOrWhiteSpace(item.local_code))
                        {
                            // Messages are appended with no separator between them.
                            str += string.Format("{0} 缺少医保对应码", item.Name);
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(str))
                    {
                        throw new Exception("请先找医院管理人员完成字典维护" + str);
                    }
                }

                Dictionary<string, object> reqDataPreSettle_param = new Dictionary<string, object>();
                reqDataPreSettle_param["_datastore"] = reqDataPreSettle;
                // The diagnosis list travels beside "_datastore" under the key "list#5".
                reqDataPreSettle_param["list#5"] = reqList;

                err = null;
                str_Result = null;
                serviceName = "YB330102006000002.gadj30602";
                // Only the error is checked; the pre-settlement response body is not read.
                err = CallService(context, serviceName, "输入", reqDataPreSettle_param, ref str_Result, ys_dbaae011);
                if (err != null) throw err;
                // 门诊预结算  ---------------------------------------------------------------- end

                return new YBMenZhenJieSuan()
                {
                    YiBaoDengJiId = PI_SI_PERSON_ID,
                };
            }
            catch (YBException)
            {
                // Rethrowing keeps the stack trace and the IsCancel flag.
                throw;
            }
            catch (Exception ex)
            {
                // The original exception stays on the context, and only its message is copied into
                // the new YBException.
                this.context.Exception = ex;
                throw new YBException(ex.Message, this.context);
            }
        }
    }
}
