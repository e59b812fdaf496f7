using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Windows;
using System.Windows.Controls;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Models;
using RenneZa.His.YiBao;
using RenneZa.ThirdParty.Api;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class PatientBLHomeExportFgmVM : ListViewModel<object>
    {
#if false // another version's cost summing: reads a unit price and an insurer code (RecPrice, InsCode) the program's PatientCostRec does not have; nothing calls it
        /// <summary>
        /// 转换为湖南花钱明细，根据费用
        /// 4140 西医治疗费
        /// 4150 西药费
        /// 4110 中成药费
        /// 4130 中草药费
        /// </summary>
        private decimal BuildHQMSCost(List<PatientCostRec> pCostList, IDictionary<string, object> detail)
        {
            decimal cost = 0;
            decimal otherCost = 0;
            // Every key from "1" to "28" is set to zero first. The export then always finds all 28
            // categories, even when the list is empty or no record matches.
            detail["1"] = 0m;
            detail["2"] = 0m;
            detail["3"] = 0m;
            detail["4"] = 0m;
            detail["5"] = 0m;
            detail["6"] = 0m;
            detail["7"] = 0m;
            detail["8"] = 0m;
            detail["9"] = 0m;
            detail["10"] = 0m;
            detail["11"] = 0m;
            detail["12"] = 0m;
            detail["13"] = 0m;
            detail["14"] = 0m;
            detail["15"] = 0m;
            detail["16"] = 0m;
            detail["17"] = 0m;
            detail["18"] = 0m;
            detail["19"] = 0m;
            detail["20"] = 0m;
            detail["21"] = 0m;
            detail["22"] = 0m;
            detail["23"] = 0m;
            detail["24"] = 0m;
            detail["25"] = 0m;
            detail["26"] = 0m;
            detail["27"] = 0m;
            detail["28"] = 0m;
            pCostList.ForEach(s =>
            {
                // The line amount is unit price times quantity, e.g. 2.5 × 4 = 10.
                var cost1 = s.RecPrice * s.Quantity;
                // Only the exact codes 4140, 4150, 4110 and 4130 pick a numbered category. Any
                // other code, null included, is added to otherCost.
                if (s.InsCode == "4140")
                {
                    detail["1"] = cost1;
                }
                else if (s.InsCode == "4150")
                {
                    detail["2"] = cost1;
                }
                else if (s.InsCode == "4110")
                {
                    detail["3"] = cost1;
                }
                else if (s.InsCode == "4130")
                {
                    detail["4"] = cost1;
                }
                else
                {
                    otherCost += cost1;
                }
                // Every record adds to the returned total, whatever its InsCode.
                cost += cost1;
            });
            // 其他费
            detail["4"] = otherCost;
            return cost;
        }
#endif

        private void OnCopyDipApiAddressCommand(object obj)
        {
            // The command does nothing unless the copy option is shown.
            if (!IsShowCopyDipApiAddress)
            {
                return;
            }
            string addr = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100260, "", false);
            // The copied text holds the hospital code and the address read from the parameter, on
            // separate lines.
            string msg = "医院代码：" + His.Common.His.his.HospitalCode + ",\nDIP上传API：" + addr;
            Clipboard.SetText(msg);
            ShowErrorMsg("已经复制到剪切板!\n" + msg, IconType.Info);
        }

        private void OnGxDipMgrCommand(object obj)
        {
            var fgm =  RenneZa.ThirdParty.Interface.GxDip.GxDipApi.NewMgrFgm();
            Fragment.FragmentPushTab(fgm, "医保数据管理");
        }

#if false // written against another client (GxApi.His_10120, ErrorItem, BadResultException, HomePageUploadFgm, FragmentPushHidden, a patInfo in no file); the settings command runs the program's settings dialog EditSettingsDialog (PatientBLHomeExportFgmVM.DoAction.cs)
        private async void OnSettingsCommand(object obj)
        {
            ErrorItem item = default;
            try
            {
                Loading.Show();
                // Idle runs on both the success path and the BadResultException path, so the
                // loading state is cleared before any message appears.
                item = await GxApi.His_10120(patInfo.PatId);
                Loading.Hide();
            }
            catch (BadResultException)
            {
                Loading.Hide();
                ShowErrorMsg(GxApi.LastError);
                return;
            }
            // A null result counts as a failed request. Any Flag other than "0" is shown as an
            // error using ErrText.
            if (item == null)
            {
                ShowErrorMsg(Constant.MsgInfo.REQUEST_FAIL);
                return;
            }
            else if (item.Flag != "0")
            {
                ShowErrorMsg(item.ErrText);
                return;
            }
            // On success, Value carries the upload page address, which opens as a hidden fragment.
            var url = item.Value;
            var fgm = new HomePageUploadFgm(url);
            Fragment.FragmentPushHidden(fgm);
        }
#endif
    }
}
