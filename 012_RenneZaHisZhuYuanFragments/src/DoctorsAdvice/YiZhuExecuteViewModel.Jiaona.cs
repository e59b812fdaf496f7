/*
 * Part of the order-execution view model: a balance check run before orders are executed, and the
 * load handler that prepares the view's lookup data. Jiaona parses the amount to be charged and
 * applies rules only when module parameter SYS_PA_100278 is "0" and the user holds
 * SYS_Right_5000000012. It compares the patient's remaining balance after the charge with
 * advance-payment settings that are fetched once and kept in a static on His. OnLoaded fills
 * code-to-name dictionaries from the local cache and one service call, creates the commands and
 * sets the time window, with the loading indicator shown while it runs.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Renneza.Service.Client;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common;
using RenneZa.Common.Command;
using RenneZa.Common.Fragments;
using RenneZa.Common.Helper;
using RenneZa.Controls;
using RenneZa.Emr.Main;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.Base;
using RenneZa.His.Common.Enums;
using RenneZa.His.Common.HisCache;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Model;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class YiZhuExecuteViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Returns false when the register id is empty, the amount is not a decimal, the settings
        /// cannot be fetched, or a matching setting blocks execution. Otherwise it returns true,
        /// including when the user lacks the right.
        /// </summary>
        private async Task<bool> Jiaona(ZhuYuanRegisterInfo patientInfo, string money, int moduleId)
        {
            if (string.IsNullOrEmpty(patientInfo.RegisterId)) return false;

            // An amount that does not parse returns false without any alert.
            if (!decimal.TryParse(money, out decimal serverMoney)) return false;

            var data = patientInfo;
            // When the parameter is not "0", no check runs and the method returns true at the end.
            if (HisModule.HaveHisParam(moduleId, HisSysParam.SYS_PA_100278, "0"))
            {

                // Without this right the balance check is skipped and execution is allowed.
                if (!RenneZa.His.Common.His.HaveRight(HisSysRight.SYS_Right_5000000012)) return true;

                // The settings are static and shared by every caller. If the fetch fails they stay
                // null, so the next call tries again.
                if (RenneZa.His.Common.His.TabtsYjj == null)
                {
                    try
                    {
                        RenneZa.His.Common.His.TabtsYjj = await ZyAdvancePaymentConfApi.List(His.Common.His.his.HospitalCode);
                    }
                    catch (Exception)
                    {
                        WdWinUtils.Alert("获取预缴金设置失败", "提示");
                        return false;
                    }
                }

                // If LeftMoeny does not parse, caculateMoney stays 0, so serverTotal becomes the
                // negated charge.
                decimal.TryParse(data.LeftMoeny, out decimal caculateMoney);

                var prompt = "";

                // This is the balance left after the charge. For example, 500 − 120 gives 380.
                var serverTotal = caculateMoney - serverMoney;
                decimal standardMoney = 0;
                // Settings are checked in list order, and the first blocking match returns false.
                // A null or empty list lets execution through.
                foreach (var tabtsYjj in RenneZa.His.Common.His.TabtsYjj ?? new List<ZyAdvancePaymentConf>())
                {
                    // Each setting overwrites standardMoney. A null or unparsable MinMoney gives
                    // 0, and a setting with 0 never blocks.
                    decimal.TryParse(tabtsYjj.MinMoney?.ToString(), out standardMoney);
                    // Settings of this type match on the patient's medical type code. Every other
                    // type matches on the admitting department.
                    if ("医疗类别".Equals(tabtsYjj.Type.ToString()))
                    {
                        // This blocks only when the minimum is nonzero and above the remaining
                        // balance. For example, a minimum of 1000 against 380 blocks.
                        if ((data.MedicalTypeCode?.ToString() ?? "").Equals(tabtsYjj.TypeCode) && standardMoney != 0 && standardMoney > serverTotal)
                        {
                            if (standardMoney > 0)
                            {
                                // Inside this branch the minimum exceeds serverTotal, so the
                                // difference is negative. For example, 380 − 1000 = −620, which
                                // selects this first message.
                                if (serverTotal - standardMoney < 0)
                                {
                                    prompt = $"该票据的余额为{serverTotal}元时，不能出院结算";
                                }
                                else if (serverTotal < 0)
                                {
                                    prompt = $"医嘱执行失败-该病人已欠费{serverTotal}元";
                                }
                                else
                                {
                                    prompt = $"该票据的余额为{serverTotal}元时，不能出院结算，当票据余额大于{(serverTotal - standardMoney)}后才可执行";
                                }
                                // The alert shows the medical type, patient name, BedNo, the
                                // minimum and the chosen message.
                                WdWinUtils.Alert($"对不起，【{data.MedicalTypeName}】类型“{patientInfo.Name}”住院号：{patientInfo.BedNo}的病人，余额不足{standardMoney}元。{prompt}",
                                    "提示");
                            }
                            else
                            {
                                // A negative minimum reaches this branch only when it is still
                                // above the balance. For example, −200 against −350 blocks, and
                                // the alert shows 200.
                                if (serverTotal - standardMoney < 0)
                                {
                                    prompt = $"该票据的余额为{serverTotal}元时，不能出院结算";
                                }
                                else if (serverTotal < 0)
                                {
                                    prompt = $"医嘱执行失败-该病人已欠费{serverTotal}元";
                                }
                                else
                                {
                                    prompt = $"该票据的余额为{serverTotal}元时，不能出院结算，当票据余额大于{(serverTotal - standardMoney)}后才可执行";
                                }
                                WdWinUtils.Alert($"对不起，【{data.MedicalTypeName}】类型“{patientInfo.Name}”住院号：{patientInfo.BedNo}的病人，{Math.Abs(standardMoney)}。{prompt}",
                                    "提示");
                            }

                            // A blocking setting stops the loop whichever alert was shown.
                            return false;
                        }
                        else
                        {
                            // A medical-type setting that does not block is not tested against the
                            // department; the loop moves to the next setting.
                            continue;
                        }
                    }
                    else if (data.EnterDeptId.Equals(tabtsYjj.TypeCode) && standardMoney != 0 && standardMoney > serverTotal)
                    {
                        // Department settings follow the same positive and negative split as the
                        // medical-type branch, with differently worded alerts.
                        if (standardMoney > 0)
                        {
                            if ((serverTotal - standardMoney) < 0)
                            {
                                prompt = $"医嘱执行失败-该病人余额为不足";
                            }
                            else
                            {
                                // The "#,#0.00" format adds group separators and two decimals, so
                                // 1234.5 shows as "1,234.50".
                                prompt = $"医嘱执行失败-该病人余额为{serverTotal.ToString("#,#0.00")}元";
                            }
                            WdWinUtils.Alert($"对不起，【{data.EnterDeptName}】部门“{patientInfo.Name}”住院号：{patientInfo.BedNo}的病人，余额不足{standardMoney}元。该票据的余额为{(serverTotal - standardMoney)}元时，不能出院结算，{prompt}",
                                "提示");

                        }
                        else
                        {
                            if (serverTotal - standardMoney < 0)
                            {
                                prompt = $"医嘱执行失败-该病人余额为不足";
                            }
                            else
                            {
                                prompt = $"医嘱执行失败-该病人余额为{(serverTotal - standardMoney).ToString("#,#0.00")}元";
                            }
                            WdWinUtils.Alert($"对不起，【{data.EnterDeptName}】部门“{patientInfo.Name}”住院号：{patientInfo.BedNo}的病人，{Math.Abs(standardMoney)}。余额为{serverTotal}元，{prompt}",
                                "提示");

                        }

                        return false;
                    }
                }

                // No setting blocked, so execution may proceed.
                return true;
            }
            return true;
        }

        /// <summary>
        /// This is async void, so every failure has to be caught here. An exception at any step
        /// skips all later assignments, including the commands.
        /// </summary>
        internal async void OnLoaded(object obj)
        {
            try
            {
                Loading?.Show();

                YiZhuTypeDatas = ZhuYuanUtils.YiZhuTypeExtDatas;
                AutoFlag = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100023);
                List<object> list = HisLocalCacheUtil.LoadGroupData("dict_his7");
                // ToDictionary throws on a duplicate id. That exception lands in the catch below
                // and stops initialization at this point.
                TrueFalseDatas = list.ToDictionary(t => (object)t.Value("id"), t => (object)t.Value("name"));

                YiZhuStateDatas = ZhuYuanUtils.YiZhuStateDatas;

                var giveRates = HisLocalCacheUtil.LoadGiveRateData(true);
                // The full rate list is kept here, and a separate code-to-name map is built for
                // display.
                GyPinLvDatas = giveRates;
                GyPinLvMap = giveRates.ToDictionary(t => (object)t.Value("cGiveCode"), t => (object)t.Value("cGiveName"));


                var data = HisLocalCacheUtil.LoadHowGiveData(true);
                GyTuJinDatas = data.ToDictionary(t => (object)t.Value("cHowId"), t => (object)t.Value("cHowName"));

                JiJiaTypeDatas = ZhuYuanUtils.JiJiaTypeDatas;

                List<object> l = HisLocalCacheUtil.LoadTableData(HisLocalCacheUtil.Department);
                DeptDatas = l.ToDictionary(t => (object)t.Value("id"), t => (object)t.Value("name"));

                List<object> fareType = HisLocalCacheUtil.LoadTableData("dzfeeType");
                FareTypes = fareType.ToDictionary(t => (object)t.Value("CODE"), t => (object)t.Value("NAME"));

                // This list of order item types is requested from the "cache_server" service with
                // type_id 1. The await frees the UI thread while it loads.
                var dictYzTypes = await Renneza.Service.Client.ServiceRequestV2.Get("gyCache/queryYzTypes").Arg("type_id", "1").RequestList<GyDictYzType>("cache_server");
                var yzItemTypeExt = new Dictionary<object, object>();

                foreach (var dictYzType in dictYzTypes)
                {
                    var itemName = dictYzType.ItemName;
                    // Names are split on '-' and the second segment is kept, so "01-Oral" becomes
                    // "Oral" and "a-b-c" becomes "b". A name with no dash is kept whole.
                    var ss = itemName.Split('-');
                    var name = "";
                    if (ss.Length > 1)
                    {
                        name = ss[1];
                    }
                    else
                    {
                        name = itemName;
                    }

                    // Dictionary.Add throws on a duplicate ItemCode, which aborts the rest of
                    // initialization.
                    yzItemTypeExt.Add(dictYzType.ItemCode, name);
                }
                YiZhuItemTypeExt = yzItemTypeExt;



                CommandYiZhuExecute = new ActionCommand(o => ExecuteYizhuDo(), 500);
                // 单选框改变事件
                CommandSelectedRows = new ActionCommand(OnSelectedRows);
                CommandRowCheckChange = new ActionCommand(OnRowCheckedChange);

                CommandExit = new ActionCommand(Exit, 500);

                // The parameter defaults to "1". A value of 0 or an unparsable value shows up to
                // now; otherwise the end moves by that many days, for example 3 gives three days
                // ahead.
                if (int.TryParse(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100212, "1"), out int day))
                {
                    if (day == 0)
                    {
                        EndShowTime = DateTime.Now;
                    }
                    else
                    {
                        EndShowTime = DateTime.Now.AddDays(day);
                    }
                }
                else
                {
                    EndShowTime = DateTime.Now;
                }

                IsAuditExecute = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100301, "", "");

                IsStopNotExecuteYz = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100265, "", "");

                IsZtAddFrae = HisModule.HaveHisParam(ModuleId, HisSysParam.SYS_PA_100338, "", "1");


                // EndTime is the last second of today, 23:59:59.
                EndTime = DateTime.Now.Date.AddHours(23).AddMinutes(59).AddSeconds(59);
            }
            catch (Exception ex)
            {
                // Any failure during initialization is reported with its message, and the view
                // keeps whatever was already set.
                WdWinUtils.Alert("执行医嘱初始化异常：" + ex.Message, "提示");
            }
            finally
            {
                // The loading indicator is hidden whether loading succeeded or failed.
                Loading?.Hide();
            }
        }
    }
}
