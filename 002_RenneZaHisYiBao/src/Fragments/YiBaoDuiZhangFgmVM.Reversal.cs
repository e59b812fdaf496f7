/*
 * Reverses medical insurance settlements from the reconciliation view model, with one command for
 * the selected local settlement row and one for the selected remote reconciliation item. Each
 * handler checks the selection, builds a service from the parsed YBType and a new context from
 * YBPanelVM, then calls the matching reversal method. It shows an alert on success or the
 * exception message on failure.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;

using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao.Service;
using RenneZa.His.YiBao.Interface;
using System.Windows.Threading;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class YiBaoDuiZhangFgmVM : ModalViewModel
    {
        /// <summary>
        /// 医保冲正
        /// </summary>
        void OnCommandReversal(object obj)
        {
            // With no settlement row selected there is nothing to reverse, so it stops with an
            // error before any service call.
            if (SelYBResultItem == null)
            {
                ShowErrorMsg("请选择要冲正的结算信息");
                return;
            }

            // An empty f36 is treated as already reversed; f36 is also sent as the settlement
            // operator, so the request never carries it empty.
            if (string.IsNullOrEmpty(SelYBResultItem.f36))
            {
                ShowErrorMsg("已冲正,请重新选择要冲正的结算信息");
                return;
            }

            try
            {
                // Keys come from ConstantYB and values from the selected row, plus the
                // classification YBClassifyType.
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add(ConstantYB.定点医药机构编号, SelYBResultItem.f20);
                param.Add(ConstantYB.业务流水号, SelYBResultItem.f21);
                param.Add(ConstantYB.病历号, SelYBResultItem.BLH);
                param.Add(ConstantYB.结算经办人, SelYBResultItem.f36);
                param.Add(ConstantYB.结算手动操作标志, SelYBResultItem.f37);

                param.Add(ConstantYB.医保分类, YBClassifyType);
                // YBType must parse as an integer, or int.Parse throws into the catch; a null
                // YBPanelVM passes a null context.
                YBService.New(int.Parse(YBType), YBPanelVM?.NewContext(), true).Interface.Reversal(param);

                WdWinUtils.Alert("医保设置已经保存完成", "提示");
            }
            catch (Exception ex)
            {
                // Any failure, including the parse, shows its message in place of the success
                // alert.
                WdWinUtils.Alert(ex.Message, "提示");
            }
        }

        void OnCommandYDReversal(object obj)
        {
            if (YiDiDuiZhangItem == null)
            {
                ShowErrorMsg("请选择要冲正的结算信息");
                return;
            }
            try
            {
                // The whole selected item is passed; unlike the local reversal, no f36 check
                // blocks a repeat here.
                YBService.New(int.Parse(YBType), YBPanelVM?.NewContext(), true).Interface.YiDiReversal(YiDiDuiZhangItem);
                WdWinUtils.Alert("医保设置已经保存完成", "提示");
            }
            catch (Exception ex)
            {
                WdWinUtils.Alert(ex.Message, "提示");
            }
        }
    }
}
