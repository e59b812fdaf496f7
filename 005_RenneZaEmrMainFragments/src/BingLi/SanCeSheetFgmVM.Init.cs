/*
 * Sets up the view model for a per-patient sheet once. It derives the date range and a day-count
 * label from the admission and discharge dates, then reads the print mode, paper size and field
 * labels from system parameters and configuration. It then loads the test-time dictionary
 * asynchronously, sets IsInited and calls LoadData. If the dictionary comes back null or empty, a
 * warning is shown and TestTimeList is cleared before IsInited is set, so a later Init call runs
 * the whole setup again.
 */
using HC.View;
using Newtonsoft.Json;
using RenneZa.Api.V2.Emr;
using RenneZa.Api.V2.Emr.Api;
using RenneZa.Common;
using RenneZa.Common.Constant;
using RenneZa.Common.Controls;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Commons;
using RenneZa.Emr.Models;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.His.Common.Util;
using RenneZa.His.Models;
using RenneZa.His.Models.Model;
using RenneZa.ThirdParty.Api;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Timers;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Media;
using BribeFen;
using BribeFen.TDataWork;
using BribeFen.TDataWork.Worker;
using Point = System.Drawing.Point;
using System.Windows.Input;
using Rg = System.Text.RegularExpressions.Regex;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    public partial class SanCeSheetFgmVM : ModalViewModel
    {
        /// <summary>
        /// Being async void, Init returns to its caller at the first await, and IsInited stays
        /// false until the dictionary has loaded.
        /// </summary>
        public async void Init()
        {
            if (IsInited)
            {
                return;
            }
            StartDate = PatientInDate;
            var thisDay = 1;
            // With a discharge date the range ends at discharge; otherwise the day count runs to
            // the current HIS date.
            if (PatientLeaveDate.HasValue)
            {
                thisDay = EmrCommon.BuildRuYuanDays(PatientInDate.Date, PatientLeaveDate.Value.Date);
                PatientInfoString = string.Format("本次第{0}日住院", thisDay);
                EndDate = PatientLeaveDate.Value;
            }
            else
            {
                thisDay = EmrCommon.BuildRuYuanDays(PatientInDate.Date, HisUtils.GetDate().Date);
                PatientInfoString = string.Format("本次{0}日住院", thisDay);
                // Today at 00:00 plus one day minus one second gives today at 23:59:59, so records
                // from the whole current day fall inside the range.
                EndDate = DateTime.Now.Date.AddDays(1).AddSeconds(-1);
            }
            //医疗机构规定:1-医疗机构i格式纸 0-医疗机构格式纸
            BPPrintMode = "1".Equals(HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100016, "", false)) ? "医疗机构i格式纸" : "医疗机构格式纸";
            //是否是A4的纸
            var isA4Paper = HisConfiguration.GetConfig(HisConfigItem.PRINT_PAPER_SIZE_IS_A4, "");
            // Only the exact value "1" selects A4; an empty or missing setting means not A4.
            IsPaper1A4 = !string.IsNullOrEmpty(isA4Paper) && "1".Equals(isA4Paper);
            //时段选择框
            var tmpTestTime = await DictTemperatureTestTimeApi.List(RenneZa.His.Common.His.his.HospitalCode);
            if (tmpTestTime == null || tmpTestTime.Count == 0)
            {
                ShowErrorMsg("字典加载异常，请联系管理员维护数据", IconType.Warning);
                TestTimeList = null;
                return;
            }
            TestTimeList = new ObservableCollection<DictTemperatureTestTime>(tmpTestTime);

            // The empty case returned above, so index 0 exists and the first test time becomes the
            // default selection.
            TestTime = TestTimeList[0].Id;
            P0Name = "体温";
            P1Name = "脉搏";
            P2Name = "心率";
            P3Name = "疼痛";
            P4Name = "降温方式";
            P5Name = "事件";
            P6Name = "其他";
            P7Name = "无测";

            var reportFieldConfig = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100286, "", false);
            if (!string.IsNullOrEmpty(reportFieldConfig))
            {
                // The parameter is a JSON object keyed "P0" to "P7"; for example {"P1":"X"}
                // renames only P1Name and keeps the other defaults.
                var dict = JsonConvert.DeserializeObject<Dictionary<string, string>>(reportFieldConfig);
                foreach (var keyValuePair in dict)
                {
                    // Entries with an empty value are skipped, leaving that label at its default
                    // and out of FieldList.
                    if (string.IsNullOrEmpty(keyValuePair.Value))
                    {
                        continue;
                    }
                    var fieldName = keyValuePair.Value;
                    switch (keyValuePair.Key)
                    {
                        case "P0":
                            P0Name = fieldName;
                            break;
                        case "P1":
                            P1Name = fieldName;
                            break;
                        case "P2":
                            P2Name = fieldName;
                            break;
                        case "P3":
                            P3Name = fieldName;
                            break;
                        case "P4":
                            P4Name = fieldName;
                            break;
                        case "P5":
                            P5Name = fieldName;
                            break;
                        case "P6":
                            P6Name = fieldName;
                            break;
                        case "P7":
                            P7Name = fieldName;
                            break;
                    }
                    // Unknown keys change no label, but their non-empty value is still added to
                    // FieldList.
                    FieldList.Add(fieldName);
                }
                // Assigns a new list with the same items, so FieldList refers to a different
                // instance after the loop.
                FieldList = new List<string>(FieldList);
            }
            Last4Fields = HisModule.HisParam(ModuleId, HisSysParam.SYS_PA_100118, "", false);
            // When the parameter is unset, a built-in default text is used.
            if (string.IsNullOrEmpty(Last4Fields))
            {
                Last4Fields = "上次排便天数及临时医嘱腹泻";
            }
            // IsInited is set just before LoadData, so data is loaded only after all the setup
            // above has finished.
            IsInited = true;
            LoadData();
        }
    }
}
