/*
 * Cancels the insurance settlement of the patient selected in DuiZhangViewModel, after guard
 * checks and a yes/no confirmation. The registration type picks one of two branches: a
 * YBMenZhenPatient is passed to MenZhenJieSuanRefund, or a YBZhuYuanPatient is passed to
 * ZhuYuanJieSuanRefund and then ZhuYuanDengJiUndo. On success YBStatus becomes DelSaleHead.C2,
 * which the entry guard rejects, so the same patient cannot go through this twice in a row.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using Newtonsoft.Json.Linq;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Interface;
using RenneZa.Common.Constant;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.LiaoNing
{
    public partial class HuaXinYbPlug : YBBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        void OnDuiZhangJieSuanRefundCommand(object obj)
        {
            // patient is dynamic, so its members are bound at run time, and this read and the
            // guards below run outside the try block.
            dynamic patient = DuiZhangViewModel.YBPatient;
            if (patient == null || DelSaleHead.C2.Equals(patient.YBStatus))
            {
                DuiZhangViewModel.ShowErrorMsg("请选中要退款的患者.", IconType.Error);
                return;
            }

            // Only a PayFlag equal to the string "1" gets past this check.
            if (!"1".Equals(patient.PayFlag))
            {
                DuiZhangViewModel.ShowErrorMsg("这个患者没有医保ID或没有做结算, 不能进行微信退款.", IconType.Error);
                return;
            }

            // The looked-up display name is used in both the confirmation prompt and the error
            // message below.
            var name = GetFieldValueByKey("YBRegType", patient.YBRegType);
            if (WdWinUtils.AskYesNo($"确定要取消患者[{name}]的结算, 并进行微信退款?", "退款确认") != MessageBoxResult.Yes)
                return;

            try
            {
                // This setup runs before the type check, so it also happens when neither branch
                // matches.
                InitYbDuiZhang();
                if (DelSaleHead.B1.Equals(patient.YBRegType))
                {
                    var refund = new YBMenZhenPatient();
                    refund.YBJieSuanId = patient.YBJieSuanId;
                    refund.YiBaoDjId = patient.YiBaoId;
                    refund.GeRenCode = patient.GeRenCode;
                    refund.YBCenterCode = "";
                    MenZhenJieSuanRefund(refund);
                    // The status changes only after the refund call returns; if the call throws,
                    // YBStatus keeps its old value and the refund can be tried again.
                    patient.YBStatus = DelSaleHead.C2;
                }
                else if ("住院登记".Equals(patient.YBRegType))
                {
                    var refund = new YBZhuYuanPatient();
                    refund.YiBaoId = patient.YiBaoId;
                    refund.YBJieSuanId = patient.YBJieSuanId;
                    refund.YiBaoPatientId = patient.GeRenCode;
                    refund["YBCenterCode"] = "";
                    ZhuYuanJieSuanRefund(refund);
                    // The settlement refund must come before the registration undo, and both calls
                    // receive the same refund object.
                    ZhuYuanDengJiUndo(refund);
                    patient.YBStatus = DelSaleHead.C2;
                }
                else
                {
                    DuiZhangViewModel.ShowErrorMsg($"这个患者没有医保登记类型[{patient.YBRegType}, {name}]或没有做结算, 不能进行微信退款.", IconType.Error);
                    return;
                }
            }
            catch (Exception exp)
            {
                // The shown message includes the exception's stack trace.
                DuiZhangViewModel.ShowErrorMsg("医保退款失败: " + exp.Message + "\r\n" + exp.StackTrace, IconType.Error);
            }
        }
    }
}
