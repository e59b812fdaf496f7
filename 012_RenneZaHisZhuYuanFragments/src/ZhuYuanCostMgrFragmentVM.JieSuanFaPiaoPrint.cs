/*
 * Runs the settlement actions for one inpatient cost record: printing a cancellation slip for a
 * prepaid deposit or refund, starting settlement, and printing the settlement invoice. Settlement
 * checks the user's right, the audit flag and a second audit check. It then sends
 * medical-insurance patients to ZhuYuanJieSuanLoop and opens a self-pay settlement fragment for
 * everyone else. Invoice printing is static, takes the cost domain lookups as a parameter and
 * returns an error message rather than showing it. The instance wrapper shows any message it gets
 * back as a warning.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.Model;
using RenneZa.His.YiBao.Util;
using RenneZa.His.ZhuYuan.Api;
using RenneZa.His.ZhuYuan.Common.Utils;
using RenneZa.His.ZhuYuan.Fragments.Cost;

namespace RenneZa.His.ZhuYuan.Fragments
{
    using His = RenneZa.His.Common.His;

    /// <summary>
    /// 病人结算查询 视图类
    /// </summary>
    public partial class ZhuYuanCostMgrFragmentVM : ModalViewModel
    {
        /// <summary>
        /// 撤销结算
        /// </summary>
        public async void ContextAuditClickExecuteIng(PatientCostModel cost, bool preview)
        {
            // A slip can only be produced for a record whose IsSettlement is exactly 1.
            if (cost.IsSettlement != 1)
            {
                ShowErrorMsg("该病人目前未结算，不能执行该操作", IconType.Error);
                return;
            }
            // When both amounts are zero there is nothing to cancel; otherwise the label and
            // amount below follow LeaveJiaoNa whenever it is positive.
            if (cost.LeaveJiaoNa == 0 && cost.LeaveRefund == 0)
            {
                ShowErrorMsg("该病人不存在预交金信息，不能执行该操作", IconType.Error);
                return;
            }
            try
            {                
                var moduleVersionId = HisModule.HisReport(PatientCostQueryFgm.MODULE_ID, "CostCancel", "");
                // For example, LeaveJiaoNa 500 gives the label 预交金撤销单 with amount 500, while
                // LeaveJiaoNa 0 and LeaveRefund 200 give 预退金撤销单 with 200. Department and cashier
                // fall back to an empty string and the current user name when their ids are not in
                // the maps.
                var dataSource = new Dictionary<string, object>
                {
                    { "label", ((cost.LeaveJiaoNa > 0) ? "预交金撤销单" : "预退金撤销单" )},
                    { "hospital", His.his.HospitalName},
                    { "name", cost.Name },
                    { "idno",  cost.IdNo},
                    { "kehushi",  Domain.KeShiMap.ContainsKey(cost.LeaveDeptId) ? Domain.KeShiMap[ cost.LeaveDeptId ] : "" },
                    { "zyCode",  cost.ZyCode },
                    { "enterTime",  cost.EnterTime },
                    { "leaveTime",  cost.LeaveTime },
                    { "auditTime",  cost.SettlementTime },
                    { "amount",  (cost.LeaveJiaoNa > 0) ? cost.LeaveJiaoNa : cost.LeaveRefund },
                    { "cashier",  Domain.UserMap.ContainsKey(cost.SettlementPersonId) ? Domain.UserMap[ cost.SettlementPersonId ] : His.his.UserName },
                };

                // The preview flag is passed straight through, so the same data serves both
                // preview and direct printing.
                await ReportHelper.PrintAsync(moduleVersionId, dataSource, preview);                
            }
            catch (Exception ex)
            {
                // The method is async void, so any exception must be handled here; otherwise it
                // would never reach a caller.
                ShowErrorMsg("预览打印出错：" + ex.Message, IconType.Error);
                return;
            }
        }

        /// <summary>
        /// 病人结算
        /// </summary>
        /// <param name="isOnlyYuJieSuan"></param>
        public async void AuditClickExecute(bool isOnlyYuJieSuan)
        {
            // The permission check comes before any state is read, so users without the right see
            // only this alert.
            if (!His.HaveRight(HisSysRight.SYS_Right_5000000018))
            {
                WdWinUtils.Alert("缺少结算病人权限", "无权限");
               
                return;
            }

            var patientCost = Cost;
            // isHaveYuji starts as the audit flag and is narrowed below by the second check.
            bool isHaveYuji = patientCost.IsAudit.GetValueOrDefault();
            // A pre-settlement request may go on without an audit, but a full settlement may not.
            if (!patientCost.IsAudit.GetValueOrDefault() && !isOnlyYuJieSuan)
            {
                ShowErrorMsg("病人尚未审核，无法结算", IconType.Error);
                return;
            }

            try
            {
                var isSuccess = await CheckJieSuanAudit2nd(patientCost);
                // isHaveYuji is true only when the record is audited and the second check passes.
                // For example, a pre-settlement of an audited record whose check fails continues
                // with isHaveYuji false.
                isHaveYuji = isHaveYuji && isSuccess;
                if (!isOnlyYuJieSuan && !isSuccess)
                {
                    ShowErrorMsg("病人费用没有进行审核或已失效，无法结算", IconType.Error);
                    return;
                }
            }
            catch (Exception e)
            {
                ShowErrorMsg("审核二级验证出错:" + e.Message, IconType.Error);
                return;
            }


            //医保病人结算
            if (YBCommUtil.IsYbPatient(patientCost.MedicalTypeCode.Value))
            {
                // Insurance patients are handled entirely by the settlement loop, and the self-pay
                // fragment is never built for them.
                ZhuYuanJieSuanLoop(patientCost, isOnlyYuJieSuan, isHaveYuji);
                return;
            }
            var fgm = new ZiFeiJieSuanFgm();
            // A full settlement only reaches this line when isHaveYuji is true, so
            // pre-settlement-only mode is possible only for a pre-settlement request on a record
            // that is not fully audited and checked.
            fgm.Model.IsOnlyYuJieSuan = !isHaveYuji;
            // The module title replaces the fragment's own title only for pre-settlement requests.
            fgm.Model.Title = isOnlyYuJieSuan ? Constant.ModuleTitle.HIS_ZY_PATIENT_JIE_SUAN : fgm.Model.Title;
            fgm.Model.PatientInfo = patientCost;
            fgm.Model.Domain = Domain;

            //结算完成后需要自动退出
            fgm.ClosedEventAction = () =>
            {
                // On close, the fragment is pushed again through a holder built without the false
                // argument that the initial push uses.
                Fragment.FragmentStackPush(new FragmentHolder(fgm), -1);
            };

            try
            {
                // Init runs before the fragment is pushed, so a failed initialisation never shows
                // a half-loaded screen.
                await fgm.Model.Init();
            }
            catch (Exception e)
            {
                ShowErrorMsg("病人数据初始化出错，可能已经结算:" + e.Message, IconType.Error);
                return;
            }
            

            Fragment.FragmentStackPush(new FragmentHolder(fgm, false), -1);
        }

        public async void PatientCostManageJieSuanFaPiaoPrintClickExecuteIng(PatientCostModel cost, bool isPreview)
        {
            // An empty or null result means the invoice printed or the user cancelled the invoice
            // dialog.
            var msg = await JieSuanFaPiaoPrint(Domain, cost, isPreview);
            if (!string.IsNullOrEmpty(msg))
            {
                ShowErrorMsg(msg, IconType.Warning);
            }
        }

        /// <summary>
        /// 结算发票打印
        /// </summary>
        /// <param name="cost"></param>
        /// <param name="isPreview"></param>
        public static async Task<string> JieSuanFaPiaoPrint(CostDomain domain, PatientCostModel cost, bool isPreview)
        {
            // Returns a message instead of printing for unsettled records.
            if (cost.IsSettlement != 1)
            {
                return "该病人尚未结算";
            }
            try
            {
                //发票
                if (!string.IsNullOrEmpty(cost.InvoiceNo) && His.his.IsInvoiceEnable)
                {
                    //预发票更换模式
                    var fgm = new FaPiaoPrintFgm();
                    // Sets up the dialog for invoice type 2, with the current invoice number as
                    // the old one.
                    fgm.Model.PiaoJuTitle = "住院预发票";
                    fgm.Model.FaPiaoType = 2; //住院预发票
                    fgm.Model.OldPiaoJuNo = cost.InvoiceNo;
                    var dialog = new FragmentDialog(fgm);
                    // Cancelling the dialog ends the method with null, so nothing prints and no
                    // warning is shown. Confirming without a new number keeps the old invoice.
                    if (dialog.ShowDialog() == true)
                    {
                        //使用新票据
                        if (fgm.Model.IsUseNewNo)
                        {
                            // Int64.Parse throws on a non-numeric invoice number, and the catch
                            // below turns that into the returned message.
                            await GyInvoiceUseRecApi.NewInvoice(
                                    cost.RegisterId,
                                    2,
                                    cost.InvoiceNo,
                                    fgm.Model.PiaoJuNo,
                                    Int64.Parse(fgm.Model.PiaoJuFaPiaoNo),
                                    false);
                            
                            // The passed-in model keeps the replacement number after the call.
                            cost.InvoiceNo = fgm.Model.PiaoJuNo;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }

                string jueSuanFaPiaoDepartName;
                // The leave department is used when present; otherwise the admission department is
                // used. Unlike the cancellation slip, neither lookup has a ContainsKey fallback.
                if (!string.IsNullOrEmpty(cost.LeaveDeptId))
                {
                    jueSuanFaPiaoDepartName = domain.KeShiMap[cost.LeaveDeptId].ToString();
                }
                else
                {
                    jueSuanFaPiaoDepartName = domain.KeShiMap[cost.EnterDeptId].ToString();
                }

                //打印结算发票
                await ZhuYuanPrintUtil.PrintFaPiao(cost.RegisterId,
                    cost.ZyCode,
                    cost.EnterTime?.ToString("yyyy-MM-dd HH:mm:ss"), 
                    cost.LeaveTime?.ToString("yyyy-MM-dd HH:mm:ss"),
                    cost.Name,
                    domain.SexMap[cost.Sex].ToString(),
                    cost.YiLiaoIdNo,
                    cost.IdNo,
                    cost.BedNo,
                    domain.PatientCostTypeMap[cost.MedicalTypeCode.ToString()].ToString(),
                    cost.Days.ToString(),
                    jueSuanFaPiaoDepartName,
                    isPreview,
                    "住院结算发票", cost.Remark, cost.MedicalTypeCode.Value, cost.YbRegisterCode,
                    cost.EmpName,
                    new string[10], "");
            }
            catch (Exception e)
            {
                // Every failure, including lookups and the print call, is returned as text for the
                // caller to display.
                return "结算发票打印出错：" + e.Message;
            }

            return null;
        }
    }
}
