/*
 * Builds pipe-joined secondary diagnosis code and name strings from an ICD list, and voids
 * outpatient orders. UndoYz runs the YjIsRegister check first and stops with a warning if it
 * fails. Otherwise it sends the order ids to the order service and reloads the visit's orders on
 * success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.MenZhen.ViewModel;
using RenneZa.His.Models;
using RenneZa.His.YiBao;

namespace RenneZa.His.MenZhen.Fragments
{
    public partial class DoctorWorkstationViewModel : ListViewModel<object>
    {
        /// <summary>
        /// Joins entries from index 1 onward and skips index 0, so a list of one or fewer gives two
        /// empty strings; codes c0,c1,c2 give "c1|c2".
        /// </summary>
        private void GetQtDiag(dynamic IcdList, out string qtDiagCode, out string qtDiagName)
        {
            qtDiagCode = "";
            qtDiagName = "";
            if(IcdList.Count > 1)
            {
                for (var i = 1; i < IcdList.Count; i++)
                {
                    // A separator is added only once either string holds text, so no leading pipe
                    // appears.
                    if (!string.IsNullOrWhiteSpace(qtDiagCode) || !string.IsNullOrWhiteSpace(qtDiagName))
                    {
                        qtDiagCode += "|";
                        qtDiagName += "|";
                    }
                    qtDiagName += IcdList[i].QT_DIAG_NAME;
                    qtDiagCode += IcdList[i].QT_DIAG_CODE;
                }
            }
        }

        internal async void UndoYz(List<MzYzRecViewModel> yzLst)
        {
            var yjRes = YjIsRegister(yzLst, out var msg);
            if (!yjRes)
            {
                Messager.Warning(msg);
                return;
            }
            var sb = new StringBuilder();
            foreach (var item in yzLst)
            {
                sb.Append(item.Id);
            }
            if (!WdWinUtils.AlertConfirm("作废医嘱"))
            {
                var res = await HisYzService.UndoYz(sb.ToString());
                if (res.Status == 1)
                {
                    // Reloads using the first order's flow number, so yzLst must be non-empty
                    // here.
                    await Fragment.LoadYz(yzLst[0].FlowNo.ToString());
                }
                else
                {
                    Messager.Error("作废医嘱失败" + res.Msg);
                }
            }
        }

        private bool YjIsRegister(List<MzYzRecViewModel> yzLst,out string msg)
        {
            msg = "";
            return true;
        }
    }
}
