/*
 * Prepares the cost-detail upload screen on load. It waits for the local HIS cache, then fills the
 * lookup maps behind the filters and display columns: statuses, dispense type, service items,
 * users, departments, insurance types, doctors and sex. It also derives the hospital city and
 * gives the user map to a new GzOrgYbCostUpload before starting the data load. All steps run in
 * one async delegate, so a failure at any step shows an error, and the wait message is cleared
 * either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Models;
using RenneZa.Common.Fragments;
using Renneza.Service.Client;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Plug;
using RenneZa.His.YiBao.Plug.GuiZhou;
using RenneZa.His.YiBao.Plug.HeiLongJiang;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        public void OnLoaded()
        {
            // The async delegate is invoked at once and not awaited, so OnLoaded returns
            // immediately and exceptions cannot reach the caller; the try/catch inside is what
            // handles them.
            new Action(async delegate
            {
                WaitMessage = "正在加载页面数据";
                try
                {
                    // The cache queries below read the local cache, so they must come after this
                    // wait.
                    await HisLocalCacheUtil.WaitCacheLoaded();
                    IsYjEnable = true;
                    // 医嘱状态
                    UpdateStatusMap = new Dictionary<object, object>
                    {
                        { "", "全部" },
                        { CostDetailPatch.STATUS_SUCCESS, "审核成功" },
                        { CostDetailPatch.STATUS_FAIL, "审核失败" },
                    };
                    // The empty string matches the "全部" key, so no status filter is preselected.
                    UpdateStatus = "";
                    // 执行来源
                    TypeMap = new Dictionary<object, object>
                    {
                        { CostDetailPatch.STATUS_FAIL, "退药" },
                        { "1", "发药" },
                    };
                    // "1" preselects the 发药 entry.
                    Type = "1";
                    // 服务项目
                    ServiceMap = new Dictionary<object, object>
                        {
                            {"全部", "全部"},
                            {"protocol", "发药通知接口"},
                            {"authentication", "基本身份识别"},
                            {"cataloguing", "药品注册"},
                            {"backspace", "冲正"},
                            {"Preexamine", "就诊登记"},
                            {"cancelPreexamine", "就诊冲正"},
                            {"validatePreexamin", "入院认定"},
                            {"cancelvalidate", "入院认定冲正"},
                            {"MedicalCheck", "门诊特药特病申报"},
                            {"ChgPt", "人员慢病变更"},
                            {"checkBlack", "医疗黑名单校对"},
                            {"querySpecialCase", "医保特殊人员信息查询"},
                            {"createregister", "入出转"},
                            {"obtain", "门诊费用明细发送"},
                            {"paymentObtain", "门诊费用明细下载"},
                            {"paymentFeeReverse", "门诊费用冲正"},
                            {"MakeMainPrice", "homepath_id生成（申报分割为：病案上报、入院确认、过程确认）"},
                            {"outReturn", "出院回传确认单 费用发送"},
                            {"inReversal", "住院费用冲正回传"},
                            {"financialStaging", "市医保住院结算单信息生成"},
                            {"submitOutReturnCommitFile", "商城病例备案"},
                            {"patientSettlementInfoTransfer", "市医保结算单信息流转回传"},
                            {"GovernmentInformationServices", "政务服务列表"},
                            {"ItemMatch", "省医保诊疗项目目录通用校验"},
                            {"medicineMatch", "省医保药品目录通用校验"}
                        };
                    ServiceUploadStatusMap = new Dictionary<object, object>{
                        {CostDetailPatch.STATUS_SUCCESS, "成功"},
                        {CostDetailPatch.STATUS_FAIL, "失败"}
                    };
                    // ToDictionary throws on a duplicate Id; that exception goes to the catch
                    // below and skips the remaining setup, including the data load.
                    UserMap = LocalCachedQuery<CachedUser>.New().Query().ToDictionary(r => (object)r.Id, r => (object)r.Name);
                    var departments = LocalCachedQuery<CachedDepartment>
                               .New()
                               .Where("HospitalCode", Common.His.his.HospitalCode)
                               .Query();
                    // Inserted at index 0 so the "全部" entry with Id 0 is the first department in
                    // the map.
                    departments.Insert(0, new CachedDepartment() { Id = 0, Name = "全部" });
                    KeShiMap = departments.ToDictionary(r => (object)r.Id, r => (object)r.Name);
                    KeShiId = "";
                    var enableYbIds = new HashSet<string> { GzOrgYbPlug.ID.ToString(), RaldaVioYbPlug.ID.ToString() };
                    // 医保类别
                    var costTypes = (List<object>)HisLocalCacheUtil.HospitalYiBaoDatas() ?? new List<object>();
                    // Only the GzOrg and RaldaVio insurance types are kept. Each entry needs a
                    // string Id property, or the reflection cast throws.
                    costTypes = costTypes.FindAll(r => enableYbIds.Contains((string)r.GetType().GetProperty("Id").GetValue(r)));
                    // Keys and values are read by reflection, so every remaining entry also needs
                    // a Name property.
                    CostTypeMap = costTypes?.ToDictionary(r => r.GetType().GetProperty("Id").GetValue(r), r => r.GetType().GetProperty("Name").GetValue(r));
                    // Defaults to the Id of the first remaining insurance type, read through
                    // dynamic; with no entries left, the selection is the empty string.
                    CostType = costTypes.Count > 0 ? ((dynamic)costTypes[0]).Id : "";
                    var doctors = HisLocalCacheUtil.LoadDoctorList(Common.His.his.HospitalCode);
                    DoctorMap = doctors.ToDictionary(r => (object)r.Id, r => (object)r.Name);
                    // If the Sex dictionary lookup returns null, SexMap is set to null rather than
                    // to an empty map.
                    SexMap = HisLocalCacheUtil.LoadBaseDict("Sex")?.ToDictionary(r => (object)r.Code, r => (object)r.Name);
                    if (!string.IsNullOrEmpty(Common.His.his.HospitalAddress))
                    {
                        var array = Common.His.his.HospitalAddress.Split('#');
                        if (array.Length > 1)
                        {
                            // Only the first two '#'-separated segments are joined, with no
                            // separator, so "A#B#C" gives "AB"; an address without '#' leaves
                            // HospitalCity unchanged.
                            HospitalCity = array[0] + array[1];
                        }
                    }
                    GzOrgYbCostUpload = new GzOrgYbCostUpload();
                    // The uploader is given the same user map instance that was built above.
                    GzOrgYbCostUpload.UserMap = UserMap;
                    // Called last so that the filter defaults and the uploader are set before
                    // loading starts.
                    GoLoadDataAsync();
                }
                catch (Exception e)
                {
                    // Shown for a failure in any step above; values assigned before the failure
                    // are kept.
                    ShowErrorMsg("加载页面数据失败：" + e.Message, IconType.Error);
                }
                finally
                {
                    // Clears the loading message after both success and failure.
                    WaitMessage = null;
                }
            })();
        }
    }
}
