/*
 * Loads a patient's registration case and saved print layout, then builds and prints a requisition
 * report for the selected order rows. The caller fills ApplyPrintDatas (and optionally ApplyType,
 * IsJianYan, IsPreview and PatientDiagNames) before calling InitData. InitData takes the
 * registration key from the first row, reads the layout setting and fetches the case record. The
 * print command then joins the chosen rows' order numbers, picks a report from the layout values
 * and passes a parameter dictionary to the report printer. The selection command marks every row
 * selected or cleared through the rows' dynamic IsSelected member.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Dynamic;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Emr.Models.Db;
using RenneZa.His.Common;
using RenneZa.His.Common.Helper;
using RenneZa.His.Common.Util;
using RenneZa.His.Models.Db;
using RenneZa.His.Models.View;
using Renneza.Service.Client;

namespace RenneZa.His.ZhuYuan.Fragments.DoctorsAdvice
{
    public class PrintApplyInfoViewModel : ListViewModel<ExpandoObject>
    {
        /// <summary>
        /// Held in a plain field rather than the keyed value store used by the other properties;
        /// "0" picks the first print-type title in PrintApplyInfo, any other value the second.
        /// </summary>
        private string applyType;
        /// <summary>
        /// Registration key taken from the first row in InitData and sent both to the case request
        /// and to the report as "patientKey"; stays empty until InitData finds at least one row.
        /// </summary>
        private string patientKey;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public PrintApplyInfoViewModel()
        {
            patientKey = "";
            CommandPrint = new ActionCommand(PrintApplyInfo, 500);
            CommandSelectedRows = new ActionCommand(OnSelectedRows);
        }

        public Dictionary<object, object> DeptDatas
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (Dictionary<object, object>) GetValue("deptDatas");
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value, "deptDatas");
        }

        public List<PatientYiZhuRec> ApplyPrintDatas
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (List<PatientYiZhuRec>) GetValue("ApplyPrintDatas");
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value, "ApplyPrintDatas");
        }

        public string ApplyType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => applyType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => applyType = value;
        }

        public bool IsJianYan
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetBool("IsJianYan");
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value, "IsJianYan");
        }

        public bool IsPreview
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetBool("IsPreview");
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value, "IsPreview");
        }

        /// <summary>
        /// Defaults to "2" when unset, the same value InitData uses when no layout setting is
        /// saved.
        /// </summary>
        public string PagerDirection
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString("PagerDirection") ?? "2";
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value, "PagerDirection");
        }

        /// <summary>
        /// Defaults to "0" when unset, which makes PrintApplyInfo send printAll "1" whenever any of
        /// the LIS, PACS or XinDian switches is on.
        /// </summary>
        public string PageFlag
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString("PageFlag") ?? "0";
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value, "PageFlag");
        }

        public string SizeOfPager
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString("SizeOfPager") ?? "2";
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value, "SizeOfPager");
        }

        public PatientCaseInfo PatientCase
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (PatientCaseInfo) GetValue("patientCase");
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value, "patientCase");
        }

        public ICommand CommandPrint
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (ICommand) GetValue("CommandPrint");
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value, "CommandPrint");
        }

        public ICommand CommandSelectedRows
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (ICommand) GetValue("CommandSelectedRows");
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value, "CommandSelectedRows");
        }

        public long? PatientId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => (long?) GetValue("patientId");
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value, "patientId");
        }

        public string PatientDiagNames
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => GetString("PatientDiagNames");
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetValue(value, "PatientDiagNames");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public async void InitData()
        {
            if (ApplyPrintDatas.Count > 0)
            {
                patientKey = ApplyPrintDatas[0].RegisterId;
            }
            else
            {
                return;
            }

            string config = HisConfiguration.GetConfig(CacheConstant.ZyYjApplyPrintSetting);
            if (string.IsNullOrEmpty(config))
            {
                PagerDirection = "2";
                PageFlag = "0";
                SizeOfPager = "2";
            }
            else
            {
                // The saved setting holds three dash- or pipe-separated parts in the order direction,
                // flag, size. For example, "0-1-2" gives PagerDirection "0", PageFlag "1" and
                // SizeOfPager "2".
                string[] array = config.Split(new char[2] { '-', '|' });
                PagerDirection = array[0];
                PageFlag = array[1];
                SizeOfPager = array[2];
            }

            // Assigned before the request so that a thrown request leaves an empty case object in
            // place; PrintApplyInfo reads its fields later without a null check.
            PatientCase = new PatientCaseInfo();
            try
            {
                PatientCaseInfo patientCaseInfo = await ServiceRequestV2.Get("/doctorsAdvice/zyPatientCaseInfoByRegId").Arg("patientKey", patientKey)
                    .RequestOne<PatientCaseInfo>("数据加载失败");
                PatientCase = patientCaseInfo;
                PatientId = PatientCase.PatientId;
            }
            catch (Exception ex)
            {
                ShowErrorMsg("数据加载失败：" + ex.Message, IconType.Info);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private async void PrintApplyInfo(object obj)
        {
            try
            {
                // An argument of "0" means print all: every row is marked selected before the
                // selected rows are collected.
                if ("0".Equals(obj?.ToString()))
                {
                    foreach (dynamic applyPrintData in ApplyPrintDatas)
                    {
                        applyPrintData.IsSelected = true;
                    }
                }

                List<PatientYiZhuRec> list = ZhuYuanUtils.SelectedYzParentDatas(ApplyPrintDatas);
                // Nothing is printed when no row is selected; the user gets an alert and the
                // method returns.
                if (list.Count == 0)
                {
                    WdWinUtils.Alert("请至少选择一条要打印的记录");
                    return;
                }

                StringBuilder stringBuilder = new StringBuilder(200);
                foreach (PatientYiZhuRec item in list)
                {
                    stringBuilder.Append(item.YzNo).Append(",");
                }

                // Drops the trailing comma; the list is known to be non-empty here, so the builder
                // holds at least one comma. Order numbers 101 and 102 give "101,102,", trimmed to
                // "101,102".
                stringBuilder.Remove(stringBuilder.Length - 1, 1);
                // Report choice: the default report is kept unless PagerDirection is "0". A
                // SizeOfPager of "0" overrides both cases and picks one of two other reports by
                // direction. With the defaults "2" and "2", the first report id is used.
                string text = HisModule.HisReport(ModuleId, "nivca234-45cd-4c8d-9b5a-350d4cf75d7g");
                if ("0".Equals(PagerDirection))
                {
                    text = HisModule.HisReport(ModuleId, "dac45624-cb81-4142-b38a-7b3e75bf2c93");
                }

                if ("0".Equals(SizeOfPager))
                {
                    text = ((!"0".Equals(PagerDirection)) ? HisModule.HisReport(ModuleId, "cpr99034-6eb7-4fe1-9f1f-df7e9192595c") : HisModule.HisReport(ModuleId, "6d7f4a72-1f7a-487c-961b-0edc2926b552"));
                }

                Dictionary<string, object> dictionary = new Dictionary<string, object>();
                dictionary.Add("yzNos", stringBuilder.ToString());
                dictionary.Add("patientKey", patientKey);
                dictionary.Add("printType", "0".Equals(ApplyType) ? "检验检查申请单" : "手术申请单");
                dictionary.Add("diagName", PatientDiagNames);
                bool flag = false;
                // Any one of the three system switches set to "1" counts as enabled.
                if ("1".Equals(SysConstant.UseLIS) || "1".Equals(SysConstant.UsePACS) || "1".Equals(SysConstant.UseXinDian))
                {
                    flag = true;
                }

                // printAll becomes "1" or "0" from PageFlag when any switch is on, and "2" when
                // none is. With UseLIS "1" and PageFlag "0", the value is "1".
                if (flag)
                {
                    if ("0".Equals(PageFlag))
                    {
                        dictionary.Add("printAll", "1");
                    }
                    else
                    {
                        dictionary.Add("printAll", "0");
                    }
                }
                else
                {
                    dictionary.Add("printAll", "2");
                }

                PatientCaseInfo patientCase = PatientCase;
                // When IsJianYan is true, the complaint and examination fields go to the report as
                // empty strings instead of the case values.
                if (!IsJianYan)
                {
                    dictionary.Add("chiefComplaint", patientCase.ChiefComplaint);
                    dictionary.Add("physicalExamination", patientCase.PhysicalExamination);
                }
                else
                {
                    dictionary.Add("chiefComplaint", "");
                    dictionary.Add("physicalExamination", "");
                }

                // When IsJianYan is false, the case's complaint and examination text is posted
                // back for the patient before printing, and the print waits for that request to
                // finish.
                if (!IsJianYan)
                {
                    await ServiceRequestV2.Post("/doctorsAdvice/zyUpdatePatientYetHaveContact").Add("pk", patientCase.PatientId).Add("chief", patientCase.ChiefComplaint)
                        .Add("physical", patientCase.PhysicalExamination)
                        .RequestAsync("", true, 1);
                }

                // IsPreview is passed to the printer, which decides between preview and direct
                // print.
                await ReportHelper.PrintAsync(text, dictionary, IsPreview);
            }
            catch
            {
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnSelectedRows(object obj)
        {
            // Only "0" selects all rows; any other argument, null included, clears every row's
            // selection.
            bool flag = string.Equals("0", obj?.ToString());
            foreach (dynamic applyPrintData in ApplyPrintDatas)
            {
                applyPrintData.IsSelected = flag;
            }
        }
    }
}
