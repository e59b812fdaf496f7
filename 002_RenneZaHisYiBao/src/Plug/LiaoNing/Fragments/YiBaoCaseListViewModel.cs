/*
 * Drives a paged list of outpatient insurance case records, with search and upload. Search and
 * paging both go through LoadData, which sends the filter properties to HisYiBaoApi and fills
 * RecList, PageIndex and PageTotal. Upload starts from SelectedRec. It fetches the case, diagnosis
 * and prescription records for its case_id and copies only whitelisted fields into dictionaries.
 * It hands the bundle to the HuaXinYbPlug plug-in, then marks the case uploaded on the server and
 * reloads the current page. Most properties live in the base class's name-keyed GetValue/SetValue
 * store.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using RenneZa.Common.Command;
using RenneZa.Common.Constant;
using RenneZa.Common.Fragments;
using RenneZa.Common.Util;
using RenneZa.His.Common;
using RenneZa.His.YiBao.Api;
using RenneZa.His.YiBao.Service;
using Renneza.Service.Client.Data;

namespace RenneZa.His.YiBao.Plug.LiaoNing.Fragments
{
    public class YiBaoCaseListViewModel : ListViewModel<object>
    {
        // 就诊
        private readonly HashSet<string> rgstinfo_fields = new HashSet<string>()
        { "diag_name", "dise_code", "dise_name", "diag_doctor", "diag_time", "diag_announcer", "case_id",
            "hospital_code", "diag_type", "sign_no", "business_id", "flag_major", "hop_code"};

        //病例
        private readonly HashSet<string> caseinfo_fields = new HashSet<string>(){
            "unit_name", "doctor", "enter_time", "leave_time", "bspgry_signature_time", "id_card", "treat_type", "g_report_flag", "bspgry_signature_id", "case_id",
            "treat_kind", "family_phone", "hop_code", "hospital_code", "user_id"
        };

        // 处方
        private readonly HashSet<string> rxinfo_fields = new HashSet<string>()
        { "reg_id", "rx_no", "pay_type", "pay_num", "pay_code", "pay_name", "buss_id", "buss_name", "check_num", "check_date", "check_doctor",
        "drug_type", "input_code", "com_name", "spec", "dosage_form", "com_num", "dosage", "days", "administration", "frequency",
        "size", "prescriber", "p_date", "pharmacist", "dispenser", "send_date", "sender", "flag_out_hosp", "p_source", "flag_detail", "hospital_code", "user_id" };

        /// <summary>
        /// Backing field for MgrPanelVm, held directly rather than in the GetValue/SetValue store.
        /// </summary>
        private HuaXinMgrPanelVM drx;
        public HuaXinMgrPanelVM MgrPanelVm
        {
            get => drx;
            set => drx = value;
        }

        public YiBaoCaseListViewModel()
        {
            var now = DateTime.Now;
            // Begin is midnight one month before today, and End is the current moment. For
            // example, at 14:30 on the 15th, Begin is 00:00 on the 15th of the previous month.
            Begin = now.Date.AddMonths(-1);
            End = DateTime.Now;
            // These keys are the values sent as upload_status in LoadData: "" means not uploaded,
            // "1" uploaded, "2" no upload needed.
            UploadStatusMap = new Dictionary<string, string>
            {
                {"", "未上传"},
                {"1", "已上传"},
                {"2", "不用上传"}
            };
            SearchCommand = new ActionCommand(OnSearchCommand, 500);
            UploadCommand = new ActionCommand(OnUploadCommand, 2000);
            CommandPage = new ActionCommand(OnCommandPage, 500);
        }

        public DateTime? Begin
        {
            get => (DateTime?)GetValue("Begin");
            set => SetValue(value, "Begin");
        }

        public DateTime? End
        {
            get => (DateTime?)GetValue("End");
            set => SetValue(value, "End");
        }

        public string Key
        {
            get => GetString("Key");
            set => SetValue(value, "Key");
        }

        public Dictionary<string, string> UploadStatusMap
        {
            get => (Dictionary<string, string>)GetValue("UploadStatusMap");
            set => SetValue(value, "UploadStatusMap");
        }

        public string UploadStatus
        {
            get => GetString("UploadStatus");
            set => SetValue(value, "UploadStatus");
        }

        public ICommand SearchCommand
        {
            get => (ICommand)GetValue("SearchCommand");
            set => SetValue(value, "SearchCommand");
        }

        public ICommand UploadCommand
        {
            get => (ICommand)GetValue("UploadCommand");
            set => SetValue(value, "UploadCommand");
        }

        public ICommand CommandPage
        {
            get => (ICommand)GetValue("CommandPage");
            set => SetValue(value, "CommandPage");
        }

        public List<object> RecList
        {
            get => (List<object>)GetValue("RecList");
            set => SetValue(value, "RecList");
        }

        /// <summary>
        /// Typed dynamic, so upload_status and case_id are bound at run time, and BuildData
        /// receives it as IDictionary&lt;string, object&gt;.
        /// </summary>
        public dynamic SelectedRec
        {
            get => GetValue("SelectedRec");
            set => SetValue(value, "SelectedRec");
        }

        private void OnCommandPage(object parameter)
        {
            // Any parameter that is not an int, null included, loads the first page.
            if (parameter is int)
            {
                int index = (int)parameter;
                LoadData(index);
            }
            else
            {
                LoadData(0);
            }
        }

        private async void OnUploadCommand(object obj)
        {
            if (SelectedRec == null)
            {
                ShowErrorMsg("你没有选中上传任务！！！");
                return;
            }

            // Confirmation is asked only when the row already has a non-empty upload_status, i.e.
            // a re-upload. Rows with no status proceed without asking.
            if (!string.IsNullOrEmpty(SelectedRec.upload_status) && WdWinUtils.AskYesNo("确定上报吗?") != MessageBoxResult.Yes)
            {
                return;
            }

            try
            {
                // 病例信息
                var caseInfo = await HisYiBaoApi.FindMzCaseInfo(SelectedRec.case_id.ToString());
                // A missing case record stops the upload before diagnoses or prescriptions are
                // requested.
                if (caseInfo == null)
                {
                    ShowErrorMsg("未找到病例信息，禁止上传");
                    return;
                }
                // 诊断信息
                List<dynamic> diseInfos = await HisYiBaoApi.FindMzDiagList(SelectedRec.case_id.ToString());
                // 处方信息
                List<dynamic> rxInfos = await HisYiBaoApi.FindMzRxInfo(SelectedRec.case_id.ToString());
                // Only an empty or null prescription list blocks the upload; a null diagnosis list
                // is tolerated by the ?. below.
                if (rxInfos == null || rxInfos.Count == 0)
                {
                    ShowErrorMsg("此就诊没有诊断信息，禁止上传");
                    return;
                }
                // 就诊信息
                Dictionary<string, object> jzData = new Dictionary<string, object>();
                // The empty-string autoValue is non-null, so every listed field absent from the
                // source under both spellings is filled with "0".
                BuildData(rgstinfo_fields, SelectedRec, jzData, "");
                Dictionary<string, object> caseData = new Dictionary<string, object>();
                BuildData(caseinfo_fields, caseInfo, caseData, "");
                List<Dictionary<string, object>> diseInfoDicts = new List<Dictionary<string, object>>();
                // Counts diagnoses so only the first gets flag_major "1". For example, three
                // diagnoses yield 1, 0, 0.
                int i = 0;
                diseInfos?.ForEach(diag =>
                {
                    var diseInfo = new Dictionary<string, object>();
                    diseInfo["diag_type"] = "0";
                    diseInfo["flag_major"] = i == 0 ? "1" : "0";
                    // Concatenating "" turns a null doctor or name into an empty string instead of
                    // storing null.
                    diseInfo["diag_announcer"] = diag.diag_doctor + "";
                    diseInfo["diag_name"] = diag.diag_name + "";
                    diseInfo["sign_no"] = "";
                    diseInfo["business_id"] = "";
                    diseInfo["hop_code"] = "";
                    diseInfo["user_id"] = "";
                    diseInfo["valid_flag"] = "1";
                    i++;
                    diseInfoDicts.Add(diseInfo);
                });
                List<Dictionary<string, object>> rxInfoDicts = new List<Dictionary<string, object>>();
                rxInfos?.ForEach(rx =>
                {
                    var rxInfo = new Dictionary<string, object>();
                    BuildData(rxinfo_fields, rx, rxInfo, "");
                    rxInfoDicts.Add(rxInfo);
                });

                // Payload handed to UploadCaseInfo.
                var data = new Dictionary<string, object>
                {
                    { "jzData", jzData },
                    { "caseData", caseData },
                    { "diseInfos", diseInfoDicts },
                    { "rxInfoDicts", rxInfoDicts },
                };
                // The plug-in instance comes from YBService by HuaXinYbPlug.ID and is cast. A
                // different Interface type throws here and is reported by the outer catch.
                HuaXinYbPlug api = (HuaXinYbPlug)YBService.New(HuaXinYbPlug.ID, true).Interface;
                // UploadCaseInfo is not awaited, so the status update below runs as soon as this
                // call returns.
                api.UploadCaseInfo(data, SelectedRec.case_id.ToString());

                var map = new Dictionary<string, object>();
                map["hospital_code"] = Common.His.his.HospitalCode;
                map["case_id"] = SelectedRec.case_id.ToString();
                map["user_id"] = Common.His.his.UserId.ToString();
                // Each upload gets a fresh snowflake id as trans_id.
                map["trans_id"] = SnowflakeTool.NextId().ToString();
                map["upload_status"] = "1";
                // The loading indicator covers only the status update, and the finally hides it
                // even if that request throws.
                Loading?.Show("上传中，请稍后...");
                try
                {
                    await HisYiBaoApi.UpdateMzUploadCaseInfo(map);
                }
                finally
                {
                    Loading?.Hide();
                }

                // Reloads the same page so the row shows its new upload status.
                LoadData(PageIndex);
            }
            catch (Exception e)
            {
                ShowErrorMsg("加载数据失败：" + e.Message);
            }
        }

        /// <summary>
        /// For each listed field, copies the exact key, else the upper-case key, else "0" when
        /// autoValue is non-null. The value of autoValue is never used, only whether it is null.
        /// Source keys not in the list are ignored, and with a null autoValue unmatched fields are
        /// left out.
        /// </summary>
        private void BuildData(HashSet<string> fields, IDictionary<string, object> sourceData, Dictionary<string, object> data, string autoValue = null)
        {
            foreach (var field in fields)
            {
                if (sourceData.ContainsKey(field))
                {
                    data[field] = sourceData[field];
                }
                else if (sourceData.ContainsKey(field.ToUpper()))
                {
                    data[field] = sourceData[field.ToUpper()];
                }
                else if (autoValue != null)
                {
                    data[field] = "0";
                }
            }
        }

        private void OnSearchCommand(object obj)
        {
            LoadData(0);
        }

        /// <summary>
        /// async void with its own catch, so callers neither wait for it nor see its errors.
        /// </summary>
        private async void LoadData(int index)
        {
            try
            {
                Dictionary<string, object> map = new Dictionary<string, object>();
                // A null Begin or End is sent as a null value rather than omitted.
                map.Add("begin", Begin?.ToString(DateTimeUtil.DateFormatStart));
                map.Add("end", End?.ToString(DateTimeUtil.DateFormatEnd));
                map["flag_op"] = "0";
                map["upload_status"] = UploadStatus;
                map["key"] = Key;
                map.Add("hospital_code", Common.His.his.HospitalCode);
                // PageIndex and PageTotal change only after the query succeeds, so a failed load
                // keeps the previous page state.
                Paged<object> paged = await HisYiBaoApi.ListPatientMzYbCase(map, PageSize, index);
                PageIndex = index;
                PageTotal = paged.Total;
                RecList = paged.DataList;
            }
            catch (Exception e)
            {
                ShowErrorMsg("获取病案首页失败：" + e.Message);
            }
        }
    }
}
