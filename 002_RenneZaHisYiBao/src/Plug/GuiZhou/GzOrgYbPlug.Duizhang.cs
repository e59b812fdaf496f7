/*
 * Reverses a reconciled medical-insurance settlement for the patient record selected in the
 * reconciliation view model. The record must have a non-empty amount and status "1", and the user
 * must confirm. After confirmation, InitYbDuiZhang runs, and then the record's visit type chooses
 * a path. An outpatient record gets a settlement refund. An inpatient record gets a settlement
 * refund followed by a registration undo. Any exception is shown to the user with its stack trace.
 */
using System;
using System.Windows;
using System.Runtime.CompilerServices;

using RenneZa.Common.Constant;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public partial class GzOrgYbPlug : YBBase
    {
        /// <summary>
        /// 对账  结算退费
        /// </summary>
        /// <param name="obj"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnDuiZhangJieSuanRefundCommand(object obj)
        {

            dynamic pazt = DuiZhangViewModel.YBPatient;

            if (pazt == null || "".Equals(pazt.金额))
            {
                DuiZhangViewModel.ShowErrorMsg("请先修改后再对账", IconType.Error);
                return;
            }

            // Only status "1" passes; any other status stops before anything is reversed.
            if (!"1".Equals(pazt.状态))
            {
                DuiZhangViewModel.ShowErrorMsg("修改后才能对账", IconType.Error);

                return;
            }

            // The looked-up visit-type label is used only for display, in the confirmation prompt
            // and the unsupported-type message.
            object typeName = GetFieldValueByKey("就诊类型", pazt.类型);

            if (WdWinUtils.AskYesNo(string.Format("对账患者类型【{0}】，确认继续?", typeName), "确认") != MessageBoxResult.Yes)
            {
                return;
            }

            try
            {
                InitYbDuiZhang();

                if ("门诊".Equals(pazt.类型))
                {

                    YBMenZhenPatient zwatient_tk = new YBMenZhenPatient();
                    zwatient_tk.YBJieSuanId = pazt.医保结算ID; //医保结算ID
                    zwatient_tk.YiBaoDjId = pazt.医保登记号;  //医保登记号
                    zwatient_tk.GeRenCode = pazt.个人编号;  //个人编号
                    zwatient_tk.YBCenterCode = "";

                    MenZhenJieSuanRefund(zwatient_tk);

                    // The amount is cleared only if the refund returned without throwing, so a
                    // second run on this record hits the empty-amount check.
                    pazt.金额 = "";
                }
                else if ("住院".Equals(pazt.类型))
                {

                    YBZhuYuanPatient patx = new YBZhuYuanPatient();
                    patx.YiBaoId = pazt.医保登记号;  //医保登记号
                    patx.YBJieSuanId = pazt.医保结算ID; //医保结算ID
                    patx.YiBaoPatientId = pazt.个人编号;  //个人编号
                    patx["金额"] = "";   //住院需要清掉金额

                    // If this refund throws, the registration undo below is skipped and the catch
                    // reports the failure.
                    ZhuYuanJieSuanRefund(patx);

                    // 最后撤销登记

                    ZhuYuanDengJiUndo(patx);

                    pazt.金额 = "";
                }
                else
                {
                    // InitYbDuiZhang has already run by this point, but nothing is refunded.
                    DuiZhangViewModel.ShowErrorMsg(string.Format("患者类型【{0}】{1}不支持对账", (object)pazt.类型, typeName), IconType.Error);
                }
            }
            catch (Exception ex)
            {
                DuiZhangViewModel.ShowErrorMsg("对账失败，原因:" + ex.Message + ", " + ex.StackTrace, IconType.Error);
            }
        }
    }
}
