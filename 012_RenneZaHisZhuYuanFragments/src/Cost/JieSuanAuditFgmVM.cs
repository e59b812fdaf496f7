/*
 * Backs a modal dialog that reviews and confirms an inpatient's discharge settlement. Init loads
 * or reuses the cost record and fills in its dates, lookup dictionaries, prescription choices and
 * main diagnosis. Setting ChuFangNo starts a reload of the prescription detail list.
 * OnJieSuanAuditCommand checks the patient data, the dates and any unfinished orders, saves
 * pending diagnosis edits, then sends one ZyRegisterInfoModel to ZyRegisterInfoApi.Audit and
 * closes Fragment. OnAddZhenDuan keeps the leave diagnosis in step with changes to 最高诊断 entries.
 * The caller must set ZhuYuanNo, ZhenDuanVM and Fragment before Init or the command runs.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using RenneZa.Api.V2.Emr;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLi;
using RenneZa.Emr.Main.Utils;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    using His = RenneZa.His.Common.His;
    /// <summary>
    /// Bindable values live in the base class's keyed GetValue/SetValue store under their property
    /// names. ZhuYuanNo, Fragment and IsDoJieSuan are instead kept in plain fields.
    /// </summary>
    public class JieSuanAuditFgmVM : ModalViewModel
    {
        /// <summary>
        /// Inpatient number that Init, LoadChuFangDetail and the command pass to every API call
        /// that takes it.
        /// </summary>
        private String zhuYuanNo;
        /// <summary>
        /// Must be assigned before Init, which awaits its Init and reads its ZhenDuanList without a
        /// null check.
        /// </summary>
        public PatientZhenDuanMgrFgmVM ZhenDuanVM;
        public JieSuanAuditFgmVM()
        {
            this.Title = "出院结算复核";
            this.JieSuanAuditCommand = new ActionCommand(OnJieSuanAuditCommand, 500);
        }

        public String ZhuYuanNo
        {
            get
            {
                return zhuYuanNo;
            }

            set
            {
                this.zhuYuanNo = value;
            }
        }

        public PatientCostModel CostInfo
        {
            get { return (PatientCostModel)GetValue("CostInfo"); }
            set { SetValue(value, "CostInfo"); }
        }

        public Dictionary<System.String, System.String> ChuFangMap
        {
            get { return (Dictionary<System.String, System.String>)GetValue("ChuFangMap"); }
            set { SetValue(value, "ChuFangMap"); }
        }

        /// <summary>
        /// Each assignment, including the "0" or "-1" that Init sets, starts LoadChuFangDetail
        /// without awaiting it, so ChuFangList is filled in later.
        /// </summary>
        public System.String ChuFangNo
        {
            get { return GetString("ChuFangNo"); }
            set
            {
                SetValue(value, "ChuFangNo");
                LoadChuFangDetail(value);
            }
        }

        public Dictionary<System.String, System.String> KeShiMap
        {
            get { return (Dictionary<System.String, System.String>)GetValue("KeShiMap"); }
            set { SetValue(value, "KeShiMap"); }
        }

        public Dictionary<System.String, System.String> ChuYuanStatusList
        {
            get { return (Dictionary<System.String, System.String>)GetValue("ChuYuanStatusList"); }
            set { SetValue(value, "ChuYuanStatusList"); }
        }

        public DateTime? RuYuanDateTime
        {
            get { return (DateTime?)GetValue("RuYuanDateTime"); }
            set { SetValue(value, "RuYuanDateTime"); }
        }

        public DateTime? ChuYuanDateTime
        {
            get { return (DateTime?)GetValue("ChuYuanDateTime"); }
            set { SetValue(value, "ChuYuanDateTime"); }
        }

        public List<ZyPrescriptionDetail> ChuFangList
        {
            get { return (List<ZyPrescriptionDetail>)GetValue("ChuFangList"); }
            set { SetValue(value, "ChuFangList"); }
        }

        public ZyPrescriptionDetail ChuFang
        {
            get { return (ZyPrescriptionDetail)GetValue("ChuFang"); }
            set { SetValue(value, "ChuFang"); }
        }
        public Dictionary<System.Object,System.Object> XiangMuDanWeiMap
        {
            get { return (Dictionary<System.Object, System.Object>)GetValue("XiangMuDanWeiMap"); }
            set { SetValue(value, "XiangMuDanWeiMap"); }
        }

        public ICommand JieSuanAuditCommand
        {
            get { return (ICommand)GetValue("JieSuanAuditCommand"); }
            set { SetValue(value, "JieSuanAuditCommand"); }
        }
        
        private Fragment _Fragment;
        public Fragment Fragment
        {
            get { return _Fragment; }
            set { _Fragment = value; }
        }

        public String AuditTitle
        {
            get { return GetString("AuditTitle"); }
            set { SetValue(value, "AuditTitle"); }
        }

        /// <summary>
        /// Set to true only after ZyRegisterInfoApi.Audit returns without an exception, just before
        /// the dialog closes. The caller can read it to tell a finished settlement from a cancelled
        /// one.
        /// </summary>
        private bool _IsDoJieSuan;
        public bool IsDoJieSuan
        {
            get
            {
                return _IsDoJieSuan;
            }

            set
            {
                _IsDoJieSuan = value;
            }
        }

        /// <summary>
        /// async void, so callers cannot await it. Every exception is caught below and shown as an
        /// initialization error instead.
        /// </summary>
        public async void Init()
        {
            try
            {
                // A CostInfo supplied by the caller is reused. Only a missing one is fetched by
                // ZhuYuanNo.
                if (this.CostInfo == null)
                {
                    this.CostInfo = await ZyRegisterInfoApi.GetPatientCost(His.his.HospitalCode, this.ZhuYuanNo);
                }
                if (this.CostInfo != null)
                {
                    // IsAudit is nullable: true selects the re-review title, while false and null
                    // both select the first-review title.
                    if (this.CostInfo.IsAudit == true)
                    {
                        this.AuditTitle = "出院结算重审";
                    }
                    else
                    {
                        this.AuditTitle = "出院结算复核";
                    }
                    this.RuYuanDateTime = this.CostInfo.EnterTime;
                    // With no recorded leave time, the settlement leave time defaults to the
                    // current time.
                    if (this.CostInfo.LeaveTime != null)
                    {
                        this.ChuYuanDateTime = this.CostInfo.LeaveTime;
                    }
                    else
                    {
                        this.ChuYuanDateTime = DateTime.Now;
                    }
                    // When SYS_PA_100128 is "0", the discharge-prescription result is turned into
                    // a string and parsed as a date. If that parse succeeds, the date overrides
                    // the leave time chosen above; if it fails, the earlier value stays.
                    if ("0".Equals(HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100128)))
                    {
                        var detail = await PatientCaseInfoApi.ListPatientChuYuanChuFang(His.his.HospitalCode, this.ZhuYuanNo);

                        if (detail != null)
                        {
                            DateTime latestTime;
                            if (DateTime.TryParse(detail + "", out latestTime))
                            {
                                this.ChuYuanDateTime = latestTime;
                            }
                        }

                    }

                    // Defaults leave department to entry department and leave status to "0", so
                    // the later leave-status check passes unless the user clears it.
                    if (string.IsNullOrEmpty(this.CostInfo.LeaveDeptId))
                    {
                        this.CostInfo.LeaveDeptId = this.CostInfo.EnterDeptId;
                    }
                    if (string.IsNullOrEmpty(this.CostInfo.LeaveStatus))
                    {
                        this.CostInfo.LeaveStatus = "0";
                    }
                    // Keys are department ids as strings. A duplicate id makes ToDictionary throw,
                    // which ends Init through the catch.
                    KeShiMap = LocalCachedQuery<CachedDepartment>.New().Where("State", His.his.HospitalCode).Query().ToDictionary(k => k.Id.ToString(), v => v.Name);

                    ChuYuanStatusList = HisLocalCacheUtil.LoadBaseDict("CHUYUANZHUANGTAI").ToDictionary(k => k.Id, v => v.Name);

                    var xiangmu = await BaseUnitApi.List(His.his.HospitalCode);


                    // A null unit list leaves XiangMuDanWeiMap null rather than empty.
                    XiangMuDanWeiMap = xiangmu?.ToDictionary<BaseUnit, object, object>(k => k.Id.ToString(), v => v.Name);
                    // A missing Deposit, Money or CfCount in the audit info becomes 0. A null
                    // response throws here and is reported as an init failure.
                    var costInfo = await PatientCostApi.GetCostAuditInfo(His.his.HospitalCode, this.ZhuYuanNo);
                    this.CostInfo.Deposit = costInfo.Value<decimal?>("Deposit") ?? 0;
                    this.CostInfo.Money = costInfo.Value<decimal?>("Money") ?? 0;
                    this.CostInfo.CfCount = costInfo.Value<int?>("CfCount") ?? 0;
                    var chuFangMap = new Dictionary<string, string>();
                    var chuFangs = costInfo["ChuFangList"].Values<string>();
                    // "0" stands for no prescriptions and "-1" for the latest one. With
                    // YaoPinBelvoVanEnable, "0" is used even when prescription numbers exist.
                    if (!chuFangs.Any() || His.his.YaoPinBelvoVanEnable)
                    {
                        chuFangMap.Add("0", "无处方");
                        this.ChuFangNo = "0";
                    }
                    else
                    {
                        chuFangMap.Add("-1", "最近一次处方");
                        this.ChuFangNo = "-1";
                        foreach (var cf in chuFangs)
                        {
                            // The indexer is used instead of Add, so a repeated prescription
                            // number overwrites its entry instead of throwing.
                            chuFangMap[cf] = cf;
                        }
                    }
                    // The map is published after ChuFangNo has already started its detail load.
                    this.ChuFangMap = chuFangMap;

                    await this.ZhenDuanVM.Init(this.CostInfo.Id);

                    // Takes the first diagnosis in list order whose type is 最高诊断 or 主要诊断. With no
                    // match, any leave diagnosis already on CostInfo is kept.
                    var mainCf = this.ZhenDuanVM.ZhenDuanList.ToList().Find(zd => YbDiagnosisType.最高诊断.Equals(zd.Type) || YbDiagnosisType.主要诊断.Equals(zd.Type));
                    if (mainCf != null)
                    {
                        this.CostInfo.LeaveDiagName = mainCf.YbName;
                        this.CostInfo.LeaveDiagCode = mainCf.YbCode;
                    }
                }
                else
                {
                    ShowErrorMsg("未查询到结算信息", IconType.Error);
                }
            }
            catch (Exception ex)
            {
                ShowErrorMsg("初始化失败：" + ex.Message, IconType.Error);
            }

        }
        /// <summary>
        /// Passes the chosen key, including the placeholder values "0" and "-1", to ListForAudit
        /// unchanged. Failures only show a message and leave the previous list in place.
        /// </summary>
        private async void LoadChuFangDetail(String chuFangNo)
        {
            try
            {
                this.ChuFangList = await ZyPrescriptionDetailApi.ListForAudit(His.his.HospitalCode, this.ZhuYuanNo, chuFangNo);
            }
            catch (Exception ex)
            {
                ShowErrorMsg("获取处方数据失败：" + ex.Message, IconType.Error);
            }
        }

        /// <summary>
        /// Order matters: cost data present, save-mode guard, validation or a single confirmation,
        /// diagnosis save, then the audit call and close.
        /// </summary>
        private async void OnJieSuanAuditCommand(object obj)
        {
            if (this.CostInfo == null)
            {
                WdWinUtils.Alert("未加载结算数据无法办理结算", "提示");
                return;
            }

            var saveMode = HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100030);
            // When SYS_PA_100030 is empty or "2" and the map holds "-1" (prescriptions exist and
            // YaoPinBelvoVanEnable is off), the command always stops here with an alert; no
            // confirmation is offered.
            if (string.IsNullOrEmpty(saveMode) || "2".Equals(saveMode))
            {
                if (this.ChuFangMap.ContainsKey("-1"))
                {
                    WdWinUtils.Alert("该患者结算操作包含已过账的处方数据，办理结算将对患者进行处方重算", "提示");
                    return;
                }
            }
            try
            {
                // A null IsAudit needs only one yes/no, and every check in the else branch is
                // skipped. True or false runs the full validation.
                if (this.CostInfo.IsAudit == null)
                {
                    if (WdWinUtils.AskYesNo("确认办理出院复核结算？", "确认") != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }
                else
                {
                    var errorMsg = "";
                    // Identity checks run only when SYS_PA_100031 is "0". Problems are joined with
                    // "/" and shown together in a single alert.
                    if ("0".Equals(HisModule.HisParam(this.ModuleId, HisSysParam.SYS_PA_100031)))
                    {
                        if (this.CostInfo.IsBaby == true)
                        {
                            if (string.IsNullOrWhiteSpace(this.CostInfo.Weight))
                            {
                                errorMsg += "缺少宝宝体重/";
                            }
                            if (string.IsNullOrWhiteSpace(this.CostInfo.ParentName))
                            {
                                errorMsg += "缺少宝宝家长姓名/";
                            }
                            // A null birth time passes. A set one must fall between five years ago
                            // and now, so a birth six years back fails.
                            if (this.CostInfo.ChildBirthTime != null && (this.CostInfo.ChildBirthTime.Value < DateTime.Now.AddYears(-5) || this.CostInfo.ChildBirthTime.Value > DateTime.Now))
                            {
                                errorMsg += "宝宝出生日期为近5年日期并且不能大于当前时间/";
                            }
                        }
                        else
                        {
                            if (!HisUtils.CheckIdentityCardNumber(this.CostInfo.IdNo).IsSuccess)
                            {
                                errorMsg += "缺少患者身份证信息/";
                            }
                            // A null phone number is checked as an empty string.
                            if (!HisUtils.IsPhoneNo(this.CostInfo.Telephone ?? ""))
                            {
                                errorMsg += "缺少患者联系电话/";
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(errorMsg))
                    {
                        WdWinUtils.Alert("缺少必填信息：" + errorMsg, "提示");
                        return;
                    }

                    if (string.IsNullOrEmpty(this.CostInfo.LeaveStatus))
                    {
                        ShowErrorMsg("请选择离院情况", IconType.Error);
                        return;
                    }

                    // Missing leave diagnosis blocks insurance types with MedicalTypeCode above 0.
                    // For 0 or below, the user may confirm and continue.
                    if (string.IsNullOrEmpty(this.CostInfo.LeaveDiagName) || string.IsNullOrEmpty(this.CostInfo.LeaveDiagCode))
                    {
                        if (this.CostInfo.MedicalTypeCode > 0)
                        {
                            ShowErrorMsg("请添加至少一条诊断", IconType.Error);
                            return;
                        }
                        else if (WdWinUtils.AskYesNo("当前医保类型无需ICD诊断，是否继续办理财务结算？", "确认") != MessageBoxResult.Yes)
                        {
                            return;
                        }
                    }

                    // Compared only when both dates are present.
                    if (this.ChuYuanDateTime != null && this.RuYuanDateTime != null && this.ChuYuanDateTime < this.RuYuanDateTime)
                    {
                        ShowErrorMsg("结算出院时间不能小于患者入院时间", IconType.Error);
                        return;
                    }

                    var earliestChuFangDate = await PatientCostApi.GetEarliestChuFangDate(His.his.HospitalCode, this.ZhuYuanNo);
                    // If RuYuanDateTime is null, the lifted comparison is false and this check
                    // passes. The same holds for ChuYuanDateTime in the next check.
                    if (earliestChuFangDate != null && this.RuYuanDateTime > earliestChuFangDate)
                    {
                        ShowErrorMsg(string.Format("住院登记时间不能大于第一笔处方日期：{0}", earliestChuFangDate), IconType.Error);
                        return;
                    }

                    var latestChuFangDate = await PatientCostApi.GetLatestChuFangDate(His.his.HospitalCode, this.ZhuYuanNo);
                    if (latestChuFangDate != null && this.ChuYuanDateTime < latestChuFangDate)
                    {
                        ShowErrorMsg(string.Format("出院时间不能小于最后一笔处方日期：{0}", latestChuFangDate), IconType.Error);
                        return;
                    }
                    // An empty result means no blocking orders. The parameter is read under
                    // JieSuanAuditFgm.MODULE_ID rather than this.ModuleId.
                    var check = await PatientCostApi.CheckYiZhuNotDone(His.his.HospitalCode, this.CostInfo.RegisterId, HisModule.HisParam(JieSuanAuditFgm.MODULE_ID, HisSysParam.SYS_PA_100067));

                    if (!string.IsNullOrEmpty(check))
                    {
                        // Messages starting with "请确认" only ask for confirmation, shown without
                        // their first five characters. Any other text blocks the settlement.
                        if (check.StartsWith("请确认"))
                        {
                            if (WdWinUtils.AskYesNo(check.Substring(5) + "，是否继续办理出院结算", "确认") != MessageBoxResult.Yes)
                            {
                                return;
                            }
                        }
                        else
                        {
                            WdWinUtils.Alert(check + "，无法办理出院结算，请和医生确认正确的医嘱操作信息", "提示");
                            return;
                        }
                    }
                    if (WdWinUtils.AskYesNo("请确认所有医嘱均已填写执行信息。办理出院结算后，住院期间发生的医嘱将全部迁移至门诊医嘱，继续办理结算操作？", "确认") != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }
                // Pending diagnosis edits are saved first. If Save throws, the audit request is
                // never sent.
                if (ZhenDuanVM.IsChanged)
                {
                    await ZhenDuanVM.Save();
                }

                var jieSuanParam = new ZyRegisterInfoModel();
                jieSuanParam.EnterTime = this.RuYuanDateTime;
                jieSuanParam.LeaveTime = this.ChuYuanDateTime;
                jieSuanParam.SurgeryCode = this.CostInfo.SurgeryCode;
                jieSuanParam.SurgeryName = this.CostInfo.SurgeryName;
                // Repeats the "0" default because the null-IsAudit path skipped the leave-status
                // check.
                jieSuanParam.LeaveStatus = string.IsNullOrEmpty(this.CostInfo.LeaveStatus) ? "0" : this.CostInfo.LeaveStatus;
                jieSuanParam.LeaveDeptId = this.CostInfo.LeaveDeptId;
                jieSuanParam.EnterDiagCode = this.CostInfo.EnterDiagCode;
                jieSuanParam.EnterDiagName = this.CostInfo.EnterDiagName;
                // With no leave diagnosis code, the entry diagnosis is sent in its place. For
                // example, an empty LeaveDiagCode with entry code X sends X as both entry and
                // leave code.
                if (string.IsNullOrEmpty(this.CostInfo.LeaveDiagCode))
                {
                    jieSuanParam.LeaveDiagName = this.CostInfo.EnterDiagName;
                    jieSuanParam.LeaveDiagCode = this.CostInfo.EnterDiagCode;
                }
                else
                {
                    jieSuanParam.LeaveDiagName = this.CostInfo.LeaveDiagName;
                    jieSuanParam.LeaveDiagCode = this.CostInfo.LeaveDiagCode;
                }

                jieSuanParam.RegisterId = this.CostInfo.RegisterId;
                jieSuanParam.HospitalCode = His.his.HospitalCode;
                jieSuanParam.AuditUserId = His.his.UserId + "";
                // Pay type is sent as its string form, or null when unset.
                jieSuanParam.PayType = this.CostInfo.SettlementPayType == null ? null : "" + this.CostInfo.SettlementPayType;
                // Every submission is marked audited with upload status "0". LeaveDeptName comes
                // from the logged-in user's department, not from LeaveDeptId.
                jieSuanParam.IsAudit = true;
                jieSuanParam.YbRegisterCode = this.CostInfo.YbRegisterCode;
                jieSuanParam.UploadStatus = "0";

                jieSuanParam.LeaveDeptName = His.his.DepartmentName;
                // A null Id throws here and is reported through the catch as a failed settlement.
                jieSuanParam.Id = this.CostInfo.Id.Value;
                // The finally block clears this message on every exit from the try, including the
                // early returns.
                this.WaitMessage = "正在办理出院结算，请稍候...";
                await ZyRegisterInfoApi.Audit(jieSuanParam);
                this.IsDoJieSuan = true;
                this.Fragment.Close();
            }
            catch (Exception ex)
            {
                ShowErrorMsg("办理出院结算失败：" + ex.Message, IconType.Error);
                return;
            }
            finally
            {
                this.WaitMessage = null;
            }
        }

        /// <summary>
        /// Reacts only to 最高诊断 entries. The code is mapped through YbIcdDiagMatchApi, and only the
        /// first match is used. Add fills the leave diagnosis only when it is empty. Replace always
        /// overwrites it. Remove clears it only when it equals the first match. Other actions
        /// change nothing.
        /// </summary>
        public async void OnAddZhenDuan(PatientZhenDuanMgrFgmVM vm, PatientDiagnosisRec zd, System.Collections.Specialized.NotifyCollectionChangedAction action)
        {
            if (!YbDiagnosisType.最高诊断.Equals(zd.Type))
            {
                return;
            }
            try
            {
                var list = await YbIcdDiagMatchApi.FindByIcd(zd.Code);
                if (list == null || list.Count == 0)
                {
                    return;
                }
                if (action == System.Collections.Specialized.NotifyCollectionChangedAction.Add && string.IsNullOrEmpty(this.CostInfo.LeaveDiagCode))
                {
                    this.CostInfo.LeaveDiagCode = list[0].DiagnosisCode;
                    this.CostInfo.LeaveDiagName = list[0].DiagnosisName;
                }
                else if (action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace)
                {
                    this.CostInfo.LeaveDiagCode = list[0].DiagnosisCode;
                    this.CostInfo.LeaveDiagName = list[0].DiagnosisName;
                }
                else if (action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove && string.Equals(this.CostInfo.LeaveDiagCode, list[0].DiagnosisCode))
                {
                    this.CostInfo.LeaveDiagCode = "";
                    this.CostInfo.LeaveDiagName = "";
                }
            }
            catch (Exception ex)
            {
                // Lookup failures are only written to the console; the user sees no message.
                Console.WriteLine(ex.Message);
            }
        }
    }


}
