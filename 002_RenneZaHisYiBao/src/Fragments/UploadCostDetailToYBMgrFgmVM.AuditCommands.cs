using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Controls.Component;
using RenneZa.Controls.Excel;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Exceptions;
using RenneZa.His.YiBao.Fragments;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.YiBao.Plug.HeiLongJiang;
using RenneZa.His.YiBao.Plug.LiaoNing;
using RenneZa.His.YiBao.Service;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToYBMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        #region 转院备案
        //转院备案
        private void OnZhuanYuanBeiAnCommand(object obj)
        {
            if (Patient == null)
            {
                ShowErrorMsg("请选择病人！",IconType.Warning);
                return;
            }
            try
            {
                // The cast throws when 医保id is null. That exception is caught below and shown as
                // an error.
                var ybId = (int)Patient.医保id;
                // Without a panel, null is passed as the context. The result is reported through
                // OnRevokeCompleted.
                YBService.New(ybId, YBPanelVM?.NewContext()).Interface.OnYiBaoCommand(new YBCommandParameter()
                {
                    YBId = ybId,
                    Data = Patient,
                    Option = YBCommand.转院备案,
                    Callback = OnRevokeCompleted
                });
            }
            catch (Exception e)
            {
                ShowErrorMsg("提交转院备案发生错误：" + e.Message, IconType.Warning);
            }
        }

        private void OnEditZhuanYuanBeiAnCommand(object obj)
        {
            if (Patient == null)
            {
                ShowErrorMsg("请选择病人！", IconType.Warning);
                return;
            }
            try
            {
                var ybId = (int)Patient.医保id;
                // Edits go through the same command path as registration, but report through
                // OnSubmitCompleted.
                YBService.New(ybId, YBPanelVM?.NewContext()).Interface.OnYiBaoCommand(new YBCommandParameter()
                {
                    YBId = ybId,
                    Data = Patient,
                    Option = YBCommand.转院备案信息编辑,
                    Callback = OnSubmitCompleted
                });
            }
            catch (Exception e)
            {
                ShowErrorMsg("编辑转院备案发生错误：" + e.Message, IconType.Warning);
            }
        }

        private void RefreshPatientList(object obj)
        {
            // Marks every listed patient as a transfer. A null list is ignored.
            PatientList?.ForEach(o => o.转院 = true);
        }

        private void ResetPatientList(object obj)
        {
            // Clears the transfer flag on every listed patient. A null list is ignored.
            PatientList?.ForEach(o => o.转院 = false);
        }

        #endregion

        /// <summary>
        /// 更新病案地址信息
        /// </summary>
        /// <param name="detail"></param>
        /// <param name="field"></param>
        public static void FormatAddress(IDictionary<string, dynamic> detail, string field)
        {
            if (!detail.ContainsKey(field) || string.IsNullOrEmpty(detail[field]?.ToString()))
            {
                return;
            }
            var address = detail[field].ToString();
            // Card-read addresses come '#'-separated. Each segment is matched one level deeper
            // than the one before, starting at Province. After this branch the method returns, so
            // such an address is never run through AddressRegex.
            if (address.Contains("#"))//此处为添加读医保卡医保基本信息地址的处理，读取到的地址使用#隔开的，此处进行处理，将数据转为病案首页需要的赋值方式
            {
                string[] arrayAdr = address.Split('#');
                var level = WDAddressLevel.Province;
                for (int i = 0; i < arrayAdr.Length; i++)
                {
                    //由于手术填写规则在之前的版本就可以进行接收4位和5位的数据，为防止因为版本的问题导致转换存在问题，要求此处进行补充
                    if (i > 3 || level == WDAddressLevel.Village)
                    {
                        if (!detail.ContainsKey(field + "_详细地址"))
                            detail[field + "_详细地址"] = arrayAdr[i];
                        else
                            detail[field + "_详细地址"] += arrayAdr[i];
                    }
                    // The lookup still runs for segments already appended to the detail address. A
                    // match at a level the switch does not list throws
                    // ArgumentOutOfRangeException.
                    var adrModel = WDAddressBox.FindLocalAddressByName(arrayAdr[i], level);
                    if (adrModel != null)
                    {
                        switch (level)
                        {
                            case WDAddressLevel.Village:
                                break;
                            case WDAddressLevel.Province:
                                detail[field + "_省代码"] = FixAddress(level,adrModel.Name);
                                break;
                            case WDAddressLevel.City:
                                detail[field + "_市代码"] = FixAddress(level,adrModel.Name);
                                break;
                            case WDAddressLevel.County:
                                detail[field + "_区代码"] = FixAddress(level,adrModel.Name);
                                break;
                            case WDAddressLevel.Town:
                                detail[field + "_街道代码"] = FixAddress(level,adrModel.Name);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    // The level advances even when a segment is not found, so a segment missing
                    // from the local address data shifts no later segments.
                    level++;
                }
                return;
            }

            // This runs only for addresses without '#'. Only groups that matched write their key,
            // so keys already present in detail for unmatched parts are left as they are.
            var match = Regex.Match(detail[field].ToString(), AddressRegex);
            if (match.Success)
            {
                if (match.Groups["区"].Success)
                {
                    detail[field + "_区代码"] = FixAddress(WDAddressLevel.County,match.Groups["区"].Value);
                }

                if (match.Groups["市"].Success)
                {
                    detail[field + "_市代码"] = FixAddress(WDAddressLevel.City,match.Groups["市"].Value);
                }

                if (match.Groups["省"].Success)
                {
                    detail[field + "_省代码"] = FixAddress(WDAddressLevel.Province,match.Groups["省"].Value);
                }

                // The township or street value is stored raw, without FixAddress, unlike province,
                // city and district.
                if (match.Groups["乡镇"].Success)
                {
                    detail[field + "_街道代码"] = match.Groups["乡镇"].Value;
                }

                if (match.Groups["地址"].Success)
                {
                    detail[field + "_详细地址"] = match.Groups["地址"].Value;
                }
            }
        }

        static UploadCostDetailToYBMgrFgmVM()
        {
            // The pattern is anchored at the start. Its optional parts are tried in the order
            // province, city, district, township/street, then detail address, the order an
            // address is written in. Each part is consumed only if its suffix character or word is
            // found; province, city and district end at their first suffix, so a later "区" (as
            // in "小区") stays in the detail address.
            AddressRegex = @"^" +
                           "((?<省>.{1,}?)?省)?" +
                           "((?<市>.{1,}?)?市)?" +
                           "((?<区>.{1,}?)?区)?" +
                           "((?<乡镇>.{1,})?(乡|镇|街道|办事处))?" +
                           "((?<地址>.{1,})?((\\d+号据点)?((第)?(\\d+)组)?((\\d+)?号))?)?";
        }

        /// <summary>
        /// 根据地址类型修正地址值
        /// </summary>
        /// <param name="lv">地址类型</param>
        /// <param name="adr">地址</param>
        /// <returns></returns>
        static string FixAddress(WDAddressLevel lv,string adr)
        {
            // Null or empty input is returned unchanged, for every level.
            if (string.IsNullOrEmpty(adr))
            {
                return adr;
            }
            switch (lv)
            {
                case WDAddressLevel.None:
                case WDAddressLevel.Town:
                case WDAddressLevel.Village:
                    return adr;
                case WDAddressLevel.Province:
                    // A trailing "省" or "市" is dropped so the stored province is the bare name.
                    // For example, "四川省" becomes "四川" and "北京市" becomes "北京".
                    if (adr.EndsWith("省") || adr.EndsWith("市"))
                    {
                        return adr.Substring(0, adr.Length - 1);
                    }
                    return adr;
                case WDAddressLevel.City:
                    // "自治州" is checked before "州" so the whole three-character suffix is removed
                    // rather than only its last character.
                    if (adr.EndsWith("自治州"))
                    {
                        return adr.Substring(0, adr.Length - 3);
                    }
                    if (adr.EndsWith("地区"))
                    {
                        return adr.Substring(0, adr.Length - 2);
                    }
                    if (adr.EndsWith("市") || adr.EndsWith("州"))
                    {
                        return adr.Substring(0, adr.Length - 1);
                    }
                    return adr;
                case WDAddressLevel.County:
                    if (adr.EndsWith("自治县") || adr.EndsWith("林区"))
                    {
                        // The whole suffix goes: "神农架林区" becomes "神农架".
                        return adr.Substring(0, adr.Length - (adr.EndsWith("林区") ? 2 : 3));
                    }
                    // "自治县" is tested first so the single-character "县" rule does not leave "自治"
                    // behind.
                    if (adr.EndsWith("县") || adr.EndsWith("市") || adr.EndsWith("州"))
                    {
                        return adr.Substring(0, adr.Length - 1);
                    }
                    return adr;
                // Levels other than the ones listed throw rather than pass through unchanged.
                default:
                    throw new ArgumentOutOfRangeException(nameof(lv), lv, null);
            }
        }


        #region 审核功能
#if false // another version of LoadPatientAudit: audit states read through a framework the program does not have (AutoInjector, IHospitalizedBusiness, IYbBaseInterface, YBService.GetComponent, plug-ins JiaMuSiHuaDong/HaErBin); the program's audit list is loaded by .13's InitPage
        private async void LoadPatientAudit(dynamic patient)
        {
            // With no patient or no insurance id, all audit buttons are reset and nothing is
            // queried.
            if (patient == null || patient.医保id == null)
            {
                InitAudit();
                return;
            }
            try
            {
                int ybId = patient.医保id;
                var upload = AutoInjector.GetInstance<IHospitalizedBusiness>().GetUploadByProcessId(patient.医保过程流水号);
                // A patient with no upload record for this process serial number gets the reset
                // state.
                if (upload == null)
                {
                    InitAudit();
                    return;
                }
                var upload_logic = AutoInjector.GetInstance<IYBUploadCostDetailBusiness>().GetUploadLogicByName(upload.Name);
                var audit_state_huaXin = await YBService.New(HuaXinYbPlug.ID).Interface.GetAuditStateAsync(upload_logic, upload);
                var audit_state_huaDong = await YBService.New(JiaMuSiHuaDongYbPlug.ID).Interface.GetAuditStateAsync(upload_logic, upload);
                var audit_state_harbin = await YBService.New(HaErBinYbPlug.ID).Interface.GetAuditStateAsync(upload_logic, upload);
                if (ybId == HuaXinYbPlug.ID)
                {
                    
                    if (audit_state_huaXin == IYbBaseInterface.AuditState.已通过)
                    {
                        IsAuditEnable = true;
                    }
                    else
                    {
                        IsAuditEnable = false;
                    }
                    // Upload is enabled exactly when the audit has not passed. For insurance ids
                    // other than these three, IsAuditEnable keeps its previous value.
                    UploadEnable = !IsAuditEnable;
                }
                else if (ybId == JiaMuSiHuaDongYbPlug.ID)
                {
                    if (audit_state_huaDong == IYbBaseInterface.AuditState.已通过)
                    {
                        IsAuditEnable = true;
                    }
                    else
                    {
                        IsAuditEnable = false;
                    }
                    UploadEnable = !IsAuditEnable;

                }
                else if (ybId == HaErBinYbPlug.ID)
                {
                    if (audit_state_harbin == IYbBaseInterface.AuditState.已通过)
                    {
                        IsAuditEnable = true;
                    }
                    else
                    {
                        IsAuditEnable = false;
                    }
                    UploadEnable = !IsAuditEnable;

                }

                // The stay length is the discharge date minus the admission date. A stay over 30
                // days enables the doctor audit, one over 60 days also enables the cost audit, and
                // the case audit is always enabled.
                var hospitalized_day = Date.Parse(patient.出院日期) -
                                       Date.Parse(patient.住院日期);

                DoctorAuditEnable = hospitalized_day > TimeSpan.FromDays(30);
                CostAuditEnable = hospitalized_day > TimeSpan.FromDays(60);
                CaseAuditEnable = true;
                // 获取基本医师审核状态
                try
                {
                    var audit_state =
                        await YBService.New(ybId).Interface.GetAuditStateAsync(upload_logic, upload);
                    DoctorAuditTitle = audit_state == IYbBaseInterface.AuditState.已通过
                        ? $@"{UploadAuditTypeMap[1]}(已通过)"
                        : UploadAuditTypeMap[1].ToString();
                }
                catch (Exception e)
                {
                    LogUtil.Error("医师审核获取审核状态失败：" + e.Message);
                    DoctorAuditTitle = UploadAuditTypeMap[1].ToString();
                }
                // 病案审核
                try
                {
                    var audit_state =
                        await YBService.New(ybId).GetComponent<IYbCaseUpload>().GetAuditStateAsync(upload_logic as IYBCaseUploadLogic, upload);
                    CaseAuditTitle = audit_state == IYbBaseInterface.AuditState.已通过
                        ? $@"{UploadAuditTypeMap[2]}(已通过)"
                        : UploadAuditTypeMap[2].ToString();
                }
                catch (Exception e)
                {
                    LogUtil.Error("病案审核获取审核状态失败：" + e.Message);
                    CaseAuditTitle = UploadAuditTypeMap[2].ToString();
                }
                // 费用审核
                try
                {
                    var audit_state = await
                        YBService.New(ybId).GetComponent<IYbCostUpload>()
                            .GetAuditStateAsync(upload_logic as IYBCostUploadLogic, upload);
                    CostAuditTitle = audit_state == IYbBaseInterface.AuditState.已通过
                        ? $@"{UploadAuditTypeMap[3]}(已通过)"
                        : UploadAuditTypeMap[3].ToString();
                }
                catch (Exception e)
                {
                    LogUtil.Error("费用审核获取审核状态失败：" + e.Message);
                    CostAuditTitle = UploadAuditTypeMap[3].ToString();
                }

            }
            catch (Exception e)
            {
                LogUtil.Error("获取病人审核状态失败：" + e.Message);
                InitAudit();
            }
        }

#endif

        private void InitAudit()
        {
            DoctorAuditEnable = false;
            DoctorAuditTitle = UploadAuditTypeMap[1].ToString();
            CaseAuditEnable = false;
            CaseAuditTitle = UploadAuditTypeMap[2].ToString();
            CostAuditEnable = false;
            CostAuditTitle = UploadAuditTypeMap[3].ToString();
            // IsAuditEnable is not reset here, so UploadEnable follows whatever audit state was
            // last loaded.
            UploadEnable = !IsAuditEnable;
        }

#if false // another version of OnAuditCommand and DeleteAudit: audit uploads through IYBInterface.SignInAsync/UploadBasicDoctorAuditAsync/GetAuditStateAsync, AutoInjector, PatientUploadException, UploadResultView, DialogOwner, ShowDeleteMessageBox, none of which the program has; AuditCommand runs .14's Audit (the program's audit records on YbCostDetailUploadAuditAutoApi), whose delete is .11's LoadDataCompleted_Event
        private async void OnAuditCommand(dynamic obj)
        {
            if (Patient == null)
            {
                ShowErrorMsg("请选择要审核的病人！");
                return;
            }

            if (Patient.医保id == null)
            {
                ShowErrorMsg("病人没有医保id！");
                return;
            }

            string upload_name;
            // obj must be the string "1", "2" or "3". This parse and the default throw happen
            // before the try, so a bad value leaves no loading indicator and is not shown as an
            // error message.
            switch (int.Parse(obj))
            {
                case 1:
                    upload_name = nameof(UploadBasicDoctorAudit);
                    break;
                case 2:
                    upload_name = nameof(UploadBasicMedicalAudit);
                    break;
                case 3:
                    upload_name = nameof(UploadCostAudit);
                    break;
                default:
                    throw new Exception("非法的审核类型：" + obj);
            }
            try
            {
                // 发送审核
                Loading(UploadAuditTypeMap[obj] + "上传中");
                int ybId = Patient.医保id;
                var upload = AutoInjector.GetInstance<IHospitalizedBusiness>().GetUploadByProcessId(Patient.医保过程流水号);
                var upload_logic = AutoInjector.GetInstance<IYBUploadCostDetailBusiness>().GetUploadLogicByName(upload_name);
                // Signs in only when there is no active session. A nonzero stateCode aborts with
                // the service's message.
                if (!await YBService.New(ybId).Interface.IsSignedInAsync())
                {
                    var signin_ret = await YBService.New(ybId).Interface.SignInAsync();
                    if (signin_ret.stateCode != 0)
                    {
                        throw new Exception(signin_ret.message);
                    }
                }
                await YBService.New(ybId).Interface.UploadBasicDoctorAuditAsync(upload_logic, upload,
                    YbProcessMessage.New(ShowMessage, ShowLoading));
                var audit_state =
                    await YBService.New(ybId).Interface.GetAuditStateAsync(upload_logic, upload);
                ShowSuccessMsg(UploadAuditTypeMap[obj] + "上传成功，审核状态：" + audit_state.GetAuditString());
            }
            catch (PatientUploadException e3)
            {
                // 上传结果
                var upload_result = new ListViewModel<PatientUploadException.UploadResult>(e3.UploadResults);
                DialogOwner.ShowDialog<UploadResultView, dynamic>(new
                {
                    UploadResults = upload_result
                });
                ShowErrorMsg(UploadAuditTypeMap[obj] + "上传异常：" + e3.Message, IconType.Warning);
            }
            catch (Exception e)
            {
                ShowErrorMsg(UploadAuditTypeMap[obj] + "上传异常：" + e.Message);
            }
            finally
            {
                // Audit states are reloaded whether the upload succeeded or failed, so the buttons
                // and titles match the server.
                LoadPatientAudit(Patient);
                Loading(string.Empty);
            }
        }

        private async void DeleteAudit()
        {

            if (Patient == null)
            {
                ShowErrorMsg("请选择要删除的病人");
                return;
            }

            // The delete runs only after the user answers Yes. The dialog shows the patient's name
            // and inpatient number. Patient is read again inside the callback, at the time of
            // confirmation.
            this.ShowDeleteMessageBox<patient>(arg =>
            {
                if (arg != DialogType.Yes)
                {
                    return;
                }
                try
                {
                    int ybId = Patient.医保id;
                    var upload = AutoInjector.GetInstance<IHospitalizedBusiness>().GetUploadByProcessId(Patient.医保过程流水号);
                    var upload_logic = AutoInjector.GetInstance<IYBUploadCostDetailBusiness>().GetUploadLogicByName(upload.Name);
                    YBService.New(ybId).Interface.DeleteUploadRecord(upload_logic, upload);
                    LoadPatientAudit(Patient);
                    ShowSuccessMsg("删除审核记录成功");
                }
                catch (Exception e)
                {
                    ShowErrorMsg("删除审核记录异常：" + e.Message);
                }
            }, () =>
           {
               return new NameValue[]
              {
                        Is<patient>.Value   (f => f.姓名, Patient.姓名),
                        Is<patient>.Value   (f => f.住院号, Patient.住院号)
              };
           });
        }
#endif
        #endregion
        #region 常规设置

        private void OnSettingsCommand(dynamic obj)
        {
            var fragment = new UploadCostSettingsFgm();
            // The settings screen is pushed on top of this fragment's stack.
            Fragment.FragmentStackPush(new FragmentHolder(fragment));
        }

#if false // repeat: AutoUpdateInfo(string) is built from UploadCostDetailToYBMgrFgmVM.AutoUpdateInfo.cs (the copy 012 calls after a settlement); this one calls a framework the program does not have (PolyclinicRegister, PublicVisitor, stored procedures)
        public static async Task AutoUpdateInfo(string zhuYuanNo)
        {
            try
            {
                YBService service;
                // Only employee basic medical insurance is handled. For any other category this
                // method does nothing.
                if (PolyclinicRegister.Instance.医疗类别 == "职工基本医疗")
                {
                    service = YBService.New(GzOrgYbPlug.ID);


                    var name = PublicVisitor.Instance.request_?.choice_name;
                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        HisService.ExecNonqueryStoredProceduresNoResultCheck("文件_编辑病人", new[]
                        {
                        new System.Data.SqlClient.SqlParameter("@住院号", zhuYuanNo),
                        new System.Data.SqlClient.SqlParameter("@姓名", name),
                        new System.Data.SqlClient.SqlParameter("@诊断医师", PublicVisitor.医师),
                        new System.Data.SqlClient.SqlParameter("@科室", PublicVisitor.Instance.当前科室.名称),
                    });
                        // Cleared after the write so the same selected name is not written again
                        // on the next call.
                        PublicVisitor.Instance.request_.choice_name = null; // 置空
                    }


                    HuLiDay = await CalculateHuLiDays(zhuYuanNo);

                    // 获取病人基础数据
                    var payload = new Dictionary<object, object>
                {
                    {"zhuYuanNo", zhuYuanNo} // 住院号
                };

                    // Logs in before the "1105" request and logs out after storing the result. If
                    // the request throws, the catch below only logs it and the logout step is
                    // skipped.
                    await service.Interface.OnYiBaoCommandAsync(new YBCommandParameter()
                    {
                        YBId = PublicVisitor.Instance.医保信息.医保id,
                        Option = YBCommand.登录,
                    });
                    var _a = service.Interface.BuildRequestPayload(YBCommand.GzOrginstid, "1105", payload);

                    var ret = await service.Interface.AWRequestAsync(YBCommand.GzOrginstid, _a);

                    var patientSign = ret.emc_req.patientSign;
                    // The patientSign returned by the request is stored as the enrollment number
                    // for this inpatient.
                    HisService.ExecNonqueryStoredProceduresNoResultCheck("收费保存就诊登记", new[]
                    {
                    new System.Data.SqlClient.SqlParameter("@住院号", zhuYuanNo),
                    new System.Data.SqlClient.SqlParameter("@参合类型", PolyclinicRegister.Instance.医疗类别),
                    new System.Data.SqlClient.SqlParameter("@参合号", patientSign),
                });
                    await service.Interface.OnYiBaoCommandAsync(new YBCommandParameter()
                    {
                        YBId = PublicVisitor.Instance.医保信息.医保id,
                        Option = YBCommand.登出,
                    });
                }
            }
            catch (Exception e)
            {
                LogUtil.Error(e.Message);
            }
        }
#endif

        #endregion

        #region 计算护理天数

#if false // repeat: CalculateHuLiDays0 is built from UploadCostDetailToYBMgrFgmVM.CalculateHuLiDays.cs
        public static async Task<dynamic> CalculateHuLiDays(string zhuYuanNo)
        {
            var data = await CommunicationService.GetReq(zhuYuanNo);
            if (data == null)
            {
                throw new Exception("未获取住院病人");
            }
            // 计算特护天数
            object serviceInfo = new
            {
                otherServiceNo = "1",
                otherServiceDays = 0
            };
            double livingDays = 0; //计算生活费天数，默认为住院登记的住院天数
            if (data.HospitalizedDate.HasValue)
            {
                // Days since admission, rounded to one decimal by formatting. For example, 3 days
                // 14 hours is 3.58, stored as 3.6. It stays 0 when there is no admission date.
                livingDays = double.Parse(DateTime.Now.Subtract(data.HospitalizedDate.Value).TotalDays.ToString("F1"));
            }
            // Special-care days are counted only for a normal special-care bed whose record has
            // both a start and an end date. Otherwise otherServiceDays stays 0.
            if (data.IsTaGroup1 == "特护床位(正常)" && data.TaHuGroup1?.Ksrq != null && data.TaHuGroup1.Jsrq != null)
            {
                var taHuGroup1 = data.TaHuGroup1;
                var hospitalizedDate = data.HospitalizedDate.Value;
                var specialDate = Date.Parse(taHuGroup1.Ksrq);
                var specialEndDate = Date.Parse(taHuGroup1.Jsrq);
                // The range must start on or after the admission day, compared without time of
                // day, and must not have ended before now.
                if (hospitalizedDate.Date.CompareTo(specialDate) <= 0 &&
                    specialEndDate.CompareTo(Date.Now) >= 0)
                {
                    serviceInfo = new
                    {
                        otherServiceNo = "1",
                        otherServiceDays = ((specialEndDate - specialDate).TotalDays + 1).ToString()
                    };
                }
            }

            return new
            {
                serviceInfo,
                mediumSubsidyInfo = new
                {
                    detoxDays = 0,
                    rejectAIsolationDays = 0,
                    rejectABIsolationDays = data.GeliRecord?.gelidays ?? 0,
                    livingDays,
                    plagueIsolationDays = 0
                }
            };
        }
#endif
        #endregion
        #region 切换状态相关

#if false // another version of OnUpdateStatusCommand, UploadYiBaoStatus and OnQueryUpdateCommand: status uploads through AutoInjector, IYBInterface.SignInAsync/GetPatinetInfoAndSetAsync/GetAuditStateAsync, PolyclinicRegister, the JiaMuSiHuaDong plug-in and YBCommand.UploadYbStatus_*, none of which the program has; the program's status update is .22's UploadCostDetailToYB, run by OnUpdateStatusCommand in .Support.cs, and the query is IYBInterface.QueryUpdateCaseCostDetail
        /// <summary>
        /// 更新医保状态
        /// </summary>
        /// <param name="obj"></param>
        private async void OnUpdateStatusCommand(dynamic obj)
        {
            if (Patient == null)
            {
                ShowErrorMsg("请选择要审核的病人！");
                return;
            }

            if (Patient.医保id == null)
            {
                ShowErrorMsg("病人没有医保id！");
                return;
            }
            try
            {
                Loading("上传中");
                int YBId = Patient.医保id;
                var model = AutoInjector.GetInstance<IHospitalizedBusiness>().GetUploadByProcessId(Patient.医保过程流水号);
                var upload_logic = AutoInjector.GetInstance<IYBUploadCostDetailBusiness>().GetUploadLogicByName(nameof(UploadYBWorkStatus));

                if (!await YBService.New(YBId).Interface.IsSignedInAsync())
                {
                    var signin_ret = await YBService.New(YBId).Interface.SignInAsync();
                    if (signin_ret.stateCode != 0)
                    {
                        throw new Exception(signin_ret.message);
                    }
                }
                var yb = YBService.New(YBId);
                // Patient info is fetched and set on the upload model before the status upload,
                // which is sent using the UploadYBWorkStatus logic.
                var info_ret = await yb.Interface.GetPatinetInfoAndSetAsync(model, YbProcessMessage.New(ShowMessage, ShowLoading));
                await yb.Interface.UploadBasicDoctorAuditAsync(upload_logic, model);
                
                ShowSuccessMsg("切换成功");
            }
            catch (PatientUploadException e3)
            {
                // 上传结果
                var upload_result = new ListViewModel<PatientUploadException.UploadResult>(e3.UploadResults);
                DialogOwner.ShowDialog<UploadResultView, dynamic>(new
                {
                    UploadResults = upload_result
                });
                ShowErrorMsg("上传异常：" + e3.Message, IconType.Warning);
            }
            catch (Exception e)
            {
                ShowErrorMsg("切换异常：" + e.Message);
            }
            finally
            {
                Loading(string.Empty);
            }
        }
        /// <summary>
        /// 上传医保状态
        /// </summary>
        /// <param name="uploadDetail"></param>
        /// <param name="status">在职变更状态(2：退休、127：退职)</param>
        /// <returns></returns>
        private async Task UploadYiBaoStatus(YBUploadCostDetail uploadDetail, string status)
        {
            switch (UploadButtonType.生育)
            {
                case UploadButtonType.医保状态:
                    if (PolyclinicRegister.Instance.医疗类别 == "居民医疗")
                    {
                        var payload = YBService.New(JiaMuSiHuaDongYbPlug.ID).Interface.BuildRequestPayload(YBCommand.UploadYbStatus_Jumin, status);
                        return;
                    }
                    else if (PolyclinicRegister.Instance.医疗类别 == "职工基本医疗")
                    {
                        //在职变更
                        var payload = YBService.New(JiaMuSiHuaDongYbPlug.ID).Interface.BuildRequestPayload(YBCommand.UploadYbStatus_Zhigong, status);
                        return;
                    }
                    break;
                default:
                    throw new System.Exception("【UploadCostDetailToYBMgr】上传医保状态，未知的业务类型");
            }
        }
        /// <summary>
        /// 查询医保状态
        /// </summary>
        /// <param name="obj"></param>
        private async void OnQueryUpdateCommand(object obj)
        {
            if (Patient == null)
            {
                ShowErrorMsg("请选择要审核的病人！");
                return;
            }

            if (Patient.医保id == null)
            {
                ShowErrorMsg("病人没有医保id！");
                return;
            }
            try
            {
                Loading("查询中");
                int YBId = Patient.医保id;
                var model = AutoInjector.GetInstance<IHospitalizedBusiness>().GetUploadByProcessId(Patient.医保过程流水号);
                var upload_logic = AutoInjector.GetInstance<IYBUploadCostDetailBusiness>().GetUploadLogicByName(nameof(UploadBasicMedicalAudit));


                if (!await YBService.New(YBId).Interface.IsSignedInAsync())
                {
                    var signin_ret = await YBService.New(YBId).Interface.SignInAsync();
                    if (signin_ret.stateCode != 0)
                    {
                        throw new Exception(signin_ret.message);
                    }
                }
                // The state queried is that of the basic medical audit upload logic.
                var audit_state =
                    await YBService.New(YBId).Interface.GetAuditStateAsync(upload_logic, model);
                ShowSuccessMsg("上传成功，审核状态：" + audit_state.GetAuditString());
            }
            catch (PatientUploadException e3)
            {
                // 上传结果
                var upload_result = new ListViewModel<PatientUploadException.UploadResult>(e3.UploadResults);
                DialogOwner.ShowDialog<UploadResultView, dynamic>(new
                {
                    UploadResults = upload_result
                });
                ShowErrorMsg("上传异常：" + e3.Message, IconType.Warning);
            }
            catch (Exception e)
            {
                ShowErrorMsg("上传异常：" + e.Message);
            }
            finally
            {
                Loading(string.Empty);
            }
        }
#endif
        #endregion
        #region 按钮上传相关
        /// <summary>
        /// 对应选择的医保类型选择对应的插件类型
        /// </summary>
        /// <param name="ybId"></param>
        /// <returns></returns>
        private IUploadYbCostDetailInterface GetUploadInstance(int ybId)
        {
            // Only these three insurance plugins have a cost-upload instance. Any other id throws.
            if (GzOrgYbPlug.ID == ybId)
            {
                return GzOrgYbCostUpload;
            }

            if (RaldaVioYbPlug.ID == ybId)
            {
                return RaldaVioYbCostUpload;
            }

            if (HuaXinYbPlug.ID == ybId)
            {
                return HuaXinYbCostUpload;
            }

            throw new Exception("该医保的所在的省没有医保业务，无法判断是否异地");
        }
        #endregion
        #region 判断上传类型相关
        /// <summary>
        /// 是否异地
        /// </summary>
        /// <param name="areaType"></param>
        /// <returns></returns>
        public static bool IsYd(string areaType)
        {
            // Exact, case-sensitive match on either value. Null or any other text counts as local.
            return "异地".Equals(areaType) || "N".Equals(areaType);
        }

        #endregion
        #region 消息通知相关
        public void ShowMessage(string message, IconType iconType = IconType.Error)
        {
            ShowErrorMsg(message, iconType);
        }

        public void ShowLoading(string message)
        {
            // Null or empty hides the loading indicator. Any other text shows it with that
            // message.
            if (string.IsNullOrEmpty(message))
                LoadingEx?.Hide();
            else
                LoadingEx?.Show(message);
        }
        #endregion
        private void OnExportCommand(dynamic obj)
        {
            // An empty Filter means the dialog offers no file-type filter.
            var SD_Result = new SaveFileDialog
            {
                Title = "选择保存路径",
                RestoreDirectory = true,
                Filter = "",
                FileName = "医保费用明细查询"
            };
            if (SD_Result.ShowDialog() == DialogResult.OK)
            {
                // The grid on the fragment is exported to the chosen path only when the user
                // confirms the dialog.
                ExcelExport.ExportExcelToFile(Fragment.dgList, SD_Result.FileName, false);
                ShowSuccessMsg($"操作成功，报表文件存放在：{SD_Result.FileName}");
            }
        }
    }
}
