/*
 * Prepares the doctor's-order editor for one inpatient. It waits for the local HIS cache, then
 * builds the lookup maps the editor binds to, such as routes, frequencies, departments, units and
 * item types. It also reads module parameters into feature flags, stores the patient and mode, and
 * asks the service whether the current doctor is consulting on this patient. Any failure is caught
 * and shown as a single warning. The patient's existing orders are loaded separately through
 * initYzData.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client;
using RenneZa.His.ZhuYuan.Common.Utils;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuEditViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// stationType decides both the ConsultTypePatient fallback and whether the department
        /// check at the end runs.
        /// </summary>
        public async Task init(ZhuYuanRegisterInfo patientInfo, bool isAdd, int stationType)
        {
            try
            {
                // Every cache read below depends on this wait finishing first, so it must stay at
                // the top.
                await HisLocalCacheUtil.WaitCacheLoaded(Loading);
                YiZhuTypeDatas = ZhuYuanUtils.YiZhuTypeExtDatas;
                YiZhuStateDatas = ZhuYuanUtils.YiZhuStateDatas;
                JiJiaTypeDatas = ZhuYuanUtils.JiJiaTypeDatas;
                ItemTypeDatas = ZhuYuanUtils.ItemType;
                GyTuJinDatas = HisLocalCacheUtil.LoadHowGiveData(true);
                // ToDictionary throws on a duplicate key, and the catch block turns that into the
                // generic init warning.
                GyTuJinMap = GyTuJinDatas.ToDictionary(x => (object)x.Value("cHowId"), x => (object)x.Value("cHowName"));
                GeiYaoPinLvDatas = HisLocalCacheUtil.LoadGiveRateData(true);
                GyPinLvMap = GeiYaoPinLvDatas.ToDictionary(x => (object)x.Value("cGiveCode"), x => (object)x.Value("cGiveName"));
                // A row with no Enabled value counts as enabled, because the null is replaced by
                // "1". The full GeiYaoPinLvDatas list still backs GyPinLvMap, so disabled
                // frequencies can still be shown by name.
                GyPinLvDatas = GeiYaoPinLvDatas.FindAll(p => (p.Value("Enabled") ?? "1").Equals("1"));
                IList<dynamic> ReceiveDeptList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
                ReceiveDeptDatas = ReceiveDeptList.ToDictionary(d => (object)((object)d).Value("Id"), d => (object)((object)d).Value("Name"));


                // 加载医嘱字段设置
                ZyYzShowOnceCount = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100001, "0", "1");
                ZyYzShowSpecialUse = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100310, "0", "1");
                IsAllowSubZt = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100277, "0", "0");
                IsCheckYpInfo = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100344, "0", "1");
                var itemType = await ServiceRequestV2.Get("zy.yz.loadItemType")
                    .Arg("itemCode", "218")
                    .RequestList<GyDictYzType>("1.0");
                YiZhuItemType = itemType.ToDictionary(x => (object)x.ItemCode, x => (object)x.ItemName);
                YiZhuItemTypeExt = itemType.ToDictionary(x => (object)x.ItemCode, x => (object)x.Value("ExtData"));
                // The "1" key is added after the service result, so Add throws if the service
                // already returned that code.
                YiZhuItemTypeExt.Add("1", "1");

                // 加载计量单位 
                var JiLiangUtilList = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Project_Unit);
                JiLiangUtilDatas = JiLiangUtilList.ToDictionary(d => (object)((object)d).Value("Id"), d => (object)((object)d).Value("TypeName"));
                // Gives PatientYiZhuRec the same unit map the editor uses.
                PatientYiZhuRec.JiLiangUtilDatas = JiLiangUtilDatas;

                BabyYzDatas = new Dictionary<dynamic, object>
                {
                    { "1", "杯" },
                    { "0", "次" },
                    { "218", "路径" },
                    { "232", "串" },
                    { "246", "次组" },
                    { "394", "毫克" }
                };

                // 加载所有医嘱
                OpenYiZhuDatas = HisLocalCacheUtil.YiZhuDatasForPatient("218", patientInfo.AgeYear.ToString(), patientInfo.Sex);
                OpenYiZhuViewDatas = OpenYiZhuDatas;

                IsFirstAllDay = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100047, "0", "1");
                IsGiveAlert = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100190, "0", "1");
                AddYiJiByWindow = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100125, "0", "0");
                YaoPinDatas = HisLocalCacheUtil.YaoPinDatas();

                KuCunDatas = HisLocalCacheUtil.KuCunCacheData(false);

                IsAddOrEdit = isAdd;
                PatientInfo = patientInfo;
                NewYzRowFocus = true;
                DoctorZtDatas = HisLocalCacheUtil.LoadGroupData("YZZT");
                // Hides the loading indicator before the consult request below, so that request
                // runs with no indicator. The finally block hides it again either way.
                Loading?.Hide();

                // Pasting orders is offered only while StationMenuDoctorUtil.YzModelDatas holds at
                // least one entry.
                IsPasteYiZhuData = StationMenuDoctorUtil.YzModelDatas.Count > 0;

                var feeSetting = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100249, "1");//费用设置
                if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100142, "0", "1"))
                {
                    // The flag is true when feeSetting is exactly "1", or when it contains the
                    // current DoctorId wrapped in SplitText on both sides. If parameter 100142 is
                    // off, the flag keeps whatever value it already had.
                    IsChangeFareOfShouShu = "1".Equals(feeSetting) || feeSetting.Contains(SysConstant.SplitText + His.Common.His.his.DoctorId + SysConstant.SplitText);
                }
                if (HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100222, "0", "1")) // 诊疗项目
                {
                    IsChangeFareOfZhenLiao = "1".Equals(feeSetting) || feeSetting.Contains(SysConstant.SplitText + His.Common.His.his.DoctorId + SysConstant.SplitText);
                }
                IsDelGroupItem = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100165, "0");
                IsSyncPinLvValue = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100177, "0");
                IsCtrlTransfusionSpeed = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100221, "0", "0");
                IsCheckYjPart = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100275, "0", "1");
                // The default passed to HaveHisParam depends on whether HospitalCode starts with
                // "32113".
                IsShowCountryYbInfo = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100203, His.Common.His.his.HospitalCode.StartsWith("32113") ? "0" : "1", "1");
                ZyDoctorZhuTuo = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100247, "");
                IsYbSelfFunded = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100300, "0", "1");

                var pWYaoPinSQ = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100351, "1,7,16,17,18,19,99");
                // Each SplitText in the parameter is replaced with ",". Outer commas are trimmed
                // and then added back once on each side. With the default, the result is
                // ",1,7,16,17,18,19,99,", so a search for ",7," cannot match inside "17".
                OpenDrugWayCodes = "," + pWYaoPinSQ.Replace(SysConstant.SplitText, ",").Trim(',') + ",";
                int stationEnabled = stationType == 3 ? 2 : 0;
                bool isConsult = await ServiceRequestV2.Get("CL2_Consult.IsCurrentDoctorConsult")
                                    .Arg("snId", patientInfo.RegisterId)
                                    .Arg("deptId", His.Common.His.his.DepartmentId)
                                    .RequestOne<bool>("1.0");
                // 会诊患者1，护理站和医护工作站0，医生工作站转科申请2
                ConsultTypePatient = isConsult ? 1 : stationEnabled;
                // Only stations below 3 check the department. A non-consulting doctor from a
                // department other than EnterDeptId gets an alert, and the fragment closes.
                if (stationType < 3)
                {
                    if (!patientInfo.EnterDeptId.Equals(His.Common.His.his.DepartmentId) && !isConsult)
                    {
                        WdWinUtils.Alert("请先登入上级医师管患者！", "错误");
                        Fragment.Close();
                    }
                }
            }
            catch (Exception)
            {
                // Any exception from the steps above stops the remaining setup and shows only this
                // message.
                Messager?.Warning("初始化医嘱数据失败，请重启客户端或联系系统维护人员");
            }
            finally
            {
                Loading?.Hide();
            }
        }
        /// <summary>
        /// Loads the patient's saved orders through ZhuYuanUtils into YiZhuDatas. It reuses Loading
        /// for progress and touches none of the state set in init.
        /// </summary>
        public async Task initYzData(string patientCode)
        {
            YiZhuDatas = await ZhuYuanUtils.LoadPatientYiZhuRecs(Loading, patientCode, 1, true);
        }
    }
}
