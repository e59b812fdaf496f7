using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.Controls.ViewModel;
using RenneZa.Emr.Main.Commons;
using RenneZa.His.Common;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Util;
using RenneZa.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.Cost
{
    using His = RenneZa.His.Common.His;
    public partial class PatientCostQueryFgmVM : ModalViewModel
    {
        /// <summary>
        /// Runs as async void, so nothing above can catch its errors. Every failure is shown here
        /// as one error message, and the wait message is always cleared in finally.
        /// </summary>
        public async void DoLoaded()
        {
            try
            {
                var res = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.GetPatientCost(His.his.HospitalCode, ZhuYuanNo);
                PatientInfo = res;
                //是否隐藏登记日期
                IsHiddenCreateDate = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100285, "0", "1", false);
                var xiangmudanwei = await RenneZa.Api.V2.His.Api.BaseUnitApi.List(His.his.HospitalCode);
                XiangMuDanWeiMap = xiangmudanwei.ToDictionary(o => (object)o.Id, o => (object)o.Name);
                UseTracingCode = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100322, "0", "1", false);
                // Status "0" and "2" share the same label.
                SettlementStatusMap = new Dictionary<object, object>
                {
                    {"1","结算锁"},
                    {"0",DataDictionary.HzxxSettleType.Fy},
                    {"2",DataDictionary.HzxxSettleType.Fy},
                };
                Domain = new CostDomain();
                await Domain.DoctorMapInit();
                Domain.SexMapInit();
                await Domain.KeShiMapInit();
                Domain.PatientCostTypeMapInit();
                await Domain.UserMapInit();
                await Domain.UserAccountMapInit();


                // The entry department name is cleared first and only filled when the id is found
                // in the department map.
                PatientInfo.EnterDeptName = "";
                if (!string.IsNullOrEmpty(PatientInfo.EnterDeptId) && Domain.KeShiMap.ContainsKey(PatientInfo.EnterDeptId))
                {
                    PatientInfo.EnterDeptName = Domain.KeShiMap[PatientInfo.EnterDeptId].ToString();
                }
                if (!string.IsNullOrEmpty(PatientInfo.LeaveDeptId) && Domain.KeShiMap.ContainsKey(PatientInfo.LeaveDeptId))
                {
                    PatientInfo.LeaveDeptName = Domain.KeShiMap[PatientInfo.LeaveDeptId].ToString();
                }
                // A missing insurance type becomes 0. The map lookup and the later
                // MedicalTypeCode.Value reads then never hit null.
                PatientInfo.MedicalTypeCode = PatientInfo.MedicalTypeCode ?? 0;
                if (Domain.PatientCostTypeMap.ContainsKey(PatientInfo.MedicalTypeCode?.ToString()))
                {
                    PatientInfo.MedicalTypeName = Domain.PatientCostTypeMap[PatientInfo.MedicalTypeCode.ToString()].ToString();
                }
                // Throws when the patient has no admission time. The catch below reports it as a
                // load error.
                this.Begin = PatientInfo.EnterTime.Value;
                // An unsettled stay uses tomorrow as the end of the range, so charges posted later
                // today still fall inside it.
                this.End = PatientInfo.SettlementTime ?? DateTime.Now.AddDays(1);

                PatientInfoText = string.Format("姓名：{0}， 余额：{1}元， 押金：{2}元。", PatientInfo.Name, PatientInfo.Money, PatientInfo.Deposit.GetValueOrDefault());

                PatientCost = PatientInfo;
                var days = 1;
                // An audited stay counts days up to LeaveTime, which must then have a value.
                // Otherwise it counts up to now.
                if (PatientCost.IsAudit == true)
                {
                    days = EmrCommon.BuildRuYuanDays(PatientCost.EnterTime.Value, PatientCost.LeaveTime.Value);
                }
                else
                {
                    days = EmrCommon.BuildRuYuanDays(PatientCost.EnterTime.Value, DateTime.Now);
                }
                PatientCost.Days = days;
                var ids = new List<int>();
                ids.Add(PatientCost.MedicalTypeCode.Value);
                // Marshals the menu and title update onto the UI thread.
                Application.Current.Dispatcher.Invoke(new Action(() => PatientCostMenuAndtitleStatusBlock(ids)));

                List<WDMenuItemViewModel> menu = null;
                // A settled self-pay patient gets an empty menu rather than null, so no insurance
                // actions are offered.
                if (PatientCost.IsSettlement == 1 && YBCommUtil.IsZiFei(PatientCost.MedicalTypeCode.Value))
                {
                    menu = new List<WDMenuItemViewModel>();
                }
                else
                {
                    menu = YBService.CreateMenu(PatientCost.MedicalTypeCode.GetValueOrDefault(), ZhuYuanCostMgrFragmentVM.BuildYBPatient(Domain, PatientCost), OnYiBaoCallback, YBPanelVM);
                }
                PatientCostMenu = menu;
                // Not awaited, so its failures are handled inside LoadData itself.
                LoadData(QueryType);

            }
            catch (Exception ex)
            {
                ShowErrorMsg("获取信息出错，" + ex.Message, IconType.Error);
            }
            finally
            {
                WaitMessage = null;
            }
        }
#if false // another version: the English view kinds (All, YaoFang, FeiYong, ChuFang, TieKa, YiBao) on routes and list-page members no part has (ZyRegisterInfoApi.GetPatientCostList/ZyCostStaticsListByTypeAsync/ZyCostListByPkidAndDateAsync, MedicineCostApi, DoYiBaoAction, DataResult, BtnTypeList, Keyword, ZyCostList); it also sets QueryType, whose setter calls LoadData again. The page's view kinds (the constructor's 逐日明细 …) are loaded by .10's LoadData
        public async void LoadData(CostQueryType queryType)
        {
            // The view is recorded before fetching, so it stays selected even if the fetch fails.
            QueryType = queryType;
            try
            {
                var condition = new
                {
                    Keyword = Keyword,
                    StartDate = PatientCost.EnterTime,
                    EndDate = DateTime.Now,
                    QueryType = queryType,
                    RegisterInfoId = PatientCost.PkId,
                };
                List<object> data = null;
                WaitMessage = "正在获取数据，请稍后....";
                switch (queryType)
                {
                    case CostQueryType.All:
                        {
                            
                            // Begin and End must both be set here, or the cast throws.
                            data = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.GetPatientCostList(His.his.HospitalCode, Keyword, PatientCost.PkId, PatientCostMedicationType, (DateTime)Begin, (DateTime)End);
                            break;
                        }
                    case CostQueryType.YaoFang:
                        {
                            var dz = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.ZyCostStaticsListByTypeAsync(His.his.HospitalCode, PatientCost.PkId, "0");
                            SearchMedicineCategoryType();
                            data = dz.Cast<object>().ToList();
                            break;
                        }
                    case CostQueryType.FeiYong:
                        {
                            var dz = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.ZyCostStaticsListByTypeAsync(His.his.HospitalCode, PatientCost.PkId, "1");
                            data = dz.Cast<object>().ToList();
                            break;
                        }
                    case CostQueryType.ChuFang:
                        {
                            data = await RenneZa.Api.V2.His.Api.ZyRegisterInfoApi.ZyCostListByPkidAndDateAsync(His.his.HospitalCode, PatientCost.PkId, PatientCostMedicationType, (DateTime)Begin, (DateTime)End);
                            break;
                        }
                    case CostQueryType.TieKa:
                        {
                            data = await RenneZa.Api.V2.His.Api.MedicineCostApi.ZyMedicineCostListAsync(ZhuYuanNo);
                            break;
                        }
                    case CostQueryType.YiBao:
                        {
                            // The insurance bill query can move the range, and the callback writes
                            // the new bounds back into Begin and End.
                            data = (await DoYiBaoAction(YBPatient, YBBillEnum.QueryBill, args =>
                            {
                                Begin = args.Begin;
                                End = args.End;
                            })).Cast<object>().ToList();
                            break;
                        }
                }
                switch (queryType)
                {
                    case CostQueryType.All:
                    case CostQueryType.YaoFang:
                    case CostQueryType.FeiYong:
                    case CostQueryType.ChuFang:

                        // Only rows whose ZhuYuanNo matches this patient are kept. The cast fails
                        // if these views return anything other than ZyCostList rows, and the catch
                        // reports that.
                        DataResult = PatientCost == null ? data : data.Cast<ZyCostList>().Where(o => o.ZhuYuanNo == PatientCost.ZhuyuanNo).ToList();
                        break;
                    default:
                        DataResult = data;
                        break;
                }
                // Once the stay is settled, the action buttons are hidden. For any other state
                // they are shown again.
                if (PatientCost != null && PatientCost.IsSettlement == 1)
                {
                    BtnTypeList?.ForEach(o => o.Visibility = false);
                }
                else
                {
                    BtnTypeList?.ForEach(o => o.Visibility = true);
                }
                WaitMessage = null;
            }
            catch (Exception e)
            {
                ShowMessageError("PatientCostQueryFgmVM::LoadData", e.Message, "", true);
                WaitMessage = null;
            }
            finally
            {
                WaitMessage = null;
            }
        }
#endif
    }
}
