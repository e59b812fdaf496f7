/*
 * Loads settlement records for the reconciliation panel: it blocks reconciliation, queries the
 * service with the dates and types chosen in the view model, marks each record with
 * ApplyCheckResult, and may drop records with repeated Ids. It then fills the patient list, clears
 * both result lists, and copies the filters and summed amounts into the panel. Reconciliation is
 * re-enabled only after every step succeeds; any exception shows its message and leaves it
 * blocked.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Interface;
using RenneZa.His.YiBao.Model;
using RenneZa.Api.V2.His.Api;

#endregion

namespace RenneZa.His.YiBao.Plug.GuiZhou
{
    public sealed partial class GzWelriRenYbPlug : YBBase
    {
        
        private async void DuiZhangBtn_Click()
        {
            try
            {
                // Stays false if any later step throws, so reconciliation cannot start on partial
                // data.
                DuiZhangPanelVM.CanDoDuiZhang = false;
                // Begin is cut to midnight and End is moved to the last second of its day, so the
                // range includes the whole end day.
                var query = new Dictionary<string, object>
                {
                    ["HospitalCode"] = Common.His.his.HospitalCode,
                    [nameof(ID)] = ID,
                    [nameof(DuiZhangViewModel.InsureType)] = DuiZhangViewModel.InsureType,
                    ["client"] = "His",
                    [nameof(DuiZhangViewModel.QingSuanType)] = DuiZhangViewModel.QingSuanType,
                    [nameof(DuiZhangViewModel.Begin)] = DuiZhangViewModel.Begin?.Date,
                    [nameof(DuiZhangViewModel.End)] = DuiZhangViewModel.End?.Date.AddDays(1).AddSeconds(-1),
                    [nameof(DuiZhangViewModel.GuiShuType)] = DuiZhangViewModel.GuiShuType
                };
                var datas = await GzOrgYbApi.ListDuiZhang(query);
                datas?.ForEach(ApplyCheckResult);
                if (!DuiZhangViewModel.IsHaveRefund)
                {
                    // Without refunds, every record whose Id occurs more than once is removed, all
                    // copies included; an Id seen twice leaves neither.
                    var gp = datas.GroupBy(_ => (string)_.Id());
                    foreach (var g in gp)
                    {
                        if (g.Count() > 1)
                        {
                            foreach (var gg in g)
                            {
                                datas.Remove(gg);
                            }
                        }
                    }
                }
                DuiZhangViewModel.SetPatients(datas);
                DuiZhangViewModel.SetYBResultPatients(new List<dynamic>());
                DuiZhangViewModel.SetHisResultPatients(new List<dynamic>());

                DuiZhangPanelVM.INSUTYPE = DuiZhangViewModel.InsureType;
                DuiZhangPanelVM.CLR_TYPE = DuiZhangViewModel.QingSuanType;
                DuiZhangPanelVM.STMT_BEGNDATE = DuiZhangViewModel.Begin;
                DuiZhangPanelVM.STMT_ENDDATE = DuiZhangViewModel.End;
                // Each record's dynamic amounts are cast to decimal before summing, and the count
                // covers only the records left after filtering.
                DuiZhangPanelVM.MEDFEE_SUMAMT = datas.Select(_ => (decimal)_.A57()).Sum();
                DuiZhangPanelVM.FUND_PAY_SUMAMT = datas.Select(_ => (decimal)_.AD9()).Sum();
                DuiZhangPanelVM.ACCT_PAY = datas.Select(_ => (decimal)_.H9dd()).Sum();
                DuiZhangPanelVM.FIXMEDINS_SETL_CNT = datas.Count();
                DuiZhangPanelVM.SETL_OPTINS = Common.His.his.YBCenterCode;
                DuiZhangPanelVM.CanDoDuiZhang = true;
                DuiZhangViewModel.ShowErrorMsg("获取详情成功，可以对账！", IconType.Success);
            }
            catch (Exception e)
            {
                DuiZhangViewModel.ShowErrorMsg("获取详情失败，原因：" + e.Message, IconType.Error);
            }
        }
    }
}
