#region Usings

using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.MenZhen.Util;
using RenneZa.Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.ThirdParty.Interface.JWSys;
using RenneZa.ThirdParty.Interface;
using RenneZa.ThirdParty.Interface.IntelligentAssistant;
using RenneZa.ThirdParty.Interface.JKSys;
using RenneZa.ThirdParty.Interface.MedicalCommunity;
using RenneZa.ThirdParty.Interface.MellaTix;

#endregion

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        #region Override

#if false // another version's start: it overrides a PreView that ListViewModel has not; the fragment starts the program's InitData (.9)
        /// <summary>
        /// This is async void, so callers cannot await it. Every error is handled here, and the
        /// loading indicator is always hidden.
        /// </summary>
        protected override async void PreView(object sender = null, bool isForceRefresh = false)
        {
            const int bufferSize = 200;
            PageSize = bufferSize;
            // The query window covers the whole current day.
            this.StartTime = DateTimeUtil.DateTimeToStart(DateTime.Now);
            this.EndTime = DateTimeUtil.DateTimeToEnd(DateTime.Now);
            dynamic result = null;
            this.BtnDetailVisible = false;
            try
            {
                this.Loading?.Show(1002);
                this.IsShowViewAllDoctor = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100188,""));
                this.IsShowFreez = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100371,""));
                this.IsViewAllDoctor = this.IsShowViewAllDoctor;
                this.IsHideAdd = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100366,""));
                this.InitMzCaseDoc();
                this.IsShowSmartMedical = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100011,""));
                this.IsCalledJieZhen = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100349, "1", "0");
                // KeShiChange runs while isLoadZhenShi is true. If it throws, the flag is not
                // reset, because the catch does not clear it.
                isLoadZhenShi = true;
                // ToDictionary throws on a duplicate department id, which aborts the whole load.
                DeptDict = HisLocalCacheUtil.ListBySqlId("his.menZhen.division.dicByUserId", RenneZa.His.Common.His.his.UserId).ToDictionary(obj => obj[0], obj => obj[1]);
                // The login department is added when the user's department list lacks it, so it
                // can still be selected.
                if (!String.IsNullOrWhiteSpace(RenneZa.His.Common.His.his.DepartmentId) && !DeptDict.Keys.Any(t => t.ToString().Equals(HisModule.HisApp.DepartmentId)))
                {
                    DeptDict.Add(RenneZa.His.Common.His.his.DepartmentId, RenneZa.His.Common.His.his.DepartmentName);
                }
                int selIndex = -1;
                if (DeptDict != null && DeptDict.Count > 0)
                {
                    selIndex = DeptDict.ToList().FindIndex(t => t.Key != null && t.Key.ToString().Equals(HisModule.HisApp.DepartmentId));
                    // If the login department is not found, the first department and index 0 are
                    // selected.
                    this.SelKeShiValue = selIndex != -1 ? RenneZa.His.Common.His.his.DepartmentId?.ToString() : (DeptDict?.First().Key.ToString());
                    this.SelKeShiIndex = selIndex == -1 ? 0 : selIndex;
                }
                KeShiChange(SelKeShiValue);
                isLoadZhenShi = false;
                this.SexDict = HisLocalCacheUtil.LoadBaseDict("SEX").ToDictionary(obj => obj[0], obj => obj[1]);
                this.BrlxDict = HisLocalCacheUtil.HospitalYiBaoDatas().ToDictionary(t => t[0], t => t[1]);
                this.ZjlxDict = HisLocalCacheUtil.LoadBaseDict("ZJLX").ToDictionary(obj => obj[0], obj => obj[1]);
                this.ZhuYanDeptDict = CommDataCache.ZhuYanDeptList.ToDictionary(t => t[0], t => t[1]);
                this.RecKindDic = new Dictionary<object, object>();
                var recKindList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Register_Type, null, "");
                String value = "";
                foreach (var item in recKindList)
                {
                    if (!this.RecKindDic.ContainsKey(item.code))
                    {
                        value = $"{item.name}-{item.code}";
                        // The indexer overwrites an existing key instead of throwing on a repeated
                        // name-code pair.
                        this.RecKindDic[value] = item.id;
                    }
                }
                int isSelect = -1;
                if (ZhuYanDeptDict != null && ZhuYanDeptDict.Count > 0)
                {
                    isSelect = ZhuYanDeptDict.ToList().FindIndex(t => t.Key != null && t.Key.ToString().Equals(HisModule.HisApp.DepartmentId));
                    SelZhuYanDeptValue = isSelect != -1 ? RenneZa.His.Common.His.his.DepartmentId?.ToString() : (ZhuYanDeptDict?.First().Key.ToString());
                    SelZhuYanDeptIndex = isSelect == -1 ? 0 : isSelect;
                }
                this.InWayList = HisLocalCacheUtil.LoadBaseDict("IN_WAY").ToDictionary(obj => obj[0], obj => obj[1]);

                ReportVis = Visibility.Collapsed;
                // The parameter is split on ';'. An empty value or a first segment of "0" hides
                // the health-file entry. A first segment of "1" takes the caption from the third
                // segment, so "1;x;档案" gives 档案. Any other first segment uses the default caption.
                // A "1" value with fewer than three segments throws, which ends the load in the
                // catch below.
                IsShowPatientHealthFile = !String.IsNullOrWhiteSpace(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100010,"")) && !(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100010,"").Split(';')[0].Equals("0"));
                if (IsShowPatientHealthFile)
                {
                    var str = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100010,"");
                    if (str.Split(';')[0].Equals("1"))
                    {
                        HealthFileName = str.Split(';')[2];
                    }
                    else
                    {
                        HealthFileName = "健康档案";
                    }
                }

                IsShowAreaTreatmentItemsInfo = !String.IsNullOrWhiteSpace(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100122,""));
                IsShowHealthHut = !String.IsNullOrWhiteSpace(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100123,""));
                if (IsShowHealthHut)
                {
                    var strHealthHut = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100123,"");
                    // Same format as the health-file parameter: "1" takes the caption from the
                    // third segment, and any other non-empty value uses the default.
                    if (strHealthHut.Split(';')[0].Equals("1"))
                    {
                        HealthHuName = strHealthHut.Split(';')[2];
                    }
                    else
                    {
                        HealthHuName = "增送";
                    }
                }
                IsShowZhuanZhen = !String.IsNullOrWhiteSpace(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100096, ""));
                // Any of these entries shows the smart-medical area even when its own parameter is
                // off.
                if (IsShowHealthHut || IsShowAreaTreatmentItemsInfo || IsShowPatientHealthFile || IsShowZhuanZhen)
                {
                    IsShowSmartMedical = true;
                }

                IsShowYiShiTong = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100204, "0"));
                if (IsShowYiShiTong)
                {
                    CancleType = "05";
                    OverType = "05";
                }
                HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100010, "");
                DoctorText = "";
                DoctorSqlParam = $"{RenneZa.His.Common.His.his.HospitalCode}_yyjb";

                InitCallingDisplay();
                // IsUseCalling is read only after InitCallingDisplay has run, so this line must
                // stay below it.
                IsUseCallAndJZ = IsCalledJieZhen && IsUseCalling;
                result = await this.QueryPatientList("");
                BindPatientList(result);
                // Only hospital codes with this prefix get these tabs and InitPw. A null
                // HospitalCode throws here.
                IsShowTabHGuid = RenneZa.His.Common.His.his.HospitalCode.StartsWith("310027");
                IsShowTabPFlow = RenneZa.His.Common.His.his.HospitalCode.StartsWith("310027");
                if (RenneZa.His.Common.His.his.HospitalCode.StartsWith("310027"))
                {
                    InitPw();
                }
                InitPwDrugHistoryData();
                //科大讯飞初始化
                IFlytekPlug.Init();
                //医工通智语问诊
                MCService.New(ModuleUtil.YGT_YSWN)?.PostLoginInfo(0);
                //体检报告
                var isJWReport = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100362, "0", false);
                // This is reset first, so it is true only after JWSysPlug.Init returns without
                // error.
                IsShowJWReport = false;
                if (!string.IsNullOrWhiteSpace(isJWReport) && "1".Equals(isJWReport.Split(';')[0]))
                {
                    JWSysPlug.Init();
                    IsShowJWReport = true;
                }
                //健康体检报告初始化
                var isJKSys = HisModule.HisParam(ModuleUtil.MODULE_ID, HisSysParam.SYS_PA_100363, "0", false);
                if (!string.IsNullOrWhiteSpace(isJKSys) && "1".Equals(isJKSys.Split(';')[0]))
                {
                    JKSysPlug.Init();
                }
                //医保初始化
                JudgeIsEnableCRB();

                // 平台初始化
                MellaTixPlug.Init();

            }
            catch (Exception ex)
            {
                // An exception skips every later step, including the plug-in initialisations.
                WdWinUtils.Alert("门诊诊疗系统_门诊医生工作站界面加载异常:" + ex.Message, types: "错误");
            }
            finally
            {
                this.Loading?.Hide();
            }
        }
#endif

        #endregion
    }
}
