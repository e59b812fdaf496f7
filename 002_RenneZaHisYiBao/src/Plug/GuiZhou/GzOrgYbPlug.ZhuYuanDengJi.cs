/*
 * Handles inpatient admission with the GuiZhou medical insurance platform: checking admission
 * data, registering the admission, editing or cancelling it, and deleting uploaded cost details.
 * Validate runs the plug-specific checks for a ZhuYuanDengJi request. ZhuYuanDengJi merges the
 * insured-person record held in the shared context into the patient, calls service "1202_4" and
 * writes the returned insured area back onto the patient and the context outputs. The edit, undo
 * and delete methods then rely on the patient's YiBaoId, YiBaoPatientId and org code. Each
 * service-calling method rethrows YBException as is and wraps any other exception after storing it
 * in context.Exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Emr.Models.Db;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        #region 通用处理



        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool Validate(YBValidateType type, object data)
        {
            // The base checks run first; when they fail, false is returned and none of the checks
            // below run.
            bool flag = base.Validate(type, data);
            if (flag == false)
            {
                return flag;
            }
            switch (type)
            {
                // ZhuYuanDengJi is the only type handled here; once the base checks pass, any
                // other type reaches the default branch and throws ArgumentOutOfRangeException.
                case YBValidateType.ZhuYuanDengJi:
                    {
                        var p = data as YBZhuYuanPatient;
                        // At least one of the two doctor ids must be present to get past this
                        // check.
                        if (string.IsNullOrEmpty(p.MenZhenDoctorId) && string.IsNullOrEmpty(p.ZhuYuanDoctorId))
                        {
                            throw new YBException("门诊医师和住院医师不能同时为空", context);
                        }
                        // The inpatient doctor must map to an insurance code even when only the
                        // outpatient doctor id was filled in.
                        if (string.IsNullOrEmpty(this.FindYBCodeById(p.ZhuYuanDoctorId)))
                        {
                            throw new YBException("没有找到住院医师编码,请联系管理员维护 " + p.ZhuYuanDoctor + " 的医保代码", context);
                        }
                        // The outpatient doctor is checked only when an id was given, so an empty
                        // outpatient doctor is accepted.
                        if (!string.IsNullOrEmpty(p.MenZhenDoctorId) && string.IsNullOrEmpty(this.FindYBCodeById(p.MenZhenDoctorId)))
                        {
                            throw new YBException("没有找到门诊医师编码,请联系管理员维护 " + p.MenZhenDoctor + " 的医保代码", context);
                        }

                        PatientDiagnosisRec ruyuanDiag = null;
                        string msg = "";
                        // The admission diagnoses arrive as a JSON array of PatientDiagnosisRec.
                        // Every entry is checked, and problems are gathered into one message so
                        // the user sees them all at once. For example, a second diagnosis lacking
                        // only its insurance code adds "第2个诊断(name)：医保代码为空 ；".
                        if (!string.IsNullOrEmpty(p.RuYuanZhenDuanList))
                        {
                            var diags = JsonConvert.DeserializeObject<List<PatientDiagnosisRec>>(p.RuYuanZhenDuanList);
                            // Find returns the first entry flagged as the main diagnosis, or null
                            // when none is flagged.
                            ruyuanDiag = diags.Find(d => d.IsZhuZhenDuan);
                            for (int i = 0; i < diags.Count; i++)
                            {
                                var d = diags[i];
                                string msgtemp = "";
                                if (string.IsNullOrEmpty(d.YbName))
                                {
                                    msgtemp += "医保名称为空 ";
                                }
                                if (string.IsNullOrEmpty(d.YbCode))
                                {
                                    msgtemp += "医保代码为空 ";
                                }
                                if (string.IsNullOrEmpty(d.RuYuanStatus))
                                {
                                    msgtemp += "入院诊断情况为空";
                                }
                                if (!string.IsNullOrEmpty(msgtemp))
                                {
                                    msg += $"第{i + 1}个诊断({d.Name})：{msgtemp}；";
                                }
                            }
                        }
                        // Per-diagnosis errors are reported before the missing-main check. An
                        // empty diagnosis list leaves ruyuanDiag null, so it fails at the check
                        // below.
                        if (!string.IsNullOrEmpty(msg))
                        {
                            throw new Exception("入院诊断错误：" + msg);
                        }
                        if (ruyuanDiag == null)
                        {
                            throw new YBException("没有找到入院疾病主诊断", context);
                        }

                        //科室
                        if (string.IsNullOrEmpty(p.RuYuanKeShi))
                        {
                            throw new YBException("入院科室为空", context);
                        }
                        if (string.IsNullOrEmpty(p.RuYuanKeShiName))
                        {
                            throw new YBException("入院科室名称为空", context);
                        }
                        // The admission department must also have an insurance code mapping, not
                        // just an id and a name.
                        if (string.IsNullOrEmpty(this.FindDeptYBCodeById(p.RuYuanKeShi)))
                        {
                            throw new YBException("没有找到当前科室 " + p.RuYuanKeShiName + " 的医保编码再，请联系管理员在医保科室对照中进行维护", context);
                        }

                        break;
                    }
                default:
                    throw new ArgumentOutOfRangeException("type", type, null);
            }
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override List<YBProperty> BuildShowProperties(List<YBProperty> showProperties, bool isCreateOnNotExists = false)
        {
            // Duplicate codes are collapsed to their first occurrence so ToDictionary does not
            // throw. The result follows ShowFieldMap's order. Codes absent from ShowFieldMap are
            // dropped, and a missing mapped code gets an empty-valued property only when
            // isCreateOnNotExists is true.
            var sysMap = showProperties.GroupBy(p => p.Code).Select(g => g.First()).ToDictionary(p => p.Code, p => p);
            var returnList = new List<YBProperty>();
            foreach (var kv in ShowFieldMap)
            {
                YBProperty pro = null;
                if (sysMap.ContainsKey(kv.Key))
                {
                    pro = sysMap[kv.Key];
                }
                else if (isCreateOnNotExists)
                {
                    pro = new YBProperty() { Code = kv.Key, ShowName = kv.Value, Value = "" };
                }


                if (pro != null)
                {
                    returnList.Add(pro);
                }
            }
            return returnList;
        }

        /// <summary>
        /// Nothing is stored here; context data set through this hook is ignored by this plug.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void OnSetContextData(YBDataProperty key, object data)
        {

        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override List<YBOutputPropertyGroup> ZhuYuanDengJi(YBZhuYuanPatient patient)
        {
            try
            {
                #region YbId

                var input = context.Input;
                var output = context.Output;

                // The insured-person record comes from the context. Its disease category is copied
                // only when it has a code; otherwise the patient keeps its own category values.
                var localPatient = context.GetData<YBPatient>(YBDataProperty.Patient);
                if (!string.IsNullOrEmpty(localPatient.BingZhongCode))
                {
                    patient.BingZhongCode = localPatient.BingZhongCode;
                    patient.BingZhongName = localPatient.BingZhong;
                    patient.BingZhongType = localPatient.BingZhongType;
                }
                var yiLiaoTypeObj = context.GetInput(InputProperty.YiLiaoType);
                // If the medical-type input is null, ToString throws, and the general catch turns
                // that into a YBException.
                patient.YiLiaoType = yiLiaoTypeObj.ToString();

                patient.YiBaoPatientId = localPatient.Id;


                // The insured type, unit code and disability category are copied from the local
                // record, so the request built below carries the platform's values.
                patient.InsureType = localPatient[YbFieldId.RyLx].ToString();
                patient[YbFieldId.DanWeiCode] = localPatient[YbFieldId.DanWeiCode];
                patient[YbFieldId.CanJiRyLx] = localPatient[YbFieldId.CanJiRyLx];
                #endregion

                #region 构建数据
                // BuildPatientInfo is called with false for a new registration. Its "patientInfo"
                // dictionary then gets the local record's org code and the area code.
                var reqData = BuildPatientInfo(patient, false);

                var patientInfo = (IDictionary<string, object>)reqData["patientInfo"];
                patientInfo[YbFieldId.OrgCode] = localPatient[YbFieldId.OrgCode];
                patientInfo["areacode"] = AREA_CODE;
                #endregion

                YBException err = null;
                string result = null;
                string serviceCode = "1202_4";
                // The local record's org code is passed to CallService for this call. Any returned
                // error stops registration before groups or outputs are built.
                err = CallService(context, serviceCode, "入院登记", reqData, ref result, localPatient[YbFieldId.OrgCode].ToString(), false);
                if (err != null)
                {
                    throw err;
                }
                var data = JsonConvert.DeserializeObject<JObject>(result);
                // The insured area is read from output.insuplc_admdvs. It is kept as YiBaoId and
                // later sent back as insuplc_admdvs by the edit, undo and delete calls.
                string YiBaoId = data.Value<JObject>("output").Value<string>("insuplc_admdvs");//医保中心返回的参保地

                #region 基础分组

                // The base group is keyed by the inpatient number and holds only the insured area.
                var baseGroup = new YBOutputPropertyGroup() { Id = patient.ZhuYuanNo, Name = "基础数据" };
                var groups = new List<YBOutputPropertyGroup>();
                groups.Add(baseGroup);
                AddGroupProperty(baseGroup, "insuplc_admdvs", YiBaoId);

                #endregion

                #region 病种
                // Default and storage groups are skipped. Each other disease group becomes its own
                // output group with bdct_type "1".
                localPatient.Groups.ForEach(g =>
                {
                    if (g.IsDefault)
                    {

                    }
                    else if (g.IsStorage)
                    {
                    }
                    else
                    {
                        var group = new YBOutputPropertyGroup() { Id = g.BingZhongCode, Name = g.BingZhong };
                        group.Properties.Add(new YBOutputProperty() { ShowName = "病种", Name = "bdctcd", Value = g.BingZhongCode });
                        group.Properties.Add(new YBOutputProperty() { ShowName = "病种名称", Name = "bdctnm", Value = g.BingZhong });
                        group.Properties.Add(new YBOutputProperty() { ShowName = "是否特定病种", Name = "bdct_type", Value = "1" });
                        groups.Add(group);
                    }
                });

                #endregion

                // Writing YiBaoId and the org code onto the patient is what lets
                // EditZhuYuanPatientInfo and DeleteZhuYuanCostDetail send the right insured area
                // and org code later.
                patient.YiBaoId = YiBaoId;
                patient[YbFieldId.OrgCode] = localPatient[YbFieldId.OrgCode];
                context.SetOutput(OutputProperty.YiBaoId, YiBaoId)
                    .SetOutput(OutputProperty.DataCenterCode, localPatient[YbFieldId.OrgCode]);
                return groups;
            }
            catch (YBException) { throw; }
            catch (Exception e)
            {
                // The original exception is kept on the context before its message is rewrapped as
                // a YBException.
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }


        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override bool CanEditZhuYuanPatientInfo()
        {
            // Admission data can always be edited on this platform.
            return true;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void EditZhuYuanPatientInfo(YBZhuYuanPatient patient)
        {
            try
            {
                //注意 该平台的每次请求都必须上传所有字段 未传的字段是直接将原来的值覆盖

                var data = new Dictionary<string, object>();
                // The person is identified by the insured area and person number saved at
                // registration.
                data["insuplc_admdvs"] = patient.YiBaoId;
                data["psn_no"] = patient.YiBaoPatientId;

                //陪护
                data["nwb_adm_addr"] = patient.ParticipantName ?? "";
                data["nwb_adm_tel"] = patient.ParticipantTelecom ?? "";

                // A missing admission time is sent as null, while the discharge time is always
                // sent empty during an admission edit.
                data["adm_time"] = patient.RuYuanDateTime?.ToString(DateTimeFormat);
                data["dscg_time"] = "";
                data[YbFieldId.DanWeiCode] = patient[YbFieldId.DanWeiCode];
                data["iptcase_items"] = patient.YiLiaoType;
                data["ipt_rec_main"] = patient.ZhuYuanNo;
                data["ipt_no"] = patient.BingLiNo ?? "";
                data["admdrnm_loginid"] = this.FindYBCodeById(patient.ZhuYuanDoctorId);
                data["admdrnm"] = patient.ZhuYuanDoctor;
                data["main_cond_dscr"] = patient.RuYuanZhenDuan;
                data["adm_caty"] = this.FindDeptYBCodeById(patient.RuYuanKeShi);
                data["adm_caty_name"] = patient.RuYuanKeShiName;
                data["bed_id"] = patient.BedNo;
                data["disc_diag"] = patient.ChuYuanZhenDuanCode ?? "";
                data["disc_diag_chn"] = patient.ChuYuanZhenDuan ?? "";
                data["jzzt"] = patient.BingQing ?? "";

                //病种
                if (!string.IsNullOrWhiteSpace(patient.BingZhongCode))
                {
                    // Disease-category keys are added only when a code exists; otherwise they are
                    // left out of the request entirely.
                    data["bdct_code"] = patient.BingZhongCode;
                    data["bdct_name"] = patient.BingZhongName;
                    data["bdct_type"] = patient.BingZhongType;
                }

                //主手术信息
                data["oprn_oprt_code"] = patient.ZhuYuanSurgeryId ?? "";
                data["oprn_oprt_name"] = patient.ZhuYuanSurgery ?? "";

                //生育三项
                data["birctrl_type"] = patient.ShengYuNo ?? "";
                data["IPT_BIRCTRL_CONDITION"] = patient.ShengYuType ?? "";
                data["fetts_sum_code"] = patient.ShengYuSurgeryType ?? "";
                data["PRETERM_CBRTH_FLAG"] = patient.IsWanYu ? "1" : "0";
                // Numeric birth fields are sent as strings, and the two flags are sent as "1" or
                // "0".
                data["cfetts_gest_wks"] = patient.ShengYuWeeks.ToString();

                data["fetts_cnt"] = patient.ShengYuBabies.ToString();
                data["cfetts_cnt"] = patient.ShengYuCount.ToString();

                data["BIRCTRL_EMDE_LABOR_FLAG"] = patient.IsShengYuZaoChan ? "1" : "0";
                data["NWB_BABY_BIRTH_DATE"] = patient.BabyBirthDay?.ToString(DateTimeFormat) ?? "";


                // BuildPatientInfo is called with true. Only the discharge diagnosis code and text
                // from its patientData are kept, overwriting the values set above, and then its
                // whole patientData is replaced by this dictionary.
                var reqData = BuildPatientInfo(patient, true);

                data["disc_diag"] = ((Dictionary<string, object>)reqData["patientData"])["disc_diag"];
                data["disc_diag_chn"] = ((Dictionary<string, object>)reqData["patientData"])["disc_diag_chn"];

                reqData["patientData"] = data;

                YBException err = null;
                string result = null;
                string serviceCode = "1202";
                // The org code comes from the patient indexer set during registration; if it is
                // null, ToString throws and the catch wraps the failure.
                err = CallService(context, serviceCode, "入院登记修改", reqData, ref result, patient[YbFieldId.OrgCode].ToString(), false);
                if (err != null)
                {
                    throw err;
                }
            }
            catch (YBException) { throw; }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void ZhuYuanDengJiUndo(YBZhuYuanPatient patient)
        {
            try
            {

                // Cancelling needs only the insured area and person number. The call is routed by
                // patient.InsuplcAdmdvs rather than by the org code.
                var reqData = new Dictionary<string, object>();
                var patientParam = new Dictionary<string, object>();
                patientParam["insuplc_admdvs"] = patient.YiBaoId;
                patientParam["psn_no"] = patient.YiBaoPatientId;

                reqData["patientInfo"] = patientParam;

                YBException err = null;
                string result = null;
                string serviceCode = "1201";
                err = CallService(context, serviceCode, "入院撤销登记", reqData, ref result, patient.InsuplcAdmdvs, false);

                if (err != null)
                {
                    throw err;
                }
            }
            catch (YBException) { throw; }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }

        /// <summary>
        ///     删除医保费用明细
        /// </summary>
        /// <param name="patient">住院病人</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override void DeleteZhuYuanCostDetail(YBZhuYuanPatient patient)
        {
            try
            {
                var reqData = new Dictionary<string, object>();
                var patientInfo = new Dictionary<string, object>();

                YBException err = null;
                string result = null;
                string serviceCode = "";

                // Unless the context holds the DUI_ZHANG_MODE key, the inpatient serial number is
                // re-uploaded first with the admission and discharge times.
                if (!context.ContainsKey(DUI_ZHANG_MODE))
                {
                    // 医保重传住院流水号
                    patientInfo["psn_no"] = patient.YiBaoPatientId;
                    patientInfo["adm_time"] = patient.RuYuanDateTime?.ToString(DateTimeFormat);
                    patientInfo["dscg_time"] = patient.ChuYuanDate.ToString(DateTimeFormat);
                    patientInfo["iptcase_items"] = patient.YiLiaoType;
                    patientInfo["insuplc_admdvs"] = patient.YiBaoId;

                    reqData["patientInfo"] = patientInfo;

                    err = null;
                    result = null;
                    serviceCode = "1202_8";
                    err = CallService(context, serviceCode, "医保重传住院流水号", reqData, ref result, patient[YbFieldId.OrgCode].ToString(), false);
                    if (err != null)
                    {
                        throw err;
                    }

                    // Only the first entry of the output array is examined. When its
                    // mdtrt_cert_type is exactly "0", the discharge is undone before the costs are
                    // deleted; an empty array yields null and skips the undo.
                    if (string.Equals(((JObject)(JsonConvert.DeserializeObject<JObject>(result).Value<JArray>("output")).FirstOrDefault())?.Value<string>("mdtrt_cert_type"), "0", StringComparison.Ordinal))
                    {
                        ChuYuanUndo(patient);
                    }
                }
                // The same dictionaries are cleared and reused for the delete request. The patient
                // info goes out with med_type "14", wrapped in a one-element list.
                reqData.Clear();
                patientInfo.Clear();
                patientInfo["med_type"] = "14";
                patientInfo["insuplc_admdvs"] = patient.YiBaoId;
                patientInfo["psn_no"] = patient.YiBaoPatientId;

                List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
                list.Add(patientInfo);

                reqData["patientInfo"] = list;

                err = null;
                result = null;
                serviceCode = "1203_1";
                err = CallService(context, serviceCode, "删除医保费用明细", reqData, ref result, patient[YbFieldId.OrgCode].ToString(), false);

                if (err != null)
                {
                    // Errors whose message contains either of these two texts mean there were no
                    // costs to delete, so they are swallowed. Any other error is rethrown.
                    var isError = true;
                    if (err.Message.IndexOf("没有查询到符合要求的费用信息") > -1 || err.Message.IndexOf("没有获取到当次医保登记的医保流水号信息") > -1)//无费用可删，通常是可以忽略的
                    {
                        isError = false;
                    }
                    if (isError)
                    {
                        throw err;
                    }
                }
            }
            catch (YBException) { throw; }
            catch (Exception e)
            {
                context.Exception = e;
                throw new YBException(e.Message, context);
            }
        }
        #endregion
    }    
}
