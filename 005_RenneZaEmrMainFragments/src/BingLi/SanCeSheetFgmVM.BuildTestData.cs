/*
 * Turns one patient's temperature-sheet input into a PatientTemperatureSheet record, handles the
 * view model's dialog, search and field-settings commands, and converts between integers and
 * Chinese numeral text. BuildTestData writes event times through IntToDx, and DxToInt turns such
 * text back into a number by calling IntToDx on each candidate value. ShowCaldaBex sets
 * IsCaldaBex, and OnSearchCommand reads that flag to decide whether PageIndex is kept before it
 * calls OnPageCommand. OnFieldSettingsCommand finds a worker in a data-work project, builds its
 * context through NewContext and runs it.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Main.Fragments.BingLiSystemSettings;
using RenneZa.Emr.Models.Db;
using RenneZa.Emr.Models.Model;
using RenneZa.His.Common;
using RenneZa.BribeFen.Utils;
using Newtonsoft.Json.Linq;
using RenneZa.Emr.Main.Constant;

namespace RenneZa.Emr.Main.Fragments.BingLi
{
    /// <summary>
    /// SanCeSheetFgmVM
    /// </summary>
    public partial class SanCeSheetFgmVM: ModalViewModel
    {
        /// <summary>
        /// BuildTestData
        /// </summary>
        public static PatientTemperatureSheet BuildTestData(PatientBtModel testInfo)
        {
            // Both branches below fill the record, and the shared Id, operator and hospital fields
            // are set after them.
            PatientTemperatureSheet data = new PatientTemperatureSheet();
            //只有在正常录入体温单的状态下，表格内其他数据项才取值，否则全部置空，只有体温单信息
            if ("正常".Equals(testInfo.TestStatus))
            {
                //生成事件内容（自动生成）
                string evt = testInfo.EventName;
                // EventName is trimmed before the emptiness check, so it must not be null here.
                evt = evt.Trim();
                // An empty event name leaves evt empty, so EventContent is stored blank with no
                // time or remark.
                if (!string.IsNullOrEmpty(evt))
                {
                    // These two event kinds get the time written in Chinese numerals but never the
                    // remark. For example, hour 9 and minute 15 give "九点十五分".
                    if (evt.Equals(EmrSystemModuleNames.EmrTiWenDanEventNameTrans) || evt.Equals(EmrSystemModuleNames.EmrTiWenDanEventNameDaiShou))
                    {
                        evt = $"{evt}\r\n{IntToDx(testInfo.EventHour)}点{IntToDx(testInfo.EventMinute)}分";
                    }
                    else if (evt.Equals(EmrSystemModuleNames.EmrTiWenDanEventNameShouShu) || (  EmrSystem.EmrTiWenDanJoinShouSuDate == EmrEventProvider.EventProvider.EventDate && evt.Equals(EmrSystemModuleNames.EmrTiWenDanEventNameDaHuShi)))
                    {
                        // Surgery events, and the other named event when the join date matches the
                        // provider's event date, get no time. The remark goes on a new line only
                        // when it is non-empty.
                        evt += string.IsNullOrEmpty(testInfo.EventRemark) ? "" : $"\r\n{testInfo.EventRemark}";
                    }
                    else
                    {
                        // Any other event gets the time first and then the remark. For example,
                        // hour 14, minute 30 and remark "x" give the name, then "十四点三十分", then
                        // "x", each on its own line.
                        evt = $"{evt}\r\n{IntToDx(testInfo.EventHour)}点{IntToDx(testInfo.EventMinute)}分";
                        evt += string.IsNullOrEmpty(testInfo.EventRemark) ? "" : $"\r\n{testInfo.EventRemark}";
                    }
                    
                }

                // In the normal state the status text is cleared, so the record carries
                // measurements instead of a status.
                data.TestStatus = "";
                data.Bt = testInfo.Bt;
                data.JiangWenBt = testInfo.JiangWenBt;
                data.Pulse = testInfo.Pulse;
                data.Br = testInfo.Br;
                data.Hr = testInfo.Hr;
                data.Feces = testInfo.Feces;
                data.Urine = testInfo.Urine;
                data.SheZhi = testInfo.SheZhi;
                data.SheTai = testInfo.SheTai;
                data.MaiXiang = testInfo.MaiXiang;
                data.Sweat = testInfo.Sweat;
                data.Drink = testInfo.Drink;
                data.Food = testInfo.Food;
                // Blood pressure is blank when either BPLower or BPHigh is empty. BPLower "120" and
                // BPHigh "80" give "120/80", the stored order that SetBloodPressure reads back.
                data.Bp = string.IsNullOrEmpty(testInfo.BPLower) || string.IsNullOrEmpty(testInfo.BPHigh) ? "" : $"{testInfo.BPLower}/{testInfo.BPHigh}";
                data.Intake = testInfo.Intake;
                data.Output = testInfo.Output;
                data.Glu = testInfo.Glu;
                data.Weight = testInfo.Weight;
                data.Height = testInfo.Height;
                data.ImportantDrugs = testInfo.ImportantDrugs;
                data.EventContent = evt;
                data.AllergyMedicine = testInfo.AllergyMedicine;
                data.Remark = testInfo.Remark;
                data.SkinTest = testInfo.SkinTest;
                data.P0 = testInfo.P0;
                data.P1 = testInfo.P1;
                data.P2 = testInfo.P2;
                data.P3 = testInfo.P3;
                data.P4 = testInfo.P4;
                data.P5 = testInfo.P5;
                data.P6 = testInfo.P6;
                data.P7 = testInfo.P7;
            }
            else
            {
                // In any non-normal state only the status is kept. Measurements become null while
                // P0 to P7 become empty strings. ImportantDrugs and EventContent are not assigned
                // in this branch.
                data.TestStatus = testInfo.TestStatus;
                data.Bt = null;
                data.JiangWenBt = null;
                data.Pulse = null;
                data.Br = null;
                data.Hr = null;
                data.Feces = null;
                data.Urine = null;
                data.SheZhi = null;
                data.SheTai = null;
                data.MaiXiang = null;
                data.Sweat = null;
                data.Drink = null;
                data.Food = null;
                data.Bp = null;
                data.Intake = null;
                data.Output = null;
                data.Weight = null;
                data.Glu = null;
                data.Height = null;
                data.AllergyMedicine = null;
                data.Remark = null;
                data.SkinTest = null;
                data.P0 = "";
                data.P1 = "";
                data.P2 = "";
                data.P3 = "";
                data.P4 = "";
                data.P5 = "";
                data.P6 = "";
                data.P7 = "";
            }
            // Operdays is always reset to 0, and the record is stamped with the current time and
            // the logged-in user and hospital from His.his.
            data.Id = testInfo.Id;
            data.Operdays = 0;
            data.OpDate = DateTime.Now;
            data.OpUserId = global::RenneZa.His.Common.His.his.UserId;
            data.OpUserName = global::RenneZa.His.Common.His.his.UserName;
            data.HospCode = global::RenneZa.His.Common.His.his.HospitalCode;
            return data;
        }

        /// <summary>
        /// OnSelectBigCommand
        /// </summary>
        private void OnSelectBigCommand(object obj)
        {
            // The dialog starts from the current Feces text. Feces is replaced with the preview
            // text only when the dialog returns true, so a cancel leaves it unchanged.
            EditDaBianFgm fgm = new EditDaBianFgm();
            fgm.Model.SetData(TestInfo.Feces);
            FragmentDialog fgmWin = new FragmentDialog(fgm) {  };
            if (fgmWin.ShowDialog() == true)
            {
                TestInfo.Feces = fgm.Model.PreviewText;
            }
        }
        /// <summary>
        /// OnSearchCommand
        /// </summary>
        private void OnSearchCommand(object obj)
        {
            // Both dates are required. A missing one shows an error and leaves the paging state
            // untouched.
            if (SearchBegin == null || SearchEnd == null)
            {
                ShowErrorMsg("请输入正确的起始日期和结束日期！",Common.Constant.IconType.Error);
                return;
            }
            // Only the calendar date is kept, so the time of day does not change the day count.
            DateTime end = ((DateTime)SearchEnd).Date.AddHours(0).AddMinutes(0).AddSeconds(0);
            DateTime begin = ((DateTime)SearchBegin).Date.AddHours(0).AddMinutes(0).AddSeconds(0);
            TimeSpan ts = end.Subtract(begin);
            // One page per day, both ends included. For example, an end two days after the begin
            // gives ts.Days 2 and PageTotal 3.
            int testTotal = ts.Days + 1;
            PageTotal = testTotal;
            // While IsCaldaBex is set the current page is kept; otherwise the search starts again at
            // the first page.
            PageIndex = IsCaldaBex ? PageIndex : 0;
            // The nullable dates are written with the default DateTime text, so the time part
            // appears as well.
            PageInfo = $"{SearchBegin}-{SearchEnd}";
            // Loads the page for the index chosen above, using the PageTotal just set.
            OnPageCommand(PageIndex);

        }

        /// <summary>
        /// ShowCaldaBex
        /// </summary>
        public void ShowCaldaBex()
        {
            // Without a test date the flag is not set, so a later search still resets to the first
            // page.
            if (TestDate == null)
            {
                ShowErrorMsg("测试发生的错误：测试日期为空！",Common.Constant.IconType.Error);
                return;
            }
            IsCaldaBex = true;
        }

        /// <summary>
        /// OnFieldSettingsCommand
        /// </summary>
        private void OnFieldSettingsCommand(object obj)
        {
            try
            {
                // Each Find is null-conditional, so a missing project or interface code leaves itf
                // null rather than throwing at that step.
                global::BribeFen.TDataWork.TDataWorkInterface itf = global::BribeFen.TDataWork.TDataWorkProject.FromFile(global::RenneZa.Common.Constant.Emr.GetPathDataWork, typeof(SanCeSheetFgmVM), global::RenneZa.BribeFen.Utils.InterfaceTags.DataWork_Werk_Bingli).Find(p => p.Code.Equals(global::RenneZa.Common.Constant.Emr.ProjectCode_统一病历))?.Interfaces.Find(f => f.Code.Equals(global::RenneZa.Common.Constant.Emr.InterfaceCode_编辑体温单));
                global::BribeFen.TDataWork.TDataWorker worker = itf?.Works.Find(w => global::RenneZa.BribeFen.Utils.WorkerTags.DataWork_Werk_txt_wpd_56_rich.Equals(w.Code));
                // Without a matching worker the command ends silently with no message.
                if (worker == null) return;
                // If itf is not a TDataMgrInterface, the cast gives null and NewContext skips the
                // dictionary and driver setup.
                global::BribeFen.TDataWork.TDataWorkContext context = NewContext(itf as global::BribeFen.TDataWork.TDataMgrInterface);
                worker.Run(context);
            }
            catch (Exception e)
            {
                // Any exception from loading, building the context or running the worker is shown
                // to the user instead of propagating.
                ShowErrorMsg($"出现以下错误：{e.Message}",Common.Constant.IconType.Error);
            }
        }

        /// <summary>
        /// NewContext
        /// </summary>
        private global::BribeFen.TDataWork.TDataWorkContext NewContext(global::BribeFen.TDataWork.TDataMgrInterface workInterface, string paramId = null, object param = null)
        {
            // The context starts from the system parameters. The optional single parameter is
            // stored only when paramId is non-empty.
            global::BribeFen.TDataWork.TDataWorkContext context = new global::BribeFen.TDataWork.TDataWorkContext(global::RenneZa.BribeFen.Utils.SystemParams.GetSystemParams);
            if (!string.IsNullOrEmpty(paramId))
            {
                context[paramId] = param;
            }
            if (workInterface != null)
            {
                string dictIds = "";
                // Each work adds its dictionary ids with a leading comma. For example, works
                // giving "5" and "7,8" build ",5,7,8".
                workInterface.Works.ForEach(w =>
                {
                    string ss = global::BribeFen.TDataWork.Worker.TDbObjectFillWorker.BuildDictIds(w);
                    dictIds += (string.IsNullOrEmpty(ss) ? "" : $",{ss}");
                });
                // The leading comma is cut off, giving "5,7,8". When no work supplies ids, the
                // fixed list "1,2,3,4" is used.
                dictIds = !string.IsNullOrEmpty(dictIds) ? dictIds.Substring(1, dictIds.Length - 1) : "1,2,3,4";
                context.RuntimeParams[global::RenneZa.BribeFen.Utils.SystemParams.SystemDictIdsName] = dictIds;
                context.Works = workInterface.Works;
                // When the interface names a manager file, a driver manager is loaded from that
                // file's XML and stored in the context under the file name as key.
                if (!string.IsNullOrEmpty(workInterface.InterfaceMgrFile))
                {
                    global::BribeFen.TDataDriver.WorkDriverManager manager = new global::BribeFen.TDataDriver.WorkDriverManager();
                    string projXml = global::BribeFen.Utils.ProjectUtil.ReadFile(workInterface.InterfaceMgrFile, typeof(SanCeSheetFgmVM), resourceFile: global::RenneZa.BribeFen.Utils.FilePrefix.Driver_File_Prefix);
                    manager.LoadWork(projXml);
                    context[workInterface.InterfaceMgrFile] = manager;
                }
            }
            return context;
        }

        /// <summary>
        /// IntToDx
        /// </summary>
        public static string IntToDx(int i)
        {
            string[] nums = ("零,一,二,三,四,五,六,七,八,九").Split(',');
            string[] values = ("个,十,百,千,万,十万,百万,千万,亿,十亿,百亿,千亿,万亿").Split(',');
            // Single digits index nums directly. Longer values are built digit by digit.
            if (i < 10)
            {
                return nums[i];
            }
            else
            {
                string vs = i.ToString();
                if (vs.Length > values.Length)
                {
                    return "太大";
                }
                StringBuilder sb = new StringBuilder();
                // Every digit except the last is followed by the unit for its position, counted
                // from the right. For example, 15 builds "一" + "十" + "五".
                for (int n = 0; n < vs.Length; n++)
                {
                    string vn = vs.Substring(n, 1);
                    sb.Append(nums[int.Parse(vn)]);
                    if (n < vs.Length - 1) sb.Append(values[vs.Length - n - 1]);
                }
                string str = sb.ToString();
                // Trailing zeros are removed. For example, 20 builds "二十零" and becomes "二十", and
                // 10 becomes "一十" before the step below.
                while (str.LastIndexOf(nums[0]) == str.Length - 1)
                {
                    str = str.Substring(0, str.Length - 1);
                }
                // The last digit gets no unit, so 12 builds "一十二" and this step turns it
                // into "十二". 30 gives "三十", which does not start with 一十 and is left as is.
                if (str.Length > 1 && str.Substring(0, 2).Equals("一十"))
                {
                    str = str.Substring(1);
                }
                return str;
            }
        }

        /// <summary>
        /// DxToInt
        /// </summary>
        public static int DxToInt(string d)
        {
            // Null or empty text gives 0.
            if (string.IsNullOrEmpty(d)) return 0;
            int i = 0;
            // Tries 0, 1, 2 and so on, and returns the first value whose IntToDx text matches. For
            // example, "十五" matches at 15.
            while (!d.Equals(IntToDx(i)))
            {
                i++;
                // Text with no match up to 120 also returns 0, so it cannot be told apart from
                // "零".
                if (i > 120)
                {
                    return 0;
                }
            }
            return i;
        }
    }
}
