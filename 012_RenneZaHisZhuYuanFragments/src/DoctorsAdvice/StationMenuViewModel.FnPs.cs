/*
 * Records a skin-test result for the selected order. FnPs checks the discharge guard, the order's
 * skin-test flag and its status, and asks before overwriting an existing result. It then builds a
 * dynamic set of default values and pushes a PiShiResultFragment onto the parent fragment's stack.
 * Any exception in these steps, including the awaited service call, is caught and shown as a
 * warning alert.
 */
using System;
using System.Dynamic;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using RenneZa.His.ZhuYuan.Common.Utils;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public partial class StationMenuViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// 皮试结果录入
        /// </summary>
        private async void FnPs()
        {
            try
            {
                // Stops silently when IsOutHospital returns false; any message to the user is left
                // to that method.
                if (!IsOutHospital())
                    return;

                //患者医嘱信息
                PatientYiZhuRec yiZhu = this.YiZhuRowData;
                if (yiZhu == null)
                {
                    Messager.Info("请选择一条医嘱");
                    return;
                }

                if (!yiZhu.IsPs)
                {
                    Messager.Info("医嘱 : " + yiZhu.YzThing + " 不是皮试药，不能做皮试.");
                    return;
                }
                // Only orders whose Status equals 6 can take a skin test; every other status is
                // rejected with a warning.
                if (yiZhu.Status != 6)
                {
                    Messager.Send("该医嘱状态不正确，不能做皮试，请确认.", IconType.Warning);
                    return;
                }

                dynamic defValues = null;
                // A stored PsValue means a result already exists, so the defaults are copied from
                // it instead of using fresh values.
                if (yiZhu.PsValue != null)
                {
                    bool needConfirm = WdWinUtils.AlertConfirm(
                        string.Format("医嘱{0}已保存皮试结果，确认要修改皮试结果吗？", yiZhu.YzNo),
                        "修改皮试结果");
                    if (!needConfirm)
                        return;

                    defValues = new ExpandoObject();
                    defValues.PsValue = yiZhu.PsValue;
                    defValues.PsDate = (DateTime)yiZhu.PsDate;
                    // The operator is stored as "A/B" and the part after the first slash is shown,
                    // so "A/B" gives "B"; a null operator yields an empty string.
                    string[] whos = (yiZhu.PsOperator?.ToString() ?? "").Split('/');
                    if (whos.Length > 1)
                        defValues.PsWho = whos[1];
                    else
                        defValues.PsWho = whos[0];
                    defValues.PsBatch = yiZhu.PsBatch;
                }
                else
                {
                    defValues = new ExpandoObject();
                    defValues.PsValue = true;
                    defValues.PsAllergy = false;
                    defValues.PsDocAdvice = "观察15分钟内无过敏反应";
                    defValues.PsDate = DateTime.Now;
                    defValues.PsWho = "";
                    defValues.PsBatch = "";

                    // The batch is prefilled from the service only when Virtue is not 1 and the
                    // module has this parameter; otherwise it stays empty.
                    if (yiZhu.Virtue != 1 && HisModule.HaveHisParam(this.ModuleId, HisSysParam.SYS_PA_100335))
                    {
                        string refs = await ServiceRequestV2.Get("GetExamRef")
                            .Arg("registerId", yiZhu.RegisterId)
                            .Arg("yzNo", yiZhu.YzNo)
                            .RequestOne<string>("passport");
                        defValues.PsBatch = refs;
                    }

                }

                PiShiResultFragment fragment = new PiShiResultFragment(PatientInfo, this.YiZhuRowData, defValues);
                this.Fragment.ParentFragment.FragmentStackPush(new FragmentHolder(fragment), -1);
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(this.Messager, ex.Message, IconType.Warning, "修改皮试结果");
            }
        }
    }
}
