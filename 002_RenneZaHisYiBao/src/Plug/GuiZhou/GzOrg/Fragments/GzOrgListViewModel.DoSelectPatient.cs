/*
 * Takes the selected record's child records that have a Biz1 of zero or less and a positive RecId,
 * asks the user to confirm, then sends each one in turn through GzOrgYbApi.DeleteTracingCode. A
 * call that fails is counted rather than ending the loop. Afterwards it reports the total and
 * successful counts and clears the record's children.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenneZa.Api.V2.His.Api;
using RenneZa.Common.Fragments;
using RenneZa.Common.Interfaces;
using RenneZa.His.Common;

namespace RenneZa.His.YiBao.Plug.GuiZhou.GzOrg.Fragments
{
    public partial class GzOrgListViewModel : ListViewModel<object>
    {
        private async void DoSelectPatient()
        {
            dynamic patient = Patient;
            dynamic selectedRec = SelectedRec;

            if (selectedRec == null || selectedRec.RecId == 1 || selectedRec.RecId == 1)
            {
                ShowSuccessMsg("没有选中任何记录");
                return;
            }

            // A null Children list becomes an empty list, so the count check below covers both
            // cases.
            var records = (List<object>)selectedRec.Children ?? new List<object>();

            if (records.Count <= 0)
            {
                ShowSuccessMsg("当前疫情防控记录没有任何子记录，操作中断");
                return;
            }

            var found = records.FindAll(a => ((dynamic)a)?.Biz1 <= 0 && ((dynamic)a).RecId > 0);

            if (found.Count == 0)
            {
                ShowSuccessMsg("当前疫情防控记录的子记录已经全部上传过了，操作中断");
                return;
            }

            if (!WdWinUtils.WinConfirm($"一共有 {found.Count} 条子记录可以上传，确定开始批量上传？ ",
                "防疫记录批量上传"))
            {
                return;
            }

            // Successes are derived as found minus failures: 5 found with 2 throwing calls reports
            // 3 succeeded.
            var errorCount = 0;
            var i = 1;

            foreach (dynamic rec in found)
            {
                // i is incremented after it is formatted, so the first message shows 1 of N.
                MgrPanelVm.Loading?.Show($"正在上传第[{i++}/{found.Count}]条记录");

                try
                {
                    var extModel = new Dictionary<string, object>();
                    extModel.Add("PatientCode", patient.PatientCode);
                    extModel.Add("QtCode", rec.QtCode);
                    // Appending an empty string turns a null MiscConfig into an empty string
                    // instead of null.
                    extModel.Add("PatientName", rec.MiscConfig + "");
                    extModel.Add("Address", rec.Address);
                    extModel.Add("Remark", rec.Remark);
                    await GzOrgYbApi.DeleteTracingCode(extModel);
                }
                catch (Exception)
                {
                    errorCount++;
                }
            }

            MgrPanelVm.Loading?.Hide();
            ShowSuccessMsg($"上传完成，共 {found.Count} 条记录，成功上传 {found.Count - errorCount} 条记录");

            ((dynamic)SelectedRec).Children = null;
            // Assigning the property to itself runs its setter again after Children has been
            // cleared.
            SelectedRec = SelectedRec;
        }
    }
}
