/*
 * Helper members for the upload-settings view model. Two accessors return the code field of
 * diagnosis and surgery records. BuildYbPanel creates a context panel for the given ids and places
 * it in the fragment. ApplyNodeConfig titles a settings fragment and loads stored JSON into a
 * node. SaveConfigAsync saves ConfigJson as a system parameter and copies it into the in-memory
 * parameter table. ExecuteSubmit runs the work and closes the dialog only if the work succeeds.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Transactions;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using BribeFen.TDataDriver;
using RenneZa.Api;
using RenneZa.Common;
using RenneZa.Common.Fragments;
using RenneZa.Common.Model;
using RenneZa.His.Common;
using RenneZa.Emr.Models;

using RenneZa.His.Models;
using RenneZa.His.Models.Db;

using RenneZa.His.YiBao.Model;
using RenneZa.His.YiBao.Service;
using RenneZa.Api.V2.His.Api;
using RenneZa.His.YiBao.Plug.HeiLongJiang.Fragments;
using RenneZa.Api.V2;
using RenneZa.His.Models.View;

namespace RenneZa.His.YiBao.Fragments
{
    public partial class UploadCostDetailToFenlaZoMgrFgmVM : ListViewModel<object>, IYbProcessMessage
    {
        private static string GetIcdCode(YBDiagnosis d)
        {
            return d.ICDCode;
        }

        private static string GetSurgeryCode(YBSurgery s)
        {
            return s.Code;
        }

        private void BuildYbPanel(List<int> ids)
        {
            YBContextPanel item = YBService.CreateYbContextPanel(ids, null);
            YBPanelVM = item.Model;
            // Clearing before adding keeps a single panel in the container; with no Fragment the
            // view model is still replaced but nothing is shown.
            Fragment?.ybPanel.Children.Clear();
            Fragment?.ybPanel.Children.Add(item);
        }

        private void ApplyNodeConfig(EditUploadSettingsFgm fgm, string configJson, DataNode node)
        {
            fgm.Model.Title = node.Name;
            // A null or empty config leaves the node's current data as it is.
            if (!string.IsNullOrEmpty(configJson))
            {
                node.FillData(JsonConvert.DeserializeObject<ExpandoObject>(configJson));
            }
        }

        /// <summary>
        /// As async void, callers cannot await this, so success or failure is reported only through
        /// work.SubmitOk or SubmitFailed.
        /// </summary>
        private async void SaveConfigAsync(IDictionary<string, object> input, WorkDriver work)
        {
            try
            {
                string text = JsonConvert.SerializeObject(input["ConfigJson"]);
                await RenneZa.Api.V2.His.Api.GyParameterApi.Save(new GyParameter
                {
                    Id = HisSysParam.SYS_PA_100324,
                    HospitalCode = Common.His.his.HospitalCode,
                    SysName = "骨科总一 - 中南智慧健康提高结算价格",
                    SysValue = text,
                    SysExplain = "是否中南智慧健康提高结算价格"
                });
                // This runs only after Save completes; if Save throws, the cached parameter keeps
                // its old value.
                Common.His.his.SysParam[HisSysParam.SYS_PA_100324.ToString()] = text;
                WdWinUtils.Alert("保存成功", "提示");
                work.SubmitOk(null);
            }
            catch (Exception e)
            {
                work.SubmitFailed(e);
            }
        }

        private void ExecuteSubmit(WorkDriver work, FragmentDialogWindow dialog, ModalViewModel model)
        {
            try
            {
                // If the work throws, ResultOk is skipped, so the dialog stays open and the
                // message is shown.
                work.ExcuteWork(true);
                dialog.ResultOk();
            }
            catch (Exception e)
            {
                WdWinUtils.Alert(e.Message, "提示");
            }
        }
    }
}
